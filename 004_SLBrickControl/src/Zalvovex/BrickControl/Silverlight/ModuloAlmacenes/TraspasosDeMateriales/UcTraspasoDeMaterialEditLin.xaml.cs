/*
 * Shows material-transfer lines in an Infragistics grid, driven by a view model taken from the
 * control's resources. The constructor gives the view model a GridManager around the grid, hooks
 * the row-initialization and cell-click handlers, and then has the view model set up the grid.
 * Data arrives later through setTraspasoDeMaterialContainer. As each data row is created, the view
 * model sets its transfer-type image. Clicking the hyperlink in the IdTraspaso column raises
 * OnEditSelected, and styling runs only once, on the first Loaded event.
 */
using Infragistics.Controls.Grids;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using System;
using System.Windows;
using System.Windows.Controls;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    public partial class UcTraspasoDeMaterialEditLin : UserControl, IUserControlManager
    {
        private TraspasoDeMaterialEditLinViewModel vm;
        private bool loaded;

        public event EventHandler<EventArgs> OnEditSelected;

        public bool IsBusy
        {
            get { return vm != null ? vm.IsBusy : false; }
            set { if (vm != null) vm.IsBusy = value; }
        }

        public TraspasoDeMaterial Selected
        {
            // Returns null when no row is selected or when the selected object is not a
            // TraspasoDeMaterial.
            get { return vm.GrdMgr.GetSelectedObject() != null ? (vm.GrdMgr.GetSelectedObject() as TraspasoDeMaterial) : null; }
        }

        public UcTraspasoDeMaterialEditLin()
        {
            this.InitializeComponent();

            this.vm = (TraspasoDeMaterialEditLinViewModel)this.Resources["ViewModel"];
            // ScreenId is an auto-property that nothing has set yet, so init receives null here.
            this.vm.init(this.Dispatcher, this.ScreenId);
            this.loaded = false;

            this.vm.GrdMgr = new GridManager(this.xamGridLineas);
            this.vm.GrdMgr.Grid.InitializeRow += Grid_InitializeRow;
            this.vm.GrdMgr.Grid.CellClicked += Grid_CellClicked;
            this.vm.initGrid();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control is put back into the visual tree, and
                // this flag keeps styling to the first time.
                if (loaded)
                    return;

                this.loaded = true;

                regionalizar();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Fires only while the pointer is over the hyperlink inside the cell, so a click
            // elsewhere in the IdTraspaso cell does nothing. The sender passed on is null.
            if (((CellBase)e.Cell).Column.Key == "IdTraspaso" && (((CellBase)e.Cell).Control.Content as HyperlinkButton).IsMouseOver && OnEditSelected != null)
                this.OnEditSelected(null, e);
        }

        public void setTraspasoDeMaterialContainer(BusinessContainer<TraspasoDeMaterial> traspasoDeMaterialContainer)
        {
            this.vm.setTraspasoDeMaterialContainer(traspasoDeMaterialContainer);
        }

        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped, so only TraspasoDeMaterial rows
                // get an image. Any error is shown in a message box rather than thrown from the
                // grid event.
                if(e.Row.Data!=null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                this.vm.setImgTipoTraspaso(e.Row.Data as TraspasoDeMaterial);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Always reports success and releases nothing.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Does nothing before the first Loaded, so an early call leaves the content unstyled.
            if (loaded)
                Estilizar.recorrerControles(this.Content);
        }

        public string ScreenId { get; set; }
    }
}
