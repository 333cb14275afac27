/*
 * Shows an article's stock rows in an Infragistics grid and hands loading and per-row image choice
 * to a view model taken from the control's resources. The constructor wires the view model, a grid
 * manager and a row-initialization handler; callers then load an article by id, and the refresh
 * button reloads the id the view model holds.
 */
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Mvvm = Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes;
using Zalvovex.BrickControl.Silverlight.ModuloEntidades;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Utils;
using System;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Almacenes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public partial class UcArticulosStock : UserControl, IUserControlManager
    {

        private ArticulosStockViewModel vm;

        public UcArticulosStock()          
        {
            InitializeComponent();

            vm = (ArticulosStockViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, ScreenId);

            vm.GrdMgr = new GridManager(xamGridArticuloStock);
            // The handler is attached before initGridArticuloStock runs, so rows initialized after
            // this point get the image and negative-stock handling.
            vm.GrdMgr.Grid.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(Grid_InitializeRow);
            vm.initGridArticuloStock();
        }

        public void loadArticuloStock(long idArticulo)
        {
            vm.loadArticuloStock(idArticulo);
        }

        private void buttonRefreshStock_Click(object sender, RoutedEventArgs e)
        {
            // Refresh passes no new id and reuses the view model's IdArticulo.
            vm.loadArticuloStock(vm.IdArticulo);
        }

        private void Grid_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null)
                {
                    ArticuloStockInfo articuloStockInfo = e.Row.Data as ArticuloStockInfo;

                    // Summary rows skip the image choice but still reach the negative-stock check
                    // below.
                    if (!(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                    {
                        vm.setTipoImagen(articuloStockInfo);

                    }
                    // If the row data is not an ArticuloStockInfo, articuloStockInfo is null here
                    // and the access throws, which ends in the catch below.
                    if (articuloStockInfo.CantidadEnStock < 0)
                    {
                        e.Row.CellStyle = System.Windows.Application.Current.Resources["CellStyleStockNegativo"] as Style;
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are passed to the view model instead of leaving the grid's event.
                vm.InformException = exc;
            }
        }

        #region IUserControlManager Members

        public bool Dispose()
        {
            // Always reports success and does no cleanup, so the InitializeRow subscription stays
            // in place.
            return true;
        }

        public string getName()
        {
            return this.Name;

        }

        public void regionalizar()
        {
            Estilizar.recorrerControles(
                        (UIElement)
                        ((UserControl)this).Content);

        }

        public string ScreenId { set; get; }

        #endregion
    }
}
