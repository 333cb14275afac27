/*
 * User control that renders the application's screen tree as an Infragistics XamMenu. loadMenu
 * walks the NodoInfoBCtl dictionary and builds items recursively. Leaf items get a click handler
 * that forwards to OnItemClick, with the menu item as sender and its node in Tag. The control
 * starts collapsed and is restyled by regionalizar only while visible.
 */
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Utils.WCF;
using SlBrickControl.Imagenes;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public partial class UcXamMenu : UserControl, IMainMenu
    {
        private bool _loaded;
        
        public event EventHandler OnItemClick;
        public event EventHandler OnMinimized;
        public event EventHandler OnMaximized;

        /// <summary>
        /// Starts collapsed; the control stays hidden until setVisibility is called with Visible.
        /// </summary>
        public UcXamMenu()
        {
            InitializeComponent();
            _loaded = false;
            this.setVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Clears the existing items first, so calling it again replaces the menu instead of
        /// appending to it. Only active top-level nodes are added; an inactive node takes its whole
        /// subtree with it.
        /// </summary>
        public void loadMenu(Dictionary<string, NodoInfoBCtl> pantallas)
        {
            this._menu.Items.Clear();
            XamMenuItem itemMenu;
            foreach (String key in pantallas.Keys)
            {
                NodoInfoBCtl ni = pantallas[key];
                if (ni.IsActivo)
                {
                    itemMenu = this.createSubMenu(null, ni);
                    this._menu.Items.Add(itemMenu);
                } 
            }
            _loaded = true;
        }

        /// <summary>
        /// Builds one item per node and recurses into its children in list order, depth first.
        /// </summary>
        private XamMenuItem createSubMenu(XamMenuItem parent, NodoInfoBCtl nodo)
        {
            XamMenuItem xamSubMenu = new XamMenuItem();
            if (nodo.Hijos.Count > 0)
            {
                xamSubMenu = this.crearMenuItem(nodo);
                for (int i = 0; i < nodo.Hijos.Count; i++)
                {
                    NodoInfoBCtl item = nodo.Hijos[i];
                    XamMenuItem xamSubItem = this.createSubMenu(xamSubMenu, item);
                    // Inactive children come back collapsed from crearMenuItem and are left out
                    // here. Their own children are still built before being dropped.
                    if (xamSubItem.Visibility == Visibility.Visible)
                    {
                        xamSubMenu.Items.Add(xamSubItem);
                    }
                }
            }
            else
            {
                xamSubMenu = this.crearMenuItem(nodo);
            }

            return xamSubMenu;
        }

        private XamMenuItem crearMenuItem(NodoInfoBCtl nodo)
        {
            XamMenuItem xamItem = new XamMenuItem();
            xamItem.Header = nodo.Descripcion;
            xamItem.Tag = nodo;
            // The header is the node's description, and Tag keeps the node, so click handlers can
            // read it from the sender.
            xamItem.Visibility = nodo.IsActivo ? Visibility.Visible : Visibility.Collapsed;
            // Only leaves are clickable, because only they get the handler. Extra is read through
            // .Length, so it must not be null; an empty string means no icon, otherwise a 15 by 15
            // image is made from it.
            if (nodo.Hijos.Count == 0)
            {
                xamItem.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.itemClick);
                if (nodo.Extra.Length > 0)
                {
                    xamItem.Icon = ImageManager.Instance.crearImagen(nodo.Extra, 15, 15);
                }
            }
            return xamItem;
        }

        /// <summary>
        /// Exceptions thrown by OnItemClick subscribers are caught here and shown in an error
        /// message box instead of propagating.
        /// </summary>
        private void itemClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (OnItemClick != null)
                {
                    OnItemClick(sender, e);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox("Excepción", ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
            }
        }

        public void setVisibility(Visibility newVis)
        {
            this.Visibility = newVis;
        }

        public void minimizar()
        { }

        public void maximizar()
        { }

        public void setWith(double value)
        { }

        /// <summary>
        /// Skipped while hidden, so a collapsed menu keeps its old styling until it is visible and
        /// this runs again.
        /// </summary>
        public void regionalizar()
        {
            if (this.Visibility == Visibility.Visible)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }
    }
}
