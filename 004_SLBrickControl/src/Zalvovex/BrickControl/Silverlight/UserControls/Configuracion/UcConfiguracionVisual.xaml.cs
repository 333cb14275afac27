/*
 * A dialog for visual preferences: colour palette, style, menu type, whether animations are used,
 * and the transition effect and timing for several areas. The constructor gets the
 * ConfiguracionUIViewModel from the XAML resources. The combo-box handlers are attached only on
 * the first Loaded event, so selection changes made before that point do not reach the view model.
 * Each handler takes the first newly selected item, casts it to the expected type and passes it to
 * the matching view model method. Load asks the view model to read the settings, and Guardar
 * applies the chosen palette and then has the view model save.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Presentation.Recursos;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.Configuracion;
using Zalvovex.BrickControl.Presentation.Controls;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.UserControls.Configuracion
{
    public partial class UcConfiguracionVisual : ChildWindow
    {
        /// <summary>
        /// Set once the selection handlers are attached, so that a later Loaded event does not
        /// attach them a second time.
        /// </summary>
        private bool _loaded;
        private ConfiguracionUIViewModel _vm;
        public UcConfiguracionVisual()
        {
            InitializeComponent();
            base.Title = Utility.Translator.Translate("Configuración Visual");
            _vm = (ConfiguracionUIViewModel)Resources["ViewModel"];
            _vm.init(Dispatcher);
            _loaded = false;
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styling runs on every Loaded event, before the guard, while attaching the
                // handlers happens only once.
                regionalizar();
                if (_loaded) return;

                cbo_colores.SelectionChanged += new SelectionChangedEventHandler(cbo_colores_SelectionChanged);
                cbo_menus.SelectionChanged += new SelectionChangedEventHandler(cbo_menus_SelectionChanged);
                cbo_estilos.SelectionChanged += new SelectionChangedEventHandler(cbo_estilos_SelectionChanged);
                cbo_sub_animations.SelectionChanged += new SelectionChangedEventHandler(cbo_animations_pane_secundario_SelectionChanged);
                cbo_anim_listaEdicion_tiempo.SelectionChanged += new SelectionChangedEventHandler(cbo_animacion_ListaEdicionTiempo_SelectionChanged);
                cbo_anim_edicionTabs_tiempo.SelectionChanged += new SelectionChangedEventHandler(cbo_animacion_EdicionTabTiempo_SelectionChanged);
                cbo_tiempo_anim_subPanel.SelectionChanged += new SelectionChangedEventHandler(cbo_animacion_pane_secundario_tiempo_SelectionChanged);
                cbo_anim_listaEdicion_tipo.SelectionChanged += new SelectionChangedEventHandler(cbo_animacion_ListaEdicionTipo_SelectionChanged);
                cbo_anim_edicionTabs_tipo.SelectionChanged += new SelectionChangedEventHandler(cbo_animacion_EdicionTabTipo_SelectionChanged);
                _loaded = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Load()
        {
            try
            {
                // The view model fills the combo boxes and checkbox. If this runs before Loaded,
                // those selections are not forwarded through the handlers.
                _vm.load();
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        private void cbo_animacion_EdicionTabTipo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A selection change can carry no added items when the selection is cleared. In
                // that case nothing is sent to the view model.
                if (e.AddedItems.Count > 0)
                {
                    // The as-cast yields null when the item has another type, and that null is
                    // passed on to the view model.
                    TransitionEffects val = e.AddedItems[0] as TransitionEffects;
                    _vm.animacionEdicionTabsTipoChanged(val);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void cbo_animacion_EdicionTabTiempo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    TransitionTimes val = e.AddedItems[0] as TransitionTimes;
                    _vm.animacionEdicionTabsTiempoChanged(val);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void cbo_animacion_ListaEdicionTipo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    TransitionEffects val = e.AddedItems[0] as TransitionEffects;
                    _vm.animacionListaEdicionTipoChanged(val);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void cbo_animacion_ListaEdicionTiempo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    TransitionTimes val = e.AddedItems[0] as TransitionTimes;
                    _vm.animacionListaEdicionTiempoChanged(val);
                }
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }

        private void cbo_estilos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    RecursoEstiloBCtl val = e.AddedItems[0] as RecursoEstiloBCtl;
                    _vm.EstiloCambio(val);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void cbo_menus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    TiposDeMenu val = e.AddedItems[0] as TiposDeMenu;
                    _vm.menuChanged(val);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void cbo_colores_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    RecursoEstiloBCtl val = e.AddedItems[0] as RecursoEstiloBCtl;
                    _vm.PaletaCambio(val);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void cbo_animations_pane_secundario_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Unlike the other handlers, this one has no try/catch, so exceptions propagate
            // directly.
            if (e.AddedItems.Count > 0)
            {
                TileEffects val = e.AddedItems[0] as TileEffects;
                _vm.animacionPaneSecundarioChanged(val);
            }
        }

        private void cbo_animacion_pane_secundario_tiempo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    TransitionTimes val = e.AddedItems[0] as TransitionTimes;
                    _vm.animacionPaneSecundarioTiempoChanged(val);
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles((UIElement)this.Content);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void chk_usa_animaciones_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checkbox writes UsaAnimaciones directly rather than going through a view
                // model method.
                _vm.UsaAnimaciones = true;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        private void chk_usa_animaciones_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                _vm.UsaAnimaciones = false;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window but saves nothing; saving happens only
            // through Guardar.
            this.DialogResult = true;
        }

        internal void Guardar()
        {
            // Both cbo_colores and cbo_estilos need a selection here, or the casts fail. When the
            // palette's Tag is "Aleatorio", loadPaleta is skipped; otherwise it receives the style
            // tag, the colour tag and true.
            if ((cbo_colores.SelectedValue as RecursoEstiloBCtl).Tag != "Aleatorio")
                ResourceLoader.loadPaleta(((RecursoEstiloBCtl)cbo_estilos.SelectedValue).Tag, ((RecursoEstiloBCtl)cbo_colores.SelectedValue).Tag, true);

            // Saving through the view model happens whether or not the palette was loaded above.
            _vm.grabar();
        }
    }
}
