/*
 * Represents a named catalog entry with a numeric id and an active flag, exposed as data-contract
 * members. Each setter returns early on an equal value; otherwise it stores the value and reports
 * a Modified change. Changes to the id or to Nombre also raise IsKeyChanged, but Activo does not.
 * Equals and GetHashCode depend on the id and the name, and Copy reapplies all three values
 * through the setters.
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
    public class CrmOportunidadesClase3 : BusinessObject
    {

		#region Miembros

        private long idOportunidadClase3;
        private string nombre;
        private bool activo;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase3.
        /// </summary>
        public CrmOportunidadesClase3()
        {
            // A new instance has id zero and an empty name, and starts active.
            this.idOportunidadClase3 = 0;
            this.nombre = string.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase3 con valores 
        /// </summary>
        /// <param name="idOportunidadClase3">IdOportunidadClase3.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="activo">Activo.</param>
        public CrmOportunidadesClase3(long idOportunidadClase3,string nombre,bool activo)
        {
            // Fields are written directly, so no Modified change is raised and the key flag is
            // untouched.
            this.idOportunidadClase3 = idOportunidadClase3;
            this.nombre = nombre;
            this.activo = activo;
        }

        #endregion Constructor

		#region Propiedades

        [EvilAttributes.ValidateRequired("El campo IdOportunidadClase3 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase3 no puede superar 10 dígitos.")]
        [DataMember()]
        public long IdOportunidadClase3
        {
            get { return this.idOportunidadClase3; }
            set
            {
                if (this.idOportunidadClase3 == value) { return; }
                this.idOportunidadClase3 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadClase3");
            }
        }

        /// <summary>
        /// Three rules are declared here (required, at most 100 characters, not blank), none of
        /// which the setter checks.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo Nombre es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(100, "El largo del campo Nombre no puede superar 100 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Nombre no puede quedar en blanco.")]
        [DataMember()]
        public string Nombre
        {
            get { return this.nombre; }
            set
            {
                if (this.nombre == value) { return; }
                this.nombre = value;
                // The name is part of identity, so changing it raises the key flag.
                this.IsKeyChanged = true;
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
            if (obj is CrmOportunidadesClase3)
            {
                // The id and the name must both match; the name comparison is ordinal and
                // case-sensitive.
                return this.idOportunidadClase3.Equals(((CrmOportunidadesClase3)obj).IdOportunidadClase3) && this.nombre.Equals(((CrmOportunidadesClase3)obj).Nombre);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Adds the hash of the id's decimal text to the hash of the name, covering the same
            // two fields that Equals uses.
            return this.idOportunidadClase3.ToString().GetHashCode() + this.nombre.GetHashCode();
        }

        public CrmOportunidadesClase3 Clone()
        {
            return (CrmOportunidadesClase3)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // An explicit cast that throws InvalidCastException for any other BusinessObject type;
            // the setters then track only the values that differ.
            CrmOportunidadesClase3 objCopy = (CrmOportunidadesClase3)objBO;

            this.IdOportunidadClase3 = objCopy.IdOportunidadClase3;
            this.Nombre = objCopy.Nombre;
            this.Activo = objCopy.Activo;
        }

        #endregion Metodos
    }
}
