/*
 * Hosts a data-validation example screen with no logic of its own. Its IUserControlManager methods
 * let the menu manager treat it like any other screen. Dispose always allows closing, and getName
 * returns the control's Name.
 */
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Silverlight.ModuloEjemplo
{
    public partial class UcValidacionesDatos : UserControl, IUserControlManager
    {
        public UcValidacionesDatos()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used when the caller knows the screen id up front. The parameterless constructor leaves
        /// ScreenId null.
        /// </summary>
        public UcValidacionesDatos(string screenId)
        {
            InitializeComponent();
            ScreenId = screenId;
        }

        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        public void regionalizar()
        {

        }

        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {
        }
    }
}
