/*
 * Drives a Silverlight screen that opens, browses, synchronizes, exports and invoices a
 * certification of measurements against a project budget. It talks to the server only through
 * BrickControlService.Begin calls, whose replies arrive in private callbacks. Opening is a chain
 * of requests. verificarMedicion leads to abrir, which for a new certification writes measurements
 * and a final sheet and then updates totals. abrirCallback then builds the root budget node, sizes
 * the grid columns from its digit settings, and loads the root rows through navegarInitCallback.
 * DatosLocales holds the state every step shares (keys, dates, root and parent nodes, digit
 * precisions, main GridManager), so crearDatosPantalla must run before any method that touches it.
 * abrirFacturacionCertificacion reuses the same grid with invoicing columns and fills a separate
 * chapter grid on demand; results reach the view through the End events, IsBusy and
 * InformException or MsgException.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Browser;

using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;

using Translator = Utility.Translator;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    /// <summary>
    /// Public methods start server requests and private callbacks continue them. One user action
    /// can span several requests, as in opening a new certification or synchronizing with a final
    /// sheet, and the shared fields below carry data from one step of such a chain to the next.
    /// </summary>
    public class CertificacionViewModel : ViewModelBase
    {
        #region Eventos

        /// <summary>
        /// Raised with a null sender once a chapter's children are available. This happens right
        /// after the fetch in ExpandLevelCallback, or at once when expandLevel finds the chapter
        /// already loaded.
        /// </summary>
        public event EventHandler EndNiveles;
        /// <summary>
        /// Raised with null sender and arguments only after the server confirms
        /// EliminarMedicionesCertificacion; a failed deletion is reported through InformException
        /// instead.
        /// </summary>
        public event EventHandler EndEliminar;
        /// <summary>
        /// Raised after a manual line update or a percentage adjustment succeeds. The node kept in
        /// nodoLineaMedicion is passed as sender, with null event arguments.
        /// </summary>
        public event EventHandler EndInsertManualLineasMedicion;
        /// <summary>
        /// Handler shape for EndGenerarFacturacion. The value is the translated message built from
        /// the invoicing result, and it is empty for result types the callback does not list.
        /// </summary>
        public delegate void OnEndGenerarFacturacion(string value);
        public event OnEndGenerarFacturacion EndGenerarFacturacion;
        #endregion


        #region Variables y propiedades

        /// <summary>
        /// Per-screen state shared by every request and callback: keys of the open certification,
        /// its dates, the root and current parent nodes, digit precisions and the main GridManager.
        /// crearDatosPantalla replaces it wholesale.
        /// </summary>
        public DatosLocalesCertificacion DatosLocales { get; set; }

        public NodoMedicionCertificacion NodoActivo { get; set; }

        /// <summary>
        /// Datos de la obra que venimos a abrir
        /// </summary>
        public ResultadoAbrirCertificacion ResultadoAbrirCertificacion { get; set; }

        private bool useAuxPanes;
        public bool UseAuxPanes
        {
            get { return useAuxPanes; }
            set
            {
                useAuxPanes = value;
                OnPropertyChanged("UseAuxPanes");
            }
        }

        private string _subtituloMon;
        /// <summary>
        /// Subtitulo de la moneda de Medición Certificación
        /// </summary>
        public string SubtituloMoneda
        {
            get { return _subtituloMon; }
            set
            {
                _subtituloMon = value;
                OnPropertyChanged("SubtituloMoneda");
            }
        }

        /// <summary>
        /// Set by sincronizar and read by its reply handlers to decide whether the final sheet is
        /// deleted and written again after synchronizing.
        /// writePrimeraHojaFinalCertificacionNoUpdateCallback resets it to false at the end of that
        /// chain.
        /// </summary>
        public bool IsWithHojaFinal { get; set; }

        public GridManager GrdMgrCer { get; set; }

        /// <summary>
        /// Starts true, so delete stays allowed until getUltimaMedicionCertifiacionCabeceraCallback
        /// has evaluated the open certification against the latest one.
        /// </summary>
        private bool _isDeleteEnabled = true;
        /// <summary>
        /// Indica si es ó no posible borrar una certificacion
        /// </summary>
        public bool IsDeleteEnabled
        {
            get { return _isDeleteEnabled; }
            set
            {
                _isDeleteEnabled = value;
                OnPropertyChanged("IsDeleteEnabled");
            }
        }

        /// <summary>
        /// Written directly by generarFacturacionCertificacionCallback. IsFcaturaOk raises no
        /// change notification, so readers should check it after EndGenerarFacturacion fires.
        /// </summary>
        private bool _isFacturaOk;
        /// <summary>
        /// Indica si el resultado de la facturacion ha sido ok ó no
        /// </summary>
        public bool IsFcaturaOk
        {
            get { return _isFacturaOk; }
            set { _isFacturaOk = value; }
        }

        // Toolbar
        public ZalvovexControlToolBar ToolBar { get; set; }

        /// <summary>
        /// Chapter most recently passed to expandLevel. ExpandLevelCallback writes the fetched
        /// children into whatever this holds when the reply arrives, so only one expansion request
        /// should be pending at a time.
        /// </summary>
        public CapituloFacturacionCertif objCapituloExpanded { get; set; }
        /// <summary>
        /// First chapter returned by loadCapitulosCallback, or null when none came back. Its
        /// ImporteActual is sent with every child request and passed to setDummy, so expandLevel
        /// needs it set.
        /// </summary>
        public CapituloFacturacionCertif objCapituloRaiz { get; set; }

        /// <summary>
        /// Chapter grid assigned from outside. initColumnasGridCapit and loadCapitulosCallback use
        /// it without a null check.
        /// </summary>
        public GridManager GrdMgrCapt { get; set; }
        /// <summary>
        /// Guards loadCapitulos so the chapter grid is built and fetched once per opening.
        /// abrirFacturacionCertificacionCallback sets it back to false.
        /// </summary>
        public bool IsLoadedCapitulos { get; set; }

        public GridManager GrdMgrHojaFinal { get; set; }
        public bool IsLoadedHojaFinal { get; set; }

        /// <summary>
        /// Nodo sobre el que se actualizan las líneas de medición manuales
        /// </summary>
        private NodoMedicionCertificacion nodoLineaMedicion;


        #region Totales Facturación Certificacó

        /// <summary>
        /// Chapter rows behind GrdMgrCapt. initColumnasGridCapit replaces it with an empty
        /// container, and loadCapitulosCallback replaces it with the server list.
        /// </summary>
        private BusinessContainer<CapituloFacturacionCertif> _capitulos;

        /// <summary>
        /// The invoice totals below are bindable properties. Each setter raises PropertyChanged
        /// with its own property name, which the view's bindings must match.
        /// </summary>
        private decimal _baseImp;
        public decimal BaseImponible
        {
            get { return _baseImp; }
            set
            {
                _baseImp = value;
                OnPropertyChanged("BaseImponible");
            }
        }

        private decimal _importeIVABase;
        public decimal ImporteIVABase
        {
            get { return _importeIVABase; }
            set
            {
                _importeIVABase = value;
                OnPropertyChanged("ImporteIVABase");
            }
        }

        private decimal _porcentIva;
        public decimal PorcentajeIva
        {
            get { return _porcentIva; }
            set
            {
                _porcentIva = value;
                OnPropertyChanged("PorcentajeIva");
            }
        }

        private decimal _ivaTotal;
        public decimal IvaTotal
        {
            get { return _ivaTotal; }
            set
            {
                _ivaTotal = value;
                OnPropertyChanged("IvaTotal");
            }
        }

        private decimal _total;
        public decimal Total
        {
            get { return _total; }
            set
            {
                _total = value;
                OnPropertyChanged("Total");
            }
        }

        private string _observacion;
        public string Observacion
        {
            get { return _observacion; }
            set
            {
                _observacion = value;
                OnPropertyChanged("Observacion");
            }
        }

        #endregion

        #endregion


        #region Constructores

        /// <summary>
        /// Constructor por defecto
        /// </summary>
        public CertificacionViewModel()
        {
        }

        #endregion


        #region Metodos de ViewModelBase Necesarios para cada pantalla de ZalvovexBric

        /// <summary>
        /// Metodo que es llamado automáticamente antes de cerrar la pantalla.
        /// </summary>
        /// <returns></returns>
        public override bool end()
        {
            // Always lets the screen close; nothing is saved or cancelled here.
            return true;
        }

        #endregion


        #region Metodos de la Pantalla en controlador

        #region auxiliar

        /// <summary>
        /// Inicializa las columnas del gridManager
        /// </summary>
        private void InicializarColumnasGrid(bool bProducidas)
        {
            // Rebuilds the main grid for browsing a certification. Column sizes come from the
            // digit precisions in DatosLocales, so abrirCallback copies them from the root node
            // before calling this.
            try
            {
                #region Propiedades GridManager

                GridManager grd = this.DatosLocales.GridManagerCertificacion;

                // Existing columns are cleared first, so opening again does not stack duplicate
                // columns.
                grd.ClearColumns();
                grd.AvoidEditingKeys = false;
                grd.Autosave = false;
                grd.AllowRecordFilter = false;
                grd.AllowSorting = true;
                grd.AllowGroupBy = false;
                grd.AllowPagination = false;
                grd.UseAddRowFeature = false;
                grd.AllowSumary = true;
                grd.AllowDelete = false;
                grd.SummaryLocation = GridSummaryLocation.TopAndBottom;

                #endregion

                #region GridManager de la Certificacion

                // Column keys come from the COL_ constants at the end of the class.
                // initColumnasGridCertif reuses several of the same keys for the invoicing layout
                // of this grid.
                grd.addImageColumn(COL_IMAGEN, String.Empty, String.Empty, " ", 24, String.Empty, false, true);
                grd.addColumn(COL_CODIGO, "", "", "Código", false, true, 15, 100);
                grd.addColumn(COL_CODIGO_CONTRATO, "", "", "Código\nContrato", false, true, 10, 100);
                grd.addColumn(COL_DESCRIPCION, "", "", "Descripción", false, true, 100, 270);
                grd.addColumn(COL_UNIDAD_MEDIDA, "", "", "UM", false, true, 10, 80);
                // The percentage column gets a fixed 13 and 2, independent of the budget's digit
                // settings.
                grd.addDecimalColumn(COL_MEDIDAS_PORCENTAJE, "", "", "%", false, false, false, 13, 2, 100);
                // Quantity columns pass 15 - DigitosCantidad and DigitosCantidad, so the pair
                // always sums to 15; with DigitosCantidad = 3 the call receives 12 and 3.
                grd.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS, "", "", "Medición\nCertificación", false, false, false, (15 - DatosLocales.DigitosCantidad), DatosLocales.DigitosCantidad, 100);
                grd.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS_ANTERIOR, "", "", "Medición\nCertif. Ant.", false, true, false, (15 - DatosLocales.DigitosCantidad), DatosLocales.DigitosCantidad, 100);

                // Production columns appear only when bProducidas is true, which abrirCallback
                // derives from PresupuestosIguales. The order is then certified, previous,
                // produced, projected, pending execution, pending certification and total; without
                // them it is certified, previous, projected and total.
                if (bProducidas)
                {
                    grd.addDecimalColumn(COL_MEDIDAS_PRODUCIDAS, "", "", "Medición\nProducción", false, true, false, (15 - DatosLocales.DigitosCantidad), DatosLocales.DigitosCantidad, 100);
                }

                grd.addDecimalColumn(COL_MEDIDAS_PROYECTADAS, "", "", "Medición\nProyecto", false, true, false, (15 - DatosLocales.DigitosCantidad), DatosLocales.DigitosCantidad, 100);

                if (bProducidas)
                {
                    grd.addDecimalColumn(COL_MEDIDAS_POR_EJECUTAR, "", "", "Medición\nPendiente Ejecutar", false, true, false, (15 - DatosLocales.DigitosCantidad), DatosLocales.DigitosCantidad, 100);
                    grd.addDecimalColumn(COL_MEDIDAS_POR_CERTIFICAR, "", "", "Medición\nPendiente Certificar", false, true, false, (15 - DatosLocales.DigitosCantidad), DatosLocales.DigitosCantidad, 100);
                }

                // The total column is sized from DigitosCalculoVenta rather than the quantity
                // digits; with 2 sale digits it receives 13 and 2. It is the only column here
                // passed true in the seventh argument.
                grd.addDecimalColumn(COL_TOTAL_A_ORIGEN, "", "", "Total\na Origen", false, true, true, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 130);

                grd.Start();

                #endregion
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }


        /// <summary>
        /// Maps a budget node to an image path inside the application package. Chapters get one
        /// image. Decomposed items get one of two images, depending on whether their Tipo is
        /// exactly the string "1". Any other node type returns an empty string. A null node, or an
        /// Elemento that is not a Descompuesto, throws inside the try; this is reported through
        /// InformException and also yields an empty string.
        /// </summary>
        public String getSourceImagenNodo(NodoPresupuesto objNodo)
        {
            string sImagen = string.Empty;

            try
            {
                switch (objNodo.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        sImagen = "/SolnoRen;component/Imagenes/Presupuestos/capitulo.png";
                        break;

                    case TipoNodoPres.Descompuesto:
                        if (((Descompuesto)objNodo.Elemento).Tipo == "1")
                            sImagen = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                        else
                            sImagen = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto2.png";
                        break;
                }

            }
            catch (Exception ex)
            {
                InformException = ex;
            }

            return sImagen;
        }

        #endregion

        /// <summary>
        /// Crea los datos de la pantalla en caso de no existir
        /// </summary>
        /// <param name="gm"></param>
        public void crearDatosPantalla(GridManager gm)
        {
            // A fresh DatosLocalesCertificacion is created on every call, discarding any earlier
            // nodes, lists and digit settings.
            DatosLocales = new DatosLocalesCertificacion();

            //Si es una certificacion nueva....
            if (this.ResultadoAbrirCertificacion != null)
            {
                //Copiamos los datos principales a la estructura de datos de la pantalla
                DatosLocales.Obra = this.ResultadoAbrirCertificacion.Obra;
                DatosLocales.Presupuesto = this.ResultadoAbrirCertificacion.Presupuesto;
                // int.Parse here is outside any try, so a non-numeric MedicionCertificacion throws
                // to the caller.
                DatosLocales.Certificacion = int.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion);
                // Convert.ToDateTime turns a null string into DateTime.MinValue but throws on an
                // empty or malformed one. abrir later sets the dates again, checking for null or
                // empty first.
                DatosLocales.MedicionCertificacionFecha = Convert.ToDateTime(this.ResultadoAbrirCertificacion.MedicionCertificacionFecha);
            }

            // The grid is attached whether or not a result was given, so clear can run before
            // anything is opened.
            DatosLocales.GridManagerCertificacion = gm;
        }


        /// <summary>
        /// Pone los datos de la pantalla en blanco
        /// </summary>
        public void clear() 
        {
            // Dropping the result also makes refrescar do nothing until a new result is set.
            // DatosLocales must already exist, since its list and grid are used next.
            ResultadoAbrirCertificacion = null;

            // Limpiamos el subtitulo y los datos del GridManager
            SubtituloMoneda = String.Empty;
            // An empty container is bound instead of null, so the grid keeps its columns and shows
            // no rows.
            DatosLocales.ListaNodosMedicionCertificacion = new BusinessContainer<NodoMedicionCertificacion>();
            DatosLocales.GridManagerCertificacion.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);
            DatosLocales.GridManagerCertificacion.Refresh();
        }


        /// <summary>
        /// Accede al nodo raiz del Presupuesto
        /// </summary>
        public void navegarNodoCertificacionInit()
        {
            // Requests the top-level rows for the certification identified by the four
            // DatosLocales keys. navegarInitCallback binds them and links each row to NodoRaiz,
            // which must already exist.
            try
            {
                /// Ponemos la pantalla en modo BUSY
                this.IsBusy = true;
                //Servicio para leer el nodo CERTIFICACION inicial
                BrickControlService.Begin("ReadNodosMedicionCertificacionRaiz", navegarInitCallback, null,
                    DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.Certificacion, DatosLocales.MedicionCertificacionFecha);

            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }


        /// <summary>
        ///  Accede a los nodos hijos del nodo medición-certificación que se le pasa
        /// </summary>
        /// <param name="nodo">NodoMedicionCertificacion</param>
        public void navegarNodoMedicionCertificacion(NodoMedicionCertificacion nodo)
        {
            /// Ponemos la pantalla en modo BUSY
            this.IsBusy = true;

            try
            {
                // A null node sends no request.
                if (nodo != null)
                    if ((nodo.ElementoPresupuesto.TipoNodo != TipoNodoPres.Unitario) ||
                         nodo.ElementoPresupuesto.TipoNodo != TipoNodoPres.Linea)
                    {
                        // NodoPadre is stored before the request because navegarCallback links
                        // every returned child to it.
                        DatosLocales.NodoPadre = nodo;

                        BrickControlService.Begin("ReadNodosMedicionCertificacion", navegarCallback, null, nodo);
                    }

            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }


        /// <summary>
        /// Navega al nodo elegido por una doble seleccion en el TreeView o por el boton de lupa de la toolbar
        /// elegido por el usuario en la pantalla
        /// </summary>
        /// <returns>Devuelve el nodo seleccionado</returns>
        public NodoMedicionCertificacion navegarNodoMedicionCertificacionSeleccionado()
        {
            /// Ponemos la pantalla en modo BUSY
            this.IsBusy = true;

            NodoMedicionCertificacion nodoResultado = null;

            try
            {
                // Only nodes that are neither Unitario nor Descompuesto are drilled into:
                // NodoPadre is set and their children are requested. The node is returned right
                // away, before the children arrive, while navegarCallback fills the grid later.
                nodoResultado = (NodoMedicionCertificacion)DatosLocales.GridManagerCertificacion.GetSelectedObject();

                if (nodoResultado != null && (nodoResultado.ElementoPresupuesto.TipoNodo != TipoNodoPres.Unitario &&
                                         nodoResultado.ElementoPresupuesto.TipoNodo != TipoNodoPres.Descompuesto))
                {
                    DatosLocales.NodoPadre = nodoResultado;

                    BrickControlService.Begin("ReadNodosMedicionCertificacion", navegarCallback, null, nodoResultado);
                }
                else
                {
                    // No selection, or a leaf-type node. Busy is cleared here because no callback
                    // will run, and null tells the caller that nothing was navigated.
                    this.IsBusy = false;
                    nodoResultado = null;
                }
            }

            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }

            return nodoResultado;
        }


        /// <summary>
        /// Metodo utilizado para verificar que la última certificación es la activa en pantalla
        /// </summary>
        public void verificarMedicion()
        {
            /// Ponemos la pantalla en modo BUSY
            this.IsBusy = true;

            try
            {
                // First step of opening. It asks for the latest certification header of the work
                // and budget; the callback sets delete permissions and then calls abrir, so this
                // is the entry point that both checks and opens.
                BrickControlService.Begin("GetUltimaMedicionCertificacionCabecera", getUltimaMedicionCertifiacionCabeceraCallback, null,
                    this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto);
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }


        /// <summary>
        /// Metodo invocado por la pantalla de FormCertificacion con la seleccion realizada
        /// </summary>
        public void abrir()
        {
            try
            {
                #region Inicializar campos

                string sObra = this.ResultadoAbrirCertificacion.Obra;
                string sPresupuesto = this.ResultadoAbrirCertificacion.Presupuesto;

                DateTime dtCertificacionFecha = DateTime.MinValue;
                DateTime dtProduccionFecha = DateTime.MinValue;

                // A non-numeric certification number throws FormatException, which the catch
                // reports. Empty dates fall back to DateTime.MinValue and an empty base
                // certification falls back to 0.
                Int32 iMedicionCertificacion = Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion);
                Int32 iCertificacionBase = 0;

                // Si no está la fecha a nulable y tiene fecha la cogemos
                if (!String.IsNullOrEmpty(this.ResultadoAbrirCertificacion.MedicionCertificacionFecha))
                    dtCertificacionFecha = Convert.ToDateTime(this.ResultadoAbrirCertificacion.MedicionCertificacionFecha);

                // Si no está la fecha a nulable y tiene fecha la cogemos
                if (!String.IsNullOrEmpty(this.ResultadoAbrirCertificacion.MedicionProduccionFecha))
                    dtProduccionFecha = Convert.ToDateTime(this.ResultadoAbrirCertificacion.MedicionProduccionFecha);

                if (!String.IsNullOrEmpty(this.ResultadoAbrirCertificacion.MedicionCertificacionBase))
                    iCertificacionBase = Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacionBase);
                
                // DatosLocales is refreshed before any request, so later eliminar, sincronizar,
                // exportarBC3 and facturación calls target this certification.
                DatosLocales.Obra = sObra;
                DatosLocales.Presupuesto = sPresupuesto;
                DatosLocales.Certificacion = iMedicionCertificacion;
                DatosLocales.MedicionCertificacionFecha = dtCertificacionFecha;
                DatosLocales.MedicionProduccionFecha = dtProduccionFecha;

                DatosLocales.CertificacionBase = iCertificacionBase;
                #endregion

                // A new certification chooses its write service from three flags. Equal budgets,
                // first certification, production selected:
                // WriteMedicionesCertificacionByProduccion. Equal, first, not selected:
                // WriteNewMedicionesCertificacion. Equal, not first: ByProduccion. Different
                // budgets, first: WriteNew. Different, not first:
                // WriteMedicionesCertificacionByCertificacion. An existing certification skips
                // writing and goes straight to CreateNodoPresupuestoRaiz and abrirCallback.
                if (this.ResultadoAbrirCertificacion.EsNueva)
                {
                    if (this.ResultadoAbrirCertificacion.PresupuestosIguales)
                    {
                        if (this.ResultadoAbrirCertificacion.EsPrimera)
                        {
                            // Dependiendo de la seleccion de medicion de producción
                            if (this.ResultadoAbrirCertificacion.SeleccionMedicionProduccion)
                                BrickControlService.Begin("WriteMedicionesCertificacionByProduccion", writeMedicionesCertificacionByProduccionCallback, null,
                                    sObra, sPresupuesto, iMedicionCertificacion, dtProduccionFecha, dtCertificacionFecha);
                            else
                                BrickControlService.Begin("WriteNewMedicionesCertificacion", writeNewMedicionesCertificacionCallback, null,
                                    sObra, sPresupuesto, iMedicionCertificacion, dtCertificacionFecha);
                        }
                        else
                            BrickControlService.Begin("WriteMedicionesCertificacionByProduccion", writeMedicionesCertificacionByProduccionCallback, null,
                                sObra, sPresupuesto, iMedicionCertificacion, dtProduccionFecha, dtCertificacionFecha);
                    }
                    else
                    {
                        // Only the different-budget, non-first path sends iCertificacionBase; when
                        // no base was given it is 0.
                        if (this.ResultadoAbrirCertificacion.EsPrimera)
                            BrickControlService.Begin("WriteNewMedicionesCertificacion", writeNewMedicionesCertificacionCallback, null,
                                sObra, sPresupuesto, iMedicionCertificacion, dtCertificacionFecha);
                        else
                            BrickControlService.Begin("WriteMedicionesCertificacionByCertificacion", writeMedicionesCertificacionByCertificacionCallback, null,
                                sObra, sPresupuesto, iMedicionCertificacion, dtCertificacionFecha, iCertificacionBase);
                    }
                }
                else
                {
                    //Hace la primera lectura y carga del nodo raiz para la pantalla.
                    BrickControlService.Begin("CreateNodoPresupuestoRaiz", abrirCallback, null,
                                              this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, "", true);
                }
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }


        /// <summary>
        /// Metodo que refresca los datos de pantalla recargando datos del servidor
        /// </summary>
        public void refrescar()
        {           
            // Reloads what the grid shows. If the current parent carries Obra and Presupuesto, its
            // children are reloaded; otherwise the root level is reread. After clear nothing
            // happens, because ResultadoAbrirCertificacion is null.
            if (this.ResultadoAbrirCertificacion != null)
            {
                if ((DatosLocales.NodoPadre != null) && (DatosLocales.NodoPadre.Obra != null) && (DatosLocales.NodoPadre.Presupuesto != null))
                    navegarNodoMedicionCertificacion(DatosLocales.NodoPadre);
                else
                    navegarNodoCertificacionInit();
            }
        }


        /// <summary>
        /// Metodo para eliminar certificaciones y listas líneas relacionadas.
        /// </summary>
        public void eliminar()
        {
            try
            {
                IsBusy = true;

                // Deletes the certification identified by work, budget and number in DatosLocales.
                // The view learns of success only through EndEliminar.
                BrickControlService.Begin("EliminarMedicionesCertificacion", eliminarMedicionesCertificacioCallback, null,
                    DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.Certificacion);
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }


        /// <summary>
        /// Metodo para la sincronización de mediciones del proyecto con las certificaciones
        /// </summary>
        public void sincronizar(bool hojaFinal)
        {
            IsBusy = true;
            // Stored before the request because the reply handler reads it. With the flag, the
            // final sheet is rebuilt (deleted, then written as a first final sheet); without it,
            // the grid is simply refreshed.
            IsWithHojaFinal = hojaFinal;

            try
            {
                BrickControlService.Begin("SincronizarMedicionCertificacionConPresupuesto", sincronizarMedicionCertificacionConPresupuestoCallback, null,
                    DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.Certificacion, DatosLocales.MedicionCertificacionFecha);
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }


        /// <summary>
        /// Método para exportar la certificación a BC3
        /// </summary>
        public void exportarBC3()
        {
            // Failures here and in exportarBC3Callback both show the same translated message
            // through MsgException, not the exception details.
            try
            {
                // Ponemos la pantalla en modo BUSY
                IsBusy = true;                
                
                // Exportamos a BC3 la certificación
                BrickControlService.Begin("ExportarCertificacionBC3", exportarBC3Callback, null,
                    DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.Certificacion, DatosLocales.MedicionCertificacionFecha);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al exportar a BC3");
            }
        }


        /// <summary>
        /// Recoge el resultado de invocar al servicio de exportar a BC3, si todo es correcto invoca
        /// al raw que nos descarga el archivo del BC3 para abrirlo o guardarlo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void exportarBC3Callback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Llamada de retorno del servicio que exporta el presupuesto a BC3.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A successful reply carries the URL of the exported file. new Uri throws for
                    // a relative or malformed value, which ends in the catch below with the
                    // generic export message.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        //Obtenemos el url para invocar al archivo en la web
                        string url = clientEventArgs.LoadResult<string>();

                        //Si la aplicacion está funcionando en modo Desconectada, invocamos la navegacion de esta forma
                        if (Application.Current.IsRunningOutOfBrowser == true)
                        {
                            //Creamos un boton hiperlink con la direccion de guardado del fichero
                            MyHyperlinkButton objMyHyperlinkButton = new MyHyperlinkButton();
                            // HtmlPage is not available out of the browser, so a hyperlink button
                            // with a simulated click opens the URL in a new window instead.
                            objMyHyperlinkButton.NavigateUri = new Uri(url);
                            objMyHyperlinkButton.TargetName = "_blank";
                            objMyHyperlinkButton.ClickMe();//Le forzamos un click simulado
                        }
                        else //Si es modo conectado podemos usar la navegacion
                        {
                            // Inside the browser, the host window opens the URL with the "_blank"
                            // target.
                            HtmlPage.Window.Navigate(new Uri(url), "_blank");
                        }

                        this.IsBusy = false;
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al exportar a BC3");
                }
            });
        }

        #endregion


        #region Metodos CallBack de la pantalla

        /// <summary>
        /// Callback de la llamada al servidor por el proceso de inicializar la pantalla.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void navegarInitCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Llamada de retorno del servicio que carga el nodo.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Si viene normal guardamos la respuesta
                        DatosLocales.ListaNodosMedicionCertificacion = clientEventArgs.LoadResult<BusinessContainer<NodoMedicionCertificacion>>();

                        // NodoPadre returns to the root, and each returned row's
                        // ElementoPresupuesto.Padre is pointed at the root's ElementoPresupuesto.
                        // NodoRaiz must have been built by abrirCallback or
                        // abrirFacturacionCertificacionCallback; otherwise a non-empty list fails
                        // here.
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;
                        foreach (NodoMedicionCertificacion nmc in DatosLocales.ListaNodosMedicionCertificacion)
                        {
                            nmc.ElementoPresupuesto.Padre = DatosLocales.NodoPadre.ElementoPresupuesto;
                        }
                        // The grid is rebound to the new container and then refreshed, the same
                        // pair of calls used wherever this class replaces the list.
                        DatosLocales.GridManagerCertificacion.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);
                        DatosLocales.GridManagerCertificacion.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }

                // Quitamos pantalla "busy"
                IsBusy = false;
            });
        }


        /// <summary>
        /// Callback de la llamada al servidor por el proceso de navegar.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void navegarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Llamada de retorno del servicio que carga el nodo.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Si viene normal guardamos la respuesta
                        DatosLocales.ListaNodosMedicionCertificacion = clientEventArgs.LoadResult<BusinessContainer<NodoMedicionCertificacion>>();

                        // Children are linked to DatosLocales.NodoPadre, which the navigation
                        // method set before sending the request. A second navigation before this
                        // reply changes that parent.
                        foreach (NodoMedicionCertificacion nmc in DatosLocales.ListaNodosMedicionCertificacion)
                        {
                            nmc.ElementoPresupuesto.Padre = DatosLocales.NodoPadre.ElementoPresupuesto;
                        }

                        DatosLocales.GridManagerCertificacion.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);
                        DatosLocales.GridManagerCertificacion.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }

                IsBusy = false;
            });
        }


        /// <summary>
        /// Callback de la llamada al servidor por el proceso de obtener la ultima medicion de certificación
        /// de la cabecera.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void getUltimaMedicionCertifiacionCabeceraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Si viene normal guardamos la respuesta
                        MedicionCertificacion objMedCerti = clientEventArgs.LoadResult<MedicionCertificacion>();

                        // A null header leaves the buttons untouched, and abrir still runs.
                        if (objMedCerti != null)
                        {

                            ///Si es la ultima Certificacion y no está facturada
                            if ((int.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) >= objMedCerti.Codigo) &&
                                (!ResultadoAbrirCertificacion.ObjMedicionCertificacion.CertDeProyectoFacturada))
                            {
                                // Delete and manual insert are allowed when the open certification
                                // number is at least the latest code and the project certification
                                // is not yet invoiced. For example, opening 5 with latest 5
                                // enables them; opening 4 with latest 5 disables them.
                                IsDeleteEnabled = true;
                            }
                            else
                            {
                                IsDeleteEnabled = false;
                            }

                            //Botones de Eliminar e insertar manualmente
                            Button BtnEliminar = ToolBar.getChildrenAt(7) as Button;
                            // Children at positions 7 and 8 of the toolbar are taken as the delete
                            // and manual-insert buttons, so the toolbar must keep that order. If
                            // either is not a Button, the as cast yields null, the assignment
                            // below throws into the catch, and abrir is not reached.
                            Button BtnInsMan = ToolBar.getChildrenAt(8) as Button;
                            BtnEliminar.IsEnabled = IsDeleteEnabled;
                            BtnInsMan.IsEnabled = IsDeleteEnabled;
                        }

                        // Opening continues only here, after the permissions have been applied.
                        abrir();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Callback de la llamada al servidor por el proceso de abrir.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void abrirCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The subtitle is the currency description followed by its code in
                        // brackets; description Euro with code EUR gives "Euro [EUR]".
                        SubtituloMoneda = this.ResultadoAbrirCertificacion.MonedaDescripcion + " [" + this.ResultadoAbrirCertificacion.Moneda + "]";

                        #region UN solo nodo raiz

                        // A fresh root wrapper replaces any earlier one and holds the budget root
                        // node returned by CreateNodoPresupuestoRaiz. NodoPadre starts at it, so
                        // navigation begins at the top.
                        DatosLocales.NodoRaiz = new NodoMedicionCertificacion(null, null, false);
                        DatosLocales.NodoRaiz.ElementoPresupuesto = clientEventArgs.LoadResult<NodoPresupuesto>();
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;

                        #region Datos digitos numéricos

                        // Digitos de importes
                        DatosLocales.DigitosCalculoCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalCosto;
                        // All five precisions come from the budget root. InicializarColumnasGrid
                        // below uses DigitosCantidad and DigitosCalculoVenta, so this block must
                        // stay before it.
                        DatosLocales.DigitosCalculoVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalVenta;
                        // Digitos de cantidad
                        DatosLocales.DigitosCantidad = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosCantidad;
                        // Digitos de precios
                        DatosLocales.DigitosPCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPCosto;
                        DatosLocales.DigitosPVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPVenta;
                        #endregion

                        // Equal budgets add the production and pending columns to the grid.
                        if (this.ResultadoAbrirCertificacion.PresupuestosIguales)
                            InicializarColumnasGrid(true);// Inicializa las columnas del GridManager con la columna producidas
                        else
                            InicializarColumnasGrid(false); // Las inicializa sin la columna de producidas
                        #endregion

                        // Last step of opening: the root rows are requested, and
                        // navegarInitCallback binds them and clears busy.
                        BrickControlService.Begin("ReadNodosMedicionCertificacionRaiz", navegarInitCallback, null,
                            this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion),
                            Convert.ToDateTime(this.ResultadoAbrirCertificacion.MedicionCertificacionFecha));
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Callback con la respuesta de grabar y calcular la certificación del proyecto actual.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void writeNewMedicionesCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string sResultado = clientEventArgs.LoadResult<String>();

                        // The server answers with a status string. When it matches "COBO" in any
                        // letter case, the chain stops with a message that the project needs a
                        // start date. Otherwise the first final sheet is written next. A null
                        // answer throws in ToUpper and is reported by the catch.
                        if (sResultado.ToUpper() == "COBO")
                        {
                            this.IsBusy = false;
                            MsgException = Translator.Translate("<COBO> El Proyecto seleccionado debe tener fecha de inicio");
                        }
                        else
                        {
                            /// Grabamos la hoja final y calculamos la certificación
                            BrickControlService.Begin("WritePrimeraHojaFinalCertificacion", writePrimeraHojaFinalCertificacionCallback, null,
                                this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion));
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Callback con la respuesta de grabar y calcular la certificación del proyecto actual by producción.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void writeMedicionesCertificacionByProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        String sResultado = clientEventArgs.LoadResult<String>();
                        // Same status check as writeNewMedicionesCertificacionCallback. On success
                        // with the production option, the first final sheet is written. Otherwise,
                        // which here means a non-first certification on equal budgets without that
                        // option, a new final sheet is written.
                        if (sResultado.ToUpper() == "COBO")
                        {
                            this.IsBusy = false;
                            MsgException = Translator.Translate("<COBO> El Proyecto seleccionado debe tener fecha de inicio");
                        }
                        else
                        {
                            /// Comprobamos el Booleano de la pantalla FormCertificacion para ver si existe check
                            /// en la opción Hoja Final de Producción.
                            if (this.ResultadoAbrirCertificacion.SeleccionMedicionProduccion)
                                /// Grabamos la hoja final y calculamos la certificación
                                BrickControlService.Begin("WritePrimeraHojaFinalCertificacion", writePrimeraHojaFinalCertificacionCallback, null,
                                    this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion));
                            else
                                /// Grabamos la última hoja y calculamos la certificación
                                BrickControlService.Begin("WriteNuevaHojaFinalCertificacion", writeNuevaHojaFinalCertificacionCallback, null,
                                    this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion));                                
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Callback con la respuesta de grabar y calcular la certificación del proyecto actual by certificación.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void writeMedicionesCertificacionByCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        String sResultado = clientEventArgs.LoadResult<String>();
                        // Reached only for non-first certifications on different budgets. After
                        // the status check passes, a new final sheet is written.
                        if (sResultado.ToUpper() == "COBO")
                        {
                            this.IsBusy = false;
                            MsgException = Translator.Translate("<COBO> El Proyecto seleccionado debe tener fecha de inicio");
                        }
                        else
                        {
                            /// Grabamos la hoja final y calculamos la certificación
                            BrickControlService.Begin("WriteNuevaHojaFinalCertificacion", writeNuevaHojaFinalCertificacionCallback, null,
                                this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion));   
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Callback de la hoja final de producción para las certificaciones de la primera
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void writePrimeraHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        // Both final-sheet callbacks converge here. Totals are recomputed with the
                        // sale-amount digits currently in DatosLocales, and
                        // updateTotalesHojaFinalCertificacionCallback then rebuilds the root node.
                        BrickControlService.Begin("UpdateTotalesHojaFinalCertificacion", updateTotalesHojaFinalCertificacionCallback, null,
                            this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion), DatosLocales.DigitosCalculoVenta);
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Callback de la hoja final de producción para las siguientes certificaciones
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void writeNuevaHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Same continuation as after the first final sheet; only the server call
                        // that led here differs.
                        BrickControlService.Begin("UpdateTotalesHojaFinalCertificacion", updateTotalesHojaFinalCertificacionCallback, null,
                            this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion), DatosLocales.DigitosCalculoVenta);
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Callback de las llamadas que actualizan los totales de las certificaciones
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void updateTotalesHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The write chain ends by opening the certification as an existing one,
                        // through the same CreateNodoPresupuestoRaiz request and abrirCallback
                        // that abrir uses when EsNueva is false.
                        BrickControlService.Begin("CreateNodoPresupuestoRaiz", abrirCallback, null,
                                              this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, "", true);
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }


        #region Update de la medicion manual

        /// <summary>
        /// Actualiza los datos de la medición de la certificación cuando el usuario modifica campos
        /// de medición-certificación
        /// </summary>
        /// <param name="objMedcerti"></param>
        public void updateMedicionCertificacion(MedicionCertificacion objMedcerti)
        {
            try
            {
                // Pending grid edits are committed first, so RefreshSummaries totals include the
                // edited values. Nothing is sent to the server here.
                DatosLocales.GridManagerCertificacion.Confirm();

                DatosLocales.GridManagerCertificacion.RefreshSummaries();
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }

        #endregion

        /// <summary>
        /// Callback de la llamada al servidor por el proceso de la eliminación de una certificacion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void eliminarMedicionesCertificacioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        // The event is raised only when a handler is attached, and busy is already
                        // cleared when it runs.
                        if (EndEliminar != null)
                            EndEliminar(null, null);
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Callback de la llamada al servidor por el proceso de sincronizar la certificacion con el presupuesto del proyecto.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void sincronizarMedicionCertificacionConPresupuestoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // With IsWithHojaFinal, the final sheet is deleted and then written again
                        // through two more requests before refreshing. Without it, the grid is
                        // refreshed at once.
                        if (this.IsWithHojaFinal)
                        {
                            BrickControlService.Begin("DeleteHojaFinalCertificacion", deleteHojaFinalCertificacionCallback, null,
                                this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion));
                        }
                        else
                        { 
                            this.IsBusy = false;
                            refrescar();
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Second step of synchronizing with a final sheet. Once the old sheet is deleted, it is
        /// written again as a first final sheet. The NoUpdate callback is used, so totals are not
        /// recomputed and the certification is not reopened.
        /// </summary>
        private void deleteHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (this.IsWithHojaFinal)
                        { 
                            BrickControlService.Begin("WritePrimeraHojaFinalCertificacion", writePrimeraHojaFinalCertificacionNoUpdateCallback, null,
                                    this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion));
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Ends the synchronize chain: the flag is reset, busy is cleared, and refrescar reloads
        /// the current level of the grid.
        /// </summary>
        private void writePrimeraHojaFinalCertificacionNoUpdateCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsWithHojaFinal = false;
                        this.IsBusy = false;
                        refrescar();
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }


        #region Añadir líneas manuales

        /// <summary>
        /// Actualiza la medición de certificación del nodo desde la ventana de añadido manual de líneas
        /// </summary>
        /// <param name="objNodo"></param>
        public void actualizaMedicionCertificacionConLineas(NodoMedicionCertificacion objNodo)
        {
            try
            {
                IsBusy = true;
                // The node is kept in a field because the reply carries no node, and the callback
                // hands it to EndInsertManualLineasMedicion. A second call before the first reply
                // replaces it, so both replies would report the later node.
                nodoLineaMedicion = objNodo;
                // Only the node's ElementoMedicionCertificacion is sent. A null objNodo throws
                // here and is reported through InformException.
                BrickControlService.Begin("ActualizarMedicionesCertificacion", actualizarMedicionCertificacionCallback, null,
                    nodoLineaMedicion.ElementoMedicionCertificacion);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }



        /// <summary>
        /// Actualiza la medición de certificación del nodo y sus hijos por porcentaje para una linea manual
        /// </summary>
        /// <param name="objNodo"></param>
        public void actualizaMedicionPorcentaje(NodoMedicionCertificacion objNodo)
        {
            try
            {
                IsBusy = true;
                nodoLineaMedicion = objNodo;
                // Same pattern as the manual line update, but the server adjusts the node and its
                // children by percentage.
                BrickControlService.Begin("AjusteMedicionCertificacionByPorcentaje", ajusteMedicionCertificacionByPorcentajeCallback, null,
                    nodoLineaMedicion.ElementoMedicionCertificacion);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }


        /// <summary>
        /// Callback de la lamara de actualización mediciones de certificación y líneas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void actualizarMedicionCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;

                        // Pending grid edits are committed before the event is raised, so the view
                        // reacts to confirmed values.
                        DatosLocales.GridManagerCertificacion.Confirm();

                        if (EndInsertManualLineasMedicion != null)
                            EndInsertManualLineasMedicion(nodoLineaMedicion, null);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Callback de las medición por porcentaje para las líneas manuales
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void ajusteMedicionCertificacionByPorcentajeCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;

                        DatosLocales.GridManagerCertificacion.Confirm();

                        if (EndInsertManualLineasMedicion != null)
                            EndInsertManualLineasMedicion(nodoLineaMedicion, null);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }

        #endregion

        #region Facturas certificacion


        /// <summary>
        /// Inicializa las columnas del gridmanager de los capitulos de certificación
        /// </summary>
        private void initColumnasGridCertif()
        {
            // Reconfigures the main certification grid for invoicing, with quantities and amounts
            // to origin, previous and current. Sizes come from DatosLocales, so the digits must be
            // copied from the root node first, as abrirFacturacionCertificacionCallback does.
            GridManager grd = this.DatosLocales.GridManagerCertificacion;

            grd.ClearColumns();
            grd.UseAddRowFeature = false;
            grd.UseAddRowEnd = false;
            grd.Autosave = false;
            grd.AvoidEditingKeys = false;
            grd.AllowRecordFilter = false;
            grd.AllowSorting = true;
            grd.AllowGroupBy = false;
            grd.AllowPagination = false;
            grd.AllowSumary = true;
            grd.AllowDelete = false;
            grd.SummaryLocation = GridSummaryLocation.TopAndBottom;
            // This second assignment overrides the false set above, so record filtering ends up
            // enabled in the invoicing layout.
            grd.AllowRecordFilter = true;
            grd.addImageColumn(COL_IMAGEN, String.Empty, String.Empty, " ", 24, String.Empty, false, true);
            grd.addColumn(COL_CODIGO, String.Empty, String.Empty, "Código", false, true, 0, 100);
            grd.addColumn(COL_CODIGO_CONTRATO, String.Empty, String.Empty, "Código\nContrato", false, true, 0, 100);
            grd.addColumn(COL_DESCRIPCION, String.Empty, String.Empty, "Descripción", false, true, 0, 270);
            grd.addColumn(COL_UNIDAD_MEDIDA, String.Empty, String.Empty, "U.M.", true, false, 0, 100);
            // Columns come in quantity-then-amount pairs for origin, previous and current. The
            // current quantity binds to the key held in COL_MEDIDAS_CERTIFICADAS_ACTUAL.
            grd.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS, String.Empty, String.Empty, "Cantidad\nOrigen", false, true, false, 15 - this.DatosLocales.DigitosCantidad, this.DatosLocales.DigitosCantidad, 100);
            grd.addDecimalColumn(COL_TOTAL_A_ORIGEN, String.Empty, String.Empty, "Importe\nOrigen", false, true, true, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 100);
            grd.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS_ANTERIOR, String.Empty, String.Empty, "Cantidad\nAnterior", false, true, false, 15 - this.DatosLocales.DigitosCantidad, this.DatosLocales.DigitosCantidad, 100);
            grd.addDecimalColumn(COL_TOTAL_A_ORIGEN_ANTERIOR, String.Empty, String.Empty, "Importe\nAnterior", false, true, true, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 100);
            grd.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS_ACTUAL, String.Empty, String.Empty, "Cantidad\nActual", false, true, false, 15 - this.DatosLocales.DigitosCantidad, this.DatosLocales.DigitosCantidad, 100);
            grd.addDecimalColumn(COL_TOTAL_A_ORIGEN_ACTUAL, String.Empty, String.Empty, "Importe\nActual", false, true, true, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 100);

            // The grid is bound to whatever list DatosLocales holds now; navegarInitCallback
            // rebinds it once the root rows arrive.
            grd.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);

            grd.Start();
        }


        public void abrirFacturacionCertificacion()
        {
            try
            {
                // Same key preparation as abrir, but with no write step: it goes straight to
                // building the root node, and its callback sets up the invoicing layout instead of
                // the browsing one.
                string sObra = this.ResultadoAbrirCertificacion.Obra;
                string sPresupuesto = this.ResultadoAbrirCertificacion.Presupuesto;

                DateTime dtCertificacionFecha = DateTime.MinValue;
                DateTime dtProduccionFecha = DateTime.MinValue;

                Int32 iMedicionCertificacion = Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion);
                Int32 iCertificacionBase = 0;

                // Si no está la fecha a nulable y tiene fecha la cogemos
                if (!String.IsNullOrEmpty(this.ResultadoAbrirCertificacion.MedicionCertificacionFecha))
                    dtCertificacionFecha = Convert.ToDateTime(this.ResultadoAbrirCertificacion.MedicionCertificacionFecha);

                // Si no está la fecha a nulable y tiene fecha la cogemos
                if (!String.IsNullOrEmpty(this.ResultadoAbrirCertificacion.MedicionProduccionFecha))
                    dtProduccionFecha = Convert.ToDateTime(this.ResultadoAbrirCertificacion.MedicionProduccionFecha);

                if (!String.IsNullOrEmpty(this.ResultadoAbrirCertificacion.MedicionCertificacionBase))
                    iCertificacionBase = Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacionBase);

                DatosLocales.Obra = sObra;
                DatosLocales.Presupuesto = sPresupuesto;
                DatosLocales.Certificacion = iMedicionCertificacion;
                DatosLocales.MedicionCertificacionFecha = dtCertificacionFecha;
                DatosLocales.MedicionProduccionFecha = dtProduccionFecha;
                DatosLocales.CertificacionBase = iCertificacionBase;

                BrickControlService.Begin("CreateNodoPresupuestoRaiz", abrirFacturacionCertificacionCallback, null,
                                              this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, string.Empty, true);
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }

        
        /// <summary>
        /// Inicializa los datos para la facturación de la certificación
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void abrirFacturacionCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Busy is set on the UI side while the root node is processed;
                    // navegarInitCallback clears it after the rows arrive.
                    IsBusy = true;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        #region Nodo Raiz

                        DatosLocales.NodoRaiz = new NodoMedicionCertificacion(null, null, false);
                        DatosLocales.NodoRaiz.ElementoPresupuesto = clientEventArgs.LoadResult<NodoPresupuesto>();
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;

                        #region Datos digitos numéricos

                        // Digitos de importes
                        DatosLocales.DigitosCalculoCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalCosto;
                        DatosLocales.DigitosCalculoVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalVenta;
                        // Digitos de cantidad
                        DatosLocales.DigitosCantidad = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosCantidad;
                        // Digitos de precios
                        DatosLocales.DigitosPCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPCosto;
                        DatosLocales.DigitosPVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPVenta;
                        #endregion

                        // Columns are built only after the digits are copied, since their sizes
                        // depend on them.
                        initColumnasGridCertif();

                        #endregion
                        // Resetting the flag makes the next loadCapitulos rebuild the chapter grid
                        // and fetch chapters for this certification.
                        IsLoadedCapitulos = false;

                        SubtituloMoneda = this.ResultadoAbrirCertificacion.MonedaDescripcion + " [" + this.ResultadoAbrirCertificacion.Moneda + "]";

                        //Vigilar cuando hay moneda seleccionada en el proyecto que no de error en mostrar esta información
                        if (SubtituloMoneda.Length == 2)
                            SubtituloMoneda = Translator.Translate("Moneda") + " []";

                        //Añadimos el titulo del proyecto y del presupuesto mas el codigo de mediciones a mostrar
                        string sTitulo = Translator.Translate("Facturación de Certificación de Proyecto: ") +
                                        this.ResultadoAbrirCertificacion.ObraDescripcion + "[" + this.ResultadoAbrirCertificacion.ObraM + "] | ";

                        // The tooltip title has the form prefix + work description[ObraM] | budget
                        // description [Presupuesto] | certification number|certification date,
                        // each part taken as a string from the open result.
                        sTitulo += this.ResultadoAbrirCertificacion.PresupuestoDescripcion + " [" +
                                   this.ResultadoAbrirCertificacion.Presupuesto + "] | ";

                        sTitulo += this.ResultadoAbrirCertificacion.MedicionCertificacion + "|" + this.ResultadoAbrirCertificacion.MedicionCertificacionFecha;

                        // Set as this screen's tooltip through ScreenManager, keyed by ScreenId.
                        ScreenManager.Instance.setTooltipPantalla(sTitulo, this.ScreenId);

                        // Root rows are loaded through the same navegarInitCallback used when
                        // browsing, which also links them to the new root.
                        BrickControlService.Begin("ReadNodosMedicionCertificacionRaiz", navegarInitCallback, null,
                            this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto, Int32.Parse(this.ResultadoAbrirCertificacion.MedicionCertificacion),
                            Convert.ToDateTime(this.ResultadoAbrirCertificacion.MedicionCertificacionFecha));
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }


        /// <summary>
        /// Inicializa las columnas del grid manager de la facturacion por capitulos
        /// </summary>
        private void initColumnasGridCapit()
        {
            // Needs GrdMgrCapt assigned and the sale digits in DatosLocales. The chapter container
            // is replaced by an empty one and bound at the end, so the grid stays empty until
            // loadCapitulosCallback fills it.
            GrdMgrCapt.ClearColumns();
            _capitulos = new BusinessContainer<CapituloFacturacionCertif>();

            this.GrdMgrCapt.AvoidEditingKeys = false;
            this.GrdMgrCapt.Autosave = false;
            this.GrdMgrCapt.AllowSorting = true;
            this.GrdMgrCapt.AllowGroupBy = false;
            this.GrdMgrCapt.AllowPagination = false;
            this.GrdMgrCapt.UseAddRowFeature = false;
            this.GrdMgrCapt.AllowSumary = true;
            this.GrdMgrCapt.AllowDelete = false;
            this.GrdMgrCapt.SummaryLocation = GridSummaryLocation.TopAndBottom;
            this.GrdMgrCapt.AllowRecordFilter = true;

            this.GrdMgrCapt.addColumn(COL_CAPITULOS, String.Empty, String.Empty, "Capítulos", false, true, 0, 200);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ORIGEN, String.Empty, String.Empty, "Importe Origen", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ANTERIOR, String.Empty, String.Empty, "Importe Anterior", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ACTUAL, String.Empty, String.Empty, "Importe Actual", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            // The percentage column uses a fixed 3 and 2 instead of the sale digits, in every
            // band.
            this.GrdMgrCapt.addDecimalColumn(COL_PORCENTAJE, String.Empty, String.Empty, "%", false, true, false, 3, 2, 80);

            // The same five columns are declared twice more with Hijos in the band arguments, so
            // rows reached through Hijos get the same layout as the top level.
            this.GrdMgrCapt.addColumn(COL_CAPITULOS, String.Empty, "Hijos", "Capítulos", false, true, 0, 200);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ORIGEN, String.Empty, "Hijos", "Importe Origen", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ANTERIOR, String.Empty, "Hijos", "Importe Anterior", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ACTUAL, String.Empty, "Hijos", "Importe Actual", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_PORCENTAJE, String.Empty, "Hijos", "%", false, true, false, 3, 2, 80);

            this.GrdMgrCapt.addColumn(COL_CAPITULOS, "Hijos", "Hijos", "Capítulos", false, true, 0, 200);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ORIGEN, "Hijos", "Hijos", "Importe Origen", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ANTERIOR, "Hijos", "Hijos", "Importe Anterior", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_IMP_ACTUAL, "Hijos", "Hijos", "Importe Actual", false, true, false, (15 - DatosLocales.DigitosCalculoVenta), DatosLocales.DigitosCalculoVenta, 150);
            this.GrdMgrCapt.addDecimalColumn(COL_PORCENTAJE, "Hijos", "Hijos", "%", false, true, false, 3, 2, 80);

            GrdMgrCapt.SetSource(typeof(CapituloFacturacionCertif), _capitulos);
            GrdMgrCapt.Start();
        }

        /// <summary>
        /// Función para dar valores a los totales de los capítulos
        /// </summary>
        public void loadCapitulos()
        {
            try
            {
                // The flag is set before the request, so repeated calls neither rebuild nor fetch
                // again, and it stays set after a failed request.
                if (!IsLoadedCapitulos)
                {
                    IsLoadedCapitulos = true;
                    initColumnasGridCapit();
                    GrdMgrCapt.Refresh();

                    IsBusy = true;
                    Int32 numCertif = Convert.ToInt32(this.ResultadoAbrirCertificacion.MedicionCertificacion);

                    // An empty chapter code and a zero amount are sent for the first level.
                    // expandLevel sends a chapter code and the root's ImporteActual instead.
                    BrickControlService.Begin("GetCapitulosCertificacion", loadCapitulosCallback, null,
                        this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto,
                        numCertif, String.Empty, decimal.Zero);
                }
            }
            catch (Exception ex)
            {
                IsBusy = true;
                InformException = ex;
            }
        }

        /// <summary>
        /// Callback de la respuesta del metodo que nos trae los capitulos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void loadCapitulosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The root chapter is reset first, so it is null whenever the reply is
                        // empty.
                        objCapituloRaiz = null;
                        _capitulos = clientEventArgs.LoadResult<BusinessContainer<CapituloFacturacionCertif>>();

                        // With no chapters, the grid keeps the empty container bound by
                        // initColumnasGridCapit. Otherwise the first chapter becomes
                        // objCapituloRaiz, and chapters with children get a placeholder child so
                        // they show as expandable before their real children are fetched.
                        if (_capitulos.Count > 0)
                        {
                            objCapituloRaiz  = _capitulos[0];
                            setDummy(_capitulos, decimal.Zero);
                            GrdMgrCapt.SetSource(typeof(CapituloFacturacionCertif), _capitulos);
                            GrdMgrCapt.Refresh();
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = true;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Expande un capítulo cargando sus capítulos hijos si aún no se han leído
        /// </summary>
        /// <param name="businessObject"></param>
        public void expandLevel(BusinessObject businessObject)
        {
            try
            {
                // Objects of other types are ignored.
                if (businessObject is CapituloFacturacionCertif)
                {
                    objCapituloExpanded = businessObject as CapituloFacturacionCertif;

                    // Loaded is set before the request, so expanding the same chapter again raises
                    // EndNiveles at once instead of fetching again.
                    if (!objCapituloExpanded.Loaded)
                    {
                        IsBusy = true;
                        objCapituloExpanded.Loaded = true;
                        Int32 numCertif = Convert.ToInt32(this.ResultadoAbrirCertificacion.MedicionCertificacion);

                        // Children are requested with the chapter's Codigo and
                        // objCapituloRaiz.ImporteActual, so loadCapitulos must have returned at
                        // least one chapter. Otherwise the null access lands in the catch, which
                        // reports a generic read error.
                        BrickControlService.Begin("GetCapitulosCertificacion", ExpandLevelCallback, null,
                        this.ResultadoAbrirCertificacion.Obra, this.ResultadoAbrirCertificacion.Presupuesto,
                        numCertif, objCapituloExpanded.Codigo, objCapituloRaiz.ImporteActual);
                    }
                    else
                    {
                        if (EndNiveles != null)
                            EndNiveles(null, new EventArgs());
                    }
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                InformException = new Exception(Translator.Translate("Error en llamada a lectura"));
            }
        }

        /// <summary>
        /// Callback de la respuesta del metodo que nos trae los capitulos escalados
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void ExpandLevelCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    IsBusy = false;

                    // Assigning the fetched container to Hijos drops the placeholder that setDummy
                    // added. The new children get their own placeholders, so they can be expanded
                    // in turn.
                    objCapituloExpanded.Hijos = clientEventArgs.LoadResult<BusinessContainer<CapituloFacturacionCertif>>();
                    setDummy(objCapituloExpanded.Hijos, objCapituloRaiz.ImporteActual);

                    if (EndNiveles != null)
                        EndNiveles(null, new EventArgs());
                }
                else
                {
                    Exception exFault = (Exception)clientEventArgs.ReturnValue;
                    InformException = exFault;
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Fija el dummie a mano
        /// </summary>
        /// <param name="result">Container de capitulos donde se busca el célula padre</param>
        /// <param name="value">Valor de referencia del capítulo</param>
        private void setDummy(BusinessContainer<CapituloFacturacionCertif> result, decimal value)
        {
            // Adds one empty CapituloFacturacionCertif to the Hijos of every chapter whose
            // HasHijos is true; three chapters of which two have children gain one placeholder
            // each. Hijos must not be null for those chapters.
            foreach (CapituloFacturacionCertif objCapitulo in result)
            {
                if (objCapitulo.HasHijos)
                    objCapitulo.Hijos.Add(new CapituloFacturacionCertif());
            }
        }

        /// <summary>
        /// Indica si el usuario tiene permisos para imprimir la hoja final
        /// </summary>
        /// <returns>Verdad si tiene permisos</returns>
        public bool permisoPrintHojaFinal()
        {
            // True only when a certification result is set and its Obra is neither null nor empty;
            // no user permission data is consulted.
            return (this.ResultadoAbrirCertificacion != null && !string.IsNullOrEmpty(this.ResultadoAbrirCertificacion.Obra));
        }

        public void generarFacturacionCertificacion()
        {
            try
            {
                // The outcome reaches the view through EndGenerarFacturacion and the IsFcaturaOk
                // flag. A failure to start the request goes to InformException.
                this.IsBusy = true;
                /// Generamos la factura de la certificación
                BrickControlService.Begin("GenerarFacturacionCertificacion", generarFacturacionCertificacionCallback, null,
                    DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.Certificacion);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void generarFacturacionCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                string result = String.Empty;
                // Cleared before the reply is read, so the flag is true only after a FACTURADO
                // result from this call.
                _isFacturaOk = false;
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        ResultadoOperacion r = clientEventArgs.LoadResult<ResultadoOperacion>();

                        // Each result type maps to a translated message, and only FACTURADO marks
                        // success. Types not listed here leave the message empty.
                        switch (r.Tipo)
                        {
                            case ResultadoOperacion.TipoResultado.FALTA_CLIENTE:
                                result = Translator.Translate("La Factura no se ha generado. Debe asociar un Cliente al Proyecto");
                                break;

                            case ResultadoOperacion.TipoResultado.FACTURADO:
                                result = Translator.Translate("Facturación realizada con éxito");
                                _isFacturaOk = true;
                                break;

                            case ResultadoOperacion.TipoResultado.IMPORTE_CERO:
                                result = Translator.Translate("La Certificación tiene importe 0 por lo tanto no se puede facturar");
                                break;

                            case ResultadoOperacion.TipoResultado.NO_EXISTE_TIPO_CAMBIO:
                                result = Translator.Translate("No existe Tipo de Cambio válido para aplicar. \nLa factura no se generará");

                                // Extra detail is added only when the reply lists more than two
                                // values: invoice currency, base currency, and then the invoice
                                // date.
                                if (r.Resultado.Count > 2)
                                {
                                    DateTime dtFecha = DateTime.MinValue;
                                    
                                    result += "\n\n";
                                    result += Translator.Translate("Moneda Factura") + ": " + r.Resultado[0] + "\n";
                                    result += Translator.Translate("Moneda Base") + ": " + r.Resultado[1] + "\n";

                                    // The date is parsed with the current culture first and, if
                                    // that fails, with the culture named in the fourth value, as
                                    // for a day-first date read under a month-first current
                                    // culture.
                                    if (!DateTime.TryParse(r.Resultado[2], out dtFecha))
                                    {
                                        CultureInfo Formato = new CultureInfo(r.Resultado[3]);
                                        dtFecha = DateTime.Parse(r.Resultado[2], Formato);
                                    }
                                    else
                                        dtFecha = Convert.ToDateTime(r.Resultado[2]);

                                    result += Translator.Translate("Fecha Factura") + ": " + dtFecha.ToShortDateString() + "\n";
                                }
                                break;

                            case ResultadoOperacion.TipoResultado.FALTA_FORMAPAGO:
                                result = Translator.Translate("La Factura no se ha generado. Debe asociar una Forma de Pago al Proyecto");
                                break;

                            case ResultadoOperacion.TipoResultado.ERROR_GENERACION_FACTURACION:
                                // For generation errors, the server's first value is itself the
                                // text to translate.
                                result = Translator.Translate(r.Resultado[0]);
                                break;
                        }

                        // Raised for every reply that is not an exception, whatever its result
                        // type.
                        if (EndGenerarFacturacion != null)
                            EndGenerarFacturacion(result);
                    }
                    else
                    {
                        Exception exFault = (Exception)clientEventArgs.ReturnValue;
                        InformException = exFault;
                    }
                }
                catch (FormatException)
                {
                    // A date that still fails to parse raises FormatException. The message built
                    // so far, without the date line, is still sent to the view.
                    if (EndGenerarFacturacion != null)
                        EndGenerarFacturacion(result);
                }
                catch (Exception)
                {
                    InformException = new Exception(Translator.Translate(""));
                }
            });
        }

        #endregion
        #endregion

            
        #region Constantes GridManager

        /// <summary>
        /// Constantes columnas del Grid Manager 
        /// </summary>
        public const string COL_IMAGEN = "Imagen";
        /// <summary>
        /// Column keys shared by both layouts of the main grid; InicializarColumnasGrid and
        /// initColumnasGridCertif add columns under these keys.
        /// </summary>
        public const string COL_CODIGO = "Codigo";
        public const string COL_CODIGO_CONTRATO = "Contrato";
        public const string COL_DESCRIPCION = "Descripcion";
        public const string COL_UNIDAD_MEDIDA = "UnidadMedida";
        public const string COL_MEDIDAS_PORCENTAJE = "MedidasPorcentaje";
        public const string COL_MEDIDAS_CERTIFICADAS = "MedidasCertificadas";
        public const string COL_MEDIDAS_CERTIFICADAS_ANTERIOR = "MedidasCertificadasAnterior";
        public const string COL_MEDIDAS_PROYECTADAS = "MedidasProyectadas";
        public const string COL_MEDIDAS_PRODUCIDAS = "MedidasProducidas";
        public const string COL_MEDIDAS_POR_EJECUTAR = "MedidasPorEjecutar";
        public const string COL_LINEA_NUMERO = "NumeroLinea";
        public const string COL_MEDIDAS_POR_CERTIFICAR = "MedidasPorCertificar";
        public const string COL_TOTAL_A_ORIGEN = "TotalAOrigen";

        /// <summary>
        /// Columnas del modo certificación
        /// </summary>
        private const string COL_MEDIDAS_CERTIFICADAS_ACTUAL = "MedidasPorCertificarActual";
        /// <summary>
        /// Keys used only by the invoicing layout of the main grid.
        /// </summary>
        private const string COL_TOTAL_A_ORIGEN_ANTERIOR = "TotalAOrigenAnterior";
        private const string COL_TOTAL_A_ORIGEN_ACTUAL = "TotalAOrigenActual";

        /// <summary>
        /// COL_CAPITULOS holds the same key text as COL_DESCRIPCION, so the chapter grid's first
        /// column uses the Descripcion key in every band.
        /// </summary>
        public const string COL_CAPITULOS = "Descripcion";
        /// <summary>
        /// Keys of the amount and percentage columns of the chapter grid built in
        /// initColumnasGridCapit.
        /// </summary>
        private const string COL_IMP_ORIGEN = "ImporteOrigen";
        private const string COL_IMP_ANTERIOR = "ImporteAnterior";
        private const string COL_IMP_ACTUAL = "ImporteActual";
        private const string COL_PORCENTAJE = "Porcentaje";

        #endregion
    }
}
