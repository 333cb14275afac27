/*
 * Shows the screen catalogue as an Outlook-style navigation bar. loadMenu turns each active
 * top-level node into a bar group whose content is a tree, and createTreeRama and crearTreeItem
 * build that tree recursively, with a click handler only on leaf items. Leaf clicks, and the bar's
 * expand and minimize events, are raised again as this control's OnItemClick, OnMaximized and
 * OnMinimized events, so the owner never handles the bar directly. While the bar is minimized,
 * selecting a group and clicking an item also open and close its popup through searches of the
 * visual tree.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using Zalvovex.Renrerix.Utils.WCF;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows;
using System.Windows.Input;
using SlBrickControl.Imagenes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util;
using System.Windows.Media;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public partial class UcOutlook : UserControl, IMainMenu
    {
        #region Propiedades

        private bool _loaded;
        #endregion

        #region Contructor

        public UcOutlook()
        {
            InitializeComponent();
            _loaded = false;
            // Starts hidden. setVisibility here only assigns Visibility and does not restyle.
            setVisibility(Visibility.Collapsed);

            // Forwards the bar's own expand and minimize notifications to OnMaximized and
            // OnMinimized.
            _menu.NavigationPaneExpanded += new EventHandler<EventArgs>(_menu_NavigationPaneExpanded);
            _menu.NavigationPaneMinimized += new EventHandler<EventArgs>(_menu_NavigationPaneMinimized);
        }
        #endregion

        #region IMainMenu members

        public event EventHandler OnItemClick;
        public event EventHandler OnMinimized;
        public event EventHandler OnMaximized;

        /// <summary>
        /// Carga el menu
        /// </summary>
        /// <param name="pantallas">Pantallas</param>
        public void loadMenu(Dictionary<string, NodoInfoBCtl> pantallas)
        {
            // Clearing first makes loadMenu a full rebuild, so calling it again replaces the
            // groups instead of adding to them.
            _menu.Groups.Clear();
            foreach (string tituloGroup in pantallas.Keys)
            {
                NodoInfoBCtl tmpNodo = pantallas[tituloGroup];
                // Inactive top-level nodes get no group at all. Inactive nodes further down are
                // handled by the tree builders.
                if (tmpNodo.IsActivo)
                {
                    OutlookBarGroup Group = crearGroup(tmpNodo);
                    if (Group.Content != null)
                    {
                        _menu.Groups.Add(Group);
                    }
                }
                // This is set on every pass of the loop, so it becomes true as soon as pantallas
                // has one entry, whether active or not.
                _loaded = true;
            }

            if (_menu.Groups.Count > 0)
            {
                // Selects the first group that was built. With no active nodes the bar stays empty
                // and nothing is selected.
                _menu.SelectedGroup = _menu.Groups[0];
            }
        }

        /// <summary>
        /// Setea la propiedad de visibilidad
        /// </summary>
        /// <param name="newVis"></param>
        public void setVisibility(System.Windows.Visibility newVis)
        {
            base.Visibility = newVis;
        }

        public void minimizar()
        {
            _menu.IsMinimized = true;
        }

        public void maximizar()
        {
            _menu.IsMinimized = false;
        }

        #endregion

        #region WriteControls

        /// <summary>
        /// Se dispara cuando se cambia el Group
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectedGroupChanged(object sender, SelectedGroupChangedEventArgs e)
        {
            // While minimized, checks the ToggleButton named ShowPopupToggleButton, found by
            // searching the bar's visual tree. Nothing happens if the search finds no such button.
            if (_menu.IsMinimized)
            {
                ToggleButton tb = GetChildFromName(e.NewSelectedOutlookBarGroup.OutlookBar, "ShowPopupToggleButton") as ToggleButton;
                if (tb != null)
                {
                    tb.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Setea el with del menu
        /// </summary>
        /// <param name="value"></param>
        public void setWith(double value)
        {
            base.Width = value;
        }

        public void regionalizar()
        {
            _menu.StringSettings.MinimizeButtonExpandTooltip = Utility.Translator.Translate("Expandir Menu Principal");
            _menu.StringSettings.MinimizeButtonMinimizeTooltip = Utility.Translator.Translate("Minimizar Menu Principal");
            _menu.StringSettings.NavigationPaneMinimizedText = Utility.Translator.Translate("Menu Principal");
            _menu.StringSettings.NavigationPaneMinimizedTooltip = Utility.Translator.Translate("Haga clic para mostrar/ ocultar las opciones del menu");
            // Texts and tooltips are translated in every case, but the control tree is only
            // restyled while the control is visible.
            if (Visibility == Visibility.Visible)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Crea el group para pintar la pantalla
        /// </summary>
        /// <param name="nodo">Nodo con la informacion de la pantalla</param>
        /// <returns>Grupo en que aparece la pantalla</returns>
        private OutlookBarGroup crearGroup(NodoInfoBCtl nodo)
        {
            OutlookBarGroup nuevoGroup = new OutlookBarGroup();
            
            Grid tmpGrid= new Grid();

            // One tree per group. Its transparent background lets the group's own background show
            // through.
            XamTree _groupTree = new XamTree();
            _groupTree.Background = new SolidColorBrush(Colors.Transparent);
            // Direct children are added whatever their state, and an inactive one stays in the
            // tree collapsed. Deeper levels leave out inactive children in createTreeRama.
            foreach (NodoInfoBCtl item in nodo.Hijos)
            {
                XamTreeItem tmpItem = createTreeRama(null, item);
                _groupTree.Items.Add(tmpItem);
            }
                        
            tmpGrid.Children.Add(_groupTree);
            nuevoGroup.Content = tmpGrid;
            nuevoGroup.Header = nodo.Descripcion;

            // The group gets a large icon only when the node's Extra string is not empty.
            if (nodo.Extra.Length > 0)
                nuevoGroup.LargeIconTemplate = SlBrickControl.Imagenes.ImageManager.Instance.createGroupIcon(nodo.Extra);

            return nuevoGroup;
        }

        /// <summary>
        /// Crea un ItemGroup
        /// </summary>
        /// <param name="nodo">Nodo con la informacion de la pantalla</param>
        /// <returns>ItemGroup con la informacion de la pantalla</returns>
        private XamTreeItem crearTreeItem(NodoInfoBCtl nodo)
        {
            XamTreeItem nuevoItem = new XamTreeItem();
            nuevoItem.Header = nodo.Descripcion;
            // The node is kept on Tag so that an OnItemClick handler can recover it from the
            // sender.
            nuevoItem.Tag = nodo;
            nuevoItem.Visibility = (nodo.IsActivo ? Visibility.Visible : Visibility.Collapsed);
            // Only leaves respond to clicks and get icons. Items with children act only as
            // expandable branches.
            if (nodo.Hijos.Count == 0)
            {
                nuevoItem.MouseLeftButtonUp += new MouseButtonEventHandler(itemClick);
                if (nodo.Extra.Length > 0)
                {
                    // crearImagen is called once for each icon slot, both times at 20 by 20.
                    nuevoItem.CollapsedIcon = SlBrickControl.Imagenes.ImageManager.Instance.crearImagen(nodo.Extra,20,20);
                    nuevoItem.ExpandedIcon = SlBrickControl.Imagenes.ImageManager.Instance.crearImagen(nodo.Extra,20,20);
                }
            }

            return nuevoItem;
        }

        /// <summary>
        /// Crea las ramas del Group,  recursivamente
        /// </summary>
        /// <param name="parent">Es el XamTreeItem primario encargado del evento Click</param>
        /// <param name="nodo">Nodo con la informacion de la pantalla</param>
        /// <returns>XamTreeItem</returns>
        private XamTreeItem createTreeRama(XamTreeItem parent, NodoInfoBCtl nodo)
        {
            XamTreeItem nuevoItem = new XamTreeItem();

            // Recursion ends at nodes with no children. For a branch, each child is built first
            // and kept only if it is visible, that is, active. For example, a branch with children
            // A (active) and B (inactive) shows only A.
            if (nodo.Hijos.Count > 0)
            {
                nuevoItem = crearTreeItem(nodo);
                for (int i = 0; i < nodo.Hijos.Count; i++)
                {
                    NodoInfoBCtl item = nodo.Hijos[i];
                    XamTreeItem tmpItem = createTreeRama(nuevoItem, item);
                    if (tmpItem.Visibility == System.Windows.Visibility.Visible)
                        nuevoItem.Items.Add(tmpItem);
                }
            }
            else
            {
                nuevoItem = crearTreeItem(nodo);
            }

            return nuevoItem;
        }

        #endregion

        #region Click

        private void itemClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_menu.IsMinimized)
                {
                    // While minimized, a click closes every Popup that is the parent of a
                    // presentation source's root visual, before OnItemClick is raised.
                    foreach (Popup popup in PresentationSource.CurrentSources.OfType<PresentationSource>().Select(s => s.RootVisual).OfType<FrameworkElement>().Select(r => r.Parent).OfType<Popup>().ToList())
                    {
                        popup.IsOpen = false;
                    }
                }
                
                if (OnItemClick != null)
                {
                    // sender is the clicked XamTreeItem, whose Tag holds its NodoInfoBCtl.
                    OnItemClick(sender, e);
                }
            }
            catch (Exception e2)
            {
                // Exceptions, including those thrown by OnItemClick handlers, are shown to the
                // user instead of being passed on.
                new ChWinZalvovexMessageBox("Excepción", e2.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        void _menu_NavigationPaneMinimized(object sender, EventArgs e)
        {
            if (OnMinimized != null)
            {
                OnMinimized(sender, e);
            }
        }

        void _menu_NavigationPaneExpanded(object sender, EventArgs e)
        {
            if (OnMaximized != null)
            {
                OnMaximized(sender, e);
            }
        }

        #endregion

        #region Get controls

        /// <summary>
        /// Depth-first search that stops at the first Popup found at any depth, whatever T is, and
        /// returns it cast to T, which gives null if the Popup is not a T. If no Popup is found the
        /// result is null.
        /// </summary>
        private T GetElementFromType<T>(DependencyObject d) where T : DependencyObject
        {
            T lookChild = default(T);
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
            {
                if (VisualTreeHelper.GetChild(d, i) is Popup)
                {
                    return VisualTreeHelper.GetChild(d, i) as T;
                }
                lookChild = GetElementFromType<T>(VisualTreeHelper.GetChild(d, i));

                if (lookChild != null) break;
            }
            return lookChild;
        }

        /// <summary>
        /// Retorna un control segun el nombre dado
        /// </summary>
        /// <param name="parent">Padre a realizarle la busqueda</param>
        /// <param name="name">Nombre del control</param>
        /// <returns></returns>
        private FrameworkElement GetChildFromName(DependencyObject parent, string name)
        {
            // Depth-first and pre-order: each child's Name is compared before its own subtree is
            // searched, so the first match in that order wins. Returns null when nothing matches.
            FrameworkElement final = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                if (VisualTreeHelper.GetChild(parent, i) is FrameworkElement && (VisualTreeHelper.GetChild(parent, i) as FrameworkElement).Name.Equals(name))
                {
                    return VisualTreeHelper.GetChild(parent, i) as FrameworkElement;
                }
                final = GetChildFromName(VisualTreeHelper.GetChild(parent, i), name);
                if (final != null) break;
            }
            return final;
        }

        #endregion
    }
}
