/*
 * Manages an editable grid of the accounts linked to a contact. The constructor wraps the XAML
 * grid in a GridManager kept on the view model, wires the grid events and builds the columns. When
 * the IdCuenta cell is edited, its lookup editor is hooked: picking an account copies its values
 * into the row. If the lookup reports a code that does not exist, a window opens to create a basic
 * account, and the grid reloads when that window is accepted. The account link checks menu
 * permissions and opens an account editor screen, which later receives the account from the view
 * model's ehCargarCuenta event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMContactosCuentas : UserControl
    {
        /// <summary>
        /// Taken from the control's resources; it holds the grid manager, the current contact and
        /// the row logic that this control calls into.
        /// </summary>
        private CRMContactosCuentasViewModel vm;

        private bool loaded = false;

        /// <summary>
        /// A new window is created each time a missing account is reported.
        /// </summary>
        private ZalvovexChildWindow cwAltaBasicaCta;

        /// <summary>
        /// Created only by Hyperlink_Click. If ehCargarCuenta fires before any link click, the null
        /// reference throws and is reported through InformException.
        /// </summary>
        private UcCRMCuentasEdit ucCuentas;

        public UcCRMContactosCuentas()
        {
            try
            {
                InitializeComponent();

                vm = (this.Resources["ViewModel"] as CRMContactosCuentasViewModel);
                vm.init(this.Dispatcher);
                // The grid manager needs the XAML grid, so this must follow InitializeComponent;
                // initGridCuentas runs only after all handlers are attached.
                vm.GrdMgr = new GridManager(this.xamWebGridContactoCuentas);
                vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<Infragistics.Controls.Grids.EditingCellEventArgs>(Grid_CellEnteredEditMode);
                vm.GrdMgr.Grid.CellClicked += new EventHandler<Infragistics.Controls.Grids.CellClickedEventArgs>(Grid_CellClicked);
                vm.GrdMgr.Grid.RowAdding += new EventHandler<Infragistics.Controls.Grids.CancellableRowAddingEventArgs>(Grid_RowAdding);
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(Grid_InitializeRow);
                vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
                vm.initGridCuentas();
                this.loaded = false;
            }
            catch (Exception ex)
            {
                // Reported through the helper rather than the view model, because the view model
                // may not exist yet if the failure came early.
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Runs for every row, but it sets the template on the shared IdCuenta column, so each row
        /// repeats the same assignment. A column that is not a TemplateColumn throws, and the
        /// exception is reported.
        /// </summary>
        void Grid_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                (e.Row.Cells["IdCuenta"].Column as Infragistics.Controls.Grids.TemplateColumn).ItemTemplate = this.Resources["CuentaLink"] as System.Windows.DataTemplate;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Loaded fires again when the control re-enters the visual tree; styling is
                // applied only the first time.
                if (loaded)
                    return;

                loaded = true;

                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void LoadGridCuentas(CrmContacto objCrmContacto)
        {
            vm.LoadGridCuentas(objCrmContacto);
        }

        public void ResetGridCuentas(CrmContacto objCrmContacto)
        {
            vm.ResetGridCuentas(objCrmContacto);
        }

        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        private void Grid_CellEnteredEditMode(object sender, Infragistics.Controls.Grids.EditingCellEventArgs e)
        {
            try
            {
                // Only the active IdCuenta cell gets its lookup editor hooked.
                if (e.Cell.Column.Key == "IdCuenta" && e.Cell.IsActive)
                {
                    var codeDescription = e.Editor as UcCodeDescription;
                    if (codeDescription != null)
                    {
                        codeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelectCuenta);
                        // Una cuenta que no existe se da de alta desde aquí (alta básica).
                        codeDescription.vm.PropertyChanged -= vm_PropertyChanged;
                        codeDescription.vm.PropertyChanged += vm_PropertyChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void Grid_RowAdding(object sender, Infragistics.Controls.Grids.CancellableRowAddingEventArgs e)
        {
            try
            {
                // The PrincipalCuenta column is the main-account mark; the selected row's IdCuenta
                // is passed to actualizarGrid. CellClicked below applies the same rule.
                if (vm.GrdMgr.Grid.ActiveCell != null && vm.GrdMgr.Grid.ActiveCell.Column.Key == "PrincipalCuenta")
                {
                    CrmCuentasContactos objContacto = (CrmCuentasContactos)vm.SelectedObject;
                    vm.actualizarGrid(objContacto.IdCuenta);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        void Grid_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            try
            {
                if (vm.GrdMgr.Grid.ActiveCell != null && vm.GrdMgr.Grid.ActiveCell.Column.Key == "PrincipalCuenta")
                {
                    CrmCuentasContactos objContacto = (CrmCuentasContactos)vm.SelectedObject;
                    vm.actualizarGrid(objContacto.IdCuenta);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescriptionViewModel vmBusqueda = sender as Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescriptionViewModel;

                // Runs on any property change of the lookup. A window opens whenever the code is
                // reported missing and ErrorMessage is not blank, so each such change opens
                // another window.
                if (vmBusqueda != null && !vmBusqueda.getExistsCodeDescription() && !string.IsNullOrWhiteSpace(vmBusqueda.ErrorMessage))
                {
                    // The new account is created in the context of the current contact, with the
                    // "CRMCONTACTO" origin.
                    UcCRMCuentasDatosBasicos ucDatosBasicos = new UcCRMCuentasDatosBasicos("CRMCONTACTO", vm.objCrmContacto);
                    ucDatosBasicos.Aceptar += new EventHandler(UcDatosBasicos_Aceptar);
                    cwAltaBasicaCta = new ZalvovexChildWindow(Utility.Translator.Translate("Nueva Cuenta"), ucDatosBasicos);
                    cwAltaBasicaCta.Show();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UcDatosBasicos_Aceptar(object sender, EventArgs e)
        {
            try
            {
                // Reloads the grid from the current contact, so the newly created account can
                // appear.
                vm.ResetGridCuentas(vm.objCrmContacto);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescription_OnSelectCuenta(object sender, EventArgs e)
        {
            try
            {
                // A selection that is not a CrmCuentas is ignored.
                CrmCuentas objCuenta = (sender as CodeDescription).SelectedObject as CrmCuentas;
                if (objCuenta != null)
                {
                    vm.setValoresCuenta(objCuenta);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public bool IsValidaCuentaPrincipal()
        {
            return vm.IsValidaCuentaPrincipal();
        }

        /// <summary>
        /// Gestiona los permisos a la ficha de la cuenta que se edita
        /// </summary>
        /// <param name="orden">Posición del tag en el HML del menú desde el modulo hasta el programa</param>
        /// <returns></returns>
        KeyValuePair<string ,bool>  PermisosLink(int orden, string screenId = "B110102")
        {
            // Finds the menu node by the first three characters of screenId. Access requires the
            // child at position orden to be active and tagged with the full screenId. The child's
            // Count is read and then incremented, so each call gets a new suffix: with Count 0 the
            // key is "B1101020", and the next call gives "B1101021". If the node is missing, the
            // result is the default pair, with a null key and false.
            KeyValuePair<string, bool> resultado = new KeyValuePair<string, bool>();

            NodoInfoBCtl infoNode;
            bool tieneAcceso = false;
            int cont = 0;

            string nuevoScreenId = screenId;
            if (UserInfo.Pantallas.TryGetValue(nuevoScreenId.Substring(0, 3), out infoNode))
            {
                tieneAcceso = infoNode.Hijos.getAt(orden).Tag != null && infoNode.Hijos.getAt(orden).Tag == nuevoScreenId
                     && infoNode.Hijos.getAt(orden).IsActivo;
                cont = infoNode.Hijos.getAt(orden).Count++;
                nuevoScreenId = nuevoScreenId + cont.ToString();
                resultado = new KeyValuePair<string, bool>(nuevoScreenId, tieneAcceso);
            }
            return resultado;
        }
        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Uses child position 1 and the default screen id; the counter advances even when
                // access is denied.
                var acceso = PermisosLink(1);
                var existeTag = acceso.Value;
                var scrId = acceso.Key;

                if (existeTag)
                {
                    // A new account editor is built for each click, from the selected row's
                    // IdCuenta, and registered under the generated unique screen id.
                    ucCuentas = new UcCRMCuentasEdit(((CrmCuentasContactos)vm.GrdMgr.GetSelectedObject()).IdCuenta);
                    ucCuentas.edicionExterna(scrId);
                    ContenedorPantallasManager.addPantalla(ucCuentas, scrId, Utility.Translator.Translate("Cuenta"));
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            try
            {
                CrmCuentas objCuentas = (CrmCuentas)sender;
                // The account is marked Unchanged before the editor receives it.
                objCuentas.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
                ucCuentas.CargarCuenta(objCuentas);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
    }
}
