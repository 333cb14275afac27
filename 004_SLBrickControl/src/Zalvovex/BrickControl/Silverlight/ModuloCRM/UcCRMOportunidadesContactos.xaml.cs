/*
 * Shows the contacts linked to a CRM opportunity in a grid and wires the grid's editing events to
 * a view model taken from the control's XAML resources, which holds all the data. Loaded adds a
 * toolbar toggle once; the toggle opens a contact search, and the accepted selection goes back to
 * the view model. Editing the contact cell hooks the code editor: a pick copies the contact into
 * the row, and an unknown code opens a basic-creation window whose acceptance resets the grid. The
 * contact link opens an edit screen after a permission check, and ehCargarContacto later fills
 * that screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using System.ComponentModel;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Presentation.Controls;
using Infragistics.Controls.Grids;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMOportunidadesContactos : UserControl
    {
        /// <summary>
        /// Comes from the "ViewModel" XAML resource rather than being built here; every grid,
        /// validation and load call of this control is forwarded to it.
        /// </summary>
        private CRMOportunidadesContactosViewModel vm;
        /// <summary>
        /// Edit screen last opened from the contact link; vm_ehCargarContacto loads into it, so
        /// Hyperlink_Click must have created it before that event fires.
        /// </summary>
        private UcCRMContactosEdit ucContactos;
        /// <summary>
        /// Holds the basic-creation window most recently opened for an unknown contact code.
        /// </summary>
        private ZalvovexChildWindow cwAltaBasica;

        //Para no cargar los datos en cada pasada del Loaded
        private bool loaded = false;
        

        public UcCRMOportunidadesContactos()
        {
            // Required to initialize variables
            InitializeComponent();

            // Read only after InitializeComponent, because the resource dictionary is filled from
            // the XAML there.
            vm = (CRMOportunidadesContactosViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
       
            // GrdMgr must be set before the hooks below, since each of them reaches the grid
            // through vm.GrdMgr.Grid.
            vm.GrdMgr = new BrickControl.Presentation.GridManager.GridManager(xamWebGridContactos);
            
            vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked);
            vm.GrdMgr.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);

            // Every row initialized from here on passes through Grid_InitializeRow, which swaps in
            // the contact link template.
            vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);            

            // The view model raises this with the loaded CrmContacto as sender; see
            // vm_ehCargarContacto.
            vm.ehCargarContacto +=new EventHandler(vm_ehCargarContacto);

            vm.initGridContactos();

            this.loaded = false;
        }

        /// <summary>
        /// Silverlight can raise Loaded again when the control re-enters the visual tree, so the
        /// loaded flag limits toolbar building and styling to the first pass; any failure is shown
        /// in an error message box instead of propagating.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Para no cargar los datos en cada pasada del Loaded
                if (this.loaded)
                    return;

                    this.loaded = true;

                    this.updateToggleButton();

                    Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox ventana = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                ventana.Show();
            }                     
        }


        /// <summary>
        /// Both sides of tNav are cleared first, so a repeated call replaces the toggle instead of
        /// stacking a second one; the new toggle starts checked, carries the tag "Contacto" and
        /// opens the contact search on click.
        /// </summary>
        private void updateToggleButton()
        {
            this.tNav.ChildrenRight.Clear();
            this.tNav.ChildrenLeft.Clear();

            ZalvovexToggleButtonTNav tb = new ZalvovexToggleButtonTNav();
            tb.Width = 200;
            tb.Content = Utility.Translator.Translate("Agregar contactos de las cuentas");
            tb.IsChecked = true;
            tb.Tag = "Contacto";

            tb.Click += new RoutedEventHandler(button_Click);

            this.tNav.addItemFijo(tb);            
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // The search is scoped by both the id and the version of the view model's current
            // opportunity, so objCrmOportunidades must be set before the toggle is used.
            Oportunidades.UcCRMBusquedaOportunidadContactos buscador = new Oportunidades.UcCRMBusquedaOportunidadContactos(vm.objCrmOportunidades.IdOportunidad,vm.objCrmOportunidades.IdOportunidadVersion);
            buscador.Aceptar += new EventHandler(uc_Aceptar);
            buscador.Show();
        }

        //Aceptar del ventanero de búsqueda
        private void uc_Aceptar(object sender, EventArgs e)
        {
            // The search window passes its selected contacts as sender, and as yields null for any
            // other type. The selection is stored first because CargarContactosAsociados takes no
            // arguments and works from the view model's state.
            vm.SelectedContactos = sender as Zalvovex.Renrerix.Core.BusinessContainer<CrmCuentasContactos>;
            vm.CargarContactosAsociados();
        }

        /// <summary>
        /// These four public members forward straight to the view model. A containing screen can
        /// use them to load or reset the grid for an opportunity and to ask about pending errors or
        /// changes.
        /// </summary>
        public void LoadGridContactos(Zalvovex.Renrerix.Core.CRM.CrmOportunidades oportunidad)
        {
            vm.LoadGridContactos(oportunidad);
        }

        public void ResetGridContactos(Zalvovex.Renrerix.Core.CRM.CrmOportunidades oportunidad)
        {
            vm.ResetGridContactos(oportunidad);
        }

        public KeyValuePair<bool, string> HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        #region Contactos
        /// <summary>
        /// Assigns the ContactoLink resource as the item template of the IdContacto column, so the
        /// id shows as the link handled by Hyperlink_Click; the column is shared, so each row sets
        /// the same template again.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            (((TemplateColumn)e.Row.Cells["IdContacto"].Column)).ItemTemplate = this.Resources["ContactoLink"] as DataTemplate;
        }
        /// <summary>
        /// When the active cell is in the Principal column, the selected row's contact id goes to
        /// vm.ActualizarGrid; Grid_CellClicked applies the same check, so both adding a row and
        /// clicking from that column reach it.
        /// </summary>
        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            if (vm.GrdMgr.Grid.ActiveCell != null && vm.GrdMgr.Grid.ActiveCell.Column.Key == "Principal")
            {
                CrmOportunidadesContactos selectedObject = (CrmOportunidadesContactos)vm.SelectedObject;
                vm.ActualizarGrid((decimal)selectedObject.IdContacto);
            }

        }
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (vm.GrdMgr.Grid.ActiveCell != null && vm.GrdMgr.Grid.ActiveCell.Column.Key == "Principal")
            {
                CrmOportunidadesContactos selectedObject = (CrmOportunidadesContactos)vm.SelectedObject;
                vm.ActualizarGrid((decimal)selectedObject.IdContacto);
            }
        }
        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                // Only the active IdContacto cell is handled; other columns, and editors that are
                // not a UcCodeDescription, are ignored.
                if (e.Cell.Column.Key == "IdContacto" && e.Cell.IsActive)
                {
                    UcCodeDescription ucCodeDescription = e.Editor as UcCodeDescription;

                    if (ucCodeDescription != null)
                    {
                        ucCodeDescription.OnSelect += new EventHandler(ucCodeDescription_OnSelectContacto);
                        // Un contacto que no existe se da de alta desde aquí (alta básica).
                        ucCodeDescription.vm.PropertyChanged -= vm_PropertyChanged;
                        // Paired with the removal above, so the editor's view model keeps a single
                        // subscription even when the same editor enters edit mode again.
                        ucCodeDescription.vm.PropertyChanged += vm_PropertyChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Runs on every property change of the editor's view model, so it tests state and not the
        /// property name. The creation window opens only when the typed code matches no existing
        /// contact and a non-blank error message is set; any exception goes to vm.InformException.
        /// </summary>
        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CodeDescriptionViewModel cdvm = sender as CodeDescriptionViewModel;
                if (cdvm != null && !cdvm.getExistsCodeDescription() && !string.IsNullOrWhiteSpace(cdvm.ErrorMessage))
                {
                    //Visualizamos la ventana de Alta Básica
                    UcCRMContactosDatosBasicos _uDatosBasicos = new UcCRMContactosDatosBasicos("CRMOPORTUNIDADES", vm.objCrmOportunidades);

                    _uDatosBasicos.Aceptar += new EventHandler(UcDatosBasicos_Aceptar);

                    cwAltaBasica = new ZalvovexChildWindow(Utility.Translator.Translate("Nuevo Contacto"), _uDatosBasicos);
                    cwAltaBasica.Show();
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Accepting a new contact resets the grid for the current opportunity; on failure IsBusy
        /// is cleared before the exception is reported, so the view does not stay busy.
        /// </summary>
        private void UcDatosBasicos_Aceptar(object sender, EventArgs e)
        {
            try
            {
                vm.ResetGridContactos(vm.objCrmOportunidades);
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The editor passes itself as sender. When its selected object is not a CrmContacto
        /// nothing is copied, and any exception, including one from a sender that is not a
        /// CodeDescription, is reported through vm.InformException.
        /// </summary>
        private void ucCodeDescription_OnSelectContacto(object sender, EventArgs e)
        {
            try
            {
                CodeDescription _uctrl = sender as CodeDescription;
                CrmContacto _contacto = _uctrl.SelectedObject as CrmContacto;

                if (_contacto != null)
                {
                    vm.SetValoresContacto(_contacto);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Tipos

        /// <summary>
        /// Finds the permission node keyed by the first three characters of screenId and checks its
        /// child at position orden; the screen is active only if that child's Tag equals screenId
        /// and IsActivo is set. The child's Count is read and then incremented, and the old value
        /// is appended to make a unique screen key. For "B110101" with Count 2, the node is "B11",
        /// the key is "B1101012" and Count becomes 3. With no node, the default pair comes back: a
        /// null key and false.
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
        #endregion Tipos

        #region Links
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Child 0 of the "B11" node governs the contact edit screen; when it is inactive
            // nothing opens.
            KeyValuePair<string, bool> permisosEdicion = PermisosLink(0, "B110101");
            bool activo = permisosEdicion.Value;
            string ScreenEd = permisosEdicion.Key;
            if (activo)
            {
                // Opens the contact of the grid's selected row in external-edit mode under the
                // unique key and registers the screen with the screen container.
                ucContactos = new UcCRMContactosEdit((((CrmOportunidadesContactos)vm.GrdMgr.GetSelectedObject())).IdContacto);
                ucContactos.edicionExterna(ScreenEd);
                ContenedorPantallasManager.addPantalla(ucContactos, ScreenEd, Utility.Translator.Translate("Contacto"));
            }


        }

        private void vm_ehCargarContacto(object sender, EventArgs e)
        {
            // The sender is the contact model itself; it is marked Unchanged before loading, so it
            // reaches the edit screen as an unmodified entity.
            CrmContacto _modelo = (CrmContacto)sender;
            _modelo.PersistenceState = PersistenceStateEnum.Unchanged;
            ucContactos.CargarContacto(_modelo);
        }

        #endregion
    }
}
