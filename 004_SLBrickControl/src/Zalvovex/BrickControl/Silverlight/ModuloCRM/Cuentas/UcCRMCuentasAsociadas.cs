/*
 * Shows two grids of linked accounts, one keyed by IdCuentaAsociada and one by IdCuenta, with data
 * held by a view model taken from the control's resources. The constructor wires both grid
 * managers and their events before the view model builds the grids. Parent screens call LoadGrid
 * and ResetGrid and query HasDataChanged and HasDataError, all of which forward to the view model.
 * Choosing an account in the editor cell pushes its values into the view model. The link cells
 * open an account edit screen when the user has access, and the view model's ehCargarCuenta event
 * loads an account into the screen opened last.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.IO.IsolatedStorage;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.CRM;
using SlBrickControl.Imagenes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils.WCF;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Cuentas
{
    public partial class UcCRMCuentasAsociadas : UserControl
    {
        /// <summary>
        /// Every public method here forwards to this view model, which holds the grid data and the
        /// change and error state.
        /// </summary>
        CRMCuentasAsociadasViewModel vm;
        /// <summary>
        /// Holds the edit screen opened by the most recent link click; vm_ehCargarCuenta loads
        /// accounts into it, so it must be set before that event fires.
        /// </summary>
        UcCRMCuentasEdit ucCuentas;
        bool loaded;

        public UcCRMCuentasAsociadas()
        {
            InitializeComponent();
            // Uses the instance declared in the control's resources instead of creating a new one.
            vm = (CRMCuentasAsociadasViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            // The managers must exist before the handlers below are attached through them and
            // before initGrid and initGridTieneAsociada run.
            vm.GrdMgr = new GridManager(this.xamGridAsociadaCon);
            vm.GrdMgrTieneAsociada = new GridManager(this.xamGridTieneAsociada);
            vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);
            vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            vm.GrdMgrTieneAsociada.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GridTieneAsociada_InitializeRow);
            vm.initGrid();
            vm.initGridTieneAsociada();
			loaded = false;
        }

        /// <summary>
        /// The template is set on the column, not the cell, so each row initialization reassigns
        /// the same template for the whole IdCuenta column.
        /// </summary>
        void GridTieneAsociada_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            ((TemplateColumn)e.Row.Cells["IdCuenta"].Column).ItemTemplate = this.Resources["CuentaLinkTieneAsociada"] as System.Windows.DataTemplate;
        }

        /// <summary>
        /// Same approach as the second grid, giving IdCuentaAsociada the "CuentaLink" template.
        /// </summary>
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            ((TemplateColumn)e.Row.Cells["IdCuentaAsociada"].Column).ItemTemplate = this.Resources["CuentaLink"] as System.Windows.DataTemplate;
        }

        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                // The selection handler is attached only for the active IdCuentaAsociada cell
                // whose editor is a UcCodeDescription; other columns and editors are left alone.
                if (e.Cell.Column.Key == "IdCuentaAsociada" && e.Cell.IsActive)
                {
                    var ucCodeDescription = (e.Editor as UcCodeDescription);
                    if (ucCodeDescription != null)
                    {
                        ucCodeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelectCuentaCliente);
                    }
                }
            }
            catch (Exception)
            {
                // Errors are shown through the view model's message instead of reaching the grid.
                vm.MsgException = Translator.Translate("Error al editar la celda.");
            }
        }

        private void ucCodeDescription_OnSelectCuentaCliente(object sender, EventArgs e)
        {
            try
            {
                // A selection that is not a CrmCuentas leaves the view model unchanged.
                var cuentaCliente = (sender as CodeDescription).SelectedObject as CrmCuentas;
                if (cuentaCliente != null)
                {
                    vm.setValoresCuentaCliente(cuentaCliente);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void LoadGrid(CrmCuentas cuenta)
        {
            vm.LoadGrid(cuenta);
        }

        public void ResetGrid(CrmCuentas crmCuentas)
        {
            vm.ResetGridCuentas(crmCuentas);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Key is the screen id used to register the opened screen; only a Value of exactly
            // true grants access, otherwise nothing opens.
            var permisosCuentas = UserInfo.HasAccessToScreen("B110102");
            var hasAccessCuenta = permisosCuentas.Value == true;
            var idScreenCuenta = permisosCuentas.Key;
            if (hasAccessCuenta)
            {
                // Opens the account in the selected row's IdCuentaAsociada in external edit mode
                // and adds it to the screen container under the translated title "Cuenta".
                this.ucCuentas = new UcCRMCuentasEdit(((CrmCuentasAsociadas)vm.GrdMgr.GetSelectedObject()).IdCuentaAsociada);
                this.ucCuentas.edicionExterna(idScreenCuenta);
                ContenedorPantallasManager.addPantalla(this.ucCuentas, idScreenCuenta, Translator.Translate("Cuenta"));
            }
        }

        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // The account arrives as the event sender and is marked New before being handed to the
            // edit screen stored by the last link click.
            var cuenta = (CrmCuentas)sender;
            cuenta.PersistenceState = PersistenceStateEnum.New;
            this.ucCuentas.CargarCuenta(cuenta);
        }

        private void HyperlinkTieneAsociada_Click(object sender, RoutedEventArgs e)
        {
            var permisosCuentas = UserInfo.HasAccessToScreen("B110102");
            var hasAccessCuenta = permisosCuentas.Value == true;
            var idScreenCuenta = permisosCuentas.Key;
            if (hasAccessCuenta)
            {
                // Same flow as Hyperlink_Click, but it reads the selected row of the second grid
                // and opens its IdCuenta.
                this.ucCuentas = new UcCRMCuentasEdit(((CrmCuentasAsociadas)vm.GrdMgrTieneAsociada.GetSelectedObject()).IdCuenta);
                this.ucCuentas.edicionExterna(idScreenCuenta);
                ContenedorPantallasManager.addPantalla(this.ucCuentas, idScreenCuenta, Translator.Translate("Cuenta"));
            }
        }
    }
}
