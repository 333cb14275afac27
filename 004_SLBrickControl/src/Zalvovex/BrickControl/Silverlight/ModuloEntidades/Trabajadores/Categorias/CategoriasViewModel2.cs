/*
 * Drives a paged, editable grid of worker categories. init stores the UI dispatcher, builds the
 * grid's columns and child bands through GrdMgr, and can start a first load. Loading is a chain of
 * two service calls: the first counts the categories that match Filtro, and the count callback
 * then requests only the rows between GrdMgr.BeginCount and GrdMgr.EndCount. Each callback runs
 * its work through the stored dispatcher before touching the grid. Editing a currency code, or
 * receiving a currency picked elsewhere through the mediator, updates the row held in
 * CategoriaTrabajadorActiva. GrdMgr must be assigned before init, since grid setup reads it
 * directly.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Trabajadores.Categorias
{
	using Infragistics.Controls.Grids;
	using Zalvovex.BrickControl.Auxiliares;
	using Zalvovex.BrickControl.Presentation.GridManager;
	using Zalvovex.BrickControl.Util;
	using Zalvovex.BrickControl.ViewModel;
	using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
	using Zalvovex.Renrerix.Core;
	using Zalvovex.Renrerix.Core.Comunes;
	using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
	using Zalvovex.WCFClientCommons;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ServiceModel;
	using System.Threading;
	using System.Windows;
	using System.Windows.Threading;

	public class CategoriasViewModel2 : ViewModelBase
    {
        #region Constantes

        /// <summary>
        /// Column keys passed to GrdMgr. COL_PUETRAMON is also the key that CellExitedEditMode
        /// compares against, and the field that receives the unknown-currency error.
        /// </summary>
        private const string COL_CODIGO = "Codigo";
        private const string COL_CATEGORIA = "Categoria";
        private const string COL_PUEIMPNOR = "PueImpNor";
        private const string COL_PUEIMPEX = "PueImpEx";
        private const string COL_PUEIMPFES = "PueImpFes";
        private const string COL_PUEIMPNOC = "PueImpNoc";
        private const string COL_PUETRAMON = "PueTraMon";
		private const string COL_DESCRIPCION = "Descripcion";
		/// <summary>
		/// Resource path assigned to the Imagen property of every row that the page callback loads.
		/// </summary>
		private const string SEARCH = "/SolnoRen;component/Imagenes/General/ok.png";

        #endregion
        /// <summary>
        /// Signature shared by OnMessageError and procesarMensaje, which forwards its four
        /// arguments unchanged.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button);

        public event OnMessageErrorHandler OnMessageError;
        private GridManager _grdMgr;
        /// <summary>
        /// Dispatcher handed to init. Every service callback runs its body through it, so init must
        /// run before any load or currency lookup.
        /// </summary>
        private Dispatcher _uiThread;
        /// <summary>
        /// Kept in a field so that OnDispose can unregister the same delegate instance that the
        /// constructor registered.
        /// </summary>
        private Action<object> addMonedasFromVMBusqueda;

        /// <summary>
        /// Row that currency results are written to. It is filled lazily from the grid selection,
        /// or set by CellExitedEditMode.
        /// </summary>
        private CategoriaTrabajador _categoriaTrabajadorActiva;
        public CategoriaTrabajador CategoriaTrabajadorActiva
        {
            // Falls back to the grid's selected object only while the field is null. Once a row
            // has been stored, later selection changes are not read here.
            get
            {
                if (_categoriaTrabajadorActiva == null)
                {
                    _categoriaTrabajadorActiva = (CategoriaTrabajador)_grdMgr.GetSelectedObject();
                }
                return _categoriaTrabajadorActiva;
            }

            set
            {
                // A null assignment is ignored, so the stored row cannot be cleared through this
                // setter.
                if (value != null)
                {
                    _categoriaTrabajadorActiva = value;
                    OnPropertyChanged("CategoriaTrabajador");
                }

            }
        }

        /// <summary>
        /// Replaced as a whole by each page result, then handed to the grid as its source.
        /// </summary>
        private BusinessContainer<CategoriaTrabajador> _containerCategorias = new BusinessContainer<CategoriaTrabajador>();
        /// <summary>
        /// Starts empty rather than null, so a load that runs before any filter is typed sends an
        /// empty filter.
        /// </summary>
        private string _filtro = string.Empty;

        public CategoriasViewModel2()
        {
            // A currency published under "BusquedaMoneda" is applied to whichever row
            // CategoriaTrabajadorActiva resolves to when the message arrives. The parameter is
            // cast to Moneda, so a payload of another type throws here.
            this.addMonedasFromVMBusqueda = (param) => { addMoneda(CategoriaTrabajadorActiva, (Moneda)param); };

            MediatorViewModel.Instance.Register(addMonedasFromVMBusqueda, "BusquedaMoneda");
        }


        protected override void OnDispose()
        {
            // Uses the same key and the same delegate instance as the registration in the
            // constructor.
            MediatorViewModel.Instance.UnRegister(addMonedasFromVMBusqueda, "BusquedaMoneda");

        }

        public void init(Dispatcher iuThread)
        {
            this._uiThread = iuThread;
           
            // The grid is configured before any load, because the load callbacks set its source
            // and refresh it.
            initGridCategorias();

            //Si se activa esta propiedad el formulario cargara automaticamente los datos grid de inicio
            //Si se desactiva aparecera vacio para no cargar el volumen de datos
            if (UserInfo.CurrentUser.CargarDatosGrid == true)
            {
                this.showCategorias();
            }
        }

        public GridManager GrdMgr
        {
            get
            {
                return _grdMgr;
            }

            set
            {
                _grdMgr = value;
            }
        }

        /// <summary>
        /// Sent with both the count request and the page request, so the total and the page rows
        /// come from the same filter.
        /// </summary>
        public string Filtro
        {
            get { return _filtro; }
            set
            {
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        private object _executeAction = Visibility.Collapsed;

        /// <summary>
        /// Clears the existing columns first, so a second call rebuilds the layout instead of
        /// adding to it. Columns with an empty first band go on the category rows. The "Hijos" band
        /// and its nested "Nietos" band match the lists built per row in the page callback, and a
        /// second "Nietos" band sits directly under the categories. Start is called only after
        /// every column has been added.
        /// </summary>
        private void initGridCategorias()
        {
            // Key/value pairs offered by the ComboCode column, with keys 1, 2 and 3.
            var data = new ObservableCollection<KeyValuePair<object, object>>();
            data.Add(new KeyValuePair<object, object>(1, "Uno"));
            data.Add(new KeyValuePair<object, object>(2, "Dos"));
            data.Add(new KeyValuePair<object, object>(3, "Tres"));
            
            GrdMgr.ClearColumns();

            // With Autosave off, edits stay pending in the grid until confirmar calls Confirm.
            GrdMgr.Autosave = false;

            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            // The page size comes from the user's settings and sets the BeginCount/EndCount window
            // used by the page request.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.UseAddRowEnd = true;
            GrdMgr.AllowSumary = false;

            GrdMgr.addColumn(COL_CODIGO, "", "", "Código", true, false, 10, 100);
            GrdMgr.addColumn(COL_CATEGORIA, "", "", "Categoría", false, false, 25, 170);

            // Columna codigo moneda de tipo Buscador
            GrdMgr.addTextSearchColumn(
                                        COL_PUETRAMON,
                                        "",
                                        "",
                                        "Moneda",
                                        "Moneda",
                                        false,
                                        false,
                                        100, null);

            // Columnas de Importe de tipo decimal
            // normales
            GrdMgr.addDecimalColumn(COL_PUEIMPNOR, "", "", "Hs. Normales", false, false, false, 0, 3, 150);
            // extras
            GrdMgr.addDecimalColumn(COL_PUEIMPEX, "", "", "Hs. Extras", false, false, false, 0, 3, 150);
            // festivas
            GrdMgr.addDecimalColumn(COL_PUEIMPFES, "", "", "Hs. Festivas", false, false, false, 0, 3, 150);
            // nocturnas
            GrdMgr.addDecimalColumn(COL_PUEIMPNOC, "", "", "Hs. Nocturnas", false, false, true, 0, 3, 150);

            GrdMgr.addDateColumn("CatTraFecha", "", "", "Fecha Prueba", false, false, 150);
            GrdMgr.addComboBoxColumn("ComboCode", "", "", "Test Combo", data, 150, TextAlignment.Left);

            GrdMgr.addColumn("Nombre", "", "Hijos", "Nombre", false, false, 20, 100);
            GrdMgr.addNumericColumn("Edad", "", "Hijos", "Edad", false, false, 20, 100);
            GrdMgr.addColumn("Estudios", "", "Hijos", "Estudios", false, false, 20, 300);
            GrdMgr.addDecimalColumn("Mensualidad", "", "Hijos", "Mensualidad", false, false, false, 0,2 , 100);

            //Segundo nivel de jerarquia
            GrdMgr.addColumn("Nombre", "Hijos", "Nietos", "Nombre", false, false, 20, 100);
            GrdMgr.addNumericColumn("Edad", "Hijos", "Nietos", "Edad", false, false, 20, 100);
            GrdMgr.addColumn("Otros", "Hijos", "Nietos", "Estudios", false, false, 20, 300);

            //Primer nivel de jerarquia
            GrdMgr.addColumn("Nombre", "", "Nietos", "Nombre", false, false, 20, 100);
            GrdMgr.addNumericColumn("Edad", "", "Nietos", "Edad", false, false, 20, 100);
            GrdMgr.addColumn("Otros", "", "Nietos", "Estudios", false, false, 20, 300);

            GrdMgr.Start();

        }

        /// <summary>
        /// Reports whether edits are pending; it returns the same value as HasDataChanged.
        /// </summary>
        public override bool end()
        {
            return GrdMgr.HasDataChanged;
        }

        public Boolean HasDataError()
        {
            return GrdMgr.HasDataError;
        }

        /// <summary>
        /// Marks the view model busy, then queues the count request on the application dispatcher.
        /// The busy flag is cleared by the page callback, or by the count callback if the count
        /// fails.
        /// </summary>
        private void loadDatosGridCategorias()
        {

            base.IsBusy = true;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                BrickControlService.Begin("CountCategoriaTrabajador", this.CountCategoriaTrabajadorCallback, null, Filtro);
            });
        }

        #region DataManager

        private static AutoResetEvent asyncOpsAreDone = new AutoResetEvent(false);

        /// <summary>
        /// Saves the pending grid edits. A failure is written to the console and rethrown, so the
        /// view can show its own message.
        /// </summary>
        public void confirmar()
        {
            try
            {
                this.GrdMgr.Confirm();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Excepcion en VM::confirmar: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Only starts the asynchronous chain. Errors from the service arrive later in the
        /// callbacks, not through this try block.
        /// </summary>
        public void showCategorias()
        {
            try
            {
                this.loadDatosGridCategorias();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Excepcion en VM::showCategorias: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Resets the grid's pagination. Callers reload afterwards to fetch the new page.
        /// </summary>
        public void resetPaginationCategorias()
        {
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Excepcion en VM::Begin Pagination: " + ex.Message);
                throw ex;
            }
        }

        public Boolean HasDataChanged()
        {
            return this.GrdMgr.HasDataChanged;
        }

        #endregion DataManager

        #region Eventos

        /// <summary>
        /// Acts only on the currency column, and only for rows not marked for deletion. The
        /// description is cleared up front, so an empty code leaves no stale text and triggers no
        /// lookup. A non-empty code stores the row as active, so the lookup callback writes its
        /// result to that row.
        /// </summary>
        public void xamWebGridCategoria_CellExitedEditMode(string column, CategoriaTrabajador categoriaTrabajador)
        {
            if (column.Equals(COL_PUETRAMON) == true && categoriaTrabajador.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
            {
                categoriaTrabajador.Descripcion = string.Empty;

                if (!string.IsNullOrEmpty(categoriaTrabajador.PueTraMon))
                {
                    CategoriaTrabajadorActiva = categoriaTrabajador;
                    BrickControlService.Begin("ReadMonedaByCodigo", this.ReadMonedaByCodigoCallback, null, categoriaTrabajador.PueTraMon);
                }
            }
        }

        /// <summary>
        /// Copies the code and builds the description as the currency description followed by its
        /// symbol in parentheses; for example, "Euro" and "€" give "Euro (€)". Nothing is written
        /// when there is no active row.
        /// </summary>
        private void addMoneda(CategoriaTrabajador categoriaTrabajador, Moneda monedaSelect)
        {
            if (categoriaTrabajador != null)
            {
                categoriaTrabajador.PueTraMon = monedaSelect.Codigo;
                categoriaTrabajador.Descripcion = monedaSelect.Descripcion + " (" + monedaSelect.Simbolo + ")";
                monedaSelect = null;
            }
        }

        #endregion

        #region Utilidades

        /// <summary>
        /// Raises OnMessageError only when something is subscribed to it.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button)
        {
            if (OnMessageError != null) OnMessageError(titulo, mensaje, ventana, button);
        }

        #endregion


        #region Metodos CallBack

        /// <summary>
        /// Runs on the UI thread. On success the result is cast to int and stored as
        /// GrdMgr.TotalCount, and only then is the page requested with the current Filtro and row
        /// window, so the page request always follows the total. On failure the busy flag is
        /// cleared and the exception is rethrown on the UI thread.
        /// </summary>
        private void CountCategoriaTrabajadorCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            _uiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;

                    BrickControlService.Begin("ReadCategoriaTrabajadorPagination", this.ReadCategoriaTrabajadorPaginationCallback, null, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                }
                else
                {
                    IsBusy = false;
                    Exception fault = (Exception)clientEventArgs.ReturnValue;
                    System.Console.WriteLine("Fault en CallBack de readCategoriaTrabajador: " + fault.Message);
                    throw fault;
                }
            });
        }

        /// <summary>
        /// The busy flag is cleared first, so it drops whether the page request succeeds or fails.
        /// </summary>
        private void ReadCategoriaTrabajadorPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            _uiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    _containerCategorias = clientEventArgs.LoadResult<BusinessContainer<CategoriaTrabajador>>();
					// Counter that gives each row a ComboCode cycling from 0 to 3; for example,
					// rows 0 to 5 get 0, 1, 2, 3, 0, 1.
					int cont = 0;

					// Cargamos la Icona de buscador y la columna código como Booleano
					// Cargamos la columna PruebaCombo con valor de cualquieer 0 a 3
					foreach (CategoriaTrabajador categTra in _containerCategorias)
					{
						categTra.Imagen = SEARCH;
						categTra.IsVerdad = true;
						categTra.ComboCode = cont++ %4;
						categTra.Hijos = new List<HijoTrabajador>();
						categTra.Hijos.Add(new HijoTrabajador { Nombre = "Hugo", Edad = 10, Estudios = "Cursando primaria", Mensualidad = 105 , Nietos=new List<NietoTrabajador>()});
						categTra.Hijos.Add(new HijoTrabajador { Nombre = "Paco", Edad = 11, Estudios = "Cursando primaria", Mensualidad = 100, Nietos = new List<NietoTrabajador>() });
						categTra.Hijos.Add(new HijoTrabajador { Nombre = "Luis", Edad = 12, Estudios = "Cursando primaria", Mensualidad = 115, Nietos = new List<NietoTrabajador>() });
						categTra.Hijos.Add(new HijoTrabajador { Nombre = "Julio", Edad = 14, Estudios = "Cursando primaria", Mensualidad = 120, Nietos = new List<NietoTrabajador>() });
						categTra.Hijos[0].Nietos.Add(new NietoTrabajador { Nombre = "Edgard", Edad = 1, Otros="Fumador"});
						categTra.Hijos[0].Nietos.Add(new NietoTrabajador { Nombre = "Edward", Edad = 2, Otros="Le gusta la Grappa"});
						categTra.Hijos[1].Nietos.Add(new NietoTrabajador { Nombre = "Paul", Edad = 19, Otros="Amigo de George" });
						categTra.Hijos[1].Nietos.Add(new NietoTrabajador { Nombre = "John", Edad = 23, Otros="Walker, trabaja en Vat69" });
						categTra.Hijos[1].Nietos.Add(new NietoTrabajador { Nombre = "Ringo", Edad = 23, Otros="Siempre atras" });
						categTra.Nietos = new List<NietoTrabajador>();
						categTra.Nietos.Add(new NietoTrabajador { Nombre = "Mick", Edad = 1, Otros="Fumador, tomador y ..." });
						categTra.Nietos.Add(new NietoTrabajador { Nombre = "Ron", Edad = 2, Otros="Perfil guitarra" });
						categTra.Nietos.Add(new NietoTrabajador { Nombre = "Axl", Edad = 19, Otros="Grita como una loca" });
						categTra.Nietos.Add(new NietoTrabajador { Nombre = "Slash", Edad = 23, Otros="Dedos de madera, sobrevalorado" });

					}

                    // The grid is bound only after every row has been filled. Editing keys are
                    // then turned off and the view is refreshed.
                    GrdMgr.SetSource(typeof(CategoriaTrabajador), _containerCategorias);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                else
                {
                    Exception fault = (Exception)clientEventArgs.ReturnValue;
                    System.Console.WriteLine("Fault en CallBack de readCategoriaTrabajador: " + fault.Message);
                    throw fault;
                }
            });
        }

        /// <summary>
        /// Writes to CategoriaTrabajadorActiva as it resolves when the reply arrives. A found
        /// currency sets the code and the "description (symbol)" text. A missing one leaves the
        /// description empty and attaches an error to the currency column. With no active row, the
        /// reply is dropped.
        /// </summary>
        private void ReadMonedaByCodigoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            _uiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (CategoriaTrabajadorActiva != null)
                    {
                        Moneda moneda = clientEventArgs.LoadResult<Moneda>();
                        if (moneda != null)
                        {
                            CategoriaTrabajadorActiva.PueTraMon = moneda.Codigo;
                            CategoriaTrabajadorActiva.Descripcion = moneda.Descripcion + " (" + moneda.Simbolo + ")";
                        }
                        else
                        {
                            CategoriaTrabajadorActiva.Descripcion = string.Empty;
                            CategoriaTrabajadorActiva.AddExternalError(COL_PUETRAMON, "Código de moneda no existe");
                        }
                    }
                }
                else
                {
                    Exception fault = (Exception)clientEventArgs.ReturnValue;
                    System.Console.WriteLine("Fault en CallBack de readCategoriaTrabajador: " + fault.Message);
                    throw fault;
                }
            });
        }

        #endregion
    }
}
