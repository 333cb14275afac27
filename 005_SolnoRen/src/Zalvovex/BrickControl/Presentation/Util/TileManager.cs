/*
 * Singleton that configures an Infragistics XamTileManager and plays tile-state animations on it.
 * initXamTileManager sets the layout rules for normal and maximized modes. On each tile state
 * change, setAnimacionTileView chooses the principal or secondary effect by the manager's Tag.
 * That effect either runs a rotate storyboard on the tile or disables maximized animation. The
 * four effect and time properties must be assigned before any state change is handled, because
 * they are dereferenced without null checks.
 */
using Infragistics.Controls.Layouts;
using System;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;

namespace Zalvovex.BrickControl.Presentation.Util
{
    public class TileManager
    {
        #region Properties
        /// <summary>
        /// Effect and duration for the manager tagged TILE_PRINCIPAL; the Secundario pair serves
        /// every other manager.
        /// </summary>
        public TileEffects AnimacionPanePrincipal { set; get; }
        public TransitionTimes AnimacionPanePrincipalTiempo { set; get; }
        public TileEffects AnimacionPaneSecundario { set; get; }
        public TransitionTimes AnimacionPaneSecundarioTiempo { set; get; }

        /// <summary>
        /// Reads the field _xamTileManager, which no code here assigns. The property therefore
        /// throws unless that field is set elsewhere.
        /// </summary>
        public int Pantallas
        {
            get{return _xamTileManager.Items.Count;}
        }
        #endregion

        private XamTileManager _xamTileManager;
        /// <summary>
        /// Compared against XamTileManager.Tag to tell the principal tile view from all others.
        /// </summary>
        private const string TILE_PRINCIPAL = "TILE_VIEW_PRINCIPAL";

