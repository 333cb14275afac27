/*
 * Hosts a screen where the user picks a data entity from a combo box and opens child windows to
 * export it, import it, or preview a BC3 file in Excel. Each launcher builds a fresh UcExportar or
 * UcImportar, subscribes to its start event and shows it in a ZalvovexChildWindow held in a field.
 * When the child raises that event, the handler closes the window and calls the matching view
 * model method with the chosen format and options. The view model's Entidad decides which export
 * call is made and which buttons are visible, and import results come back through
 * EndImportarExcel.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
public partial class UcImportarExportarDatos : UserControl, IUserControlManager
{
        /// <summary>
        /// View model taken from the control's resources and shared by every handler here.
        /// </summary>
        private ImportarExportarDatosViewModel _vm;
        /// <summary>
        /// Kept so ucExportar_InitExportar can close the window this screen opened.
        /// </summary>
        private ZalvovexChildWindow windowExportar;
        /// <summary>
        /// Shared by plain import and Excel preview; opening either one replaces the reference held
        /// here.
        /// </summary>
        private ZalvovexChildWindow windowImportar;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public UcImportarExportarDatos()
        {
            // Must run first so Resources and the named controls exist for the lines below.
            InitializeComponent();

            regionalizar();

            _vm = (ImportarExportarDatosViewModel)this.Resources["ViewModel"];

            // ScreenId is still its default here, since the constructor runs before any caller can
            // assign the property.
            _vm.init(Dispatcher, this.ScreenId);

            // Subscribed once for the control's lifetime, so every import, including repeated
            // ones, reports through this handler.
            _vm.EndImportarExcel += _vm_EndImportarExcel;
            _vm.loadInfo();

            // Entity list comes from the view model after loadInfo; the first entry is selected by
            // default.
            comboBox_entidad.ItemsSource = _vm.ItemsComboEntidad;
            comboBox_entidad.SelectedIndex = 0;
        }

        #endregion

        #region Events

        /// <summary>
        ///  Evento de carga del control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Boton Guardar informe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Metodos IUserControlManager

        /// <summary>
        /// Pantalla actual
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Devuelve el nombre de la pantalla actual
        /// </summary>
        /// <returns></returns>
        public string getName()
        {
            // Returns an empty name rather than the control's Name.
            return string.Empty;
        }

        /// <summary>
        /// Indica que la pantalla en curso se puede cerrar
        /// </summary>
        /// <returns></returns>
        public bool Dispose()
        {
            // No unsaved-change check is made, so closing this screen is never held back.
            return true;
        }

        /// <summary>
        /// Regionaliza la pantalla y los mensajes de errores si los hubiese
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Styling errors are handed to InformException instead of propagating to the
                // caller.
                Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        /// <summary>
        /// Cuando se abre una pantalla con la funcionalidad del tileview activada esto se ejecuta
        /// </summary>
        public void cambiarAnimacionTileView()
        {
        }

        #endregion

        #region Exportar

        /// <summary>
        /// Lanza la ventana de exportación cargando en ella el control UcExportar
        /// </summary>
        private void exportar()
        {
            // A new control is built on every call, so handlers and settings from an earlier
            // window do not carry over.
            var ucExportar = new UcExportar();
            ucExportar.InitExportar += ucExportar_InitExportar;
            ucExportar.activarControles(_vm.Entidad);
            // Title joins two translations with a space: the translated word for export, then the
            // translated entity description.
            windowExportar = new ZalvovexChildWindow(Translator.Translate("Exportar") + " " + Translator.Translate(_vm.EntidadDescripcion), ucExportar);
            windowExportar.Show();
        }

        /// <summary>
        /// Método que llega del infoEmitido y lanza la exportación a Excel en el formato seleccionado y cerrar la ventana
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucExportar_InitExportar(object sender, ExportarEventArgs e)
        {
            // The window is closed before any export starts, whatever entity or format was chosen.
            windowExportar.Close();

            if (_vm.Entidad.Equals("BdP"))
            {
                // Each of the three formats maps to the matching TipoArchivo, and the chosen price
                // database id is passed along.
                if (e.Formato.Equals(FormatoArchivo.CSV))
                    _vm.exportarExcelBBDDPrecios(TipoArchivo.csv, e.IdBaseDatosPrecios);
                else if (e.Formato.Equals(FormatoArchivo.ExcelXls))
                    _vm.exportarExcelBBDDPrecios(TipoArchivo.xls, e.IdBaseDatosPrecios);
                else if (e.Formato.Equals(FormatoArchivo.ExcelXlsx))
                    _vm.exportarExcelBBDDPrecios(TipoArchivo.xlsx, e.IdBaseDatosPrecios);
            }
            else if (_vm.Entidad.Equals("Pre"))
            {
                // For this entity only xls and xlsx are handled; a CSV choice closes the window
                // and exports nothing. TipoInforme and CostoOVenta are passed as text through
                // ToString.
                if (e.Formato.Equals(FormatoArchivo.ExcelXls))
                        _vm.exportarExcelPresupuesto(TipoArchivo.xls,
                                                    e.IdProyecto,
                                                    e.IdPresupuesto,
                                                    e.TipoInforme.ToString(),
                                                    e.Capitulos,
                                                    e.UnidadesObra,
                                                    e.Subdescompuestos,
                                                    e.Unitarios,
                                                    e.DescripcionesLargasUnidadesObra,
                                                    e.DescripcionesLargasSubdescompuestos,
                                                    e.DescripcionesLargasUnitarios,
                                                    e.LineasMedicion,
                                                    e.CostoOVenta.ToString(),
                                                    e.FormulasExcel,
                                                    e.DatosExternos);
                    else if (e.Formato.Equals(FormatoArchivo.ExcelXlsx))
                        _vm.exportarExcelPresupuesto(TipoArchivo.xlsx,
                                                    e.IdProyecto,
                                                    e.IdPresupuesto,
                                                    e.TipoInforme.ToString(),
                                                    e.Capitulos,
                                                    e.UnidadesObra,
                                                    e.Subdescompuestos,
                                                    e.Unitarios,
                                                    e.DescripcionesLargasUnidadesObra,
                                                    e.DescripcionesLargasSubdescompuestos,
                                                    e.DescripcionesLargasUnitarios,
                                                    e.LineasMedicion,
                                                    e.CostoOVenta.ToString(),
                                                    e.FormulasExcel,
                                                    e.DatosExternos);
            }
            else
            {
                // All remaining entities export with just the file type and no extra ids.
                if (e.Formato.Equals(FormatoArchivo.CSV))
                    _vm.exportarExcel(TipoArchivo.csv);
                else if (e.Formato.Equals(FormatoArchivo.ExcelXls))
                    _vm.exportarExcel(TipoArchivo.xls);
                else if (e.Formato.Equals(FormatoArchivo.ExcelXlsx))
                    _vm.exportarExcel(TipoArchivo.xlsx);
            }
        }

        #endregion

        #region Importar

        /// <summary>
        /// Lanza la ventana de importación cargando en ella el control UcImportar
        /// </summary>
        private void importar()
        {
            var ucImportar = new UcImportar();
            ucImportar.InitImportar += ucImportar_InitImportar;
            windowImportar = new ZalvovexChildWindow(Translator.Translate("Importar") + " " + Translator.Translate(_vm.EntidadDescripcion), ucImportar);
            // Hides the controls that only the Excel preview uses; excelPreview shows them again
            // on its own new instance.
            ucImportar.comboBox_cantidad.Visibility = Visibility.Collapsed;
            ucImportar.comboBox_importe.Visibility = Visibility.Collapsed;
            ucImportar.checkBox_acosto.Visibility = Visibility.Collapsed;
            ucImportar.label2.Visibility = Visibility.Collapsed;
            ucImportar.label3.Visibility = Visibility.Collapsed;
            ucImportar.txtCapituloDetalle.Visibility = Visibility.Collapsed;
            windowImportar.Show();
        }

        /// <summary>
        /// Método que llega del infoEmitido, cierra la ventana y lanza la importación del archivo seleccionado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucImportar_InitImportar(object sender, ImportarEventArgs e)
        {
            windowImportar.Close();
            
            // Only xlsx starts an import; any other format closes the window and does nothing
            // more.
            switch (e.Formato)
            {
                case FormatoArchivo.ExcelXlsx:
                    _vm.importarExcel(e.Path);
                    break;
             }
        }


        void _vm_EndImportarExcel(object sender, EventArgs e)
        {
           // The sender carries the result text rather than the raising object, so it is cast to
           // string.
           var result=(string) sender;
            // The result text is used as a translation key before it is shown.
            var messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"),
                                          Translator.Translate(result),
                                          InformMessageType.Information,
                                          InformMessageButton.ConfirmOk);
            messageBox.Show();
        }
        #endregion

        #region Importar Excel Preview

        /// <summary>
        /// Lanza la ventana de importación cargando en ella el control UcImportar
        /// </summary>
        private void excelPreview()
        {
            var ucImportar = new UcImportar();
            ucImportar.InitImportar += ucImportar_InitExcelPreview;
            // The Tag marks this upload for preview, and the filter limits the file picker to .bc3
            // files.
            ucImportar.radUpload.Tag = "ExcelPreview";
            ucImportar.radUpload.Filter = "BC3 Files (*.bc3)|*.bc3";
            // Shows the quantity, amount and cost options that importar hides.
            ucImportar.comboBox_cantidad.Visibility = Visibility.Visible;
            ucImportar.comboBox_importe.Visibility = Visibility.Visible;
            ucImportar.checkBox_acosto.Visibility = Visibility.Visible;
            ucImportar.label2.Visibility = Visibility.Visible;
            ucImportar.label3.Visibility = Visibility.Visible;
            ucImportar.txtCapituloDetalle.Visibility = Visibility.Visible;
            windowImportar = new ZalvovexChildWindow(Translator.Translate("Vista previa en Excel"), ucImportar);
            windowImportar.Show();
        }

        /// <summary>
        /// Método que llega del infoEmitido, cierra la ventana y lanza la vista previa en Excel del archivo seleccionado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucImportar_InitExcelPreview(object sender, ImportarEventArgs e)
        {
            windowImportar.Close();
            // Digit counts for quantity and amount and the cost flag come from the dialog; the
            // last two arguments are fixed.
            _vm.excelPreview(e.Path, e.DigitosCantidad, e.DigitosImporte, e.IsCosto, true, false);
        }

        #endregion

        #region Botones

        private void button_importar_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves two buttons, chosen by the Name of the original source; any other
            // name does nothing.
            var ctrl = (Button)e.OriginalSource;
            switch (ctrl.Name)
            {
                case "button_excelPreview":
                    excelPreview();
                    break;
                case "button_importar":
                    importar();
                    break;
            }

        }

        private void button_exportar_Click(object sender, RoutedEventArgs e)
        {
            exportar();
        }


        private void comboBox_entidad_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses _vm.Entidad, not the event arguments, so it relies on the view model already
            // holding the new selection. For example, "Pre" hides import and shows preview, "BdP"
            // hides both, and any other entity shows import and hides preview.
            if ((_vm.Entidad.Equals("BdP") || _vm.Entidad.Equals("Pre")))
            {
                button_importar.Visibility = Visibility.Collapsed;
            }
            else
            {
                button_importar.Visibility = Visibility.Visible;
            }
            if (!_vm.Entidad.Equals("Pre"))
            {
                button_excelPreview.Visibility = Visibility.Collapsed;
            }
            else
            {
                button_excelPreview.Visibility = Visibility.Visible;
            }
        }
        #endregion

    }
}
