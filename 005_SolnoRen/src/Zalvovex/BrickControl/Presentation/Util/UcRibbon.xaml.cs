/*
 * Shows the screen catalogue as a Telerik ribbon, with one tab for each active top-level node.
 * Inside a tab, each active child becomes a ribbon group. That child's own children without
 * children become large buttons, and those with children become split buttons whose drop-down
 * lists their children as menu items, so the ribbon shows at most four levels. Button and menu
 * clicks are forwarded as OnItemClick, with the node carried on the sender's Tag. Styling is
 * applied through Estilizar when the ribbon becomes visible and when it is regionalized.
 */
using System;
using System.Collections.Generic;
using Zalvovex.Renrerix.Utils.WCF;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using SlBrickControl.Imagenes;
using System.Windows;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public partial class UcRibbon : UserControl, IMainMenu
    {
        private bool _loaded;

        public event EventHandler OnItemClick;
        public event EventHandler OnMinimized;
        public event EventHandler OnMaximized;

        public UcRibbon()
        {
            InitializeComponent();
            _loaded = false;
            setVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Carga el menu
        /// </summary>
        /// <param name="pantallas">Pantallas</param>
        public void loadMenu(Dictionary<string, NodoInfoBCtl> pantallas)
        {
            // Full rebuild: existing tabs are removed before the new ones are added.
            _ribbon.Items.Clear();
            foreach (string titulo in pantallas.Keys)
            {
                NodoInfoBCtl tmpNodo = pantallas[titulo];
                if (tmpNodo.IsActivo)
                {
                    RadRibbonTab RibbonTab = crearGroup(tmpNodo);
                    // crearGroup always returns a tab, even an empty one when no child is active.
                    if (RibbonTab != null)
                    {
                        _ribbon.Items.Add(RibbonTab);
                    }
                }
            }
            _loaded = true;
        }

        #region Metodos

        private RadRibbonTab crearGroup(NodoInfoBCtl nodo)
        {
            RadRibbonTab tabGroup = new RadRibbonTab();
            foreach (NodoInfoBCtl item in nodo.Hijos)
            {
                if (item.IsActivo)
                {
                    RadRibbonGroup subGroup = createGroup(null, item);
                    tabGroup.Items.Add(subGroup);
                }
            }
            tabGroup.Header = nodo.Descripcion;
            return tabGroup;
        }

        private RadRibbonButton crearItemBoton(NodoInfoBCtl nodo)
        {
            RadRibbonButton tmpBoton = new RadRibbonButton();
            tmpBoton.Text = nodo.Descripcion;
            // Buttons start large and shrink straight to small once their group is at medium size,
            // and they never collapse to medium.
            tmpBoton.Size = Telerik.Windows.Controls.RibbonView.ButtonSize.Large;
            tmpBoton.IsAutoSize = true;
            tmpBoton.CollapseToSmall = CollapseThreshold.WhenGroupIsMedium;
            tmpBoton.CollapseToMedium = CollapseThreshold.Never;
            // The same item_Click serves every button and menu item. Handlers tell them apart by
            // the node on Tag.
            tmpBoton.Click += new RoutedEventHandler(item_Click);
            if (tmpBoton.IsEnabled)
            {
                tmpBoton.Tag = nodo;
                if (nodo.Extra.Length > 0)
                {
                    // The Source of a single image is used for both the small and the large slot.
                    Image tmpImg = ImageManager.Instance.crearImagen(nodo.Extra);
                    tmpBoton.SmallImage = tmpImg.Source;
                    tmpBoton.LargeImage = tmpImg.Source;
                }
            }
            return tmpBoton;
        }

        private RadMenuItem crearItemMenu(NodoInfoBCtl nodo)
        {
            RadMenuItem tmpBoton = new RadMenuItem();
            tmpBoton.Header = nodo.Descripcion;
            // Menu items do not look at Hijos, so descendants below this level never appear.
            tmpBoton.Click += new Telerik.Windows.RadRoutedEventHandler(item_Click);
            if (tmpBoton.IsEnabled)
            {
                tmpBoton.Tag = nodo;
                if (nodo.Extra.Length > 0)
                {
                    tmpBoton.Icon = ImageManager.Instance.crearImagen(nodo.Extra);
                }
            }
            return tmpBoton;
        }

        /// <summary>
        /// Crea el Group con sus botones y menus desplegables
        /// </summary>
        /// <param name="parent">Es padre de las ramas</param>
        /// <param name="nodo">Nodo con la informacion de la pantalla</param>
        /// <returns>RadRibbonGroup</returns>
        private RadRibbonGroup createGroup(RadRibbonGroup parent, NodoInfoBCtl nodo)
        {
            RadRibbonGroup grupo = new RadRibbonGroup();

            RadRibbonButton item = new RadRibbonButton();
            RadRibbonButton itemSplit = null;
            RadMenuItem itemMenu = null;
            // A node with children gives one ribbon element per child: a button for a child
            // without children, or a split button for a child with its own children. IsActivo is
            // not checked at this level.
            if (nodo.Hijos.Count > 0)
            {
                for (int i = 0; i < nodo.Hijos.Count; i++)
                {
                    NodoInfoBCtl nodoHjo = nodo.Hijos[i];
                    if (nodoHjo.Hijos.Count == 0)
                    {
                        itemSplit = crearItemBoton(nodoHjo);
                        // Only enabled buttons are placed in the group.
                        if (itemSplit.IsEnabled)
                            grupo.Items.Add(itemSplit);
                    }
                    else
                    {
                        RadRibbonSplitButton split = new RadRibbonSplitButton();
                        split.Text = nodoHjo.Descripcion;
                        split.IsAutoSize = true;
                        if (nodoHjo.Extra.Length > 0)
                        {
                            Image tmpImg = ImageManager.Instance.crearImagen(nodoHjo.Extra);
                            split.LargeImage = tmpImg.Source;
                        }
                        // The drop-down menu lists every child of this node, each as a clickable
                        // menu item.
                        RadContextMenu Menu = new RadContextMenu();
                        for (int j = 0; j < nodoHjo.Hijos.Count; j++)
                        {
                            itemMenu = crearItemMenu(nodoHjo.Hijos[j]);
                            Menu.Items.Add(itemMenu);
                        }
                        split.DropDownContent = Menu;
                        grupo.Items.Add(split);
                    }
                }
                grupo.Header = nodo.Descripcion;
            }
            else
            {
                // A node with no children becomes a group holding a single button for itself, with
                // the same description as the header.
                item = crearItemBoton(nodo);
                grupo.Items.Add(item);
                grupo.Header = nodo.Descripcion;
            }

            return grupo;
        }

        #endregion

        #region Click
        private void item_Click(object sender, RoutedEventArgs e)
        {
            // Any exception thrown by an OnItemClick handler is caught and discarded without
            // notice.
            try
            {
                // sender is the clicked RadRibbonButton or RadMenuItem.
                if (OnItemClick != null)
                {
                    OnItemClick(sender, e);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Propiedades

        /// <summary>
        /// Setea la propiedad visibility
        /// </summary>
        /// <param name="newVis"></param>
        public void setVisibility(System.Windows.Visibility newVis)
        {
            base.Visibility = newVis;
            // Showing the ribbon restyles its whole content tree; hiding it does not.
            if (Visibility == Visibility.Visible)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Minimizing, maximizing and setting the width have no effect on the ribbon, and nothing
        /// here raises OnMinimized or OnMaximized.
        /// </summary>
        public void minimizar()
        {
        }

        public void maximizar()
        {
        }

        public void setWith(double value)
        {
        }

        public void regionalizar()
        {
            // Unlike UcOutlook, no strings are translated here. The ribbon is only restyled, and
            // only while it is visible.
            if (Visibility == Visibility.Visible)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        #endregion
    }
}
