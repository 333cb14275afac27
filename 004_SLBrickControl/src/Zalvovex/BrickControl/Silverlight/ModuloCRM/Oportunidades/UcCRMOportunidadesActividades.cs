/*
 * Embeds the activity list of an opportunity in a grid and opens activity screens from it. A
 * parent screen fills or clears the grid through LoadGridActividades and ResetGridActividades,
 * which forward to the view model. Clicking the hyperlink in an Asunto cell opens the selected
 * activity. A left-click menu on the new-activity button offers three activity types, and choosing
 * one opens a blank activity of that type. Both paths share PermisosLink, which checks the user's
 * screen tree and builds a unique screen id for each opened screen, so every opening raises a
 * counter in that tree.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using SlBrickControl.Imagenes;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using System.Linq;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using System.IO.IsolatedStorage;
using Utility;
using Infragistics.Controls.Menus;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Oportunidades
{
    public partial class UcCRMOportunidadesActividades : UserControl
    {
        /// <summary>
        /// Holds the grid data, the selected activity and the current opportunity
        /// (objCrmOportunidades) passed to opened screens.
        /// </summary>
        CRMOportunidadesActividadesViewModel vm;
        /// <summary>
        /// The activity screen opened most recently; each opening replaces it with a new instance.
        /// </summary>
        UcCRMActividades ucActividad;
        /// <summary>
        /// Keeps the styling and menu setup in UserControl_Loaded to the first load, since Loaded
        /// can fire again when the control is reinserted in the visual tree.
        /// </summary>
        bool loaded;

        public UcCRMOportunidadesActividades()
        {
            InitializeComponent();

            vm = (CRMOportunidadesActividadesViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            vm.GrdMgr = new GridManager(this.xamWebGrid);
            this.xamWebGrid.InitializeRow += new EventHandler<InitializeRowEventArgs>(this.xamGridActividades_InitializeRow);
            this.vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);
            vm.initGridActividades();
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without this guard each reload would add another context menu manager and set of
                // menu items to the button.
                if (loaded) return;

                loaded = true;
                Estilizar.recorrerControles(this.Content);
                crearMenuContextualNuevaActividad();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        /// <summary>
        /// The opportunity is passed to the view model, which loads its activities into the grid.
        /// </summary>
        public void LoadGridActividades(CrmOportunidades oportunidad)
        {
            vm.LoadGridActividades(oportunidad);
        }

        public void ResetGridActividades(CrmOportunidades oportunidad)
        {
            vm.ResetGridActividades(oportunidad);
        }

        private void xamGridActividades_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Skips rows without data and summary rows; other rows have the view model set an
                // image for their CRMActividad.
                if ((e.Row).Data != null && !(e.Row is SummaryRow))
                {
                    vm.getImageSource((e.Row).Data as CRMActividad);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Acts only when the pointer is over the hyperlink inside an Asunto cell, so a click
            // elsewhere in that cell does not open the activity.
            if (e.Cell.Column.Key == "Asunto" && ((e.Cell.Control.Content as HyperlinkButton).IsMouseOver))
            {
                goToActividad();
            }
        }

        /// <summary>
        /// Looks up the screen group named by the first three characters of screenId and reads
        /// child node orden. Value is true only if that child's Tag equals screenId and it is
        /// active. Key is screenId plus the child's counter before the increment. For example
        /// "B110104" with a counter of 2 gives Key "B1101042" and leaves the counter at 3. If the
        /// group is missing, the default pair is returned (null key, false), so callers open
        /// nothing.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            var retorno = new KeyValuePair<string, bool>();
            NodoInfoBCtl nodo;
            bool isActive = false;
            int count = 0;
            var id = screenId;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodo))
            {
                isActive = (nodo.Hijos.getAt(orden).Tag != null && nodo.Hijos.getAt(orden).Tag == id && nodo.Hijos.getAt(orden).IsActivo);
                // Post-increment: count takes the old value, so successive calls yield distinct
                // suffixes 0, 1, 2 and so on.
                count = nodo.Hijos.getAt(orden).Count++;
                id += count.ToString();
                retorno = new KeyValuePair<string, bool>(id, isActive);
            }
            return retorno;
        }

        private void goToActividad()
        {
            //Verificar parte de acceso a actividades
            var permisosActividades = PermisosLink(3, "B110104");
            var hasAccessActividad = permisosActividades.Value;
            var idScreenActividad = permisosActividades.Key;
            if (hasAccessActividad)
            {
                this.ucActividad = new UcCRMActividades();
                // Opens the selected grid row's activity, passing its type, its id and the current
                // opportunity to the new screen.
                this.ucActividad.editExternal(idScreenActividad, ((CRMActividad)vm.SelectedObject).TipoActividad, ((CRMActividad)vm.SelectedObject).IdActividad, vm.objCrmOportunidades);
                ContenedorPantallasManager.addPantalla(this.ucActividad, idScreenActividad, Translator.Translate("Actividad"));
            }
        }

        private void nuevaActividad(string tipoActividad)
        {
            //Verificar parte de acceso a actividades
            var permisosActividades = PermisosLink(3, "B110104");
            var hasAccessActividad = permisosActividades.Value;
            var idScreenActividad = permisosActividades.Key;
            if (hasAccessActividad)
            {
                this.ucActividad = new UcCRMActividades();
                // An id of 0 opens the activity screen for a new activity of the chosen type,
                // linked to the current opportunity.
                this.ucActividad.editExternal(idScreenActividad, tipoActividad, 0,vm.objCrmOportunidades);
                ContenedorPantallasManager.addPantalla(this.ucActividad, idScreenActividad, Translator.Translate("Actividad"));
            }
        }

        private void crearMenuContextualNuevaActividad()
        {
            // Finds the button by name in the visual tree, so this must run after the template is
            // applied, which is why it is called from Loaded; if not found, no menu is added.
            var button = VisualTreeEnumeration.Descendents(this).OfType<Button>().FirstOrDefault(fe => fe.Name == "btnNuevaActividad");
            if (button != null)
            {
                // LeftClick opens the menu on a normal click of the button, with no modifier key
                // needed.
                var contextMenuManager = new ContextMenuManager { OpenMode = OpenMode.LeftClick, ModifierKeys = ModifierKeys.None };
                ContextMenuService.SetManager(button, contextMenuManager);
                var menu = new XamContextMenu();
                contextMenuManager.ContextMenu = menu;

                // Each item's Name ("TAR", "LLA", "EVE") is the activity type code later passed to
                // nuevaActividad.
                var item = new XamMenuItem { Name = "TAR", Header = Translator.Translate("Tarea"), Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Task.png") };
                item.Click += new EventHandler(xamMenuItem_Click);
                menu.Items.Add(item);

                item = new XamMenuItem { Name = "LLA", Header = Translator.Translate("Llamado"), Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Call.png") };
                item.Click += new EventHandler(xamMenuItem_Click);
                menu.Items.Add(item);

                item = new XamMenuItem { Name = "EVE", Header = Translator.Translate("Evento"), Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Event.png") };
                item.Click += new EventHandler(xamMenuItem_Click);
                menu.Items.Add(item);
            }
        }

        private void xamMenuItem_Click(object sender, EventArgs e)
        {
            XamMenuItem item = sender as XamMenuItem;
            if (item != null)
            {
                // Uses the clicked item's Name as the activity type.
                nuevaActividad(item.Name);
            }
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the activity list through the view model.
            vm.ActualizarActividades();
        }
    }
}
