/*
 * Export panel. The user picks a format from the list supplied by the view model, then picks a
 * destination through a save dialog, which opens the target file. The Export button raises
 * InitExportar with the chosen format and the open stream, and the subscriber does the actual
 * writing. Only the XML format is handled. stateButtonExportar remembers whether Export was
 * enabled, so that disabling and re-enabling the buttons brings back the earlier state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using System.Windows.Browser;

using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Util;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public partial class UcExportar : UserControl
    {
        private ExportarViewModel vm;
        private ExportarEventArgs ea;

        private bool stateButtonExportar;

        public event EventHandler<ExportarEventArgs> InitExportar;

        public UcExportar()
        {
            InitializeComponent();

            vm = (ExportarViewModel)Resources["ViewModel"];

            this.comboBox_formato.ItemsSource = vm.FormatosItems;
            // The first format is selected before the handler is attached, so this initial
            // selection does not run comboBox_formato_SelectionChanged.
            this.comboBox_formato.SelectedIndex = 0;
            this.comboBox_formato.SelectionChanged += new SelectionChangedEventHandler(comboBox_formato_SelectionChanged);
            this.ea = null;

            Estilizar.recorrerControles(this.Content);
        }

        private void disableButtons()
        {
            // The current state is saved so enableButtons can restore it instead of always
            // enabling Export.
            this.stateButtonExportar = this.button_exportar.IsEnabled;

            this.button_destino.IsEnabled = false;
            this.button_exportar.IsEnabled = false;
        }

        private void enableButtons()
        {
            this.button_destino.IsEnabled = true;
            this.button_exportar.IsEnabled = this.stateButtonExportar;
        }

        private void comboBox_formato_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only XML re-enables the buttons; selecting any other format leaves them as they are.
            switch (vm.Formato.Key)
            {
                case FormatoArchivo.XML:
                    enableButtons();
                    break;

                default:
                    break;
            }
        }

        private void button_destino_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();

                switch (vm.Formato.Key)
                {
                    case FormatoArchivo.XML:
                        {
                            sfd.DefaultExt = ".xml";
                            sfd.Filter = Utility.Translator.Translate("MS Project XML") + "|*.xml";

                            if (sfd.ShowDialog() == true)
                            {
                                this.ea = new ExportarEventArgs();
                                this.ea.Formato = vm.Formato.Key;
                                // The stream opened here is not closed by this control; it is
                                // handed over in ea to whoever handles InitExportar.
                                this.ea.FileStream = (System.IO.FileStream)sfd.OpenFile();

                                this.textBox_destino.Text = sfd.SafeFileName;
                                // Export becomes available only after a destination file has been
                                // chosen successfully.
                                this.button_exportar.IsEnabled = true;

                                this.stateButtonExportar = true;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Dialog or file-open errors are reported through the shared helper instead of
                // being thrown.
                Zalvovex.BrickControl.Presentation.Util.NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void button_exportar_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised with a null sender, and ea stays null until a destination has
            // been chosen.
            if (this.InitExportar != null)
                this.InitExportar(null, this.ea);
        }
    }
}
