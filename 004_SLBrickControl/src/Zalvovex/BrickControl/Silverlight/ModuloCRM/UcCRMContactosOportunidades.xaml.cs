/*
 * Shows a contact's CRM opportunities in a grid whose columns and data come from
 * CRMContactosOportunidadesViewModel. Clicking the name or client hyperlink checks screen
 * permissions through PermisosLink. When access is allowed, it opens an opportunity or account
 * edit screen in ContenedorPantallasManager under a numbered screen id. The opened screens are
 * kept in fields so that the view model's ehCargarOportunidad and ehCargarCuenta events, raised
 * after a service read, can load the entity into them. The parent calls LoadGridOportunidades or
 * ResetGridOportunidades to show a contact, and HasDataError and HasDataChanged report the grid's
 * state.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Infragistics.Controls.Grids;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Presentation.Util;
    using Zalvovex.BrickControl.Util;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.Renrerix.Core.CRM;
    using Zalvovex.Renrerix.Utils.WCF;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    using Utility;

    /// <summary>
    /// Description for UcCRMContactosOportunidades.
    /// </summary>
    public partial class UcCRMContactosOportunidades : UserControl
    {
        /// <summary>
        /// View model taken from the XAML resource named ViewModel; the public methods below
        /// forward to it.
        /// </summary>
        private CRMContactosOportunidadesViewModel vm;
        /// <summary>
        /// Screens opened by goToOportunidad and goToCuenta. The view model's load handlers fill
        /// the instance held here, so each link click replaces it.
        /// </summary>
        private UcCRMOportunidadesEdit ucOportunidades;
        private UcCRMCuentasEdit ucCuentas;

        /// <summary>
        /// Makes the styling in UserControl_Loaded run only once, even if Loaded fires again.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="UcCRMContactosOportunidades" /> class.
        /// </summary>
        public UcCRMContactosOportunidades()
        {
            InitializeComponent();

            // Resources from XAML are available only after InitializeComponent.
            vm = (CRMContactosOportunidadesViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            // Must come before initGridOportunidades, which configures the columns through GrdMgr.
            vm.GrdMgr = new GridManager(this.xamWebGridContactoCuentas);

            vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);

            vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);
            vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);

            // Builds the grid columns once, at construction. The data arrives later through
            // LoadGridOportunidades.
            vm.initGridOportunidades();

            loaded = false;
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }
                loaded = true;

                // Applies the shared styles to the control's content after it is loaded. Any error
                // is shown in a message box.
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(Content);
            }
            catch (Exception exc)
            {
                var dlg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);

                dlg.Show();
            }
        }

        /// <summary>
        /// Loads the grid oportunidades.
        /// </summary>
        /// <param name="objCrmContacto">The contacto.</param>
        public void LoadGridOportunidades(CrmContacto objCrmContacto)
        {
            vm.LoadGridOportunidades(objCrmContacto);
        }

        /// <summary>
        /// Resets the grid oportunidades.
        /// </summary>
        public void ResetGridOportunidades(CrmContacto objCrmContacto)
        {
            // Resetting simply reloads the grid for the given contact.
            vm.ResetGridOportunidades(objCrmContacto);
        }

        /// <summary>
        /// Determines whether [has data error].
        /// </summary>
        /// <returns>has data error</returns>
        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        /// <summary>
        /// Determines whether [has data changed].
        /// </summary>
        /// <returns>has data change</returns>
        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        /// <summary>
        /// Handles the InitializeRow event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Controls.Grids.InitializeRowEventArgs"/> instance containing the event data.</param>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Data rows only. getImageSource turns the opportunity's Clasificacion into the image
            // shown in the situation column.
            if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
            {
                var crmOportunidades = e.Row.Data as CrmOportunidades;
                vm.getImageSource(crmOportunidades);
            }
        }

        private void GrdMgr_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            // The column keys come from the view model's constants, so they match the columns it
            // created. Only a click on the hyperlink itself navigates.
            if (e.Cell.Column.Key == CRMContactosOportunidadesViewModel.COL_NOMBRES)
            {
                HyperlinkButton hb = e.Cell.Control.Content as HyperlinkButton;
                if (hb.IsMouseOver)
                {
                    goToOportunidad();
                }
            }
            else if (e.Cell.Column.Key == CRMContactosOportunidadesViewModel.COL_CLIENTE)
            {
                HyperlinkButton hb = e.Cell.Control.Content as HyperlinkButton;
                if (hb.IsMouseOver)
                {
                    goToCuenta();
                }
            }
        }

        /// <summary>
        /// Same permission check as in the activities screen. The node is found by the first three
        /// characters of screenId. Access requires the child at orden to have screenId as its Tag
        /// and to be active. The child's Count is post-incremented to number the new screen id.
        /// With no matching node, it returns a null key and false.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> ret = new KeyValuePair<string, bool>();
            String nuevaPantalla = screenId;
            int count = 0;
            bool esPermitido = false;
            NodoInfoBCtl nodo;
            if (BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodo))
            {
                esPermitido = (nodo.Hijos.getAt(orden).Tag != null && nodo.Hijos.getAt(orden).Tag == screenId
                                && nodo.Hijos.getAt(orden).IsActivo);
                count = nodo.Hijos.getAt(orden).Count++;
                nuevaPantalla = nuevaPantalla + count;
                ret = new KeyValuePair<string, bool>(nuevaPantalla, esPermitido);
            }
            return ret;
        }


        private void goToOportunidad()
        {
            // Order 2 with the opportunity screen id, the same pair used for the opportunity link
            // in the activities grid.
            var kvpair = PermisosLink(2, "B110103");
            bool esPermitido = kvpair.Value;
            string screenId = kvpair.Key;

            if (esPermitido)
            {
                // The edit screen is built from the selected row's opportunity id.
                ucOportunidades = new UcCRMOportunidadesEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).IdOportunidad);
                ucOportunidades.edicionExterna(screenId);
                ContenedorPantallasManager.addPantalla(ucOportunidades, screenId, Translator.Translate("Oportunidad"));
            }
        }

        private void goToCuenta()
        {
            var kvpair = PermisosLink(1, "B110102");
            bool esPermitido = kvpair.Value;
            string screenId = kvpair.Key;
            if (esPermitido)
            {
                // The account id comes from the opportunity's Cliente_IdCuenta, not from the
                // contact.
                ucCuentas = new UcCRMCuentasEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
                ucCuentas.edicionExterna(screenId);
                ContenedorPantallasManager.addPantalla(ucCuentas, screenId, Translator.Translate("Cuenta"));
            }
        }

        /// <summary>
        /// Handles the ehCargarOportunidad event of the vm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            CrmOportunidades cr = (CrmOportunidades)sender;
            // The loaded opportunity arrives as sender. It is marked Unchanged before going to the
            // screen held in ucOportunidades, which goToOportunidad must have assigned.
            cr.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
            ucOportunidades.CargarOportunidad(cr);
        }

        /// <summary>
        /// Handles the ehCargarCuenta event of the vm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // Same as for opportunities: the loaded account is marked Unchanged and loaded into
            // the screen that goToCuenta assigned.
            CrmCuentas cr = (CrmCuentas)sender;
            cr.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
            ucCuentas.CargarCuenta(cr);
        }
    }
}
