/*
 * Holds one telephone number for a worker, keyed by worker code and phone type. Its setters write
 * only on a change and then report the property name to ChangePersistenceState as Modified; the
 * key setters also raise IsKeyChanged. Equals and GetHashCode use only the key, and Copy replays
 * another instance through the setters.
 */
using System;
namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
    [System.Runtime.Serialization.DataContract(Name = "Telephone", Namespace = "Core")]
    public class TelefonoTrabajador : BusinessObject
    {
        private int codTrabajador;
        /// <summary>
        /// Part of the key, so two numbers of the same type for one worker compare as the same
        /// record.
        /// </summary>
        private int tipo;
        private string nroTelefono;
        /// <summary>
        /// A new record starts with type 1, not 0, and an empty number.
        /// </summary>
        public TelefonoTrabajador()
        {
            codTrabajador = 0;
            tipo = 1;
            nroTelefono = string.Empty;
        }
        /// <summary>
        /// Assigns the fields directly, so the new object is not marked Modified.
        /// </summary>
        public TelefonoTrabajador(int codTrabajador, int tipo, string nroTelefono)
        {
            this.codTrabajador = codTrabajador;
            this.tipo = tipo;
            this.nroTelefono = nroTelefono;
        }
        #region Accessors
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "EmployeeId", Order = 10)]
        public int CodTrabajador
        {
            get
            {
                return this.codTrabajador;
            }
            set
            {
                if (this.codTrabajador != value)
                {
                    this.codTrabajador = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "CodTrabajador");
                }
            }
        }
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "TelephoneType", Order = 20)]
        public int Tipo
        {
            get
            {
                return this.tipo;
            }
            set
            {
                // A type change alters the record's identity, so it sets IsKeyChanged as well as
                // the Modified state.
                if (this.tipo != value)
                {
                    this.tipo = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
                }
            }
        }
        /// <summary>
        /// The number is kept as a string of at most 50 characters, so spaces and symbols are kept
        /// as entered.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "TelephoneNumber", Order = 30)]
        public string NroTelefono
        {
            get
            {
                return this.nroTelefono;
            }
            set
            {
                if (this.nroTelefono != value)
                {
                    this.nroTelefono = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NroTelefono");
                }
            }
        }
        #endregion
        public override bool Equals(object obj)
        {
            // Equal when worker code and type match, whatever the numbers hold.
            return ((obj is TelefonoTrabajador) && ((this.codTrabajador.Equals(((TelefonoTrabajador)obj).codTrabajador)) && (this.tipo.Equals(((TelefonoTrabajador)obj).tipo))));
        }
        public override int GetHashCode()
        {
            // Worker 8 with type 1, for example, hashes to "8".GetHashCode() + "1".GetHashCode(),
            // so equal records hash alike.
            return this.codTrabajador.ToString().GetHashCode() + this.tipo.ToString().GetHashCode();
        }
        public TelefonoTrabajador Clone()
        {
            return (TelefonoTrabajador)this.GetClone();
        }
        /// <summary>
        /// Throws InvalidCastException for other types. It copies the key fields first, then the
        /// number, each through its setter.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            TelefonoTrabajador objT = (TelefonoTrabajador)objBO;
            this.CodTrabajador = objT.CodTrabajador;
            this.Tipo = objT.Tipo;
            this.NroTelefono = objT.NroTelefono;
        }
    }
}
