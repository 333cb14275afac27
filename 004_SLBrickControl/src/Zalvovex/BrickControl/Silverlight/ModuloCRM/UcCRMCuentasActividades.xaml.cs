/*
 * Code-behind for a control that lists the activities of a CRM account. The constructor takes the
 * view model from the "ViewModel" resource, gives it the dispatcher, wraps the grid in a
 * GridManager, hooks row initialization and cell clicks, and then builds the columns. The styling
 * pass and the new-activity menu run on the first Loaded only. The public methods forward to the
 * view model. Clicking the Asunto link or a menu item opens a UcCRMActividades in a new panel, but
 * only when PermisosLink grants access.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Menus.Primitives;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using SlBrickControl.Imagenes;
using Utility;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{

    #region UserControl
    public partial class UcCRMCuentasActividades
    {
        #region Atributos
        /// <summary>
        /// The resource instance declared in the XAML, which the constructor casts to
        /// CRMCuentasActividadesViewModel.
        /// </summary>
        CRMCuentasActividadesViewModel vm;
        /// <summary>
        /// Holds the most recently opened activity control and is replaced on each navigation.
        /// </summary>
        UcCRMActividades ucActividad;
        /// <summary>
        /// Guards UserControl_Loaded, because Silverlight raises Loaded each time the control
        /// enters the visual tree.
        /// </summary>
        bool loaded = false;
        #endregion
        #region Constructores
        public UcCRMCuentasActividades()
        {
            InitializeComponent();
            vm = (CRMCuentasActividadesViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);

            // GrdMgr must exist before initGridActividades runs and before the CellClicked handler
            // is attached through vm.GrdMgr.Grid.
            vm.GrdMgr = new GridManager(this.xamWebGridContactoCuentas);
            this.xamWebGridContactoCuentas.InitializeRow += new EventHandler<InitializeRowEventArgs>(xamGridActividades_InitializeRow);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);
            vm.initGridActividades();

            loaded = false;

        }

       
        #endregion
        #region Eventos
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) { return;}
                 loaded = true;
                // Esto solo se debe realzar 1 vez.
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);

                // The menu is built here rather than in the constructor because it finds
                // btnNuevaActividad by walking the control's visual descendants.
                crearMenuContextualNuevaActividad();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
            }
        }

        #endregion

        #region Métodos
        public void LoadGridActividades(CrmCuentas cuenta)
        {
            vm.LoadGridActividades( cuenta);
        }

        public void ResetGridActividades(CrmCuentas cuenta)
        {
            vm.ResetGridActividades(cuenta);
        }


        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        #endregion

        /// <summary>
        /// Summary rows and rows without data are skipped. Data that is not a CRMActividad reaches
        /// getImageSource as null through the as-cast.
        /// </summary>
        private void xamGridActividades_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is SummaryRow))
                {
                    vm.getImageSource(e.Row.Data as CRMActividad);
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Navigation happens only for the Asunto column and only while the pointer is over the
        /// cell's hyperlink, so clicking elsewhere in the cell just selects it.
        /// </summary>
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "Asunto" && (e.Cell.Control.Content as HyperlinkButton).IsMouseOver)
                {
                    goToActividad();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Looks up the root node by the first three characters of screenId, so "B110104" becomes
        /// "B11", and then takes the child at position orden. Permission needs that child's Tag to
        /// equal the full screenId and the child to be active. Count is post-incremented, so a
        /// count of 0 yields the panel name "B1101040" and the next call yields "B1101041". The
        /// counter advances even when permission is denied. If the root is missing, the default
        /// pair comes back with a null key and false.
        /// </summary>
        private KeyValuePair<string, bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> kv = new KeyValuePair<string, bool>();

            NodoInfoBCtl root;
            bool permiso = false;
            int cnt = 0;
            string nScreenId = screenId;
            if (UserInfo.Pantallas.TryGetValue(nScreenId.Substring(0, 3), out root))
            {
                permiso =
                    root.Hijos.getAt(orden).Tag != null && root.Hijos.getAt(orden).Tag == nScreenId &&
                    root.Hijos.getAt(orden).IsActivo;
                cnt = root.Hijos.getAt(orden).Count++;
                nScreenId += cnt.ToString();
                kv = new KeyValuePair<string, bool>(nScreenId, permiso);
            }
            return kv;
        }

        /// <summary>
        /// Opens the activity in the selected row, passing its type, its id and the view model's
        /// current account. Nothing happens without permission.
        /// </summary>
        private void goToActividad()
        {
            var kv = PermisosLink(3, "B110104");
            var permiso = kv.Value;
            var nombrePanel = kv.Key;
            if (permiso)
            {
                ucActividad = new UcCRMActividades();
                ucActividad.editExternal(nombrePanel, ((CRMActividad)vm.SelectedObject).TipoActividad, ((CRMActividad)vm.SelectedObject).IdActividad , vm.objCrmCuenta);
                ContenedorPantallasManager.addPantalla(ucActividad, nombrePanel, Translator.Translate("Actividad"));
            }
        }

        /// <summary>
        /// Turns btnNuevaActividad into a left-click menu with one item per activity type. If the
        /// button is not in the visual tree, no menu is attached.
        /// </summary>
        private void crearMenuContextualNuevaActividad()
        {
            Button boton = Zalvovex.BrickControl.Presentation.Util.VisualTreeEnumeration.Descendents(this).OfType<Button>().FirstOrDefault(fe => fe.Name == "btnNuevaActividad");
            if (boton != null)
            {
                // Create a ContextMenuManager with the desired event
                var contextMenuManager = new ContextMenuManager
                {
                    // set the open mode
                    OpenMode = OpenMode.LeftClick,

                    ModifierKeys = System.Windows.Input.ModifierKeys.None
                };

                // This makes the context menu manager control the associated element
                ContextMenuService.SetManager(boton, contextMenuManager);

                // Set the content of the context menu.  
                XamContextMenu contextMenu = new XamContextMenu();
                contextMenuManager.ContextMenu = contextMenu;

                XamMenuItem itemTarea;
                // Each item's Name is passed unchanged to nuevaActividad as the activity type.
                itemTarea = new XamMenuItem() { Name = "TAR", Header = Translator.Translate("Tarea"), Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Task.png") };
                itemTarea.Click += new EventHandler(xamMenuItem_Click);
                contextMenu.Items.Add(itemTarea);
                XamMenuItem itemLlamado;
                itemLlamado = new XamMenuItem() { Name = "LLA", Header = Translator.Translate("Llamado"), Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Call.png") };
                itemLlamado.Click += new EventHandler(xamMenuItem_Click);
                contextMenu.Items.Add(itemLlamado);
                XamMenuItem itemEvento;
                itemEvento = new XamMenuItem() { Name = "EVE", Header = Translator.Translate("Evento"), Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Event.png") };
                itemEvento.Click += new EventHandler(xamMenuItem_Click);
                contextMenu.Items.Add(itemEvento);

            }
        }

        /// <summary>
        /// Senders that are not XamMenuItem are ignored.
        /// </summary>
        private void xamMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                XamMenuItem context = sender as XamMenuItem;
                if (context != null)
                {
                    nuevaActividad(context.Name);
                }

            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }
        /// <summary>
        /// Follows the same path as goToActividad, but passes the chosen type and 0 where
        /// goToActividad passes the selected activity's id.
        /// </summary>
        private void nuevaActividad(String tipoActividad)
        {
            var kv = PermisosLink(3, "B110104");
            var permiso = kv.Value;
            var nombrePanel = kv.Key;
            if (permiso)
            {
                ucActividad = new UcCRMActividades();
                ucActividad.editExternal(nombrePanel, tipoActividad, 0 , vm.objCrmCuenta);
                ContenedorPantallasManager.addPantalla(ucActividad, nombrePanel, Translator.Translate("Actividad"));
            }
        }

        /// <summary>
        /// Any exception from the reload is shown in a message box rather than propagated.
        /// </summary>
        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.ActualizarActividades();
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

    }
    #endregion

}
