/*
 * Drives a screen that shows, level by level, how far the measured production of a budget has
 * advanced against the project, binding each level's nodes to a grid. crearDatosPantalla must run
 * first, since it creates the DatosLocalesAvanceDeObra instance that every other method here reads
 * and writes. abrir then chains service calls: it may write the production measurement, then loads
 * the budget root, sizes the grid columns from the root's digit settings and reads the top-level
 * nodes. Navigation, refresh, sync, delete and edit calls each start one request whose callback is
 * queued through UiThread, updates the shared state and clears IsBusy. Failures do not propagate
 * out of these methods; they become a translated message in MsgException.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    using System;
    using System.ServiceModel;
    using System.Windows;
    using System.Windows.Controls;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
    using Zalvovex.WCFClientCommons;
    using Infragistics.Controls.Grids;
    using WCFBrickControlServices;
    using Infragistics.Controls.Grids.Primitives;
    using System.Windows.Interactivity;

    /// <summary>
    /// Holds the identity of the open measurement in ResultadoAbrirAvanceDeObra and the working
    /// screen state in DatosLocales. Every callback passed to BrickControlService.Begin queues its
    /// work through UiThread.BeginInvoke before it touches the grid or bound properties.
    /// </summary>
    public class AvanceDeObraViewModel : ViewModelBase
    {
        /// <summary>
        /// Keys of the grid columns built in inicializarColumnasGrid; each key is passed as the
        /// first argument of the matching add call.
        /// </summary>
        public const string COL_IMAGEN = "Imagen";
        public const string COL_CODIGO = "Codigo";
        public const string COL_CODIGO_CONTRATO = "Contrato";
        public const string COL_DESCRIPCION = "Descripcion";
        public const string COL_UNIDAD_MEDIDA = "UnidadMedida";
        public const string COL_MEDIDAS_PORCENTAJE = "MedidasPorcentaje";
        public const string COL_MEDIDAS_PRODUCIDAS = "MedidasProducidas";
        public const string COL_MEDIDAS_PROYECTADAS = "MedidasProyectadas";
        public const string COL_MEDIDAS_POR_EJECUTAR = "MedidasPorEjecutar";
        public const string COL_LINEA_NUMERO = "NumeroLinea";
        public const string COL_COSTO_TOTAL = "CostoTotal";

        /// <summary>
        /// Backing value for UseAuxPanes, false until a caller sets it.
        /// </summary>
        private bool useAuxPanes = false;
        private string _subtitulo;

        /// <summary>
        /// Node whose measurement was last sent by actualizaMedicionProduccionConLineas or
        /// actualizaMedicionPorcentaje. The callbacks read it back as the sender of
        /// EndInsertManualLineasMedicion, so if a second send starts before the first reply, both
        /// replies report the later node.
        /// </summary>
        private NodoMedicionProduccion nodoLineaMedicion = null;

        /// <summary>
        /// Null until crearDatosPantalla creates it, so that method must be called before any other
        /// method here.
        /// </summary>
        public DatosLocalesAvanceDeObra DatosLocales { get; set; }
        public NodoMedicionProduccion NodoActivo { get; set; }
        /// <summary>
        /// Raised with a null sender and null args after the delete request succeeds.
        /// </summary>
        public event EventHandler EndEliminar;
        /// <summary>
        /// Raised after either measurement update request succeeds, with the updated node as the
        /// sender.
        /// </summary>
        public event EventHandler EndInsertManualLineasMedicion;

        /// <summary>
        /// Identity of the measurement being opened, read by crearDatosPantalla, abrir and the
        /// write and open callbacks. clear() sets it to null, after which refrescar does nothing.
        /// </summary>
        public ResultadoAbrirAvanceDeObra ResultadoAbrirAvanceDeObra { get; set; }

        /// <summary>
        /// Raises change notification on every set, even when the value does not change.
        /// </summary>
        public bool UseAuxPanes
        {
            get { return useAuxPanes; }
            set
            {
                useAuxPanes = value;
                this.OnPropertyChanged("UseAuxPanes");
            }
        }

        /// <summary>
        /// Set by abrirCallback to the currency description followed by its code in brackets, and
        /// reset to empty by clear().
        /// </summary>
        public string SubtituloMoneda
        {
            get { return _subtitulo; }
            set
            {
                _subtitulo = value;
                this.OnPropertyChanged("SubtituloMoneda");
            }
        }

        public AvanceDeObraViewModel()
        {
        }

        public override bool end()
        {
            //este metodo se llama al cerrar la ventana antes de cerrarla
            //devuelve true si es ok cerrar y false si no debe cerrar la pantalla
            return true;
        }

        /// <summary>
        /// Called only from abrirCallback, after the digit counts have been copied from the budget
        /// root, because the decimal columns are sized from them. Called earlier, it would use the
        /// default of 2 set by DatosLocalesAvanceDeObra.Clear.
        /// </summary>
        private void inicializarColumnasGrid()
        {
            try
            {
                // The grid options are applied before any column is added, and Start is called
                // only after every column exists.
                GridManager mg = DatosLocales.GridManagerProduccion;
                mg.ClearColumns();
                mg.AvoidEditingKeys = false;
                mg.Autosave = false;
                mg.AllowRecordFilter = false;
                mg.AllowSorting = true;
                mg.AllowGroupBy = false;
                mg.AllowPagination = false;
                mg.UseAddRowFeature = false;
                mg.AllowSumary = true;
                mg.AllowDelete = false;
                mg.SummaryLocation = GridSummaryLocation.Top;

                mg.addImageColumn(COL_IMAGEN, string.Empty, string.Empty, " ", 24, string.Empty, false, true);
                mg.addColumn(COL_CODIGO, "", "", "Código", false, true, 15, 100);
                mg.addColumn(COL_CODIGO_CONTRATO, "", "", "Código\nContrato", false, true, 10, 100);
                mg.addColumn(COL_DESCRIPCION, "", "", "Descripción", false, true, 100, 270);
                mg.addColumn(COL_UNIDAD_MEDIDA, "", "", "U.M.", false, true, 10, 80);
                // The percentage column always gets 13 and 2 as its size arguments, whatever the
                // budget's digit settings.
                mg.addDecimalColumn(COL_MEDIDAS_PORCENTAJE, "", "", "%", false, false, false, 13, 2, 100);
                // The quantity columns split a budget of 15 between the two size arguments: with
                // DigitosCantidad at 3 they receive 12 and 3, and at the default 2 they receive 13
                // and 2.
                mg.addDecimalColumn(COL_MEDIDAS_PRODUCIDAS, "", "", "Medición\nProducción", false, false, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 200);
                mg.addDecimalColumn(COL_MEDIDAS_PROYECTADAS, "", "", "Medición\nProyecto", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 170);
                mg.addDecimalColumn(COL_MEDIDAS_POR_EJECUTAR, "", "", "Medición\nPendiente Ejecutar", false, true, false, 15 - DatosLocales.DigitosCantidad, DatosLocales.DigitosCantidad, 200);
                // The total column uses the cost digits instead, so with DigitosCalculoCosto at 4
                // it receives 11 and 4.
                mg.addDecimalColumn(COL_COSTO_TOTAL, "", "", "Total\na Origen", false, true, true, 15 - DatosLocales.DigitosCalculoCosto, DatosLocales.DigitosCalculoCosto, 180);
                mg.Start();

            }
            catch (Exception)
            {
                // Any failure while defining columns is reduced to this message, and the grid
                // keeps whatever columns were added before the failure.
                MsgException = Utility.Translator.Translate("Error en definición de columnas de grid.");
            }
        }

        /// <summary>
        /// Returns a component resource path for the node's icon. Chapters get one image,
        /// decomposed items pick between two by whether their Descompuesto.Tipo equals "1", and
        /// every other node type returns the empty string.
        /// </summary>
        public String getSourceImagenNodo(NodoPresupuesto objNodo)
        {
            String rutaImagen = string.Empty;
            try
            {
                // A null node, or an Elemento that is not a Descompuesto, throws here; the catch
                // sets MsgException and the empty path is still returned.
                switch (objNodo.TipoNodo)
                {
                    case TipoNodoPres.Capitulo:
                        rutaImagen = @"/SolnoRen;component/Imagenes/Presupuestos/capitulo.png";
                        break;
                    case TipoNodoPres.Descompuesto:
                        if (((Descompuesto)objNodo.Elemento).Tipo == "1")
                            rutaImagen = @"/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
                        else
                            rutaImagen = @"/SolnoRen;component/Imagenes/Presupuestos/descompuesto2.png";
                        break;
                }
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al cargar imagenes");
            }
            return rutaImagen;
        }

        /// <summary>
        /// Replaces DatosLocales with a fresh instance that carries the Clear defaults. When
        /// ResultadoAbrirAvanceDeObra is already set, it copies the work, budget and production
        /// date into that instance.
        /// </summary>
        public void crearDatosPantalla(GridManager gm)
        {
            DatosLocales = new DatosLocalesAvanceDeObra();

            if (ResultadoAbrirAvanceDeObra != null)
            {
                DatosLocales.Obra = ResultadoAbrirAvanceDeObra.Obra;
                DatosLocales.Presupuesto = ResultadoAbrirAvanceDeObra.Presupuesto;
                // Convert.ToDateTime parses the string with the current culture, and a null string
                // gives DateTime.MinValue.
                DatosLocales.MedicionProduccion = Convert.ToDateTime(ResultadoAbrirAvanceDeObra.MedicionProduccion);
            }
            // The grid manager is kept even when no measurement is set, so clear() and the
            // callbacks can bind to it later.
            DatosLocales.GridManagerProduccion = gm;
        }

        /// <summary>
        /// Empties the screen. Afterwards refrescar does nothing, because
        /// ResultadoAbrirAvanceDeObra is null, and the grid is bound to a new empty container
        /// rather than having items removed from the old one.
        /// </summary>
        public void clear()
        {
            this.ResultadoAbrirAvanceDeObra = null;
            this.SubtituloMoneda = string.Empty;

            DatosLocales.ListaNodosMedicionProduccion = new BusinessContainer<NodoMedicionProduccion>();
            DatosLocales.GridManagerProduccion.SetSource(typeof(NodoMedicionProduccion), DatosLocales.ListaNodosMedicionProduccion);
            DatosLocales.GridManagerProduccion.Refresh();
        }

        /// <summary>
        /// Reloads the top level for the stored work, budget and date. navegarInitCallback links
        /// the rows to DatosLocales.NodoRaiz, so that root must already have been set by
        /// abrirCallback.
        /// </summary>
        public void navegarNodoProduccionInit()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadNodosMedicionProduccionRaiz", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(navegarInitCallback), null, DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.MedicionProduccion);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en llamada a lectura de Presupuesto");
            }

        }

        /// <summary>
        /// Drills into the selected grid row, opening only nodes that are neither Unitario nor
        /// Descompuesto. Returns the node when a read was started and null otherwise, so a caller
        /// can tell whether the view will change.
        /// </summary>
        public NodoMedicionProduccion navegarNodoMedicionProduccionSeleccionado()
        {
            IsBusy = true;
            NodoMedicionProduccion nodo = null;
            try
            {
                nodo = (NodoMedicionProduccion)DatosLocales.GridManagerProduccion.GetSelectedObject();
                if (nodo != null && nodo.ElementoPresupuesto.TipoNodo != TipoNodoPres.Unitario && nodo.ElementoPresupuesto.TipoNodo != TipoNodoPres.Descompuesto)
                {
                    // NodoPadre is set before the request because navegarCallback attaches every
                    // returned child to it.
                    DatosLocales.NodoPadre = nodo;
                    BrickControlService.Begin("ReadNodosMedicionProduccion", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(navegarCallback), null, nodo);
                }
                else
                {
                    // There is nothing to open, so IsBusy is cleared here; no callback will run to
                    // clear it.
                    IsBusy = false;
                    nodo = null;
                }
            }
            catch (Exception)
            {
                // If reading the selection or starting the request throws, the method returns
                // whatever nodo held at that point.
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en llamada a lectura de la Medición de Producción");
            }
            return nodo;
        }

        /// <summary>
        /// Makes the given node the new parent and reloads its children through navegarCallback;
        /// refrescar uses this to reload the level on screen.
        /// </summary>
        public void navegarNodoMedicionProduccion(NodoMedicionProduccion nodo)
        {
            IsBusy = true;
            try
            {
                if (nodo != null)
                {
                    if (nodo.ElementoPresupuesto.TipoNodo != TipoNodoPres.Unitario || nodo.ElementoPresupuesto.TipoNodo != TipoNodoPres.Linea)
                    {
                        DatosLocales.NodoPadre = nodo;
                        BrickControlService.Begin("ReadNodosMedicionProduccion", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(navegarCallback), null, nodo);
                    }
                }
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en llamada a lectura de Medición de Producción");
            }

        }

        /// <summary>
        /// Queues the whole open sequence through UiThread.BeginInvoke, so it returns before any
        /// request starts. A new first measurement is written with WriteNewMedicionesProduccion, a
        /// new later one with WriteMedicionesProduccion plus the previous date, and an existing one
        /// goes straight to CreateNodoPresupuestoRaiz. The first two paths reach that same root
        /// request from their callbacks.
        /// </summary>
        public void abrir()
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = true;
                try
                {

                    // Stays DateTime.MinValue when the previous-measurement string is empty; it is
                    // sent only on the WriteMedicionesProduccion path.
                    DateTime auxDate = DateTime.MinValue;
                    string obra = ResultadoAbrirAvanceDeObra.Obra;
                    string presupuesto = ResultadoAbrirAvanceDeObra.Presupuesto;
                    DateTime fechaProduccion = Convert.ToDateTime(ResultadoAbrirAvanceDeObra.MedicionProduccion);

                    if (ResultadoAbrirAvanceDeObra.MedicionProduccionAnterior != "")
                        auxDate = Convert.ToDateTime(ResultadoAbrirAvanceDeObra.MedicionProduccionAnterior);

                    // Stored before the requests so that later navigation, delete and sync calls
                    // use the same identity.
                    DatosLocales.Obra = obra;
                    DatosLocales.Presupuesto = presupuesto;
                    DatosLocales.MedicionProduccion = fechaProduccion;

                    if (ResultadoAbrirAvanceDeObra.EsNueva)
                    {
                        if (ResultadoAbrirAvanceDeObra.EsPrimera)
                        {
                            BrickControlService.Begin("WriteNewMedicionesProduccion", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(writeNewMedicionesProduccionCallback), null, obra, presupuesto, fechaProduccion);
                        }
                        else
                        {
                            BrickControlService.Begin("WriteMedicionesProduccion", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(writeMedicionesProduccionCallback), null, obra, presupuesto, fechaProduccion, auxDate);
                        }
                    }
                    else
                    {
                        BrickControlService.Begin("CreateNodoPresupuestoRaiz", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(abrirCallback), null, ResultadoAbrirAvanceDeObra.Obra, ResultadoAbrirAvanceDeObra.Presupuesto, string.Empty, true);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error en llamada a lectura de Presupuesto");
                }

            });
        }

        /// <summary>
        /// Reloads whatever level is on screen: the current parent when it carries a work and a
        /// budget, otherwise the top level. Does nothing when no measurement is open.
        /// </summary>
        public void refrescar()
        {
            if (ResultadoAbrirAvanceDeObra != null)
            {
                if (DatosLocales.NodoPadre != null && DatosLocales.NodoPadre.Obra != null && DatosLocales.NodoPadre.Presupuesto != null)
                    navegarNodoMedicionProduccion(DatosLocales.NodoPadre);
                else
                    navegarNodoProduccionInit();
            }
        }

        /// <summary>
        /// Deletes the whole production measurement for the stored work, budget and date. On
        /// success the callback raises EndEliminar instead of refreshing, so any follow-up is left
        /// to the subscriber.
        /// </summary>
        public void eliminar()
        {
            IsBusy = true;
            try
            {
                BrickControlService.Begin("EliminarMedicionesProduccion", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(eliminarMedicionesProduccionCallback), null, new object[] { DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.MedicionProduccion });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en llamada a eliminación de avance de proyecto");
            }
        }

        /// <summary>
        /// Asks the service to bring the measurement in line with the budget; the callback then
        /// calls refrescar so the grid shows the result.
        /// </summary>
        public void sincronizar()
        {
            IsBusy = true;
            try
            {
                BrickControlService.Begin("SincronizarMedicionProduccionConPresupuesto", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(sincronizarMedicionProduccionConPresupuestoCallback), null, new object[] { DatosLocales.Obra, DatosLocales.Presupuesto, DatosLocales.MedicionProduccion });
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en sincronización de avance de proyecto");
            }
        }

        #region Callbacks
        /// <summary>
        /// Shared by both drill-down paths. It replaces the grid source with the children read for
        /// DatosLocales.NodoPadre and points each child's budget element at the parent's, relying
        /// on NodoPadre still holding the node that was sent. IsBusy is cleared whether the read
        /// worked or not.
        /// </summary>
        private void navegarCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        DatosLocales.ListaNodosMedicionProduccion = clientEventArgs.LoadResult<BusinessContainer<NodoMedicionProduccion>>();

                        foreach (NodoMedicionProduccion nodo in DatosLocales.ListaNodosMedicionProduccion)
                        {
                            nodo.ElementoPresupuesto.Padre = DatosLocales.NodoPadre.ElementoPresupuesto;
                        }
                        DatosLocales.GridManagerProduccion.SetSource(typeof(NodoMedicionProduccion), DatosLocales.ListaNodosMedicionProduccion);
                        DatosLocales.GridManagerProduccion.Refresh();

                    }
                    else
                    {
                        // A returned exception is rethrown as a FaultException. If it is some
                        // other exception type, the cast itself throws; either way the catch below
                        // turns it into the translated message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Utility.Translator.Translate("Error en llamada a lectura de Medición de Producción");
                }
                IsBusy = false;
            });
        }

        /// <summary>
        /// Completes a top-level read. The root becomes the current parent with no parent of its
        /// own, and each returned node's budget element is linked to the root's budget element
        /// before the grid is rebound.
        /// </summary>
        private void navegarInitCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        DatosLocales.ListaNodosMedicionProduccion = clientEventArgs.LoadResult<BusinessContainer<NodoMedicionProduccion>>();
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;
                        DatosLocales.NodoRaiz.Padre = null;

                        foreach (NodoMedicionProduccion nodo in DatosLocales.ListaNodosMedicionProduccion)
                        {
                            nodo.ElementoPresupuesto.Padre = DatosLocales.NodoPadre.ElementoPresupuesto;
                        }
                        DatosLocales.GridManagerProduccion.SetSource(typeof(NodoMedicionProduccion), DatosLocales.ListaNodosMedicionProduccion);
                        DatosLocales.GridManagerProduccion.Refresh();

                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Utility.Translator.Translate("Error en llamada a lectura de Presupuesto");
                }
                IsBusy = false;
            });

        }

        /// <summary>
        /// Second step of opening: builds an empty root node, fills its budget element from the
        /// reply, copies the five digit settings, builds the grid columns and only then requests
        /// the top-level nodes. For example, a currency description of "Euro" with code "EUR" gives
        /// the subtitle "Euro [EUR]".
        /// </summary>
        private void abrirCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.SubtituloMoneda = ResultadoAbrirAvanceDeObra.MonedaDescripcion + " [" + ResultadoAbrirAvanceDeObra.Moneda + "]";

                        DatosLocales.NodoRaiz = new NodoMedicionProduccion((NodoPresupuesto)null, (MedicionProduccion)null, false);
                        DatosLocales.NodoRaiz.ElementoPresupuesto = clientEventArgs.LoadResult<NodoPresupuesto>();
                        DatosLocales.NodoPadre = DatosLocales.NodoRaiz;

                        DatosLocales.DigitosCalculoCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalCosto;
                        DatosLocales.DigitosCalculoVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosTotalVenta;
                        DatosLocales.DigitosCantidad = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosCantidad;
                        DatosLocales.DigitosPCosto = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPCosto;
                        DatosLocales.DigitosPVenta = DatosLocales.NodoRaiz.ElementoPresupuesto.DigitosPVenta;

                        inicializarColumnasGrid();
                        // IsBusy stays set here; navegarInitCallback clears it when the top level
                        // arrives.
                        BrickControlService.Begin("ReadNodosMedicionProduccionRaiz", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(navegarInitCallback), null, ResultadoAbrirAvanceDeObra.Obra, ResultadoAbrirAvanceDeObra.Presupuesto, Convert.ToDateTime(ResultadoAbrirAvanceDeObra.MedicionProduccion));
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    MsgException = Utility.Translator.Translate("Error al abrir Medición de Producción");
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Reply to writing a first measurement. When the returned string, uppercased, equals
        /// "COBO", the open stops with that message and IsBusy cleared. Any other string continues
        /// to the root request, so abrirCallback runs next.
        /// </summary>
        private void writeNewMedicionesProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (clientEventArgs.LoadResult<string>().ToUpper() == "COBO")
                        {
                            IsBusy = false;
                            MsgException = Utility.Translator.Translate("<COBO> El Proyecto seleccionado debe tener fecha de inicio");
                        }
                        else
                            BrickControlService.Begin("CreateNodoPresupuestoRaiz", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(abrirCallback), null, ResultadoAbrirAvanceDeObra.Obra, ResultadoAbrirAvanceDeObra.Presupuesto, string.Empty, true);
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
                    MsgException = Utility.Translator.Translate("Error al crear Medición de Producción");
                }
            });
        }

        /// <summary>
        /// Handles the reply to the write that carries the previous measurement date, in the same
        /// way as writeNewMedicionesProduccionCallback.
        /// </summary>
        private void writeMedicionesProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        if (clientEventArgs.LoadResult<string>().ToUpper() == "COBO")
                        {
                            IsBusy = false;
                            MsgException = Utility.Translator.Translate("<COBO> El Proyecto seleccionado debe tener fecha de inicio");
                        }
                        else
                            BrickControlService.Begin("CreateNodoPresupuestoRaiz", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(abrirCallback), null, ResultadoAbrirAvanceDeObra.Obra, ResultadoAbrirAvanceDeObra.Presupuesto, string.Empty, true);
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
                    MsgException = Utility.Translator.Translate("Error al crear Medición de Producción");
                }
            });
        }

        /// <summary>
        /// Commits pending grid edits and recomputes the summary row shown at the top. No service
        /// call is made, so IsBusy is not touched.
        /// </summary>
        public void updateMedicionProduccion(MedicionProduccion objMedprodu)
        {
            try
            {
                DatosLocales.GridManagerProduccion.Confirm();
                DatosLocales.GridManagerProduccion.RefreshSummaries();
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al confirmar lineas de medición");
            }
        }

        /// <summary>
        /// Sets IsBusy on the calling thread and clears it inside the queued work, then reloads the
        /// visible level through refrescar.
        /// </summary>
        private void updateMedicionProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            IsBusy = true;
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        refrescar();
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
                    MsgException = Utility.Translator.Translate("Error al actualizar Medición de Producción");
                }
            });
        }

        private void eliminarMedicionesProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // IsBusy is cleared before EndEliminar is raised, so handlers see the
                        // screen idle.
                        IsBusy = false;

                        if (EndEliminar != null)
                            EndEliminar(null, null);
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
                    MsgException = Utility.Translator.Translate("Error al eliminar Medición de Producción");
                }
            });
        }

        /// <summary>
        /// On success it clears IsBusy and reloads the visible level, which sets IsBusy again until
        /// that read's callback clears it.
        /// </summary>
        private void sincronizarMedicionProduccionConPresupuestoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        refrescar();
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
                    MsgException = Utility.Translator.Translate("Error al sincronizar Medición de Producción");
                }
            });
        }

        /// <summary>
        /// Sends the node's production measurement to be saved and keeps the node in
        /// nodoLineaMedicion for the callback.
        /// </summary>
        public void actualizaMedicionProduccionConLineas(NodoMedicionProduccion objNodo)
        {
            try
            {
                IsBusy = true;
                nodoLineaMedicion = objNodo;
                BrickControlService.Begin("ActualizarMedicionesProduccion", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(actualizarMedicionesProduccionCallback), null, nodoLineaMedicion.ElementoMedicionProduccion);
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error en llamada a escritura de la Medición de Producción");
            }
        }

        /// <summary>
        /// Follows the same flow as actualizaMedicionProduccionConLineas, but asks the service to
        /// adjust the measurement from its percentage.
        /// </summary>
        public void actualizaMedicionPorcentaje(NodoMedicionProduccion objNodo)
        {
            try
            {
                IsBusy = true;
                nodoLineaMedicion = objNodo;
                BrickControlService.Begin("AjusteMedicionProduccionByPorcentaje", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(ajusteMedicionProduccionByPorcentajeCallback), null, nodoLineaMedicion.ElementoMedicionProduccion);
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error en llamada a escritura de la Medición de Producción");
            }
        }

        /// <summary>
        /// On success it commits the grid edits and raises EndInsertManualLineasMedicion with the
        /// stored node as the sender; on failure it only sets a message.
        /// </summary>
        private void actualizarMedicionesProduccionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        DatosLocales.GridManagerProduccion.Confirm();

                        if (EndInsertManualLineasMedicion != null)
                            EndInsertManualLineasMedicion(nodoLineaMedicion, null);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al confirmar lineas de medición");
                }
            });
        }

        /// <summary>
        /// Handles the reply to the percentage adjustment the same way
        /// actualizarMedicionesProduccionCallback handles the save reply.
        /// </summary>
        private void ajusteMedicionProduccionByPorcentajeCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        DatosLocales.GridManagerProduccion.Confirm();

                        if (EndInsertManualLineasMedicion != null)
                            EndInsertManualLineasMedicion(nodoLineaMedicion, null);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al confirmar lineas de medición");
                }
            });
        }
        #endregion
    }

    /// <summary>
    /// State of one open measurement screen: its identity, the root and current parent nodes, the
    /// rows bound to the grid, the grid manager and the digit settings read from the budget root.
    /// </summary>
    public class DatosLocalesAvanceDeObra
    {
        private NodoMedicionProduccion nodoPadre;

        /// <summary>
        /// Runs Clear, so a new instance starts with an empty identity, an empty row container, no
        /// grid manager and every digit setting at 2.
        /// </summary>
        public DatosLocalesAvanceDeObra()
        {
            Clear();
        }

        /// <summary>
        /// Resets every field, including the grid manager reference, so the owner must assign
        /// GridManagerProduccion again before anything binds to it.
        /// </summary>
        public void Clear()
        {
            this.Obra = this.Presupuesto = string.Empty;
            this.MedicionProduccion = DateTime.MinValue;
            this.NodoPadre = this.NodoRaiz = null;
            this.ListaNodosMedicionProduccion = new BusinessContainer<NodoMedicionProduccion>();
            this.GridManagerProduccion = null;
            this.CellOldValue = null;

            // Two digits is the default until abrirCallback copies the budget root's own settings.
            this.DigitosPCosto = this.DigitosPVenta = 2;
            this.DigitosCantidad = this.DigitosCalculoVenta = this.DigitosCalculoCosto = 2;
        }

        public string Obra { get; set; }
        public string Presupuesto { get; set; }
        public DateTime MedicionProduccion { get; set; }
        public NodoMedicionProduccion NodoRaiz { get; set; }
        public NodoMedicionProduccion NodoPadre
        {
            get { return this.nodoPadre; }
            set
            {
                this.nodoPadre = value;
            }
        }
        public BusinessContainer<NodoMedicionProduccion> ListaNodosMedicionProduccion { get; set; }
        public GridManager GridManagerProduccion { get; set; }

        public object CellOldValue { get; set; }

        /// <summary>
        /// Digit counts taken from the budget root by abrirCallback; DigitosCantidad and
        /// DigitosCalculoCosto size the grid's decimal columns.
        /// </summary>
        public int DigitosCalculoCosto { get; set; }
        public int DigitosCalculoVenta { get; set; }
        public int DigitosCantidad { get; set; }
        public int DigitosPCosto { get; set; }
        public int DigitosPVenta { get; set; }

    }
}
