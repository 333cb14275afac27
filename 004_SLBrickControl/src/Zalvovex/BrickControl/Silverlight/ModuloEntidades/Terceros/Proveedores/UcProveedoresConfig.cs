/*
 * Hosts the supplier configuration panel. It takes its view model from the control's XAML
 * resources, initialises it with the control's Dispatcher, and styles the controls. Supplier
 * objects are then forwarded to the view model.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores {
    using Zalvovex.BrickControl.Silverlight.Estilos;
    using Zalvovex.Renrerix.Core.Terceros;
    using System;
    using System.Windows.Controls;

    public partial class UcProveedoresConfig : UserControl {

        #region "Variables"

        private ProveedoresConfigViewModel vm;

        #endregion

        #region "Constructor(s)"

        public UcProveedoresConfig() {
            // Required to initialize variables
            InitializeComponent();

            // ViewModel
            //
            this.vm = (ProveedoresConfigViewModel)this.Resources["ViewModel"];
            // The cast above requires a resource keyed "ViewModel" of type
            // ProveedoresConfigViewModel.
            this.vm.init(this.Dispatcher);

            this.regionalizar();
        }

        #endregion

        #region "Public methods & functions"

        public void regionalizar() {
            try {
                //Estilizar
                //
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex) {
                // Styling failures are not thrown; they are handed to the view model through
                // InformException.
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Passes the supplier object straight to the view model, which refreshes the bound fields.
        /// </summary>
        public void loadProveedorBCtl(ProveedorBCtl proveedorBCtl) {
            this.vm.loadProveedorBCtl(proveedorBCtl);
        }
        
        #endregion
    }
}
