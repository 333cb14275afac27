/*
 * Represents a subordinate entry identified by the pair Clase3 and SubClase3, with a name and an
 * active flag, as data-contract members. Each setter ignores an equal value; otherwise it stores
 * the value and reports a Modified change. Only the numeric keys raise IsKeyChanged. Equals and
 * GetHashCode consider just the key pair, so the name and the active flag never affect identity.
 * Copy reapplies each value through the setters.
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
    public class CrmOportunidadesClase3Sub : BusinessObject
    {

		#region Miembros

        private long clase3;
        private long subClase3;
        private string nombre;
        private bool activo;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase3Sub.
        /// </summary>
        public CrmOportunidadesClase3Sub()
        {
            // Both keys are zero and the name is empty, with the entry starting active.
            this.clase3 = 0;
            this.subClase3 = 0;
            this.nombre = string.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase3Sub con valores 
        /// </summary>
        /// <param name="clase3">Clase3.</param>
        /// <param name="subClase3">SubClase3.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="activo">Activo.</param>
        public CrmOportunidadesClase3Sub(long clase3,long subClase3,string nombre,bool activo)
        {
            // Assigning fields directly means construction records no change and sets no key flag.
            this.clase3 = clase3;
            this.subClase3 = subClase3;
            this.nombre = nombre;
            this.activo = activo;
        }

        #endregion Constructor

		#region Propiedades

        /// <summary>
        /// The declared required rule and ten-digit limit are not enforced by the setter.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo Clase3 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo Clase3 no puede superar 10 dígitos.")]
        [DataMember()]
        public long Clase3
        {
            get { return this.clase3; }
            set
            {
                if (this.clase3 == value) { return; }
                this.clase3 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Clase3");
            }
        }

        /// <summary>
        /// Second part of the composite key; a change here flags a key change just as Clase3 does.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo SubClase3 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo SubClase3 no puede superar 10 dígitos.")]
        [DataMember()]
        public long SubClase3
        {
            get { return this.subClase3; }
            set
            {
                if (this.subClase3 == value) { return; }
                this.subClase3 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "SubClase3");
            }
        }

        /// <summary>
        /// Limited to 100 characters by declaration and excluded from the key.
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
            if (obj is CrmOportunidadesClase3Sub)
            {
                // Only Clase3 and SubClase3 are compared, so (2, 8, "P") equals (2, 8, "Q").
                return this.clase3.Equals(((CrmOportunidadesClase3Sub)obj).Clase3) && this.subClase3.Equals(((CrmOportunidadesClase3Sub)obj).SubClase3);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // For (2, 8) the result is hash("2") + hash("8"); the pair (8, 2) yields the same sum,
            // while Equals still distinguishes the two.
            return this.clase3.ToString().GetHashCode() + this.subClase3.ToString().GetHashCode();
        }

        public CrmOportunidadesClase3Sub Clone()
        {
            return (CrmOportunidadesClase3Sub)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type; the setters
            // write only the values that differ and flag key changes among them.
            CrmOportunidadesClase3Sub objCopy = (CrmOportunidadesClase3Sub)objBO;

            this.Clase3 = objCopy.Clase3;
            this.SubClase3 = objCopy.SubClase3;
            this.Nombre = objCopy.Nombre;
            this.Activo = objCopy.Activo;
        }

        #endregion Metodos
    }
}
