/*
 * Dialog content that lets the user pick an extension for a document, with loading done by a view
 * model taken from the control's resources. The constructor hands the document keys to that view
 * model and loading starts once the control is loaded. The button raises RetornarAmpliacion with
 * the chosen id as sender, and the control's own handler then closes the hosting ChildWindow with
 * DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public partial class UcSeleccionarAmpliacion : UserControl
    {
        public event EventHandler RetornarAmpliacion;

        AmpliacionesViewModel vm;

        public UcSeleccionarAmpliacion(string empresa, string tipoDocumento, long numeroDocumento)
        {
            InitializeComponent();

            this.Loaded += UcSeleccionarAmpliacion_Loaded;
            
            // The view model instance is the one declared in XAML, so bindings and this code share
            // it.
            this.vm = (AmpliacionesViewModel)this.Resources["ViewModel"];  
            
            this.vm.init(Dispatcher);

            this.vm.empresa = empresa;

            this.vm.tipoDocumento = tipoDocumento;

            this.vm.numeroDocumento = numeroDocumento;

            // Subscribed in the constructor, so it runs before handlers added by the caller.
            RetornarAmpliacion += new EventHandler(Retornar);

            this.estilizar();
        }

        void UcSeleccionarAmpliacion_Loaded(object sender, RoutedEventArgs e)
        {            
            vm.cargarAmpliaciones();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The selected id travels as the event's sender rather than in the event args.
            if (RetornarAmpliacion != null)
                RetornarAmpliacion(vm.IdAmpliacion, null);
        }

        public void estilizar()
        {
            Estilizar.recorrerControles(this.Content);
        }


        /// <summary>
        /// Parent must be a ChildWindow or this cast throws; setting DialogResult closes it.
        /// </summary>
        private void Retornar(object sender, EventArgs e)
        {
            ((ChildWindow)(this.Parent)).DialogResult = true;
        }
    }
}
