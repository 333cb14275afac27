/*
 * Drives a paged grid of Word document templates filtered by type, language and search text.
 * initGridPlantillas sets up GrdMgr's columns and paging and binds it to an empty container.
 * loadPlantillasDeDocumentos then makes two chained service calls: a count that sets the grid's
 * total, then a read of only the rows between GrdMgr.BeginCount and GrdMgr.EndCount. The rows are
 * translated and bound, and TerminarAnimacionEspera is raised so the host can stop its wait
 * animation. VerArchivo asks the service for the location of one template's file and opens it.
 * GrdMgr must be assigned before initGridPlantillas or any load runs.
 */
#region Usings
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.WCFClientCommons;
using Infragistics.Controls.Editors;
using Zalvovex.BrickControl.Auxiliares;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas
{
    /// <summary>
    /// ViewModel de Plantillas de Documentos
    /// </summary>
    public class PlantillasDeDocumentosViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised from the load callbacks when loading ends or fails; the hosting control attaches
        /// to it.
        /// </summary>
        public EventHandler TerminarAnimacionEspera;

        Zalvovex.Renrerix.Core.Comunes.PlantillaWord plantilla;

        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Keys passed to GrdMgr for each column; PLANTILLA_IMAGEN keys the button column whose
        /// clicks the hosting control handles.
        /// </summary>
        private const string PLANTILLA_IMAGEN = "Imagen";
        private const string PLANTILLA_TIPO = "TipoDescripcion";
        private const string PLANTILLA_DESCRIPCION = "Descripcion";
        private const string PLANTILLA_NOMBREDOCUMENTO = "NombreDocumento";

        /// <summary>
        /// Tipo, Idioma and SearchText are sent as filters on both the count call and the read
        /// call. Only SearchText raises a change event.
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        public string Idioma
        {
            get { return _idioma; }
            set { _idioma = value; }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }
        /// <summary>
        /// Passed to the ViewFileGeneral call when a file is opened.
        /// </summary>
        public string Entidad
        {
            get { return _entidad; }
            set { _entidad = value; }
        }
        /// <summary>
        /// Starts empty so the grid can be bound before any load; each successful read replaces it
        /// with the rows of the current page.
        /// </summary>
        BusinessContainer<Zalvovex.Renrerix.Core.Comunes.PlantillaWord> containerPlantillas = new BusinessContainer<Zalvovex.Renrerix.Core.Comunes.PlantillaWord>();

        private string _tipo = string.Empty;
        private string _idioma = string.Empty;

        private string _searchText = string.Empty;

        private string _entidad = string.Empty;

        /// <summary>
        /// Constructor del ViewModel
        /// </summary>
        public PlantillasDeDocumentosViewModel()
            : base()
        {

        }

        /// <summary>
        /// Inicialización del grid de plantillas
        /// </summary>
        public void initGridPlantillas()
        {
            // The page size comes from the current user's settings.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            GrdMgr.ClearColumns();
            // The grid is read-only for rows: no add row, no delete and no autosave, while
            // filtering, sorting and grouping stay on.
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.UseAddRowEnd = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;

            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            // Headers are translated here, so they stay in the language that was active when the
            // grid was set up.
            GrdMgr.addColumn(PLANTILLA_TIPO, string.Empty, string.Empty, Utility.Translator.Translate("Sub Tipo"), true, true, 30, 200);
            GrdMgr.addColumn(PLANTILLA_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, true, 20, 300);
            GrdMgr.addColumn(PLANTILLA_NOMBREDOCUMENTO, string.Empty, string.Empty, Utility.Translator.Translate("Nombre Plantilla"), false, true, 15, 300);
            
            GrdMgr.addButtonColumn(PLANTILLA_IMAGEN, string.Empty, string.Empty, Utility.Translator.Translate("Datos"), true, 90);

            GrdMgr.BeginPagination();

            GrdMgr.Start();

            // Binds the still-empty container, so the grid shows no rows until
            // readPlantillasWordCallback supplies a page.
            GrdMgr.SetSource(typeof(Zalvovex.Renrerix.Core.Comunes.PlantillaWord), containerPlantillas);
            GrdMgr.Refresh();
        }


        /// <summary>
        /// Carga la información de las plantillas de documentos
        /// </summary>
        public void loadPlantillasDeDocumentos()
        {
            // First step of a two-step load: the count fixes TotalCount so the pager knows how
            // many pages exist before any rows are read.
            BrickControlService.Begin("CountPlantillasWordGeneral", countPlantillasWordCallback, null, Tipo, Idioma, SearchText);
        }
      
        /// <summary>
        /// Ver archivo
        /// </summary>
        internal void VerArchivo(BusinessObject bo, string usuario)
        {
            string codigo = string.Empty;
            // bo must be a PlantillaWord, or this cast throws; its Codigo is sent as text.
            codigo = ((PlantillaWord)bo).Codigo.ToString();
            BrickControlService.Begin("ViewFileGeneral", VerArchivoBCtlCallback, null, usuario, string.Empty, codigo, Entidad, null);
        }

        private void VerArchivoBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                () =>
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string path = clientEventArgs.LoadResult<string>();
                        // An empty path means the service gave no file, so the user sees a
                        // download error message instead of navigation.
                        if (path != string.Empty)
                        {
                            // Out of browser, the HTML page bridge is not available, so a
                            // hyperlink button is clicked in code to open the path in a new
                            // window.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton hlink = new MyHyperlinkButton();
                                hlink.NavigateUri = new Uri(path);
                                hlink.TargetName = "_blank";
                                hlink.ClickMe();
                            }
                            else
                            {
                                System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(path), "blank");
                            }
                        }
                        else
                        {
                            ChWinZalvovexMessageBox errorFile = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                                "El fichero no se puede descargar. Por favor intentelo mas tarde", 
                                Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK);
                            errorFile.Show();
                        }
                    }
                    else
                    {
                        // A service failure is shown to the user with its own message.
                        Exception e = clientEventArgs.ReturnValue as Exception;

                        ChWinZalvovexMessageBox errorFile = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                            e.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK);
                        errorFile.Show();
                    }

                }
            );
        }

        /// <summary>
        /// Callback de contar PlantillasWord
        /// </summary>
        private void countPlantillasWordCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Runs on the UI thread; on success it sets the total and chains the read call for the
            // current page.
            UiThread.BeginInvoke(
               () =>
               {
                   try
                   {

                       if (!(clientEventArgs.ReturnValue is Exception))
                       {
                           // The count arrives as an untyped ReturnValue and is converted to an
                           // int; a failed conversion ends in the catch below.
                           GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                           // BeginCount and EndCount are read now, after TotalCount is set, so the
                           // read asks for the rows of the page the grid currently shows.
                           BrickControlService.Begin("ReadPlantillasWordGeneral", readPlantillasWordCallback,
                                null, 
                                Tipo,
                                Idioma,
                                SearchText, 
                                GrdMgr.BeginCount, 
                                GrdMgr.EndCount);
                       }
                       else
                       {
                           // On failure the wait animation is stopped first; any exception raised
                           // after it, whatever its type, ends in the catch below.
                           UiThread.BeginInvoke(
                                () =>
                                {
                                    TerminarAnimacionEspera.Invoke(null, null);
                                }
                            );
                           throw clientEventArgs.ReturnValue as FaultException;
                       }
                   }
                   catch (Exception)
                   {
                       // Every failure on this path clears IsBusy and sets a translated load-error
                       // message.
                       this.IsBusy = false;
                       this.MsgException = Utility.Translator.Translate("Error al cargar plantilas");
                   }
               }
           );
        }

        /// <summary>
        /// Callback de leer PlantillasWord
        /// </summary>
        private void readPlantillasWordCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
                delegate
                {
                    try
                    {
                        // Raised before the result is checked, so the wait animation stops on
                        // success and on failure.
                        TerminarAnimacionEspera.Invoke(null, null);
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            // Each row's TipoDescripcion is translated in place before binding, so
                            // the Sub Tipo column shows text in the UI language.
                            this.containerPlantillas = clientEventArgs.LoadResult<BusinessContainer<PlantillaWord>>();
                            foreach (Zalvovex.Renrerix.Core.Comunes.PlantillaWord pw in this.containerPlantillas)
                            {
                                pw.TipoDescripcion = Utility.Translator.Translate(pw.TipoDescripcion);
                            }
                            GrdMgr.SetSource(typeof(Zalvovex.Renrerix.Core.Comunes.PlantillaWord), this.containerPlantillas);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            // A failure becomes an exception, which the catch turns into a
                            // load-error message.
                            throw clientEventArgs.LoadResult<FaultException>();
                        }
                    }
                    catch (Exception)
                    {
                        TerminarAnimacionEspera.Invoke(null, null);
                        this.MsgException = Utility.Translator.Translate("Error al cargar Plantillas");
                    }

                });
        }


        /// <summary>
        /// Indica si hay un error en la grid de plantillas
        /// </summary>
        public bool HasError()
        {
            // Delegates to the grid's own data-error flag.
            return this.GrdMgr.HasDataError;
        }

    }


}
