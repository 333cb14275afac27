/*
 * Represents a named catalog entry with a numeric id and an active flag, exposed as data-contract
 * members. Each setter skips an equal value; otherwise it stores the value and reports a Modified
 * change by property name. The id and Nombre are key fields that raise IsKeyChanged, while Activo
 * only reports Modified. Equals and GetHashCode combine the id and the name, and Copy applies each
 * value through the setters.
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
    public class CrmOportunidadesClase4 : BusinessObject
    {

		#region Miembros

        private long idOportunidadClase4;
        private string nombre;
        private bool activo;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase4.
        /// </summary>
        public CrmOportunidadesClase4()
        {
            // Defaults are id zero, an empty name and active set to true.
            this.idOportunidadClase4 = 0;
            this.nombre = string.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase4 con valores 
        /// </summary>
        /// <param name="idOportunidadClase4">IdOportunidadClase4.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="activo">Activo.</param>
        public CrmOportunidadesClase4(long idOportunidadClase4,string nombre,bool activo)
        {
            // Direct field assignment, so building the object reports no Modified change and
            // leaves IsKeyChanged as it was.
            this.idOportunidadClase4 = idOportunidadClase4;
            this.nombre = nombre;
            this.activo = activo;
        }

        #endregion Constructor

		#region Propiedades

        [EvilAttributes.ValidateRequired("El campo IdOportunidadClase4 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase4 no puede superar 10 dígitos.")]
        [DataMember()]
        public long IdOportunidadClase4
        {
            get { return this.idOportunidadClase4; }
            set
            {
                if (this.idOportunidadClase4 == value) { return; }
                this.idOportunidadClase4 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadClase4");
            }
        }

        /// <summary>
        /// The required, 100-character and not-blank rules are declared on the property, but the
        /// setter stores any string.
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
                // Renaming counts as a key change because the name is part of identity.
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
            if (obj is CrmOportunidadesClase4)
            {
                // Equality requires the same id and the same name, compared ordinally and
                // case-sensitively.
                return this.idOportunidadClase4.Equals(((CrmOportunidadesClase4)obj).IdOportunidadClase4) && this.nombre.Equals(((CrmOportunidadesClase4)obj).Nombre);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Sums the hash of the id's decimal text and the name's hash, so objects that Equals
            // treats as equal share a hash.
            return this.idOportunidadClase4.ToString().GetHashCode() + this.nombre.GetHashCode();
        }

        public CrmOportunidadesClase4 Clone()
        {
            return (CrmOportunidadesClase4)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is another BusinessObject type; the setters
            // then report only the values that actually change.
            CrmOportunidadesClase4 objCopy = (CrmOportunidadesClase4)objBO;

            this.IdOportunidadClase4 = objCopy.IdOportunidadClase4;
            this.Nombre = objCopy.Nombre;
            this.Activo = objCopy.Activo;
        }

        #endregion Metodos
    }
}
