using System;
using EvilAttributes;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Zalvovex.Renrerix.Core.Seguridad

{
    /// <summary>
    /// Estructura Rol.
    /// </summary>
    [DataContract]
    public class RolBCtl : Rol
    {

        private string predeterminado;


        #region Constructors

        /// <summary>
        /// Rol constructor
        /// </summary>
        public RolBCtl()
        {
            this.predeterminado = CTE_PREDETERMINADO;
        }

        /// <summary>
        /// Rol constructor
        /// </summary>
        public RolBCtl(string codigo, string denominacion, BusinessContainer<RolPermiso> rolPermiso)
            : base(codigo, denominacion, rolPermiso)
        {
            this.predeterminado = CTE_PREDETERMINADO;
        }

        #endregion

        #region Properties

        [System.Runtime.Serialization.DataMemberAttribute()]
        [EvilAttributes.ValidateNotBlankString("El estado no puede quedar en blanco.")]
        public string Predeterminado
        {
            get { return this.predeterminado; }
            set
            {
                if (this.predeterminado != value)
                {
                    this.predeterminado = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Predeterminado");
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Rol Equals.
        /// </summary>
        /// <param name="obj">An object to compare with this instance of Rol.</param>
        /// <returns>
        /// Retruns true if the Rol objects are the same instance or have
        /// the same key, otherwise returns false.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is RolBCtl &&
                this.codigo.Equals(((RolBCtl)obj).Codigo);
        }

        /// <summary>
        /// Rol GetHashCode
        /// </summary>
        /// <returns>
        /// A hash code for the current Rol.
        /// </returns>
        public override int GetHashCode()
        {
            return (getSHA1(this.codigo)).GetHashCode();
        }

        /// <summary>
        /// Makes a clone of this Rol object.
        /// </summary>
        public RolBCtl Clone()
        {
            return (RolBCtl)this.GetClone();
        }

        /// <summary>
        /// Copy from another object.
        /// </summary>
        /// <param name="objBO">another object</param>
        public override void Copy(BusinessObject objBO)
        {
            base.Copy(objBO);
            RolBCtl rolBCtl = objBO as RolBCtl;
            if (rolBCtl != null)
            {
                this.Predeterminado = rolBCtl.Predeterminado;
            }
        }

        #endregion
    }
}
