/*
 * Represents a named catalog entry with a numeric id and an active flag, exposed as data-contract
 * members. Each setter ignores an equal value; otherwise it stores the value and reports a
 * Modified change by property name. The id and Nombre are both treated as key fields and raise
 * IsKeyChanged, while Activo does not. Equals and GetHashCode combine the id and the name, and
 * Copy sends each value through the setters.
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
    public class CrmOportunidadesClase2 : BusinessObject
    {

		#region Miembros

        private long idOportunidadClase2;
        private string nombre;
        private bool activo;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase2.
        /// </summary>
        public CrmOportunidadesClase2()
        {
            // Defaults are id zero, an empty name and active set to true.
            this.idOportunidadClase2 = 0;
            this.nombre = string.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase2 con valores 
        /// </summary>
        /// <param name="idOportunidadClase2">IdOportunidadClase2.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="activo">Activo.</param>
        public CrmOportunidadesClase2(long idOportunidadClase2,string nombre,bool activo)
        {
            // Fields are set directly, so a constructed object reports no Modified change and
            // leaves the key flag as it was.
            this.idOportunidadClase2 = idOportunidadClase2;
            this.nombre = nombre;
            this.activo = activo;
        }

        #endregion Constructor

		#region Propiedades

        [EvilAttributes.ValidateRequired("El campo IdOportunidadClase2 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase2 no puede superar 10 dígitos.")]
        [DataMember()]
        public long IdOportunidadClase2
        {
            get { return this.idOportunidadClase2; }
            set
            {
                if (this.idOportunidadClase2 == value) { return; }
                this.idOportunidadClase2 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadClase2");
            }
        }

        /// <summary>
        /// Required, limited to 100 characters and declared not blank; these are attribute
        /// declarations only, and the setter stores any string.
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
                // Because the name is part of identity, renaming flags a key change.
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
            if (obj is CrmOportunidadesClase2)
            {
                // Equality needs both the id and the name to match, and the name comparison is
                // ordinal and case-sensitive.
                return this.idOportunidadClase2.Equals(((CrmOportunidadesClase2)obj).IdOportunidadClase2) && this.nombre.Equals(((CrmOportunidadesClase2)obj).Nombre);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Sums the hash of the id's decimal text and the name's hash, so equal objects get
            // equal hashes.
            return this.idOportunidadClase2.ToString().GetHashCode() + this.nombre.GetHashCode();
        }

        public CrmOportunidadesClase2 Clone()
        {
            return (CrmOportunidadesClase2)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is another BusinessObject type; values are
            // applied through the setters, so only differences are tracked.
            CrmOportunidadesClase2 objCopy = (CrmOportunidadesClase2)objBO;

            this.IdOportunidadClase2 = objCopy.IdOportunidadClase2;
            this.Nombre = objCopy.Nombre;
            this.Activo = objCopy.Activo;
        }

        #endregion Metodos
    }
}
