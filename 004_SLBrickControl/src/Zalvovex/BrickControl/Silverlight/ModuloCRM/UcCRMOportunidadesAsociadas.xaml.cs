/*
 * Hosts a grid of opportunities associated with a given opportunity and lets the user jump from a
 * grid row or a button to the edit screen of an opportunity or an account. The constructor takes
 * the view model from the XAML resources, binds it to the grid through a GridManager and
 * subscribes to grid and view-model events, while the public methods only forward to the view
 * model. Every link goes through PermisosLink, which checks the menu node and builds a numbered
 * screen id, and then opens an edit control in ContenedorPantallasManager. The view model later
 * raises ehCargarOportunidad or ehCargarCuenta, whose handlers pass the entity sent with the event
 * to the edit control opened last.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core;
using System.Windows.Browser;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Auxiliares;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMOportunidadesAsociadas : UserControl
    {
        private CRMOportunidadesAsociadasViewModel vm;
        /// <summary>
        /// These hold the edit controls opened last from this grid; the ehCargar handlers load
        /// their entity into them, so each must be assigned before the matching view-model event
        /// arrives.
        /// </summary>
        private UcCRMOportunidadesEdit ucOportunidades = null;
        private UcCRMCuentasEdit ucCuentas = null;

        /// <summary>
        /// Set on the first Loaded event so styling runs only once, even if the control is loaded
        /// again after being re-added to the visual tree.
        /// </summary>
        private bool loaded;

        public UcCRMOportunidadesAsociadas()
        {
            this.InitializeComponent();

            // The view model is declared as a XAML resource, so it can only be read after
            // InitializeComponent has built the resources.
            vm = (CRMOportunidadesAsociadasViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);

            // The GridManager must exist before the CellClicked subscription, which goes through
            // GrdMgr.Grid, and before initGridOportunidades sets up the grid.
            vm.GrdMgr = new Presentation.GridManager.GridManager(xamGridOportunidades);
            xamGridOportunidades.InitializeRow += new EventHandler<InitializeRowEventArgs>(xamGridOportunidades_InitializeRow);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);
             
           
            vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);
            vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            vm.initGridOportunidades();
            loaded = false;
        }      

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }
                loaded = true;
                Estilos.Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                // Any failure while styling is shown in a translated error box instead of being
                // propagated.
                ChWinZalvovexMessageBox errMsg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                errMsg.Show();
                return;
            }
        }

        public void LoadGridOportunidadesAsociadas(CrmOportunidades oportunidad)
        {           
            vm.LoadGridOportunidades(oportunidad);
        }
       
        public void ResetGridOportunidadesAsociadas(CrmOportunidades oportunidad)
        {
            vm.ResetGridOportunidades(oportunidad);
        }

        public bool OportunidadAsociadaValida()
        {
            return vm.OportunidadAsociadaValida();
        }

        public bool HasDataError()
        {
            return vm.HasDataError();
        }
        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }
        private void xamGridOportunidades_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Rows without data and summary rows are skipped. For every other row the view
                // model works out the relation and situation images of that opportunity.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.getImageSourceRelacion(e.Row.Data as Zalvovex.Renrerix.Core.CRM.CrmOportunidades);
                    vm.getImageSourceSituacion(e.Row.Data as Zalvovex.Renrerix.Core.CRM.CrmOportunidades);
                }
                
            }
            catch (Exception exc)
            {
                // Errors here are handed to the view model through InformException rather than
                // shown directly.
                vm.InformException = exc;
                return;
            }
        }

        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            
            // Navigation happens only when the pointer is over the hyperlink inside the cell, so a
            // click elsewhere in the cell does nothing. The casts assume these columns render a
            // HyperlinkButton inside a ContentControl.
            if (e.Cell.Column.Key == "Nombre_CodigoNombre")
            {
                if (((HyperlinkButton)((ContentControl)e.Cell.Control).Content).IsMouseOver)
                {
                    goToOportunidad();
                    return;
                }

            }
            else if (e.Cell.Column.Key == "Cliente_DescCuenta")
            {
                if (((HyperlinkButton)((ContentControl)e.Cell.Control).Content).IsMouseOver)
                {
                    goToCuenta();
                }
            }
        }

        public void NotificaAsociacionEntreSi()
        {
            vm.NotificaAsociacionEntreSi();
        }

        public void NotificaAsociacionRelacionada()
        {
            vm.NotificaAsociacionRelacionada();   
        }

        /// <summary>
        /// Returns the numbered screen id to open and whether the link is allowed. The parent node
        /// is looked up by the first three characters of screenId, and its child at position orden
        /// must be active and tagged with screenId. Count is post-incremented, so with Count 4 the
        /// key becomes screenId followed by "4" and Count becomes 5. The counter advances even when
        /// the link is inactive. If no parent is found, the default pair is returned, with a null
        /// key and false, so callers open nothing.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> res = new KeyValuePair<string, bool>();
            NodoInfoBCtl pantallaPadre;
            bool activo = false;
            int listado = 0;
            string screenIdLink = screenId;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out pantallaPadre))
            {
                activo = (pantallaPadre.Hijos.getAt(orden).Tag != null && pantallaPadre.Hijos.getAt(orden).Tag == screenIdLink && pantallaPadre.Hijos.getAt(orden).IsActivo);
                listado = pantallaPadre.Hijos.getAt(orden).Count++;
                screenIdLink += listado.ToString();
                res = new KeyValuePair<string, bool>(screenIdLink, activo);
            }
            return res;
        }

        private void button_oportunidad_Click(object sender, RoutedEventArgs e)
        {
            // Opens the opportunity given by the view model's IdOportunidadAsociada, but only when
            // the picker's selected code is neither "0" nor empty and the link is permitted.
            if (ucCodeDescriptionOportunidades.SelectedCode != "0" && ucCodeDescriptionOportunidades.SelectedCode != "")
            {
                KeyValuePair<string, bool> res = PermisosLink(2, "B110103");
                bool activo = res.Value;
                string screenIdLink = res.Key;
                if (activo)
                {
                    ucOportunidades = new UcCRMOportunidadesEdit(vm.objCrmOportunidades.IdOportunidadAsociada);
                    ucOportunidades.edicionExterna(screenIdLink);
                    ContenedorPantallasManager.addPantalla(ucOportunidades, screenIdLink, Utility.Translator.Translate("Oportunidad"));
                }
            }
        }

        private void goToOportunidad()
        {
            KeyValuePair<string, bool> parR = PermisosLink(2, "B110103");
            bool activoR = parR.Value;
            string screenIdLinkR = parR.Key;
            if (activoR)
            {
                // The id comes from the grid's currently selected object, which must be a
                // CrmOportunidades.
                ucOportunidades = new UcCRMOportunidadesEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).IdOportunidad);
                ucOportunidades.edicionExterna(screenIdLinkR);
                ContenedorPantallasManager.addPantalla(ucOportunidades, screenIdLinkR, Utility.Translator.Translate("Oportunidad"));
            }
        }

        private void goToCuenta()
        {
            // Accounts use child position 1 and their own screen id; the account opened is the
            // selected opportunity's Cliente_IdCuenta.
            KeyValuePair<string, bool> parC = PermisosLink(1, "B110102");
            bool activoC = parC.Value;
            string screenIdLinkC = parC.Key;
            if (activoC)
            {
                ucCuentas = new UcCRMCuentasEdit(((CrmOportunidades)vm.GrdMgr.GetSelectedObject()).Cliente_IdCuenta);
                ucCuentas.edicionExterna(screenIdLinkC);
                ContenedorPantallasManager.addPantalla(ucCuentas, screenIdLinkC, Utility.Translator.Translate("Cuenta"));
            }
        }
      
        void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            // The sender carries the entity itself; it is marked Unchanged before being loaded
            // into the edit control opened by goToOportunidad or button_oportunidad_Click.
            CrmOportunidades objCrmOportunidad = (CrmOportunidades)sender;
            objCrmOportunidad.PersistenceState = PersistenceStateEnum.Unchanged;
            ucOportunidades.CargarOportunidad(objCrmOportunidad);
        }

        void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // Same pattern for accounts: the sender is the CrmCuentas entity, marked Unchanged and
            // loaded into the control opened by goToCuenta.
            CrmCuentas objCrmCuenta = (CrmCuentas)sender;
            objCrmCuenta.PersistenceState = PersistenceStateEnum.Unchanged;
            ucCuentas.CargarCuenta(objCrmCuenta);

        }
    }
}
