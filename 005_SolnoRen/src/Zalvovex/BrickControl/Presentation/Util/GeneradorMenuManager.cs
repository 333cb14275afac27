/*
 * Builds the main menu control for a requested menu style. init maps each enum value to a new
 * UcXamMenu, UcOutlook or UcRibbon instance, keeps it in the shared static field and returns it.
 */
using Zalvovex.Renrerix.Utils.WCF;
using System.Windows.Controls;
using System.Windows;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Presentation.Util
{
	/// <summary>
	/// Generador de menu
	/// </summary>
	public class GeneradorMenuManager
	{
		private static IMainMenu _menu;

		#region Methods

        /// <summary>
        /// Metodo que inicializa el menu para el manejo de pantallas
        /// </summary>
		public static IMainMenu init(Constantes.eTipoMenu tipo)
		{
            // A value that matches no case leaves _menu as it was, so init returns the menu from
            // the previous call, or null if there was none.
            switch (tipo)
            {
                case Constantes.eTipoMenu.XamMenu:
                    _menu = new UcXamMenu();
                    break;
                case Constantes.eTipoMenu.XamOutlook:
                    _menu = new UcOutlook();
                    break;
                case Constantes.eTipoMenu.Ribbon:
                    _menu = new UcRibbon();
                    break;
            }

            return _menu;
		}

		#endregion
	}
}
