/*
 * Lets the user pick an export format and a destination file, then raises `InitExportar` so the
 * actual export happens elsewhere. The format combo box controls the export button: BC3 restores
 * its saved enabled state, and "Otro" disables it and shows an information message. Choosing a
 * destination opens a save dialog and stores the format and the opened FileStream in an
 * `ExportarEventArgs`. The export click sends those event args to subscribers. Constructor
 * failures and format-change failures are passed to `NotifyErrorsHelper` instead of being thrown.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcExportar : UserControl
    {
        /// <summary>
        /// Raised with a null sender. Subscribers get the format and, if a destination was chosen,
        /// the open FileStream.
        /// </summary>
        public event EventHandler<ExportarEventArgs> InitExportar;
        
        private ExportarViewModel vm;
        /// <summary>
        /// Stays null until a destination is chosen or export is clicked. Reused between those two
        /// steps so the stream stored by `button_destino_Click` reaches the subscribers.
        /// </summary>
        private ExportarEventArgs ea;
        /// <summary>
        /// Remembers whether the export button was enabled before a disable, so `enableButtons` can
        /// restore it.
        /// </summary>
        private bool stateButtonExportar;

        public UcExportar()
        {
            try
            {
                this.InitializeComponent();
                this.vm = (ExportarViewModel)Resources["ViewModel"];
                comboBox_formato.ItemsSource = this.vm.FormatosItems;
                // Selects the first format at start-up. The SelectionChanged handler is attached
                // only after this, so this initial selection triggers no handler.
                this.comboBox_formato.SelectedIndex = 0;
                comboBox_formato.SelectionChanged += new SelectionChangedEventHandler(comboBox_formato_SelectionChanged);

                stateButtonExportar = false;
                ea = null;

                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Saves the current enabled state first, then disables the button. `enableButtons` puts
        /// back whatever was saved, not simply true.
        /// </summary>
        private void disableButtons()
        {
            stateButtonExportar = this.button_exportar.IsEnabled;
            this.button_exportar.IsEnabled = false;
        }

        private void enableButtons()
        {
            this.button_exportar.IsEnabled = stateButtonExportar;
        }

        private void comboBox_formato_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only the BC3 and Otro formats are handled here; any other key leaves the button
                // unchanged.
                switch (this.vm.Formato.Key)
                {
                    case FormatoArchivo.BC3:
                        enableButtons();
                        break;
                    case FormatoArchivo.Otro:
                        disableButtons();
                        string title = Utility.Translator.Translate("Información");
                        string msg = Utility.Translator.Translate("Si conoces algún formato estándar de intercambio de Presupuestos/Bases de Datos de Precios/Mediciones de Certificación, por favor coméntanoslo en nuestro apartado 'Sugerencias'");

                        ChWinZalvovexMessageBox msgBoxformatoNoImplementado = new ChWinZalvovexMessageBox(title, msg, InformMessageType.Information, InformMessageButton.OK);
                        msgBoxformatoNoImplementado.Show();
                        break;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        private void button_destino_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A save dialog is shown only for BC3; for any other format this method does
                // nothing.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                switch (this.vm.Formato.Key)
                {
                    case FormatoArchivo.BC3:
                        saveFileDialog.DefaultExt = ".bc3";
                        saveFileDialog.Filter = Utility.Translator.Translate("Archivo BC3")+ "|*.bc3";
                        // `ShowDialog` returns a nullable bool, so the comparison with true treats
                        // both cancel (false) and null as "no file chosen".
                        if (saveFileDialog.ShowDialog() == true)
                        {
                            ea = new ExportarEventArgs();
                            ea.Formato = this.vm.Formato.Key;
                            // The stream is opened here and passed on through the event args; this
                            // control never closes it.
                            ea.FileStream = (FileStream)saveFileDialog.OpenFile();
                            // Both the button and the saved state are set, so a later
                            // `enableButtons` keeps the button enabled.
                            this.button_exportar.IsEnabled = true;
                            stateButtonExportar = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void button_exportar_Click(object sender, RoutedEventArgs e)
        {
            if (this.vm.Formato.Key == FormatoArchivo.BC3)
            {
                // Creates event args if no destination was chosen yet, so subscribers still
                // receive the format; in that case `FileStream` is not set.
                if (ea == null)
                    ea = new ExportarEventArgs();
                ea.Formato = this.vm.Formato.Key;
                stateButtonExportar = true;
            }
            // If no format branch created `ea`, it is still null and subscribers receive null
            // args.
            if (InitExportar != null)
                InitExportar(null, ea);
        }
    }
}
