/*
 * Holds what the message box shows: title, message text, icon, and which of the four buttons and
 * the confirmation checkbox are visible. Each setter reports its change through OnPropertyChanged.
 * The constructor hides all buttons; load then translates the title and message, turns on the
 * buttons for the requested set, picks an icon for the message type and resets the checkbox. While
 * the checkbox is shown, the OK enabled flag follows its ticked state, and every change raises
 * CheckedChanged for the window to react to.
 */
using Zalvovex.BrickControl.ViewModel;
using System;
using System.Windows;
using System.Windows.Threading;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class ZalvovexMessageBoxViewModel : ViewModelBase
    {
        /// <summary>
        /// Relative resource path of the icon chosen in load; it stays unchanged when the message
        /// type matches none of load's cases.
        /// </summary>
        public Uri Imagen
        {
            get { return _img; }
            set
            {
                _img = value;
                OnPropertyChanged("Imagen");
            }
        }
        private Uri _img;

        public string Mensaje
        {
            get
            {
                return _msg;
            }
            set
            {
                _msg = value;
                OnPropertyChanged("Mensaje");
            }
        }
        private string _msg;

        /// <summary>
        /// The setter translates the value it receives, so callers pass untranslated text and the
        /// stored title is already translated.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = Utility.Translator.Translate(value);
                OnPropertyChanged("Title");
            }
        }
        private String _title;

        #region Botones
        /// <summary>
        /// The four visibility flags start false through clear and are only ever set true, by load.
        /// </summary>
        public bool IsBotonOkVisible
        {
            get { return btn_ok_visible; }
            set
            {
                btn_ok_visible = value;
                OnPropertyChanged("IsBotonOkVisible");
            }
        }
        private bool btn_ok_visible;

        public bool IsBotonYesVisible
        {
            get { return btn_yes_visible; }
            set
            {
                btn_yes_visible = value;
                OnPropertyChanged("IsBotonYesVisible");
            }
        }
        private bool btn_yes_visible;

        public bool IsBotonNoVisible
        {
            get { return btn_no_visible; }
            set
            {
                btn_no_visible = value;
                OnPropertyChanged("IsBotonNoVisible");
            }
        }
        private bool btn_no_visible;

        public bool IsBotonCancelVisible
        {
            get { return btn_cancel_visible; }
            set
            {
                btn_cancel_visible = value;
                OnPropertyChanged("IsBotonCancelVisible");
            }
        }
        private bool btn_cancel_visible;

        /// <summary>
        /// Button captions are translated on every read instead of being stored, so they have no
        /// setter and raise no change notification.
        /// </summary>
        public string TextoSi
        {
            get
            {
                return Utility.Translator.Translate("Si");
            }
        }

        public string TextoNo
        {
            get
            {
                return Utility.Translator.Translate("No");
            }
        }

        public string TextoAceptar
        {
            get
            {
                return Utility.Translator.Translate("Aceptar");
            }
        }

        public string TextoCancelar
        {
            get
            {
                return Utility.Translator.Translate("Cancelar");
            }
        }
        #endregion Botones

        #region Checkbox
        /// <summary>
        /// Raised after every IsChecked set while the checkbox is visible, including the reset to
        /// false in load when useCheck is true. The sender is the view model and the event args are
        /// null.
        /// </summary>
        public event EventHandler CheckedChanged;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
                // While the checkbox is shown, OK is enabled only when it is ticked; without the
                // checkbox, OK is always enabled. Example: visible and ticked gives true, visible
                // and unticked gives false, hidden gives true.
                IsBotonOkEnabled = IsCheckboxVisible ? value : true;
                if (IsCheckboxVisible && CheckedChanged != null)
                    CheckedChanged(this, null);
            }
        }
        private bool isChecked;

        public bool IsCheckboxVisible
        {
            get { return isCheckboxVisible; }
            set
            {
                isCheckboxVisible = value;
                OnPropertyChanged("IsCheckboxVisible");
            }
        }
        private bool isCheckboxVisible;

        public bool IsBotonOkEnabled
        {
            get { return isBotonOkEnabled; }
            set
            {
                isBotonOkEnabled = value;
                OnPropertyChanged("IsBotonOkEnabled");
            }
        }
        private bool isBotonOkEnabled;
        #endregion Checkbox

        public ZalvovexMessageBoxViewModel()
        {
            clear();
        }

        /// <summary>
        /// Expects a view model fresh from the constructor, because buttons are only switched on
        /// here and never hidden again.
        /// </summary>
        public void load(String title,String message, Constantes.InformMessageType tipo, Constantes.InformMessageButton button, bool useCheck)
        {
            Title = title;
            Mensaje = Utility.Translator.Translate(message);
            switch(button)
            {
                case Constantes.InformMessageButton.Ok:
                    IsBotonOkVisible = true; 
                    break;
                case Constantes.InformMessageButton.Ok_Cancel:
                    IsBotonOkVisible = true;
                    IsBotonCancelVisible = true;
                    break;
                case Constantes.InformMessageButton.Yes_No:
                    IsBotonYesVisible = true;
                    IsBotonNoVisible = true; 
                    break;
                case Constantes.InformMessageButton.Yes_No_Cancel : 
                    IsBotonYesVisible = true;
                    IsBotonNoVisible = true;
                    IsBotonCancelVisible = true; 
                    break;
            }

            switch(tipo)
            {
                case Constantes.InformMessageType.Error :
                    Imagen = new Uri(@"/SolnoRen;component/Imagenes/General/error.png", UriKind.Relative);
                    break;
                case Constantes.InformMessageType.Information :
                    Imagen = new Uri(@"/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
                    break;
                case Constantes.InformMessageType.None :
                    Imagen = new Uri(string.Empty, UriKind.Relative);
                    break;
                case Constantes.InformMessageType.Question :
                    Imagen = new Uri(@"/SolnoRen;component/Imagenes/General/question.png", UriKind.Relative);
                    break;
                case Constantes.InformMessageType.Warning :
                    Imagen = new Uri(@"/SolnoRen;component/Imagenes/General/warning.png", UriKind.Relative);
                    break;
            }
            // Visibility is set before IsChecked so that the IsChecked setter computes OK's
            // enabled state from the new visibility. With useCheck true, OK starts disabled.
            IsCheckboxVisible = useCheck;
            IsChecked = false;
        }

        /// <summary>
        /// Hides only the four buttons; the checkbox flags and IsBotonOkEnabled stay false until
        /// load sets them.
        /// </summary>
        private void clear()
        {
            IsBotonCancelVisible = false;
            IsBotonNoVisible = false;
            IsBotonOkVisible = false;
            IsBotonYesVisible = false;

        }
    }
}
