/*
 * Drives a visual-settings screen. It fills combo lists of styles, palettes, menu types and
 * animation effects and durations from the current user's saved values, applies those choices to
 * the shared ScreenManager singleton, and saves them back through an asynchronous WCF call. The
 * constructor only sets defaults. load must run once before anything else: it loads styles, then
 * animations, then menus, and calls the change handlers while still unlocked so that saved
 * choices, including "Random" ones, take effect. After that the locked flag stays set, the
 * handlers do nothing, and grabar pushes the current selections to ScreenManager, turns them into
 * user fields ("Random" or a Tag, -1 or a seconds value) and sends them, with IsBusy cleared in
 * the callback.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Globalization;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.Configuracion
{
    /// <summary>
    /// Each combo is exposed as an ItemsSource / SelectedIndex / SelectedItem triple, and every
    /// setter raises OnPropertyChanged so the bound controls refresh.
    /// </summary>
    public class ConfiguracionUIViewModel : ViewModelBase
    {
        private string smenu;
        private string sestilo;
        private string spaleta;
        private string spanel;
        private string ssubpanel;
        private string stiempo;
        private string slistaedicion;
        private string sedicionpest;
        private string sguardar;

        /// <summary>
        /// Set to true by every change that is applied and at the start of grabar. Set to false at
        /// construction and in grabar once the menu, palette and style have been pushed.
        /// </summary>
        private bool haycambios;
        /// <summary>
        /// False until load completes. While true, load does nothing, every change handler returns
        /// at once, and PaletaCambio skips its notification. grabar clears it only briefly around
        /// menuChanged.
        /// </summary>
        private bool locked;

        private IEnumerable menusItemsSource = null;
        private int menusSelectedIndex = -1;
        /// <summary>
        /// Selected items start as a boxed int -1 rather than null and keep that value until load
        /// assigns real objects, so an "as" cast on them yields null before load.
        /// </summary>
        private object menusSelectedItem = -1;

        private IEnumerable estilosItemsSource = null;
        private int estilosSelectedIndex = -1;
        private object estilosSelectedItem = -1;

        private IEnumerable paletasItemsSource = null;
        private int paletasSelectedIndex = -1;
        private object paletasSelectedItem = -1;

        private IEnumerable animacionPaneTipoItemsSource = null;
        private int animacionPaneTipoSelectedIndex = -1;
        private object animacionPaneTipoSelectedItem = -1;

        private IEnumerable animacionPaneTiempoItemsSource = null;
        private int animacionPaneTiempoSelectedIndex = -1;
        private object animacionPaneTiempoSelectedItem = -1;

        private IEnumerable animacionPaneSecundarioTipoItemsSource = null;
        private int animacionPaneSecundarioTipoSelectedIndex = -1;
        private object animacionPaneSecundarioTipoSelectedItem = -1;

        private IEnumerable animacionPaneSecundarioTiempoItemsSource = null;
        private int animacionPaneSecundarioTiempoSelectedIndex = -1;
        private object animacionPaneSecundarioTiempoSelectedItem = -1;

        private IEnumerable animacionListaEdicionTipoItemsSource = null;
        private int animacionListaEdicionTipoSelectedIndex = -1;
        private object animacionListaEdicionTipoSelectedItem = -1;

        private IEnumerable animacionListaEdicionTiempoItemsSource = null;
        private int animacionListaEdicionTiempoSelectedIndex = -1;
        private object animacionListaEdicionTiempoSelectedItem = -1;

        private IEnumerable animacionEdicionTabsTipoItemsSource = null;
        private int animacionEdicionTabsTipoSelectedIndex = -1;
        private object animacionEdicionTabsTipoSelectedItem = -1;

        private IEnumerable animacionEdicionTabsTiempoItemsSource = null;
        private int animacionEdicionTabsTiempoSelectedIndex = -1;
        private object animacionEdicionTabsTiempoSelectedItem = -1;

        private string _header;
        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Gets / sets le ItemsSource para el ConfComboControl de Menus
        /// </summary>
        public IEnumerable MenusItemsSource
        {
            get { return menusItemsSource; }
            // Setters here store the value and notify with no equality check, so assigning the
            // same value again still raises PropertyChanged.
            set
            {
                menusItemsSource = value;
                OnPropertyChanged("MenusItemsSource");
            }
        }

        /// <summary>
        /// Gets / sets el SelectedIndex para el ConfComboControl de Menus
        /// </summary>
        public int MenusSelectedIndex
        {
            get { return menusSelectedIndex; }
            set
            {
                menusSelectedIndex = value;
                OnPropertyChanged("MenusSelectedIndex");
            }
        }

        /// <summary>
        /// Gets / sets el SelectedItem para el ConfComboControl de Menus
        /// </summary>
        public object MenusSelectedItem
        {
            get { return menusSelectedItem; }
            set
            {
                menusSelectedItem = value;
                OnPropertyChanged("MenusSelectedItem");
            }
        }

        /// <summary>
        /// Gets / sets el ItemsSource para el ConfComboControl de Estilos
        /// </summary>
        public IEnumerable EstilosItemsSource
        {
            get { return estilosItemsSource; }
            set
            {
                estilosItemsSource = value;
                OnPropertyChanged("EstilosItemsSource");
            }
        }

        /// <summary>
        /// Gets / sets el SelectedIndex del ConfComboControl de Estilos
        /// </summary>
        public int EstilosSelectedIndex
        {
            get { return estilosSelectedIndex; }
            set
            {
                estilosSelectedIndex = value;
                OnPropertyChanged("EstilosSelectedIndex");
            }
        }

        /// <summary>
        ///  Gets / sets el SelectedItem del ConfComboControl de Estilos
        /// </summary>
        public object EstilosSelectedItem
        {
            get { return estilosSelectedItem; }
            set
            {
                estilosSelectedItem = value;
                OnPropertyChanged("EstilosSelectedItem");
            }
        }

        /// <summary>
        /// Gets / sets el ItemsSource del ConfComboControl de Paletas
        /// </summary>
        public IEnumerable PaletasItemsSource
        {
            get { return paletasItemsSource; }
            set
            {
                paletasItemsSource = value;
                OnPropertyChanged("PaletasItemsSource");
            }
        }

        /// <summary>
        /// Gets / sets el SelectedIndex del ConfComboControl de Paletas
        /// </summary>
        public int PaletasSelectedIndex
        {
            get { return paletasSelectedIndex; }
            set
            {
                paletasSelectedIndex = value;
                OnPropertyChanged("PaletasSelectedIndex");
            }
        }

        /// <summary>
        /// Gets / sets el SelectedItem del ConfComboControl de Paletas
        /// </summary>
        public object PaletasSelectedItem
        {
            get { return paletasSelectedItem; }
            set
            {
                paletasSelectedItem = value;
                OnPropertyChanged("PaletasSelectedItem");
            }
        }

        /// <summary>
        /// Gets / sets el ItemsSource para el ConfComboControl
        /// </summary>
        public IEnumerable AnimacionPanelSecundarioTipoItemsSource
        {
            get { return animacionPaneSecundarioTipoItemsSource; }
            set
            {
                animacionPaneSecundarioTipoItemsSource = value;
                OnPropertyChanged("AnimacionPanelSecundarioTipoItemsSource");
            }
        }

        /// <summary>
        /// Gets / sets el SelectedIndex para el ConfComboControl
        /// </summary>
        public int AnimacionPanelSecundarioTipoSelectedIndex
        {
            get { return animacionPaneSecundarioTipoSelectedIndex; }
            set
            {
                animacionPaneSecundarioTipoSelectedIndex = value;
                OnPropertyChanged("AnimacionPanelSecundarioTipoSelectedIndex");
            }
        }

        /// <summary>
        /// Gets / sets el SelectedItem para el ConfComboControl
        /// </summary>
        public object AnimacionPanelSecundarioTipoSelectedItem
        {
            get { return animacionPaneSecundarioTipoSelectedItem; }
            set
            {
                animacionPaneSecundarioTipoSelectedItem = value;
                OnPropertyChanged("AnimacionPanelSecundarioTipoSelectedItem");
            }
        }

        public IEnumerable AnimacionPanelSecundarioTiempoItemsSource
        {
            get { return animacionPaneSecundarioTiempoItemsSource; }
            set
            {
                animacionPaneSecundarioTiempoItemsSource = value;
                // The notification strings follow the property spelling with "Panel", not the
                // field spelling with "Pane". A binding only refreshes when the string matches the
                // property name exactly.
                OnPropertyChanged("AnimacionPanelSecundarioTiempoItemsSource");
            }
        }

        public int AnimacionPanelSecundarioTiempoSelectedIndex
        {
            get { return animacionPaneSecundarioTiempoSelectedIndex; }
            set
            {
                animacionPaneSecundarioTiempoSelectedIndex = value;
                OnPropertyChanged("AnimacionPanelSecundarioTiempoSelectedIndex");
            }
        }

        public object AnimacionPanelSecundarioTiempoSelectedItem
        {
            get { return animacionPaneSecundarioTiempoSelectedItem; }
            set
            {
                animacionPaneSecundarioTiempoSelectedItem = value;
                OnPropertyChanged("AnimacionPanelSecundarioTiempoSelectedItem");
            }
        }

        public IEnumerable AnimacionListaEdicionTipoItemsSource
        {
            get { return animacionListaEdicionTipoItemsSource; }
            set
            {
                animacionListaEdicionTipoItemsSource = value;
                OnPropertyChanged("AnimacionListaEdicionTipoItemsSource");
            }
        }

        public int AnimacionListaEdicionTipoSelectedIndex
        {
            get { return animacionListaEdicionTipoSelectedIndex; }
            set
            {
                animacionListaEdicionTipoSelectedIndex = value;
                OnPropertyChanged("AnimacionListaEdicionTipoSelectedIndex");
            }
        }

        public object AnimacionListaEdicionTipoSelectedItem
        {
            get { return animacionListaEdicionTipoSelectedItem; }
            set
            {
                animacionListaEdicionTipoSelectedItem = value;
                OnPropertyChanged("AnimacionListaEdicionTipoSelectedItem");
            }
        }

        public IEnumerable AnimacionListaEdicionTiempoItemsSource
        {
            get { return animacionListaEdicionTiempoItemsSource; }
            set
            {
                animacionListaEdicionTiempoItemsSource = value;
                OnPropertyChanged("AnimacionListaEdicionTiempoItemsSource");
            }
        }

        public int AnimacionListaEdicionTiempoSelectedIndex
        {
            get { return animacionListaEdicionTiempoSelectedIndex; }
            set
            {
                animacionListaEdicionTiempoSelectedIndex = value;
                OnPropertyChanged("AnimacionListaEdicionTiempoSelectedIndex");
            }
        }

        public object AnimacionListaEdicionTiempoSelectedItem
        {
            get { return animacionListaEdicionTiempoSelectedItem; }
            set
            {
                animacionListaEdicionTiempoSelectedItem = value;
                OnPropertyChanged("AnimacionListaEdicionTiempoSelectedItem");
            }
        }


        public IEnumerable AnimacionEdicionTabsTipoItemsSource
        {
            get { return animacionEdicionTabsTipoItemsSource; }
            set
            {
                animacionEdicionTabsTipoItemsSource = value;
                OnPropertyChanged("AnimacionEdicionTabsTipoItemsSource");
            }
        }

        public int AnimacionEdicionTabsTipoSelectedIndex
        {
            get { return animacionEdicionTabsTipoSelectedIndex; }
            set
            {
                animacionEdicionTabsTipoSelectedIndex = value;
                OnPropertyChanged("AnimacionEdicionTabsTipoSelectedIndex");
            }
        }

        public object AnimacionEdicionTabsTipoSelectedItem
        {
            get { return animacionEdicionTabsTipoSelectedItem; }
            set
            {
                animacionEdicionTabsTipoSelectedItem = value;
                OnPropertyChanged("AnimacionEdicionTabsTipoSelectedItem");
            }
        }

        public IEnumerable AnimacionEdicionTabsTiempoItemsSource
        {
            get { return animacionEdicionTabsTiempoItemsSource; }
            set
            {
                animacionEdicionTabsTiempoItemsSource = value;
                OnPropertyChanged("AnimacionEdicionTabsTiempoItemsSource");
            }
        }

        public int AnimacionEdicionTabsTiempoSelectedIndex
        {
            get { return animacionEdicionTabsTiempoSelectedIndex; }
            set
            {
                animacionEdicionTabsTiempoSelectedIndex = value;
                OnPropertyChanged("AnimacionEdicionTabsTiempoSelectedIndex");
            }
        }

        public object AnimacionEdicionTabsTiempoSelectedItem
        {
            get { return animacionEdicionTabsTiempoSelectedItem; }
            set
            {
                animacionEdicionTabsTiempoSelectedItem = value;
                OnPropertyChanged("AnimacionEdicionTabsTiempoSelectedItem");
            }
        }

        bool usaAnimaciones = false;
        public bool UsaAnimaciones
        {
            get { return usaAnimaciones; }
            // The value is also written to ScreenManager.Instance.AnimacionesHabilitadas before
            // notifying, so this toggle changes the application-wide setting, not just this
            // screen.
            set
            {
                usaAnimaciones = value;
                ScreenManager.Instance.AnimacionesHabilitadas = value;
                OnPropertyChanged("UsaAnimaciones");
            }
        }

        bool usaAnimacionesVisible = false;
        /// <summary>
        /// cargarAnimaciones sets this to false once the animation combos are filled.
        /// </summary>
        public bool UsaAnimacionesVisible
        {
            get
            {
                return usaAnimacionesVisible;
            }
            set
            {
                usaAnimacionesVisible = value;
                OnPropertyChanged("UsaAnimacionesVisible");
            }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public ConfiguracionUIViewModel()
        {
            // Only sets defaults and the translated header. No lists are filled until load is
            // called.
            try
            {
                locked = false;
                menusSelectedIndex = -1;
                menusSelectedItem = -1;
                estilosSelectedIndex = -1;
                estilosSelectedItem = -1;
                paletasSelectedIndex = -1;
                paletasSelectedItem = -1;
                animacionPaneTipoSelectedIndex = -1;
                animacionPaneTipoSelectedItem = -1;
                animacionPaneSecundarioTipoSelectedIndex = -1;
                animacionPaneSecundarioTipoSelectedItem = -1;
                animacionListaEdicionTipoSelectedIndex = -1;
                animacionListaEdicionTipoSelectedItem = -1;
                animacionListaEdicionTiempoSelectedIndex = -1;
                animacionListaEdicionTiempoSelectedItem = -1;
                animacionEdicionTabsTipoSelectedIndex = -1;
                animacionEdicionTabsTipoSelectedItem = -1;
                animacionEdicionTabsTiempoSelectedIndex = -1;
                animacionEdicionTabsTiempoSelectedItem = -1;
                animacionPaneTiempoSelectedIndex = -1;
                animacionPaneTiempoSelectedItem = -1;
                animacionPaneSecundarioTiempoSelectedIndex = -1;
                animacionPaneSecundarioTiempoSelectedItem = -1;
                Header = Translator.Translate("Configuración Visual");

                // Starts with no pending changes. Any applied handler call sets the flag again.
                haycambios = false;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Fills every combo from the current user's saved settings, applying each choice to
        /// ScreenManager as it goes.
        /// </summary>
        public void load()
        {
            try
            {
                // The flag makes load run only once per instance, because it stays true afterwards
                // and grabar only clears it briefly.
                if (!locked)
                {
                    // Styles come first. EstiloCambio sets AppEstiloActivo, may reset the
                    // animation indices to 0 and sets UsaAnimaciones. cargarAnimaciones then
                    // overwrites those indices and reads the flag back from ScreenManager.
                    CargaEstilos();
                    cargarAnimaciones();
                    cargarTipoMenu();
                    // Locking happens only after loading, so that the handler calls made during
                    // loading actually reach ScreenManager.
                    locked = true;
                }
            }
            catch (Exception exc) { throw exc; }
        }


        #region Auxiliares

        
        /// <summary>  
        /// Carga los estilos de la aplicación en el ConfComboControl    
        /// </summary>
        private void CargaEstilos()
        {
            // Requires UserInfo.Estilos to hold at least one style, because index 0 is the
            // default. A null Estilo on the current user makes ToUpper throw.
            RecursoEstiloBCtl estiloseleccionado = new RecursoEstiloBCtl();
            EstilosItemsSource = UserInfo.Estilos;
            estiloseleccionado = UserInfo.Estilos[0];
            // Tags are compared case-insensitively through ToUpper. The first match wins, and with
            // no match the first style stays selected.
            foreach (RecursoEstiloBCtl estilo in UserInfo.Estilos)
                if (estilo.Tag.ToUpper() == UserInfo.CurrentUser.Estilo.ToUpper())
                {
                    estiloseleccionado = estilo;
                    break;
                }
            // The combo selection is set before EstiloCambio runs, so the style combo shows the
            // choice while the palette list is being rebuilt.
            EstilosSelectedItem = estiloseleccionado;
            EstiloCambio(estiloseleccionado);
        }

        /// <summary>    
        /// Cambia el estilo de las paletas, cuando cambia la selección del estilo en el combo
        /// </summary>
        public void EstiloCambio(RecursoEstiloBCtl estiloseleccionado)
        {
            try
            {
                // AppEstiloActivo must be set before PaletaCambio runs, because its random branch
                // picks from AppEstiloActivo.Paletas.
                ScreenManager.Instance.AppEstiloActivo = estiloseleccionado;
                RecursoEstiloBCtl paletaseleccionada = new RecursoEstiloBCtl();

                foreach (RecursoEstiloBCtl rec in estiloseleccionado.Paletas)
                {
                    // Each palette's Name is overwritten with its translation in place, on the
                    // style's own palette objects, every time this style is applied.
                    rec.Name = Translator.Translate(rec.Name);
                }

                PaletasItemsSource = estiloseleccionado.Paletas;
                // The first palette is the fallback when nothing below matches.
                paletaseleccionada = estiloseleccionado.Paletas[0];
                // A saved "Random" palette is honoured only for styles whose Tag is none of the
                // three basic tags. The last palette is then taken as the random entry and
                // flagged. For a basic style, "Random" goes to the loop below and, without a
                // matching tag, the first palette stays.
                if (UserInfo.CurrentUser.Paleta == "Random" && estiloseleccionado.Tag != "Basico" && estiloseleccionado.Tag != "Estilo00" && estiloseleccionado.Tag != "Básico")
                {
                    paletaseleccionada = estiloseleccionado.Paletas[estiloseleccionado.Paletas.Count - 1];
                    paletaseleccionada.IsRandom = true;
                }
                else
                {
                    // Palette tags are matched case-insensitively against the user's saved Paleta,
                    // stopping at the first match.
                    foreach (RecursoEstiloBCtl paleta in estiloseleccionado.Paletas)
                        if (paleta.Tag.ToUpper() == UserInfo.CurrentUser.Paleta.ToUpper())
                        {
                            paletaseleccionada = paleta;
                            break;
                        }
                }
                // This test uses the style's Name, whereas the random test above uses its Tag.
                // Basic styles reset all six animation combos to their first entry and turn
                // animations off. Any other style turns them on.
                if (estiloseleccionado.Name == "Basico" || estiloseleccionado.Name == "Estilo00" || estiloseleccionado.Name == "Básico")
                {
                    AnimacionPanelSecundarioTipoSelectedIndex = 0;
                    AnimacionPanelSecundarioTiempoSelectedIndex = 0;
                    AnimacionListaEdicionTipoSelectedIndex = 0;
                    AnimacionListaEdicionTiempoSelectedIndex = 0;
                    AnimacionEdicionTabsTipoSelectedIndex = 0;
                    AnimacionEdicionTabsTiempoSelectedIndex = 0;
                    UsaAnimaciones = false;
                }
                else
                    UsaAnimaciones = true;

                // The palette is selected and applied only after the animation flag is settled,
                // and the change is marked as pending.
                PaletasSelectedItem = paletaseleccionada;
                PaletaCambio(paletaseleccionada);
                haycambios = true;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>    
        /// Cambia las paletas de los elementos graficos, cuando cambia la selección de la paleta en el combo
        /// </summary>

        public void PaletaCambio(RecursoEstiloBCtl selected)
        {
            try
            {
                // For the random entry, a concrete palette is chosen from AppEstiloActivo.Paletas
                // as Millisecond % (Count - 1), which never picks the last entry. For example, 5
                // palettes at 437 ms give 437 % 4 = 1, the second palette. With a single palette
                // the divisor is 0 and the modulo throws.
                if (selected.IsRandom)
                {
                    int cual = (System.DateTime.Now.Millisecond) % (ScreenManager.Instance.AppEstiloActivo.Paletas.Count - 1);
                    selected = ScreenManager.Instance.AppEstiloActivo.Paletas[cual];
                }
                // The resolved concrete palette becomes active here. grabar later stores the raw
                // combo selection instead, so that a random entry keeps its IsRandom flag for
                // saving.
                ScreenManager.Instance.AppPaletaActiva = selected;
                haycambios = true;

                // When locked, only the active palette is replaced. paletasSelectionChanged runs
                // only while unlocked, which is during load.
                if (locked)
                    return;

                ScreenManager.Instance.paletasSelectionChanged();
            }
            catch (Exception exc) { throw exc; }
        }


        /// <summary>    
        /// Carga las opciones de menú
        /// </summary>    
        private void cargarTipoMenu()
        {
            // A saved "Random" produces a fresh placeholder flagged IsRandom. Otherwise the saved
            // Tag is looked up, and loadIndexGuardado returns 0, the first menu, when it is not
            // found.
            int cual = 0;
            TiposDeMenu tmselected = new TiposDeMenu();
            List<TiposDeMenu> tmenus = TiposDeMenu.Load();
            MenusItemsSource = tmenus;
            if (UserInfo.CurrentUser.TipoMenu == "Random")
                tmselected.IsRandom = true;
            else
            {
                cual = loadIndexGuardado(MenusItemsSource, UserInfo.CurrentUser.TipoMenu);
                tmselected = tmenus[cual];
            }
            // Applied while still unlocked, so menuChanged resolves a random placeholder to a
            // concrete menu and notifies ScreenManager.
            menuChanged(tmselected);
            if (tmselected.IsRandom)
            {
                // A random choice is shown as the last list entry.
                MenusSelectedIndex = tmenus.Count - 1;
                tmselected = tmenus[MenusSelectedIndex];
            }
            else
            {
                // The index comes from the item's Index property but the item comes from list
                // position cual. Both point to the same menu only when each menu's Index equals
                // its position in the list.
                MenusSelectedIndex = tmselected.Index;
                tmselected = tmenus[cual];
            }
            MenusSelectedItem = tmselected;
        }


        /// <summary>    
        /// Carga las opciones de Animaciones
        /// </summary>    
        private void cargarAnimaciones()
        {
            // Both edition sections share the same ttransitions and ttransitiontimes lists, so the
            // same item objects appear in several combos.
            try
            {
                int cual = 0;
                TileEffects seltileeffect = new TileEffects();
                TransitionEffects seltransition = new TransitionEffects();
                TransitionTimes seltransitiontime = new TransitionTimes();
                List<TransitionEffects> ttransitions = TransitionEffects.Load(0, 0);
                List<TileEffects> ttileeffect = TileEffects.Load(1, 0);
                List<TransitionTimes> ttransitiontimes = TransitionTimes.Load();
                #region Panel Secundario
                AnimacionPanelSecundarioTipoItemsSource = ttileeffect;
                // For the secondary panel, "Random" is compared case-insensitively. The two
                // edition types below compare against "Random" exactly.
                if (UserInfo.CurrentUser.AnimacionSubPanel.ToLower() == "Random".ToLower())
                    seltileeffect.IsRandom = true;
                else
                {
                    cual = loadIndexGuardado(AnimacionPanelSecundarioTipoItemsSource, UserInfo.CurrentUser.AnimacionSubPanel);
                    seltileeffect = ttileeffect[cual];
                }
                // The handler runs before the combo is set. For a random placeholder it
                // substitutes a random tile effect and flags it.
                animacionPaneSecundarioChanged(seltileeffect);
                if (seltileeffect.IsRandom)
                {
                    // A random effect is shown as the last entry. Otherwise the entry at the
                    // effect's Index is shown.
                    AnimacionPanelSecundarioTipoSelectedIndex = ttileeffect.Count - 1;
                    seltileeffect = ttileeffect[AnimacionPanelSecundarioTipoSelectedIndex];
                }
                else
                {
                    AnimacionPanelSecundarioTipoSelectedIndex = seltileeffect.Index;
                    seltileeffect = ttileeffect[AnimacionPanelSecundarioTipoSelectedIndex];
                }
                AnimacionPanelSecundarioTipoSelectedItem = seltileeffect;
                AnimacionPanelSecundarioTiempoItemsSource = ttransitiontimes;
                // A saved time of -1 means random. Any other value is turned into text by
                // Convert.ToString under the current culture, and loadIndexGuardado normalises
                // decimal commas before matching.
                if (UserInfo.CurrentUser.AnimacionSubPanelTiempo == -1)
                    seltransitiontime.IsRandom = true;
                else
                {
                    cual = loadIndexGuardado(AnimacionPanelSecundarioTiempoItemsSource, Convert.ToString(UserInfo.CurrentUser.AnimacionSubPanelTiempo));
                    seltransitiontime = ttransitiontimes[cual];

                }
                animacionPaneSecundarioTiempoChanged(seltransitiontime);
                if (seltransitiontime.IsRandom)
                {
                    // A random time is shown as the last entry, the same convention as the effect
                    // combo.
                    AnimacionPanelSecundarioTiempoSelectedIndex = ttransitiontimes.Count - 1;
                    seltransitiontime = ttransitiontimes[AnimacionPanelSecundarioTiempoSelectedIndex];
                }
                else
                {
                    AnimacionPanelSecundarioTiempoSelectedIndex = seltransitiontime.Index;
                    seltransitiontime = ttransitiontimes[AnimacionPanelSecundarioTiempoSelectedIndex];
                }
                AnimacionPanelSecundarioTiempoSelectedItem = seltransitiontime;
                #endregion
                #region LISTA EDICION
                AnimacionListaEdicionTipoItemsSource = ttransitions;
                // Here a random type takes the index returned by
                // TransitionEffects.getRamdomItemIndex() instead of the last entry, so the handler
                // receives a concrete effect.
                AnimacionListaEdicionTipoSelectedIndex = UserInfo.CurrentUser.AnimacionListaEdicionTipo == "Random" ? TransitionEffects.getRamdomItemIndex() : loadIndexGuardado(AnimacionListaEdicionTipoItemsSource, UserInfo.CurrentUser.AnimacionListaEdicionTipo);
                seltransition = ttransitions[AnimacionListaEdicionTipoSelectedIndex];
                AnimacionListaEdicionTipoSelectedItem = seltransition;
                animacionListaEdicionTipoChanged(seltransition);
                // After applying the effect, the chosen list item itself is flagged and renamed
                // "Random", so the combo shows "Random" and grabar saves "Random". That item also
                // belongs to ttransitions, which feeds the tabs combo.
                seltransition.IsRandom = UserInfo.CurrentUser.AnimacionListaEdicionTipo == "Random";
                seltransition.Name = seltransition.IsRandom ? "Random" : seltransition.Name;
                AnimacionListaEdicionTiempoItemsSource = ttransitiontimes;
                // -1 selects the last time entry. Unlike the panel section, the combo is set
                // before the handler, which receives that same item.
                AnimacionListaEdicionTiempoSelectedIndex = UserInfo.CurrentUser.AnimacionListaEdicionTiempo == -1 ? ttransitiontimes.Count - 1 : loadIndexGuardado(AnimacionListaEdicionTiempoItemsSource, Convert.ToString(UserInfo.CurrentUser.AnimacionListaEdicionTiempo));
                AnimacionListaEdicionTiempoSelectedItem = ttransitiontimes[AnimacionListaEdicionTiempoSelectedIndex];
                animacionListaEdicionTiempoChanged(AnimacionListaEdicionTiempoSelectedItem as TransitionTimes);
                #endregion
                #region EDICION TABS
                AnimacionEdicionTabsTipoItemsSource = ttransitions;
                // Same scheme as the list edition section, using the tabs' saved values.
                AnimacionEdicionTabsTipoSelectedIndex = UserInfo.CurrentUser.AnimacionEdicionTabsTipo == "Random" ? TransitionEffects.getRamdomItemIndex() : loadIndexGuardado(AnimacionEdicionTabsTipoItemsSource, UserInfo.CurrentUser.AnimacionEdicionTabsTipo);
                seltransition = ttransitions[AnimacionEdicionTabsTipoSelectedIndex];
                AnimacionEdicionTabsTipoSelectedItem = seltransition;
                animacionEdicionTabsTipoChanged(seltransition);
                seltransition.IsRandom = UserInfo.CurrentUser.AnimacionEdicionTabsTipo == "Random";
                seltransition.Name = seltransition.IsRandom ? "Random" : seltransition.Name;
                AnimacionEdicionTabsTiempoItemsSource = ttransitiontimes;
                AnimacionEdicionTabsTiempoSelectedIndex = UserInfo.CurrentUser.AnimacionEdicionTabsTiempo == -1 ? ttransitiontimes.Count - 1 : loadIndexGuardado(AnimacionEdicionTabsTiempoItemsSource, Convert.ToString(UserInfo.CurrentUser.AnimacionEdicionTabsTiempo));
                AnimacionEdicionTabsTiempoSelectedItem = ttransitiontimes[AnimacionEdicionTabsTiempoSelectedIndex];
                animacionEdicionTabsTiempoChanged(AnimacionEdicionTabsTiempoSelectedItem as TransitionTimes);

                #endregion
                // Reads back the global flag that EstiloCambio wrote through UsaAnimaciones, then
                // hides the toggle.
                UsaAnimaciones = ScreenManager.Instance.AnimacionesHabilitadas;
                UsaAnimacionesVisible = false;
            }
            catch (Exception exc)
            {
                // Errors are reported asynchronously to the service operation
                // NotificarErroresInternos, with no callback, and then swallowed. load continues
                // with cargarTipoMenu and locks, and combos not reached keep their earlier state.
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("NotificarErroresInternos", null, null, "Error cargando animaciones", "ConfiguracionUIViewModel.cs --> cargarAnimaciones() - Excepción:  " + exc.Message);
            }
        }


        /// <summary>    
        /// Retorna el indice del item guardado, cuando se carga la info de los combos
        /// </summary>
        private int loadIndexGuardado(IEnumerable items, string token)
        {
            // Returns the position of the first item whose tag matches token. When nothing matches
            // the result is reset to 0, so an unknown saved value selects the first entry, exactly
            // like a real match at position 0.
            int res = 0;
            object obj;
            string sleido = string.Empty;
            bool encontro = false;
            IEnumerator a = items.GetEnumerator();
            while (a.MoveNext())
            {
                obj = a.Current;
                #region time
                // Time items compare numerically as text: the first space-separated word of the
                // Tag, commas turned into dots, and one-character values padded with ".0". A token
                // "1" becomes "1.0" and matches a Tag starting with "1". A first word "0,5"
                // becomes "0.5" and matches token "0.5".
                if (obj is TransitionTimes)
                {
                    var currentobj = obj as TransitionTimes;
                    sleido = currentobj.Tag;
                    // A random time item skips the numeric comparison, and its whole Tag is
                    // compared in the general check below.
                    if (!currentobj.IsRandom)
                    {
                        sleido = sleido.Split(' ')[0];
                        string s1 = sleido.Replace(',', '.');
                        string s2 = token.Replace(',', '.');
                        if (s1.Length == 1)
                            s1 += ".0";
                        if (s2.Length == 1)
                            s2 += ".0";
                        if (s1 == s2)
                        {
                            encontro = true;
                            break;
                        }
                    }
                }
                #endregion
                #region Resto
                else
                {
                    if (obj is ItemBase)
                    {
                        var currentobj = obj as ItemBase;
                        // A null Tag is treated as an empty string, so it only matches an empty or
                        // blank token.
                        sleido = currentobj.Tag == null ? string.Empty : currentobj.Tag;
                    }
                }
                #endregion
                // The general check ignores case and surrounding spaces. The counter only advances
                // on a mismatch, so at a match it equals the item's position.
                if (sleido.ToLower().Trim() != token.ToLower().Trim())
                    res++;
                else
                {
                    encontro = true;
                    break;
                }
            }
            // Without this reset, a failed search would return the item count, which is past the
            // end of the list.
            if (!encontro)
                res = 0;
            return res;
        }


        /// <summary>    
        /// Da el tiempo de la animación en el formato necesario para poderlo grabar
        /// </summary>


        private decimal getTime(TimeSpan time)
        {
            // Builds the text "Seconds.Milliseconds" and parses it with the invariant culture, so
            // the dot is always the decimal separator. For example, 1 s 500 ms gives "1.500",
            // which becomes 1.500. Only the Seconds component is used, so minutes and hours are
            // not included.
            return decimal.Parse(time.Seconds.ToString() + "." + time.Milliseconds.ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        }
        #endregion


        /// <summary>    
        /// Guarda en la base de datos la configuración visual del usuario
        /// </summary>
        public void grabar()
        {
            // Requires load to have run. Before that, the selected items are boxed -1, the casts
            // give null, and the method throws after clearing IsBusy.
            try
            {
				haycambios = true;
                // IsBusy stays true until the service callback arrives or an exception is thrown
                // below.
                IsBusy = true;
                TiposDeMenu selectedMenu = MenusSelectedItem as TiposDeMenu;
                RecursoEstiloBCtl selectedEstilo = EstilosSelectedItem as RecursoEstiloBCtl;
                RecursoEstiloBCtl selectedPaleta = PaletasSelectedItem as RecursoEstiloBCtl;
                
                // Unlocking lets menuChanged apply. MenuActivo is first set to the raw selection,
                // and for a random one menuChanged replaces it with a random concrete menu flagged
                // IsRandom and notifies ScreenManager.
                locked = false;
                ScreenManager.Instance.MenuActivo = selectedMenu;
                menuChanged(selectedMenu);
                // The raw palette and style selections are stored. A random palette entry keeps
                // IsRandom, so "Random" is saved for it.
                ScreenManager.Instance.AppPaletaActiva = selectedPaleta;
                ScreenManager.Instance.AppEstiloActivo = selectedEstilo;
                // Relocking keeps later handler calls from the view ignored, as they are after
                // load.
                locked = true;

                haycambios = false;
                // Animation selections are copied straight from the combos, bypassing the
                // handlers, so a random entry is stored as-is and its flag decides what is saved.
                ScreenManager.Instance.AnimacionPaneSecundario = AnimacionPanelSecundarioTipoSelectedItem as TileEffects;
                ScreenManager.Instance.AnimacionPaneSecundarioTiempo = AnimacionPanelSecundarioTiempoSelectedItem as TransitionTimes;

                ScreenManager.Instance.AnimacionListaEdicionTipo = AnimacionListaEdicionTipoSelectedItem as TransitionEffects;
                ScreenManager.Instance.AnimacionEdicionTabsTipo = AnimacionEdicionTabsTipoSelectedItem as TransitionEffects;
                ScreenManager.Instance.AnimacionListaEdicionTiempo = AnimacionListaEdicionTiempoSelectedItem as TransitionTimes;
                ScreenManager.Instance.AnimacionEdicionTabsTiempo = AnimacionEdicionTabsTiempoSelectedItem as TransitionTimes;


                // Each user field gets "Random" or the Tag, and each time gets -1 or the getTime
                // seconds value. A null selection fails here with a NullReferenceException, which
                // the catch handles by clearing IsBusy and rethrowing.
                UserInfo.CurrentUser.TipoMenu = ScreenManager.Instance.MenuActivo.IsRandom ? "Random" : ScreenManager.Instance.MenuActivo.Tag;
                UserInfo.CurrentUser.Paleta = ScreenManager.Instance.AppPaletaActiva.IsRandom ? "Random" : ScreenManager.Instance.AppPaletaActiva.Tag;
                UserInfo.CurrentUser.Estilo = ScreenManager.Instance.AppEstiloActivo.IsRandom ? "Random" : ScreenManager.Instance.AppEstiloActivo.Tag;
                UserInfo.CurrentUser.AnimacionSubPanel = ScreenManager.Instance.AnimacionPaneSecundario.IsRandom ? "Random" : ScreenManager.Instance.AnimacionPaneSecundario.Tag;
                UserInfo.CurrentUser.AnimacionSubPanelTiempo = ScreenManager.Instance.AnimacionPaneSecundarioTiempo.IsRandom ? -1 : getTime(ScreenManager.Instance.AnimacionPaneSecundarioTiempo.Duration);
                UserInfo.CurrentUser.AnimacionListaEdicionTipo = ScreenManager.Instance.AnimacionListaEdicionTipo.IsRandom ? "Random" : ScreenManager.Instance.AnimacionListaEdicionTipo.Tag;
                UserInfo.CurrentUser.AnimacionEdicionTabsTipo = ScreenManager.Instance.AnimacionEdicionTabsTipo.IsRandom ? "Random" : ScreenManager.Instance.AnimacionEdicionTabsTipo.Tag;
                UserInfo.CurrentUser.AnimacionListaEdicionTiempo = ScreenManager.Instance.AnimacionListaEdicionTiempo.IsRandom ? -1 : getTime(ScreenManager.Instance.AnimacionListaEdicionTiempo.Duration); 
                UserInfo.CurrentUser.AnimacionEdicionTabsTiempo = ScreenManager.Instance.AnimacionEdicionTabsTiempo.IsRandom ? -1 : getTime(ScreenManager.Instance.AnimacionEdicionTabsTiempo.Duration);

                // The update is asynchronous. grabar returns before the service answers, and
                // updateUsuarioCallback clears IsBusy.
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("UpdateUsuarioBCtl", updateUsuarioCallback, null, UserInfo.CurrentUser);
            }
            catch (Exception exc) { IsBusy = false; throw exc; }
        }


        /// <summary>    
        /// Respuesta a la actualización del usuario
        /// </summary>
        private void updateUsuarioCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work is marshalled onto the UI thread through UiThread.BeginInvoke, so the bound
            // IsBusy changes there. An Exception returned by the service is handed to LoadResult
            // typed as FaultException.
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (clientEventArgs.ReturnValue is Exception)
                {
                    clientEventArgs.LoadResult<System.ServiceModel.FaultException>();
                }
            });
        }


        /// <summary>    
        /// Cambia un tipo de animacion de panel
        /// </summary>

        public void animacionPaneSecundarioChanged(TileEffects selected)
        {
            try
            {
                // While locked, which is from the end of load on, the call is ignored. Only calls
                // made during load, or menuChanged inside grabar, reach ScreenManager.
                if (locked)
                    return;
                // A random placeholder is replaced by a random tile effect, which is then flagged
                // IsRandom so that grabar would save "Random" for it.
                if (selected.IsRandom)
                {
                    selected = TileEffects.getRamdomItem() as TileEffects;
                    selected.IsRandom = true;
                }
                ScreenManager.Instance.AnimacionPaneSecundario = selected;
                haycambios = true;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>    
        /// Cambia un tipo de animacion de panel
        /// </summary>

        public void animacionPaneSecundarioTiempoChanged(TransitionTimes selected)
        {
            try
            {
                // Same lock rule. A random placeholder becomes a random transition time flagged
                // IsRandom.
                if (locked)
                    return;
                if (selected.IsRandom)
                {
                    selected = TransitionTimes.getRamdomItem() as TransitionTimes;
                    selected.IsRandom = true;
                }
                ScreenManager.Instance.AnimacionPaneSecundarioTiempo = selected;
                haycambios = true;
            }
            catch (Exception exc) { throw exc; }
        }

        public void animacionEdicionTabsTipoChanged(TransitionEffects selected)
        {
            try
            {
                // Same lock rule. A random entry becomes a random transition effect flagged
                // IsRandom before it is applied to the tabs.
                if (locked)
                    return;
                if (selected.IsRandom)
                {
                    selected = TransitionEffects.getRamdomItem() as TransitionEffects;
                    selected.IsRandom = true;
                }
                ScreenManager.Instance.AnimacionEdicionTabsTipo = selected;
                haycambios = true;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>    
        /// Cambia un tipo de animacion de panel
        /// </summary>

        public void animacionEdicionTabsTiempoChanged(TransitionTimes selected)
        {
            try
            {
                // Same lock rule as the other handlers. A random time is resolved and flagged
                // before it is applied to the tabs.
                if (locked)
                    return;
                if (selected.IsRandom)
                {
                    selected = TransitionTimes.getRamdomItem() as TransitionTimes;
                    selected.IsRandom = true;
                }
                ScreenManager.Instance.AnimacionEdicionTabsTiempo = selected;
                haycambios = true;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>    
        /// Cambia un tipo de animacion de panel
        /// </summary>

        public void animacionListaEdicionTipoChanged(TransitionEffects selected)
        {
            try
            {
                // Same lock rule. A random effect is resolved and flagged before it is applied to
                // the list edition animation.
                if (locked)
                    return;
                if (selected.IsRandom)
                {
                    selected = TransitionEffects.getRamdomItem() as TransitionEffects;
                    selected.IsRandom = true;
                }
                ScreenManager.Instance.AnimacionListaEdicionTipo = selected;
                haycambios = true;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>    
        /// Cambia un tipo de animacion de panel
        /// </summary>

        public void animacionListaEdicionTiempoChanged(TransitionTimes selected)
        {
            try
            {
                // Same lock rule. Here the substituted random time's IsRandom flag is left as
                // getRamdomItem returns it.
                if (locked)
                    return;
                if (selected.IsRandom)
                {
                    selected = TransitionTimes.getRamdomItem() as TransitionTimes;
                }
                ScreenManager.Instance.AnimacionListaEdicionTiempo = selected;
                haycambios = true;
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>    
        /// Cambia de tipo de menu
        /// </summary>
        public void menuChanged(TiposDeMenu selected)
        {
            try
            {
                // Same lock rule. grabar clears the lock around its call, so the menu is also
                // applied when saving.
                if (locked)
                    return;
                if (selected.IsRandom)
                {
                    selected = TiposDeMenu.getRamdomItem() as TiposDeMenu;
                    selected.IsRandom = true;
                }
                ScreenManager.Instance.MenuActivo = selected;
                haycambios = true;
                // Unlike the animation handlers, a menu change also notifies ScreenManager through
                // menusSelectionChanged once the active menu is replaced.
                ScreenManager.Instance.menusSelectionChanged();
            }
            catch (Exception exc) { throw exc; }
        }
    }
}
