/*
 * Hosts the article screen, which switches between a list of articles and an edit form for one
 * article. The constructor takes the view model from the resources and builds a transition
 * control. The first Loaded event creates the list, wires its events and places the transition
 * control in the first tile. Each edit request builds a new edit form in the second slot. The edit
 * form's events then refresh or prune the list, or go back to it. Handlers report exceptions
 * through the view model's InformException rather than rethrowing them, and size-change handlers
 * lay out the tiles and resize the charts in them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Almacenes;
using System.Collections.Generic;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public partial class UcArticulos : UserControl, IUserControlManager
    {
        /// <summary>
        /// Holds two slots: index 0 is the list control and index 1 is the current edit form (a
        /// placeholder object until the first edit).
        /// </summary>
        private Zalvovex.BrickControl.Presentation.Controls.ZalvovexTransitionControl transitionControl;

        private enum ActiveForm { List, Edition };
        /// <summary>
        /// Set to List or Edition each time the transition control changes slot.
        /// </summary>
        private ActiveForm activeForm;
               
        private ArticulosViewModel vm;
        private UcArticulosList ucArticulosList;
        private UcArticulosEdit ucArticulosEdit;
        /// <summary>
        /// Set on the first Loaded so that later Loaded events return at once instead of adding a
        /// second list and transition control; regionalizar also does nothing while it is false.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// When true, a save closes the whole screen through the view model instead of refreshing
        /// the list.
        /// </summary>
        private bool isClosing;

        private long _idActividad;
        public long IdActividad
        {
            get { return _idActividad; }
            set { _idActividad = value; }
        }

        /// <summary>
        /// Translated once per instance, when the field initializers run before the constructor
        /// body.
        /// </summary>
        private string TITLE_LISTADO = Utility.Translator.Translate("Listado de Artículos");
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?");

        public UcArticulos()
        {
            this.InitializeComponent();
            vm = this.Resources["ViewModel"] as ArticulosViewModel;
            // ScreenId is an auto-property with no initializer, so it is still unset here;
            // UserControl_Loaded calls init again after a host may have assigned it.
            vm.init(Dispatcher, ScreenId);
            // Animation type, duration and on/off flag come from the ScreenManager singleton at
            // construction.
            transitionControl = new ZalvovexTransitionControl(
                ScreenManager.Instance.AnimacionListaEdicionTipo,
                ScreenManager.Instance.AnimacionListaEdicionTiempo,
                ScreenManager.Instance.AnimacionesHabilitadas);
            isClosing = false;
            loaded = false;
        }

        #region Eventos
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (loaded) { return; }
                loaded = true;

                vm.ArticulosHeader = Utility.Translator.Translate("Listado de Articulos");

                // Must come after loaded is set to true, since regionalizar skips styling while
                // loaded is false.
                this.regionalizar();

                ucArticulosList = new UcArticulosList(ScreenId);
                ucArticulosList.CellDoubleClickEvent += ucArticulosList_CellDoubleClickEvent;
                ucArticulosList.ButtonNuevaClickEvent += ucArticulosList_ButtonNuevaClickEvent;
                ucArticulosList.ButtonEditClickEvent += ucArticulosList_ButtonEditClickEvent;

                vm.init(Dispatcher, ScreenId);
                transitionControl.addItem(ucArticulosList);
                // Reserves index 1 so that showArticuloEdit can replace it with setItemAt(1, ...).
                transitionControl.addItem(new object());

                vm.ArticulosHeader = TITLE_LISTADO;
                activeForm = ActiveForm.List;

                ((xamTileViewArticulos.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(transitionControl);
            }
            catch (Exception ex)
            {
                // Any failure while building the screen is handed to the view model instead of
                // escaping the event handler.
                vm.InformException = ex;
            }
        }

        private void ucArticulosList_CellDoubleClickEvent(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            showArticuloEdit(false, ucArticulosList.SelectedArticulo.IdArticulo);
        }

        private void ucArticulosList_ButtonNuevaClickEvent(object sender, RoutedEventArgs e)
        {
            // A new article is requested with the flag true and id 0.
            showArticuloEdit(true, 0);
        }

        private void ucArticulosList_ButtonEditClickEvent(object sender, RoutedEventArgs e)
        {
            // The edit button does nothing when no row is selected.
            if (ucArticulosList.SelectedArticulo != null)
            {
                showArticuloEdit(false, ucArticulosList.SelectedArticulo.IdArticulo);
            }
        }

        /// <summary>
        /// Builds a new edit form on every call, subscribes to its save, new, delete and close
        /// events, puts it in slot 1 and shows it. It is also called from the edit form's own New
        /// event, so that request replaces the open form with a blank one.
        /// </summary>
        public void showArticuloEdit(bool isNuevoArticulo, long idArticulo)
        {
            try
            {
                ucArticulosEdit = new UcArticulosEdit(isNuevoArticulo, idArticulo);
                vm.ArticulosHeader = Utility.Translator.Translate("Artículo");
                activeForm = ActiveForm.Edition;

                ucArticulosEdit.SavedAlmArticulo += ucArticulosEdit_SavedAlmArticulo;
                ucArticulosEdit.NewAlmArticulo += ucArticulosEdit_NewAlmArticulo;
                ucArticulosEdit.DeletedAlmArticulo += ucArticulosEdit_DeletedAlmArticulo;
                ucArticulosEdit.ClosedAlmArticulo += ucArticulosEdit_ClosedAlmArticulo;
                if (ucArticulosEdit != null)
                {
                    transitionControl.setItemAt(1, ucArticulosEdit);
                    // Reads the animation settings from ScreenManager again on each call, so
                    // changes made after construction apply to the next switch.
                    transitionControl.setTransition(
                        ScreenManager.Instance.AnimacionListaEdicionTipo,
                        ScreenManager.Instance.AnimacionListaEdicionTiempo,
                        ScreenManager.Instance.AnimacionesHabilitadas);
                    transitionControl.mostrar(1);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is the saved article, so the list can update that entry instead of reloading.
        /// </summary>
        private void ucArticulosEdit_SavedAlmArticulo(object sender, EventArgs e)
        {
            if (!isClosing)
            {
                // If sender is not an AlmArticulo, the `as` cast passes null to the list.
                ucArticulosList.actualizarListado(sender as AlmArticulo);
            }
            else
            {
                vm.Close();
            } 
        }

        private void ucArticulosEdit_NewAlmArticulo(object sender, RoutedEventArgs e)
        {
            showArticuloEdit(true, 0);
        }

        private void ucArticulosEdit_DeletedAlmArticulo(object sender, EventArgs e)
        {
            // Removes the deleted article, which arrives as the sender, from the list shown behind
            // the form.
            ucArticulosList.borrarArticuloDeListado(sender as AlmArticulo);
        }

        private void ucArticulosEdit_ClosedAlmArticulo(object sender, RoutedEventArgs e)
        {
            vm.ArticulosHeader = TITLE_LISTADO;
            // Returns to the previous slot, the list; the closed edit form stays in slot 1 until
            // the next showArticuloEdit replaces it.
            transitionControl.mostrarAnterior();
            activeForm = ActiveForm.List;
        }

        /// <summary>
        /// Sizes the tiles from the application root's height and width, not from the tile manager
        /// itself. With 3 tiles, total is 4: a maximized tile is full height, and minimized tiles
        /// get height/3 and width/4. In normal mode, Ceiling(3/2)=2 gives 2 rows and 2 columns,
        /// each tile height/2 by width/2. With 1 tile, normal mode gives 1 by 1 at full size.
        /// </summary>
        private void xamTileViewArticulos_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sender is Infragistics.Controls.Layouts.XamTileManager)
                {
                    Infragistics.Controls.Layouts.XamTileManager tileView = sender as Infragistics.Controls.Layouts.XamTileManager;
                    int total = tileView.Items.Count + 1; // El filtro de búsquedas cuenta como uno más, por eso añado 1.

                    double height = (Application.Current.RootVisual as FrameworkElement).ActualHeight;
                    double width = (Application.Current.RootVisual as FrameworkElement).ActualWidth;
                    // Settings objects are created on demand, so later resizes reuse them and only
                    // replace the constraints.
                    if (tileView.MaximizedModeSettings == null)
                    {
                        tileView.MaximizedModeSettings = new Infragistics.Controls.Layouts.MaximizedModeSettings();
                    }
                    Infragistics.Controls.Layouts.TileConstraints tcMax = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = height
                    };
                    Infragistics.Controls.Layouts.TileConstraints tcMin = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = height / (total - 1),
                        PreferredWidth = width / total
                    };
                    Infragistics.Controls.Layouts.TileConstraints tcMinExp = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = height / (total - 1),
                        PreferredWidth = width / total
                    };
                    tileView.MaximizedModeSettings.MaximizedTileConstraints = tcMax;
                    tileView.MaximizedModeSettings.MinimizedTileConstraints = tcMin;
                    tileView.MaximizedModeSettings.MinimizedExpandedTileConstraints = tcMinExp;

                    // Normal
                    Infragistics.Controls.Layouts.TileConstraints tcNormal = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = height / (Math.Ceiling((double)tileView.Items.Count / 2)),
                        PreferredWidth = width / (Math.Ceiling((double)tileView.Items.Count / 2))
                    };

                    if (tileView.NormalModeSettings == null)
                    {
                        tileView.NormalModeSettings = new Infragistics.Controls.Layouts.NormalModeSettings();
                    }
                    tileView.NormalModeSettings.ShowAllTiles = true;
                    // Rows and columns both use ceil(n/2), so 4 tiles give a 2x2 grid and 5 tiles
                    // give 3x3.
                    tileView.NormalModeSettings.MaxRows = (int)Math.Ceiling((double)tileView.Items.Count / 2);
                    tileView.NormalModeSettings.MaxColumns = (int)Math.Ceiling((double)tileView.Items.Count / 2);
                    tileView.NormalModeSettings.TileConstraints = tcNormal;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only tiles tagged "GRAFICO" are handled. The first child of the tile's Grid is a
        /// UcChart, UcTimeLine or UcWebMap; it gets minimizar while tile.IsMaximized is true and
        /// maximizar otherwise. A tile whose content is not a Grid raises an exception, which goes
        /// to InformException.
        /// </summary>
        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                Infragistics.Controls.Layouts.XamTile tile = sender as Infragistics.Controls.Layouts.XamTile;

                if (tile.Tag != null && tile.Tag.ToString() == "GRAFICO")
                {
                    Grid g = tile.Content as Grid;
                    // An empty grid is left alone, so indexing Children[0] cannot fail.
                    if (g.Children.Count > 0)
                    {
                        if (g.Children[0] is UcChart)
                        {
                            UcChart chart = g.Children[0] as UcChart;
                            if (tile.IsMaximized)
                            {
                                chart.minimizar();
                            }
                            else
                            {
                                chart.maximizar();
                            }
                        }
                        else if (g.Children[0] is UcTimeLine)
                        {
                            UcTimeLine timeLine = g.Children[0] as UcTimeLine;
                            if (tile.IsMaximized)
                            {
                                timeLine.minimizar();
                            }
                            else {
                                timeLine.maximizar();
                            }
                        }
                        else if (g.Children[0] is UcWebMap)
                        {
                            UcWebMap webMap = g.Children[0] as UcWebMap;
                            if (tile.IsMaximized)
                            {
                                webMap.minimizar();
                            }
                            else
                            {
                                webMap.maximizar();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Applies styles to the whole content tree, but only once Loaded has run; earlier calls do
        /// nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passed to the view model and the list control.
        /// </summary>
        public String ScreenId
        {
            get; set;
        }

        #endregion
    }
}
