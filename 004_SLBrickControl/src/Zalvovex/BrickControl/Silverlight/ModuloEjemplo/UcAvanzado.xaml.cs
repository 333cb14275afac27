/*
 * Shows the role from each "BusquedaRol" message sent through the shared MediatorViewModel
 * instance. AvanzadoViewModel registers a callback for that message in its constructor and shows
 * the role's Denominacion through Texto. UcAvanzado takes that view model from its XAML resources.
 * Of its IUserControlManager methods, only regionalizar and getName do any work.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.Seguridad;
using System;
using System.Windows.Controls;


namespace Zalvovex.BrickControl.Silverlight.ModuloEjemplo
{
    public class AvanzadoViewModel : ViewModelBase
    {
        RolBCtl _rol;

        public AvanzadoViewModel()
        {
            // The payload is cast straight to RolBCtl, so a "BusquedaRol" message carrying any
            // other type throws InvalidCastException inside this callback.
            notifiquenmeUnRolPorAqui = delegate(object param)
            {
                SelectedRol = (RolBCtl)param;
            };

            // Nos suscribimos a los mensajes de tipo BusquedaRol
            MediatorViewModel.Instance.Register(notifiquenmeUnRolPorAqui, "BusquedaRol");
        }

        private Action<Object> notifiquenmeUnRolPorAqui;


        public void init()
        {
        }

        public RolBCtl SelectedRol
        {
            get { return _rol; }
            set
            {
                // Texto is derived from the role, so a bound view sees the "Texto" notification
                // first and then "SelectedRol".
                _rol  = value;
                Texto = _rol.Denominacion;
                OnPropertyChanged("SelectedRol");
            }
        }

        String _texto;
        public String Texto
        {
            get { return _texto; }
            set
            {
                _texto = value;
                OnPropertyChanged("Texto");
            }
        }

    }

    public partial class UcAvanzado : UserControl, IUserControlManager
    {
        AvanzadoViewModel vm;
        public UcAvanzado()
        {
            InitializeComponent();
            // The view model is the instance declared as the "ViewModel" resource in XAML. The
            // lookup must follow InitializeComponent, which loads those resources.
            vm = (AvanzadoViewModel)Resources["ViewModel"];

            
        }

        
        private void button_llamar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        public void cambiarAnimacionTileView()
        {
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
            try
            {
                // Walks the content tree with Estilizar to apply translations and styles. Any
                // failure is rethrown to the caller.
                Estilizar.recorrerControles(Content);
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string ScreenId { get; set; }
    }
}
