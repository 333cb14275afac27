/*
 * Backs a screen that lists customized Word templates for one document type in a paged grid. It
 * also lets the user upload files, create server folders and open a stored file. Tipo selects both
 * the template subtypes offered in the grid's combo column and the filter sent to the service
 * along with Idioma and SearchText. initGrid must run after GrdMgr is assigned; loading then goes
 * from LoadGrid to the count callback to the read callback, which swaps in the returned container.
 * Every service call goes through BrickControlService.Begin, and each callback moves back to the
 * UI thread with UiThread.BeginInvoke before it touches the grid, the collections or the events.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using ClientEventArgs = Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;
using System.ServiceModel;
using System.Windows.Controls.Primitives;

using System.Windows.Browser;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    /// <summary>
    /// View model with an empty constructor. GrdMgr, Tipo, Idioma, Entidad and SearchText are
    /// assigned from outside before the loading and upload methods use them, and the public
    /// EventHandler fields are raised without null checks, so the view must subscribe to them
    /// first.
    /// </summary>
    public class DocumentosAdjuntosViewModel : ViewModelBase
    {
        #region Atributos

        /// <summary>
        /// Manager encargado del grid
        /// </summary>
        private GridManager gridManager;

        /// <summary>
        /// Eventos
        /// </summary>
        public EventHandler CarpetaCreada;
        /// <summary>
        /// Raised with null sender and args after SaveDirectoryFiles succeeds, before the subtype
        /// list and the grid are reloaded.
        /// </summary>
        public EventHandler ArchivosGrabados;
        /// <summary>
        /// Stops the waiting animation. It is raised when the count fails, at the start of every
        /// read callback and again if that read fails, as soon as a save returns, and when folder
        /// creation fails.
        /// </summary>
        public EventHandler TerminarAnimacionEspera;
        /// <summary>
        /// Raised by readPlantillasWordCallback after the new page is bound and refreshed, passing
        /// on the service sender.
        /// </summary>
        public EventHandler EndReloadGrid;
        /// <summary>
        /// Raised by Confirmar only when there were changes, none had errors, and the grid manager
        /// confirmed them.
        /// </summary>
        public EventHandler EndConfirmGrid;

        /// <summary>
        /// Descripciones para los subtipos
        /// </summary>
        const string DESC_BASICA = "Básica";
        /// <summary>
        /// These captions are never shown as they are; each goes through Translator.Translate when
        /// CargarListaSubTipos builds the combo list.
        /// </summary>
        const string DESC_COMPLETA = "Completa";
        const string DESC_CON_LINEAS_MEDICION = "Con Líneas de Medición";
        const string DESC_CON_DESCRIPCIONES_LARGAS = "Con Descripciones Largas";
        const string DESC_HOJA_FINAL = "Hoja Final";
        const string DESC_CUADRO_PRECIOS = "Cuadro de precios";
        const string DESC_CERTIFICACION = "Certificación";
        const string DESC_MANUAL = "Manual";
        const string DESC_PCOMPRA = "Pedido de Compra";
        const string DESC_PCOMPRA_SUBCONTRATA = "Control de subcontratas";
        const string DESC_CERTIFICACION_COMPARATIVO_PRESUPUESTO = "Comparativo con presupuesto";
        const string DESC_COMPRA_RECEPCION = "Recepción de Materiales";
        const string DESC_COMPRA_FACTURA = "Factura de Compra"; 

        #endregion

        #region Propiedades
        /// <summary>
        /// Backing field of the subtype code sent with SaveDirectoryFiles. It is assigned only in
        /// CargarSubTipoInicial and stays empty for any Tipo that method does not recognise.
        /// </summary>
        string _subTipo = string.Empty;
        private string SubTipo
        {
            get
            {
                return _subTipo;
            }
            set
            {
                _subTipo = value;
            }
        }
        string _tipo = string.Empty;
        /// <summary>
        /// Document type code that drives both the subtype lists and the service filters. The
        /// values handled here are PO, MP, MC, Certificacion, Manuales, PCompra and Compra.
        /// </summary>
        public string Tipo
        {
            get
            {
                return _tipo;
            }
            set
            {
                _tipo = value;
            }
        }
        string _idioma = string.Empty;
        /// <summary>
        /// Language code sent as a filter to the count and read calls and as an argument to
        /// SaveDirectoryFiles.
        /// </summary>
        public string Idioma
        {
            get
            {
                return _idioma;
            }
            set
            {
                _idioma = value;
            }
        }
        string _searchText = string.Empty;
        /// <summary>
        /// Free-text filter forwarded unchanged to both the count and the read calls. Changing it
        /// has no effect until LoadGrid runs again.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
            }
        }
        /// <summary>
        /// Items for the subtype combo column: the key is the code and the value is the caption.
        /// CargarListaSubTipos and ReloadTiposArchivoCallback clear and refill this same instance
        /// rather than replacing it.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> ItemsCombo = new ObservableCollection<KeyValuePair<object, object>>();
        string _entidad = string.Empty;
        /// <summary>
        /// Sent to SaveDirectoryFiles and ViewFile, but not to the count and read calls.
        /// </summary>
        public string Entidad
        {
            get
            {
                return _entidad;
            }
            set
            {
                _entidad = value;
            }
        }
        #endregion

        #region Variables de propocopo del Grid
        /// <summary>
        /// Column keys for the grid manager. PLANTILLA_TIPO is also the property name raised on
        /// each row so that its combo caption is looked up again.
        /// </summary>
        private const string PLANTILLA_IMAGEN = "Imagen";
        private const string PLANTILLA_TIPO = "Tipo";
        private const string PLANTILLA_DESCRIPCION = "Descripcion";
        private const string PLANTILLA_NOMBREDOCUMENTO = "NombreDocumento";
        #endregion

        /// <summary>
        /// Propiedad del container
        /// </summary>
        public BusinessContainer<PlantillaWord> _containerPlantillas = new BusinessContainer<PlantillaWord>();
        PlantillaWord objPlantilla;

        #region Constructor
        /// <summary>
        /// Does no setup; initGrid builds the grid once GrdMgr has been assigned.
        /// </summary>
        public DocumentosAdjuntosViewModel()
        {
        }
        #endregion

        #region Gestion del grid

        /// <summary>
        /// Propiedad del Manager del grid
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return gridManager;
            }

            set
            {
                gridManager = value;

            }
        }

        /// <summary>
        /// Se encarga de inicializar el grid
        /// </summary>
        public void initGrid()
        {
            //Obtenemos el numero de registros a mostrar actualmente
            this.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            // Existing columns are cleared before the four columns below are added.
            this.GrdMgr.ClearColumns();
            this.GrdMgr.AvoidEditingKeys = false;
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowPagination = true;
            this.GrdMgr.UseAddRowFeature = false;
            this.GrdMgr.AllowDelete = true;

            // The subtype column gets ItemsCombo as it stands now. ReCargarListaSubTipos and
            // ReloadTiposArchivoCallback pass it again through setItemsComboBox after refilling
            // it.
            this.GrdMgr.addComboBoxColumn(PLANTILLA_TIPO, "", "", Translator.Translate("Sub Tipo"), ItemsCombo, 200, TextAlignment.Left);
            this.GrdMgr.addColumn(PLANTILLA_DESCRIPCION, "", "", Translator.Translate("Descripción"), false, false, 255, 300);
            this.GrdMgr.addColumn(PLANTILLA_NOMBREDOCUMENTO, "", "", Translator.Translate("Nombre Plantilla"), false, false, 255, 300);
            this.GrdMgr.addButtonColumn(PLANTILLA_IMAGEN, "", "", Translator.Translate("Datos"), false, 90);

            // The container starts empty and is bound before pagination starts. Rows arrive only
            // when the LoadGrid chain completes.
            _containerPlantillas.Clear();
            this.GrdMgr.SetSource(typeof(PlantillaWord), _containerPlantillas);
            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();

        }

       

        #endregion 

        #region Cargar lista Tipo
        /// <summary>
        /// Rebuilds ItemsCombo from Tipo. For example, Tipo "MP" gives four items, MPBasica,
        /// MPCompleta, MPConLineasDeMedicion and MPConDescripcionesLargas, each with a translated
        /// caption. An unrecognised or empty Tipo leaves the list empty. This method does not push
        /// the list into the grid; ReCargarListaSubTipos does that.
        /// </summary>
        public void CargarListaSubTipos()
        {
            try
            {
                ItemsCombo.Clear();

                switch (Tipo)
                {
                    // PO offers six variants and is the only type with Cuadro de precios; MC is
                    // the only type with the budget comparison.
                    case "PO":
                        ItemsCombo.Add(new KeyValuePair<object, object>("POBasica", Translator.Translate(DESC_BASICA)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("POCompleta", Translator.Translate(DESC_COMPLETA)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("POConLineasDeMedicion", Translator.Translate(DESC_CON_LINEAS_MEDICION)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("POConDescripcionesLargas", Translator.Translate(DESC_CON_DESCRIPCIONES_LARGAS)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("POHojaFinal", Translator.Translate(DESC_HOJA_FINAL)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("POCuadroDePrecios", Translator.Translate(DESC_CUADRO_PRECIOS)));
                        break;
                    case "MP":
                        ItemsCombo.Add(new KeyValuePair<object, object>("MPBasica", Translator.Translate(DESC_BASICA)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MPCompleta", Translator.Translate(DESC_COMPLETA)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MPConLineasDeMedicion", Translator.Translate(DESC_CON_LINEAS_MEDICION)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MPConDescripcionesLargas", Translator.Translate(DESC_CON_DESCRIPCIONES_LARGAS)));
                        break;
                    case "MC":
                        ItemsCombo.Add(new KeyValuePair<object, object>("MCBasica", Translator.Translate(DESC_BASICA)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MCCompleta", Translator.Translate(DESC_COMPLETA)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MCConLineasDeMedicion", Translator.Translate(DESC_CON_LINEAS_MEDICION)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MCConDescripcionesLargas", Translator.Translate(DESC_CON_DESCRIPCIONES_LARGAS)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MCHojaFinal", Translator.Translate(DESC_HOJA_FINAL)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("MCComparativoPresupuesto", Translator.Translate(DESC_CERTIFICACION_COMPARATIVO_PRESUPUESTO)));
                        break;
                    // Certificacion and Manuales each use the Tipo value itself as their only key.
                    case "Certificacion":
                        ItemsCombo.Add(new KeyValuePair<object, object>("Certificacion", Translator.Translate(DESC_CERTIFICACION)));
                        break;
                    case "Manuales":
                        ItemsCombo.Add(new KeyValuePair<object, object>("Manuales", Translator.Translate(DESC_MANUAL)));
                        break;
                    case "PCompra":
                        ItemsCombo.Add(new KeyValuePair<object, object>("PCompra", Translator.Translate(DESC_PCOMPRA)));
                        ItemsCombo.Add(new KeyValuePair<object, object>("PCompraControlSubcontrata", Translator.Translate(DESC_PCOMPRA_SUBCONTRATA)));
                        break;
                    case "Compra":
                        ItemsCombo.Add(new KeyValuePair<object, object>("CompraRecepcion", Translator.Translate(DESC_COMPRA_RECEPCION)));
                        break;
                }


                
                
            }
            catch (Exception ex)
            {
                // A failure is shown in a message box instead of being rethrown, so ItemsCombo
                // keeps whatever was added before the failure.
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        /// <summary>
        /// Refills the subtype list and hands it to the combo column. It then raises a property
        /// change for Tipo on every loaded row so each cell looks up its caption again in the new
        /// list.
        /// </summary>
        public void ReCargarListaSubTipos()
        {
            try
            {
                CargarListaSubTipos();
                GrdMgr.setItemsComboBox(PLANTILLA_TIPO, "", "", ItemsCombo);

                foreach(PlantillaWord p in _containerPlantillas)
                {
                    p.OnPropertyChanged(PLANTILLA_TIPO);
                }
                

            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }


        /// <summary>
        /// Sets the default subtype for Tipo: the Basica variant for PO, MP and MC, and the Tipo
        /// value itself for the other four known types. An unknown Tipo leaves it empty. It writes
        /// the backing field directly.
        /// </summary>
        public void CargarSubTipoInicial()
        {
            _subTipo = string.Empty;
            switch (Tipo)
            {
                case "PO":

                    _subTipo = "POBasica";
                    break;
                case "MP":
                    _subTipo = "MPBasica";
                    break;
                   
                case "MC":
                    _subTipo = "MCBasica";
                    break;
                
                case "Certificacion":
                    _subTipo = "Certificacion";
                    break;
                case "Manuales":
                    _subTipo = "Manuales";
                    break;
                case "PCompra":
                    _subTipo = "PCompra";
                    break;
                case "Compra":
                    _subTipo = "Compra";
                    break;
            }

        } 
        #endregion


        /// <summary>
        /// Callback de call asincrono al servicio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void ReloadTiposArchivoCallback(object sender, ClientEventArgs clientEventArgs)
        {
            // Alternative combo source. It replaces the subtype items with file types returned by
            // the service, using IdTipoArchivo as the key and Descripcion as the caption, then
            // rebinds the column and refreshes each row's Tipo cell. IsBusy is cleared whether or
            // not the call failed.
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    BusinessContainer<TipoArchivo> container = clientEventArgs.LoadResult<BusinessContainer<TipoArchivo>>();
                    ItemsCombo.Clear();
                    foreach (TipoArchivo tipoArchivo in container)
                    {
                        ItemsCombo.Add(new KeyValuePair<object, object>(tipoArchivo.IdTipoArchivo, tipoArchivo.Descripcion));
                        
                    }
                    this.GrdMgr.setItemsComboBox(PLANTILLA_TIPO, "", "", ItemsCombo);
                    //Lanzamos el evento de cambio de propiedad para que vuelva a buscar el nombre de la lista seleccionada
                    foreach (PlantillaWord p in _containerPlantillas)
                    {
                        p.OnPropertyChanged(PLANTILLA_TIPO);
                    }
                    
                }
                else
                {
                    Exception e = clientEventArgs.ReturnValue as Exception;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), e.Message, InformMessageType.Error).Show();
                }
            });
        }

        /// <summary>
        /// Resetea el grid
        /// </summary>
        public void ResetGrid()
        {
            // Empties the rows and rebinds the empty container. Unlike initGrid, it sets
            // AvoidEditingKeys to true.
            _containerPlantillas.Clear();
            GrdMgr.SetSource(typeof(PlantillaWord), _containerPlantillas);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Comprueba que los datos del grid son correctos o incorrectos antes de guardar
        /// </summary>
        /// <returns></returns>
        public bool HasDataError()
        {
            // Both checks read the grid manager's current state; Confirmar tests the same two
            // flags before confirming.
            return GrdMgr.HasDataError;
        }

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged; 
        }


        /// <summary>
        /// ReCarga los datos del grid
        /// </summary>
        public void ReloadGrid()
        {
            // Order matters. The default subtype is set, the combo list is rebuilt for the current
            // Tipo and the rows are refreshed against it, and only then is the asynchronous load
            // started.
            CargarSubTipoInicial();
            ReCargarListaSubTipos();
            LoadGrid();
        }

        /// <summary>
        /// Carga los datos del grid
        /// </summary>
        public void LoadGrid()
        {
            try
            {

                // Starts a two-step load: the service first counts the templates matching Tipo,
                // Idioma and SearchText, and the callback then requests the page. Only errors
                // raised while starting the call are caught here; service failures arrive in the
                // callback.
                BrickControlService.Begin("CountPlantillasWordPersonalizadas", countPlantillasWordCallback, null, Tipo,Idioma,SearchText);
                     
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        private void countPlantillasWordCallback(object sender, ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The total is stored first. The read then asks only for the rows between
                        // the manager's BeginCount and EndCount, using the same three filters as
                        // the count.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        BrickControlService.Begin("ReadPlantillasWordPersonalizadas", readPlantillasWordCallback, null, Tipo, Idioma, SearchText, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                    }
                    else
                    {
                        // When the count fails, stopping the animation is queued on the UI thread
                        // and the exception is thrown. The catch below then clears IsBusy and
                        // reports the load error through MsgException.
                        UiThread.BeginInvoke(() =>
                        {
                            //Aviso a la pantalla para que quite la animacion
                            TerminarAnimacionEspera(null, null);

                        });
                        throw (clientEventArgs.ReturnValue as FaultException);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar plantilas");
                }
            });
        }
        /// <summary>
        /// Método callback del servicio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readPlantillasWordCallback(object sender, ClientEventArgs clientEventArgs)
        {
            // On success, _containerPlantillas is replaced by the returned page rather than
            // refilled. Any earlier reference to the old container no longer matches the grid, and
            // SetSource binds the grid to the new one.
            UiThread.BeginInvoke(() =>
            {
                try
                {

                    //Aviso a la pantalla para que quite la animacion
                    TerminarAnimacionEspera(null, null);

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        _containerPlantillas = clientEventArgs.LoadResult<BusinessContainer<PlantillaWord>>();
                        GrdMgr.SetSource(typeof(PlantillaWord), _containerPlantillas);
                        GrdMgr.Refresh();

                        EndReloadGrid(sender, null);
                    }
                    else
                    {
                        //Cargamos el error 
                        throw (clientEventArgs.LoadResult<FaultException>());
                    }
                }
                catch (Exception)
                {
                    //Aviso a la pantalla para que quite la animacion
                    TerminarAnimacionEspera(null, null);

                    // Any failure ends here, including one thrown by an EndReloadGrid handler. The
                    // animation is stopped again and MsgException is set.
                    MsgException = Translator.Translate("Error al cargar Plantillas");
                }
            });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Remembers the name so the callback can report it, then asks the service to create the
        /// folder. A second call made before the first returns overwrites the remembered name.
        /// </summary>
        internal void CrearDirectorio(string directoryName)
        {
            this.directoryName= directoryName;

            BrickControlService.Begin("CreateServerDirectory", CreateServerDirectoryBCtlCallback, null, new Object[] { directoryName });
        }
        string directoryName;
        void CreateServerDirectoryBCtlCallback(object sender, ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The folder name is passed as the sender of CarpetaCreada, with null args.
                    CarpetaCreada(directoryName, null);
                }
                else
                {
                    Exception e = clientEventArgs.ReturnValue as Exception;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), e.Message, InformMessageType.Error).Show();
                    TerminarAnimacionEspera(null, null);
                }
            });
        }


        /// <summary>
        /// Saves the files found under ruta. CargarSubTipoInicial runs first, so the subtype sent
        /// is always the default for the current Tipo.
        /// </summary>
        internal void GrabarArchivos(string ruta)
        {
           CargarSubTipoInicial();

            // Arguments are positional: ruta, an empty string, SubTipo, Entidad, Idioma, another
            // empty string and five nulls.
            BrickControlService.Begin("SaveDirectoryFiles", SaveDirectoryFilesBCtlCallback, null, new Object[] {ruta, string.Empty, SubTipo, Entidad, Idioma,  string.Empty,null,null,null,null,null});
        }

        void SaveDirectoryFilesBCtlCallback(object sender, ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // The animation stops as soon as the save returns, whatever the result. On success
                // the view is told through ArchivosGrabados, then the subtype list is rebuilt and
                // LoadGrid reads the templates again.
                TerminarAnimacionEspera(null, null);
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    ArchivosGrabados(null, null);                    
                    ReCargarListaSubTipos();
                    LoadGrid();                    
                }
                else
                {
                    Exception e = clientEventArgs.ReturnValue as Exception;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), e.Message, InformMessageType.Error).Show();
                    TerminarAnimacionEspera(null, null);
                }
            });
        }

        /// <summary>
        /// bo must be a PlantillaWord. Its Codigo is sent as text to ViewFile together with the
        /// user name and Entidad.
        /// </summary>
        internal void VerArchivo(BusinessObject bo , string usuario)
        {
            
            String docId = string.Empty;
            docId = ((PlantillaWord)bo).Codigo.ToString();
            BrickControlService.Begin("ViewFile", VerArchivoBCtlCallback, null, new Object[] { usuario, string.Empty, docId, Entidad, null });

        }

        void VerArchivoBCtlCallback(object sender, ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // An empty result means the file cannot be downloaded, and a message is shown
                    // instead of opening anything.
                    String fullPath = clientEventArgs.LoadResult<string>();

                    if (fullPath != String.Empty)
                    {
                        // HtmlPage is not available out of browser, so there a hyperlink button
                        // with target _blank is clicked from code. In the browser, the host window
                        // navigates to the same URI.
                        if (Application.Current.IsRunningOutOfBrowser)
                        {
                            MyHyperlinkButton hlb = new MyHyperlinkButton();
                            hlb.NavigateUri = new Uri(fullPath);
                            hlb.TargetName = "_blank";
                            hlb.ClickMe();
                        }
                        else
                            HtmlPage.Window.Navigate(new Uri(fullPath), "blank");
                    }
                    else
                    {
                        new ChWinZalvovexMessageBox(Translator.Translate("Error"), Translator.Translate("El fichero no se puede descargar. Por favor intentelo mas tarde"), InformMessageType.Error).Show();
                    }
                }
                else
                {
                    Exception e = clientEventArgs.ReturnValue as Exception;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), e.Message, InformMessageType.Error).Show();
                }
            });
        }

      

        /// <summary>
        /// Confirms pending grid edits only when something changed and no cell has an error.
        /// Otherwise it returns without notice and EndConfirmGrid is not raised. Exceptions
        /// propagate to the caller.
        /// </summary>
        public void Confirmar()
        {
            try
            {
                

                if (GrdMgr.HasDataChanged && !GrdMgr.HasDataError)
                {
                    //Confirmamos las actualizaciones del manager
                    GrdMgr.Confirm();

                    EndConfirmGrid(null, null);

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void ClearRowSelector()
        {
            // Delegates to the grid manager to clear all row selectors.
            this.GrdMgr.clearAllRowSelectors();
        }
    }
}
