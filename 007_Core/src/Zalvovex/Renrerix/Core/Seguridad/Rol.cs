/*
 * Holds a role's code and description together with its per-window permission entries, and answers
 * whether the role has an entry for a given window. Property setters report a change through
 * ChangePersistenceState only when the new value differs, and a change to Codigo also raises
 * IsKeyChanged. tienePermisos relies on getByKey, which scans RolPermisos for an entry whose Rol
 * matches this role's Codigo and whose CodVentana matches the window. RolBCtl derives from this
 * class.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Zalvovex.Renrerix.Core.Seguridad
{
    /// <summary>
    /// Entity Rol.
    /// </summary>
    [DataContract]
    public class Rol : BusinessObject
    {

        /// <summary>
        /// Initial value that both RolBCtl constructors assign to Predeterminado.
        /// </summary>
        public const string CTE_PREDETERMINADO = "N";
        protected string codigo;
        protected string denominacion;
        protected BusinessContainer<RolPermiso> rolPermiso;
        /// <summary>
        /// Only written by NombreCompuesto, whose getter rebuilds it from Denominacion and Codigo
        /// before every read.
        /// </summary>
        private string _NombreCompuesto = string.Empty;

        #region Constructors

        /// <summary>
        /// Rol constructor
        /// </summary>
        public Rol()
        {
            this.codigo = string.Empty;
            this.denominacion = string.Empty;
            this.rolPermiso = new BusinessContainer<RolPermiso>();
        }

        /// <summary>
        /// Rol constructor
        /// </summary>
        public Rol(string codigo, string denominacion, BusinessContainer<RolPermiso> rolPermiso)
        {
            this.codigo = codigo;
            this.denominacion = denominacion;
            this.rolPermiso = rolPermiso;
        }

        #endregion

        #region Properties

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Codigo
        {
            get { return this.codigo; }
            set
            {
                // Skipping equal values keeps an unchanged assignment from marking the object
                // Modified or flagging a key change.
                if (this.codigo != value)
                {
                    this.codigo = value;
                    // Codigo is the identity used by RolBCtl.Equals and GetHashCode, so a change
                    // here is reported as a key change, unlike a change to Denominacion.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [EvilAttributes.ValidateNotBlankString("La Descripción no puede quedar en blanco.")]
        [EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Denominacion
        {
            get { return this.denominacion; }
            set
            {
                if (this.denominacion != value)
                {
                    this.denominacion = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Denominacion");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public BusinessContainer<RolPermiso> RolPermisos
        {
            get { return this.rolPermiso; }
            set { this.rolPermiso = value; }
        }

        #endregion

        /// <summary>
        /// Permiso sobre una ventana.
        /// </summary>
        /// <param name="scrId">Código de la ventana</param>
        /// <returns>si tiene o no permiso</returns>
        public bool tienePermisos(string scrId)
        {
            // Only the existence of a matching entry counts; its Lectura, Insercion, Modificacion
            // and Borrado flags are not consulted here.
            if (getByKey(this.codigo, scrId) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Linear scan that returns the first entry whose Rol and CodVentana both match, or null
        /// when none matches or the container is empty. rol and codVentana must be non-null because
        /// Equals is called on them.
        /// </summary>
        private RolPermiso getByKey(string rol, string codVentana)
        {
            RolPermiso resp = null;
            for (int i = 0; i < RolPermisos.getSize() && resp == null; i++)
            {
                if (rol.Equals(this.RolPermisos.getAt(i).Rol) && codVentana.Equals(this.RolPermisos.getAt(i).CodVentana))
                {
                    resp = this.RolPermisos.getAt(i);
                    break;
                }
            }
            return resp;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NombreCompuesto
        {
            get
            {
                // Example: Denominacion "Ventas" and Codigo "VEN" give "Ventas [VEN]"; a value
                // assigned through the setter is replaced on the next read.
                _NombreCompuesto = this.Denominacion + " [" + this.Codigo + "]";
                return _NombreCompuesto;
            }
            set
            {
                _NombreCompuesto = value;
            }
        }


        #region Methods

        /// <summary>
        /// Copy from another object.
        /// </summary>
        /// <param name="objBO">another object</param>
        public override void Copy(BusinessObject objBO)
        {
            // The cast throws InvalidCastException for anything other than a Rol. Values go
            // through the setters so change tracking still runs, and RolPermisos is not copied.
            Rol objC = (Rol)objBO;

            this.Codigo = objC.Codigo;
            this.Denominacion = objC.Denominacion;
        }

        #endregion
    }
}
