#pragma warning disable 1591

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Interop;
    using System.Windows.Media.Animation;
    using System.Windows.Resources;
    
    
    public partial class UcImportar : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal Telerik.Windows.Controls.RadUpload radUpload;
        
        internal System.Windows.Controls.Label label4;
        
        internal System.Windows.Controls.ComboBox comboBox_formato;
        
        internal System.Windows.Controls.Label label_Precios;
        
        internal System.Windows.Controls.ComboBox comboBox_costooventa;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/SlBrickControl;component/ModuloObras/Bases%20de%20Precios/UcImportar.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.radUpload = ((Telerik.Windows.Controls.RadUpload)(this.FindName("radUpload")));
            this.label4 = ((System.Windows.Controls.Label)(this.FindName("label4")));
            this.comboBox_formato = ((System.Windows.Controls.ComboBox)(this.FindName("comboBox_formato")));
            this.label_Precios = ((System.Windows.Controls.Label)(this.FindName("label_Precios")));
            this.comboBox_costooventa = ((System.Windows.Controls.ComboBox)(this.FindName("comboBox_costooventa")));
        }
    }
}

#pragma warning restore 1591
