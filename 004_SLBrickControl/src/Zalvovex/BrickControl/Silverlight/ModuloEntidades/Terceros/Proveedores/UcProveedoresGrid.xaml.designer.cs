#pragma warning disable 1591

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores {
    
    
    public partial class UcProveedoresGrid : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;

        internal Zalvovex.BrickControl.Presentation.Controls.ZalvovexControlToolBar zalvovexToolBar;

        internal Zalvovex.BrickControl.Presentation.Controls.ZalvovexTextBoxFind textBoxSearch;

        internal System.Windows.Controls.Button buttonSearch;

        internal System.Windows.Controls.Button buttonNueva;

        internal System.Windows.Controls.Button buttonEditar;

        internal System.Windows.Controls.Button buttonEliminar;

        internal System.Windows.Controls.Button buttonAyuda;

        internal System.Windows.Controls.Label lblEstado;

        internal System.Windows.Controls.ComboBox cmbEstado;

        internal System.Windows.Controls.Label lblEtiquetasAND;

        internal Infragistics.Controls.Editors.XamComboEditor comboEtiquetasAND;

        internal System.Windows.Controls.Button buttonLimpiarComboEtiquetasAND;

        internal System.Windows.Controls.Label lblEtiquetasOR;

        internal Infragistics.Controls.Editors.XamComboEditor comboEtiquetasOR;

        internal System.Windows.Controls.Button buttonLimpiarComboEtiquetasOR;

        internal Infragistics.Controls.Grids.XamGrid xamWebGridProveedores;

        internal Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager;

        internal System.Windows.Controls.BusyIndicator busyIndicator;

        internal Zalvovex.BrickControl.Silverlight.Exceptions.UcException ucException;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/SlBrickControl;component/ModuloEntidades/Terceros/Proveedores/UcProveedoresGrid.x" +
                        "aml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.zalvovexToolBar = ((Zalvovex.BrickControl.Presentation.Controls.ZalvovexControlToolBar)(this.FindName("zalvovexToolBar")));
            this.textBoxSearch = ((Zalvovex.BrickControl.Presentation.Controls.ZalvovexTextBoxFind)(this.FindName("textBoxSearch")));
            this.buttonSearch = ((System.Windows.Controls.Button)(this.FindName("buttonSearch")));
            this.buttonNueva = ((System.Windows.Controls.Button)(this.FindName("buttonNueva")));
            this.buttonEditar = ((System.Windows.Controls.Button)(this.FindName("buttonEditar")));
            this.buttonEliminar = ((System.Windows.Controls.Button)(this.FindName("buttonEliminar")));
            this.buttonAyuda = ((System.Windows.Controls.Button)(this.FindName("buttonAyuda")));
            this.lblEstado = ((System.Windows.Controls.Label)(this.FindName("lblEstado")));
            this.cmbEstado = ((System.Windows.Controls.ComboBox)(this.FindName("cmbEstado")));
            this.lblEtiquetasAND = ((System.Windows.Controls.Label)(this.FindName("lblEtiquetasAND")));
            this.comboEtiquetasAND = ((Infragistics.Controls.Editors.XamComboEditor)(this.FindName("comboEtiquetasAND")));
            this.buttonLimpiarComboEtiquetasAND = ((System.Windows.Controls.Button)(this.FindName("buttonLimpiarComboEtiquetasAND")));
            this.lblEtiquetasOR = ((System.Windows.Controls.Label)(this.FindName("lblEtiquetasOR")));
            this.comboEtiquetasOR = ((Infragistics.Controls.Editors.XamComboEditor)(this.FindName("comboEtiquetasOR")));
            this.buttonLimpiarComboEtiquetasOR = ((System.Windows.Controls.Button)(this.FindName("buttonLimpiarComboEtiquetasOR")));
            this.xamWebGridProveedores = ((Infragistics.Controls.Grids.XamGrid)(this.FindName("xamWebGridProveedores")));
            this.xamWebGridPager = ((Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager)(this.FindName("xamWebGridPager")));
            this.busyIndicator = ((System.Windows.Controls.BusyIndicator)(this.FindName("busyIndicator")));
            this.ucException = ((Zalvovex.BrickControl.Silverlight.Exceptions.UcException)(this.FindName("ucException")));
        }
    }
}

#pragma warning restore 1591
