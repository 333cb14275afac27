/*
 * Calendar screen with two tabs. The constructor takes the CalendariosViewModel declared as the
 * "ViewModel" resource and initializes it with this control's dispatcher. initTabTransitionControl
 * is called separately and builds a tab transition control holding a working-days tab and an
 * exceptions tab, then adds it to Contenido. Titles and messages are translated once, when the
 * control is created.
 */
using System;
using System.Windows.Controls;

using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.BrickControl.Presentation.Controls;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public partial class UcCalendarios : UserControl
    {
        public event EventHandler<EventArgs> SavedAlmArticulo;
        public event EventHandler<EventArgs> DeletedAlmArticulo;
        public event EventHandler<System.Windows.RoutedEventArgs> ClosedAlmArticulo; 

        private CalendariosViewModel vm;

        private UcCalendariosDiasLaborales ucCalendariosDiasLaborales;
        private UcCalendariosExcepciones ucCalendariosExcepciones;

        private UcTabTransitionControl ucTabTransitionControl;

        public UcCalendarios()
        {
            InitializeComponent();

            // The XAML resource must exist under the key "ViewModel" and be of this type, or this
            // line throws.
            vm = (CalendariosViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);
        }

        public void initTabTransitionControl()
        {
            // The animation type, duration and on/off flag are read from the ScreenManager
            // singleton when this method is called.
            ucTabTransitionControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                                ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                                ScreenManager.Instance.AnimacionesHabilitadas);

            ucCalendariosDiasLaborales = new UcCalendariosDiasLaborales();
            ucCalendariosExcepciones = new UcCalendariosExcepciones();

            // Tab index 0 is the working-days tab and index 1 is the exceptions tab; mostrarTab(0)
            // opens on the first.
            ucTabTransitionControl.addTab(Utility.Translator.Translate("Dias Laborales"), "datosGenerales.png", ucCalendariosDiasLaborales);
            ucTabTransitionControl.addTab(Utility.Translator.Translate("Excepciones"), "imputacionDeCostos.png", ucCalendariosExcepciones);

            ucTabTransitionControl.mostrarTab(0);

            // Each call creates new tab controls and adds another transition control to Contenido.
            this.Contenido.Children.Add(ucTabTransitionControl);
        }

        private bool loaded;
        private bool isClosing;
        private bool isRestarting;
        private bool isReloading;

        public void estilizar()
        {
            // Walks the control tree under Content to apply the shared styles.
            Estilos.Estilizar.recorrerControles(this.Content);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these texts are translated in the
        /// current language when the control is created.
        /// </summary>
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string TITLE_INFO = Utility.Translator.Translate("Información");
        private string TITLE_ERROR = Utility.Translator.Translate("Error");

        private string MESSAGE_CONFITM = Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?");
        private string MESSAGE_SAVE = Utility.Translator.Translate("Debe guardar los cambios");
        private string MESSAGE_DELETE = Utility.Translator.Translate("¿Desea eliminar la información del calendario?");

        private void buttonSave_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    
        private void buttonEliminar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}
