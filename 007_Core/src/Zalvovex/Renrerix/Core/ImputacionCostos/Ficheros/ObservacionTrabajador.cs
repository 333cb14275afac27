/*
 * Holds a numbered free-text note about a worker, keyed by worker code and note number, with its
 * text and date. It is a BusinessObject whose setters write only on a change and then report the
 * property name to ChangePersistenceState as Modified; the key setters also raise IsKeyChanged.
 * Equals and GetHashCode use only the key, and Copy replays another note through the setters.
 */
using System;
namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{

    [System.Runtime.Serialization.DataContract(Name = "Comment", Namespace = "Core")]
    public class ObservacionTrabajador : BusinessObject
    {
        /// <summary>
        /// Together with nroObservacion this forms the note's identity.
        /// </summary>
        private int codTrabajador;
        private int nroObservacion;
        private string texto;
        private DateTime fecha;
        /// <summary>
        /// A new note starts empty, with number 0 and the current UTC time as its date.
        /// </summary>
        public ObservacionTrabajador()
        {
            codTrabajador = 0;
            nroObservacion = 0;
            texto = string.Empty;
            fecha = DateTime.UtcNow;
        }
        /// <summary>
        /// Sets the fields directly, so the object is not marked Modified when built this way.
        /// </summary>
        public ObservacionTrabajador(int codTrabajador, int nroObservacion, string texto, DateTime fecha)
        {
            this.codTrabajador = codTrabajador;
            this.nroObservacion = nroObservacion;
            this.texto = texto;
            this.fecha = fecha;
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
        /// <summary>
        /// In the data contract the note number is serialized under the name LineId.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
        [System.Runtime.Serialization.DataMember(Name = "LineId", Order = 20)]
        public int NroObservacion
        {
            get
            {
                return this.nroObservacion;
            }
            set
            {
                if (this.nroObservacion != value)
                {
                    this.nroObservacion = value;
                    base.IsKeyChanged = true;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "NroObservacion");
                }
            }
        }
        /// <summary>
        /// The text is required and validated to at most 1000 characters; the setter itself does
        /// not enforce this.
        /// </summary>
        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(1000, "El largo no puede superar 1000 caracteres.")]
        [System.Runtime.Serialization.DataMember(Name = "Text", Order = 30)]
        public string Texto
        {
            get
            {
                return this.texto;
            }
            set
            {
                if (this.texto != value)
                {
                    this.texto = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Texto");
                }
            }
        }
        [System.Runtime.Serialization.DataMember(Name = "Date", Order = 40)]
        public DateTime Fecha
        {
            get
            {
                return this.fecha;
            }
            set
            {
                // The comparison includes the time of day, so a different time on the same date
                // counts as a change.
                if (this.fecha != value)
                {
                    this.fecha = value;
                    base.ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
                }
            }
        }
        #endregion
        /// <summary>
        /// Reads the other note's private fields directly, which C# allows within the same class.
        /// Notes are equal when worker and note number match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((obj is ObservacionTrabajador) && ((this.codTrabajador.Equals(((ObservacionTrabajador)obj).codTrabajador)) && (this.nroObservacion.Equals(((ObservacionTrabajador)obj).nroObservacion))));
        }
        public override int GetHashCode()
        {
            // Combines the string hashes of the two key values, so equal notes hash alike.
            return this.codTrabajador.ToString().GetHashCode() + this.nroObservacion.ToString().GetHashCode();
        }
        public ObservacionTrabajador Clone()
        {
            return (ObservacionTrabajador)this.GetClone();
        }
        /// <summary>
        /// Goes through the setters, so differing values mark this note Modified, and a differing
        /// worker or number also sets IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ObservacionTrabajador objT = (ObservacionTrabajador)objBO;
            this.CodTrabajador = objT.CodTrabajador;
            this.NroObservacion = objT.NroObservacion;
            this.Texto = objT.Texto;
            this.Fecha = objT.Fecha;
        }
    }
}
