/*
 * Hosts a report viewer. When loaded, it asks the view model to render the report. When the view
 * model reports an XPS document, the control shows it in a fixed-document viewer and builds a
 * full-text search over it; when the book data provider is ready, it feeds a page-turning book
 * control. A display-mode combo switches between the book and the viewer, and in viewer mode it
 * applies a style looked up in the control's resources. Toolbar handlers step through search
 * matches, keep the book and viewer page numbers in step, export through a save dialog, switch
 * cursor tools, and add or clear underline and highlight annotations on the selected text.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using FirstFloor.Documents;
using FirstFloor.Documents.Annotations;
using FirstFloor.Documents.Annotations.Storage;
using FirstFloor.Documents.Samples.Annotations;
using FirstFloor.Documents.Samples.Converters;
using FirstFloor.Documents.Search;
using FirstFloor.Documents.Controls;
using Zalvovex.Renrerix.Core.Comunes;
using File = System.IO.File;
using FixedDocumentViewer = FirstFloor.Documents.Controls.FixedDocumentViewer;
using HtmlPage = System.Windows.Browser.HtmlPage;
using HttpUtility = System.Windows.Browser.HttpUtility;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using Zalvovex.BrickControl.Silverlight.UserControls;
#endregion

namespace SlBrickControl.UserControls
{
    public partial class UcReportViewer : UserControl, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.IUserControlManager
    {
        #region Declaracion de variables

        /// <summary>
        /// Taken from the XAML resources in InitializeForm, then initialised and subscribed to
        /// once, so every document, provider and error flows through this instance.
        /// </summary>
        private ReportViewerViewModel objVM;

        /// <summary>
        /// Stays null until the view model first raises a change for XpsDocument, and is rebuilt on
        /// each later change of that property.
        /// </summary>
        private FullTextSearch search;
        /// <summary>
        /// Returns the control's XAML Name for the menu manager interface.
        /// </summary>
        public string getName()
        {
            return Name;
        }

        /// <summary>
        /// Always reports success and performs no cleanup.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        /// Returns at once with no regional adaptation.
        /// </summary>
        public void regionalizar()
        {
            return;
        }


        /// <summary>
        /// Compared against VisualMode.Book in the page handlers to decide whether the book drives
        /// the viewer's page number or the viewer drives the book's.
        /// </summary>
        private VisualMode visualMode;

        /// <summary>
        /// Passed to the view model's init, so it must be set before InitializeForm runs.
        /// </summary>
        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {
        }

        private SaveFileDialog sfDlg = new SaveFileDialog();

        /// <summary>
        /// Holds the stream opened from the save dialog in ExecuteReport, which is handed to the
        /// view model for writing the export.
        /// </summary>
        private FileStream fileStream;
        /// <summary>
        /// Backing field for UnderlineAnnotationsService, assigned when EnableUnderline(true) runs.
        /// </summary>
        private AnnotationService underlineAnnotationsService;


        /// <summary>
        /// Name of the default viewer style. It is used as a style resource key and is compared
        /// with the selected mode name to decide whether the cursor tool panels are shown.
        /// </summary>
        private string standardViewerTemplate = VisualMode.FixedDocumentViewerStyle.ToString();
        #endregion

        #region Constructor, Carga y Descarga

        /// <summary>
        /// Leaves ScreenId null, so the view model is initialised without a screen id.
        /// </summary>
        public UcReportViewer()
        {
            InitializeComponent();
            InitializeForm();
        }

        /// <summary>
        /// Assigns ScreenId before InitializeForm because init reads it.
        /// </summary>
        public UcReportViewer(string screenId)
        {
            InitializeComponent();
            ScreenId = screenId;
            InitializeForm();
        }

        /// <summary>
        /// The view model must be resolved and initialised before the handler is attached, and the
        /// ink and cursor controls are primed afterwards, so the control starts with the normal
        /// cursor and underline support on.
        /// </summary>
        private void InitializeForm()
        {

            // Se utiliza de forma automática el ViewModel declarado en el XAML.
            objVM = (ReportViewerViewModel)Resources["ViewModel"];

            // Receives the dispatcher so the view model can raise its changes on the UI thread.
            objVM.init(Dispatcher, ScreenId);
            objVM.PropertyChanged += objVM_PropertyChanged;


            // Fills the colour list with the names of the static Colors properties, such as
            // "Black", which UpdateStrokeColor later turns back into a brush.
            strokeColor.ItemsSource = from property in typeof (Colors).GetProperties() select property.Name;
            strokeColor.SelectedItem = "Black";

            // Items are boxed ints, which strokeSize_SelectionChanged relies on when it casts
            // SelectedItem to int.
            strokeSize.ItemsSource = new[] {1, 2, 3, 4, 6, 8, 10, 12, 15, 20};

            strokeSize.SelectedItem = 3;
            // The normal cursor is the starting tool, so its toggle starts checked.
            CursorNormalButton.IsChecked = true;
            // Attaches an underline annotation service to the viewer for the lifetime of the
            // control.
            EnableUnderline(true);
        }

        /// <summary>
        /// Builds a search over the view model's XPS client and routes partial results and
        /// completion to the two handlers below.
        /// </summary>
        private void InitializeFullTextSearch()
        {
            search = new FullTextSearch(objVM.XpsClient);
            search.SearchTextResultsAvailable += search_SearchTextResultsAvailable;
            search.SearchTextCompleted += search_SearchTextCompleted;
        }

        /// <summary>
        /// Runs when a search finishes. Errors go to the view model, and when an uncancelled search
        /// found nothing, a translated information box says the search has ended.
        /// </summary>
        void search_SearchTextCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                objVM.InformException = e.Error;
                return;
            }

            if (!e.Cancelled)
            {
                // Because each query asks for a single result starting after the current
                // selection, zero matches means there is no further occurrence in that direction.
                if (search.Matches.Count() == 0)
                {

                    new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(
                               Utility.Translator.Translate("Información"),
                               Utility.Translator.Translate("La búsqueda ha sido finalizada."),
                               Zalvovex.BrickControl.Util.Constantes.InformMessageType.Information,
                               Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
                }
            }
        }

        /// <summary>
        /// Selects the first match and scrolls to its start; the next click starts from this
        /// selection, so repeated clicks walk through the matches.
        /// </summary>
        void search_SearchTextResultsAvailable(object sender, SearchTextEventArgs e)
        {
            // Process exceptions and cancellations.
            if (e.Error != null)
            {
                objVM.InformException = e.Error;
                return;
            }

            if (!e.Cancelled)
            {
                // Only one match is expected because Search sets MaxResults to 1.
                var startMatch = e.Matches.FirstOrDefault();

                if (startMatch != null)
                {
                    viewer.TextSelection.Select(startMatch);
                    viewer.BringIntoView(startMatch.Start);
                }
            }
        }

        #endregion

        #region Funciones de la barra de busqueda

        /// <summary>
        /// Case-insensitive single-result search that begins at the current selection, or at a
        /// document end when nothing is selected.
        /// </summary>
        private void Search(SearchDirection direction)
        {
            // Retrieve the text to use in the search and search in a case insensitive manner.
            if (String.IsNullOrEmpty(TextSearch.Text))
            {
                // Empty or null text starts no search and keeps any running one.
                return;
            }
            // Cancels any pending search so that results from an older query cannot move the
            // selection after this one starts.
            search.CancelAsync();

            var query = new FullTextSearchQuery(TextSearch.Text)
            {
                ComparisonMethod = StringComparison.CurrentCultureIgnoreCase,
                Direction = direction,
                MaxResults = 1
            };

            // For Previous with no selection, the pointer at Int32.MaxValue page and offset lies
            // past all text, so the backward search covers the whole document; otherwise it starts
            // at the selection start so the current match is skipped.
            if (direction == SearchDirection.Previous)
            {

                if (viewer.TextSelection.IsEmpty)
                {
                    query.StartPosition = new TextPointer(Int32.MaxValue, Int32.MaxValue);
                }
                else
                {
                    query.StartPosition = viewer.TextSelection.Start;
                }
            }
            else
            {
                // For Next, the default pointer is used when nothing is selected; otherwise the
                // search starts at the selection end so the current match is not found again.
                if (viewer.TextSelection.IsEmpty)
                {
                    query.StartPosition = new TextPointer();
                }
                else
                {
                    query.StartPosition = viewer.TextSelection.End;
                }
            }

            // Returns immediately; the outcome arrives through the results and completion
            // handlers.
            search.SearchTextAsync(viewer.FixedDocument, query);
        }

        private void SearchNextButton_Click(object sender, RoutedEventArgs e)
        {
            Search(SearchDirection.Next);
        }

        private void SearchPreviousButton_Click(object sender, RoutedEventArgs e)
        {
            Search(SearchDirection.Previous);
        }

        #endregion

        #region Funciones de la barra de navegacion del libro

        /// <summary>
        /// Page Turning Animation and then scrolling to page in viewer
        /// </summary>
        private void navigationToolbarBook_NextPageButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the page-turn animation is reported through the view model
                // instead of escaping the click handler.
                book.AnimateToNextPage(500);
            }
            catch (System.Exception ex)
            {
                objVM.InformException = ex;
            }
        }

        /// <summary>
        /// Page Turning Animation and then scrolling to page in viewer
        /// </summary>
        private void navigationToolbarBook_PreviousPageButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Same error routing as the next-page handler.
                book.AnimateToPreviousPage(500);
            }
            catch (System.Exception ex)
            {
                objVM.InformException = ex;
            }
        }

        /// <summary>
        /// Inicializa las páginas cuando el libro ha cambiado de página
        /// </summary>
        private void book_OnPageTurned(int leftPageIndex, int rightPageIndex)
        {

            int currentSheetIndex = book.CurrentSheetIndex;

            //si estamos dentro del libro se visualizan juntas en el libro y en el visor normal
            navigationToolbarBook.PageNumber = leftPageIndex + 1;

            // In book mode the book drives the viewer. Past the cover (rightPageIndex > 1), the
            // viewer shows the left page one-based, for example leftPageIndex 4 gives page 5; on
            // the cover it shows page 1.
            if (visualMode == VisualMode.Book)
            {
                if (rightPageIndex > 1)
                {
                    viewer.PageNumber = leftPageIndex + 1;

                }
                else
                {
                    //si estamos en la portada se visualizan por separado en el visor normal
                    viewer.PageNumber = 1;
                }
            }
        }

        private void viewer_PageNumberChanged(object sender, PageNumberChangedEventArgs e)
        {
            // Outside book mode the viewer drives the book. Integer division maps a page to a
            // sheet: page 5 gives sheet 2 and a toolbar number of 4, and page 1 gives sheet 0 and
            // a toolbar number of 0.
            if (visualMode != VisualMode.Book)
            {
                book.CurrentSheetIndex = e.PageNumber / 2;
                navigationToolbarBook.PageNumber = book.CurrentSheetIndex * 2;
            }
        }
        #endregion

        #region Operaciones del usercontrol

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starts rendering the report; the document and book data arrive later through
                // objVM_PropertyChanged, and failures are reported through InformException.
                objVM.EjecutarPlantillaPresupuestoConPrecios();
            }
            catch (Exception ex)
            {
                objVM.InformException = ex;
            }
        }

        #endregion

        #region Funciones que responden a eventos del viewmodel

        /// <summary>
        /// Reacts to the view model by property name string, so these literals must match the names
        /// the view model raises.
        /// </summary>
        private void objVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "XpsDocument")
            {
                // The document is assigned before the search is built so the new search works on
                // the XPS client that produced it.
                viewer.FixedDocument = objVM.XpsDocument;
                
                InitializeFullTextSearch();
            }
            else if (e.PropertyName == "BookDataProviderReady")
            {
                // Skips the data when the book element is not available.
                if (book != null)
                {
                    book.SetData(objVM.DataProvider);
                }
            }
        }
        #endregion

        #region Funciones del cambio del Combobox  de modos de visualizacion
        /// <summary>
        /// Returns early while the viewer is not yet available. Otherwise it shows the book or the
        /// viewer according to the selected mode.
        /// </summary>
        private void objComboBoxModoVisualizacion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (viewer == null)
            {
                return;
            }

            object a = objVM.SelectionComboVisualizacion;

            if (a != null)
            {

                // The selected item is cast to a mode–text pair, so any other item type throws
                // here.
                KeyValuePair<VisualMode, string> c = (KeyValuePair<VisualMode, string>)a;

                var modo = c.Key.ToString();

                // Book mode hides the viewer and the cursor panels, since the cursor tools act
                // only on the viewer.
                if (modo == VisualMode.Book.ToString())
                {
                    //visibilidad del visor y del libro                    
                    viewer.Visibility = Visibility.Collapsed;
                    book.Visibility = Visibility.Visible;
                    navigationToolbarBook.Visibility = Visibility.Visible;
                    navigationToolbarViewer.Visibility = Visibility.Collapsed;
                    Visibility visibilityCursor = Visibility.Collapsed;
                    OpcionesTipoCursorPanel.Visibility = visibilityCursor;
                    CursorTypesPanel.Visibility = visibilityCursor;
                }
                else
                {
                    //visibilidad del visor y del libro
                    viewer.Visibility = Visibility.Visible;
                    book.Visibility = Visibility.Collapsed;
                    navigationToolbarBook.Visibility = Visibility.Collapsed;
                    navigationToolbarViewer.Visibility = Visibility.Visible;
                    // Cursor panels stay visible only for the standard viewer style. The mode name
                    // is then used as a style key, so each non-book mode name needs a matching
                    // Style in the resources.
                    Visibility visibility = modo == standardViewerTemplate ? Visibility.Visible : Visibility.Collapsed;
                    CursorTypesPanel.Visibility = visibility;                    
                    OpcionesTipoCursorPanel.Visibility = visibility;
                    CursorTypesPanel.Visibility = visibility;
                    SetViewerStyle(modo);
                }
            }
        }

        #endregion

        /// <summary>
        /// Export handler driven by the button Tag. For example, Tag "PDF" becomes "pdf" and a
        /// filter of the translated word plus " pdf|*.pdf"; an extension not in the switch keeps
        /// the XPS format and the re-render path.
        /// </summary>
        private void ExecuteReport(object sender, RoutedEventArgs e)
        {
            string extensionchoosen = ((sender as Button).Tag).ToString().ToLower();

            string filter = string.Format(Utility.Translator.Translate("Ficheros") + " {0}|*.{0}", extensionchoosen);
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = extensionchoosen,
                Filter = filter,
            };

            ConvertFileFormat fileFormat = Zalvovex.Renrerix.Core.Comunes.ConvertFileFormat.XPS;

            // Only xps and pdf clear this flag and go through ExportDocument; the other formats
            // re-run the report template with the chosen format.
            bool breakCarriageReturns = true;
            switch (extensionchoosen)
            {
                case "xps":
                    fileFormat = ConvertFileFormat.XPS;
                    breakCarriageReturns = false;
                    break;

                case "pdf":
                    fileFormat = ConvertFileFormat.PDF;
                    breakCarriageReturns = false;
                    break;

                case "doc":
                    fileFormat = ConvertFileFormat.DOC;
                    break;

                case "docx":
                    fileFormat = ConvertFileFormat.DOCX;
                    break;

                case "html":
                    fileFormat = ConvertFileFormat.HTML;
                    break;

                case "rtf":
                    fileFormat = ConvertFileFormat.RTF;
                    break;

                case "tiff":
                    fileFormat = ConvertFileFormat.TIFF;
                    break;
            }

            // ShowDialog returns a nullable bool, and only an explicit true opens the file;
            // cancelling does nothing.
            var result = saveFileDialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                // The stream is stored in the field and handed to the view model, which writes the
                // export into it.
                fileStream = (FileStream)saveFileDialog.OpenFile();

                if (breakCarriageReturns)
                {
                    // Re-runs the priced template for the chosen format with the SaveFile action,
                    // writing to the opened stream.
                    objVM.EjecutarPlantillaPresupuestoConPrecios(fileFormat, ActionOnReturnReport.SaveFile, fileStream, true);
                }
                else
                {
                    //estas dos últimas opciones de exportación se deben de hacer solo desde un XPSDocument
                    //es decir, a partir de un array de bytes del resulset del xps document se crea otro
                    //el xps document se ha obtenido a la hora de renderizar el informe, pero lo debenos de crear cuando queremos exportar 
                    //el documento
                    objVM.ExportDocument(fileStream);
                }
            }
        }

        /// <summary>
        /// Replaces the viewer's ControlTemplate from the resources by key, unlike SetViewerStyle,
        /// which replaces the Style.
        /// </summary>
        private void SetTemplateStyle(string key)
        {
            // Switch styles by properly selecting the fixed document viewer template.
            ControlTemplate template = (ControlTemplate)Resources[key];
            viewer.Template = template;
        }


        #region Funcionalidades de Selección de texto
        #region declaraciones de variables

        /// <summary>
        /// With true, creates a new store that can build underline annotations and attaches a new
        /// service to the viewer; with false, disables the current service if one exists.
        /// </summary>
        private void EnableUnderline(bool enable)
        {
            if (enable)
            {
                AnnotationStore annotationStore = new AnnotationStore();

                annotationStore.RegisterFactory(new UnderlineFactory());

                this.UnderlineAnnotationsService = new AnnotationService(this.viewer);
                this.UnderlineAnnotationsService.Enable(annotationStore);
            }
            else
            {
                if (this.UnderlineAnnotationsService != null)
                {
                    this.UnderlineAnnotationsService.Disable();
                }
            }
        }

        /// <summary>
        /// Used by the underline and clear-annotation buttons to reach the service created in
        /// EnableUnderline.
        /// </summary>
        public AnnotationService UnderlineAnnotationsService
        {
            get
            {
                return this.underlineAnnotationsService;
            }
            set
            {
                this.underlineAnnotationsService = value;
            }
        }
        #endregion

        #region Funcionalidades de Cambio de tipo de cursor
        /// <summary>
        /// Normal cursor: text selection is off and the standard style is applied.
        /// </summary>
        private void CursorNormalButton_Click(object sender, RoutedEventArgs e)
        {
            this.viewer.TextSelection.IsEnabled = false;
            SetViewerStyle(standardViewerTemplate);
            ToggleButtonsTipoCursor((sender as System.Windows.Controls.Primitives.ToggleButton).Tag + "");
        }

        /// <summary>
        /// Clears the current style first, then applies the magnifier style from the resources.
        /// </summary>
        private void CursorLupaButton_Click(object sender, RoutedEventArgs e)
        {
            this.viewer.Style = null;
            ToggleButtonsTipoCursor((sender as System.Windows.Controls.Primitives.ToggleButton).Tag + "");
            SetViewerStyle("MagnifierFixedDocumentViewerStyle");
        }

        /// <summary>
        /// Same as the normal cursor except that text selection is enabled, which the annotation
        /// and copy buttons act on.
        /// </summary>
        private void CursorSeleccionTextoButton_Click(object sender, RoutedEventArgs e)
        {
            this.viewer.TextSelection.IsEnabled = true;
            SetViewerStyle(standardViewerTemplate);
            ToggleButtonsTipoCursor((sender as System.Windows.Controls.Primitives.ToggleButton).Tag + "");
        }

        /// <summary>
        /// Applies the ink style and leaves the text selection setting as it is.
        /// </summary>
        private void CursorDibujoButton_Click(object sender, RoutedEventArgs e)
        {
            ToggleButtonsTipoCursor((sender as System.Windows.Controls.Primitives.ToggleButton).Tag + "");
            SetViewerStyle("InkFixedDocumentViewerStyle");
        }

        /// <summary>
        /// Looks up the style by resource key and assigns it to the viewer.
        /// </summary>
        private void SetViewerStyle(string sStyleName)
        {
            Style style = (Style)Resources[sStyleName];
            viewer.Style = style;
        }

        /// <summary>
        /// Tags are compared as strings, and appending "" turns a null Tag into an empty string.
        /// Only the matching toggle is checked and only the matching option panel is shown, and
        /// every child must be a ToggleButton or StackPanel respectively, or the cast fails.
        /// </summary>
        private void ToggleButtonsTipoCursor(string selectedCursorType)
        {
            foreach (System.Windows.Controls.Primitives.ToggleButton tb in CursorTypesPanel.Children)
            {
                if (((tb.Tag) + "") != selectedCursorType)
                {
                    tb.IsChecked = false;
                }
                else
                {
                    tb.IsChecked = true;
                }
            }

            foreach (StackPanel stp in OpcionesTipoCursorPanel.Children)
            {
                Visibility visibility = ((stp.Tag) + "") == selectedCursorType ? Visibility.Visible : Visibility.Collapsed;

                stp.Visibility = visibility;
            }
        }
        #endregion

        #region Funcionalidades de Cambio de selección si es objetoi o Conjunto de objetos
        /// <summary>
        /// Opens a web search for the selected text in a new window, with the text URL-encoded into
        /// the query. Out of browser it goes through a hyperlink button instead of the host page
        /// window, and errors are reported.
        /// </summary>
        private void SearchBingButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TextSelection selection = viewer.TextSelection;

                if (selection != null && !String.IsNullOrEmpty(selection.Text))
                {
                    var uri = new Uri(String.Format("http://www.bing.com/search?q={0}", HttpUtility.UrlEncode(selection.Text)));

                    if (Application.Current.IsRunningOutOfBrowser)
                    {
                        new MyHyperlinkButton { NavigateUri = uri, TargetName = "_blank" }.ClickMe();
                    }
                    else
                    {
                        HtmlPage.Window.Navigate(uri, "_blank");
                    }
                }
            }
            catch (Exception ex)
            {
                objVM.InformException = ex;
            }
        }

        /// <summary>
        /// Same flow as the other search-engine button, but without exception handling.
        /// </summary>
        private void SearchGoogleButton_Click(object sender, RoutedEventArgs e)
        {
            TextSelection selection = viewer.TextSelection;

            if (selection != null && !String.IsNullOrEmpty(selection.Text))
            {
                var uri = new Uri(String.Format("http://www.google.com/search?q={0}", HttpUtility.UrlEncode(selection.Text)));

                if (Application.Current.IsRunningOutOfBrowser)
                {
                    new MyHyperlinkButton { NavigateUri = uri, TargetName = "_blank" }.ClickMe();
                }
                else
                {
                    HtmlPage.Window.Navigate(uri, "_blank");
                }
            }
        }
        #endregion

        private void strokeColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking a colour turns the erase toggle off before applying the colour.
            eraseInk.IsChecked = false;
            UpdateStrokeColor();
        }

        private void strokeSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InkEditorSettings settings = (InkEditorSettings)Resources["InkEditorSettings"];
            // The chosen size sets both stroke dimensions, so 6 gives a 6 by 6 stroke.
            settings.StrokeHeight = settings.StrokeWidth = (int)strokeSize.SelectedItem;
        }

        private void eraseInk_Checked(object sender, RoutedEventArgs e)
        {
            InkEditorSettings settings = (InkEditorSettings)Resources["InkEditorSettings"];
            // The stroke colour stays null while the erase toggle is checked; unchecking it
            // restores the colour from the combo.
            settings.StrokeColor = null;
        }

        private void eraseInk_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateStrokeColor();
        }

        private void UpdateStrokeColor()
        {
            InkEditorSettings settings = (InkEditorSettings)Resources["InkEditorSettings"];
            StringToSolidColorBrushConverter converter = new StringToSolidColorBrushConverter();

            // Converts the selected colour name, such as "Black", into a brush with the invariant
            // culture and keeps only its Color.
            var colorBrush = (SolidColorBrush)converter.Convert(strokeColor.SelectedItem, typeof(SolidColorBrush), null, CultureInfo.InvariantCulture);
            settings.StrokeColor = colorBrush.Color;
        }

        private void SubrayarButton_Click(object sender, RoutedEventArgs e)
        {
            // Needs both the underline service and a selection, and clears the selection after
            // underlining.
            if (this.UnderlineAnnotationsService != null && this.viewer.TextSelection != null)
            {
                Underline.CreateUnderlineForSelection(this.UnderlineAnnotationsService);
                this.viewer.TextSelection.Unselect();
            }
        }

        private void ResaltarButton_Click(object sender, RoutedEventArgs e)
        {
            TextSelection selection = this.viewer.TextSelection;

            if (selection != null)
            {
                // Highlighting uses the annotation service attached to the selection's text
                // container and only proceeds when that service is enabled.
                AnnotationService annotationService = AnnotationService.GetService(selection.TextContainer);
                if ((annotationService != null) && annotationService.IsEnabled)
                {
                    AnnotationHelper.CreateHighlightForSelection(annotationService);
                    selection.Unselect();
                }

                if (selection.TextContainer != null)
                {
                    // Returns focus to the document text container after the action.
                    selection.TextContainer.Focus();
                }
            }
        }

        private void SeleccionarPaginaButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.viewer.TextSelection != null)
            {
                // Selects from offset 0 to int.MaxValue on the page of the current text container,
                // which spans all of that page's text.
                int pageNumber = this.viewer.TextSelection.TextContainer.PageNumber;
                this.viewer.TextSelection.Select(new TextPointer(pageNumber, 0), new TextPointer(pageNumber, int.MaxValue));
            }
        }

        private void CopiarSeleccionButton_Click(object sender, RoutedEventArgs e)
        {
            TextSelection selection = this.viewer.TextSelection;

            if (selection != null)
            {
                // Copies the selected text to the clipboard and then returns focus to the text
                // container.
                FirstFloor.Documents.Controls.Clipboard.SetText(selection.Text);

                if (selection.TextContainer != null)
                {
                    selection.TextContainer.Focus();
                }
            }
        }

        private void QuitarAnotacionesButton_Click(object sender, RoutedEventArgs e)
        {
            TextSelection selection = this.viewer.TextSelection;

            if (selection != null)
            {
                if (this.UnderlineAnnotationsService != null)
                {
                    // Underlines are cleared through this control's own service, and highlights
                    // through the container's service; the selection is cleared only when the
                    // highlight service is present and enabled.
                    Underline.ClearUnderlinesForSelection(this.UnderlineAnnotationsService);
                }

                AnnotationService annotationService = AnnotationService.GetService(selection.TextContainer);
                if ((annotationService != null) && annotationService.IsEnabled)
                {
                    AnnotationHelper.ClearHighlightsForSelection(annotationService);
                    selection.Unselect();
                }
            }
        }

        #endregion
    }
}