        #region SINGLETON
        private static TileManager _instance = null;
        private static readonly Object _padlock = new Object();
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test inside the lock stops two threads from each creating one.
        /// </summary>
        public static TileManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new TileManager();
                        }
                    }
                }
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Reads Items[0], so the manager must already hold at least one item. If that item is a
        /// XamTile, it opens maximized.
        /// </summary>
        public void initXamTileManager(XamTileManager xamTileManager)
        {
            if (xamTileManager.Items[0] is XamTile)
            {
                (xamTileManager.Items[0] as XamTile).IsMaximized = true;
            }
            //Esto es para que la ventana no tenga Scroll como pasaba en la 4.5
            xamTileManager.NormalModeSettings = new NormalModeSettings();
            // Normal mode allows at most a 2 by 2 grid, stretched over the whole area. Dragging a
            // tile swaps it with another, and each tile is resized on its own.
            xamTileManager.NormalModeSettings.MaxRows = 2;
            xamTileManager.NormalModeSettings.MaxColumns = 2;
            xamTileManager.NormalModeSettings.TileLayoutOrder = TileLayoutOrder.HorizontalVariable;
            xamTileManager.NormalModeSettings.HorizontalTileAreaAlignment = System.Windows.HorizontalAlignment.Stretch;
            xamTileManager.NormalModeSettings.VerticalTileAreaAlignment = System.Windows.VerticalAlignment.Stretch;
            xamTileManager.NormalModeSettings.AllowTileDragging = AllowTileDragging.Swap;
            xamTileManager.NormalModeSettings.AllowTileSizing = AllowTileSizing.Individual;
            xamTileManager.NormalModeSettings.ExplicitLayoutTileSizeBehavior = ExplicitLayoutTileSizeBehavior.OverwriteTileSize;
            xamTileManager.NormalModeSettings.TileConstraints = new TileConstraints();
            // Tiles may vary in width from 200 to 500 but their height is pinned to 150, since
            // MinHeight equals MaxHeight.
            xamTileManager.NormalModeSettings.TileConstraints.MinWidth = 200;
            xamTileManager.NormalModeSettings.TileConstraints.MaxWidth = 500;
            xamTileManager.NormalModeSettings.TileConstraints.MinHeight = 150;
            xamTileManager.NormalModeSettings.TileConstraints.MaxHeight = 150;

            // In maximized mode, tiles cannot be dragged and there is no splitter. Minimized tiles
            // are fixed at 200 by 150.
            xamTileManager.MaximizedModeSettings = new MaximizedModeSettings();
            xamTileManager.MaximizedModeSettings.AllowTileDragging = AllowTileDragging.No;
            xamTileManager.MaximizedModeSettings.ShowTileAreaSplitter = false;
            xamTileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints = new TileConstraints();
            xamTileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints.MinWidth = 200;
            xamTileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints.MaxWidth = 200;
            xamTileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints.MinHeight = 150;
            xamTileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints.MaxHeight = 150;

        }

        /// <summary>
        /// Intended to run from a tile state-changing event, using e.NewState to shape the
        /// rotation. Easing curves other than rotation and none get no extra handling here beyond
        /// switching normal-mode animation on. Exceptions are rethrown to the caller.
        /// </summary>
        public void setAnimacionTileView(XamTileManager tileview, XamTile tilepane, TileStateChangingEventArgs e)
        {
            try
            {
                TileEffects pane;
                TransitionTimes times;
                // The Tag must be a string equal to TILE_PRINCIPAL; any other Tag, including null,
                // selects the secondary effect.
                if (tileview.Tag is string && tileview.Tag.ToString() == TILE_PRINCIPAL)
                {
                    pane = this.AnimacionPanePrincipal;
                    times = this.AnimacionPanePrincipalTiempo;
                }
                else
                {
                    pane = this.AnimacionPaneSecundario;
                    times = this.AnimacionPaneSecundarioTiempo;
                }
                // Normal-mode animation is switched on for every state change, whichever effect is
                // selected.
                tileview.NormalModeSettings.ShouldAnimate = true;
                if (pane.isCustomAnimation || pane.IsNone)
                {
                    if (pane.isCustomAnimation)
                    {
                        aplicarAnimacionRotacionTilePane(tilepane, times, e);
                    }
                    else
                    {
                        //El objetivo es deshabilitar la animación cuando es None
                        tileview.MaximizedModeSettings.ShouldAnimate = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the tile's RenderTransform with a fresh RotateTransform each time, so any
        /// transform set earlier is discarded. Centring the origin at (0.5, 0.5) makes the tile
        /// spin around its middle instead of its top-left corner.
        /// </summary>
        private void aplicarAnimacionRotacionTilePane(XamTile pane, TransitionTimes times, TileStateChangingEventArgs e)
        {
            try
            {
                RotateTransform rotate = new RotateTransform();
                pane.RenderTransform = rotate;
                pane.RenderTransformOrigin = new Point(0.5, 0.5);
                DoubleAnimation rotateAnimation = new DoubleAnimation();
                Storyboard.SetTarget(rotateAnimation, rotate);
                Storyboard.SetTargetProperty(rotateAnimation, new PropertyPath("Angle"));
                Storyboard storyboard = new Storyboard();
                // The storyboard and its single animation share one duration taken from the
                // selected time. For example, with 0.8 s and a new state of Normal, the tile turns
                // a full 360 degrees over 0.8 s.
                storyboard.Duration = times.Duration;
                rotateAnimation.Duration = storyboard.Duration;
                storyboard.Children.Add(rotateAnimation);
                switch (e.NewState)
                {
                    case TileState.Normal:
                        storyboard.AutoReverse = false;
                        rotateAnimation.From = 0.0;
                        rotateAnimation.To = 360.0;
                        break;
                    // Minimized and maximized use AutoReverse, so the tile tips to the angle and
                    // swings back to 0 instead of finishing turned. Minimized tips to 30 degrees;
                    // maximized ends on -90 degrees.
                    case TileState.Minimized:
                        storyboard.AutoReverse = true;
                        rotateAnimation.From = 0.0;
                        rotateAnimation.To = 30.0;
                        break;
                    case TileState.Maximized:
                        storyboard.AutoReverse = true;
                        rotateAnimation.From = 0.0;
                        if (e.NewState == TileState.Minimized)
                            rotateAnimation.To = -60.0;
                        else
                            rotateAnimation.To = -90.0;
                        break;
                }
                // Other states fall through the switch with no From or To set, yet the storyboard
                // still begins.
                storyboard.Begin();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
