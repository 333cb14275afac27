/*
 * Code-behind for the tax section of a materials-reception edit screen, with the data work done by
 * a RecepcionEditImpViewModel taken from the XAML resources. The host must call init before
 * objectToScreen: init attaches a GridManager to the tax grid, and objectToScreen ignores the
 * record until that manager exists. Styling is applied once, on the first Loaded event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcRecepcionEditImp : UserControl, IUserControlManager
    {
        #region VARIABLES
        /// <summary>
        /// Taken from the "ViewModel" XAML resource after InitializeComponent has filled the
        /// resource dictionary.
        /// </summary>
        private RecepcionEditImpViewModel vm;
        /// <summary>
        /// Guards the Loaded handling so it runs once, and keeps regionalizar inert until then.
        /// </summary>
        private bool loaded;
        #endregion

        #region CONSTRUCTOR
        public UcRecepcionEditImp()
        {
            // Required to initialize variables
            InitializeComponent();
            this.vm = (RecepcionEditImpViewModel)this.Resources["ViewModel"]; 
            this.vm.init(this.Dispatcher, this.ScreenId);
            this.loaded = false;
        }
        #endregion

        #region init
        public void init()
        {
            // Wraps the tax grid in a GridManager and stores it on the view model before the grid
            // is set up.
            this.vm.GrdMgr = new GridManager(this.xamGridImpuestos);
            this.vm.initGridImpuestos();
        }
        #endregion

        #region TRATAMIENTO DE LOADED
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded) return;
                // Set before regionalizar is called because regionalizar does nothing while loaded
                // is false.
                this.loaded = true;
                this.regionalizar();
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox ventana = new UcZalvovexMessageBox();
                ventana.showChildWindow(ex.Message);
            }
        }
        #endregion
        
        #region GETTERS Y SETTERS
        public void setTiposIva(BusinessContainer<TipoIva> tiposIvaContainer)
        {
            // Supplies the VAT types the view model uses for the tax grid.
            this.vm.TiposIva = tiposIvaContainer;
        }
        
        public void objectToScreen(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMateriales)
        {
            // If init has not been called yet, the record is dropped without error.
            if (this.vm.GrdMgr != null)
            {
                this.vm.objectToScreen(recepcionDeMateriales);
            }
        }
        #endregion

       

        #region IUserControlManager Members
        /// <summary>
        /// Holds nothing to release and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public String getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            if (this.loaded)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId { get; set; }
        #endregion
    }
}
