/*
 * Lets the user pick a Word template and print one document with it. Each init method passes
 * document keys and a template type code to ImprimirPlantillasViewModel and stores the same code
 * as "TipoPlantilla" in UcCodeDescription.Session. The type and language combos store
 * "OrigenPlantilla" and "Idioma" there too. When the view model raises CargarAvancesDeProyecto or
 * CargarAmpliaciones, a child window asks for a progress date or an extension, and the answer goes
 * back for printing. UcReportViewerBookDataProvider loads an XPS package asynchronously and fills
 * page viewers on demand.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using FirstFloor.Documents;
using System.Linq;
using System.Windows.Media;
using MitsuControls = SLMitsuControls;
using FirstFloor.Documents.IO;
using FirstFloor.Documents.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Browser;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Infragistics.Controls.Editors;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.ImputacionCostos;




namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public partial class UcImprimirPlantillas : UserControl
    {
        /// <summary>
        /// View model taken from the XAML resources, and every action in this control goes through
        /// it.
        /// </summary>
        ImprimirPlantillasViewModel vm;

        public event EventHandler CargarAvancesDeProyecto;

        #region Constructores
        public UcImprimirPlantillas()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(UcImprimirPlantillas_Loaded);
            // Read after InitializeComponent, because the "ViewModel" resource is created from
            // XAML there.
            vm = (ImprimirPlantillasViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);
            // These subscriptions let the view model ask the view to open selection dialogs. The
            // answers come back through avanceDeProyectoFecha_AceptarAvanceDeProyecto and
            // ucSeleccionarAmpliacion_RetornarAmpliacion.
            vm.CargarAvancesDeProyecto += new EventHandler(vm_CargarAvancesDeProyecto);
            vm.CargarAmpliaciones += new EventHandler(vm_CargarAmpliaciones);
            estilizar();
        }

        void UcImprimirPlantillas_Loaded(object sender, RoutedEventArgs e)
        {
            // Points the popup-blocker help link at the Spanish page when the current user's
            // language, upper-cased, is "ES", and at the English page for any other language.
            // Assumes CurrentUser is a Seguridad.Usuario.
            hyperlinkDisablePopupBlocker.NavigateUri = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)UserInfo.CurrentUser).Idioma.ToUpper() == "ES" ?
                     new Uri("http://es.wiki.docs-site.example/faqs/-como-desactivo-el-bloqueador-de-pop-ups") :
                     new Uri("http://en.wiki.docs-site.example/faqs/disable-popup-blocker");

        }
        /// <summary>
        /// Each init entry point passes the same type code to the view model and to
        /// setTipoPlantilla, so both sides agree on the template type. A budget uses "PO".
        /// </summary>
        public void initPresupuesto(string obra, string presupuesto)
        {
            vm.initPresupuesto(obra, presupuesto, "PO");
            setTipoPlantilla("PO");
        }
        /// <summary>
        /// A project progress print uses "MP" and also takes the progress date.
        /// </summary>
        public void initAvance(string obra, string presupuesto, DateTime fecha)
        {
            vm.initAvance(obra, presupuesto, fecha, "MP");
            setTipoPlantilla("MP");
        }
        /// <summary>
        /// A certification print uses "MC" with the certification number and date.
        /// </summary>
        public void initCertificacion(string obra, string presupuesto, int certificacion, DateTime fecha)
        {
            vm.initCertificacion(obra, presupuesto, certificacion, fecha, "MC");
            setTipoPlantilla("MC");
        }
        /// <summary>
        /// Reuses the view model's certification setup but with the code "Certificacion" instead of
        /// "MC", so a different template type is recorded.
        /// </summary>
        public void initFacturaCertificacion(string obra, string presupuesto, int certificacion, DateTime fecha)
        {
            vm.initCertificacion(obra, presupuesto, certificacion, fecha, "Certificacion");
            setTipoPlantilla("Certificacion");
        }
        /// <summary>
        /// A manual sales invoice is identified by company, series and number, with type code
        /// "Manuales".
        /// </summary>
        public void initFacturaVenta(string empresa, string serie, long numero)
        {
            vm.initFacturaVenta(empresa, serie, numero, "Manuales");
            setTipoPlantilla("Manuales");
        }
        /// <summary>
        /// A purchase order is identified by company, document type and correlative number, with
        /// type code "PCompra".
        /// </summary>
        public void initPedidoDeCompra(string codEmpresa, string tipoDocumento, long nroCorrelativo)
        {
            vm.initPedidoDeCompra(codEmpresa, tipoDocumento, nroCorrelativo, "PCompra");
            setTipoPlantilla("PCompra");
        }
        /// <summary>
        /// A materials receipt takes the whole purchase invoice rather than its keys, with type
        /// code "Compra".
        /// </summary>
        public void initRecepcionDeMateriales(FacturaDeCompra facturaDeCompra)
        {
            vm.RecepcionDeMateriales(facturaDeCompra, "Compra");
            setTipoPlantilla("Compra");
        }

        #endregion

        #region Eventos:
        //Botón de acción: Imprimir
        private void buttonImprimir_Click(object sender, RoutedEventArgs e)
        {
            // Three outcomes: if dataOk fails nothing happens, an empty code shows the translated
            // "does not exist" error, and a code with no selected object also does nothing.
            if (this.ucCodeDescriptionPlantilla.dataOk())
            {
                if (ucCodeDescriptionPlantilla.SelectedCode != String.Empty)
                {
                    if (this.ucCodeDescriptionPlantilla.SelectedObject != null)
                    {
                        // The `as` cast yields null when the selected object is not a
                        // PlantillaWord, and the view model then receives a null template.
                        vm.Plantilla = this.ucCodeDescriptionPlantilla.SelectedObject as PlantillaWord;
                        vm.Imprimir();
                    }
                }
                else
                {
                    this.ucCodeDescriptionPlantilla.SetErrorText(Utility.Translator.Translate("El valor seleccionado no existe"));
                }
            }
        }
        #endregion


        #region gestionar los campos de búsqueda:

        #region Gestionar las listas desplegables para los filtros:
        //Eliminar texto escrito en los campoa de búsquedas
        private void clearBusqueda()
        {
            // Clears both the picker and vm.Plantilla, so a template chosen under the previous
            // filter is not kept.
            ucCodeDescriptionPlantilla.clear();
            vm.Plantilla = null;
        }
        //Gestionar el cambio de opción de búsqueda: tipo
        private void tipo_Change(object sender, SelectionChangedEventArgs e)
        {
            this.clearBusqueda();
            // Runs after clearing and stores the key of the newly selected type as
            // "OrigenPlantilla".
            setOrigenPlantilla(vm.SelectionComboTipos.Key);
        }

        private void setOrigenPlantilla(String origen)
        {
            // Checks first so that an existing key is overwritten instead of being added a second
            // time.
            if (!UcCodeDescription.Session.ContainsKey("OrigenPlantilla"))
            {
                UcCodeDescription.Session.Add("OrigenPlantilla", origen);
            }
            else
            {
                UcCodeDescription.Session["OrigenPlantilla"] = origen;
            }
        }
        private void setTipoPlantilla(String sTipo)
        {
            // Every listed code gets the same add-or-replace under "TipoPlantilla". Any other code
            // falls to default and leaves the earlier value in Session, so setTipoPlantilla("XX")
            // after "PO" keeps "PO".
            switch (sTipo)
            {
                case "PO":
                    if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                    {
                        UcCodeDescription.Session.Add("TipoPlantilla", sTipo);
                    }
                    else
                    {
                        UcCodeDescription.Session["TipoPlantilla"] = sTipo;
                    }
                    break;
                case "MP":
                    if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                    {
                        UcCodeDescription.Session.Add("TipoPlantilla", sTipo);
                    }
                    else
                    {
                        UcCodeDescription.Session["TipoPlantilla"] = sTipo;
                    }
                    break;
                case "MC":
                    if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                    {
                        UcCodeDescription.Session.Add("TipoPlantilla", sTipo);
                    }
                    else
                    {
                        UcCodeDescription.Session["TipoPlantilla"] = sTipo;                       
                    }
                    break;   
                     case "Certificacion":
                    if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                    {
                        UcCodeDescription.Session.Add("TipoPlantilla", sTipo);
                    }
                    else
                    {
                        UcCodeDescription.Session["TipoPlantilla"] = sTipo;                       
                    }
                    break;  
                case "Manuales":
                    if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                    {
                        UcCodeDescription.Session.Add("TipoPlantilla", sTipo);
                    }
                    else
                    {
                        UcCodeDescription.Session["TipoPlantilla"] = sTipo;
                    }
                    break; 
                case "PCompra":
                    if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                    {
                        UcCodeDescription.Session.Add("TipoPlantilla", sTipo);
                    }
                    else
                    {
                        UcCodeDescription.Session["TipoPlantilla"] = sTipo;
                    }
                    break; 
                case "Compra":
                    if (!UcCodeDescription.Session.ContainsKey("TipoPlantilla"))
                    {
                        UcCodeDescription.Session.Add("TipoPlantilla", sTipo);
                    }
                    else
                    {
                        UcCodeDescription.Session["TipoPlantilla"] = sTipo;
                    }
                    break;
                default:
                    break;

            }            
        }



        //Gestionar el cambio de idioma
        private void idioma_Change(object sender, SelectionChangedEventArgs e)
        {
            this.clearBusqueda();
            // Joins the selected key and value with a hyphen. For example, key "es" and value "ES"
            // are stored as "es-ES".
            setIdiomaPlantilla(vm.SelectionComboIdiomas.Key + "-" + vm.SelectionComboIdiomas.Value);
        }

        private void setIdiomaPlantilla(String idioma)
        {
            // Same add-or-replace pattern as setOrigenPlantilla, under the key "Idioma".
            if (!UcCodeDescription.Session.ContainsKey("Idioma"))
            {
                UcCodeDescription.Session.Add("Idioma", idioma);
            }
            else
            {
                UcCodeDescription.Session["Idioma"] = idioma;
            }
        }
        //Estilizado de objetos de la aplicación.
        public void estilizar()
        {
            Estilos.Estilizar.recorrerControles(Content);

        }
        #endregion

        #endregion

        #region Trata la carga de los avances de proyecto

        void vm_CargarAvancesDeProyecto(object sender, EventArgs e)
        {
            // The dialog gets the view model's company, document type and number, so it lists the
            // progress dates of the document being printed.
            UcImprimirPlantillaPedidoSubcontrata ucAvancesDeProyectoFecha = new UcImprimirPlantillaPedidoSubcontrata(this.vm.Empresa, this.vm.TipoDocumento, this.vm.Numero);

            //Definir el evento de aceptar avance de proyecto
            ucAvancesDeProyectoFecha.AceptarAvanceDeProyecto += new EventHandler(avanceDeProyectoFecha_AceptarAvanceDeProyecto);

            ZalvovexChildWindow ventana = new ZalvovexChildWindow(Utility.Translator.Translate("Seleccionar Avance de Proyecto"), ucAvancesDeProyectoFecha);
            // Showing the window does not wait for the answer. Printing continues in
            // avanceDeProyectoFecha_AceptarAvanceDeProyecto when the user accepts.
            ventana.Show();
        }

        
        #endregion

        void vm_CargarAmpliaciones(object sender, EventArgs e)
        {
            // Same pattern for extensions: UcSeleccionarAmpliacion reports the chosen id as the
            // sender of RetornarAmpliacion.
            UcSeleccionarAmpliacion ucSeleccionarAmpliacion = new UcSeleccionarAmpliacion(this.vm.Empresa, this.vm.TipoDocumento, this.vm.Numero);

            //Definir el evento de retornar ampliación
            ucSeleccionarAmpliacion.RetornarAmpliacion += new EventHandler(ucSeleccionarAmpliacion_RetornarAmpliacion);

            ZalvovexChildWindow ventana = new ZalvovexChildWindow(Utility.Translator.Translate("Seleccionar ampliación"), ucSeleccionarAmpliacion);
            ventana.Show();
        }

        void ucSeleccionarAmpliacion_RetornarAmpliacion(object sender, EventArgs e)
        {
            try
            {
                // The unboxing cast only succeeds when sender is a boxed int. A failed cast, or
                // any exception from imprimirPedido, ends in the translated message on
                // MsgException.
                vm.AmpliacionId = (int) sender;
                vm.imprimirPedido();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al listar las ampliaciones");
            }
        }

        void avanceDeProyectoFecha_AceptarAvanceDeProyecto(object sender, EventArgs e)
        {
            try
            {
                // sender must be a boxed DateTime, as sent by
                // UcImprimirPlantillaPedidoSubcontrata. Cast or print failures become the
                // translated message on MsgException.
                vm.Fecha = (DateTime)sender;
                vm.imprimirPedidoControlSubcontrata();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al obtener la fecha del Avance de Proyecto");
            }
        }

    }

    #region UcReportViewerBookDataProvider
    /// <summary>
    /// Feeds pages to an SLMitsuControls book control through IDataProvider. Until the XPS document
    /// has loaded, and after Dispose, GetCount returns 0 and GetItem returns null.
    /// </summary>
    public class UcReportViewerBookDataProvider : MitsuControls.IDataProvider
    {
        private IPackageReader packageReader;
        private XpsClient client;
        private FixedDocument document;
        private Border[] pages;
        /// <summary>
        /// View model that receives every load error through InformException.
        /// </summary>
        private ViewModelBase objVM;

        /// <summary>
        /// Raised once the page placeholders exist, and only for a load that neither failed nor was
        /// cancelled.
        /// </summary>
        public event EventHandler Loaded;

        public UcReportViewerBookDataProvider(IPackageReader packageReader, ViewModelBase vm)
        {
            this.objVM = vm;
            this.packageReader = packageReader;
            client = new XpsClient();
            client.LoadXpsDocumentCompleted += new EventHandler<LoadXpsDocumentCompletedEventArgs>(client_LoadXpsDocumentCompleted);
            client.LoadFixedPageCompleted += new EventHandler<LoadFixedPageCompletedEventArgs>(client_LoadFixedPageCompleted);

            //Configurar el cliente de cargar documentos
            var loadXpsDocumentSettings = new LoadXpsDocumentSettings();

            // The load is asynchronous, and its result arrives in client_LoadXpsDocumentCompleted.
            client.LoadXpsDocumentAsync(packageReader, loadXpsDocumentSettings);
        }

        void client_LoadXpsDocumentCompleted(object sender, LoadXpsDocumentCompletedEventArgs e)
        {
            // An error is reported to the view model, and a cancelled load does nothing. In both
            // cases pages stays null and Loaded is not raised.
            if (e.Error != null)
            {
                objVM.InformException = e.Error;
            }
            else if (!e.Cancelled)
            {
                //Create a page for each available page.
                //Con el método FirstOrDefault, damos el primer documento fijo que encuentra
                document = e.Document.FixedDocuments.FirstOrDefault();
                // Builds placeholders only: each border holds an empty FixedPageViewer whose
                // FixedPage is set later, once GetItem asks for that page.
                pages = new Border[document.Pages.Count()];
                for (int i = 0; i < pages.Length; i++)
                {
                    FixedPageViewer fixedPageViewer = new FixedPageViewer { Scale = null };
                    fixedPageViewer.LinkClick += new EventHandler<LinkClickEventArgs>(pageViewer_LinkClick);
                    Border border = new Border
                    {

                        Background = new SolidColorBrush(Colors.White),
                        BorderBrush = new SolidColorBrush(Colors.Black),
                        BorderThickness = new Thickness(1),
                        Child = fixedPageViewer,
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                        VerticalAlignment = System.Windows.VerticalAlignment.Center
                    };

                    pages[i] = border;
                }

                if (this.Loaded != null)
                {
                    this.Loaded(this, EventArgs.Empty);
                }
            }
        }
        //Enlaces dentro del documento
        private void pageViewer_LinkClick(object sender, LinkClickEventArgs e)
        {
            // Follows only absolute http or https links; relative links and other schemes are
            // ignored.
            if (e.NavigateUri.IsAbsoluteUri)
            {
                if (e.NavigateUri.Scheme == Uri.UriSchemeHttp ||
                   e.NavigateUri.Scheme == Uri.UriSchemeHttps)
                {
                    // Out of browser, the link opens through a hyperlink button targeting
                    // "_blank". In the browser, it opens as a popup window, which a popup blocker
                    // can stop.
                    if (Application.Current.IsRunningOutOfBrowser)
                    {
                        var button = new MyHyperlinkButton
                                     {
                                         NavigateUri = e.NavigateUri,
                                         TargetName = "_blank"
                                     };

                        button.ClickMe();
                    }
                    else
                    {
                        HtmlPage.PopupWindow(e.NavigateUri, null, null);
                    }
                }
            }
        }

        private void client_LoadFixedPageCompleted(object sender, LoadFixedPageCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                objVM.InformException = e.Error;
            }
            else if (!e.Cancelled)
            {
                // PageContent page numbers start at 1 while the pages array starts at 0, so page 3
                // goes into pages[2]. Errors while creating the page go to the view model.
                try
                {
                    ((FixedPageViewer)pages[e.PageContent.PageNumber - 1].Child).FixedPage = e.LoadFixedPage(null);
                }
                catch (Exception ex)
                {
                    objVM.InformException = ex;
                }
            }

        }

        public bool IsDisposed { get; private set; }
        public void Dispose()
        {
            // The IsDisposed guard makes repeated calls do nothing. Afterwards GetItem returns
            // null and GetCount returns 0.
            if (!IsDisposed)
            {
                IsDisposed = true;

                // Cancels pending loads and disposes the package reader, then detaches link
                // handlers and empties every viewer.
                client.CancelAsync();
                packageReader.Dispose();
                if (pages != null)
                {
                    foreach (Border page in pages)
                    {
                        FixedPageViewer pageViewer = (FixedPageViewer)page.Child;
                        if (pageViewer != null)
                        {
                            // A new delegate with the same target and method removes the existing
                            // subscription.
                            pageViewer.LinkClick -= new EventHandler<LinkClickEventArgs>(pageViewer_LinkClick);
                            pageViewer.FixedPage = null;
                        }
                    }
                }
            }
        }

        public object GetItem(int index)
        {
            if (pages == null || IsDisposed)
            {
                return null;
            }

            // index is zero-based and must be below GetCount.
            Border page = pages[index];
            //Si no hay una página cargada en la posición del indice enviado
            if (((FixedPageViewer)page.Child).FixedPage == null)
            {
                // Requests the page numbered index + 1 only while its viewer is empty. The content
                // arrives in client_LoadFixedPageCompleted.
                PageContent pageContent = this.document.Pages.GetPage(index + 1);
                client.CancelAsync(pageContent);

                //Parámetros de la página asíncrono
                var loadFixedPageSettings = new LoadFixedPageSettings();
                client.LoadFixedPageAsync(pageContent, loadFixedPageSettings, null);
            }
            // free up memory for pages that are far away from the current page
            for (int i = 0; i < pages.Length; i++)
            {
                // Keeps content only for the nine pages from index - 4 to index + 4. For index 10,
                // pages 6 to 14 stay loaded and all others are emptied, to be requested again when
                // shown.
                FixedPageViewer pageViewer = (FixedPageViewer)pages[i].Child;
                if (i < (index - 4) || i > (index + 4))
                {
                    if (pageViewer.FixedPage != null)
                    {
                        pageViewer.FixedPage = null;
                    }
                }
            }

            // The border is returned even while its page is still loading, and its content appears
            // when the load completes.
            return page;
        }

        public int GetCount()
        {
            return pages == null || IsDisposed ? 0 : pages.Length;
        }
    }
    #endregion

}
