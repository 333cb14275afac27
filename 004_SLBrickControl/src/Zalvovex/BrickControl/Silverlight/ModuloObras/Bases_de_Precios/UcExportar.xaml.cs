/*
 * Export panel where the user picks a format and asks the host to export. Choosing Otro disables
 * the export button and shows an information message, and choosing BC3 restores the button through
 * stateButtonExportar. Clicking the button raises InitExportar carrying the chosen format.
 */
using System;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using System.Windows;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios
{
    public partial class UcExportar : UserControl
    {
        private ExportarViewModel vm;

        public event EventHandler<ExportarEventArgs> InitExportar;
        
        private ExportarEventArgs ea;

        private Boolean stateButtonExportar;

        public UcExportar()
        {
            try
            {
                InitializeComponent();
                vm = (ExportarViewModel)Resources["ViewModel"];

                comboBox_formato.ItemsSource = vm.FormatosItems;
                comboBox_formato.SelectedIndex = 0;
                // The handler is attached after SelectedIndex is set, so the initial BC3 selection
                // does not run it, shows no message, and leaves the button in its markup state.
                comboBox_formato.SelectionChanged += comboBox_formato_SelectionChanged;

                stateButtonExportar = false;

                ea = null;

                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void disableButtons()
        {
            // The state is saved before disabling so enableButtons can restore it. With only two
            // items, each selection change flips between BC3 and Otro, so Otro's disable always
            // runs before BC3's enable and overwrites the constructor's false.
            stateButtonExportar = button_exportar.IsEnabled;
            button_exportar.IsEnabled = false;
        }

        private void enableButtons()
        {
            button_exportar.IsEnabled = stateButtonExportar;
        }


        private void comboBox_formato_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                FormatoArchivo formato = vm.Formato.Key;
                switch (vm.Formato.Key)
                {
                    case FormatoArchivo.BC3:
                        enableButtons();
                        break;
                    case FormatoArchivo.Otro:
                        disableButtons();
                        string titulo = Utility.Translator.Translate("Información");
                        string mensaje = Utility.Translator.Translate("Si conoces algún formato estándar de intercambio de Presupuestos/Bases de Datos de Precios, por favor coméntanoslo en nuestro apartado 'Sugerencias'");
                        ChWinZalvovexMessageBox chwinshmmessagebox = new ChWinZalvovexMessageBox(titulo, mensaje, InformMessageType.INF, InformMessageButton.OK);
                        chwinshmmessagebox.Show();
                        break;
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);                
            }
        }

        private void button_exportar_Click(object sender, RoutedEventArgs e)
        {
            // A new args object is built on each click. Only Formato is set, so subscribers
            // receive a null FileStream, and the event is raised with a null sender.
            ea = new ExportarEventArgs();  

            if (vm.Formato.Key == FormatoArchivo.BC3)
            {
                ea.Formato = FormatoArchivo.BC3;
            }
            else
            {
                ea.Formato = vm.Formato.Key;
            }

            if (InitExportar != null)
                InitExportar(null, ea);

        }

        
    }
}
