/*
 * Tile for a XamTileManager that finds its header buttons in the template, switches their
 * visibility between a maximized look and a minimized look as the tile resizes, and raises events
 * when the close button is pressed. OnApplyTemplate must run before the styling has any buttons to
 * change. The owner must assign TileView, because the maximized styling reads its item count.
 * State, Items and CancellableEventArgs come from the Infragistics base types.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Layouts;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Utility;
using Infragistics;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class ZalvovexTilePane : XamTile
    {
        /// <summary>
        /// Owning tile manager, used only for its item count. It is never set inside this class.
        /// setEstiloPanelMaximizado reads it whenever a template button was found, so it has to be
        /// assigned first.
        /// </summary>
        private XamTileManager _tileView;
        public XamTileManager TileView
        {
            get { return _tileView; }
            set { _tileView = value; }
        }

        private ToggleButton _btnDefault;
        private Button _btnMin;
        private Button _btnConfig;
        private Button _btnMax;
        private Button _btnClose;

        /// <summary>
        /// Both events receive the same arguments instance on close. OnTilePaneClosing is raised
        /// first.
        /// </summary>
        public event OnTilePaneClosingEventHandler OnTilePaneClosing;
        public event EventHandler<CancellableEventArgs> OnTilePaneBeforeClosing;
        public delegate void OnTilePaneClosingEventHandler(object sender, CancellableEventArgs e);

        public ZalvovexTilePane()
            : base()
        {
            // Resizing follows every state change of the tile, so this is where the button layout
            // is brought back in line with State.
            this.SizeChanged += new SizeChangedEventHandler(zalvovexTilePane_SizeChanged);
        }

        private void zalvovexTilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var tilePane = (sender as ZalvovexTilePane);
            // Normal and Maximized share the maximized button layout. Only Minimized gets the
            // reduced one.
            switch (tilePane.State)
            {
                case TileState.Normal:
                case TileState.Maximized:
                        setEstiloPanelMaximizado();
                        break;
                case TileState.Minimized:
                        setEstiloPanelMinimizado();
                        break;
            }
        }

        /// <summary>
        /// Each template part is looked up by name and may be absent. The null checks leave missing
        /// buttons unwired, and every later use checks for null again.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _btnDefault = this.GetTemplateChild("DefaultButton") as ToggleButton;
            if (_btnDefault != null)
                _btnDefault.Click += new RoutedEventHandler(defaultClick);

            _btnMin = this.GetTemplateChild("MinButton") as Button;
            if (_btnMin != null)
                _btnMin.Click += new RoutedEventHandler(minClick);

            _btnConfig = this.GetTemplateChild("ConfigButton") as Button;
            if (_btnConfig != null)
                _btnConfig.Click += new RoutedEventHandler(configClick);

            _btnMax = this.GetTemplateChild("MaxButton") as Button;
            if (_btnMax != null)
                _btnMax.Click += new RoutedEventHandler(configClick);

            _btnClose = this.GetTemplateChild("CloseButton") as Button;
            if (_btnClose != null)
                _btnClose.Click += new RoutedEventHandler(closeClick);
        }

        /// <summary>
        /// The toggle has already flipped by the time Click fires. With one tile or none, flipping
        /// it back cancels the user's change, so a lone tile cannot change mode. When TileView is
        /// null, the check is skipped.
        /// </summary>
        private void defaultClick(object sender, RoutedEventArgs e)
        {
            if (_tileView != null)
            {
                if (_tileView.Items.Count <= 1)
                {
                    _btnDefault.IsChecked = !_btnDefault.IsChecked;
                    return;
                }
            }

            switch (this.State)
            {
                case TileState.Normal:
                case TileState.Minimized:
                        normalizarTiles();
                        break;
                case TileState.Maximized:
                        maximizarTile();
                        break;
            }            
        }

        private void minClick(object sender, RoutedEventArgs e)
        {
        }

        private void configClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// A single CancellableEventArgs is shared by both events, so a cancellation set by a
        /// Closing handler is visible to the BeforeClosing handlers. The pane itself takes no
        /// further action.
        /// </summary>
        private void closeClick(object sender, RoutedEventArgs e)
        {
            CancellableEventArgs cancel = new CancellableEventArgs();
             
             if (OnTilePaneClosing != null)
             {
                 OnTilePaneClosing(this, cancel); 
             }

             if (OnTilePaneBeforeClosing != null)
             {
                 this.OnTilePaneBeforeClosing(this, cancel);                 
             }
        }

        public void ZalvovexTilePaneClosed()
        {
           
        }

        /// <summary>
        /// Traced: cantMaximo is always 0. With 1 tile, the default, minimize and maximize buttons
        /// collapse. With 3 tiles, the minimize and maximize buttons are shown and the default
        /// stays visible. With 0 tiles, the maximize button falls to the last else and is shown.
        /// Config is always collapsed.
        /// </summary>
        private void setEstiloPanelMaximizado()
        {
            Int32 cantMaximo = getCantMaxTiles();

            if (_btnDefault != null)
            {
                //bloquea la posibilidad de maximizar la pantalla cuando hay pocas pantallas abiertas
                if (_tileView.Items.Count == 1)
                    _btnDefault.Visibility = Visibility.Collapsed;

                // Checked marks the toggle as being in maximized mode. setEstiloPanelMinimizado
                // clears it again.
                _btnDefault.IsChecked = true;
            }

            if (_btnMin != null)
            {
                if (_tileView.Items.Count == 1)
                    _btnMin.Visibility = Visibility.Collapsed;
                else
                    _btnMin.Visibility = Visibility.Visible;
            }

            if (_btnMax != null)
            {
                if (_tileView.Items.Count == 1)
                    _btnMax.Visibility = Visibility.Collapsed;
                else if (_tileView.Items.Count > 1)
                {
                    if (cantMaximo == 1)
                        _btnMax.Visibility = Visibility.Collapsed;
                    else 
                        _btnMax.Visibility = Visibility.Visible;
                }
                else
                    _btnMax.Visibility = Visibility.Visible;
            }

            if (_btnConfig != null)
            {
                _btnConfig.Visibility = Visibility.Collapsed;
            }            
        }

        /// <summary>
        /// The minimized look shows only the default and config buttons, and unchecks the toggle.
        /// It does not depend on the tile count.
        /// </summary>
        private void setEstiloPanelMinimizado()
        {
            Int32 cantMaximo = getCantMaxTiles();

            if (_btnDefault != null)
            {
                _btnDefault.Visibility = Visibility.Visible;
                _btnDefault.IsChecked = false;
            }           

            
            if (_btnConfig != null)
            {
                _btnConfig.Visibility = Visibility.Visible;
            }

            if (_btnMax != null)
            {
                _btnMax.Visibility = Visibility.Collapsed;
            }

            if (_btnMin != null)
            {
                _btnMin.Visibility = Visibility.Collapsed;
            }            
        }

        /// <summary>
        /// Returns 0, so the cantMaximo == 1 branch in setEstiloPanelMaximizado is not taken. With
        /// two or more tiles the maximize button stays visible.
        /// </summary>
        private int getCantMaxTiles()
        {
            return 0;
        }

        private void maximizarTile()
        {
           
        }

        private void normalizarTiles()
        {                       
            
        }        
    }
}
