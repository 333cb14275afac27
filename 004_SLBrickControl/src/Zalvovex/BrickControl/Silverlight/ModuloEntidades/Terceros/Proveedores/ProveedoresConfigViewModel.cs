/*
 * Exposes one supplier's accounting and banking settings to a data-bound view. Five label
 * properties carry translated captions, and five observable properties read and write straight
 * through to a ProveedorBCtl business object. The constructor fills the icon, header and captions.
 * loadProveedorBCtl then attaches the business object and raises change notifications so the bound
 * fields refresh. Edits made through the view land in the attached object, not in fields of this
 * class.
 */
using Zalvovex.BrickControl.ViewModel;
using System;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public class ProveedoresConfigViewModel:ViewModelBase
    {
        #region vars
        /// <summary>
        /// Business object behind the observable properties. It stays null until loadProveedorBCtl
        /// supplies one, and every Cuenta/Codigo getter and setter dereferences it, so those
        /// properties must not be read or written before that call.
        /// </summary>
        private Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl proveedorBCtl;

        private System.Uri imageUri;
        private string header;

        private string lblcuentaProveedor;
        private string lblcuentaGastos;
        private string lblcuentaExistencias;
        private string lblcuentaBancaria;
        private string lblcodigoBanco;
        #endregion

        #region properties
        public System.Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                this.OnPropertyChanged("ImageUri");
            }
        }

        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                this.OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Caption text for the supplier-account field. The constructor fills the backing field
        /// directly, so no notification fires during construction.
        /// </summary>
        public string lblCuentaProveedor
        {
            get { return lblcuentaProveedor; }
            set
            {
                lblcuentaProveedor = value;
                this.OnPropertyChanged("lblCuentaProveedor");
            }
        }

        public string lblCuentaGastos
        {
            get { return lblcuentaGastos; }
            set
            {
                lblcuentaGastos = value;
                this.OnPropertyChanged("lblCuentaGastos");
            }
        }

        public string lblCuentaExistencias
        {
            get { return lblcuentaExistencias; }
            set
            {
                lblcuentaExistencias = value;
                this.OnPropertyChanged("lblCuentaExistencias");
            }
        }

        public string lblCuentaBancaria
        {
            get { return lblcuentaBancaria; }
            set
            {
                lblcuentaBancaria = value;
                this.OnPropertyChanged("lblCuentaBancaria");
            }
        }

        public string lblCodigoBanco
        {
            get { return lblcodigoBanco; }
            set
            {
                lblcodigoBanco = value;
                this.OnPropertyChanged("lblCodigoBanco");
            }
        }
        #endregion

        #region "Observable props"
        /// <summary>
        /// Has no backing field: the value lives in proveedorBCtl. Reading it after a load shows
        /// that object's current data, and setting it changes that object and then notifies the
        /// view.
        /// </summary>
        public string CuentaProveedor
        {
            get
            {
                return this.proveedorBCtl.CuentaProveedor;
            }
            set
            {
                this.proveedorBCtl.CuentaProveedor = value;
                this.OnPropertyChanged("CuentaProveedor");
            }
        }

        public string CuentaGastos
        {
            get
            {
                return this.proveedorBCtl.CuentaGastos;
            }
            set
            {
                this.proveedorBCtl.CuentaGastos = value;
                this.OnPropertyChanged("CuentaGastos");
            }
        }

        public string CuentaExistencias
        {
            get
            {
                return this.proveedorBCtl.CuentaExistencias;
            }
            set
            {
                this.proveedorBCtl.CuentaExistencias = value;
                this.OnPropertyChanged("CuentaExistencias");
            }
        }

        public string CuentaBancaria
        {
            get
            {
                return this.proveedorBCtl.CuentaBancaria;
            }
            set
            {
                this.proveedorBCtl.CuentaBancaria = value;
                this.OnPropertyChanged("CuentaBancaria");
            }
        }

        public string CodigoBanco
        {
            get
            {
                return this.proveedorBCtl.CodigoBanco;
            }
            set
            {
                this.proveedorBCtl.CodigoBanco = value;
                this.OnPropertyChanged("CodigoBanco");
            }
        }
        #endregion


        #region "Constructor"
        public ProveedoresConfigViewModel()
            : base()
        {
            // Relative URI to an image resource inside the SolnoRen component. It resolves only if
            // that resource exists in that assembly.
            this.imageUri = new Uri("/SolnoRen;component/Imagenes/Menu/configure.png", UriKind.Relative);
            // Captions pass through Translator.Translate and are written to the backing fields
            // rather than the properties, so no PropertyChanged is raised while the object is
            // still being built.
            this.header = Translator.Translate("Configuraciones adicionales");

            this.lblcuentaProveedor = Translator.Translate("Cuenta contable proveedor");
            this.lblcuentaGastos = Translator.Translate("Cuenta contable gastos");
            this.lblcuentaExistencias = Translator.Translate("Cuenta contable existencias");
            this.lblcuentaBancaria = Translator.Translate("Cuenta bancaria (IBAN)");
            this.lblcodigoBanco = Translator.Translate("Código banco (BIC/SWIFT)");

        }
        #endregion

        #region "Public methods & functions"
        /// <summary>
        /// Attaches the business object and, when it is non-null, raises one notification per
        /// observable property so the bound fields reread their values from it. Passing null clears
        /// the reference without notifying, so the view keeps showing its last values.
        /// </summary>
        public void loadProveedorBCtl(Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl proveedorBCtl)
        {
            this.proveedorBCtl = proveedorBCtl;
            // The guard matters because each notified getter dereferences proveedorBCtl, and
            // notifying with null would make bindings read through a null reference.
            if (this.proveedorBCtl != null)
            {
                this.OnPropertyChanged("CuentaProveedor");
                this.OnPropertyChanged("CuentaGastos");
                this.OnPropertyChanged("CuentaExistencias");
                this.OnPropertyChanged("CuentaBancaria");
                this.OnPropertyChanged("CodigoBanco");
            }
        }
        #endregion
    }
}
