/*
 * Backs a form of four client account fields: client account, income account, bank account (IBAN)
 * and bank code (BIC/SWIFT). A view model reads and writes these values directly on a
 * ClienteTercerosBCtl. The user control takes the view model from its resources, passes it the
 * dispatcher and applies styling. Callers then pass the business object through
 * loadClienteTercerosBCtl, which forwards it to the view model so it raises change notifications
 * for the four account values. The header, icon and labels are fixed when the view model is built,
 * from translated texts.
 */
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Terceros;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public class ClientesConfigViewModel : ViewModel.ViewModelBase
    {
        /// <summary>
        /// Business object behind the four account properties. Their getters and setters go through
        /// it, so loadClienteTercerosBCtl must have set it to a non-null object before any of them
        /// runs.
        /// </summary>
        private ClienteTercerosBCtl clienteTerceroBCtl;
        private Uri imageUri;
        private string header;
        private string lblcuentaCliente;
        private string lblcuentaIngresos;
        private string lblcuentaBancaria;
        private string lblcodigoBanco;

        public Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }
        public string Header
        {
            get { return header; }
            set { header = value; OnPropertyChanged("Header"); }
        }
        public string lblCuentaCliente
        {
            get { return lblcuentaCliente; }
            set
            {
                lblcuentaCliente = value;
                OnPropertyChanged("lblCuentaCliente");
            }
        }
        public string lblCuentaIngresos
        {
            get { return lblcuentaIngresos; }
            set
            {
                lblcuentaIngresos = value;
                OnPropertyChanged("lblCuentaIngresos");
            }
        }
        public string lblCuentaBancaria
        {
            get { return lblcuentaBancaria; }
            set
            {
                lblcuentaBancaria = value;
                OnPropertyChanged("lblCuentaBancaria");
            }
        }
        public string lblCodigoBanco
        {
            get { return lblcodigoBanco; }
            set
            {
                lblcodigoBanco = value;
                OnPropertyChanged("lblCodigoBanco");
            }
        }
        /// <summary>
        /// Each setter writes into the wrapped object and then notifies. The view model keeps no
        /// copy, so edits land in the business object at once.
        /// </summary>
        public string CuentaCliente {
            get { return clienteTerceroBCtl.CuentaCliente; }
            set { clienteTerceroBCtl.CuentaCliente = value; OnPropertyChanged("CuentaCliente"); }
        }

        public string CuentaIngresos {
            get { return clienteTerceroBCtl.CuentaIngresos; }
            set {  clienteTerceroBCtl.CuentaIngresos = value; OnPropertyChanged("CuentaIngresos"); }
        }

        public string CuentaBancaria {
            get { return clienteTerceroBCtl.CuentaBancaria; }
            set { clienteTerceroBCtl.CuentaBancaria = value; OnPropertyChanged("CuentaBancaria"); }
        }

        public string CodigoBanco {
            get { return clienteTerceroBCtl.CodigoBanco; }
            set { clienteTerceroBCtl.CodigoBanco = value; OnPropertyChanged("CodigoBanco"); }
        }

        /// <summary>
        /// Fields are set directly rather than through the properties, so no change notifications
        /// fire while the object is being built.
        /// </summary>
        public ClientesConfigViewModel()
        {
            imageUri = new Uri("/SolnoRen;component/Imagenes/Menu/configure.png", UriKind.Relative);
            header = Translator.Translate("Configuraciones adicionales");
            lblcuentaCliente = Translator.Translate("Cuenta contable cliente");
            lblcuentaIngresos = Translator.Translate("Cuenta contable ingresos");
            lblcuentaBancaria = Translator.Translate("Cuenta bancaria (IBAN)");
            lblcodigoBanco = Translator.Translate("Código banco (BIC/SWIFT)");
        }

        /// <summary>
        /// Replaces the wrapped object and, when it is non-null, raises notifications for all four
        /// account properties so anything bound to them reads the new values. Passing null clears
        /// the field and raises nothing.
        /// </summary>
        public void loadClienteTercerosBCtl(ClienteTercerosBCtl clienteTerceroBCtl)
        {
            this.clienteTerceroBCtl = clienteTerceroBCtl;

            if (this.clienteTerceroBCtl != null)
            {
                OnPropertyChanged("CuentaCliente");
                OnPropertyChanged("CuentaIngresos");
                OnPropertyChanged("CuentaBancaria");
                OnPropertyChanged("CodigoBanco");
            }
        }
    }

    public partial class UcClientesConfig
    {
        private ClientesConfigViewModel vm;

        public UcClientesConfig()
        {
            InitializeComponent();

            // The view model instance comes from the control's resources under the key ViewModel,
            // so InitializeComponent must run first to load them.
            vm = (ClientesConfigViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);

            regionalizar();
        }

        public void regionalizar()
        {
            // Styling errors are not rethrown; the exception is handed to the view model's
            // InformException instead.
            try
            {
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void loadClienteTercerosBCtl(ClienteTercerosBCtl clienteTerceroBCtl)
        {
            vm.loadClienteTercerosBCtl(clienteTerceroBCtl);
        }
    }
}
