/*
 * View model for the dialog shown when a free trial has ended. It exposes a title, an info icon
 * URI, a message and the captions of three buttons (subscribe, new trial, cancel). Each property
 * raises a property change notice on set, so bound views refresh. The constructor fills every
 * property once with translated strings, so the texts follow the translator's language at the
 * moment the view model is created and do not change afterwards.
 */
using System;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;

namespace Zalvovex.BrickControl.Silverlight.LoginAplicacion
{
    public class PruebaGratuitaFinalizadaViewModel : ViewModelBase
    {
        private string title;
        public string Title
        {
            get { return title; }
            // Setters notify even when the new value equals the old one, because they never
            // compare the two.
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        private Uri imageSource;
        public Uri ImageSource
        {
            get { return imageSource; }
            set
            {
                imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }

        private string subscribeText;
        public string SubscribeText
        {
            get { return subscribeText; }
            set
            {
                subscribeText = value;
                OnPropertyChanged("SubscribeText");
            }
        }

        private string newTrialText;
        public string NewTrialText
        {
            get { return newTrialText; }
            set
            {
                newTrialText = value;
                OnPropertyChanged("NewTrialText");
            }
        }

        private string cancelText;
        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                OnPropertyChanged("CancelText");
            }
        }

        public PruebaGratuitaFinalizadaViewModel()
        {
            this.Title = Utility.Translator.Translate("Información");
            // Each sentence is translated on its own, so the line breaks stay out of the
            // translation keys. The result has a blank line after the first sentence and a single
            // break before the last one.
            this.Message =
                Utility.Translator.Translate("Su Prueba Gratuita de BrickControl ha caducado!")
                + "\n\n" + Utility.Translator.Translate("Si Compra Ahora conservará sus datos.")
                + "\n" + Utility.Translator.Translate("Si Renueva la Prueba Gratuita perderá los datos.");
            // Relative component URI naming an image resource inside the SolnoRen assembly, in the
            // assembly;component/path form.
            this.ImageSource = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
            this.SubscribeText = Utility.Translator.Translate("Comprar Ahora");
            this.NewTrialText = Utility.Translator.Translate("Renovar Prueba Gratuita");
            this.CancelText = Utility.Translator.Translate("Cancelar");
        }
    }
}
