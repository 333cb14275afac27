/*
 * Lets the user pick accounts and contacts for one opportunity version. Rows are shown in a paged
 * grid with a checkbox column, and the checked rows are handed to a caller-supplied handler. The
 * caller must assign GrdMgr, set IdOportunidad and IdOportunidadVersion, and call initGrid before
 * loadCuentasContactos. Loading is a chain of two asynchronous service calls: a count filtered by
 * TextBoxSearchText and the two ids, then a read of the current page window. Each callback moves
 * to the UI thread before touching the grid. IsBusy stays true from the start of the load until
 * the last callback or the first error.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    using System;
    using System.ServiceModel;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.CRM;
    using Zalvovex.WCFClientCommons;

    public class CRMBusquedaOportunidadContactosViewModel : ViewModelBase
    {
        #region Atributos

        /// <summary>
        /// Never created in this class, so GrdMgr must be assigned from outside before initGrid, a
        /// load or getSelected runs.
        /// </summary>
        private GridManager gridManager;
        /// <summary>
        /// Sent as the search filter in both the count request and the page read, so the two calls
        /// select the same rows.
        /// </summary>
        private string _textBoxSearchText;

        /// <summary>
        /// Columna Nombre compuesto
        /// </summary>
        public const string CONTACTO = "NombreCompuesto";
        /// <summary>
        /// Columna Nombre Cuenta
        /// </summary>
        public const string CONTACTO_CUENTA = "NombreCuenta";
        /// <summary>
        /// Columna Cargo
        /// </summary>
        private const string CONTACTO_CARGO = "Cargo";
        /// <summary>
        /// Columna Depto
        /// </summary>
        private const string CONTACTO_DPTO = "Departamento";
        /// <summary>
        /// Columna Idioma
        /// </summary>
        private const string CONTACTO_IDIOMA = "Idioma";
        /// <summary>
        /// Columna Seleccion
        /// </summary>
        public const string CONTACTO_SELECION = "Seleccion";
        /// <summary>
        /// Set by the caller before loading. Both ids, with IdOportunidadVersion below, are passed
        /// to the count and read calls in the same argument position.
        /// </summary>
        public long IdOportunidad;
        public long IdOportunidadVersion;
        #endregion

        #region Propiedades

        /// <summary>
        /// Propiedad Grid Manager
        /// </summary>
        public GridManager GrdMgr
        {
            get 
            {
                return this.gridManager; 
            }
            set 
            {
                this.gridManager = value; 
            }
        }

        /// <summary>
        /// Propiedad Texto a busqueda
        /// </summary>
        public string TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                OnPropertyChanged("TextBoxSearchText");
            }
        }

        #endregion

        /// <summary>
        /// Entidad Cuentas y contactos
        /// </summary>
        public BusinessContainer<CrmCuentasContactos> _container = new BusinessContainer<CrmCuentasContactos>();

        #region Metodos

        /// <summary>
        /// Constructor
        /// </summary>
        public CRMBusquedaOportunidadContactosViewModel()
            : base()
        {
            // Starting from an empty string means the first search passes a non-null filter even
            // if the user never typed anything.
            IsBusy = false;
            TextBoxSearchText = string.Empty;
        }

        /// <summary>
        /// Inicializa el grid
        /// </summary>
        /// <param name="xamWebGridPager">Control Paginador</param>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            // Clearing first means a second call to initGrid rebuilds the column set rather than
            // adding to the existing columns.
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // The page size comes from the current user's settings. It sets the width of the
            // BeginCount to EndCount window used by the read request in the count callback.
            GrdMgr.PageSize = BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosGrid;

            // Column keys are property names of CrmCuentasContactos, so renaming one of the
            // constants breaks the binding of that column.
            GrdMgr.addColumn(CONTACTO_CUENTA, string.Empty, string.Empty, Utility.Translator.Translate("Cuenta"), false, true, 15, 120);
            // The check column binds to Seleccion, the same flag getSelected tests to decide which
            // rows are returned.
            GrdMgr.addCheckColumn(CONTACTO_SELECION, string.Empty, string.Empty, Utility.Translator.Translate("Sel."), false, 120);
            GrdMgr.addColumn(CONTACTO, string.Empty, string.Empty, Utility.Translator.Translate("Contacto"), false, true, 15, 120);
            GrdMgr.addColumn(CONTACTO_DPTO, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_DPTO), false, true, 15, 120);
            GrdMgr.addColumn(CONTACTO_CARGO, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_CARGO), false, true, 20, 120);
            GrdMgr.addColumn(CONTACTO_IDIOMA, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_IDIOMA), false, true, 20, 120);
            // Pagination is started before Start. resetPagination calls BeginPagination again
            // later to reset the pager.
            GrdMgr.BeginPagination();

            GrdMgr.Start();

            // Binds the still-empty container so the grid shows no rows until the read callback
            // supplies a page.
            GrdMgr.SetSource(typeof(CrmCuentasContactos), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Inicia la carga de cuentas y contactos
        /// </summary>
        public void loadCuentasContactos()
        {
            try
            {
                IsBusy = true;
                // Clears whichever container instance is currently bound, so old rows disappear
                // while the count request is in flight.
                _container.Clear();
                // Begin returns at once and the result arrives in
                // countCrmCuentasContactosByOportunidadCallback. This catch only sees errors
                // raised while starting the call.
                BrickControlService.Begin("CountCrmCuentasContactosByOportunidad", countCrmCuentasContactosByOportunidadCallback, null, TextBoxSearchText, IdOportunidad, IdOportunidadVersion);
            }
            catch (Exception)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error en Contactos");
            }
        }
      
        /// <summary>
        /// Resetea los datos paginados del grid
        /// </summary>
        public void resetPagination()
        {
            try
            {
                // Only resets the pager state and makes no service call, so the grid keeps its
                // rows until a new load is run.
                GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error en Contactos");
            }
        }

        /// <summary>
        /// Elementos seleccionados en el grid
        /// </summary>
        /// <returns>Coleccion con elementos seleccionados</returns>
        public BusinessContainer<CrmCuentasContactos> getSelected()
        {
            BusinessContainer<CrmCuentasContactos> selectedC = new BusinessContainer<CrmCuentasContactos>();
            // Reads the grid's DataSource rather than _container. The result is a new container
            // that is empty, not null, when nothing is checked.
            foreach (var c in this.GrdMgr.DataSource)
            {
                CrmCuentasContactos crmC = ((CrmCuentasContactos)((BusinessObject)c));
                // Rows in the Deleted or MarkedForDeletion state are skipped even if they are
                // checked.
                if (((BusinessObject)crmC).PersistenceState != PersistenceStateEnum.Deleted 
                    && ((BusinessObject)crmC).PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                {
                    if (crmC.Seleccion)
                    {
                        selectedC.Add(crmC);
                    }
                }
            }

            return selectedC;
        }

        /// <summary>
        /// Recibe la cantidad de cuentas y contactos
        /// </summary>
        /// <param name="sender"></param> .
        /// <param name="clientEventArgs">Parametros</param>
        private void countCrmCuentasContactosByOportunidadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service callbacks are marshalled to the UI thread because they update the grid and
            // bound properties.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A failed call comes back as an exception object in ReturnValue. Rethrowing
                    // it sends control to the catch, which clears IsBusy and shows a translated
                    // message.
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                    else
                    {
                        _container.Clear();
                        // Example: a count of 0 issues no read, clears IsBusy and leaves the grid
                        // empty. A count of 57 stores TotalCount and requests only the window
                        // between BeginCount and EndCount.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (GrdMgr.TotalCount > 0)
                        {
                            WCFClient.ServiceAccess.BrickControlService.Begin("ReadCrmCuentasContactosByOportunidad", readCrmCuentasContactosByOportunidadCallback, null, TextBoxSearchText, IdOportunidad, IdOportunidadVersion, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            IsBusy = false;
                        }
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error en Contactos");
                }
            });
        }

        /// <summary>
        /// Actualiza los datos del grid
        /// </summary>
        /// <param name="sender"></param> .
        /// <param name="clientEventArgs">Parametros</param>
        private void readCrmCuentasContactosByOportunidadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first so IsBusy is false on both the success path and the error
                    // path.
                    IsBusy = false;
                    //// Creamos listado de contactos
                    if (clientEventArgs.ReturnValue is Exception)
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                    else
                    {
                        // Replaces _container with a new instance instead of filling the old one,
                        // so it must be bound again with SetSource or the grid would keep showing
                        // the previous instance.
                        _container = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasContactos>>();
                        GrdMgr.SetSource(typeof(CrmCuentasContactos), _container);
                        GrdMgr.Refresh();
                    }                    
                }
                catch (Exception)
                {
                    IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error en Contactos");
                }
            });
        }

        /// <summary>
        /// Entrega los elementos seleccionados en el grid
        /// </summary>
        /// <param name="Aceptar">Manejador que recibe los elementos seleccionados</param>
        public void aceptar(EventHandler Aceptar)
        {
            // A null handler is ignored. The handler receives the container of checked rows as its
            // sender argument, not this view model.
            if (Aceptar != null)
            {
                Aceptar(getSelected(), new EventArgs());
            }
        }
        #endregion
    }
}
