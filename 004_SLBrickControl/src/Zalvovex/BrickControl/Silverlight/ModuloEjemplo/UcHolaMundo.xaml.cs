/*
 * Builds a greeting or a farewell from a bound name and shows it in a message box.
 * HolaMundoViewModel keeps the name and two checkbox flags, and setting either flag to true picks
 * the greeting type stored in _saludo. accion turns that type and the name into the text.
 * UcHolaMundo gets the view model from its XAML resources and calls accion when its button is
 * clicked. The text is shown in a success-style ChWinZalvovexMessageBox.
 */
using System;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloEjemplo
{
    public class HolaMundoViewModel : ViewModelBase
    {
        #region Enums

        public enum TipoSaludo
        {
            hola, chau
        }

        #endregion Enums

        #region Properties

        /// <summary>
        /// Defaults to hola, the first enum member, so accion greets even when neither checkbox has
        /// been set.
        /// </summary>
        private TipoSaludo _saludo;

        private String _nombre;
        public String Nombre
        {
            get { return _nombre; }
            set
            {
                _nombre = value; 
                OnPropertyChanged("Nombre");
            }
        }

        private Boolean _saludoChecked;
        public Boolean SaludoChecked
        {
            get { return _saludoChecked; }
            set
            {
                // Clearing a flag leaves _saludo alone, so the last flag set to true wins. For
                // example, SaludoChecked=true, then DespedidaChecked=true, then
                // DespedidaChecked=false still leaves chau.
                if (value) _saludo      = TipoSaludo.hola;
                _saludoChecked = value; 
                OnPropertyChanged("SaludoChecked");
            }
        }

        private Boolean _despedidaChecked;
        public Boolean DespedidaChecked
        {
            get { return _despedidaChecked; }
            set
            {
                if (value) _saludo          = TipoSaludo.chau;
                _despedidaChecked   = value; 
                OnPropertyChanged("DespedidaChecked");
            }
        }

        #endregion Properties

        public HolaMundoViewModel()
        {
            // Starts the bound name as an empty string rather than null.
            _nombre = String.Empty;
        }

        public String accion()
        {
            String texto = String.Empty;
            // With _saludo = chau and Nombre = "Mundo", the result is "Adios Mundo". The initial
            // empty text is only a fallback for an enum value outside both cases.
            switch(_saludo)
            {
                case TipoSaludo.hola : texto = "Hola " + Nombre; break;
                case TipoSaludo.chau : texto = "Adios " + Nombre; break;
            }
            return texto;
        }
    }

    public partial class UcHolaMundo : UserControl, IUserControlManager
    {
        HolaMundoViewModel vm;
        public UcHolaMundo()
        {
            InitializeComponent();
            vm = (HolaMundoViewModel)Resources["ViewModel"];
        }

        private void button_accion_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            String textoSaludo = vm.accion();
            // Shows the text with an empty caption as a success message.
            var popUp = new ChWinZalvovexMessageBox(String.Empty, textoSaludo, InformMessageType.Succes);
            popUp.Show();
        }

        public string getName()
        {
            return this.Name;
        }

        public bool Dispose()
        {
            return true;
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
