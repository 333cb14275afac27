/*
 * Represents an inventory adjustment classification, made up of a numeric id, a name and an active
 * flag, as a change-tracked BusinessObject. The id is its identity: its setter sets IsKeyChanged,
 * and Equals and GetHashCode use it alone. Name and flag edits only mark the object Modified. Copy
 * moves all three values through the setters so the same tracking applies.
 */
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Almacenes.Almacenes
{

    /// <summary>
    /// This contract sets no Namespace, so the serializer derives one from the CLR namespace
    /// instead of using Core as the other contracts here do.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "InventoryAdjustmentType")]
    public class InventarioAjusteClasificacion : Zalvovex.Renrerix.Core.BusinessObject
    {
        #region Campos miembro
        private long idAjusteClaseField;

        private string nombreField;

        private bool activoField;

        #endregion // Campos miembro

        #region Constructores

        /// <summary>
        /// Constructor por defecto de la clase InventarioAjusteClasificacion
        /// </summary>
        public InventarioAjusteClasificacion()
        {
            this.idAjusteClaseField = default(long);
            this.nombreField = string.Empty;
            // A new classification starts active; the parameterised constructor takes the flag
            // from its argument instead.
            this.activoField = true;
        }

        /// <summary>
        /// Constructor con parámetros de la clase InventarioAjusteClasificacion
        /// </summary>
        public InventarioAjusteClasificacion(
			long idAjusteClase,
			string nombre,
			bool activo)
        {
            // Arguments are stored directly, so building an instance this way causes no
            // persistence-state change and does not set IsKeyChanged.
            this.idAjusteClaseField = idAjusteClase;
            this.nombreField = nombre;
            this.activoField = activo;
        }
        #endregion // Constructores

        #region Wrap Atributos
        #region IdAjusteClase
        /// <summary>
        /// Wrapper para el atributo IdAjusteClase
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "AjustmentTypeId", Order = 10)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public long IdAjusteClase
        {
            get
            {
                return this.idAjusteClaseField;
            }
            set
            {
                if ((this.idAjusteClaseField.Equals(value) != true))
                {
                    this.idAjusteClaseField = value;
                    IsKeyChanged = true;
                    this.ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdAjusteClase");
                }
            }
        }
        #endregion
        #region Nombre
        /// <summary>
        /// Wrapper para el attributo Nombre
        /// </summary>
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]

        [System.Runtime.Serialization.DataMemberAttribute(Name = "AjustmentTypeName", Order = 20)]
        public string Nombre
        {
            get
            {
                return this.nombreField;
            }
            set
            {
                // The string != operator compares text, so reassigning the same name does not mark
                // the object Modified.
                if (this.nombreField != value)
                {
                    this.nombreField = value;
                    this.ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Nombre");
                }
            }
        }
        #endregion
        #region Activo
        /// <summary>
        /// Wrapper para el atributo Activo
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsActive", Order = 30)]
        public bool Activo
        {
            get
            {
                return this.activoField;
            }
            set
            {
                if ((this.activoField.Equals(value) != true))
                {
                    this.activoField = value;
                    this.ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Activo");
                }
            }
        }
        #endregion
        #endregion // Wrap Atributos

        #region Métodos
        /// <summary>
        /// Método public Equals
        /// </summary>
        public override bool Equals(object obj)
        {
            // Two classifications are equal when their ids match, whatever their names or active
            // flags.
            return (obj is InventarioAjusteClasificacion &&
                    this.idAjusteClaseField.Equals(((InventarioAjusteClasificacion)obj).IdAjusteClase));
        }

        /// <summary>
        /// Método public GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the id's decimal text, so equal ids, which is all Equals checks, always
            // produce equal hashes.
            return this.idAjusteClaseField.ToString().GetHashCode();
        }

        /// <summary>
        /// Método public Clone
        /// </summary>
        public InventarioAjusteClasificacion Clone()
        {
            return (InventarioAjusteClasificacion)this.GetClone();
        }

        /// <summary>
        /// Método abstracto Copy
        /// </summary>
        public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
        {
            // Throws InvalidCastException for a different BusinessObject type. Assigning the id
            // through its setter sets IsKeyChanged when the two ids differ.
            InventarioAjusteClasificacion objInfo = (InventarioAjusteClasificacion)objBO;

			this.IdAjusteClase = objInfo.IdAjusteClase;
			this.Nombre = objInfo.Nombre;
			this.Activo = objInfo.Activo;
        }
        #endregion // Métodos
    }
}
