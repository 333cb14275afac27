/*
 * Requests the priced budget template report from BrickControlService and turns the reply into
 * viewable or saveable content. The service call is asynchronous, and its callback runs on the
 * dispatcher. The callback stores the returned DTO, whose setter copies the bytes into the PDF or
 * XPS array according to the format. An XPS display reply is loaded both into the XpsClient, which
 * fills XpsDocument, and into a book data provider. Once that provider has loaded, a silent PDF
 * request follows, so a PDF copy becomes available for export. init must run first, because it
 * creates the XpsClient and the display-mode list that the rest of the code uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Threading;
using FirstFloor.Documents;
using FirstFloor.Documents.IO;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;
using Newtonsoft.Json;


namespace SlBrickControl.UserControls
{
    public class ReportViewerViewModel:ViewModelBase
    {
        /// <summary>
        /// First fixed document of the loaded XPS package; only the XpsClient completion handler
        /// assigns it here.
        /// </summary>
        private FixedDocument xpsDocument;

        public FixedDocument XpsDocument
        {
            get { return xpsDocument; }
            set 
            { 
                xpsDocument = value;
                OnPropertyChanged("XpsDocument");
            }
        }

        /// <summary>
        /// Created in init; the callback calls LoadXpsDocumentAsync on it, so a display reply that
        /// arrives before init would throw.
        /// </summary>
        private XpsClient xpsClient;
        /// <summary>
        /// Filled by the PlantillaWordReport setter for XPS replies and read by SaveDocument; a
        /// later PDF reply does not clear it.
        /// </summary>
        private byte[] xpsReportArray;
        public byte[] XPSReportArray
        {
            get { return xpsReportArray; }
            private set
            {
                xpsReportArray = value;
                OnPropertyChanged("XPSReportArray");
            }
        }

        private byte[] pdfReportArray;
        public byte[] PDFReportArray
        {
            get { return pdfReportArray; }
            private set
            {
                pdfReportArray = value;
                // A null array also resets the ready flag, so the flag always matches whether PDF
                // bytes are held.
                PDFReportReady = value != null;
                OnPropertyChanged("PDFReportArray");
            }

        }

        /// <summary>
        /// Kept by the first request overload when a stream is supplied, then written by the
        /// callback when a SaveFile reply arrives.
        /// </summary>
        private FileStream fileStream;

        /// <summary>
        /// Selected display mode; init sets it to the first list entry.
        /// </summary>
        private KeyValuePair<VisualMode, string> selectedVisualMode;
        public KeyValuePair<VisualMode, string> SelectionComboVisualizacion
        {
            get { return selectedVisualMode; }
            set
            {
                selectedVisualMode = value;
                OnPropertyChanged("SelectionComboVisualizacion");
            }
        }

        /// <summary>
        /// Rebuilt for every XPS display reply; its Loaded event starts the follow-up PDF request.
        /// </summary>
        private UcReportViewerBookDataProvider provider;
        public UcReportViewerBookDataProvider DataProvider
        {
            get { return provider; }
            set
            {
                provider = value;
                OnPropertyChanged("DataProvider");
            }
        }

        public delegate void DocumentDownloadedEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised by SaveDocument only after the bytes have been written and the stream closed.
        /// </summary>
        public event DocumentDownloadedEventHandler DocumentDownloaded;

        /// <summary>
        /// Set to true when the book provider raises Loaded.
        /// </summary>
        private bool bBookDataProviderReady = false;
        public bool BookDataProviderReady
        {
            get { return bBookDataProviderReady; }
            set
            {
                bBookDataProviderReady = value;
                OnPropertyChanged("BookDataProviderReady");
            }
        }

        private bool bPdfReady = false;
        public bool PDFReportReady
        {
            get { return bPdfReady; }
            private set
            {
                bPdfReady = value;
                OnPropertyChanged("PDFReportReady");
            }
        }

        /// <summary>
        /// Only the parameterless request overload assigns this field; the other overload has a
        /// parameter with the same name, which hides it.
        /// </summary>
        private ActionOnReturnReport action = ActionOnReturnReport.DisplayContent;

        private PlantillaWordReportDTO reportDTO;
        /// <summary>
        /// The setter reads DocumentFormat right away, so assigning null would throw. Formats other
        /// than PDF and XPS leave both arrays unchanged.
        /// </summary>
        public PlantillaWordReportDTO PlantillaWordReport
        {
            get { return reportDTO; }
            private set
            {
                reportDTO = value;
                switch (reportDTO.DocumentFormat)
                {
                    case ConvertFileFormat.PDF:
                        PDFReportArray = reportDTO.ReportArray;
                        break;
                    case ConvertFileFormat.XPS:
                        XPSReportArray = reportDTO.ReportArray;
                        break;
                }
                OnPropertyChanged("PlantillaWordReport");
            }
        }

        private ObservableCollection<KeyValuePair<VisualMode, string>> itemsComboVisualizacion;
        public ObservableCollection<KeyValuePair<VisualMode, string>>
            ItemsComboVisualizacion
        {
            get
            {
                return itemsComboVisualizacion;
            }
            private set
            {
                itemsComboVisualizacion = value;
            }
        }

        /// <summary>
        /// Replacing the client after init leaves the completion handler on the old instance.
        /// </summary>
        public XpsClient XpsClient
        {
            get { return xpsClient; }
            set { xpsClient = value; }
        }


        /// <summary>
        /// Creates the XPS client and fills the display-mode list in a fixed order, which differs
        /// from the enum order. It then selects the first mode and attaches the load-completed
        /// handler to this client instance.
        /// </summary>
        public override void init(Dispatcher uiThread, string screenId)
        {
            base.init(uiThread, screenId);
            xpsClient = new XpsClient();

            itemsComboVisualizacion
            = new ObservableCollection<KeyValuePair<VisualMode, string>>();

            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                            VisualMode.FixedDocumentViewerStyle,
                            Translator.Translate("Desplazamiento Vertical")
                        )
                );
            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                            VisualMode.HStackPanelStyle,
                            Translator.Translate("Desplazamiento Horizontal")
                        )
                );
            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                            VisualMode.RadialPanelRotatedStyle,
                            Translator.Translate("Rotación Circular Radial")
                        )
                );
            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                                VisualMode.RadialPanelStyle,
                                Translator.Translate("Rotación Circular")
                            )
                );
            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                                VisualMode.RandomPanelStyle,
                                Translator.Translate("Disposición al Azar")
                            )
                );
            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                                VisualMode.WrapPanelStyle,
                                Translator.Translate("Panel Envolvente")
                            )
                );
            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                                VisualMode.WrapPanel3DStyle,
                                Translator.Translate("Panel Envolvente (3D)")
                            )
                );
            itemsComboVisualizacion.Add(
                    new KeyValuePair<VisualMode, string>(
                                VisualMode.Book,
                                Translator.Translate("Estilo Libro")
                            )
                );
            // The list was assigned to the backing field, which raises no change notification, so
            // bindings are told here.
            OnPropertyChanged("ItemsComboVisualizacion");

            // Index 0 is the vertical-scroll mode, so that mode is the default.
            SelectionComboVisualizacion = ItemsComboVisualizacion[0];

            xpsClient.LoadXpsDocumentCompleted += new EventHandler<LoadXpsDocumentCompletedEventArgs>(xpsClient_LoadXpsDocumentCompleted);
        }

        /// <summary>
        /// Lets the caller choose the format, the action and whether IsBusy is shown; busy=false
        /// lets the follow-up PDF request run silently.
        /// </summary>
        public void EjecutarPlantillaPresupuestoConPrecios(ConvertFileFormat format, ActionOnReturnReport action, FileStream fs,bool busy)
        {
            IsBusy = busy;
            try
            {
                // With a stream, the stream is kept for the callback and SaveFile is forced; the
                // assignment changes only the parameter, and that parameter is what gets sent.
                if (fs != null)
                {
                    this.fileStream = fs;
                    action = ActionOnReturnReport.SaveFile;
                }
                // Returns at once; the result, or a service error, arrives later in the callback.
                BrickControlService.Begin("EjecutarPlantillaPresupuestoConPrecios",
                    EjecutarPlantillaPresupuestoConPreciosCallBack,
                    null,
                    "SUBD2",
                    "1",
                    format,
                    action
                           );
            }
            catch (Exception e)
            {
                // Reached only for exceptions thrown while starting the call; service failures
                // come back as an Exception ReturnValue instead.
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a generación de plantilla de presupuestos con precios"));
            }
        }

        /// <summary>
        /// Display request: always asks for XPS with DisplayContent and shows busy.
        /// </summary>
        public void EjecutarPlantillaPresupuestoConPrecios()
        {
            IsBusy = true;
            try
            {
                action = ActionOnReturnReport.DisplayContent;
                BrickControlService.Begin("EjecutarPlantillaPresupuestoConPrecios",
                    EjecutarPlantillaPresupuestoConPreciosCallBack,
                    null,
                    "SUBD2",
                    "1",
                    ConvertFileFormat.XPS,
                    action
                           );
            }
            catch (Exception e)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a generación de plantilla de presupuestos con precios"));
            }
        }

        /// <summary>
        /// Switches to the dispatcher before touching any bound property, and routes every outcome
        /// to IsBusy and InformException.
        /// </summary>
        private void EjecutarPlantillaPresupuestoConPreciosCallBack(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
                                                {
                                                    try
                                                    {
                                                        // The service reports failures by returning the
                                                        // exception as the value rather than throwing.
                                                        if (!(clientEventArgs.ReturnValue is Exception))
                                                        {
                                                            // The setter copies ReportArray into the PDF or XPS
                                                            // array, which SaveDocument later reads.
                                                            PlantillaWordReport = (PlantillaWordReportDTO)clientEventArgs.ReturnValue;
                                                            if (PlantillaWordReport.ActionOnReturn ==
                                                                ActionOnReturnReport.DisplayContent && 
                                                                PlantillaWordReport.DocumentFormat == ConvertFileFormat.XPS)
                                                            {
                                                                // The same package reader backs both the XpsClient
                                                                // load and the book provider.
                                                                DefaultZipPackageReader packageReader = new DefaultZipPackageReader(new MemoryStream(PlantillaWordReport.ReportArray));

                                                                LoadXpsDocumentSettings settings = new LoadXpsDocumentSettings();
                                                                xpsClient.LoadXpsDocumentAsync(packageReader, settings);
                                                                this.DataProvider = new UcReportViewerBookDataProvider(packageReader, this);
                                                                // The handler is attached after construction, so the
                                                                // provider's Loaded event drives the PDF follow-up.
                                                                this.DataProvider.Loaded += new EventHandler(DataProvider_Loaded);

                                                            }
                                                            else if(PlantillaWordReport.ActionOnReturn ==
                                                                ActionOnReturnReport.SaveFile)
                                                            {
                                                                // Uses the stream kept by the first overload. If
                                                                // none was kept, Write fails on null and
                                                                // SaveDocument reports the error.
                                                                SaveDocument(fileStream);
                                                            }
                                                            // For XPS display this clears busy before the
                                                            // asynchronous XPS load has finished.
                                                            IsBusy = false;

                                                        }
                                                        else
                                                        {
                                                            IsBusy = false;
                                                            var ex = (Exception) clientEventArgs.ReturnValue;
                                                            InformException = ex;
                                                        }
                                                    }
                                                    catch (Exception exception)
                                                    {
                                                        InformException = exception;
                                                        IsBusy = false;
                                                    }
                                                }));
        }

        /// <summary>
        /// If a report is already held, its current format is written. For example, after the
        /// follow-up PDF reply the held DTO is PDF, so PDF bytes are saved; before that reply, XPS
        /// bytes are saved. Otherwise a PDF is requested and saved when it arrives.
        /// </summary>
        public void ExportDocument(FileStream fs)
        {
            if (PlantillaWordReport != null)
            {
                SaveDocument(fs);
            }
            else
                EjecutarPlantillaPresupuestoConPrecios(ConvertFileFormat.PDF, ActionOnReturnReport.SaveFile, fs, true);
        }

        /// <summary>
        /// Picks the bytes to save from the held DTO's format, writes them, and closes the stream,
        /// so a given stream can be used only once.
        /// </summary>
        private void SaveDocument(FileStream fs)
        {
            try
            {
                IsBusy = true;

                byte[] dataToSave;
                switch (PlantillaWordReport.DocumentFormat)
                {
                    case ConvertFileFormat.PDF:
                        dataToSave = PDFReportArray;
                        break;
                    case ConvertFileFormat.XPS:
                        dataToSave = XPSReportArray;
                        break;
                    default:
                        // Any other format falls back to the DTO's raw bytes.
                        dataToSave = PlantillaWordReport.ReportArray;
                        break;
                }
                // A null array or a closed stream throws here; the catch below reports it.
                fs.Write(dataToSave, 0, dataToSave.Length);
                fs.Flush();
                fs.Close();
                // This clears only the local parameter; the fileStream field keeps its reference.
                fs = null;
                if (DocumentDownloaded != null)
                {
                    DocumentDownloaded.Invoke(this, new EventArgs());
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                InformException = e;
            }
        }

        /// <summary>
        /// Marks the book view ready, then silently requests a PDF with action None. That reply
        /// replaces the held XPS DTO and sets PDFReportReady.
        /// </summary>
        void DataProvider_Loaded(object sender, EventArgs e)
        {
            BookDataProviderReady = true;
            EjecutarPlantillaPresupuestoConPrecios(ConvertFileFormat.PDF,ActionOnReturnReport.None,null,false);
        }

        /// <summary>
        /// On error the previous XpsDocument is kept. Otherwise the first fixed document is shown,
        /// or null if the package has none.
        /// </summary>
        void xpsClient_LoadXpsDocumentCompleted(object sender, LoadXpsDocumentCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                this.InformException = e.Error;
                return;
            }
            this.XpsDocument = e.Document.FixedDocuments.FirstOrDefault();
        }

        /// <summary>
        /// Tooltip texts for the next and previous buttons; this class never assigns them.
        /// </summary>
        private string sToolTipButtonNext;
        public string ToolTipButtonNext
        {
            get
            {
                return sToolTipButtonNext;
            }
            set
            {
                sToolTipButtonNext = value;
                OnPropertyChanged("ToolTipButtonNext");
            }
        }
        private string sToolTipButtonPrevious;
        public string ToolTipButtonPrevious
        {
            get
            {
                return sToolTipButtonPrevious;
            }
            set
            {
                sToolTipButtonPrevious = value;
                OnPropertyChanged("ToolTipButtonPrevious");
            }
        }
    }


}
