/*
 * View model behind a language search grid. It holds a free-text filter and an active/inactive
 * combo choice, and it configures a GridManager with columns and paging. Loading is a two-step
 * asynchronous chain: a count call sets the grid's total, then a paged read replaces the container
 * and rebinds the grid, with both callbacks marshalled to the UI thread. New grid rows get an id
 * one above the highest id found. aceptar wraps the selected row in a CodeDescription and raises
 * the caller's handler. GrdMgr must be assigned from outside before initGrid or any other grid
 * method runs, because the constructor never creates it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;

namespace SolnoRen.CustomControls.Busquedas.CRM
{
    /// <summary>
    /// ViewModel para la Búsqueda de Idiomas
    /// </summary>
    public class SearchIdiomaViewModel :  ViewModelBase
    {
        /// <summary>
        /// These names serve both as the grid's bound property names and as translation keys for
        /// the column headers.
        /// </summary>
        private const string COL_CODIGO = "Codigo";
        private const string COL_DESCRIPCION = "Nombre";
        private const string COL_TIPO_FIJO = "Activo";
        /// <summary>
        /// These are the combo keys; the load code compares against the literal "A", so "A" sends
        /// true to the service and any other key sends false.
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";

        //Variables 
        public BusinessContainer< Idiomas> container;
        /// <summary>
        /// The constructor never assigns this backing field; it only gets a value through the
        /// GrdMgr setter.
        /// </summary>
        private Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManager;
        private string _id=string.Empty;        
        private string _filtro;
        /// <summary>
        /// This list is filled once in the constructor and has no setter, so bindings always see
        /// the same instance.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;        
        
        //Getter y Setter del GridManager -->gestiona el Grid y la Pagination
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        //Getter y Setter del Id -->Id de la Busuqueda
        public string Id 
        { 
            get 
            {
                return _id;
            } 
            set
            {
                _id = value;
            } 
        }

        //Getter y Setter para la propiedad Filtro
        public String Filtro
        {
            get { return _filtro; }
            set
            {
                _filtro = value;                
                // Change notification lets the bound filter box show values set in code;
                // loadDatosGrid and the count callback read Filtro at the moment they run.
                OnPropertyChanged("Filtro");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }
      
        //Constructor del Viewmodel
        public SearchIdiomaViewModel()
        {           
            IsBusy = false;
            _filtro = String.Empty;
            
            container = new BusinessContainer<Idiomas>();            
            

            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Utility.Translator.Translate("Inactivos")));
            // Assigning through the property raises change notification, and it makes "Activos"
            // the default, so the first load asks for active languages.
            SelectionCombo = ItemsCombo[0];
        }

        //Inicializa el GRID
        public void initGrid(XamWebGridPager xamWebGridPager)
        {

            // Clearing first keeps repeated calls from adding duplicate columns.
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.UseAddRowFeature = true;
            this.GrdMgr.AllowDelete = true;

            this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // The page size comes from the per-user setting for grid rows.
            this.GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;

            this.GrdMgr.addColumn(COL_DESCRIPCION, "", "", Utility.Translator.Translate(COL_DESCRIPCION), false, false, 50, 200);
            this.GrdMgr.addColumn(COL_CODIGO, "", "", Utility.Translator.Translate(COL_CODIGO), false, false, 50, 200);
            this.GrdMgr.addCheckColumn(COL_TIPO_FIJO, "", "", Utility.Translator.Translate(COL_TIPO_FIJO), false, 50);

            // Pagination starts before the source is bound; the container is still empty here
            // until the read callback replaces it.
            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();
            this.GrdMgr.SetSource(typeof(Idiomas), container);
            this.GrdMgr.AvoidEditingKeys = true;
            this.GrdMgr.Refresh();
        }

        public void resetPagination()
        {
            try
            {
                // A failure here is not rethrown; it clears the busy flag and shows a translated
                // message instead.
                this.GrdMgr.BeginPagination();
            }
            catch (Exception) 
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al refrescar paginacion");                
            }
        }

        //Rellena Datos para el grid 
        public void loadDatosGrid()
        {
            IsBusy = true;
            // For example, key "A" gives true and key "I" gives false.
            bool tipoEstado = SelectionCombo.Key.Equals("A") ? true : false;
            // This only starts the count request, and IsBusy stays true until the read callback or
            // an error path clears it.
            BrickControlService.Begin("CountIdiomasByFiltroAndEstado", CountIdiomasCallback, null, Filtro, tipoEstado);
        }

        //Función para confirmar los datos
        public void confirmar()
        {
            try
            {
                // Errors from Confirm are caught and shown through MsgException rather than
                // propagated.
                this.GrdMgr.Confirm();
            }
            catch (Exception) 
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al confirmar");   
            }
        }

        //Asigna el Id al nuevo objeto del GRID y lo marca como añadido
        public void setSelectedObject(object cellData)
        {
            if (cellData is Idiomas)
            {
                Idiomas tipo = (cellData as Idiomas);
                if (tipo != null)
                {
                    IList datasource = GrdMgr.DataSource;
                    // When the grid already has rows, initClases derives the id from TotalCount
                    // and the container; an empty grid starts the id at 1.
                    if (datasource.Count > 0)
                    {
                        initClases(tipo);
                    }
                    else 
                    {
                        tipo.IdIdioma = 1;
                    }
                    // The row is flagged as added in its persistence state whichever id branch
                    // ran.
                    tipo.PersistenceState = PersistenceStateEnum.Added;
                }
            }
        }

        //Inicializa el Id del Idioma 
        public void initIdiomas(object cellData)
        {
            // The result is the highest IdIdioma in the container plus one; for example, ids 3, 7
            // and 5 give 8, and an empty container gives 1.
            long ultimoId = 0;
            if (cellData is Idiomas)
            {
                Idiomas iAux = cellData as Idiomas;
                foreach (Idiomas Idioma in container)
                {
                    ultimoId = Idioma.IdIdioma > ultimoId ? Idioma.IdIdioma : ultimoId;
                }
                iAux.IdIdioma = ++ultimoId;
            }
        }

        //Mandar un Mensaje de error o de informacion
        public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        //Aceptar pulsar sobre el icono del GRID para seleccionar
        public void aceptar(EventHandler ConfirmDone)
        {
            // The selection is cast directly, so a null selection stays null and no handler is
            // raised.
            Idiomas select = (Idiomas)GrdMgr.GetSelectedObject();
            if (select != null && ConfirmDone != null)
            {
                // Code and CodeAlter both carry the numeric id as text, and Description carries
                // the language name.
                Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription cod = new Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription
                {
                    Code = select.IdIdioma.ToString(),
                    CodeAlter = select.IdIdioma.ToString(),
                    Description = select.Nombre,
                    SelectedObject = select
                };
                ConfirmDone(cod, new EventArgs());
            }
        }

        //Inicializa el Id del nuevo Idioma
        public void initClases(object cellData)
        {
            // The scan starts from TotalCount, so the new id is at least TotalCount+1 even if the
            // current page holds smaller ids. For example, TotalCount 40 with a page maximum of 12
            // gives 41, and a page maximum of 55 gives 56.
            long ultimoId = GrdMgr.TotalCount;
            if (cellData is Idiomas)
            {
                Idiomas iAux = cellData as Idiomas;
                foreach (Idiomas Idioma in container)
                {
                    ultimoId = Idioma.IdIdioma > ultimoId ? Idioma.IdIdioma : ultimoId;
                }
                iAux.IdIdioma = ++ultimoId;
            }
        }

        //Recibe el total de idiomas por filtro y estado y pide la página actual
        private void CountIdiomasCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service callbacks can arrive off the UI thread, and this code touches bound
            // properties and the grid, so the work is posted to the UI thread.
            UiThread.BeginInvoke(delegate()
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<Idiomas> business = clientEventArgs.LoadResult<BusinessReadResult<Idiomas>>();
                        if (business.IsSuccess)
                        {
                            // The total count is stored first, and then the paged read requests
                            // the range between GrdMgr.BeginCount and EndCount.
                            GrdMgr.TotalCount = business.Count;
                            //Filling others datas:
                            bool tipoEstado = SelectionCombo.Key.Equals("A") ? true : false;
                            // The filter and state are read again at this point, so the page
                            // request uses whatever values are current when the count returns.
                            BrickControlService.Begin("ReadIdiomasByFiltroAndEstadoPagination", ReadIdiomasPaginationCallback, null, Filtro, tipoEstado, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = business.getMessageErrors();   
                        }
                    }
                    else
                    {
                        // A service exception is rethrown into the catch below, which clears
                        // IsBusy and publishes it through InformException.
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;                    
                }
            });
        }

        //Carga en el grid los idiomas obtenidos en la funcion ReadIdiomasByFiltroAndEstadoPagination del webservice.
        private void ReadIdiomasPaginationCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate()
            {
                // The busy flag is cleared up front, so the read ends the loading state whatever
                // its outcome.
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<Idiomas> business = clientEventArgs.LoadResult<BusinessReadResult<Idiomas>>();
                        if (business.IsSuccess)
                        {
                            // Replacing the container reference means later id scans see only the
                            // rows of the current page.
                            container = business.Objects;
                            GrdMgr.SetSource(typeof(Idiomas), container);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = business.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }                    
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }                
            });
        }
        
        /// <summary>
        /// procesarMensaje raises this event only when it has at least one subscriber.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;
    }
}
