/*
 * Edits the budgets of one work in an editable grid and reports to its host whether that grid has
 * errors or unsaved changes. The constructor takes the view model from the XAML resources, wraps
 * the grid in a GridManager, hooks the cell combo button and cell edit events, and loads the
 * budget types. The host fills or resets the grid by passing in an ObraBCtl. Handlers decide which
 * amount cells may be edited, give new rows their defaults and set row images. Most failures are
 * reported through NotifyErrorsHelper and then shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.Silverlight.CustomControls;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    public partial class UcProyectosPresupuestos : UserControl
    {
        /// <summary>
        /// Shared with the XAML bindings through the "ViewModel" resource.
        /// </summary>
        private ProyectosPresupuestosViewModel vm;
        /// <summary>
        /// Ensures Loaded styles the controls and subscribes InitializeRow only once.
        /// </summary>
        private bool loaded;

        public UcProyectosPresupuestos()
        {
            try
            {
                InitializeComponent();

                vm = (ProyectosPresupuestosViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);

                vm.GrdMgr = new GridManager(xamWebGridPresupuestos);
                // The combo button in a cell opens the budget-type window.
                vm.GrdMgr.CellComboButtonClick += new EventHandler(GrdMgr_CellComboButtonClick);

                vm.initGridPresupuestos();
                vm.CargarListaTiposPresupuesto();

                xamWebGridPresupuestos.CellEnteringEditMode +=new EventHandler<BeginEditingCellEventArgs>(xamWebGridPresupuestos_CellEnteringEditMode);

                loaded = false;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        void xamWebGridPresupuestos_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                // Applies only to the ObrMonPC column of a Presupuesto row, and only when the work
                // and its sale budget are set; any other cell is always editable.
                if (e.Cell.Column.Key == "ObrMonPC" && e.Cell.Row != null && e.Cell.Row.Data is Presupuesto
                    && vm.objObraBCtl != null && vm.objObraBCtl.PresupuestoVenta != null)
                {

                    // Editing is cancelled when the budget's ObrTPreCos is true, or when its
                    // TPreCod matches the sale budget's and CanEditCertificacion is false.
                    // Example: same TPreCod with CanEditCertificacion false blocks the edit, while
                    // CanEditCertificacion true allows it.
                    if (((Presupuesto)e.Cell.Row.Data).ObrTPreCos || (((Presupuesto)e.Cell.Row.Data).TPreCod == vm.objObraBCtl.PresupuestoVenta.TPreCod && !vm.objObraBCtl.CanEditCertificacion))
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        void GrdMgr_CellComboButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Each click opens a new type window. Its ConfirmDone reloads the type list so the
                // grid combo shows the changes.
                UcTipoPresupuesto ucPresupuestoTipo = new UcTipoPresupuesto();
                ucPresupuestoTipo.regionalizar();
                ucPresupuestoTipo.Show();

                ucPresupuestoTipo.ConfirmDone += new EventHandler(TipoPresupuesto_ConfirmDone);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }
               
        void TipoPresupuesto_ConfirmDone(object sender, EventArgs e)
        {
            try
            {
                vm.ReCargarListaTiposPresupuesto();
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;

                loaded = true;
                
                // Styling runs here rather than in the constructor because the visual tree is
                // ready once Loaded fires.
                Estilos.Estilizar.recorrerControles(Content);

                vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow); 
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }


        public void LoadGridPresupuestos(ObraBCtl objObraBCtl)
        {
            try
            {
                // Marks every budget as Unchanged before the view model gets it, so the grid
                // starts from the loaded state. A null work or budget list throws and is reported.
                foreach(Presupuesto bo in objObraBCtl.Presupuestos)
                {
                    Zalvovex.Renrerix.Core.BusinessObject boOrathor = (Zalvovex.Renrerix.Core.BusinessObject)bo;
                    boOrathor.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
                }

                vm.LoadGridPresupuestos(objObraBCtl);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        public void ResetGridPresupuestos(ObraBCtl objObraBCtl)
        {
            try
            {
                vm.ResetGridPresupuestos(objObraBCtl);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            // Returns false when construction failed before the grid manager was set, instead of
            // throwing.
            if (vm != null && vm.GrdMgr != null)
                return vm.HasDataChanged();
            else
                return false;
        }

        private void xamWebGridPresupuestos_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row gets default values; existing rows are left alone.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);

                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows are skipped. Data that is not a Presupuesto reaches the view model
                // as null because of the as cast.
                if (e.Row != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgControlCostos(e.Row.Data as Presupuesto);

                    vm.setImgCertificacion(e.Row.Data as Presupuesto);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one shows no message box and only stores the
                // exception on the view model.
                vm.InformException = ex;
            }
        }
        
    }
}
