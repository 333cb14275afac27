using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public class FacturasCompraListViewModel : ViewModelBase
    {
        private const string FAC_EMP_DESC = "EmpresaFactura";
        private const string FAC_PROV_NOM = "ProveedorNombre";
        private const string FAC_IMGTIPOFACTURA = "ImgTipoFactura";
        public const string FAC_NUMERO = "NroFactura";
        private const string FAC_FECHA = "FechaFactura";
        private const string FAC_COD_MONEDA = "MonedaFacturaNombre";
        private const string FAC_TOTAL = "ImporteOrigen";
        private const string FAC_MONEDA_BASE = "MonedaLegalNombre";
        private const string FAC_IMPORTE_MONEDA_BASE = "ImporteLegal";

        /// <summary>
        /// El container de Empresas que se obtendra para desplegar en el ComboBox
        /// </summary>
        private BusinessContainer<EmpresaBCtl> empresaBCtlContainer;

        /// <summary>
        /// Obtiene el codigo de la empresa seleccionado en el filtro combo.
        /// </summary>
        public string CodigoEmpresa
        {
            get { return codigoEmpresa; }
            set
            {
                codigoEmpresa = value;
                OnPropertyChanged("CodigoEmpresa");
            }
        }

        /// <summary>
        /// Obtiene el codigo del proveedor del filtro.
        /// </summary>
        public string CodigoProveedor
        {
            get { return codigoProveedor; }
            set
            {
                codigoProveedor = value;
                OnPropertyChanged("CodigoProveedor");
            }
        }

        /// <summary>
        /// Obtiene el código introducido para la factura.
        /// </summary>
        public string NumeroFactura
        {
            get { return numeroFactura; }
            set
            {
                numeroFactura = value;
                OnPropertyChanged("NumeroFactura");
            }
        }

        /// <summary>
        /// Obtiene la fecha de inicio del filtro.
        /// </summary>
        public DateTime FechaDesde
        {
            get { return fechaDesde; }
            set
            {
                fechaDesde = value;
                OnPropertyChanged("FechaDesde");
            }
        }

        /// <summary>
        /// Obtiene la fecha de fin del filtro.
        /// </summary>
        public DateTime FechaHasta
        {
            get { return fechaHasta; }
            set
            {
                fechaHasta = value;
                OnPropertyChanged("FechaHasta");
            }
        }


        /// <summary>
        /// Obtiene el codigo de la moneda del filtro.
        /// </summary>
        public string CodigoMoneda
        {
            get { return codigoMoneda; }
            set
            {
                codigoMoneda = value;
                OnPropertyChanged("CodigoMoneda");
            }
        }


        /// <summary>
        /// Obtiene los tipos de facturas para el ComboBox de tipos de facturas.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> TiposFacturas
        {
            get { return tiposFacturas; }
            set
            {
                tiposFacturas = value;
                OnPropertyChanged("TiposFacturas");
            }
        }

        /// <summary>
        /// Obtiene el tipo de factura seleccionado en el ComboBox.
        /// </summary>
        public KeyValuePair<string, string> TipoFacturaSel
        {
            get { return tipoFacturaSel; }
            set
            {
                tipoFacturaSel = value;
                OnPropertyChanged("TipoFacturaSel");
            }
        }

        /// <summary>
        /// Obtiene o establece la descripcion de la obra.
        /// </summary>
        public string Obra
        {
            get { return obra; }
            set
            {
                obra = value;
                OnPropertyChanged("Obra");
            }
        }

        /// <summary>
        /// Obtiene o establece el Id del tipo de compra
        /// </summary>
        public int IdCompraTipo
        {
            get { return idCompraTipo; }
            set
            {
                idCompraTipo = value;
                OnPropertyChanged("IdCompraTipo");
            }
        }

        public void setCompraTipoInfo(CompraTipo compraTipo)
        {
            if (compraTipo != null)
            {
                this.CompraTipoDesc = compraTipo.Nombre;
            }
            else
            {
                this.CompraTipoDesc = string.Empty;
                this.IdCompraTipo = 0;
            }
        }

        /// <summary>
        /// Obtiene o establece la descripcion del tipo de compra
        /// </summary>
        public string CompraTipoDesc
        {
            get { return compraTipoDesc; }
            set
            {
                compraTipoDesc = value;
                OnPropertyChanged("CompraTipoDesc");
            }
        }

        /// <summary>
        /// Obtiene el container de EstadoAprobaciones para el ComboBox de EstadoAprobaciones.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> EstadoAprobaciones
        {
            get { return estadoAprobaciones; }
            set
            {
                estadoAprobaciones = value;
                OnPropertyChanged("EstadoAprobaciones");
            }
        }

        /// <summary>
        /// Obtiene o establece el EstadoDocumentoAprobacion seleccionado en el ComboBox.
        /// </summary>
        public KeyValuePair<string, string> EstadoAprobacionesSel
        {
            get { return estadoAprobacionesSel; }
            set
            {
                estadoAprobacionesSel = value;
                OnPropertyChanged("EstadoAprobacionesSel");
            }
        }

        /// <summary>
        /// Obtiene o establece si el box se visualiza
        /// </summary>
        public Visibility EstadoAprobacionesVisible
        {
            get { return estadoAprobacionesVisible; }
            set
            {
                estadoAprobacionesVisible = value;
                OnPropertyChanged("EstadoAprobacionesVisible");
            }
        }

        /// <summary>
        /// Indica si existe alguna empresa que tenga aprobaciones activas para el usuario
        /// </summary>
        private bool existeEmpresasConAprobaciones { get; set; }

        
        /// <summary>
        /// Obtiene o establece el manejador de los datos del grid.
        /// </summary>
        public GridManager GrdMgr { get; set; }
        
        /// <summary>
        /// Indica el codigo de la empresa.
        /// </summary>
        private string codigoEmpresa;

        /// <summary>
        /// Indica el codigo del proveedor.
        /// </summary>
        private string codigoProveedor;

        /// <summary>
        /// Indica el numero de la factura.
        /// </summary>
        private string numeroFactura;

        /// <summary>
        /// Indica la fecha de inicio del filtro.
        /// </summary>
        private DateTime fechaDesde;

        /// <summary>
        /// Indica la fecha de fin del filtro.
        /// </summary>
        private DateTime fechaHasta;

        /// <summary>
        /// Indica el codigo de la moneda de la factura.
        /// </summary>
        private string codigoMoneda;

        /// <summary>
        /// Obtiene o establece los tipos de facturas a usar en el combobox
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> tiposFacturas;

        /// <summary>
        /// Indica el tipo de factura seleccionado en el ComboBox.
        /// </summary>
        private KeyValuePair<string, string> tipoFacturaSel;

        /// <summary>
        /// Indica la descripcion de la obra.
        /// </summary>
        private string obra;

        /// <summary>
        /// Indica el Id del tipo de compra
        /// </summary>
        private int idCompraTipo;

        /// <summary>
        /// Indica la descripción del tipo de compra seleccionado
        /// </summary>
        private string compraTipoDesc;

        /// <summary>
        /// Indica el EstadoDocumentoAprobacion seleccionado en el ComboBox.
        /// </summary>
        private KeyValuePair<string, string> estadoAprobacionesSel;

        /// <summary>
        /// Indica el contenedor de los EstadosDocumentosAprobacion disponibles.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> estadoAprobaciones;

        /// <summary>
        /// Indica el estado de la visibilidad de las aprobaciones.
        /// </summary>
        private Visibility estadoAprobacionesVisible = Visibility.Collapsed;

        /// <summary>
        /// Container de los datos para rellenar el grid.
        /// </summary>
        private BusinessContainer<FacturaDeCompra> facturasCompraContainer;

        /// <summary>
        /// Constructor
        /// </summary>
        public FacturasCompraListViewModel()
        {
            this.IsBusy = false;
            
            //Se cargas el valor inicial de las propiedades
            this.codigoEmpresa = string.Empty;
            this.codigoProveedor = string.Empty;
            this.numeroFactura = string.Empty;
            this.fechaDesde = DateTime.Today.AddDays(-30);
            this.fechaHasta = DateTime.Today;
            this.obra = string.Empty;

            estadoAprobaciones = new ObservableCollection<KeyValuePair<string, string>>();
            estadoAprobaciones.Add(new KeyValuePair<string, string>("TODAS", Translator.Translate("Todas")));
            estadoAprobaciones.Add(new KeyValuePair<string, string>("PENDIENTES_APROBAR", Translator.Translate("Pendientes de aprobar")));
            estadoAprobaciones.Add(new KeyValuePair<string, string>("PENDIENTES_APROBAR_USUSARIO", Translator.Translate("Pendientes de aprobar por mí")));
            estadoAprobaciones.Add(new KeyValuePair<string, string>("APROBADAS", Translator.Translate("Aprobadas")));
            estadoAprobaciones.Add(new KeyValuePair<string, string>("NO_REQUIEREN_APROBACION", Translator.Translate("No requieren aprobación")));
            this.EstadoAprobacionesSel = this.estadoAprobaciones[0];

            this.tiposFacturas = new ObservableCollection<KeyValuePair<string, string>>();
            this.tiposFacturas.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
            this.tiposFacturas.Add(new KeyValuePair<string, string>("O", Translator.Translate("Factura sin artículos")));
            this.tiposFacturas.Add(new KeyValuePair<string, string>("AO", Translator.Translate("Factura con artículos")));
            this.tiposFacturas.Add(new KeyValuePair<string, string>("R", Translator.Translate("Factura de Recepción de Materiales")));
            this.tipoFacturaSel = this.tiposFacturas[0];

            this.tiposFacturas = new ObservableCollection<KeyValuePair<string, string>>();
            this.tiposFacturas.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
            this.tiposFacturas.Add(new KeyValuePair<string, string>("O", Translator.Translate("Factura sin artículos")));
            this.tiposFacturas.Add(new KeyValuePair<string, string>("AO", Translator.Translate("Factura con artículos")));
            this.tiposFacturas.Add(new KeyValuePair<string, string>("R", Translator.Translate("Factura de Recepción de Materiales")));
            this.tipoFacturaSel = this.tiposFacturas[0];
 
            //Carga las empresas
            loadEmpresas();
        }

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
            GrdMgr.addHyperLinkColumn(FAC_NUMERO, string.Empty, string.Empty, Translator.Translate("Número de Factura"), "Entidad", false, true, 15, 120, true);
            GrdMgr.addDateColumn(FAC_FECHA, string.Empty, string.Empty, Translator.Translate("Fecha Factura"), false, true, 100);
            GrdMgr.addColumn(FAC_PROV_NOM, string.Empty, string.Empty, Translator.Translate("Proveedor"), false, true, 50, 250);
            GrdMgr.addImageColumn(FAC_IMGTIPOFACTURA, string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
            GrdMgr.addColumn(FAC_EMP_DESC, string.Empty, string.Empty, Translator.Translate("Empresa"), false, true, 25, 250);
            GrdMgr.addColumn(FAC_COD_MONEDA, string.Empty, string.Empty, Translator.Translate("Moneda Factura"), false, true, 100, 125);
            GrdMgr.addDecimalColumn(FAC_TOTAL, string.Empty, string.Empty, Translator.Translate("Importe Moneda Factura"), false, true, false, 13, 2, 150);
            GrdMgr.addColumn(FAC_MONEDA_BASE, string.Empty, string.Empty, Translator.Translate("Moneda Base"), false, true, 100, 125);
            GrdMgr.addDecimalColumn(FAC_IMPORTE_MONEDA_BASE, string.Empty, string.Empty, Translator.Translate("Importe Moneda Base"), false, true, false, 13, 2, 150);
            GrdMgr.Start();
        }

        
        /// <summary>
        /// Se reinicia el grid y se recargan los datos.
        /// </summary>
        public void reloadFacturasCompra()
        {
            try
            {
                this.GrdMgr.BeginPagination();
                loadFacturasCompra(false);
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Carga los datos del listado de facturas.
        /// </summary>
        /// <param name="isFirstLoad">Indica si es la primera vez que se carga en listado y así mostrar o no mensaje.</param>
        public void loadFacturasCompra(bool isFirstLoad)
        {
            try
            {
                DateTime fechaDesdeUtc = new DateTime(this.FechaDesde.Ticks, DateTimeKind.Utc);
                DateTime fechaHastaUtc = new DateTime(this.FechaHasta.Ticks, DateTimeKind.Utc);
                
                //Llama a la función asincrona para leer las facturas, la cual ejecutara la función retorno (readFacturaDeCompraPaginationCallback)
                BrickControlService.Begin("ReadFacturasDeCompraCabPagination", readFacturaDeCompraPaginationCallback, null,
                                          CodigoEmpresa,
                                          CodigoProveedor, NumeroFactura, fechaDesdeUtc, fechaHastaUtc, CodigoMoneda,
                                          UserInfo.CurrentUser.Codigo, "F", TipoFacturaSel.Key, null, IdCompraTipo, EstadoAprobacionesSel.Key,
                                          this.Obra, GrdMgr.BeginCount, GrdMgr.EndCount);
                

                if (!isFirstLoad)
                {
                    this.IsBusy = true;
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Respuesta a la petición de datos al WebService.
        /// </summary>
        /// <param name="sender">No se utiliza.</param>
        /// <param name="clientEventArgs">Datos resultados de la petición.</param>
        private void readFacturaDeCompraPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)delegate
            {
                this.IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is System.Exception))
                    {
                        BusinessReadResult<FacturaDeCompra> result = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeCompra>>();

                        if (result.IsSuccess)
                        {
                            this.facturasCompraContainer = result.Objects;

                            //Asigna el numero total de columnas a mostrar
                            this.GrdMgr.TotalCount = result.Total;
                            this.GrdMgr.SetSource(typeof(FacturaDeCompra), facturasCompraContainer);
                            this.GrdMgr.Refresh();
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Comprueba el tipo de imagen para facturas que tienen articulos.
        /// </summary>
        /// <param name="facturaDeCompra">La factura a comprobar.</param>
        public void setImgTipoFactura(FacturaDeCompra facturaDeCompra)
        {
            if (facturaDeCompra != null)
            {
                if (facturaDeCompra.TipoFactura == "AO")
                {
                    facturaDeCompra.ImgTipoFactura = "/SolnoRen;component/Imagenes/Facturas/WithItems.png";
                }
                else if (facturaDeCompra.TipoFactura == "O")
                {
                    facturaDeCompra.ImgTipoFactura = "/SolnoRen;component/Imagenes/Facturas/NoItems.png";
                }
                else if (facturaDeCompra.TipoFactura == "R")// Factura de Recepción de Material
                {
                    facturaDeCompra.ImgTipoFactura = "/SolnoRen;component/Imagenes/Almacenes/Reception.png";
                }
            }
        }

        /// <summary>
        /// Eliminar los elementos seleccionados en el grid.
        /// </summary>
        public void eliminarFacturasCompra()
        {
            try
            {
                this.GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Confirma y eliminar los elementos seleccionados del grid.
        /// </summary>
        public void confirmarEliminarFacturasCompra()
        {
            try
            {
                //Cambia el estado de la entidad a eliminar
                foreach (FacturaDeCompra facturaDeCompra in this.facturasCompraContainer)
                {
                    if (facturaDeCompra.PersistenceState != PersistenceStateEnum.New)
                        facturaDeCompra.PersistenceState = PersistenceStateEnum.Deleted;
                }

                //Guarda y elimino las entidades.
                this.GrdMgr.Confirm();

                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Actualiza los datos recibidos en el listado.
        /// </summary>
        /// <param name="facturaDeCompra">La factura a actualizar del listado.</param>
        public void actualizarListado(FacturaDeCompra facturaDeCompra)
        {
            try
            {
                if (facturaDeCompra != null)
                {
                    bool nueva = true;

                    foreach (FacturaDeCompra facturaCompraCont in facturasCompraContainer)
                    {
                        if (facturaCompraCont.Equals(facturaDeCompra))
                        {
                            facturaCompraCont.MonedaOrigen = facturaDeCompra.MonedaOrigen;
                            facturaCompraCont.DescMonedaOri = facturaDeCompra.DescMonedaOri;
                            facturaCompraCont.ImporteOrigen = facturaDeCompra.ImporteOrigen;
                            facturaCompraCont.ImporteLegal = facturaDeCompra.ImporteLegal;
                            facturaCompraCont.ExisteVencimientoPago = facturaDeCompra.ExisteVencimientoPago;

                            this.GrdMgr.Refresh();

                            nueva = false;
                            break;
                        }
                    }

                    if (nueva)
                    {
                        this.facturasCompraContainer.Add(facturaDeCompra);
                        this.GrdMgr.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Elimina la factura seleccionada del listado.
        /// </summary>
        /// <param name="facturaDeCompra">La factura a eliminar del listado.</param>
        public void eliminarDeListado(FacturaDeCompra facturaDeCompra)
        {
            try
            {
                if (facturaDeCompra != null)
                {
                    this.facturasCompraContainer.Remove(facturaDeCompra);
                    this.GrdMgr.Refresh();
                }
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        #region Métodos

        /// <summary>
        /// Obtiene la factura seleccionada en el grid.
        /// </summary>
        /// <returns>Factura seleccionada en el grid.</returns>
        public FacturaDeCompra getFacturaCompraSeleccionada()
        {
            return GrdMgr.GetSelectedObject() as FacturaDeCompra;
        }

        /// <summary>
        /// Metodo que controla la visible o no del box de Aprobaciones
        /// </summary>
        public void showHideEstadoAprobacionesByEmpresa()
        {
            this.EstadoAprobacionesVisible = Visibility.Collapsed;

            if (this.existeEmpresaConConfiguraciondoAprobaciones() || this.existeEmpresasConAprobaciones)
            {
                this.EstadoAprobacionesVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Método que recupera las empresas que tienen configurado el sistema de aprobaciones
        /// </summary>
        /// <returns></returns>
        public bool existeEmpresaConConfiguraciondoAprobaciones()
        {

            bool existeEmpresaConfigurada = false;

            IEnumerable<EmpresaBCtl> empresaBCtlConfigurada =
                 from empresas in this.empresaBCtlContainer.Cast<EmpresaBCtl>()
                 where empresas.AprobacionTransacciones.Count() > 0
                 select empresas;

            foreach (EmpresaBCtl empresaBCtl in empresaBCtlConfigurada)
            {
                foreach (AprobacionTransaccion aprobacionTransaccion in empresaBCtl.AprobacionTransacciones)
                {
                    if (aprobacionTransaccion.Activa && aprobacionTransaccion.TipoTransaccion.Trim() == "FACCOM")
                    {
                        existeEmpresaConfigurada = true;
                    }
                }
            }

            return existeEmpresaConfigurada;
        }

        #endregion


        #region Funciones asíncronas

        /// <summary>
        /// Carga los datos de Empresas
        /// </summary>
        public void loadEmpresas()
        {
            try
            {
                string filter = "Activos";
                //Llama a la función asincrona para leer las empresas, la cual ejecutara la función retorno (readEmpresaBCtlPaginationCallback)
                BrickControlService.Begin("ReadEmpresaBCtlPagination", readEmpresaBCtlPaginationCallback, null, string.Empty, -1, -1, ((Usuario)UserInfo.CurrentUser).Codigo, filter);
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Retorno de la función de lectura de las Empresas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs">Parámetros devueltos en el método de lectura</param>
        private void readEmpresaBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)delegate
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is System.Exception))
                    {
                        empresaBCtlContainer = clientEventArgs.LoadResult<BusinessContainer<EmpresaBCtl>>();
                        //Se recogen si existen empresas que tengan definida una ruta de aprobaciones
                        BrickControlService.Begin("ExistsAprobacionesByEmpresaUsuarioAndTipoDocumento", existsAprobacionesByEmpresaUsuarioCallBack, null, ((Usuario)UserInfo.CurrentUser).Codigo, "F");
                    }
                    else
                    {
                        FaultException faultException = clientEventArgs.LoadResult<FaultException>();
                        this.InformException = faultException;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Retorno de la función de lectura si existen Aprobaciones de Documentos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs">Parámetros devueltos en el método de lectura</param>
        private void existsAprobacionesByEmpresaUsuarioCallBack(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)delegate
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is System.Exception))
                    {
                        existeEmpresasConAprobaciones = clientEventArgs.LoadResult<bool>();
                        this.showHideEstadoAprobacionesByEmpresa();
                    }
                    else
                    {
                        FaultException faultException = clientEventArgs.LoadResult<FaultException>();
                        this.InformException = faultException;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }
        #endregion
    }
}
