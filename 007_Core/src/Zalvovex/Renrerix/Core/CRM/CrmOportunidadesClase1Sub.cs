/*
 * Represents a subordinate entry identified by the pair Clase1 and SubClase1, with a name and an
 * active flag, as data-contract members. Each setter returns early on an equal value; otherwise it
 * stores the value and reports a Modified change. Only the two numeric keys also raise
 * IsKeyChanged. Equals and GetHashCode use just that pair, so the name can change without altering
 * identity. Copy reapplies all four values through the setters.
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
    public class CrmOportunidadesClase1Sub : BusinessObject
    {

		#region Miembros

        private long clase1;
        private long subClase1;
        private string nombre;
        private bool activo;

        #endregion Miembros

		#region Constructor

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase1Sub.
        /// </summary>
        public CrmOportunidadesClase1Sub()
        {
            // Both keys start at zero with an empty name, and the entry starts active.
            this.clase1 = 0;
            this.subClase1 = 0;
            this.nombre = string.Empty;
            this.activo = true;
        }

        /// <summary>
        /// Inicializa una instancia de la clase CrmOportunidadesClase1Sub con valores 
        /// </summary>
        /// <param name="clase1">Clase1.</param>
        /// <param name="subClase1">SubClase1.</param>
        /// <param name="nombre">Nombre.</param>
        /// <param name="activo">Activo.</param>
        public CrmOportunidadesClase1Sub(long clase1,long subClase1,string nombre,bool activo)
        {
            // Direct field assignment bypasses the setters, so construction reports no change and
            // sets no key flag.
            this.clase1 = clase1;
            this.subClase1 = subClase1;
            this.nombre = nombre;
            this.activo = activo;
        }

        #endregion Constructor

		#region Propiedades

        /// <summary>
        /// Declared as required with a ten-digit limit, yet the setter accepts any long and checks
        /// neither rule.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo Clase1 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo Clase1 no puede superar 10 dígitos.")]
        [DataMember()]
        public long Clase1
        {
            get { return this.clase1; }
            set
            {
                if (this.clase1 == value) { return; }
                this.clase1 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "Clase1");
            }
        }

        /// <summary>
        /// The second half of the composite key; changing it flags a key change just as Clase1
        /// does.
        /// </summary>
        [EvilAttributes.ValidateRequired("El campo SubClase1 es obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo del campo SubClase1 no puede superar 10 dígitos.")]
        [DataMember()]
        public long SubClase1
        {
            get { return this.subClase1; }
            set
            {
                if (this.subClase1 == value) { return; }
                this.subClase1 = value;
                this.IsKeyChanged = true;
                this.ChangePersistenceState(PersistenceStateEnum.Modified, "SubClase1");
            }
        }

        /// <summary>
        /// The name carries only a length limit here and plays no part in the key.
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
            if (obj is CrmOportunidadesClase1Sub)
            {
                // Name and active flag are ignored, so the entries (1, 2, "A") and (1, 2, "B") are
                // equal.
                return this.clase1.Equals(((CrmOportunidadesClase1Sub)obj).Clase1) && this.subClase1.Equals(((CrmOportunidadesClase1Sub)obj).SubClase1);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // For the pair (12, 3) the result is the string hash of "12" plus that of "3"; since
            // addition ignores order, (3, 12) gives the same hash, while Equals still keeps the
            // two apart.
            return this.clase1.ToString().GetHashCode() + this.subClase1.ToString().GetHashCode();
        }

        public CrmOportunidadesClase1Sub Clone()
        {
            return (CrmOportunidadesClase1Sub)base.GetClone();
        }

        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for another BusinessObject type; the setters
            // write only the values that differ and flag key changes among them.
            CrmOportunidadesClase1Sub objCopy = (CrmOportunidadesClase1Sub)objBO;

            this.Clase1 = objCopy.Clase1;
            this.SubClase1 = objCopy.SubClase1;
            this.Nombre = objCopy.Nombre;
            this.Activo = objCopy.Activo;
        }

        #endregion Metodos
    }
}
