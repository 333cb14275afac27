using System;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Utility;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos
{
    /// <summary>
    /// Each server operation is started by name through BrickControlService.Begin with a callback
    /// and an argument array. Each callback first tests whether ReturnValue is an Exception, and
    /// only then loads the typed result with LoadResult.
    /// </summary>
    public class FacturacionCertificacionViewModel : ViewModelBase
    {
        /// <summary>
        /// IsLoadedCapitulos and IsLoadedHojaFinal both start as true. loadCapitulosCallback sets
        /// the chapter flag to true again after a successful load.
        /// </summary>
        public FacturacionCertificacionViewModel()
            : base()
        {
            IsLoadedCapitulos = true;
            IsLoadedHojaFinal = true;
        }

        #region Eventos
        /// <summary>
        /// Raised with a null sender and empty EventArgs once a chapter's children are available.
        /// expandLevel raises it straight away when the chapter was already loaded, and
        /// ExpandLevelCallback raises it after the service returns them.
        /// </summary>
        public event EventHandler EndNiveles;
        /// <summary>
        /// Raised with a null sender and null arguments after the server has deleted the
        /// certification measurements. Clearing or refreshing the grid afterwards is left to the
        /// subscribers.
        /// </summary>
        public event EventHandler EndEliminar;
        /// <summary>
        /// Raised after a row update or a percentage adjustment succeeds, with the edited node from
        /// nodoLineaMedicion as the sender and null as the arguments.
        /// </summary>
        public event EventHandler EndInsertManualLineasMedicion;
        #endregion

        #region Properties

        /// <summary>
        /// Shared state for the open certification: work and budget identifiers, certification
        /// numbers, dates, rounding digit counts, the grid manager, the root and current parent
        /// node, and the rows shown. crearDatosPantalla replaces it wholesale, and nearly every
        /// method dereferences it without a null check.
        /// </summary>
        public DatosLocalesCertificacion DatosLocales { get; set; }
        public NodoMedicionCertificacion NodoActivo { get; set; }
        /// <summary>
        /// Request describing what to open and how. Its MedicionCertificacion and
        /// MedicionCertificacionBase are numeric strings read with Int32.Parse or Convert.ToInt32,
        /// and its dates are strings read with Convert.ToDateTime, so a malformed value ends the
        /// current step in its catch.
        /// </summary>
        public ResultadoAbrirCertificacion ResultadoAbrirCertificacion { get; set; }
        private bool useAuxPanes;
        public bool UseAuxPanes { get { return useAuxPanes; } set { useAuxPanes = value; OnPropertyChanged("UseAuxPanes"); } }
        private string _subtituloMon;
        /// <summary>
        /// The opening callbacks set this to the currency description followed by its code in
        /// brackets, and clear() resets it to the empty string.
        /// </summary>
        public string SubtituloMoneda { get { return _subtituloMon; } set { _subtituloMon = value; OnPropertyChanged("SubtituloMoneda"); } }

        //HOJA FINAL 
        public bool IsWithHojaFinal { get; set; }

        //GRIDS
        public GridManager GrdMgrCer { get; set; }

        /// <summary>
        /// Column keys passed to the GridManager add calls for the certification grid.
        /// COL_CAPITULOS carries the same "Descripcion" key as COL_DESCRIPCION.
        /// </summary>
        public const String COL_IMAGEN = "Imagen";
        public const String COL_CODIGO = "Codigo";
        public const String COL_CODIGO_CONTRATO = "Contrato";
        public const String COL_DESCRIPCION = "Descripcion";
        public const String COL_UNIDAD_MEDIDA = "UnidadMedida";
        public const String COL_MEDIDAS_PORCENTAJE = "MedidasPorcentaje";
        public const String COL_MEDIDAS_CERTIFICADAS = "MedidasCertificadas";
        public const String COL_MEDIDAS_CERTIFICADAS_ANTERIOR = "MedidasCertificadasAnterior";
        public const String COL_MEDIDAS_PROYECTADAS = "MedidasProyectadas";
        public const String COL_MEDIDAS_PRODUCIDAS = "MedidasProducidas";
        public const String COL_MEDIDAS_POR_EJECUTAR = "MedidasPorEjecutar";
        public const String COL_LINEA_NUMERO = "NumeroLinea";
        public const String COL_MEDIDAS_POR_CERTIFICAR = "MedidasPorCertificar";
        public const String COL_TOTAL_A_ORIGEN = "TotalAOrigen";
        /// <summary>
        /// These three private keys are used only by the invoicing layout in
        /// initColumnasGridCertif.
        /// </summary>
        private const String COL_MEDIDAS_CERTIFICADAS_ACTUAL = "MedidasPorCertificarActual";
        private const String COL_TOTAL_A_ORIGEN_ANTERIOR = "TotalAOrigenAnterior";
        private const String COL_TOTAL_A_ORIGEN_ACTUAL = "TotalAOrigenActual";
        public const String COL_CAPITULOS = "Descripcion";
        /// <summary>
        /// Keys for the amount and percentage columns of the chapter grid built in
        /// initColumnasGridCapit.
        /// </summary>
        private const String COL_IMP_ORIGEN = "ImporteOrigen";
        private const String COL_IMP_ANTERIOR = "ImporteAnterior";
        private const String COL_IMP_ACTUAL = "ImporteActual";
        private const String COL_PORCENTAJE = "Porcentaje";

        /// <summary>
        /// Container bound to the chapter grid. initColumnasGridCapit replaces it with an empty
        /// one, and loadCapitulosCallback replaces it with the server result, rebinding the grid
        /// only when that result has rows.
        /// </summary>
        private BusinessContainer<CapituloFacturacionCertif> _capitulos;

        /// <summary>
        /// Starts true. getUltimaMedicionCertifiacionCabeceraCallback recomputes it whenever the
        /// server returns a latest certification, then copies it onto the toolbar's delete button.
        /// </summary>
        private bool _isDeleteEnabled = true;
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
        /// The toolbar child at index 2 is treated as the delete button. It has to be assigned
        /// before the verification callback runs whenever a latest certification exists; otherwise
        /// the lookup throws and opening stops with an error message.
        /// </summary>
        public ZalvovexControlToolBar ToolBar { get; set; }
 


        #endregion

        /// <summary>
        /// Always returns true, without checking pending server calls or grid edits.
        /// </summary>
        public override Boolean end()
        {
            return true;
        }



        #region Metodos

        /// <summary>
        /// Rebuilds the certification grid's columns for the normal opening path. abrirCallback
        /// calls it only after copying the rounding digits into DatosLocales, because the decimal
        /// columns are sized from them. When bProducidas is true it adds the production,
        /// pending-execution and pending-certification quantity columns; when false only certified,
        /// previous and project quantities remain. The grid is not bound to rows here;
        /// navegarInitCallback sets the source once the top level arrives.
        /// </summary>
        private void InicializarColumnasGrid(Boolean bProducidas)
        {
            try
            {
                // The manager comes from DatosLocales, so crearDatosPantalla must already have
                // attached it.
                GridManager manager = DatosLocales.GridManagerCertificacion;
                // Clearing first means a second opening on the same screen rebuilds the columns
                // instead of appending duplicates.
                manager.ClearColumns();
                manager.AvoidEditingKeys = false;
                manager.Autosave = false;
                manager.AllowRecordFilter = false;
                manager.AllowSorting = true;
                manager.AllowGroupBy = false;
                manager.AllowPagination = false;
                manager.UseAddRowFeature = false;
                // Summaries are on and shown at the top, sorting is allowed, and filtering,
                // grouping, paging, adding and deleting rows are off. Autosave is off, and
                // updateMedicionCertificacion and the update callbacks call Confirm on this
                // manager explicitly.
                manager.AllowSumary = true;
                manager.AllowDelete = false;
                manager.SummaryLocation = GridSummaryLocation.Top;


                // An unlabeled image column 24 wide comes first, followed by text columns for
                // code, contract code, description and unit of measure.
                manager.addImageColumn(COL_IMAGEN, string.Empty, string.Empty, " ", 24, string.Empty, false, true);
                manager.addColumn(COL_CODIGO, "", "", "Código", false, true, 15, 100);
                manager.addColumn(COL_CODIGO_CONTRATO, "", "", "Código\nContrato", false, true, 10, 100);
                manager.addColumn(COL_DESCRIPCION, "", "", "Descripción", false, true, 100, 270);
                manager.addColumn(COL_UNIDAD_MEDIDA, "", "", "UM", false, true, 10, 80);
                // The percentage column has a fixed split of 13 integer and 2 decimal digits.
                manager.addDecimalColumn(COL_MEDIDAS_PORCENTAJE, "", "", "%", false, false, false, 13, 2, 100);
                // Quantity columns split 15 digits between their integer and decimal parts using
                // DigitosCantidad; with DigitosCantidad = 3 they receive 12 and 3. This column and
                // the percentage column pass false as the sixth argument, where every other
                // decimal column in this layout passes true.
                manager.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS, "", "", "Medición\nCertificación", false, false, false, 15-DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
                manager.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS_ANTERIOR, "", "", "Medición\nCertif. Ant.", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
                // Production quantity is added only when bProducidas is true. abrirCallback passes
                // PresupuestosIguales here.
                if (bProducidas)
                {
                    manager.addDecimalColumn(COL_MEDIDAS_PRODUCIDAS, "", "", "Medición\nProducción", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
                }
                // Project quantity is always present. When both are shown it follows the
                // production column.
                manager.addDecimalColumn(COL_MEDIDAS_PROYECTADAS, "", "", "Medición\nProyecto", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
                if (bProducidas)
                {
                    manager.addDecimalColumn(COL_MEDIDAS_POR_EJECUTAR, "", "", "Medición\nPendiente Ejecutar", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
                    manager.addDecimalColumn(COL_MEDIDAS_POR_CERTIFICAR, "", "", "Medición\nPendiente Certificar", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
                }
                // The amount column is sized from DigitosCalculoVenta rather than DigitosCantidad,
                // so 2 sale digits give 13 integer and 2 decimal digits. It is also the only
                // column here that passes true as the seventh argument.
                manager.addDecimalColumn(COL_TOTAL_A_ORIGEN, "", "", "Total\na Origen", false, true, true,  15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 130);

                // Start comes after every setting and column above has been declared.
                manager.Start();

            }
            catch (Exception)
            {
                 // A failure part-way leaves the grid cleared or partly built and only sets the
                 // translated message.
                 MsgException = Translator.Translate("Error en definición de columnas de grid.");
            }
        }

        /// <summary>
        /// Maps a budget node to an image resource path. Chapters get the chapter icon,
        /// Descompuesto nodes get one of two icons, and any other node type returns the empty
        /// string. A null node, or a Descompuesto node whose Elemento is not a Descompuesto, throws
        /// inside the try; that sets MsgException and the method still returns the empty string.
        /// </summary>
        public string getSourceImagenNodo(NodoPresupuesto objNodo)
        {
            string urlSourceImagen = string.Empty;

            try
            {
                switch (objNodo.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        urlSourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/capitulo.png";
                        break;
                    case TipoNodoPres.Descompuesto:
                        // A Tipo of exactly "1" selects the first Descompuesto icon; any other
                        // value, including null, selects the second.
                        if(((Descompuesto)objNodo.Elemento).Tipo=="1")
                            urlSourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                        else
                            urlSourceImagen = "/SolnoRen;component/Imagenes/Presupuestos/descompuesto2.png";
                        break;
                }
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al cargar imagenes");
            }

            return urlSourceImagen;
        }

        /// <summary>
        /// Creates a fresh DatosLocales, discarding any earlier one, and attaches the grid manager
        /// supplied by the screen. When ResultadoAbrirCertificacion is already set, its identifiers
        /// are copied, with the certification number parsed and the date converted. These lines sit
        /// outside any try, so a bad number throws to the caller. When the request is null, only
        /// the grid manager is set, and abrir fills in the rest later.
        /// </summary>
        public void crearDatosPantalla(GridManager gm)
        {
            DatosLocales = new DatosLocalesCertificacion();

            if (ResultadoAbrirCertificacion != null)
            {
                DatosLocales.Obra = ResultadoAbrirCertificacion.Obra;
                DatosLocales.Presupuesto = ResultadoAbrirCertificacion.Presupuesto;
                DatosLocales.Certificacion = Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion);
                DatosLocales.MedicionCertificacionFecha = Convert.ToDateTime(ResultadoAbrirCertificacion.MedicionCertificacionFecha);
            }
            // The grid manager is attached in both cases, so the grid methods can rely on it even
            // before a request exists.
            DatosLocales.GridManagerCertificacion = gm;
        }

        /// <summary>
        /// Resets the screen to empty: forgets the opening request and the currency subtitle, binds
        /// a new empty container to the grid and refreshes it. DatosLocales must already exist; its
        /// identifiers, digits, and root and parent nodes are left as they were.
        /// </summary>
        public void clear()
        {
            ResultadoAbrirCertificacion = null;
            SubtituloMoneda = string.Empty;
            DatosLocales.ListaNodosMedicionCertificacion = new BusinessContainer<NodoMedicionCertificacion>();
            DatosLocales.GridManagerCertificacion.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);
            DatosLocales.GridManagerCertificacion.Refresh();
        }

        /// <summary>
        /// Reloads the top level of the certification tree for the identifiers already held in
        /// DatosLocales. navegarInitCallback handles the result and needs DatosLocales.NodoRaiz
        /// from an earlier opening. IsBusy stays raised until that callback finishes.
        /// </summary>
        public void navegarNodoCertificacionInit()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadNodosMedicionCertificacionRaiz", navegarInitCallback, null,
                    new object[] {
                    DatosLocales.Obra,
                    DatosLocales.Presupuesto,
                    DatosLocales.Certificacion,
                    DatosLocales.MedicionCertificacionFecha });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Presupuesto");
            }
        }

        /// <summary>
        /// Loads the children of a given node; refrescar uses it to reload the current level.
        /// Descompuesto and Unitario nodes are treated as leaves and are not requested. For any
        /// other node, it becomes DatosLocales.NodoPadre before the call, because navegarCallback
        /// reads NodoPadre to link each returned row to its parent.
        /// </summary>
        public void navegarNodoMedicionCertificacion(NodoMedicionCertificacion nodo)
        {
            IsBusy = true;
            try
            {
                if (nodo != null)
                {
                    if (!(nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Descompuesto || nodo.ElementoPresupuesto.TipoNodo == TipoNodoPres.Unitario))
                    {
                        DatosLocales.NodoPadre = nodo;
                        BrickControlService.Begin("ReadNodosMedicionCertificacion", navegarCallback, null, new object[] { nodo });
                    }
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Medición de Certificación");
            }
        }

        /// <summary>
        /// Drills into the row selected in the grid. Returns the selected node when a child read
        /// has been started. Returns null when nothing is selected or the selection is a
        /// Descompuesto or Unitario leaf, and in that case it also lowers IsBusy, since no callback
        /// will.
        /// </summary>
        public NodoMedicionCertificacion navegarNodoMedicionCertificacionSeleccionado()
        {
            IsBusy = true;
            NodoMedicionCertificacion nodoNavegador = null;

            try
            {
                // If the grid's selected object is of another type, the cast throws and control
                // lands in the catch.
                nodoNavegador = (NodoMedicionCertificacion)DatosLocales.GridManagerCertificacion.GetSelectedObject();

                if (nodoNavegador != null && nodoNavegador.ElementoPresupuesto.TipoNodo != TipoNodoPres.Descompuesto&& nodoNavegador.ElementoPresupuesto.TipoNodo != TipoNodoPres.Unitario)
                {
                    DatosLocales.NodoPadre = nodoNavegador;
                    BrickControlService.Begin("ReadNodosMedicionCertificacion", navegarCallback, null, new object[] { nodoNavegador });
                }
                else
                {
                    IsBusy = false;
                    nodoNavegador = null;
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de la Medición de Certificación");
            }

            return nodoNavegador;
        }

        /// <summary>
        /// First step of the normal opening: asks the server for the latest certification header of
        /// the work and budget. The callback uses it to decide whether deletion is allowed before
        /// calling abrir. The IsBusy raised here stays on across the whole opening chain.
        /// </summary>
        public void verificarMedicion()
        {
            IsBusy = true;
            try
            {
                BrickControlService.Begin("GetUltimaMedicionCertificacionCabecera",
                 getUltimaMedicionCertifiacionCabeceraCallback, null,
                 new object[] {
                 ResultadoAbrirCertificacion.Obra,
                 ResultadoAbrirCertificacion.Presupuesto });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Presupuesto");
            }
        }

        /// <summary>
        /// Second step of the normal opening, called from the verification callback. Copies the
        /// request into DatosLocales, then either starts one of the writes for a new certification
        /// or, for an existing one, goes straight to CreateNodoPresupuestoRaiz. Every write path
        /// passes through UpdateTotalesHojaFinalCertificacion and then issues the same
        /// CreateNodoPresupuestoRaiz call, so both routes build the grid in abrirCallback.
        /// </summary>
        public void abrir()
        {
            try
            {
                String strObra = ResultadoAbrirCertificacion.Obra;
                String strPresup = ResultadoAbrirCertificacion.Presupuesto;
                // The dates default to DateTime.MinValue and the base certification to 0 when the
                // request leaves them empty. The IsNullOrEmpty checks matter because
                // Convert.ToDateTime and Int32.Parse throw FormatException on an empty string.
                DateTime datMedPresp = DateTime.MinValue;
                DateTime datMedProduc = DateTime.MinValue;
                Int32 iNewMedCertif = Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion);
                Int32 iBaseMedCertif = 0;
                if (!string.IsNullOrEmpty(ResultadoAbrirCertificacion.MedicionCertificacionFecha))
                {
                    datMedPresp = Convert.ToDateTime(ResultadoAbrirCertificacion.MedicionCertificacionFecha);
                }
                if (!string.IsNullOrEmpty(ResultadoAbrirCertificacion.MedicionProduccionFecha))
                {
                    datMedProduc = Convert.ToDateTime(ResultadoAbrirCertificacion.MedicionProduccionFecha);
                }
                if (!string.IsNullOrEmpty(ResultadoAbrirCertificacion.MedicionCertificacionBase))
                {
                    iBaseMedCertif = Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacionBase);
                }

                DatosLocales.Obra = strObra;
                DatosLocales.Presupuesto = strPresup;
                DatosLocales.Certificacion = iNewMedCertif;
                DatosLocales.MedicionCertificacionFecha = datMedPresp;
                DatosLocales.MedicionProduccionFecha = datMedProduc;
                DatosLocales.CertificacionBase = iBaseMedCertif;

                // For a new certification: with matching budgets and a first certification, it
                // writes from production when SeleccionMedicionProduccion is set and writes fresh
                // measurements otherwise. With matching budgets and a later certification, it
                // always writes from production. With different budgets, a first certification
                // gets fresh measurements and a later one is copied from the base certification.
                if (ResultadoAbrirCertificacion.EsNueva)
                {
                    if (ResultadoAbrirCertificacion.PresupuestosIguales)
                    {

                        if (ResultadoAbrirCertificacion.EsPrimera)
                        {
                            if (ResultadoAbrirCertificacion.SeleccionMedicionProduccion)
                            {
                                BrickControlService.Begin("WriteMedicionesCertificacionByProduccion", writeMedicionesCertificacionByProduccionCallback, null,
                                    new object[] { strObra, strPresup, iNewMedCertif, datMedProduc, datMedPresp });
                            }
                            else
                            {
                                BrickControlService.Begin("WriteNewMedicionesCertificacion", writeNewMedicionesCertificacionCallback, null,
                                    new object[] { strObra, strPresup, iNewMedCertif, datMedPresp });
                            }
                        }
                        else
                        {
                            // Later certifications on matching budgets always come from
                            // production. The callback then writes a new final sheet, or the first
                            // final sheet when SeleccionMedicionProduccion is set.
                            BrickControlService.Begin("WriteMedicionesCertificacionByProduccion", writeMedicionesCertificacionByProduccionCallback, null,
                                new object[] { strObra, strPresup, iNewMedCertif, datMedProduc, datMedPresp });
                        }
                    }
                    else if (ResultadoAbrirCertificacion.EsPrimera)
                    {
                        BrickControlService.Begin("WriteNewMedicionesCertificacion", writeNewMedicionesCertificacionCallback, null,
                            new object[] { strObra, strPresup, iNewMedCertif, datMedPresp });
                    }
                    else
                    {
                        // Only this branch sends iBaseMedCertif. For example, certification 4
                        // requested with base "3" sends 3, while an empty base sends 0.
                        BrickControlService.Begin("WriteMedicionesCertificacionByCertificacion", writeMedicionesCertificacionByCertificacionCallback, null,
                            new object[] { strObra, strPresup, iNewMedCertif, datMedPresp, iBaseMedCertif });
                    }
                }
                else
                {
                    // abrir nodo certificacion
                    BrickControlService.Begin("CreateNodoPresupuestoRaiz",
                        abrirCallback, null,
                        new object[] {
                        ResultadoAbrirCertificacion.Obra,
                        ResultadoAbrirCertificacion.Presupuesto, string.Empty, true });
                }
            }
            catch (Exception)
            {
                // IsBusy is lowered here because a throw before Begin means no callback will run
                // to lower it.
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Presupuesto");
            }
        }

        /// <summary>
        /// Reloads whatever level is showing. When NodoPadre carries both Obra and Presupuesto it
        /// reloads that node's children; otherwise it reloads the top level. It does nothing while
        /// no request is set. The synchronisation callbacks call it so the grid shows the server's
        /// updated rows.
        /// </summary>
        public void refrescar()
        {
            if (ResultadoAbrirCertificacion != null)
            {
                if (DatosLocales.NodoPadre != null && DatosLocales.NodoPadre.Obra != null && DatosLocales.NodoPadre.Presupuesto != null)
                {
                    this.navegarNodoMedicionCertificacion(DatosLocales.NodoPadre);
                }
                else
                {
                    this.navegarNodoCertificacionInit();
                }
            }
        }

        /// <summary>
        /// Deletes the measurements of the open certification on the server.
        /// eliminarMedicionesCertificacioCallback then raises EndEliminar.
        /// </summary>
        public void eliminar()
        {
            IsBusy = true;
            try
            {
                BrickControlService.Begin("EliminarMedicionesCertificacion", eliminarMedicionesCertificacioCallback, null,
                    new object[] {
                    DatosLocales.Obra,
                    DatosLocales.Presupuesto,
                    DatosLocales.Certificacion });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Medición de Certificación");
            }
        }

        /// <summary>
        /// Synchronises the certification with its budget. hojaFinal is stored in IsWithHojaFinal
        /// because the callbacks read it later: when true, the final sheet is deleted and written
        /// again after the sync; when false, the grid is only refreshed. Calling again before the
        /// chain ends overwrites the flag that the pending callbacks will read.
        /// </summary>
        public void sincronizar(bool hojaFinal)
        {
            IsBusy = true;
            IsWithHojaFinal = hojaFinal;
            try
            {
                BrickControlService.Begin("SincronizarMedicionCertificacionConPresupuesto", sincronizarMedicionCertificacionConPresupuestoCallback, null,
                    new object[] {
                    DatosLocales.Obra,
                    DatosLocales.Presupuesto,
                    DatosLocales.Certificacion,
                    DatosLocales.MedicionCertificacionFecha });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Medición de Certificación");
            }
        }

        #endregion

        #region Callbacks

        #region CallBacks de navegarNodo
        /// <summary>
        /// Handles the top-level read. On success the returned rows replace the list and NodoPadre
        /// is reset to the root. Each row's budget element gets the root's element as its Padre,
        /// and then the grid is rebound and refreshed. IsBusy is lowered after the try whether or
        /// not the read succeeded, which ends the opening chains.
        /// </summary>
        private void navegarInitCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        
                        // If NodoRaiz has never been set, reading its ElementoPresupuesto in the
                        // loop below throws, and the catch reports it as a read error.
                        DatosLocales.ListaNodosMedicionCertificacion = clientEventArgs.LoadResult<BusinessContainer<NodoMedicionCertificacion>>();
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;
                        foreach (var item in DatosLocales.ListaNodosMedicionCertificacion)
                        {
                            ((NodoMedicionCertificacion)item).ElementoPresupuesto.Padre = DatosLocales.NodoPadre.ElementoPresupuesto;
                        }
                        DatosLocales.GridManagerCertificacion.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);
                        DatosLocales.GridManagerCertificacion.Refresh();

                    }
                    else
                    {
                        // Errors arrive as the return value, and the cast and throw route them
                        // into the catch. An exception that is not a FaultException makes the cast
                        // itself throw InvalidCastException, which the same catch handles, so the
                        // message is the same either way.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error en llamada a lectura de Presupuesto");
                }
                this.IsBusy = false;
            });
        }

        /// <summary>
        /// Handles a child-level read like navegarInitCallback, but keeps NodoPadre as the caller
        /// set it and links each returned row's element to that parent's element.
        /// </summary>
        private void navegarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        DatosLocales.ListaNodosMedicionCertificacion = clientEventArgs.LoadResult<BusinessContainer<NodoMedicionCertificacion>>();
                        foreach (var item in DatosLocales.ListaNodosMedicionCertificacion)
                        {
                            
                            ((NodoMedicionCertificacion)item).ElementoPresupuesto.Padre = DatosLocales.NodoPadre.ElementoPresupuesto;
                        }
                        DatosLocales.GridManagerCertificacion.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);
                        DatosLocales.GridManagerCertificacion.Refresh();

                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error en llamada a lectura de Medición de Certificación");
                }
                this.IsBusy = false;
            });
        }
        #endregion

        #region CallBacks de Abrir
        /// <summary>
        /// Decides the delete button state and then continues the opening. When a latest
        /// certification exists, opening an earlier one disables delete, while opening the latest
        /// enables it. When the server returns none, the previous state is kept. Any failure here
        /// lowers IsBusy and skips abrir.
        /// </summary>
        private void getUltimaMedicionCertifiacionCabeceraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        MedicionCertificacion objMedcerti = clientEventArgs.LoadResult<MedicionCertificacion>();

                        if (objMedcerti != null)
                        {
                            // Compares the requested number with the latest Codigo: requesting 3
                            // when the latest is 5 gives 3 < 5 and disables delete, while
                            // requesting 5 when the latest is 5 enables it.
                            if (Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) < objMedcerti.Codigo)
                            {
                                // si certificacion que se intenta actualizar es inferior a la ultima disabled boton eliminar
                                this.IsDeleteEnabled = false;
                            }
                            else 
                            {
                                this.IsDeleteEnabled = true;
	                        }
                            // If the child at index 2 is not a Button, the as-cast yields null,
                            // and the next line throws into the catch, so abrir is not reached.
                            Button eliminar = ToolBar.getChildrenAt(2) as Button;
                            eliminar.IsEnabled = this.IsDeleteEnabled;
                        }
                        // abrir runs on the UI thread here whether or not a latest certification
                        // was found.
                        abrir();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error en la lectura en la  Medición de Certificacion");
                }
            });
        }

        /// <summary>
        /// Final step of the normal opening after CreateNodoPresupuestoRaiz. It wraps the returned
        /// budget node in a new root, makes that root the current parent, copies its rounding
        /// digits, builds the columns and requests the top-level rows. The digits must be copied
        /// before InicializarColumnasGrid, because its decimal columns are sized from them.
        /// </summary>
        private void abrirCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The subtitle reads as description, space, code in brackets; a currency
                        // described as Euro with code EUR gives "Euro [EUR]".
                        SubtituloMoneda = ResultadoAbrirCertificacion.MonedaDescripcion + " [" + ResultadoAbrirCertificacion.Moneda + "]";
                        DatosLocales.NodoRaiz = new NodoMedicionCertificacion(null, null, false);
                        DatosLocales.NodoRaiz.ElementoPresupuesto = clientEventArgs.LoadResult<NodoPresupuesto>();
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;

                        //Copiamos los dígitos de redondeo
                        DatosLocales.DigitosCalculoCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalCosto;
                        DatosLocales.DigitosCalculoVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalVenta; 
                        DatosLocales.DigitosCantidad = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosCantidad; 

                        DatosLocales.DigitosPCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPCosto;
                        DatosLocales.DigitosPVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPVenta;

                        // Matching budgets switch on the production-related quantity columns.
                        if (ResultadoAbrirCertificacion.PresupuestosIguales)
                        {
                           this.InicializarColumnasGrid(true);
                        }
                        else
                        {
                            this.InicializarColumnasGrid(false);
                        }
                        
                        // The identifiers are taken from the request again, parsed and converted.
                        // A bad value throws into this catch, which lowers IsBusy.
                        BrickControlService.Begin("ReadNodosMedicionCertificacionRaiz",
                            navegarInitCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra,
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion),
                            Convert.ToDateTime(ResultadoAbrirCertificacion.MedicionCertificacionFecha) });
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al abrir Medición de Certificación");
                }
            });
        }
        #endregion

        #region CallBacks Crear Medición de Certificación
        /// <summary>
        /// After fresh measurements are written, writes the first final sheet. Its callback then
        /// updates the totals and requests the root node.
        /// </summary>
        private void writeNewMedicionesCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BrickControlService.Begin("WritePrimeraHojaFinalCertificacion", writePrimeraHojaFinalCertificacionCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra, 
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) });
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al crear Medición de Certificación");
                }
            });
        }

        /// <summary>
        /// After measurements are written from production, writes the first final sheet when
        /// SeleccionMedicionProduccion was chosen and a new final sheet otherwise. Both continue to
        /// the totals update.
        /// </summary>
        private void writeMedicionesCertificacionByProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (ResultadoAbrirCertificacion.SeleccionMedicionProduccion)
                        {
                            BrickControlService.Begin("WritePrimeraHojaFinalCertificacion", writePrimeraHojaFinalCertificacionCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra,
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) });
                        }
                        else
                        {
                            BrickControlService.Begin("WriteNuevaHojaFinalCertificacion", writeNuevaHojaFinalCertificacionCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra,
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) });
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al crear Medición de Certificación");
                }
            });
        }

        /// <summary>
        /// After measurements are copied from a base certification, always writes a new final sheet
        /// rather than the first one.
        /// </summary>
        private void writeMedicionesCertificacionByCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BrickControlService.Begin("WriteNuevaHojaFinalCertificacion", writeNuevaHojaFinalCertificacionCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra,
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) });
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("3Error al crear Medición de Certificación");
                }
            });
        }

        /// <summary>
        /// Recalculates the final-sheet totals, passing the DigitosCalculoVenta value currently
        /// held in DatosLocales as the last argument.
        /// </summary>
        private void writePrimeraHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BrickControlService.Begin("UpdateTotalesHojaFinalCertificacion", updateTotalesHojaFinalCertificacionCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra,
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion),
                            DatosLocales.DigitosCalculoVenta });
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al crear Medición de Certificación");
                }
            });
        }

        /// <summary>
        /// Same continuation as writePrimeraHojaFinalCertificacionCallback, reached from the
        /// new-final-sheet writes.
        /// </summary>
        private void writeNuevaHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BrickControlService.Begin("UpdateTotalesHojaFinalCertificacion", updateTotalesHojaFinalCertificacionCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra,
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion),
                            DatosLocales.DigitosCalculoVenta });
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("5Error al crear Medición de Certificación");
                }
            });
        }

        /// <summary>
        /// Last write step. Once the totals are updated, it requests the root budget node with the
        /// same arguments abrir uses for an existing certification, so new and existing
        /// certifications both finish in abrirCallback.
        /// </summary>
        private void updateTotalesHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BrickControlService.Begin("CreateNodoPresupuestoRaiz",
                         abrirCallback, null,
                         new object[] {
                         ResultadoAbrirCertificacion.Obra,
                         ResultadoAbrirCertificacion.Presupuesto,string.Empty, true });
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al crear Medición de Certificación");
                }
            });
        }
        #endregion

        #region CallBack Actualizar Medición de Certificación
        /// <summary>
        /// Commits the grid's pending edits and recalculates its summary rows locally. No server
        /// call is made, and a failure only lowers IsBusy and sets the message.
        /// </summary>
        public void updateMedicionCertificacion(MedicionCertificacion objMedcerti)
        {
            try
            {
                DatosLocales.GridManagerCertificacion.Confirm();
                DatosLocales.GridManagerCertificacion.RefreshSummaries();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a escritura de la Medición de Certificacion");
            }
        }
        #endregion

        #region CallBack Eliminar Medición Certificación
        /// <summary>
        /// On success IsBusy is lowered before EndEliminar is raised, so handlers run with the
        /// screen no longer busy.
        /// </summary>
        private void eliminarMedicionesCertificacioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        if (this.EndEliminar != null) { EndEliminar(null, null); }
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al eliminar Medición de Certificación");
                }
            });
        }
        #endregion

        #region CallBack Sincronizar con Presupuesto
        /// <summary>
        /// Continues the synchronisation according to the IsWithHojaFinal value saved by
        /// sincronizar. With the final sheet, it deletes the sheet next; without it, it lowers
        /// IsBusy and refreshes the current level.
        /// </summary>
        private void sincronizarMedicionCertificacionConPresupuestoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (IsWithHojaFinal)
                        {
                            BrickControlService.Begin("DeleteHojaFinalCertificacion", deleteHojaFinalCertificacionCallback, null,
                                new object[] {
                                ResultadoAbrirCertificacion.Obra,
                                ResultadoAbrirCertificacion.Presupuesto,
                                Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) });
                        }
                        else 
                        {
                            IsBusy = false;
                            this.refrescar(); 
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al sincronizar Medición de Certificación");
                }
            });
        }

        /// <summary>
        /// After the final sheet is deleted, writes it again as a first final sheet. Its callback
        /// only refreshes, instead of recalculating totals and requesting the root node as the
        /// opening chain does.
        /// </summary>
        private void deleteHojaFinalCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (IsWithHojaFinal)
                        {
                            BrickControlService.Begin("WritePrimeraHojaFinalCertificacion", writePrimeraHojaFinalCertificacionNoUpdateCallback, null,
                                new object[] {
                                ResultadoAbrirCertificacion.Obra,
                                ResultadoAbrirCertificacion.Presupuesto,
                                Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion) });
                        }
                    
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al sincronizar Medición de Certificación");
                }
            });
        }


        /// <summary>
        /// Ends a synchronisation that included the final sheet: clears IsWithHojaFinal, lowers
        /// IsBusy and reloads the current level through refrescar.
        /// </summary>
        private void writePrimeraHojaFinalCertificacionNoUpdateCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsWithHojaFinal  = false;
                        IsBusy = false; 
                        this.refrescar(); 
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al sincronizar Medición de Certificación");
                }
            });
        }

        #endregion

        /// <summary>
        /// Sends the edited node's measurement element to ActualizarMedicionesCertificacion. The
        /// node is kept in nodoLineaMedicion so the callback can pass it as the sender of
        /// EndInsertManualLineasMedicion. A second call before the first callback arrives
        /// overwrites it, and both events then carry the later node.
        /// </summary>
        public void actualizaMedicionCertificacionConLineas(NodoMedicionCertificacion objNodo)
        {
            try
            {
                IsBusy = true;
                nodoLineaMedicion = objNodo;
                BrickControlService.Begin("ActualizarMedicionesCertificacion", actualizarMedicionCertificacionCallback, null, new object[] { nodoLineaMedicion.ElementoMedicionCertificacion });
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error en llamada a escritura de la Medición de Certificación");
            }
        }

        /// <summary>
        /// Same flow as actualizaMedicionCertificacionConLineas, but the server call is
        /// AjusteMedicionCertificacionByPorcentaje, and the result is handled by
        /// ajusteMedicionCertificacionByPorcentajeCallback.
        /// </summary>
        public void actualizaMedicionPorcentaje(NodoMedicionCertificacion objNodo)
        {
            try
            {
                IsBusy = true;
                nodoLineaMedicion = objNodo;
                BrickControlService.Begin("AjusteMedicionCertificacionByPorcentaje", ajusteMedicionCertificacionByPorcentajeCallback, null, new object[] { nodoLineaMedicion.ElementoMedicionCertificacion });
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error en llamada a escritura de la Medición de Certificación");
            }
        }

        #region CallBacks Actualizar Medición Certificación
        /// <summary>
        /// On success lowers IsBusy, commits the grid edits with Confirm, and raises
        /// EndInsertManualLineasMedicion with the stored node.
        /// </summary>
        private void actualizarMedicionCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        DatosLocales.GridManagerCertificacion.Confirm();
                        if (this.EndInsertManualLineasMedicion != null) { EndInsertManualLineasMedicion(nodoLineaMedicion, null); }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al confirmar lineas de medición");
                }
            });
        }

        /// <summary>
        /// Percentage counterpart of actualizarMedicionCertificacionCallback, with identical
        /// handling of success and failure.
        /// </summary>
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
                        if (this.EndInsertManualLineasMedicion != null) { EndInsertManualLineasMedicion(nodoLineaMedicion, null); }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al confirmar lineas de medición");
                }
            });
        }

        
        #endregion
        #endregion


        /// <summary>
        /// The node whose update is in flight. It is shared by both update methods and their
        /// callbacks and holds one node at a time.
        /// </summary>
        private NodoMedicionCertificacion nodoLineaMedicion;

        /// <summary>
        /// Column layout for the invoicing screen: quantity and amount pairs for origin, previous
        /// and current. Quantities are sized by DigitosCantidad and amounts by DigitosCalculoVenta,
        /// so 2 sale digits give amounts 13 integer and 2 decimal digits. Unlike
        /// InicializarColumnasGrid, it binds a source before Start, using whatever list
        /// DatosLocales holds at that moment. navegarInitCallback replaces that list when the top
        /// level arrives.
        /// </summary>
        private void initColumnasGridCertif()
        {
            GridManager manager = DatosLocales.GridManagerCertificacion;
            manager.ClearColumns();
            manager.UseAddRowFeature = false;
            manager.UseAddRowEnd = false;
            manager.Autosave = false;
            manager.AvoidEditingKeys = false;
            manager.AllowRecordFilter = false;
            manager.AllowSorting = true;
            manager.AllowGroupBy = false;
            manager.AllowPagination = false;
            manager.AllowSumary = true;
            manager.AllowDelete = false;
            manager.SummaryLocation = GridSummaryLocation.Top;

            // This later assignment takes effect, so record filtering is enabled in this grid.
            manager.AllowRecordFilter = true;


            manager.addImageColumn(COL_IMAGEN, string.Empty, string.Empty, " ", 24, string.Empty,false, true);
            manager.addColumn(COL_CODIGO, string.Empty, string.Empty, "Código", false, true, 0, 100);
            manager.addColumn(COL_CODIGO_CONTRATO, string.Empty, string.Empty, "Código\nContrato", false, true, 0, 100);
            manager.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, "Descripción", false, true, 0, 270);
            manager.addColumn(COL_UNIDAD_MEDIDA, string.Empty, string.Empty, "U.M.", true, false, 0, 100);
            manager.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS, string.Empty, string.Empty, "Cantidad\nOrigen", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
            manager.addDecimalColumn(COL_TOTAL_A_ORIGEN, string.Empty, string.Empty, "Importe\nOrigen", false, true, true, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 100);
            manager.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS_ANTERIOR, string.Empty, string.Empty, "Cantidad\nAnterior", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
            manager.addDecimalColumn(COL_TOTAL_A_ORIGEN_ANTERIOR, string.Empty, string.Empty, "Importe\nAnterior", false, true, true, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 100);
            manager.addDecimalColumn(COL_MEDIDAS_CERTIFICADAS_ACTUAL, string.Empty, string.Empty, "Cantidad\nActual", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 100);
            manager.addDecimalColumn(COL_TOTAL_A_ORIGEN_ACTUAL, string.Empty, string.Empty, "Importe\nActual", false, true, true, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 100);
            // Binding happens before Start here, whereas the normal layout is bound afterwards by
            // navegarInitCallback.
            manager.SetSource(typeof(NodoMedicionCertificacion), DatosLocales.ListaNodosMedicionCertificacion);
            manager.Start();
        }

        /// <summary>
        /// Opens a certification for invoicing. It copies the request into DatosLocales with the
        /// same empty-value defaults as abrir, then requests the root budget node directly, with no
        /// measurement writes and no delete check. The busy flag is raised by
        /// abrirFacturacionCertificacionCallback rather than here.
        /// </summary>
        public void abrirFacturacionCertificacion()
        {
            try
            {
                String strObra = ResultadoAbrirCertificacion.Obra;
                String strPresup = ResultadoAbrirCertificacion.Presupuesto;
                DateTime datMedPresp = DateTime.MinValue;
                DateTime datMedProduc = DateTime.MinValue;
                Int32 iNewMedCertif = Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion);
                Int32 iBaseMedCertif = 0;
                if (!string.IsNullOrEmpty(ResultadoAbrirCertificacion.MedicionCertificacionFecha))
                {
                    datMedPresp = Convert.ToDateTime(ResultadoAbrirCertificacion.MedicionCertificacionFecha);
                }
                if (!string.IsNullOrEmpty(ResultadoAbrirCertificacion.MedicionProduccionFecha))
                {
                    datMedProduc = Convert.ToDateTime(ResultadoAbrirCertificacion.MedicionProduccionFecha);
                }
                if (!string.IsNullOrEmpty(ResultadoAbrirCertificacion.MedicionCertificacionBase))
                {
                    iBaseMedCertif = Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacionBase);
                }

                DatosLocales.Obra = strObra;
                DatosLocales.Presupuesto = strPresup;
                DatosLocales.Certificacion = iNewMedCertif;
                DatosLocales.MedicionCertificacionFecha = datMedPresp;
                DatosLocales.MedicionProduccionFecha = datMedProduc;
                DatosLocales.CertificacionBase = iBaseMedCertif;

                BrickControlService.Begin("CreateNodoPresupuestoRaiz",
                    abrirFacturacionCertificacionCallback, null,
                    new object[] {
                    ResultadoAbrirCertificacion.Obra,
                    ResultadoAbrirCertificacion.Presupuesto, string.Empty, true });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Certificacion");
            }
        }

        /// <summary>
        /// Builds the invoicing view from the root node. It copies the rounding digits before
        /// initColumnasGridCertif reads them, sets the currency subtitle and the screen tooltip,
        /// and then reads the top-level rows through navegarInitCallback, which lowers IsBusy.
        /// </summary>
        private void abrirFacturacionCertificacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // IsBusy is raised inside the callback, since abrirFacturacionCertificacion
                    // does not raise it before the call.
                    this.IsBusy = true;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        DatosLocales.NodoRaiz = new NodoMedicionCertificacion(null, null, false);
                        DatosLocales.NodoRaiz.ElementoPresupuesto = clientEventArgs.LoadResult<NodoPresupuesto>();
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;


                        //Copiamos los dígitos de redondeo
                        DatosLocales.DigitosCalculoCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalCosto;
                        DatosLocales.DigitosCalculoVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalVenta;
                        DatosLocales.DigitosCantidad = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosCantidad;

                        DatosLocales.DigitosPCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPCosto;
                        DatosLocales.DigitosPVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPVenta;

                        this.initColumnasGridCertif();
                        SubtituloMoneda = ResultadoAbrirCertificacion.MonedaDescripcion + " [" + ResultadoAbrirCertificacion.Moneda + "]";
                        // The " [" and "]" pieces alone make three characters, so a length of 3
                        // means both currency description and code were empty or null. The
                        // subtitle then becomes the translated word for currency followed by empty
                        // brackets.
                        if (SubtituloMoneda.Length == 3) { SubtituloMoneda = Translator.Translate("Moneda") + " []"; }
                        // The tooltip joins work description with ObraM, budget description with
                        // its code, and certification number with its date, and is handed to
                        // ScreenManager for this screen's ScreenId.
                        string stTooltip = Translator.Translate("Facturación de Certificación de Proyecto: ") + ResultadoAbrirCertificacion.ObraDescripcion + "[" + ResultadoAbrirCertificacion.ObraM + "] | ";
                        stTooltip += ResultadoAbrirCertificacion.PresupuestoDescripcion + " [" + ResultadoAbrirCertificacion.Presupuesto + "] | ";
                        stTooltip += ResultadoAbrirCertificacion.MedicionCertificacion+ "|" + ResultadoAbrirCertificacion.MedicionCertificacionFecha ;
                        ScreenManager.Instance.setTooltipPantalla(stTooltip, ScreenId);

                        BrickControlService.Begin("ReadNodosMedicionCertificacionRaiz",
                            navegarInitCallback, null,
                            new object[] {
                            ResultadoAbrirCertificacion.Obra,
                            ResultadoAbrirCertificacion.Presupuesto,
                            Int32.Parse(ResultadoAbrirCertificacion.MedicionCertificacion),
                            Convert.ToDateTime(ResultadoAbrirCertificacion.MedicionCertificacionFecha) });
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al abrir Medición de Certificación");
                }
            });
        }

        //CAPITULOS
        private void initColumnasGridCapit()
        {
            // Defines the chapter grid on the UI thread and binds it to a fresh empty container.
            // The same five columns (description, origin, previous and current amounts,
            // percentage) are declared three times. The first time both string arguments after the
            // key are empty, the second time only the later one is "Hijos", and the third time
            // both are "Hijos", matching the Hijos nesting of CapituloFacturacionCertif.
            UiThread.BeginInvoke(() =>
            {
                GrdMgrCapt.ClearColumns();
                _capitulos = new BusinessContainer<CapituloFacturacionCertif>();
                GrdMgrCapt.AvoidEditingKeys = false;
                GrdMgrCapt.Autosave = false;
                GrdMgrCapt.AllowSorting = true;
                GrdMgrCapt.AllowGroupBy = false;
                GrdMgrCapt.AllowPagination = false;
                GrdMgrCapt.UseAddRowFeature = false;
                GrdMgrCapt.AllowSumary = true;
                GrdMgrCapt.AllowDelete = false;
                GrdMgrCapt.SummaryLocation = GridSummaryLocation.Top;
                GrdMgrCapt.AllowRecordFilter = true;

                GrdMgrCapt.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, "Capítulos", false, true, 0, 200);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ORIGEN, string.Empty, string.Empty, "Importe Origen", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ANTERIOR, string.Empty, string.Empty, "Importe Anterior", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ACTUAL, string.Empty, string.Empty, "Importe Actual", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                // The percentage column uses a fixed split of 3 integer and 2 decimal digits.
                GrdMgrCapt.addDecimalColumn(COL_PORCENTAJE, string.Empty, string.Empty, "%", false, true, false, 3, 2, 80);

                GrdMgrCapt.addColumn(COL_DESCRIPCION, string.Empty, "Hijos", "Capítulos", false, true, 0, 200);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ORIGEN, string.Empty, "Hijos", "Importe Origen", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ANTERIOR, string.Empty, "Hijos", "Importe Anterior", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ACTUAL, string.Empty, "Hijos", "Importe Actual", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_PORCENTAJE, string.Empty, "Hijos", "%", false, true, false, 3, 2, 80);


                GrdMgrCapt.addColumn(COL_DESCRIPCION, "Hijos", "Hijos", "Capítulos", false, true, 0, 200);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ORIGEN, "Hijos", "Hijos", "Importe Origen", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ANTERIOR, "Hijos", "Hijos", "Importe Anterior", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_IMP_ACTUAL, "Hijos", "Hijos", "Importe Actual", false, true, false, 15 - DatosLocales.DigitosCalculoVenta, DatosLocales.DigitosCalculoVenta, 150);
                GrdMgrCapt.addDecimalColumn(COL_PORCENTAJE, "Hijos", "Hijos", "%", false, true, false, 3, 2, 80);



                // Binding the empty container removes the rows of an earlier load until
                // loadCapitulosCallback supplies new ones.
                GrdMgrCapt.SetSource(typeof(CapituloFacturacionCertif), _capitulos);
                GrdMgrCapt.Start();
            });
        }


        /// <summary>
        /// Loads the top chapter level. It rebuilds the chapter grid, then requests chapters with
        /// an empty parent code and a zero amount; expandLevel later replaces these with a chapter
        /// code and the root's current amount. The certification number goes through
        /// Convert.ToInt32, so null becomes 0, while a non-numeric string throws into the catch.
        /// </summary>
        public void loadCapitulos()
        {
            try
            {
                this.initColumnasGridCapit();
                GrdMgrCapt.Refresh();
                IsBusy = true;
                Int32 medicionId = Convert.ToInt32(this.ResultadoAbrirCertificacion.MedicionCertificacion);

                BrickControlService.Begin("GetCapitulosCertificacion", loadCapitulosCallback, null,
                    new object[] {
                      ResultadoAbrirCertificacion.Obra
                    , ResultadoAbrirCertificacion.Presupuesto
                    , medicionId, string.Empty, decimal.Zero });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura de Certificacion");
            }
        }

        /// <summary>
        /// Takes the first returned chapter as objCapituloRaiz, whose ImporteActual expandLevel
        /// sends with every child request. It adds one placeholder child to each chapter flagged
        /// HasHijos, which expandLevel later replaces with the real children. An empty result
        /// leaves the grid on the empty container from initColumnasGridCapit and leaves
        /// objCapituloRaiz null.
        /// </summary>
        private void loadCapitulosCallback(object o, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // IsBusy is lowered before the result is checked, so it is cleared on success
                    // and on failure alike.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Clearing the root first means a failed or empty load does not keep the
                        // amount from a previous certification.
                        objCapituloRaiz = null;
                        IsLoadedCapitulos = true;
                        _capitulos = clientEventArgs.LoadResult<BusinessContainer<CapituloFacturacionCertif>>();
                        if (_capitulos.Count > 0)
                        {
                            objCapituloRaiz = _capitulos[0];
                            setDummy(_capitulos,0);
                            GrdMgrCapt.SetSource(typeof(CapituloFacturacionCertif), _capitulos);
                            GrdMgrCapt.Refresh();
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al cargar Capítulos de Proyecto");
                }
            });
        }

        /// <summary>
        /// The chapter whose children are being loaded. ExpandLevelCallback writes into it, so it
        /// tracks one expansion at a time.
        /// </summary>
        public CapituloFacturacionCertif objCapituloExpanded { get; set; }

        /// <summary>
        /// The first chapter of the top-level result. Its ImporteActual is sent with every child
        /// request in expandLevel.
        /// </summary>
        public CapituloFacturacionCertif objCapituloRaiz { get; set; }

        public GridManager GrdMgrCapt { get; set; }

        public bool IsLoadedCapitulos { get; set; }

        /// <summary>
        /// Handles the expansion of a chapter row and ignores any other object type. The first
        /// expansion requests the children; later expansions of the same chapter skip the server
        /// and only raise EndNiveles. It needs loadCapitulos to have set objCapituloRaiz, whose
        /// amount goes into the request.
        /// </summary>
        public void expandLevel(BusinessObject businessObject)
        {
            try
            {
                if (businessObject is CapituloFacturacionCertif)
                {
                    objCapituloExpanded = businessObject as CapituloFacturacionCertif;

                    if (!objCapituloExpanded.Loaded)
                    {
                        IsBusy = true;
                        // Loaded is set before the request is sent, so a repeated expansion while
                        // the call is in flight does not start a second request.
                        objCapituloExpanded.Loaded = true;

                        Int32 medicionId = Convert.ToInt32(ResultadoAbrirCertificacion.MedicionCertificacion);
                        BrickControlService.Begin("GetCapitulosCertificacion", ExpandLevelCallback, null,
                                             new object[] {
                                               ResultadoAbrirCertificacion.Obra
                                             , ResultadoAbrirCertificacion.Presupuesto
                                             , medicionId, objCapituloExpanded.Codigo, objCapituloRaiz.ImporteActual });
                    }
                    else
                    {
                        if (this.EndNiveles != null) { EndNiveles(null, new EventArgs()); }
                    }
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error en llamada a lectura");
            }
        }

        /// <summary>
        /// Replaces the chapter's placeholder child with the loaded children, adds placeholders
        /// under any of them that have their own children, and raises EndNiveles. Unlike the other
        /// callbacks, it has no try and reports errors through InformException rather than a
        /// translated message.
        /// </summary>
        private void ExpandLevelCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    IsBusy = false;
                    objCapituloExpanded.Hijos = clientEventArgs.LoadResult<BusinessContainer<CapituloFacturacionCertif>>();
                    setDummy(objCapituloExpanded.Hijos,objCapituloRaiz.ImporteActual);
                    if (this.EndNiveles != null) { EndNiveles(null, new EventArgs()); }
                }
                else
                {
                    // The whole exception object is passed on unchanged, and IsBusy is lowered
                    // before returning.
                    Exception fe = (Exception)clientEventArgs.ReturnValue;
                    InformException = fe;
                    IsBusy = false;
                    return;
                }

            });
        }

        /// <summary>
        /// Adds a single empty CapituloFacturacionCertif to the Hijos of each item whose HasHijos
        /// is true, and leaves items without children as they are. It runs on each newly loaded
        /// level, so placeholders exist only one level below what has actually been loaded.
        /// </summary>
        private void setDummy(BusinessContainer<CapituloFacturacionCertif> result, Decimal value)
        {
            foreach (var item in result)
            {
                if (item.HasHijos)
                {
                    item.Hijos.Add(new CapituloFacturacionCertif());
                }
            }
        }

        #region Hoja Final

        /// <summary>
        /// Final-sheet figures exposed for binding. Each setter stores the value and raises
        /// PropertyChanged under the property's own name.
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
        /// <summary>
        /// Grid manager and loaded flag for the final-sheet grid. The constructor starts
        /// IsLoadedHojaFinal as true.
        /// </summary>
        public GridManager GrdMgrHojaFinal { get; set; }
        public bool IsLoadedHojaFinal { get; set; }


        #endregion

    }
}
