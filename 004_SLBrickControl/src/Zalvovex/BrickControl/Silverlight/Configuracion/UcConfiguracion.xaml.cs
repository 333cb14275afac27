/*
 * Settings panel for appearance: colour palette, menu type, style, use of animations, and the
 * effect and duration of several animations. Each combo box forwards its newly selected item, cast
 * to the expected type, to the matching ConfiguracionUIViewModel method, and guardar asks the view
 * model to store the settings. The view model comes from the control's resources and gets the
 * dispatcher in the constructor. Combo handlers are attached only on the first Loaded event, and
 * most handlers catch and rethrow, so errors still reach the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.Configuracion
{
	public partial class UcConfiguracion : UserControl
	{
		#region "--- Atributos ---"
		private bool _hayCambios;
		/// <summary>
		/// Set on the first Loaded event. It stops the subscriptions from being repeated and lets
		/// regionalizar act.
		/// </summary>
		private bool _loaded;
		private ConfiguracionUIViewModel _vm;
		#endregion

		public UcConfiguracion()
		{
			this.InitializeComponent();
			this._vm = (ConfiguracionUIViewModel)this.Resources["ViewModel"];

			this._vm.init(this.Dispatcher);
			// Combo handlers are wired in the Loaded handler rather than here, so selection
			// changes made while the markup is built are not sent to the view model.
			this.Loaded += UcConfiguracion_Loaded;
			this._hayCambios = false;
			this._loaded = false;
		}

		private void UcConfiguracion_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				// Loaded can fire again when the control is re-added to the visual tree. Without
				// this check every handler would be subscribed again, and each selection would
				// reach the view model more than once.
				if (this._loaded)
					return;

				this.cbo_colores.SelectionChanged += cbo_colores_SelectionChanged;
				this.cbo_menus.SelectionChanged += cbo_menus_SelectionChanged;
				this.cbo_estilos.SelectionChanged += cbo_estilos_SelectionChanged;
				this.cbo_sub_animations.SelectionChanged += cbo_animations_pane_secundario_SelectionChanged;
				this.cbo_anim_listaEdicion_tiempo.SelectionChanged += cbo_animacion_ListaEdicionTiempo_SelectionChanged;
				this.cbo_anim_edicionTabs_tiempo.SelectionChanged += cbo_animacion_EdicionTabTiempo_SelectionChanged;
				this.cbo_tiempo_anim_subPanel.SelectionChanged += cbo_animacion_pane_secundario_tiempo_SelectionChanged;
				this.cbo_anim_listaEdicion_tipo.SelectionChanged += cbo_animacion_ListaEdicionTipo_SelectionChanged;
				this.cbo_anim_edicionTabs_tipo.SelectionChanged += cbo_animacion_EdicionTabTipo_SelectionChanged;

				// Must be set before regionalizar, which does nothing while the flag is false.
				this._loaded = true;
				regionalizar();
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		#region "--- Métodos públicos ---"
		/// <summary>
		/// Loading the stored settings is left entirely to the view model.
		/// </summary>
		public void load()
		{
			try
			{
				this._vm.load();
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		public void init()
		{
		}

		#endregion

		#region "--- cbo_animacion_EdicionTabTipo_SelectionChanged  ---"
		private void cbo_animacion_EdicionTabTipo_SelectionChanged(object sender,	System.Windows.Controls.SelectionChangedEventArgs e)
		{
			try
			{
				// An empty AddedItems means the selection was only cleared, so nothing is
				// forwarded. An item of another type becomes null through the as cast and is still
				// passed on; the other combo handlers follow the same pattern.
				if (e.AddedItems.Count > 0)
				{
					var tipo = e.AddedItems[0] as TransitionEffects;
					this._vm.animacionEdicionTabsTipoChanged(tipo);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- cbo_animacion_EdicionTabTiempo_SelectionChanged ---"
		private void cbo_animacion_EdicionTabTiempo_SelectionChanged(object sender,	System.Windows.Controls.SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					var tiempo = e.AddedItems[0] as TransitionTimes;
					this._vm.animacionEdicionTabsTiempoChanged(tiempo);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- cbo_animacion_ListaEdicionTipo_SelectionChanged ---"
		private void cbo_animacion_ListaEdicionTipo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					var tipo = e.AddedItems[0] as TransitionEffects;
					this._vm.animacionListaEdicionTipoChanged(tipo);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- cbo_animacion_ListaEdicionTiempo_SelectionChanged ---"
		private void cbo_animacion_ListaEdicionTiempo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					var tiempo = e.AddedItems[0] as TransitionTimes;
					this._vm.animacionListaEdicionTiempoChanged(tiempo);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- cbo_estilos_SelectionChanged ---"
		void cbo_estilos_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					var style = e.AddedItems[0] as RecursoEstiloBCtl;
					this._vm.EstiloCambio(style);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- cbo_menus_SelectionChanged ---"
		void cbo_menus_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					TiposDeMenu tipo = e.AddedItems[0] as TiposDeMenu;

					this._vm.menuChanged(tipo);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- cbo_colores_SelectionChanged ---"
		void cbo_colores_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					var paleta = e.AddedItems[0] as RecursoEstiloBCtl;
					this._vm.PaletaCambio(paleta);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- cbo_animations_pane_secundario_SelectionChanged ---"
		void cbo_animations_pane_secundario_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
            if (e.AddedItems.Count > 0)
			{
				// The first added item, cast with as TileEffects, goes to the view model.
				var tipo = e.AddedItems[0] as TileEffects;
				this._vm.animacionPaneSecundarioChanged(tipo);
			}
		}
		#endregion

		#region "--- cbo_animacion_pane_secundario_tiempo_SelectionChanged ---"
		void cbo_animacion_pane_secundario_tiempo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			try
			{
				if (e.AddedItems.Count > 0)
				{
					var tiempo = e.AddedItems[0] as TransitionTimes;
					this._vm.animacionPaneSecundarioTiempoChanged(tiempo);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		public void setDefaultFondoModal()
		{
			// No usa nada de lo que hay en este método
		}

		#region "--- implementación de IDispose ---"
		public string ScreenId { get; set; }

		/// <summary>
		/// Reports disposal as successful and releases nothing.
		/// </summary>
		public bool Dispose()
		{
			return true;
		}

        public string getName()
        {
            return this.Name;
        }
		#endregion

		#region "--- regionalizar ---"
		/// <summary>
		/// Reapplies the shared styling to the whole content tree, but only once the control has
		/// loaded; earlier calls are ignored.
		/// </summary>
		public void regionalizar()
		{
			try
			{
				if (this._loaded)
				{
					Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- uso de animaciones ---"
		private void chk_usa_animaciones_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				// Checking and unchecking map straight onto the view model's UsaAnimaciones flag.
				this._vm.UsaAnimaciones = true;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		private void chk_usa_animaciones_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				this._vm.UsaAnimaciones = false;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- grabar ajustes de configuración de formatos ---"
		private void save_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.guardar();
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "--- grabar ajustes de configuración ---"
		/// <summary>
		/// Storing the settings is done by the view model's grabar; save_Click and outside callers
		/// both come through here.
		/// </summary>
		public void guardar()
		{
			try
			{
				this._vm.grabar();
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}
		#endregion
	}
}
