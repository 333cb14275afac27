/*
 * Shows the contacts linked to an account as an editable grid, hosted by the account editor. The
 * constructor wraps the Infragistics grid in a GridManager stored on the view model and hooks the
 * grid's edit, click, row adding and row initialize events. Loading, resetting, validation and
 * change detection are passed straight to the view model. In the IdContacto column, a
 * code-description editor picks existing contacts; when it reports no match together with an error
 * message, a child window offers basic contact creation, after which the grid reloads. A hyperlink
 * in that column opens the contact in its own screen when the user has access.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Infragistics.Controls.Grids;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMCuentasContactos : UserControl
    {
        // ViewModel
        private CRMCuentasContactosViewModel vm;

        /// <summary>
        /// Makes the styling in UserControl_Loaded run once even if Loaded fires again.
        /// </summary>
        private bool loaded = false;
        
        private ZalvovexChildWindow cwAltaBasica;
        private UcCRMContactosEdit ucContactos;
       
        public UcCRMCuentasContactos()
        {
            InitializeComponent();
            // Takes the view model from the XAML resources under the key "ViewModel"; the cast
            // throws if it is missing.
            vm = (CRMCuentasContactosViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);

            // Must be assigned before the handlers below, which reach the grid through
            // vm.GrdMgr.Grid.
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamWebGridCuentas);

            vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);
            vm.GrdMgr.Grid.CellClicked +=new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
            vm.GrdMgr.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);
            vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);

            // The view model raises this with the loaded contact as the sender; it fills the
            // editor created in Hyperlink_Click.
            vm.ehCargarContacto += new System.EventHandler(vm_ehCargarContacto);
            
            // Runs after GrdMgr and the grid handlers are in place.
            vm.initGridContactos();

            loaded = false;           

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Aplicar traduccion a los controles del XAML. Se debe hacer en el evento Loaded
                // Si se hace despues de haber inicializado el Grid, se produce un fallo al refrescar.
                if (loaded) return;

                // Set before styling, so a failure is not retried on a later Loaded.
                loaded = true;

                Estilos.Estilizar.recorrerControles(Content);

            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one shows the error directly in a message box
                // instead of going through the view model.
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message,
                                       Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        /// <summary>
        /// Pass-through to the view model, as are the next three methods and
        /// IsValidaContactoPrincipal.
        /// </summary>
        public void LoadGridContactos(CrmCuentas cuenta)
        {
            vm.LoadGridContactos(cuenta);
        }

        public void ResetGridContactos(CrmCuentas cuenta)
        {
            vm.ResetGridContactos(cuenta);
        }

        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        /// <summary>
        /// Runs for every row, but it assigns the template of the whole IdContacto column from the
        /// "ContactoLink" resource.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            ((TemplateColumn)e.Row.Cells["IdContacto"].Column).ItemTemplate = Resources["ContactoLink"] as DataTemplate;
        }

        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                // Only the active IdContacto cell gets the contact picker hooks; other columns are
                // untouched.
                if (e.Cell.Column.Key == "IdContacto")
                {
                    // Una vez entrada en modo edición editar el editor.
                    // Si el editor es de codeDescription subscribirnos al evento OnSelect.
                    if (e.Cell.IsActive)
                    {
                        UcCodeDescription ucCodeDescription = e.Editor as UcCodeDescription;
                        if (ucCodeDescription != null)
                        {
                            ucCodeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelectContacto);
                            // Un contacto que no existe se da de alta desde aquí (alta básica).
                            ucCodeDescription.vm.PropertyChanged -= vm_PropertyChanged;
                            // Removing the handler first keeps a single subscription per editor
                            // view model when the cell enters edit mode repeatedly.
                            ucCodeDescription.vm.PropertyChanged += vm_PropertyChanged;
                        }
                    }
                }
                
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al editar la celda.");
            }
        }

        /// <summary>
        /// When the active cell is PrincipalContacto, the grid is refreshed for the selected row's
        /// contact. A selected object that is not a CrmCuentasContactos throws on the cast.
        /// </summary>
        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            //Ponemos los datos del contacto al crear una nueva fila en el grid.
            if (vm.GrdMgr.Grid.ActiveCell != null && vm.GrdMgr.Grid.ActiveCell.Column.Key == "PrincipalContacto")
            {
                CrmCuentasContactos cuentaContacto = (CrmCuentasContactos)vm.SelectedObject;
                vm.actualizarGrid(cuentaContacto.IdContacto);
            }
        }

        /// <summary>
        /// Clicking PrincipalContacto changes its value, so the grid is refreshed for the selected
        /// row's contact id.
        /// </summary>
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            //Al hacer click en la celda de principal contacto, actualizamos el grid puesto el valor de la celda cambia.
            if (vm.GrdMgr.Grid.ActiveCell != null && vm.GrdMgr.Grid.ActiveCell.Column.Key == "PrincipalContacto")
            {
                CrmCuentasContactos cuentaContacto = (CrmCuentasContactos)vm.SelectedObject;
                vm.actualizarGrid(cuentaContacto.IdContacto);
            }
        }
        /// <summary>
        /// Fires on every property change of the picker's view model. It opens the basic creation
        /// window only when the code does not exist and the error message is not blank, passing
        /// "CRMCUENTA" and the current account.
        /// </summary>
        private void vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CodeDescriptionViewModel codeDes = (sender as CodeDescriptionViewModel);
            if (!codeDes.getExistsCodeDescription() && !string.IsNullOrWhiteSpace(codeDes.ErrorMessage))
            {
                UcCRMContactosDatosBasicos ucDatosBasicos = new UcCRMContactosDatosBasicos("CRMCUENTA", vm.objCrmCuenta);
                ucDatosBasicos.Aceptar += new EventHandler(UcDatosBasicos_Aceptar);
                cwAltaBasica = new ZalvovexChildWindow(Utility.Translator.Translate("Nuevo Contacto"), ucDatosBasicos);
                cwAltaBasica.Show();
            }
        }

        /// <summary>
        /// After a contact is created, the whole grid reloads for the current account. On failure
        /// the busy flag is cleared and the error is reported.
        /// </summary>
        private void UcDatosBasicos_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.ResetGridContactos(vm.objCrmCuenta);
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// A sender that is not a CodeDescription leaves the variable null and ends in the catch. A
        /// selected object that is not a CrmContacto is ignored.
        /// </summary>
        private void ucCodeDescription_OnSelectContacto(object sender, EventArgs e)
        {
            try
            {
                CodeDescription ucCodeDescription = sender as CodeDescription;

                CrmContacto selectedObject = ucCodeDescription.SelectedObject as CrmContacto;
                
                if (selectedObject != null)
                {
                    vm.setValoresContacto(selectedObject);
                }
            }
            
            catch (Exception ex)
            {
                vm.InformException = ex;
            }


        }

        public bool IsValidaContactoPrincipal()
        {
            return vm.IsValidaContactoPrincipal();
        }

        /// <summary>
        /// Access is granted only when the nullable flag is exactly true; null and false both deny
        /// it. The key supplies the screen id for the new screen.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            KeyValuePair<string, bool?> acceso = UserInfo.HasAccessToScreen("B110101");
            bool tienePermiso = acceso.Value == true;
            String screenId = acceso.Key;

            if (tienePermiso)
            {
                // The editor is kept in a field so vm_ehCargarContacto can fill it when the view
                // model delivers the contact.
                ucContactos = new UcCRMContactosEdit(((CrmCuentasContactos)vm.GrdMgr.GetSelectedObject()).IdContacto);
                ucContactos.edicionExterna(screenId);
                ContenedorPantallasManager.addPantalla(ucContactos, screenId, Utility.Translator.Translate("Contacto"));
            }
        }        

        /// <summary>
        /// Needs Hyperlink_Click to have run first; otherwise ucContactos is null and this throws,
        /// since there is no try block.
        /// </summary>
        private void vm_ehCargarContacto(object sender, EventArgs e)
        {
            //Cargar el contacto.
            CrmContacto data = (CrmContacto)sender;
            // Marked unchanged so the freshly loaded contact starts as unmodified in the editor.
            data.PersistenceState = PersistenceStateEnum.Unchanged;
            ucContactos.CargarContacto(data);

        }
    }   
}
