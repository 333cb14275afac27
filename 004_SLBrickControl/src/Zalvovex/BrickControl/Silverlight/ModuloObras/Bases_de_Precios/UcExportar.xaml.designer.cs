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
    
    
    public partial class UcExportar : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Label label_formato;
        
        internal System.Windows.Controls.ComboBox comboBox_formato;
        
        internal Zalvovex.BrickControl.Presentation.Controls.ZalvovexButton button_exportar;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/SlBrickControl;component/ModuloObras/Bases%20de%20Precios/UcExportar.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.label_formato = ((System.Windows.Controls.Label)(this.FindName("label_formato")));
            this.comboBox_formato = ((System.Windows.Controls.ComboBox)(this.FindName("comboBox_formato")));
            this.button_exportar = ((Zalvovex.BrickControl.Presentation.Controls.ZalvovexButton)(this.FindName("button_exportar")));
            this.button_exportar.Click += this.button_exportar_Click;
        }
    }
}

#pragma warning restore 1591
