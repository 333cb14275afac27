/*
 * Shows and edits the signatures an approval scheme requires on a purchase invoice, as a grid
 * bound to a FacturasCompraEditCabViewModel shared with the invoice screen. The constructor puts a
 * GridManager over xamGridFirmas, loads the grid and the user's roles, and wires events so the
 * action column ("None") is recomputed whenever data is set or one of its cell controls is
 * created. A click on an action button, from either the GridManager button event or the grid's
 * CellClicked, reads the button's translated label as the row's state and moves it to the opposite
 * label. It also writes or clears ApprovalInformation with the current user's "Nombre [Codigo]".
 * Change detection and invoice mapping are passed on to the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Infragistics.Controls.Grids;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcAprobaciones : UserControl
    {
        private FacturasCompraEditCabViewModel vm;
        private bool loaded;

        /// <summary>
        /// Replaces the view model and rebinds LayoutRoot, but the grid manager and event handlers
        /// stay attached to the view model given to the constructor.
        /// </summary>
        public void init(FacturasCompraEditCabViewModel vm)
        {
            this.vm = vm;
            this.LayoutRoot.DataContext = this.vm;
        }
        public UcAprobaciones(FacturasCompraEditCabViewModel vm)
        {
            this.InitializeComponent();
            this.vm = vm;
            // GrdMgr must exist before initGrid runs and before CellButton_Click is subscribed on
            // it below.
            this.vm.GrdMgr = new GridManager(this.xamGridFirmas);
            this.vm.initGrid();
            this.vm.obtenerRolesDeUsuario();
            // Once the view model sets a new data source, labels and enabled states of every
            // realized action button are recomputed.
            this.vm.OnSetDataSource += (sender, e) =>
            {
                setActionColumnConfiguration();
            };
            // Cell controls are created lazily, so each newly attached action cell triggers
            // another full pass to give it the right label and state.
            this.xamGridFirmas.CellControlAttached += XamGridFirmas_CellControlAttached;
            this.vm.GrdMgr.CellButton_Click += delegate(object sender, GridManager.CellEventArgs e)
            {
                try
                {
                    CellButtonClick(e.Cell);
                }
                catch
                {
                    this.vm.MsgException = Translator.Translate("Error en pantalla");
                }
            };
            this.vm.GrdMgr.Grid.CellClicked += new System.EventHandler<Infragistics.Controls.Grids.CellClickedEventArgs>(Grid_CellClicked);

            // Stays false until the first Loaded event, which keeps regionalizar from styling
            // before the visual tree exists.
            this.loaded = false;
        }

        /// <summary>
        /// Toggles a signature by label: "Firmar" becomes "Eliminar firma" and stores e.g. "Ana
        /// [A01]", "Eliminar firma" goes back to "Firmar" and clears it; the authorize pair works
        /// the same way.
        /// </summary>
        private void CellButtonClick(Cell e)
        {
            try
            {
                AprobacionTransaccionCompraTipoRangoRol aprobacionTransaccionCompraTipoRangoRol = (e.Row.Data as AprobacionTransaccionCompraTipoRangoRol);
                // The control is null when the cell is not realized; then nothing happens.
                ContentControl content = (ContentControl)e.Control;
                if (content != null)
                {
                    // Relies on the cell template holding a Panel whose first child is the button.
                    var button = (ContentControl)((Panel)content.Content).Children[0];
                    // Disabled buttons are ignored, so the role and order rules set in
                    // setActionColumnConfiguration decide who may sign.
                    if (button.IsEnabled)
                    {
                        if (button.Content.ToString() == Translator.Translate("Firmar"))
                        {
                            button.Content = Translator.Translate("Eliminar firma");
                            aprobacionTransaccionCompraTipoRangoRol.ApprovalInformation = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Nombre + " [" + ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo + "]";
                        }
                        else if (button.Content.ToString() == Translator.Translate("Firmar/Autorizar"))
                        {
                            button.Content = Translator.Translate("Eliminar firma/autorizar");
                            aprobacionTransaccionCompraTipoRangoRol.ApprovalInformation = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Nombre + " [" + ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo + "]";
                        }
                        else if (button.Content.ToString() == Translator.Translate("Eliminar firma"))
                        {
                            // If higher-order signatures exist, only the user who signed this row
                            // may remove it; anyone else gets an exception before label or data
                            // change.
                            if (vm.existeFirmasOrdenPosterior(aprobacionTransaccionCompraTipoRangoRol.FirmaOrden))
                            {
                                if (aprobacionTransaccionCompraTipoRangoRol.ApprovalInformation != ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Nombre + " [" + ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo + "]")
                                    throw new Exception(Translator.Translate("Existen firmas de orden superior"));

                                button.Content = Translator.Translate("Firmar");
                                aprobacionTransaccionCompraTipoRangoRol.ApprovalInformation = null;
                            }
                            else
                            {
                                button.Content = Translator.Translate("Firmar");
                                aprobacionTransaccionCompraTipoRangoRol.ApprovalInformation = null;
                            }
                        }
                        else if (button.Content.ToString() == Translator.Translate("Eliminar firma/autorizar"))
                        {
                            button.Content = Translator.Translate("Firmar/Autorizar");
                            aprobacionTransaccionCompraTipoRangoRol.ApprovalInformation = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shows the message of the exception, including the higher-order signatures error,
                // while the row keeps its previous state.
                UcZalvovexMessageBox msgBox = new UcZalvovexMessageBox();
                msgBox.showChildWindow(ex.Message);
            }
        }

        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // Only clicks in the action column act; other columns are ignored.
                if (e.Cell.Column.Key == "None")
                {
                    CellButtonClick(e.Cell);
                }
            }

            catch (Exception)
            {
                this.vm.MsgException = Translator.Translate("Error en pantalla");
            }
        }
        public void XamGridFirmas_CellControlAttached(object sender, CellControlAttachedEventArgs e)
        {
            // The mandatory-signature cell is made read-only by disabling its content control.
            if (e.Cell.Column.Key == "FirmaObligatoria")
                ((Control)((ContentControl)e.Cell.Control).Content).IsEnabled = false;

            if (e.Cell.Column.Key == "None")
                setActionColumnConfiguration();
        }
        /// <summary>
        /// Label: empty ApprovalInformation gives the sign label, the "/Autorizar" variant when
        /// FirmaAutoriza; otherwise the matching remove label. Enabled: the user must hold the
        /// row's IdRol, and a non-authorizing row also needs existeOrdenMenor false. Example: role
        /// held, FirmaOrden 2, a lower order still unsigned, so the button is disabled.
        /// </summary>
        public void setActionColumnConfiguration()
        {
            try
            {
                foreach (Row row in this.xamGridFirmas.Rows)
                {
                    AprobacionTransaccionCompraTipoRangoRol aprobacionTransaccionCompraTipoRangoRol = (row.Data as AprobacionTransaccionCompraTipoRangoRol);
                    // Rows whose action cell is not realized are skipped; CellControlAttached
                    // configures them later.
                    ContentControl content = (ContentControl)row.Cells["None"].Control;
                    if (content != null)
                    {
                        var button = (ContentControl)((Panel)content.Content).Children[0];
                        if (string.IsNullOrEmpty(aprobacionTransaccionCompraTipoRangoRol.ApprovalInformation))
                            button.Content = aprobacionTransaccionCompraTipoRangoRol.FirmaAutoriza ? Translator.Translate("Firmar/Autorizar") : Translator.Translate("Firmar");
                        else
                        {
                            if (aprobacionTransaccionCompraTipoRangoRol.FirmaAutoriza)
                                button.Content = Translator.Translate("Eliminar firma/autorizar");
                            else
                                button.Content = Translator.Translate("Eliminar firma");
                        }

                        if (!aprobacionTransaccionCompraTipoRangoRol.FirmaAutoriza)
                        {
                            if (vm.UserRoleCodes.Contains(aprobacionTransaccionCompraTipoRangoRol.IdRol))
                            {
                                if (!vm.existeOrdenMenor(aprobacionTransaccionCompraTipoRangoRol.FirmaOrden))
                                    button.IsEnabled = true;
                                else
                                    button.IsEnabled = false;
                            }
                            else
                                button.IsEnabled = false;
                        }
                        else
                        {
                            if (vm.UserRoleCodes.Contains(aprobacionTransaccionCompraTipoRangoRol.IdRol))
                                button.IsEnabled = true;
                            else
                                button.IsEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to the view model's exception handling instead of a message box.
                vm.InformException = ex;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Regionalization runs only on the first Loaded event, even if the control is
                // loaded again.
                if (loaded)
                    return;

                loaded = true;
                regionalizar();
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox msgBox = new UcZalvovexMessageBox();
                msgBox.showChildWindow(ex.Message);
            }
        }

        public bool existenCambiosEnAprobaciones()
        {
            // False when no grid manager has been created yet.
            return vm.GrdMgr != null && vm.GrdMgr.HasDataChanged;
        }

        public void objectToScreen(FacturaDeCompra cacturaDeCompra)
        {
            vm.objectToScreen(cacturaDeCompra);
        }

        public void screenToObject(ref FacturaDeCompra cacturaDeCompra)
        {
            vm.screenToObject(ref cacturaDeCompra);
        }

        public void regionalizar()
        {
            // Does nothing before Loaded; afterwards Estilizar.recorrerControles walks the
            // control's content.
            if (loaded)
                Estilizar.recorrerControles(this.Content);
        }
    }
}
