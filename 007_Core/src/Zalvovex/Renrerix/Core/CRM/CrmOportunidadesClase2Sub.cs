/*
 * Represents a subordinate entry keyed by the pair Clase2 and SubClase2, with a name and an active
 * flag, exposed as data-contract members. Each setter skips an equal value; otherwise it stores
 * the value and reports a Modified change. The two numeric keys also raise IsKeyChanged. Equals
 * and GetHashCode look only at the key pair, so renaming or deactivating an entry leaves its
 * identity unchanged. Copy reapplies the four values through the setters.
 */
#region Usings
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;
using NGenerics.DataStructures.General;
#endregion

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract()]
    public class CrmOportunidadesClase2Sub : BusinessObject
    {

		#region Miembros

        private long clase2;
        private long subClase2;
        private string nombre;
        private bool activo;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase2Sub.
        /// </summary>
        public CrmOportunidadesClase2Sub()
        {
            // Keys start at zero with an empty name, and the entry starts active.
            this.clase2 = 0;
            this.subClase2 = 0;
            this.nombre = string.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase2Sub con valores 
        /// </summary>
        /// <param name="clase2">Clase2.</param>
        /// <param name="subClase2">SubClase2.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="activo">Activo.</param>
        public CrmOportunidadesClase2Sub(long clase2,long subClase2,string nombre,bool activo)
        {
            // Direct assignment skips the setters, so no change or key flag is recorded while the
            // object is built.
            this.clase2 = clase2;
            this.subClase2 = subClase2;
            this.nombre = nombre;
            this.activo = activo;
        }

        #endregion Constructor

		#region Propiedades

        /// <summary>
        /// The required rule and ten-digit limit are only declared; the setter accepts any long.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo Clase2 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo Clase2 no puede superar 10 dígitos.")]
        [DataMember()]
        public long Clase2
        {
            get { return this.clase2; }
            set
            {
                if (this.clase2 == value) { return; }
                this.clase2 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Clase2");
            }
        }

        /// <summary>
        /// The other half of the composite key; changing it flags a key change just as Clase2 does.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo SubClase2 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo SubClase2 no puede superar 10 dígitos.")]
        [DataMember()]
        public long SubClase2
        {
            get { return this.subClase2; }
            set
            {
                if (this.subClase2 == value) { return; }
                this.subClase2 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "SubClase2");
            }
        }

        /// <summary>
        /// Only a 100-character limit is declared, and the name is not part of the key.
        /// </summary>
        [EvilAttributes.ValidateMaxLength(100, "El largo del campo Nombre no puede superar 100 caracteres.")]
        [DataMember()]
        public string Nombre
        {
            get { return this.nombre; }
            set
            {
                if (this.nombre == value) { return; }
                this.nombre = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
            }
        }

        [DataMember()]
        public bool Activo
        {
            get { return this.activo; }
            set
            {
                if (this.activo == value) { return; }
                this.activo = value;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
            }
        }

        #endregion Propiedades

		#region Metodos
        public override bool Equals(object obj) 
        {
            if (obj is CrmOportunidadesClase2Sub)
            {
                // Only the key pair is compared, so (4, 7, "X") equals (4, 7, "Y").
                return this.clase2.Equals(((CrmOportunidadesClase2Sub)obj).Clase2) && this.subClase2.Equals(((CrmOportunidadesClase2Sub)obj).SubClase2);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // For (4, 7) the result is hash("4") + hash("7"); the swapped pair (7, 4) produces the
            // same value, but Equals still separates the two.
            return this.clase2.ToString().GetHashCode() + this.subClase2.ToString().GetHashCode();
        }

        public CrmOportunidadesClase2Sub Clone()
        {
            return (CrmOportunidadesClase2Sub)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type; the setters
            // write only the values that differ and mark key changes among them.
            CrmOportunidadesClase2Sub objCopy = (CrmOportunidadesClase2Sub)objBO;

            this.Clase2 = objCopy.Clase2;
            this.SubClase2 = objCopy.SubClase2;
            this.Nombre = objCopy.Nombre;
            this.Activo = objCopy.Activo;
        }

        #endregion Metodos
    }
}
