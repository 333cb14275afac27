/*
 * Loads the stock held in one warehouse (company, delegation or project) over a 30-day window
 * ending at Fecha, shows it in a grid where the user enters a quantity to withdraw, and turns
 * valid withdrawals into FacturaDeCompraLinea rows. objectToScreen fills the context,
 * setAlmacenSeleccionadoInfo builds AlmacenSeleccionado from Origen, and initGrid configures the
 * grid; all three must run before loadAlmacenStock. Loading is a chain of asynchronous calls: a
 * count request, then a read request in its callback, then one article request per uncached
 * article id, each callback running on the UI thread. The stock rows live in
 * articuloStockInfoContainer and the articles in the almArticulosStock cache.
 * LineasEntradaSalidaSeleccionadas reads both, so article codes and VAT codes appear only once the
 * article responses have arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public class GenerarLineasEntradaSalidaViewModel : ViewModelBase
    {
        /// <summary>
        /// Article cache keyed by article id. Only readAlmArticuloCallback fills it, as responses
        /// arrive. listAlmArticulos checks it to skip ids already loaded, and
        /// LineasEntradaSalidaSeleccionadas looks articles up in it.
        /// </summary>
        private Dictionary<long, AlmArticulo> almArticulosStock { get; set; } = new Dictionary<long, AlmArticulo>();
        /// <summary>
        /// Article that ivaArticulo reads. LineasEntradaSalidaSeleccionadas sets it before each
        /// ivaArticulo call, so after that getter runs it holds the article of the last row
        /// included. getArticulo resets it to null.
        /// </summary>
        private AlmArticulo almArticuloSeleccionado { get; set; }

        /// <summary>
        /// Keys compared by setAlmacenSeleccionadoInfo against Origen and returned by
        /// OrigenInicial; each _DESC constant is the display text of the key above it.
        /// </summary>
        public const string ASIGNACION_ALMACEN_DE_EMPRESA = "almacen_de_empresa";
        public const string ASIGNACION_ALMACEN_DE_EMPRESA_DESC = "Almacén de Empresa";
        public const string ASIGNACION_ALMACEN_DE_DELEGACION = "almacen_de_delegacion";
        public const string ASIGNACION_ALMACEN_DE_DELEGACION_DESC = "Almacén de Delegación";
        public const string ASIGNACION_ALMACEN_DE_PROYECTO = "almacen_de_proyecto";
        public const string ASIGNACION_ALMACEN_DE_PROYECTO_DESC = "Almacén de Proyecto";

        private EmpresaBCtl empresa;
        private string empresaOriCodigo;

        private BusinessContainer<Delegacion> empresaDelegaciones;
        private Delegacion empresaDelegacion;
        private string proyectoOriCodigo;

        private ProveedorBCtl proveedor;
        private DateTime fecha;
        private string monedaOrigen;
        /// <summary>
        /// Starts true, so unless changed, generated lines carry negative units and negative
        /// taxable bases.
        /// </summary>
        private bool convertirNegativo = true;
        private string usuarioCreador;
        private DateTime fechaCreacion;
        private int cantRowsInicial;
        private string almacenEmpresaOrigen;
        private int almacenDelegacionOrigen;
        private string almacenProyectoOrigen;
        private string origenDesc;
        private string origen = string.Empty;
        private int delegacionDestCodigo;
        /// <summary>
        /// Stock rows bound to the grid, where users edit Retirar. The read callback replaces it,
        /// or the count callback replaces it with an empty container when nothing matches. It stays
        /// null until the first load completes.
        /// </summary>
        BusinessContainer<ArticuloStockInfo> articuloStockInfoContainer;

        public ObraBCtl ObraOriSeleccionada { get; set; }

        public EmpresaBCtl Empresa
        {
            get
            {
                return this.empresa;
            }
            // A null company leaves EmpresaOriCodigo at its previous value; the Empresa
            // notification is raised either way.
            set
            {
                this.empresa = value;
                if( this.empresa != null )
                {
                    this.EmpresaOriCodigo = this.empresa.CodEmpresa;
                }
                this.OnPropertyChanged( "Empresa" );
            }
        }

        public string EmpresaOriCodigo
        {
            get
            {
                return this.empresaOriCodigo;
            }
            // Notifies only when the code actually changes.
            set
            {
                if( this.empresaOriCodigo != value )
                {
                    this.empresaOriCodigo = value;
                    this.OnPropertyChanged( "EmpresaOriCodigo" );
                }
            }
        }

        public BusinessContainer<Delegacion> EmpresaDelegaciones
        {
            get
            {
                return this.empresaDelegaciones;
            }
            set
            {
                this.empresaDelegaciones = value;
                OnPropertyChanged( "EmpresaDelegaciones" );
            }
        }

        public Delegacion EmpresaDelegacion
        {
            get
            {
                return this.empresaDelegacion;
            }
            set
            {
                this.empresaDelegacion = value;
                this.OnPropertyChanged( "EmpresaDelegacion" );
            }
        }

        /// <summary>
        /// Takes the company's own Delegaciones container rather than a copy and adds a
        /// default-constructed Delegacion to it when Contains does not report one. Whether an
        /// existing blank entry counts as a match depends on Delegacion's equality. The selected
        /// delegation then comes from getDelegacion with the given code. With a null company
        /// nothing is changed.
        /// </summary>
        public void setDelegacionInfo( EmpresaBCtl empresaBCtl, int codDelegacion )
        {
            if( empresaBCtl != null )
            {
                EmpresaDelegaciones = empresaBCtl.Delegaciones;

                if( !this.EmpresaDelegaciones.Contains( new Delegacion() ) )
                {
                    this.EmpresaDelegaciones.Add( new Delegacion() );
                }

                EmpresaDelegacion = empresaBCtl.getDelegacion( codDelegacion );
            }
        }
        
        public string ProyectoOriCodigo
        {
            get
            {
                return this.proyectoOriCodigo;
            }
            set
            {
                this.proyectoOriCodigo = value;
                OnPropertyChanged( "ProyectoOriCodigo" );
            }
        }

        public ProveedorBCtl Proveedor 
        {
            get 
            { 
                return proveedor; 
            }
            // Raises EnableRecibirPedido and EnableGenerarLineas rather than a Proveedor
            // notification.
            set 
            { 
                proveedor = value; 
                this.OnPropertyChanged( "EnableRecibirPedido" ); 
                this.OnPropertyChanged( "EnableGenerarLineas" ); 
            }
        }

        public string NroRecepcion { get; set; }

        public DateTime Fecha
        {
            get
            {
                return this.fecha;
            }
            set
            {
                this.fecha = value;
                this.OnPropertyChanged( "Fecha" );
            }
        }

        public string MonedaOrigen
        {
            get
            {
                return this.monedaOrigen;
            }
            set
            {
                this.monedaOrigen = value;
                this.OnPropertyChanged( "MonedaOrigen" );
            }
        }

        public bool ConvertirNegativo
        {
            get
            {
                return this.convertirNegativo;
            }
            set
            {
                this.convertirNegativo = value;
                this.OnPropertyChanged("ConvertirNegativo");
            }
        }

        public string UsuarioCreador
        {
            get
            {
                return this.usuarioCreador;
            }
            set
            {
                this.usuarioCreador = value;
                OnPropertyChanged( "UsuarioCreador" );
            }
        }

        public DateTime FechaCreacion
        {
            get
            {
                return this.fechaCreacion;
            }
            set
            {
                this.fechaCreacion = value;
                OnPropertyChanged( "FechaCreacion" );
            }
        }

        public int CantRowsInicial
        {
            get
            {
                return this.cantRowsInicial;
            }
            set
            {
                this.cantRowsInicial = value;
                OnPropertyChanged( "CantRowsInicial" );
            }
        }

        public string AlmacenProyectoOrigen
        {
            get
            {
                return this.almacenProyectoOrigen;
            }
            // The notification is raised even when the value does not change.
            set
            {
                if( this.almacenProyectoOrigen != value )
                {
                    this.almacenProyectoOrigen = value;
                }
                this.OnPropertyChanged( "AlmacenProyectoOrigen" );
            }
        }

        public string AlmacenProyectoOrigenCodigo { get; set; }
        public string AlmacenProyectoOrigenNombre { get; set; }
        public string AlmacenProyectoOrigenNombreConId { get; set; }
        public string AlmacenProyectoOrigenNombreConCodigo { get; set; }

        public string AlmacenEmpresaOrigen
        {
            get
            {
                return this.almacenEmpresaOrigen;
            }
            set
            {
                if( this.almacenEmpresaOrigen != value )
                {
                    this.almacenEmpresaOrigen = value;
                }
                this.OnPropertyChanged( "AlmacenEmpresaOrigen" );
            }
        }

        public string AlmacenEmpresaOrigenCodigo { get; set; }
        public string AlmacenEmpresaOrigenDescripcion { get; set; }
        public string AlmacenEmpresaOrigenDescripcionConId { get; set; }
        public string AlmacenEmpresaOrigenDescripcionConCodigo { get; set; }

        public int AlmacenDelegacionOrigen
        {
            get { return this.almacenDelegacionOrigen; }
            set
            {
                if( this.almacenDelegacionOrigen != value )
                {
                    this.almacenDelegacionOrigen = value;
                }
                OnPropertyChanged( "AlmacenDelegacionOrigen" );
            }
        }

        public string AlmacenDelegacionEmpresaOrigenDescripcion { get; set; }
        public string AlmacenDelegacionEmpresaOrigenDescripcionConId { get; set; }

        public string OrigenDesc
        {
            get
            {
                return this.origenDesc;
            }
            set
            {
                this.origenDesc = value;
                OnPropertyChanged( "OrigenDesc" );
            }
        }

        /// <summary>
        /// The getter overwrites the origen field only when a rule matches and otherwise returns
        /// its previous value. With a company code and a delegation code of 0 or less, it gives the
        /// company warehouse if there is no project code. With a company code and a delegation
        /// above 0, it gives the delegation warehouse if both the project warehouse and the project
        /// code are blank. Example: company set, delegation 0, project code present: no rule
        /// matches and origen keeps its last value, initially empty. Empresa and EmpresaDelegacion
        /// must be set.
        /// </summary>
        public string OrigenInicial
        {
            get
            {

                if( Empresa.CodEmpresa != null 
                    && Empresa.CodEmpresa.Trim() 
                    != string.Empty 
                    && EmpresaDelegacion.Codigo <= 0 )
                {
                    if( ProyectoOriCodigo == null 
                        || ProyectoOriCodigo.Trim() 
                        == string.Empty 
                        )
                    {
                        origen = ASIGNACION_ALMACEN_DE_EMPRESA;
                    }
                }
                else if( Empresa.CodEmpresa != null
                    && Empresa.CodEmpresa.Trim() != string.Empty
                    && EmpresaDelegacion.Codigo > 0 )
                {
                    if( (AlmacenProyectoOrigen == null 
                        || AlmacenProyectoOrigen.Trim() 
                        == string.Empty 
                        ) 
                        && ( ProyectoOriCodigo == null 
                        || ProyectoOriCodigo.Trim() 
                        == string.Empty 
                        ) )
                    {
                        origen = ASIGNACION_ALMACEN_DE_DELEGACION;
                    }
                }
                else if( AlmacenProyectoOrigen != null 
                    && AlmacenProyectoOrigen.Trim() != string.Empty )
                {
                    // Reached only when the company code is null or blank, because the two
                    // branches above cover both signs of the delegation code.
                    if( ( AlmacenEmpresaOrigen == null 
                        || AlmacenEmpresaOrigen.Trim() 
                        == string.Empty 
                        ) 
                        && EmpresaDelegacion.Codigo <= 0 
                        && ( ProyectoOriCodigo != null 
                        && ProyectoOriCodigo.Trim() 
                        != string.Empty 
                        ) 
                        )
                    {
                        origen = ASIGNACION_ALMACEN_DE_PROYECTO;
                    }
                }

                return this.origen;
            }
            set
            {
                origen = value;
                OnPropertyChanged( "OrigenInicial" );
            }
        }

        /// <summary>
        /// Plain property, separate from OrigenInicial; it is the value setAlmacenSeleccionadoInfo
        /// switches on.
        /// </summary>
        public string Origen { get; set; }
        public AlmacenInfo AlmacenSeleccionado { get; set; }

        public int DelegacionDestCodigo
        {
            get {
                return this.delegacionDestCodigo;
            }
            set {
                this.delegacionDestCodigo = value;
                OnPropertyChanged( "DelegacionDestCodigo" );
            }
        }

        public GridManager GrdMgr
        {
            get;
            set;
        }

        /// <summary>
        /// GrdMgr must be assigned before this runs. Rows are not added, deleted or autosaved from
        /// the grid, and the page size follows the current user's setting. Retirar is the column
        /// LineasEntradaSalidaSeleccionadas reads. It is the only column added with false in the
        /// sixth argument, where the others pass true.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            GrdMgr.addColumn( "DescrArticulo", string.Empty, string.Empty, Translator.Translate( "Artículo" ), false, true, 0, 0 );
            GrdMgr.addColumn( "UmCodArticulo", string.Empty, string.Empty, Translator.Translate( "U.M." ), false, true, 0, 0 );
            GrdMgr.addDecimalColumn( "CantidadEnStock", string.Empty, string.Empty, Translator.Translate("Cantidad en Stock"), false, true, false, 10, 2, 0 );
            GrdMgr.addDecimalColumn( "ValorUnitario", string.Empty, string.Empty, Translator.Translate( "Valor Unitario" ), false, true, false, 10, 6, 0 );
            GrdMgr.addDecimalColumn( "ValorEnStock", string.Empty, string.Empty, Translator.Translate("Valor del Stock"), false, true, false, 10, 2, 0 );
            GrdMgr.addColumn( "Moneda", string.Empty, string.Empty, Translator.Translate( "Moneda" ), false, true, 0, 0 );
            GrdMgr.addDecimalColumn( "Retirar", string.Empty, string.Empty, Translator.Translate( "A Retirar" ), false, false, false, 10, 2, 0 );

            GrdMgr.Start();
        }

        /// <summary>
        /// Starts the two-step load by requesting a count first; countAlmacenStockByFilterCallback
        /// then asks for the rows. AlmacenSeleccionado must already be built. An exception raised
        /// while starting the call clears IsBusy and is reported through InformException.
        /// </summary>
        public void loadAlmacenStock()
        {
            try
            {
                GrdMgr.BeginPagination();

                //Rango de la valorización por defecto 1 mes
                DateTime fechaDesde;
                // The window runs from 30 days before Fecha to Fecha. Ticks are kept and only the
                // kind is set to UTC, so no time-zone shift happens. .Date then drops the time: a
                // Fecha at day D 10:30 gives D-30 00:00 to D 00:00.
                fechaDesde = Fecha.AddDays( -30d );
                fechaDesde = new DateTime( fechaDesde.Ticks, DateTimeKind.Utc );
                DateTime fechaHasta;
                fechaHasta = Fecha;
                fechaHasta = new DateTime( fechaHasta.Ticks, DateTimeKind.Utc );

                this.IsBusy = true;

                BrickControlService.Begin( "CountAlmacenStockByFilter",
                                  this.countAlmacenStockByFilterCallback,
                                  null,
                                  AlmacenSeleccionado,
                                  string.Empty, //filtro
                                  "stock_positivo",//FiltroCantidad
                                  fechaDesde.Date,//FechaDesde
                                  fechaHasta.Date,//FechaHasta
                                  0, //usado cuando la moneda de costo del almacen es diferente a la moneda de valorizacion
                                  0, //tarifa de venta
                                  0, //tarifa de venta
                                  0, //aplicar descuento
                                  0, //valorizado
                                  0, //Ultimas compras dias
                                  0 //descontar gastos
                                  );
            }
            catch( Exception e )
            {
                this.IsBusy = false;
                this.InformException = e;
            }
        }

        /// <summary>
        /// Looks for a VAT code in three places. First it takes the first company entry of the
        /// article whose EmibCod equals the current company code. If that is blank it uses the
        /// article's own IvasCod, and if that is blank too, the supplier's IvaDefecto. A company
        /// entry that matches but is blank still falls through. With no article selected it returns
        /// an empty string without consulting the supplier.
        /// </summary>
        public string ivaArticulo()
        {
            string iva = string.Empty;
            if( almArticuloSeleccionado != null )
            {
                foreach( AlmArticuloEmpresa almArtEmp in almArticuloSeleccionado.Empresas )
                {
                    if( Empresa.CodEmpresa == almArtEmp.EmibCod )
                    {
                        iva = almArtEmp.IvasCod;
                        break;
                    }
                }

                if( string.IsNullOrWhiteSpace( iva ) )
                {
                    if( !string.IsNullOrWhiteSpace( almArticuloSeleccionado.IvasCod ) )
                    {
                        iva = almArticuloSeleccionado.IvasCod;
                    }
                }

                if( string.IsNullOrWhiteSpace( iva ) )
                {
                    if( !string.IsNullOrWhiteSpace( Proveedor.IvaDefecto ) )
                    {
                        iva = Proveedor.IvaDefecto;
                    }
                }
            }

            return iva;
        }

        /// <summary>
        /// Builds a fresh, sorted set on every read and includes only rows where 0 &lt; Retirar
        /// &lt;= CantidadEnStock. A null stock container yields an empty sequence. Example:
        /// ValorUnitario 2.5, Retirar 4, ConvertirNegativo true gives Unidades -4 and both bases
        /// -10.
        /// </summary>
        public IOrderedEnumerable<FacturaDeCompraLinea> LineasEntradaSalidaSeleccionadas
        {
            get
            {
                BusinessContainer<FacturaDeCompraLinea> lineas = new BusinessContainer<FacturaDeCompraLinea>();

                if( articuloStockInfoContainer != null )
                {
                    foreach( ArticuloStockInfo articuloStockInfo in articuloStockInfoContainer )
                    {
                        if( articuloStockInfo.Retirar > 0
                            && articuloStockInfo.Retirar <= articuloStockInfo.CantidadEnStock )
                        {
                            // An article missing from the cache leaves CodigoArticulo empty, and
                            // ivaArticulo then returns an empty VAT code.
                            this.almArticuloSeleccionado = almArticulosStock.GetValueOrDefault(articuloStockInfo.IdArticulo);
                            // Origin-currency and legal-currency amounts receive identical figures
                            // rounded to 6 decimals, so no conversion is applied here. For a "PRO"
                            // warehouse, ObraOriSeleccionada must be set. Its line cost centre is
                            // built like "OB A1 P2   0" for ObrCodM "A1" and PresupCod "P2", and
                            // Almacen takes ProyectoOriCodigo. Other warehouse types get " " as
                            // CentroCosto and empty strings for the rest.
                            FacturaDeCompraLinea facturaDeCompraLinea =
                                new FacturaDeCompraLinea
                                    {
                                        IdArticulo = articuloStockInfo.IdArticulo,
                                        CodigoArticulo = this.almArticuloSeleccionado != null 
                                            ? this.almArticuloSeleccionado.Codigo 
                                            : string.Empty,
                                        Empresa = Empresa.CodEmpresa,
                                        EmpresaCodigo = Empresa.CodEmpresa,
                                        CodProveedor = Proveedor.Codigo,
                                        TipoDocumento = "A",
                                        TipoFactura = "AO",
                                        NroFactura = NroRecepcion,
                                        FechaFactura = Fecha,
                                        MonedaOrigen = MonedaOrigen,
                                        MonedaLegal = this.Empresa.MonedaLegal,
                                        PrecioMonedaOrigen = decimal.Round(articuloStockInfo.ValorUnitario, 6),
                                        BaseImpOrigen = decimal.Round(((ConvertirNegativo) ? articuloStockInfo.Retirar * -1 : 
                                            articuloStockInfo.Retirar) * articuloStockInfo.ValorUnitario, 6),
                                        Precio = decimal.Round(articuloStockInfo.ValorUnitario, 6),
                                        BaseImponible = decimal.Round(((ConvertirNegativo) ? articuloStockInfo.Retirar * -1 : 
                                            articuloStockInfo.Retirar) * articuloStockInfo.ValorUnitario, 6),
                                        CodIva = this.ivaArticulo(),
                                        Unidades = (ConvertirNegativo) ? articuloStockInfo.Retirar * -1 : 
                                            articuloStockInfo.Retirar,
                                        UmCod = articuloStockInfo.UmCodArticulo,
                                        CentroCosto = AlmacenSeleccionado.Tipo == "PRO" ? "OB" : " ",
                                        CentroCostosLinea = (AlmacenSeleccionado.Tipo == "PRO") ? 
                                            "OB " + this.ObraOriSeleccionada.ObrCodM + " " + this.ObraOriSeleccionada.PresupCod
                                                + "   0" : string.Empty,
                                        DescCCosto = (AlmacenSeleccionado.Tipo == "PRO") ? 
                                            this.ObraOriSeleccionada.ObrCodM + " " + this.ObraOriSeleccionada.PresupCod + "   0" 
                                            : string.Empty,
                                        Presupuesto = AlmacenSeleccionado.Tipo == "PRO" ? this.ObraOriSeleccionada.PresupCod : string.Empty,
                                        Almacen = AlmacenSeleccionado.Tipo == "PRO" ? this.ProyectoOriCodigo : string.Empty,
                                        IsInvalid = false,
                                        IsDuplicated = false,
                                        IsLocalDuplicated =  false
                                    };

                            lineas.Add(facturaDeCompraLinea);
                        }
                    }                   
                }

                // Rows are ordered by article id, not by their position in the grid.
                return lineas.OrderBy( p => p.IdArticulo );
            }
        }

        /// <summary>
        /// Runs on the UI thread. IsBusy is cleared here even though the read request it starts is
        /// still pending. A zero count binds an empty container and skips the article lookup. A
        /// failed result sets MsgException, and a returned exception is rethrown so the catch
        /// reports it through InformException.
        /// </summary>
        private void countAlmacenStockByFilterCallback( object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs )
        {
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if( !( clientEventArgs.ReturnValue is Exception ) )
                    {
                        BusinessReadResult<ArticuloStockInfo> result = clientEventArgs.LoadResult<BusinessReadResult<ArticuloStockInfo>>();
                        if( result.IsSuccess )
                        {
                            if ( result.Count > 0)
                            {
                                // TotalCount takes the server count before any rows arrive.
                                GrdMgr.TotalCount = result.Count;
                                //Rango de la valorización por defecto 1 mes
                                DateTime fechaDesde;
                                fechaDesde = Fecha.AddDays(-30d);
                                fechaDesde = new DateTime(fechaDesde.Ticks, DateTimeKind.Utc);
                                DateTime fechaHasta;
                                fechaHasta = Fecha;
                                fechaHasta = new DateTime(fechaHasta.Ticks, DateTimeKind.Utc);
                                // Same filter arguments as the count, plus -1 for both the number
                                // of records to read and the start.
                                BrickControlService.Begin("ReadAlmacenStockByFilter",
                                  this.readAlmacenStockByFilterCallback,
                                  null,
                                  AlmacenSeleccionado,
                                  string.Empty, //filtro
                                  "stock_positivo",//FiltroCantidad
                                  fechaDesde.Date,//FechaDesde
                                  fechaHasta.Date,//FechaHasta
                                  0, //usado cuando la moneda de costo del almacen es diferente a la moneda de valorizacion
                                  0, //tarifa de venta
                                  0, //tarifa de venta
                                  0, //aplicar descuento
                                  0, //valorizado
                                  0, //Ultimas compras dias
                                  0, //descontar gastos
                                  -1, //numero registros a leer
                                  -1 //inicio
                                  );
                            }
                            else
                            {
                                articuloStockInfoContainer = new BusinessContainer<ArticuloStockInfo>();
                                GrdMgr.SetSource(typeof(ArticuloStockInfo), articuloStockInfoContainer);
                                GrdMgr.Refresh();
                            }

                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw ( clientEventArgs.ReturnValue as Exception );
                    }
                }
                catch( Exception e )
                {
                    this.IsBusy = false;
                    this.InformException = e;
                }
            });
        }

        /// <summary>
        /// Binds the returned rows, refreshes the grid and then starts the article lookups that
        /// LineasEntradaSalidaSeleccionadas depends on. Failures are handled as in the count
        /// callback.
        /// </summary>
        private void readAlmacenStockByFilterCallback( object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs )
        {
            base.UiThread.BeginInvoke(() =>
            {

                this.IsBusy = false;

                try
                {
                    if( !( clientEventArgs.ReturnValue is Exception ) )
                    {
                        BusinessReadResult<ArticuloStockInfo> result = clientEventArgs.LoadResult<BusinessReadResult<ArticuloStockInfo>>();
                        if( result.IsSuccess )
                        {
                            articuloStockInfoContainer = result.Objects;
                            GrdMgr.SetSource(typeof(ArticuloStockInfo), articuloStockInfoContainer);

                            GrdMgr.Refresh();

                            listAlmArticulos();
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw ( clientEventArgs.ReturnValue as Exception );
                    }
                }
                catch( Exception e )
                {
                    this.IsBusy = false;
                    this.InformException = e;
                }
            });
        }

        /// <summary>
        /// Null when there is no grid or when the selected object is not an ArticuloStockInfo.
        /// </summary>
        public ArticuloStockInfo LineaSeleccionada
        {
            get
            {
                if( GrdMgr != null )
                {
                    return GrdMgr.GetSelectedObject() as ArticuloStockInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// Issues one asynchronous request per article id not yet cached and returns right away, so
        /// IsBusy is back to false before any response arrives. An id is cached only when its
        /// response lands, so an id shared by several rows is requested once per row. The stock
        /// container must be non-null when this runs.
        /// </summary>
        public void listAlmArticulos()
        {
            this.IsBusy = true;
            foreach( ArticuloStockInfo articuloStockInfo in articuloStockInfoContainer )
            {
                if( !almArticulosStock.ContainsKey(articuloStockInfo.IdArticulo) )
                {
                    this.getArticulo(articuloStockInfo.IdArticulo);
                }
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// The result goes only to the cache through readAlmArticuloCallback;
        /// almArticuloSeleccionado is left null here.
        /// </summary>
        public void getArticulo(long idArticulo)
        {
            try
            {
                almArticuloSeleccionado = null;
                BrickControlService.Begin("ReadAlmArticuloWithImage",
                   this.readAlmArticuloCallback,
                   null,
                   idArticulo
               );
            }
            catch( Exception e )
            {
                this.IsBusy = false;
                this.InformException = e;
            }
        }

        /// <summary>
        /// Caches the first returned article under its id. A failed or empty result sets
        /// MsgException instead.
        /// </summary>
        public void readAlmArticuloCallback( object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs )
        {
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if( !( clientEventArgs.ReturnValue is Exception ) )
                    {
                        BusinessReadResult<AlmArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();
                        if( result.IsSuccess && result.Count > 0 )
                        {
                            AlmArticulo almArticulo = result.Objects[0];
                            almArticulosStock.Add(almArticulo.IdArticulo, almArticulo);
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw ( clientEventArgs.ReturnValue as Exception );
                    }
                }
                catch( Exception e )
                {
                    this.IsBusy = false;
                    this.InformException = e;
                }
            });
        }

        /// <summary>
        /// Builds a new AlmacenInfo on every call. If Origen matches none of the three keys, its
        /// fields stay at their defaults. The delegation warehouse code is the delegation number as
        /// text, so EmpresaDelegacion must be set for that case. The "PRO" type chosen here is what
        /// switches on the project cost-centre fields in LineasEntradaSalidaSeleccionadas.
        /// </summary>
        public void setAlmacenSeleccionadoInfo()
        {
            this.AlmacenSeleccionado = new AlmacenInfo();

            switch( Origen )
            {
                case GenerarLineasEntradaSalidaViewModel.ASIGNACION_ALMACEN_DE_EMPRESA:
                    AlmacenSeleccionado.CodAlmacen = Empresa.CodEmpresa;
                    AlmacenSeleccionado.CodEmpresa = Empresa.CodEmpresa;
                    AlmacenSeleccionado.Moneda = this.MonedaOrigen;
                    AlmacenSeleccionado.Tipo = "EMP";
                    break;
                case GenerarLineasEntradaSalidaViewModel.ASIGNACION_ALMACEN_DE_DELEGACION:
                    AlmacenSeleccionado.CodAlmacen = EmpresaDelegacion.Codigo.ToString();
                    AlmacenSeleccionado.CodEmpresa = Empresa.CodEmpresa;
                    AlmacenSeleccionado.Moneda = this.MonedaOrigen;
                    AlmacenSeleccionado.Tipo = "DEL";
                    break;
                case GenerarLineasEntradaSalidaViewModel.ASIGNACION_ALMACEN_DE_PROYECTO:
                    AlmacenSeleccionado.CodAlmacen = ProyectoOriCodigo;
                    AlmacenSeleccionado.CodEmpresa = Empresa.CodEmpresa;
                    AlmacenSeleccionado.Moneda = MonedaOrigen;
                    AlmacenSeleccionado.Tipo = "PRO";
                    break;
            }
        }

        /// <summary>
        /// Empresa is assigned before setDelegacionInfo, and that order also fills
        /// EmpresaOriCodigo. Assigning Proveedor raises the two enable notifications. Origen and
        /// AlmacenSeleccionado are not touched, so setAlmacenSeleccionadoInfo still has to run
        /// before loading.
        /// </summary>
        public void objectToScreen( EmpresaBCtl empresa, int codDelegacion,
            string codProyecto, string codMoneda, DateTime fecha,
            ProveedorBCtl proveedor, string nroRecepcion )
        {
            Empresa = empresa;
            this.setDelegacionInfo( empresa, codDelegacion );
            ProyectoOriCodigo = codProyecto;
            MonedaOrigen = codMoneda;
            Fecha = fecha;
            Proveedor = proveedor;
            NroRecepcion = nroRecepcion;
        }
      
    }
}
