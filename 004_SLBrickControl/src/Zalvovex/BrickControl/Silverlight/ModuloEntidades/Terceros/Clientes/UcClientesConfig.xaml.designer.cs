#pragma warning disable 1591

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes {
    
    
    public partial class UcClientesConfig : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;

        internal System.Windows.Controls.Label labelCuentaCliente;

        internal System.Windows.Controls.TextBox txtCuentaCliente;

        internal System.Windows.Controls.Label labelCuentaIngresos;

        internal System.Windows.Controls.TextBox txtCuentaIngresos;

        internal System.Windows.Controls.Label labelCuentaBancaria;

        internal System.Windows.Controls.TextBox txtCuentaBancaria;

        internal System.Windows.Controls.Label labelCodigoBanco;

        internal System.Windows.Controls.TextBox txtCodigoBanco;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/SlBrickControl;component/ModuloEntidades/Terceros/Clientes/UcClientesConfig.x" +
                        "aml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.labelCuentaCliente = ((System.Windows.Controls.Label)(this.FindName("labelCuentaCliente")));
            this.txtCuentaCliente = ((System.Windows.Controls.TextBox)(this.FindName("txtCuentaCliente")));
            this.labelCuentaIngresos = ((System.Windows.Controls.Label)(this.FindName("labelCuentaIngresos")));
            this.txtCuentaIngresos = ((System.Windows.Controls.TextBox)(this.FindName("txtCuentaIngresos")));
            this.labelCuentaBancaria = ((System.Windows.Controls.Label)(this.FindName("labelCuentaBancaria")));
            this.txtCuentaBancaria = ((System.Windows.Controls.TextBox)(this.FindName("txtCuentaBancaria")));
            this.labelCodigoBanco = ((System.Windows.Controls.Label)(this.FindName("labelCodigoBanco")));
            this.txtCodigoBanco = ((System.Windows.Controls.TextBox)(this.FindName("txtCodigoBanco")));
        }
    }
}

#pragma warning restore 1591
