/*
 * Shows a dialog for choosing a project progress date for one document, identified by company,
 * document type and number. These values reach the view model before the combo box is filled on
 * load. Accepting raises AceptarAvanceDeProyecto with the selected date as sender. The control's
 * own handler closes the hosting ChildWindow, and other subscribers, such as UcImprimirPlantillas,
 * read the date.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Browser;



namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public partial class UcImprimirPlantillaPedidoSubcontrata : UserControl
    {
        ImprimirPlantillaPedidoSubcontrataViewModel vm;
        #region Constructores
        public UcImprimirPlantillaPedidoSubcontrata(String empresa, String tipoDocumento, Int64 numeroDocumento)
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(UcImprimirPlantillaPedidoSubcontrata_Loaded);
            // The view model is the "ViewModel" resource declared in XAML, so it only exists after
            // InitializeComponent has run.
            vm = (ImprimirPlantillaPedidoSubcontrataViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);
            vm.empresa = empresa;
            vm.tipoDocumento = tipoDocumento;
            vm.numeroDocumento = numeroDocumento;
            // Attached before any caller can subscribe, so on accept the dialog result is set
            // before outside handlers run.
            this.AceptarAvanceDeProyecto += new EventHandler(EndAceptarAvanceDeProyecto);

            estilizar();
        }
        #endregion

        #region Evento Loaded:
        void UcImprimirPlantillaPedidoSubcontrata_Loaded(object sender, RoutedEventArgs e)
        {
            vm.cargarAvancesDeProyectoEnComboBox();
        }
        #endregion

        #region Eventos:
        //Botón Aceptar
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (AceptarAvanceDeProyecto != null)
            {
                // The date travels as the sender argument, and subscribers cast sender back to a
                // DateTime.
                AceptarAvanceDeProyecto(vm.FechaAvanceSelccionada, null);
            }
        }
        #endregion

        #region Gestionar las listas desplegables para los filtros:
        //Estilizado de objetos de la aplicación.
        public void estilizar()
        {
            Estilos.Estilizar.recorrerControles(Content);

        }
        #endregion

        private void objComboAvanceProyecto_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }


        #region Manejadores de eventos:
        public event EventHandler AceptarAvanceDeProyecto;
        /// <summary>
        /// Assumes the control's direct parent is a ChildWindow, and setting DialogResult to true
        /// closes that window.
        /// </summary>
        private void EndAceptarAvanceDeProyecto(object sender, EventArgs e)
        {
            ((ChildWindow)Parent).DialogResult = true;
        }
        #endregion

    }
}
