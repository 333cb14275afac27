/*
 * Runs data import and export between the client and the BrickControl WCF service. loadInfo fills
 * the entity list and selects its first entry, and exportarExcel and importarExcel send the
 * selected key, so loadInfo must run before they do. Each operation sets IsBusy, starts an
 * asynchronous call with BrickControlService.Begin and returns at once. The callback is moved onto
 * the UI thread, clears IsBusy, and then either opens the returned file path (export and preview)
 * or raises EndImportarExcel with a result message (import). A failure while starting the call or
 * in the reply ends with IsBusy false and a translated MsgException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.ServiceModel;
using System.Windows.Browser;
using System.Windows;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public class ImportarExportarDatosViewModel : ViewModelBase
    {
        #region Constructor ViewModel

        /// <summary>
        /// Does nothing; until loadInfo runs, ItemsComboEntidad is null and the selected key is
        /// null.
        /// </summary>
        public ImportarExportarDatosViewModel()
        {
        }

        /// <summary>
        /// Builds a new entity list on every call, with short codes as keys and translated names as
        /// display text.
        /// </summary>
        public void loadInfo()
        {
            ItemsComboEntidad = new ObservableCollection<KeyValuePair<string, string>>();
            ItemsComboEntidad.Add(new KeyValuePair<string, string>("Cli", Utility.Translator.Translate("Clientes")));
            ItemsComboEntidad.Add(new KeyValuePair<string, string>("Pro", Utility.Translator.Translate("Proveedores")));
            ItemsComboEntidad.Add(new KeyValuePair<string, string>("Tra", Utility.Translator.Translate("Trabajadores")));
            ItemsComboEntidad.Add(new KeyValuePair<string, string>("Art", Utility.Translator.Translate("Artículos")));
            ItemsComboEntidad.Add(new KeyValuePair<string, string>("BdP", Utility.Translator.Translate("Base de datos de precios")));
            ItemsComboEntidad.Add(new KeyValuePair<string, string>("Pre", Utility.Translator.Translate("Presupuestos")));

            // Goes through the property, not the field, so Entidad and EntidadDescripcion are
            // filled too; for example, they become "Cli" and the translated "Clientes". On a
            // repeat call the same pair compares equal, so no notification is raised.
            this.SelectionComboEntidad = this.ItemsComboEntidad[0];
        }
        #endregion

        #region Propiedades
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboEntidad { get; set; }

        private KeyValuePair<string, string> _selectionComboEntidad;
        /// <summary>
        /// The value must have a non-null key and text, since the setter calls ToString on both.
        /// </summary>
        public KeyValuePair<string, string> SelectionComboEntidad
        {
            get { return _selectionComboEntidad; }
            set
            {
                if (!_selectionComboEntidad.Equals(value))
                {
                    _selectionComboEntidad = value;
                    // Keeps Entidad and EntidadDescripcion in step with the selection; their own
                    // setters change only the text and do not change the selection or notify.
                    _entidad = _selectionComboEntidad.Key.ToString();
                    _entidadDescripcion = _selectionComboEntidad.Value.ToString();
                    OnPropertyChanged("SelectionComboEntidad");

                }
            }

        }

        private string _entidad = String.Empty;
        public string Entidad
        {
            get { return _entidad; }
            set { _entidad = value; }
        }

        private string _entidadDescripcion = String.Empty;
        public string EntidadDescripcion
        {
            get { return _entidadDescripcion; }
            set { _entidadDescripcion = value; }
        }
        #endregion

        #region Exportar Excel

        public event EventHandler EndExportarExcel;

        /// <summary>
        /// The catch only covers failures while starting the call; a failure reported by the
        /// service is handled in exportarExcelCallback.
        /// </summary>
        public void exportarExcel(TipoArchivo tipo)
        {
            try
            {
                IsBusy = true;

                // Arguments are positional: the selected entity key, then the file type as its
                // enum name.
                BrickControlService.Begin("ExportarExcel",
                                          exportarExcelCallback,
                                          null,
                                          this.SelectionComboEntidad.Key, tipo.ToString());
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al exportar a Excel");
            }
        }

        /// <summary>
        /// Sends no entity key, only the file type name and the price database id, and shares the
        /// export callback.
        /// </summary>
        public void exportarExcelBBDDPrecios(TipoArchivo tipo, string IdBBDDPrecios)
        {
            try
            {
                IsBusy = true;

                BrickControlService.Begin("ExportarExcelBBDDPrecios",
                                          exportarExcelCallback,
                                          null,
                                          tipo.ToString(), IdBBDDPrecios);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al exportar a Excel");
            }
        }

        /// <summary>
        /// The flags and texts are passed in a fixed order after the file type, project id and
        /// budget id, so that order has to match the service operation's parameters.
        /// </summary>
        public void exportarExcelPresupuesto(TipoArchivo tipo, string projectId, string estimateId,
            string tipoInforme, bool capitulos, bool unidadesObra, bool subdescompuestos, bool unitarios,
            bool descripcionesLargasUnidadesObra, bool descripcionesLargasSubdescompuestos, bool descripcionesLargasUnitarios,
            bool lineasMedicion, string costoOVenta, bool formulasExcel, bool datosExternos)
        {
            try
            {
                IsBusy = true;

                BrickControlService.Begin("ExportarExcelPresupuesto",
                                          exportarExcelCallback,
                                          null,
                                          tipo.ToString(), projectId, estimateId, tipoInforme,
                                          capitulos, unidadesObra, subdescompuestos, unitarios, descripcionesLargasUnidadesObra,
                                          descripcionesLargasSubdescompuestos, descripcionesLargasUnitarios, lineasMedicion,
                                          costoOVenta, formulasExcel, datosExternos);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al exportar a Excel");
            }
        }

        /// <summary>
        /// The reply arrives off the UI thread, so the work is dispatched to it before touching
        /// bound properties or the browser page. A non-exception return value is read as the path
        /// of the produced file.
        /// </summary>
        private void exportarExcelCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string path = clientEventArgs.LoadResult<String>();
                        // The HTML bridge is not available out of browser, so a hyperlink control
                        // is clicked from code to open the file instead of navigating the page
                        // window.
                        if (Application.Current.IsRunningOutOfBrowser)
                        {
                            MyHyperlinkButton myDownload = new MyHyperlinkButton()
                            {
                                NavigateUri = new Uri(path),
                                TargetName = "_blank"
                            };

                            myDownload.ClickMe();
                        }
                        else
                        {
                            HtmlPage.Window.Navigate(new Uri(path), "_blank");
                        }
                        IsBusy = false;
                    }
                    else
                    {
                        IsBusy = false;
                        // Any exception returned by the service is rethrown so the catch below
                        // turns it into the user message; a value that is not a FaultException
                        // fails the cast and lands in the same catch.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al exportar a Excel");
                }
            });
        }

        /// <summary>
        /// Reuses exportarExcelCallback, so the produced file is opened the same way as an export.
        /// It sends the path, two empty strings, aCosto, cantidad and importe.
        /// </summary>
        public void excelPreview(string path, int cantidad, int importe, bool aCosto, bool isNewFormat, bool addToCurrent)
        {
            try
            {
                IsBusy = true;

                BrickControlService.Begin("WriteIntermidiateToExcel",
                                     exportarExcelCallback,
                                     null,
                                     path, String.Empty, String.Empty, aCosto, cantidad, importe);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en la vista previa a excel");
            }
        }
        #endregion

        #region ImportarExcel

        public event EventHandler EndImportarExcel;

        /// <summary>
        /// Sends the selected entity key and the file path, and reports through
        /// importarExcelCallback.
        /// </summary>
        public void importarExcel(string path)
        {
            try
            {
                IsBusy = true;

                BrickControlService.Begin("ImportarExcel",
                                          importarExcelCallback,
                                          null,
                                          this.SelectionComboEntidad.Key, path);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al importar desde Excel");
            }
        }


        /// <summary>
        /// On success, ReturnValue is cast to EstadoImportarExcel and turned into a message. For
        /// example, RaizDuplicada gives the text about the root being defined more than once. Any
        /// state not listed keeps the default "Importación finalizada." These messages are not
        /// translated.
        /// </summary>
        private void importarExcelCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;

                        EstadoImportarExcel resultado = (EstadoImportarExcel)clientEventArgs.ReturnValue;
                        String mensaje = "Importación finalizada.";
                        switch (resultado)
                        {
                            case EstadoImportarExcel.ErrorDeLectura:
                                mensaje = "Error de lectura del archivo Excel";
                                break;

                            case EstadoImportarExcel.RegistroDuplicado:
                                mensaje = "El archivo contiene definciones duplicadas.";
                                break;

                            case EstadoImportarExcel.RaizDuplicada:
                                mensaje = "La raiz del Excel esta definida mas de una vez.";
                                break;

                            case EstadoImportarExcel.DemasiadosNiveles:
                                mensaje = "Demasiados niveles de Capítulos";
                                break;
                        }

                        // Skipped when no handler is attached. The message is passed as the sender
                        // argument with null event args, so handlers have to read sender as a
                        // string.
                        if (EndImportarExcel != null)
                        {
                            EndImportarExcel(mensaje, null);
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        // Same rethrow pattern as the export callback, so service errors end in
                        // the translated import error message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al importar desde Excel");
                }
            });
        }
        #endregion
    }
}
