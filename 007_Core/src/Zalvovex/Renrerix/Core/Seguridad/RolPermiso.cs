/*
 * Represents one role's permission on one window: the role code and window code that identify it,
 * four access flags, and a container of special permissions. Every setter except
 * PermisosEspeciales reports a change through ChangePersistenceState only when the new value
 * differs, and the key and flag setters also raise IsKeyChanged. Equals compares the two codes and
 * the four flags, while GetHashCode uses only the codes, so equal entries always hash alike.
 * Rol.getByKey searches a role's RolPermisos by Rol and CodVentana.
 */
using System;
using EvilAttributes;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Seguridad
{
    /// <summary>
    /// Entity RolPermiso.
    /// </summary>
    [DataContract]
    public class RolPermiso : BusinessObject
    {
        private string rol;
        private string codVentana;
        private bool lectura;
        private bool insercion;
        private bool modificacion;
        private bool borrado;
        /// <summary>
        /// Never null after either constructor; the PermisosEspeciales setter and Copy can replace
        /// it with any container, including one shared with another entry.
        /// </summary>
        private BusinessContainer<RolPermisoEspecial> permisosEspeciales;

        #region Constructors

        /// <summary>
        /// RolPermiso constructor
        /// </summary>
        public RolPermiso()
        {
            this.rol = string.Empty; ;
            this.codVentana = string.Empty;
            // A default-constructed entry grants all four flags.
            this.lectura = true;
            this.insercion = true;
            this.modificacion = true;
            this.borrado = true;
            this.permisosEspeciales = new BusinessContainer<RolPermisoEspecial>();
        }

        /// <summary>
        /// RolPermiso constructor
        /// </summary>
        public RolPermiso(string rol, string codVentana)
        {
            // The four flags are not assigned here, so they keep the bool default false, the
            // opposite of the parameterless constructor.
            this.rol = rol;
            this.codVentana = codVentana;
            this.permisosEspeciales = new BusinessContainer<RolPermisoEspecial>();
        }

        #endregion

        #region Properties

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Rol
        {
            get { return this.rol; }
            set
            {
                if (this.rol != value)
                {
                    this.rol = value;
                    // Rol and CodVentana together identify the entry in Equals, GetHashCode and
                    // Rol.getByKey.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Rol");
                }
            }
        }

        [EvilAttributes.ValidateRequired("Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
        [EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodVentana
        {
            get { return this.codVentana; }
            set
            {
                if (this.codVentana != value)
                {
                    this.codVentana = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodVentana");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Lectura
        {
            get { return this.lectura; }
            set
            {
                if (this.lectura != value)
                {
                    this.lectura = value;
                    // This flag setter, like the other three, raises IsKeyChanged even though the
                    // flag is not part of GetHashCode.
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Lectura");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Insercion
        {
            get { return this.insercion; }
            set
            {
                if (this.insercion != value)
                {
                    this.insercion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Insercion");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Modificacion
        {
            get { return this.modificacion; }
            set
            {
                if (this.modificacion != value)
                {
                    this.modificacion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Modificacion");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Borrado
        {
            get { return this.borrado; }
            set
            {
                if (this.borrado != value)
                {
                    this.borrado = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Borrado");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public BusinessContainer<RolPermisoEspecial> PermisosEspeciales
        {
            get { return this.permisosEspeciales; }
            set { this.permisosEspeciales = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// RolPermiso Equals
        /// </summary>
        /// <param name="obj">An object to compare with this instance of RolPermiso.</param>
        /// <returns>
        /// Retruns true if the RolPermiso objects are the same instance or have
        /// the same key, otherwise returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // PermisosEspeciales takes no part in equality. The string Equals calls require rol
            // and codVentana to be non-null.
            return obj is RolPermiso &&
                this.rol.Equals(((RolPermiso)obj).Rol) &&
                this.codVentana.Equals(((RolPermiso)obj).CodVentana) &&
                this.lectura.Equals(((RolPermiso)obj).Lectura) &&
                this.insercion.Equals(((RolPermiso)obj).Insercion) &&
                this.modificacion.Equals(((RolPermiso)obj).Modificacion) &&
                this.borrado.Equals(((RolPermiso)obj).Borrado);
        }

        /// <summary>
        /// RolPermiso GetHashCode
        /// </summary>
        /// <returns>
        /// A hash code for the current RolPermiso.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses only fields that Equals also compares, so equal entries share a hash; the sum
            // wraps silently on overflow in the default unchecked context.
            return this.rol.GetHashCode() + this.codVentana.GetHashCode();
        }

        /// <summary>
        /// Makes a clone of this RolPermiso object.
        /// </summary>
        public RolPermiso Clone()
        {
            return (RolPermiso)this.GetClone();
        }

        /// <summary>
        /// Copy from another object.
        /// </summary>
        /// <param name="objBO">another object</param>
        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is not a RolPermiso.
            RolPermiso objC = (RolPermiso)objBO;

            this.Rol = objC.Rol;
            this.CodVentana = objC.CodVentana;
            this.Lectura = objC.Lectura;
            this.Insercion = objC.Insercion;
            this.Modificacion = objC.Modificacion;
            this.Borrado = objC.Borrado;
            // Assigns the container reference, so both entries then share one PermisosEspeciales
            // container and later additions show in each.
            this.PermisosEspeciales = objC.PermisosEspeciales;
        }

        #endregion
    }
}
