/*
 * Represents a named catalog entry with a numeric id and an active flag, exposed as data-contract
 * members. Each setter skips a value equal to the current one; otherwise it stores the value and
 * reports a Modified change. Both the id and Nombre count as key changes, but Activo does not.
 * Equals and GetHashCode combine the id with the name, and Copy reapplies every value through the
 * setters.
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
    public class CrmOportunidadesClase1 : BusinessObject
    {

		#region Miembros

        private long idOportunidadClase1;
        private string nombre;
        private bool activo;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase1.
        /// </summary>
        public CrmOportunidadesClase1()
        {
            // A new instance has id zero and an empty name, and starts active.
            this.idOportunidadClase1 = 0;
            this.nombre = string.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase1 con valores 
        /// </summary>
        /// <param name="idOportunidadClase1">IdOportunidadClase1.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="activo">Activo.</param>
        public CrmOportunidadesClase1(long idOportunidadClase1,string nombre,bool activo)
        {
            // Assigns fields directly, so no Modified change is reported and IsKeyChanged keeps
            // its current value.
            this.idOportunidadClase1 = idOportunidadClase1;
            this.nombre = nombre;
            this.activo = activo;
        }

        #endregion Constructor

		#region Propiedades

        [EvilAttributes.ValidateRequired("El campo IdOportunidadClase1 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase1 no puede superar 10 dígitos.")]
        [DataMember()]
        public long IdOportunidadClase1
        {
            get { return this.idOportunidadClase1; }
            set
            {
                if (this.idOportunidadClase1 == value) { return; }
                this.idOportunidadClase1 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadClase1");
            }
        }

        /// <summary>
        /// Besides a required rule and a 100-character limit, a not-blank rule is declared; the
        /// setter enforces none of them.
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
                // The name takes part in identity here, so renaming raises the key flag just as an
                // id change does.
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
            if (obj is CrmOportunidadesClase1)
            {
                // Both the id and the name must match. String.Equals compares ordinally and is
                // case-sensitive, so "Abc" and "abc" are not equal.
                return this.idOportunidadClase1.Equals(((CrmOportunidadesClase1)obj).IdOportunidadClase1) && this.nombre.Equals(((CrmOportunidadesClase1)obj).Nombre);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Adds the hash of the id's decimal text to the hash of the name, matching the two
            // fields that Equals compares.
            return this.idOportunidadClase1.ToString().GetHashCode() + this.nombre.GetHashCode();
        }

        public CrmOportunidadesClase1 Clone()
        {
            return (CrmOportunidadesClase1)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type; values then
            // pass through the setters, so unchanged ones report nothing.
            CrmOportunidadesClase1 objCopy = (CrmOportunidadesClase1)objBO;

            this.IdOportunidadClase1 = objCopy.IdOportunidadClase1;
            this.Nombre = objCopy.Nombre;
            this.Activo = objCopy.Activo;
        }

        #endregion Metodos
    }
}
