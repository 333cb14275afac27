/*
 * Manages three grids of accounts linked to a CRM opportunity: clients, partners and competitors,
 * each with its own GridManager on a view model taken from the XAML resources. In each grid's
 * IdCuenta editor, a picked account is copied into the row, and an unknown code opens a basic
 * account-creation window tagged for that grid, whose acceptance resets the account grids. The
 * client and competitor grids also react to their flag column, and each grid's account link opens
 * an account edit screen after one shared permission check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Util;
using System.ComponentModel;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.Controls;
using Infragistics.Controls.Grids;
using System.Collections.Generic;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Auxiliares;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMOportunidadesCuentas : UserControl
    {
        /// <summary>
        /// Taken from the "ViewModel" resource; it owns the three grid managers and their data, and
        /// the public members below forward to it.
        /// </summary>
        private CRMOportunidadesCuentasViewModel vm;
        /// <summary>
        /// Most recent basic account-creation window, whichever grid opened it.
        /// </summary>
        private ZalvovexChildWindow cwAltaBasica;
        /// <summary>
        /// Account edit screen last opened from any of the three links; vm_ehCargarCuenta loads
        /// into it, so a link must have created it first.
        /// </summary>
        private UcCRMCuentasEdit ucCuentas;

        //Para no cargar los datos en cada pasada del Loaded
        private bool loaded = false;

        public UcCRMOportunidadesCuentas()
        {
            // Required to initialize variables
            InitializeComponent();

            // Available only after InitializeComponent has loaded the XAML resources.
            vm = (CRMOportunidadesCuentasViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
	        
            // All three managers must exist before the hooks below, which reach each grid through
            // them.
            vm.GrdMgrClientes = new BrickControl.Presentation.GridManager.GridManager(xamGridClientes);
            vm.GrdMgrSocios = new BrickControl.Presentation.GridManager.GridManager(xamGridSocios);
            vm.GrdMgrCompetidores = new BrickControl.Presentation.GridManager.GridManager(xamGridCompetidores);
           
            vm.GrdMgrClientes.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(GridClientes_CellEnteredEditMode);
            // The partner grid gets only edit-mode and row-initialization handlers; unlike clients
            // and competitors, it has no click or row-adding logic.
            vm.GrdMgrSocios.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(GridSocios_CellEnteredEditMode);
            vm.GrdMgrCompetidores.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(GridCompetidores_CellEnteredEditMode);

            // Clients react to their Principal column and competitors to their Adjudicado column,
            // through these click handlers and the row-adding handlers below.
            vm.GrdMgrClientes.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GridClientes_CellClicked);
            vm.GrdMgrCompetidores.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GridCompetidores_CellClicked);

            vm.GrdMgrClientes.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(GridClientes_RowAdding);
            vm.GrdMgrCompetidores.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(GridCompetidores_RowAdding);

            vm.GrdMgrClientes.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GridClientes_InitializeRow);
            vm.GrdMgrSocios.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GridSocios_InitializeRow);
            vm.GrdMgrCompetidores.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GridCompetidores_InitializeRow);


            // The grids are initialized only after all handlers are attached.
            vm.initGridClientes();            
            vm.initGridCompetidores();            
            vm.initGridSocios();

            this.loaded = false;
        }

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree; the flag limits
        /// styling to the first pass, and failures are shown in an error message box.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Para no cargar los datos en cada pasada del Loaded
                if (this.loaded)
                    return;

                this.loaded = true;

                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ventana = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                ventana.Show();
            }   
        }

        /// <summary>
        /// Public pass-throughs to the view model for loading or resetting the account grids for an
        /// opportunity and for querying pending errors or changes.
        /// </summary>
        public void LoadGridCuentas(Zalvovex.Renrerix.Core.CRM.CrmOportunidades oportunidad)
        {
            vm.LoadGridCuentas(oportunidad);
        }

        public void ResetGridCuentas(Zalvovex.Renrerix.Core.CRM.CrmOportunidades oportunidad)
        {
            vm.ResetGridCuentas(oportunidad);
        }

        public KeyValuePair<bool, string> HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        #region Clientes
        /// <summary>
        /// Sets the ClienteLink template on the shared IdCuenta column, so the account id shows as
        /// the link handled by HyperlinkClientes_Click.
        /// </summary>
        private void GridClientes_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            (((TemplateColumn)e.Row.Cells["IdCuenta"].Column)).ItemTemplate = this.Resources["ClienteLink"] as DataTemplate;
        }
        /// <summary>
        /// When the active cell is in Principal, the selected client's account id goes to
        /// vm.actualizarGridClientes; GridClientes_CellClicked runs the same check.
        /// </summary>
        private void GridClientes_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            if (vm.GrdMgrClientes.Grid.ActiveCell != null && vm.GrdMgrClientes.Grid.ActiveCell.Column.Key == "Principal")
            {
                CrmOportunidadesClientes selectedObject = (CrmOportunidadesClientes)vm.SelectedObjectCliente;
                vm.actualizarGridClientes(selectedObject.IdCuenta);
            }
        }
        private void GridClientes_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (vm.GrdMgrClientes.Grid.ActiveCell != null && vm.GrdMgrClientes.Grid.ActiveCell.Column.Key == "Principal")
            {
                CrmOportunidadesClientes selectedObject = (CrmOportunidadesClientes)vm.SelectedObjectCliente;
                vm.actualizarGridClientes(selectedObject.IdCuenta);
            }
        }
        /// <summary>
        /// Only the active IdCuenta cell with a UcCodeDescription editor is wired. A failure is
        /// reported as a translated generic message through MsgException, not as the exception
        /// itself.
        /// </summary>
        private void GridClientes_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "IdCuenta" && e.Cell.IsActive)
                {
                    UcCodeDescription ucCodeDescription = e.Editor as UcCodeDescription;

                    if (ucCodeDescription != null)
                    {
                        ucCodeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelectCuentaCliente);
                        // Una cuenta que no existe se da de alta desde aquí (alta básica).
                        ucCodeDescription.vm.PropertyChanged -= vm_PropertyChangedCuentaCliente;
                        // Paired with the removal above, so the editor's view model keeps one
                        // subscription even if the same editor re-enters edit mode.
                        ucCodeDescription.vm.PropertyChanged += vm_PropertyChangedCuentaCliente;
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al editar la celda.");
            }
        }

        /// <summary>
        /// Fires on every change of the editor's view model; the creation window opens only when
        /// the typed code matches no existing account and the error message is not empty. The
        /// context tag "CRMOPORTUNIDADESCLIENTES" sets this version apart from the partner and
        /// competitor ones. With no try/catch here, an exception propagates to whatever raised
        /// PropertyChanged.
        /// </summary>
        private void vm_PropertyChangedCuentaCliente(object sender, PropertyChangedEventArgs e)
        {
            CodeDescriptionViewModel cdvm = sender as CodeDescriptionViewModel;
            if (cdvm.getExistsCodeDescription() == false && !cdvm.ErrorMessage.Equals(string.Empty))
            {
                //Visualizamos la ventana de Alta Básica
                UcCRMCuentasDatosBasicos _uDatosBasicos = new UcCRMCuentasDatosBasicos("CRMOPORTUNIDADESCLIENTES", vm.objCrmOportunidades);


                // All three creation windows share UcDatosBasicos_Aceptar, which resets the
                // account grids through vm.ResetGridCuentas, not just the client grid.
                _uDatosBasicos.Aceptar += new EventHandler(UcDatosBasicos_Aceptar);


                cwAltaBasica = new ZalvovexChildWindow(Utility.Translator.Translate("Nueva Cuenta"), _uDatosBasicos);
                cwAltaBasica.Show();
            }
        }

        /// <summary>
        /// The editor passes itself as sender; only a CrmCuentas selection is copied into the
        /// client row, anything else is ignored, and exceptions go to vm.InformException.
        /// </summary>
        private void ucCodeDescription_OnSelectCuentaCliente(object sender, EventArgs e)
        {

            try
            {
                CodeDescription _uctrl = sender as CodeDescription;
                CrmCuentas _cuenta = _uctrl.SelectedObject as CrmCuentas;

                if (_cuenta != null)
                {
                    vm.setValoresCuentaCliente(_cuenta);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Socios
        /// <summary>
        /// Same template swap as the client grid, but with SocioLink, so partner ids link to
        /// HyperlinkSocios_Click.
        /// </summary>
        private void GridSocios_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            (((TemplateColumn)e.Row.Cells["IdCuenta"].Column)).ItemTemplate = this.Resources["SocioLink"] as DataTemplate;
        }        
        /// <summary>
        /// Mirrors the client handler but routes picks to setValoresCuentaSocio and unknown codes
        /// to the partner creation window.
        /// </summary>
        private void GridSocios_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "IdCuenta" && e.Cell.IsActive)
                {
                    UcCodeDescription ucCodeDescription = e.Editor as UcCodeDescription;

                    if (ucCodeDescription != null)
                    {
                        ucCodeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelectCuentaSocio);
                        // Una cuenta que no existe se da de alta desde aquí (alta básica).
                        ucCodeDescription.vm.PropertyChanged -= vm_PropertyChangedCuentaSocio;
                        // Keeps one subscription per editor view model, as in the client grid.
                        ucCodeDescription.vm.PropertyChanged += vm_PropertyChangedCuentaSocio;
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al editar la celda.");
            }
        }

        /// <summary>
        /// Opens the creation window with the "CRMOPORTUNIDADESSOCIOS" context when the code
        /// matches no account; otherwise it works like the client version, with no exception
        /// handling of its own.
        /// </summary>
        private void vm_PropertyChangedCuentaSocio(object sender, PropertyChangedEventArgs e)
        {
            CodeDescriptionViewModel cdvm = sender as CodeDescriptionViewModel;
            if (cdvm.getExistsCodeDescription() == false && !cdvm.ErrorMessage.Equals(string.Empty))
            {
                //Visualizamos la ventana de Alta Básica
                UcCRMCuentasDatosBasicos _uDatosBasicos = new UcCRMCuentasDatosBasicos("CRMOPORTUNIDADESSOCIOS", vm.objCrmOportunidades);


                _uDatosBasicos.Aceptar += new EventHandler(UcDatosBasicos_Aceptar);


                cwAltaBasica = new ZalvovexChildWindow(Utility.Translator.Translate("Nueva Cuenta"), _uDatosBasicos);
                cwAltaBasica.Show();


            }

        }

        /// <summary>
        /// Copies a picked CrmCuentas into the partner row; other selections are ignored and
        /// exceptions go to vm.InformException.
        /// </summary>
        private void ucCodeDescription_OnSelectCuentaSocio(object sender, EventArgs e)
        {

            try
            {
                CodeDescription _uctrl = sender as CodeDescription;
                CrmCuentas _cuenta = _uctrl.SelectedObject as CrmCuentas;

                if (_cuenta != null)
                {
                    vm.setValoresCuentaSocio(_cuenta);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion Socios

        #region Competidores
        /// <summary>
        /// Competitor ids use the CompetidorLink template and open through
        /// HyperlinkCompetidores_Click.
        /// </summary>
        private void GridCompetidores_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            (((TemplateColumn)e.Row.Cells["IdCuenta"].Column)).ItemTemplate = this.Resources["CompetidorLink"] as DataTemplate;
        }
        /// <summary>
        /// For competitors the flag column is Adjudicado rather than Principal. When it is active,
        /// the selected competitor's account id goes to vm.actualizarGridCompetidores, and
        /// GridCompetidores_CellClicked applies the same rule.
        /// </summary>
        private void GridCompetidores_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            if (vm.GrdMgrCompetidores.Grid.ActiveCell != null && vm.GrdMgrCompetidores.Grid.ActiveCell.Column.Key == "Adjudicado")
            {
                CrmOportunidadesCompetidores selectedObject = (CrmOportunidadesCompetidores)vm.SelectedObjectCompetidor;
                vm.actualizarGridCompetidores(selectedObject.IdCuenta);
            }

        }
        private void GridCompetidores_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (vm.GrdMgrCompetidores.Grid.ActiveCell != null && vm.GrdMgrCompetidores.Grid.ActiveCell.Column.Key == "Adjudicado")
            {
                CrmOportunidadesCompetidores selectedObject = (CrmOportunidadesCompetidores)vm.SelectedObjectCompetidor;
                vm.actualizarGridCompetidores(selectedObject.IdCuenta);
            }
        }
        /// <summary>
        /// Same wiring as the other grids, aimed at the competitor setter and creation handler.
        /// </summary>
        private void GridCompetidores_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "IdCuenta" && e.Cell.IsActive)
                {
                    UcCodeDescription ucCodeDescription = e.Editor as UcCodeDescription;

                    if (ucCodeDescription != null)
                    {
                        ucCodeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelectCuentaCompetidor);
                        // Una cuenta que no existe se da de alta desde aquí (alta básica).
                        ucCodeDescription.vm.PropertyChanged -= vm_PropertyChangedCuentaCompetidor;
                        ucCodeDescription.vm.PropertyChanged += vm_PropertyChangedCuentaCompetidor;
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al editar la celda.");
            }
        }

        /// <summary>
        /// Opens the creation window with the "CRMOPORTUNIDADESCOMPETIDORES" context when the typed
        /// code matches no account and an error message is present.
        /// </summary>
        private void vm_PropertyChangedCuentaCompetidor(object sender, PropertyChangedEventArgs e)
        {
            CodeDescriptionViewModel cdvm = sender as CodeDescriptionViewModel;
            if (cdvm.getExistsCodeDescription() == false && !cdvm.ErrorMessage.Equals(string.Empty))
            {
                //Visualizamos la ventana de Alta Básica
                UcCRMCuentasDatosBasicos _uDatosBasicos = new UcCRMCuentasDatosBasicos("CRMOPORTUNIDADESCOMPETIDORES", vm.objCrmOportunidades);


                _uDatosBasicos.Aceptar += new EventHandler(UcDatosBasicos_Aceptar);
         

                cwAltaBasica = new ZalvovexChildWindow(Utility.Translator.Translate("Nueva Cuenta"), _uDatosBasicos);
                cwAltaBasica.Show();
               
            }
        }

        /// <summary>
        /// Copies a picked CrmCuentas into the competitor row; other selections are ignored.
        /// </summary>
        private void ucCodeDescription_OnSelectCuentaCompetidor(object sender, EventArgs e)
        {

            try
            {
                CodeDescription _uctrl = sender as CodeDescription;
                CrmCuentas _cuenta = _uctrl.SelectedObject as CrmCuentas;

                if (_cuenta != null)
                {
                    vm.setValoresCuentaCompetidor(_cuenta);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion Competidores


        /// <summary>
        /// Shared by all three creation windows: it resets the account grids for the current
        /// opportunity and clears IsBusy before reporting any failure, so the view does not stay
        /// busy.
        /// </summary>
        private void UcDatosBasicos_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.ResetGridCuentas(vm.objCrmOportunidades);
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }
        #region Links
        /// <summary>
        /// Finds the node keyed by the first three characters of screenId; the screen counts as
        /// active only if the child at position orden has a Tag equal to screenId and IsActivo set.
        /// That child's Count is read, then incremented, and the old value is appended to screenId.
        /// For orden 1 and "B110102" with Count 0, the node is "B11", the key is "B1101020" and
        /// Count becomes 1. With no node, it returns a null key and false.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {

            KeyValuePair<string, bool> permisosEdicion = new KeyValuePair<string, bool>();

            NodoInfoBCtl n;
            bool activo = false;
            int c = 0;

            string Screen = screenId;

            if (UserInfo.Pantallas.TryGetValue(Screen.Substring(0, 3), out n))
            {

                activo = n.Hijos.getAt(orden).Tag != null && n.Hijos.getAt(orden).Tag == Screen && n.Hijos.getAt(orden).IsActivo;

                c = n.Hijos.getAt(orden).Count++;
                Screen += c.ToString();

                permisosEdicion = new KeyValuePair<string, bool>(Screen, activo);
            }
            return permisosEdicion;
        }

        /// <summary>
        /// All three links check child 1 of the "B11" node against "B110102", so one permission
        /// governs the account edit screen for clients, competitors and partners; each click also
        /// advances that child's Count, giving each opened screen its own key.
        /// </summary>
        private void HyperlinkClientes_Click(object sender, RoutedEventArgs e)
        {
            //hijo 1, 
            KeyValuePair<string, bool> permisosEdicion = PermisosLink(1, "B110102");
            bool activo = permisosEdicion.Value;
            string ScreenEd = permisosEdicion.Key;
            if (activo)
            {
                // Opens the account of the selected client row in external-edit mode and registers
                // it with the screen container under the unique key.
                ucCuentas = new UcCRMCuentasEdit((((CrmOportunidadesClientes)vm.SelectedObjectCliente)).IdCuenta);
                ucCuentas.edicionExterna(ScreenEd);
                ContenedorPantallasManager.addPantalla(ucCuentas, ScreenEd, Utility.Translator.Translate("Cuenta"));
            }

        }

        private void HyperlinkCompetidores_Click(object sender, RoutedEventArgs e)
        {
            //hijo 1, 
            KeyValuePair<string, bool> permisosEdicion = PermisosLink(1, "B110102");
            bool activo = permisosEdicion.Value;
            string ScreenEd = permisosEdicion.Key;
            if (activo)
            {
                // Uses the account of the selected competitor row.
                ucCuentas = new UcCRMCuentasEdit((((CrmOportunidadesCompetidores)vm.SelectedObjectCompetidor)).IdCuenta);
                ucCuentas.edicionExterna(ScreenEd);
                ContenedorPantallasManager.addPantalla(ucCuentas, ScreenEd, Utility.Translator.Translate("Cuenta"));
            }
        }

        private void HyperlinkSocios_Click(object sender, RoutedEventArgs e)
        {
            //hijo 1, 
            KeyValuePair<string, bool> permisosEdicion = PermisosLink(1, "B110102");
            bool activo = permisosEdicion.Value;
            string ScreenEd = permisosEdicion.Key;
            if (activo)
            {
                // Uses the account of the selected partner row.
                ucCuentas = new UcCRMCuentasEdit((((CrmOportunidadesSocios)vm.SelectedObjectSocio)).IdCuenta);
                ucCuentas.edicionExterna(ScreenEd);
                ContenedorPantallasManager.addPantalla(ucCuentas, ScreenEd, Utility.Translator.Translate("Cuenta"));
            }
        }

        /// <summary>
        /// The sender is the CrmCuentas model; it is loaded into the edit screen last opened by a
        /// link, so ucCuentas must already exist. Unlike the contact version, this handler leaves
        /// PersistenceState untouched.
        /// </summary>
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            CrmCuentas _modelo = (CrmCuentas)sender;   
            ucCuentas.CargarCuenta(_modelo);
        }
        #endregion


       
    }
}
