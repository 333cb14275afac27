/*
 * View model behind the status bar. Each setter raises a change notification so bindings refresh.
 * The constructor points the four image properties at icons packed in the SolnoRen assembly. The
 * text and visibility values are written from outside, by UcStatusBar.regionalizar, rather than
 * computed here.
 */
using System;
using System.Windows;
using Zalvovex.BrickControl.ViewModel;
using System.Windows.Interactivity;
using System.Windows.Controls;
using Infragistics.Controls.Menus;
using Telerik.Windows.Controls;
using System.Windows.Controls.Primitives;
using Utility;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class StatusBarViewModel : ViewModelBase
    {
        /// <summary>
        /// The image properties notify on every set, even when the same Uri is assigned again.
        /// </summary>
        private Uri _uriUser;
        public Uri ImagenUsuario
        {
            get { return _uriUser; }
            set { _uriUser = value; OnPropertyChanged("ImagenUsuario"); }
        }

        private Uri _uriPaleta;
        public Uri ImagenPaleta
        {
            get { return _uriPaleta; }
            set { _uriPaleta = value; OnPropertyChanged("ImagenPaleta"); }
        }

        private Uri _uriLogOut;
        public Uri ImagenLogOut
        {
            get { return _uriLogOut; }
            set { _uriLogOut = value; OnPropertyChanged("ImagenLogOut"); }
        }

        private Uri _uriSincronizar;
        public Uri ImagenSincronizar
        {
            get { return _uriSincronizar; }
            set { _uriSincronizar = value; OnPropertyChanged("ImagenSincronizar"); }
        }

        private string _idioma;
        public string Idioma
        {
            get { return _idioma; }
            set { _idioma = value; base.OnPropertyChanged("Idioma"); }
        }

        private string _user;
        public string Usuario
        {
            get { return _user; }
            set { _user = value; base.OnPropertyChanged("Usuario"); }
        }

        /// <summary>
        /// Holds finished, already translated text, not a number.
        /// </summary>
        private string _diasPrueba;
        public string DiasPrueba
        {
            get { return _diasPrueba; }
            set { _diasPrueba = value; base.OnPropertyChanged("DiasPrueba"); }
        }

        /// <summary>
        /// Has no setter and raises no notification. The translated caption is produced afresh on
        /// every read.
        /// </summary>
        public string TextoBoton
        {
            get { return Utility.Translator.Translate("Comprar ahora") ;}
        }

        /// <summary>
        /// Starts collapsed, so the trial banner stays hidden until regionalizar shows it for a
        /// trial or pending subscription.
        /// </summary>
        private Visibility _suscripcionVisibility = Visibility.Collapsed;
        public Visibility SuscripcionVisibility
        {
            get { return _suscripcionVisibility; }
            set { _suscripcionVisibility = value; base.OnPropertyChanged("SuscripcionVisibility"); }
        }

        private string _clienteVersion;
        public string ClienteVersion
        {
            get { return _clienteVersion; }
            set
            {
                // Unlike the other setters, this one raises a notification only when the string
                // actually changes. Assigning the same text twice triggers no refresh.
                if (value != _clienteVersion)
                {
                    _clienteVersion = value;
                    base.OnPropertyChanged("ClienteVersion");
                }
            }
        }

        private string _empresaSuscripta;

        public StatusBarViewModel()
        {
            // These are relative component URIs in the "/assembly;component/path" form. They
            // resolve against resources compiled into the assembly named SolnoRen, so renaming
            // that assembly or moving the images breaks every icon.
            ImagenUsuario = new Uri("/SolnoRen;component/Imagenes/General/usuario.png", UriKind.Relative);
            ImagenPaleta = new Uri("/SolnoRen;component/Imagenes/General/paletas.png", UriKind.Relative);
            ImagenLogOut = new Uri("/SolnoRen;component/Imagenes/General/cerrar-sesion.png", UriKind.Relative);
            ImagenSincronizar = new Uri("/SolnoRen;component/Imagenes/General/synchronize.png", UriKind.Relative);
        }        
    }

    
}
