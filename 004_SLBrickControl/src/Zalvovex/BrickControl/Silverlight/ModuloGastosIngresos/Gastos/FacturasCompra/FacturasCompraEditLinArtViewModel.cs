/*
 * Edits the article lines of a purchase invoice in a grid. It builds the grid columns, binds them
 * to a container of FacturaDeCompraLinea, and fills default and header key values into lines. It
 * also copies article data and cost-assignment results onto the selected line, adds lines from
 * pending purchase orders, and checks and converts lines before they go back to the invoice. The
 * container field is the shared state: initGridLineas must run first, with GrdMgr already set, and
 * objectToScreen swaps in the invoice's own Lineas collection. Three server calls return through
 * callbacks run on the UI thread, which raise events or store results.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra {
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Utility;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Utils;
using System.Collections;


public class FacturasCompraEditLinArtViewModel : ViewModelBase {

	#region Fields (9) 

	private Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresa = null;
	
	private Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl proveedor = null;
	
	private string codMoneda = null;
	
	/// <summary>
	/// When true, EnableRecibirPedido turns false.
	/// </summary>
	private bool existeVencimientoPago = false;
	
	/// <summary>
	/// Bound to the grid and read or edited by nearly every method here. After objectToScreen it is
	/// the same collection as the invoice's Lineas, so grid edits land in the invoice directly.
	/// </summary>
	private Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea> containerFacturaDeCompraLinea = null;
	
	/// <summary>
	/// Holds a project ("OB") assignment while the server validates it;
	/// verificarImputacionDeCostoCallback reads it back to apply it.
	/// </summary>
	private ResultadoImputacion resultadoImputacion = null;
	
	/// <summary>
	/// Zero or negative means screenToObject copies origin amounts without conversion.
	/// </summary>
	private decimal tipoCambio = 0;
	
	/// <summary>
	/// Last-resort VAT code for setDatosArticulo; stored by setValoresPorDefecto.
	/// </summary>
	private string codIvaProveedor = null;
	
	/// <summary>
	/// Cache of VAT types filled by readTiposIvaCallback and read by devolverTipoIVA.
	/// </summary>
	private Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.Comunes.TipoIva> TiposIva = null;

	#endregion Fields 

	/// <summary>
	/// Grid column keys; each value matches a FacturaDeCompraLinea property name, such as CodLinea
	/// or CentroCosto.
	/// </summary>
	public const string LIN_COD = "CodLinea";
	public const string LIN_ARTICULO = "IdArticulo";
	public const string LIN_UMCOD = "UmCod";
	public const string LIN_UNIDADES = "Unidades";
	public const string LIN_PEDIDO_IMG = "ImgRelacionConPedido";
	public const string LIN_PEDIDO_IMG_TEXT = "ImgRelacionConPedidoText";
	public const string LIN_PRECIOMONEDAORIGEN = "PrecioMonedaOrigen";
	public const string LIN_DESCUENTO = "Descuento";
	public const string LIN_BASEIMPORIGEN = "BaseImpOrigen";
	public const string LIN_IVA = "CodIva";
	public const string LIN_IMPUT_COD = "CentroCosto";
	public const string LIN_IMPUT_IMG = "ImgCCosto";
	public const string LIN_IMPUT_DESC = "DescCCosto";

	#region Public Constructors (1) 

	public FacturasCompraEditLinArtViewModel() {
	}

	#endregion Public Constructors 

/// <summary>
/// Each event passes its payload as the sender. OnInvalidImputacionDeCosto and OnCallbackException
/// get an Exception. OnSobrepasoUniPedidas gets the overflowing line, or null when units are within
/// the order. OnAsignacionAnticipo gets null.
/// </summary>
public event EventHandler OnInvalidImputacionDeCosto;
public event EventHandler OnSobrepasoUniPedidas;
public event EventHandler OnCallbackException;
public event EventHandler OnAsignacionAnticipo;

/// <summary>
/// Each of these four setters raises a change for EnableRecibirPedido, because that property is
/// computed from all four.
/// </summary>
public Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl Empresa { get { return empresa; } set { empresa = value; OnPropertyChanged("EnableRecibirPedido"); } }
public Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl Proveedor { get { return proveedor; } set { proveedor = value; OnPropertyChanged("EnableRecibirPedido"); } }
public string CodMoneda { get { return codMoneda; } set { codMoneda = value; OnPropertyChanged("EnableRecibirPedido"); } }
public bool ExisteVencimientoPago { get { return existeVencimientoPago; } set { existeVencimientoPago = value; OnPropertyChanged("EnableRecibirPedido"); } }
/// <summary>
/// True only with a company, a supplier, a non-blank currency and no payment due date.
/// </summary>
public bool EnableRecibirPedido { get { return this.Empresa != null && this.Proveedor != null && !string.IsNullOrWhiteSpace(this.CodMoneda) && !this.ExisteVencimientoPago; } }

public string NroFactura { get; set; }
public DateTime FechaFactura { get; set; }

/// <summary>
/// Cost-assignment code the selected line had before the current edit. getIsAnticipoChanged uses it
/// to detect a line leaving "AN".
/// </summary>
public string PrevCentroCosto { get; set; }

public GridManager GrdMgr { get; set; }

/// <summary>
/// Reads the grid selection on every access, so callers and callbacks always get the row selected
/// at that moment. It is null without a grid manager or when the selection is not an invoice line.
/// </summary>
public Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea LineaSeleccionada { get { return (this.GrdMgr != null) ? this.GrdMgr.GetSelectedObject() as FacturaDeCompraLinea : null; } }
public BusinessContainer<Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea> FacturaLineas { get { return this.containerFacturaDeCompraLinea; } }

public decimal PrecioOrigenAnterior;
public string TipoIVAAnterior; 
public long IdArticuloAnterior;
/// <summary>
/// GrdMgr must be set before this runs. Columns are defined first, then Start is called, and only
/// then is the container bound and the grid refreshed. Calling it again keeps any existing
/// container and its lines.
/// </summary>
public void initGridLineas(){
	// Items for the assignment combo: the code is stored on the line and the translated text is
	// shown. The blank " " key is the same CentroCosto default that setValoresPorDefecto gives new
	// lines.
	ObservableCollection<KeyValuePair<object, object>> _imputacion = new ObservableCollection<KeyValuePair<object, object>>();
	_imputacion.Add(new KeyValuePair<object, object>(" ", Translator.Translate("Empresa/Delegación")));
	_imputacion.Add(new KeyValuePair<object, object>("OB", Translator.Translate("Proyecto")));
	_imputacion.Add(new KeyValuePair<object, object>("GP", Translator.Translate("Personal")));
	_imputacion.Add(new KeyValuePair<object, object>("AN", Translator.Translate("Anticipo")));

    this.GrdMgr.Autosave = false;
    this.GrdMgr.AllowRecordFilter = true;
    this.GrdMgr.AllowSumary = true;
    this.GrdMgr.AllowSorting = true;
    this.GrdMgr.AllowGroupBy = false;
    this.GrdMgr.UseAddRowFeature = true;
    
    this.GrdMgr.addColumn(LIN_COD, string.Empty, string.Empty, Translator.Translate("Línea"), true, true, 3, 100, HorizontalAlignment.Left);
    this.GrdMgr.addTextSearchColumn(LIN_ARTICULO, string.Empty, string.Empty, Translator.Translate("Artículo"), "AlmArticulo",false, false, 100);
	this.GrdMgr.addColumn(LIN_UMCOD, string.Empty, string.Empty, Translator.Translate("U.M."), false, true, 3, 50);
    this.GrdMgr.addDecimalColumn(LIN_UNIDADES, string.Empty, string.Empty, Translator.Translate("Cantidad"), false, false, false, 8, 3, 100);
    this.GrdMgr.addImageColumn("ImgRelacionConPedido", string.Empty, string.Empty, " ", 24, "ImgRelacionConPedidoText",true ,true);
    this.GrdMgr.addDecimalColumn(LIN_PRECIOMONEDAORIGEN, string.Empty, string.Empty, Translator.Translate("Precio"), false, false, false, 11, 6, 100);
    this.GrdMgr.addDecimalColumn(LIN_DESCUENTO, string.Empty, string.Empty, Translator.Translate("Dto.(%)"), false, false, false, 3, 2, 100);
    this.GrdMgr.addDecimalColumn(LIN_BASEIMPORIGEN, string.Empty, string.Empty, Translator.Translate("Importe"), false, true,true , 12, 2, 150);
    this.GrdMgr.addTextSearchColumn(LIN_IVA, string.Empty, string.Empty, Translator.Translate("I.V.A."), "TipoIva", false, false, 100);
    
    this.GrdMgr.addComboBoxAndButtonColumn(LIN_IMPUT_COD, string.Empty, string.Empty, Translator.Translate("Asignación"), false, false, _imputacion, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 190,"focus_button");
    this.GrdMgr.addImageColumn(LIN_IMPUT_IMG, string.Empty, string.Empty, " ", 60);
    this.GrdMgr.addColumn(LIN_IMPUT_DESC, string.Empty, string.Empty, Translator.Translate("Código Asignación"), false, true, 20, 180);
    
    //Columnas que se mostraran o no si no esta configurada la empresa
    this.GrdMgr.addColumn("Lote", string.Empty, string.Empty, Translator.Translate("Lote"), false, false, 100,120);
    this.GrdMgr.addColumn("Ubicacion", string.Empty, string.Empty, Translator.Translate("Ubicación"), false, false, 100, 120);
    this.GrdMgr.addColumn("Referencia1", string.Empty, string.Empty, Translator.Translate("Referencia 1"), false, false, 100, 120);
    
    // Start follows all column definitions, so every column above is part of the started grid.
    this.GrdMgr.Start();

    // A container given by objectToScreen, or built by an earlier call, is reused rather than
    // replaced.
    if (this.containerFacturaDeCompraLinea == null) {
      this.containerFacturaDeCompraLinea = new Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea>();
    }
    this.GrdMgr.SetSource(typeof(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea), this.containerFacturaDeCompraLinea);


    this.GrdMgr.Refresh();
  }

  /// <summary>
  /// Has two paths. When the grid already has columns, it sets each column's Visibility directly.
  /// Otherwise it sets Visible on the column definitions. Example: with
  /// MostrarColumnaLineaCompraLote false and the other two flags true, Lote is collapsed and
  /// Ubicacion and Referencia1 are visible.
  /// </summary>
  public void ShowHideColumns() {
    if(((this.GrdMgr != null) && (this.GrdMgr.Grid != null) && (this.GrdMgr.Grid.Columns.Count > 0))){      
      // Without a company, all three optional columns are collapsed.
      if(empresa == null){
        this.GrdMgr.Grid.Columns["Lote"].Visibility = Visibility.Collapsed;
        this.GrdMgr.Grid.Columns["Ubicacion"].Visibility = Visibility.Collapsed;
        this.GrdMgr.Grid.Columns["Referencia1"].Visibility = Visibility.Collapsed;        
      }
      else{
        if(!empresa.MostrarColumnaLineaCompraLote)
          this.GrdMgr.Grid.Columns["Lote"].Visibility = Visibility.Collapsed;
        else
          this.GrdMgr.Grid.Columns["Lote"].Visibility = Visibility.Visible;
        
        if(!empresa.MostrarColumnaLineaCompraUbicacion)
          this.GrdMgr.Grid.Columns["Ubicacion"].Visibility = Visibility.Collapsed;
        else
          this.GrdMgr.Grid.Columns["Ubicacion"].Visibility = Visibility.Visible;
        
        if(!empresa.MostrarColumnaLineaCompraReferencia1)
          this.GrdMgr.Grid.Columns["Referencia1"].Visibility = Visibility.Collapsed;
        else
          this.GrdMgr.Grid.Columns["Referencia1"].Visibility = Visibility.Visible;
      }
      
    }else{
      // Grid columns are not there yet, so only the definitions change. Without a company this
      // path changes nothing.
      if((this.GrdMgr != null) && (empresa != null)){
        Zalvovex.BrickControl.Presentation.GridManager.ColumnDefinition columnDef = this.GrdMgr.getColumnDefinition("Lote", "", "");
        if(columnDef != null){
          if(!empresa.MostrarColumnaLineaCompraLote)
            columnDef.Visible = false;
          else
            columnDef.Visible = true;
        }
        columnDef = this.GrdMgr.getColumnDefinition("Ubicacion", "", "");
        if(columnDef != null){
          if(!empresa.MostrarColumnaLineaCompraUbicacion)
            columnDef.Visible = false;
          else
            columnDef.Visible = true;
        }
        columnDef = this.GrdMgr.getColumnDefinition("Referencia1", "", "");
        if(columnDef != null){
          if(!empresa.MostrarColumnaLineaCompraReferencia1)
            columnDef.Visible = false;
          else
            columnDef.Visible = true;
        }
      }
    }
  }

  public void setValoresPorDefecto(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea facturaDeCompraLinea, string codEmpresa, string monedaEmpresa, int codProveedor, string codIvaProveedor, string nroFactura, DateTime fechaFactura, string monedaOrigen) {
    // With a null line nothing is set, not even the stored supplier VAT code.
    if (facturaDeCompraLinea != null) {
      int lastCodLinea = 0;
      foreach (Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea linea in this.GrdMgr.DataSource) {
        if (linea.CodLinea > lastCodLinea)
          lastCodLinea = linea.CodLinea;
      }

      facturaDeCompraLinea.Empresa = codEmpresa;
      facturaDeCompraLinea.MonedaLegal = monedaEmpresa;
      facturaDeCompraLinea.TipoDocumento = "F";
      facturaDeCompraLinea.CodProveedor = codProveedor;
      facturaDeCompraLinea.NroFactura = nroFactura;
      facturaDeCompraLinea.FechaFactura = fechaFactura;
      facturaDeCompraLinea.CodLinea = lastCodLinea + 1;
      // " " is the blank-key company/branch item of the assignment combo. The warehouse image set
      // below matches what setImgCentroDeCosto gives that code.
      facturaDeCompraLinea.CentroCosto = " ";
      facturaDeCompraLinea.TipoFactura = "AO";
      facturaDeCompraLinea.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/Warehouse.png";
      // Kept for setDatosArticulo to fall back on when an article has no VAT code.
      this.codIvaProveedor = codIvaProveedor;
      facturaDeCompraLinea.MonedaOrigen = monedaOrigen;
    }
  }

  /// <summary>
  /// Stores the header values first; the property setters refresh EnableRecibirPedido.
  /// </summary>
  public void actualizarValoresClaveEnLineas(Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresaBCtl, Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura) {

    this.Empresa = empresaBCtl;
    this.Proveedor = proveedorBCtl;
    this.NroFactura = nroFactura;
    this.FechaFactura = fechaFactura;

    // verficando si existe la cabecera
    if (empresaBCtl != null && proveedorBCtl != null && !string.IsNullOrEmpty(nroFactura) && fechaFactura != DateUtil.NullValueGenexus) {

      foreach (Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea facturaCompraItem in this.containerFacturaDeCompraLinea) {
        facturaCompraItem.Empresa = empresaBCtl.CodEmpresa;
        facturaCompraItem.CodProveedor = proveedorBCtl.Codigo;
        facturaCompraItem.NroFactura = nroFactura;
        facturaCompraItem.FechaFactura = fechaFactura;
        facturaCompraItem.IsInvalid = false;
        facturaCompraItem.IsDuplicated = false;
        facturaCompraItem.IsLocalDuplicated = false;
      }
    }
    // Runs in every case, since the company may have changed.
    this.ShowHideColumns();
  }

  /// <summary>
  /// Copies the chosen article onto the selected line, but only when that line is not Unchanged.
  /// The VAT code is taken from the article's entry for the line's company, then from the article's
  /// own code, then from the supplier's code. Example: with no company entry and a blank article
  /// code, the supplier's code is used; when all three are blank, CodIva becomes empty.
  /// </summary>
  public void setDatosArticulo(Zalvovex.Renrerix.Core.Almacenes.AlmArticulo almArticulo) {
    Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea facturaDeCompraLinea = (this.GrdMgr.GetSelectedObject() as Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea);
    if (facturaDeCompraLinea != null && facturaDeCompraLinea.PersistenceState != PersistenceStateEnum.Unchanged) {
      facturaDeCompraLinea.CodigoArticulo = almArticulo.Codigo;
      facturaDeCompraLinea.UmCod = almArticulo.UmCod;
      string codTipoIva = string.Empty;
      // The first entry for the line's company wins.
      foreach (AlmArticuloEmpresa artEmpresa in almArticulo.Empresas) {
        if (facturaDeCompraLinea.Empresa == artEmpresa.EmibCod) {
          codTipoIva = artEmpresa.IvasCod;
          break;
        }
      }
      if (string.IsNullOrWhiteSpace(codTipoIva) && !string.IsNullOrWhiteSpace(almArticulo.IvasCod)) {
        codTipoIva = almArticulo.IvasCod;
      }
      if (string.IsNullOrWhiteSpace(codTipoIva) && !string.IsNullOrWhiteSpace(this.codIvaProveedor)) {
        codTipoIva = this.codIvaProveedor;
      }
      facturaDeCompraLinea.CodIva = codTipoIva;

      // IdArticulo is only written for lines linked to a purchase order.
      if (facturaDeCompraLinea.isRelacionadaConPedido()) { //Si es relacionada con un Pedido...
        facturaDeCompraLinea.IdArticulo = almArticulo.IdArticulo;
      }
    }
  }

  /// <summary>
  /// Drops lines marked Deleted and marks every remaining line Unchanged. ToList takes a snapshot
  /// of the matches first, so removing them does not change the sequence being enumerated.
  /// </summary>
  public void setFacturaConfirmada() {
    containerFacturaDeCompraLinea.Where(l => l.PersistenceState == PersistenceStateEnum.Deleted).ToList().ForEach(l => containerFacturaDeCompraLinea.Remove(l));
    containerFacturaDeCompraLinea.ToList().ForEach(l => l.PersistenceState = PersistenceStateEnum.Unchanged);
    this.GrdMgr.clearAllRowSelectors();
  }

  /// <summary>
  /// Returns false as soon as any line HasErrors, leaving error empty. It also returns false, with
  /// the "no lines" message, when there are no lines or every line is Deleted. Example: three
  /// lines, all Deleted, give countBorrados 3 equal to Count, so the result is false.
  /// </summary>
  public bool isValidFacturaDeCompraLin(out string error) {
    bool test = true;
    error = string.Empty;

    if (containerFacturaDeCompraLinea != null && containerFacturaDeCompraLinea.Count > 0) {
      int countBorrados = 0;
      foreach (Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea facturaDeCompraLinea in this.containerFacturaDeCompraLinea) {
        // HasErrors is checked before the deleted test, so a deleted line with errors still fails
        // validation.
        if (facturaDeCompraLinea.HasErrors) {
          test = false;
          break;
        } else if (facturaDeCompraLinea.PersistenceState == PersistenceStateEnum.Deleted) {
          countBorrados++;
        }
      }

      if (countBorrados == containerFacturaDeCompraLinea.Count) {
        test = false;
        error = Translator.Translate("No se han ingresado líneas en la factura!");
      }
    } else {
      test = false;
      error = Translator.Translate("No se han ingresado líneas en la factura!");
    }

    return test;
  }

  public void setTipoCambio(decimal tipoCambio) {
    this.tipoCambio = tipoCambio;
  }

  /// <summary>
  /// Binds the invoice's own Lineas collection, so grid edits go into the invoice object directly.
  /// A null invoice leaves the grid unchanged.
  /// </summary>
  public void objectToScreen(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra facturaDeCompra) {
    if (facturaDeCompra != null) {
      this.containerFacturaDeCompraLinea = facturaDeCompra.Lineas;
      this.GrdMgr.SetSource(typeof(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea), this.containerFacturaDeCompraLinea);
      this.ShowHideColumns();
      this.GrdMgr.Refresh();
    }
  }

  /// <summary>
  /// For each line that is not Deleted or Discarded, copies the header keys and currency. With a
  /// positive exchange rate, it converts the origin price to 6 decimals and the origin base to 2
  /// decimals, rounding midpoints away from zero. Example: price 10.5 at rate 1.2 gives 12.6.
  /// Deleted and discarded lines stay in the container and are handed back untouched.
  /// </summary>
  public void screenToObject(ref Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra facturaDeCompra) {

    foreach (Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompraLinea linea in containerFacturaDeCompraLinea) {
      if (linea.PersistenceState != PersistenceStateEnum.Deleted && linea.PersistenceState != PersistenceStateEnum.Discarded) {
        linea.NroFactura = facturaDeCompra.NroFactura;
        linea.Empresa = facturaDeCompra.Empresa;
        linea.CodProveedor = facturaDeCompra.CodProveedor;
        linea.TipoDocumento = facturaDeCompra.TipoDocumento;
        linea.FechaFactura = facturaDeCompra.FechaFactura;
        linea.Precio = this.tipoCambio > 0 ? MathExt.Round((linea.PrecioMonedaOrigen * this.tipoCambio), 6, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero) : linea.PrecioMonedaOrigen;
        linea.BaseImponible = this.tipoCambio > 0 ? MathExt.Round((linea.BaseImpOrigen * this.tipoCambio), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero) : linea.BaseImpOrigen;
        linea.MonedaOrigen = facturaDeCompra.MonedaOrigen;
      }
    }

    // The container becomes the invoice's Lineas again.
    facturaDeCompra.Lineas = containerFacturaDeCompraLinea;
  }

  /// <summary>
  /// For each pending order line, it looks for an invoice line already linked to the same order
  /// company, type, number and line. Example: a linked line showing 4 units with 6 pending becomes
  /// 6 if Unchanged, or 10 if already edited. With no match, a new line is built from the order
  /// data. This needs Empresa and Proveedor set, since their codes are read.
  /// </summary>
  public void agregarLineasPedidos(IOrderedEnumerable<PedidoDeCompraPendiente> pCompraPendienteContainer) {
    if (pCompraPendienteContainer != null) {
      pCompraPendienteContainer.ToList().ForEach((pCompraPendiente) => {
        FacturaDeCompraLinea linea = containerFacturaDeCompraLinea.FirstOrDefault(lin =>
          lin.isRelacionadaConPedido() &&
          lin.PCompraEmp == pCompraPendiente.CodEmpresa &&
          lin.PCompraTipo == PedidoDeCompra.TIPO_DOC_PEDIDO &&
          lin.PCompraId == pCompraPendiente.NroCorrelativo &&
          lin.PCompraLinea == pCompraPendiente.NroLinea);

        if (linea != null) {
          // Replaces the units on an Unchanged line; an edited line has the pending units added to
          // it instead.
          if (linea.PersistenceState == PersistenceStateEnum.Unchanged) {
            linea.Unidades = pCompraPendiente.CantARecibir;
          } else {
            linea.Unidades = linea.Unidades + pCompraPendiente.CantARecibir;
          }
        } else {
          linea = new FacturaDeCompraLinea();
          linea.Empresa = this.Empresa.CodEmpresa;
          linea.TipoDocumento = "F";
          linea.CodProveedor = this.Proveedor.Codigo;
          linea.NroFactura = this.NroFactura;
          linea.FechaFactura = this.FechaFactura;
          // The Count check is needed because Max on an empty sequence throws.
          linea.CodLinea = (containerFacturaDeCompraLinea.Count == 0) ? 1 : containerFacturaDeCompraLinea.Max(
            linea1 => linea1.CodLinea) + 1;
          linea.IdArticulo = pCompraPendiente.IdArticulo; // Id del Articulo de Compra
          linea.Unidades = pCompraPendiente.CantARecibir; // Unidades Pendientes
          linea.UmCod = pCompraPendiente.UmCod; // Codigo de la Unidad de Medida
          linea.Descuento = pCompraPendiente.Descuento; // Porcentaje de Dsto.
          linea.CodIva = pCompraPendiente.CodTipoIva; // Tipo IVA
          linea.PrecioMonedaOrigen = pCompraPendiente.PrecioMonedaOrigen; // Precio Origen.
          // Base equals units × price × (1 − discount/100), rounded to 2 decimals. Example: 3 ×
          // 12.50 × 0.90 = 33.75.
          linea.BaseImpOrigen = MathExt.Round(linea.Unidades * linea.PrecioMonedaOrigen * (1 - (linea.Descuento / 100)), 2, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero); // Base imponible.
          linea.CentroCosto = pCompraPendiente.TipoCentroCosto; // Codigo del tipo de Centro Costo  
          linea.Obra = pCompraPendiente.CodProyecto; // Codigo Proyecto
          linea.Capitulo = pCompraPendiente.CodCapitulo; // Codigo Capitulo Proyecto
          linea.Descompuesto = pCompraPendiente.CodDescompuesto; // Codigo Descompuesto Proyecto
          linea.Contrato = pCompraPendiente.CodContrato; // Nro Contrato de Add-cost
          linea.Unitario = pCompraPendiente.CodUnitario; // Codigo de Unitario Proyecto
          linea.GPTrabajador = pCompraPendiente.CodTrabajador; // Codigo del Trabajador asignado
          linea.Almacen = pCompraPendiente.CodAlmacenProyecto; // Codigo del Almacen Proyecto
          linea.DescCCosto = pCompraPendiente.DescrAsignacion; // Descripción del Centro Costo
          // Placed after CentroCosto and Almacen are set, because the image is chosen from those
          // two fields.
          this.setImgCentroDeCosto(linea);
          //Referencia 1 no existe en pedidos de compra.
          linea.PCompraEmp = pCompraPendiente.CodEmpresa;
          linea.PCompraTipo = PedidoDeCompra.TIPO_DOC_PEDIDO;
          linea.PCompraId = pCompraPendiente.NroCorrelativo;
          linea.PCompraLinea = pCompraPendiente.NroLinea;
          this.setImgRelacionConPedido(linea);

          containerFacturaDeCompraLinea.Add(linea);
        }
      });
    }
  }


    /// <summary>
    /// Counts lines in any persistence state, Deleted included; without a container the result is
    /// false.
    /// </summary>
    public bool existsLineasConPedidos() {
        if (containerFacturaDeCompraLinea != null) {
            return containerFacturaDeCompraLinea.FirstOrDefault(lin => lin.isRelacionadaConPedido()) != null;
        }
        return false;
    }

    /// <summary>
    /// Both the image and its tooltip text are empty for a line not linked to an order.
    /// </summary>
    public void setImgRelacionConPedido(FacturaDeCompraLinea facturaDeCompraLinea) {
        facturaDeCompraLinea.ImgRelacionConPedido = facturaDeCompraLinea.isRelacionadaConPedido() ? "/SolnoRen;component/Imagenes/Almacenes/PurchaseOrder.png" : string.Empty;
        facturaDeCompraLinea.ImgRelacionConPedidoText = facturaDeCompraLinea.isRelacionadaConPedido() ? Translator.Translate("Relacionada con Pedido de Compra") : string.Empty;
    }

    /// <summary>
    /// Asks the server for the received and ordered units of the line's order line. The line itself
    /// is passed as user state so the callback can find it, and IsBusy stays set until the callback
    /// runs.
    /// </summary>
    public void verificarCambioUniRecibidas(FacturaDeCompraLinea facturaDeCompraLinea) {
        Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin(
                "ReadUniRecibidasYPedidas", 
                new EventHandler<Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(verificarCambioUniRecibidasCallback),
                facturaDeCompraLinea,
                facturaDeCompraLinea.PCompraEmp,facturaDeCompraLinea.PCompraId,facturaDeCompraLinea.PCompraLinea);
        this.IsBusy = true;
    }

    /// <summary>
    /// The new units overflow when received − this line's original units + its current units exceed
    /// the ordered quantity. Example: ordered 10, received 8 (including this line's original 3) and
    /// current 6 gives 8 − 3 + 6 = 11 &gt; 10. The line's total is then capped at 10 and the line
    /// is passed to OnSobrepasoUniPedidas. A server exception is rethrown so the single catch
    /// reports it through OnCallbackException.
    /// </summary>
    private void verificarCambioUniRecibidasCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
        // Continues on the UI thread, since it changes bound line properties and IsBusy.
        this.UiThread.BeginInvoke(() => {
            try {
                this.IsBusy = false;
                if (!(clientEventArgs.ReturnValue is System.Exception)) {
                    PedidoDeCompraPendiente pedidoDeCompraPendiente = clientEventArgs.LoadResult<PedidoDeCompraPendiente>();
                    // When the server returns no pending record, no event is raised.
                    if (pedidoDeCompraPendiente != null) {
                        FacturaDeCompraLinea facturaCompraLinea = clientEventArgs.UserState as FacturaDeCompraLinea;

                        if (pedidoDeCompraPendiente.CantRecibida - facturaCompraLinea.UnidadesPedido_Original + facturaCompraLinea.Unidades > pedidoDeCompraPendiente.CantPedida) {
                            facturaCompraLinea.UnidadesPedido_Total = pedidoDeCompraPendiente.CantPedida;
                            if (OnSobrepasoUniPedidas != null) {
                                OnSobrepasoUniPedidas(facturaCompraLinea, null);
                            }
                        } else {
                            if (OnSobrepasoUniPedidas != null) {
                                OnSobrepasoUniPedidas(null, null);
                            }
                        }
                    }
                } else {
                    throw clientEventArgs.ReturnValue as System.Exception;
                }
            } catch (Exception e) {
                if (OnCallbackException != null) {
                    OnCallbackException(e, null);
                }
            }
        }); //UiThread
    }

	
	
	/// <summary>
	/// Project ("OB") assignments are checked on the server using the project and the selected
	/// line's company, so a line must be selected. The result is stored in the field until the
	/// callback runs. "GP" and "AN" are applied at once. Any other code, including the blank " ",
	/// does nothing here.
	/// </summary>
	public void verificarCentroDeCosto(ResultadoImputacion resultadoImputacion){
	    switch (resultadoImputacion.CentroCosto) {
            case "OB":
              this.resultadoImputacion = resultadoImputacion;
              Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin(
                  "IsValidImputacionDeCosto",
                  new EventHandler<Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(verificarImputacionDeCostoCallback),
                  null,
                  resultadoImputacion.Obra, this.LineaSeleccionada.Empresa);
              this.IsBusy = true;
              break;
            case "GP":
            case "AN":
              this.asignarCentroDeCosto(resultadoImputacion);
              break;
        }
	  
	}

    /// <summary>
    /// On true, applies the stored result to whichever line is selected when the callback runs. On
    /// false, or on a server exception, OnInvalidImputacionDeCosto receives an exception; on false
    /// its message says the company and project currencies differ.
    /// </summary>
    private void verificarImputacionDeCostoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
        this.UiThread.BeginInvoke(() => {
            try {
                this.IsBusy = false;
                if (!(clientEventArgs.ReturnValue is System.Exception)) {
                    bool result = (bool)clientEventArgs.ReturnValue;
                    if (result) {
                        this.asignarCentroDeCosto(resultadoImputacion);
                    } else {
                        if (OnInvalidImputacionDeCosto != null) {
                            OnInvalidImputacionDeCosto(new Exception(Translator.Translate("Error en la imputación de costo, las monedas de la empresa y del proyecto son distintas!")), null);
                        }
                    }
                } else {
                    throw clientEventArgs.ReturnValue as System.Exception;
                }
            } catch (Exception e) {
                if (OnInvalidImputacionDeCosto != null) {
                    OnInvalidImputacionDeCosto(e, null);
                }
            }
        }); //UiThread

    }

    /// <summary>
    /// Most fields merge as "both blank ? current : incoming", which takes the incoming value
    /// unless both are blank. Example: current Obra "P1" and incoming "" give "". Project
    /// assignments with the warehouse-cost flag move the project code into Almacen and clear the
    /// project fields. Every other assignment fills the project, worker and advance fields. Finally
    /// it refreshes the description, image and legal currency, and restores any state saved by
    /// validarCentrosDeCostos.
    /// </summary>
    public void asignarCentroDeCosto(ResultadoImputacion resultadoImputacion) {
        if (this.LineaSeleccionada != null) {
            this.LineaSeleccionada.CentroCosto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.CentroCosto) && string.IsNullOrWhiteSpace(resultadoImputacion.CentroCosto) ? this.LineaSeleccionada.CentroCosto : resultadoImputacion.CentroCosto;
            if (this.LineaSeleccionada.CentroCosto == "OB" && resultadoImputacion.IsImpCostoAlmacen) {
                this.LineaSeleccionada.Almacen = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Obra) && string.IsNullOrWhiteSpace(resultadoImputacion.Obra) ? this.LineaSeleccionada.Obra : resultadoImputacion.Obra;
                this.LineaSeleccionada.Obra = string.Empty;
                this.LineaSeleccionada.Presupuesto = string.Empty;
                this.LineaSeleccionada.Capitulo = string.Empty;
                this.LineaSeleccionada.Descompuesto = string.Empty;
                this.LineaSeleccionada.Contrato = 0;
                this.LineaSeleccionada.Unitario = string.Empty;
                this.LineaSeleccionada.GPTrabajador = 0;
            } else {
                this.LineaSeleccionada.Obra = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Obra) && string.IsNullOrWhiteSpace(resultadoImputacion.Obra) ? this.LineaSeleccionada.Obra : resultadoImputacion.Obra;
                // A blank value is kept and a filled one is cleared, so Presupuesto ends blank
                // either way.
                this.LineaSeleccionada.Presupuesto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Presupuesto) ? this.LineaSeleccionada.Presupuesto : string.Empty;
                this.LineaSeleccionada.Capitulo = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Capitulo) && string.IsNullOrWhiteSpace(resultadoImputacion.Capitulo) ? this.LineaSeleccionada.Capitulo : resultadoImputacion.Capitulo;
                this.LineaSeleccionada.Descompuesto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Descompuesto) && string.IsNullOrWhiteSpace(resultadoImputacion.Descompuesto) ? this.LineaSeleccionada.Descompuesto : resultadoImputacion.Descompuesto;
                this.LineaSeleccionada.Contrato = resultadoImputacion.Contrato;
                this.LineaSeleccionada.Unitario = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Unitario) && string.IsNullOrWhiteSpace(resultadoImputacion.Unitario) ? this.LineaSeleccionada.Unitario : resultadoImputacion.Unitario;
                this.LineaSeleccionada.GPTrabajador = resultadoImputacion.Trabajador;
                this.LineaSeleccionada.Almacen = string.Empty;
                // Computed before the advance fields are overwritten, because it compares the
                // line's old values with the incoming ones.
                bool hasAnticipoChanged = getIsAnticipoChanged(this.LineaSeleccionada, resultadoImputacion, this.PrevCentroCosto);
                this.LineaSeleccionada.AnticipoTipo = resultadoImputacion.AnticipoTipo;
                this.LineaSeleccionada.AnticipoCodigo = resultadoImputacion.AnticipoCodigo;
                this.LineaSeleccionada.AnticipoObra = resultadoImputacion.AnticipoObra;
                this.LineaSeleccionada.AnticipoPCompraEmp = resultadoImputacion.AnticipoPedidoEmpresa;
                this.LineaSeleccionada.AnticipoPCompraTipo = resultadoImputacion.AnticipoPedidoTipo;
                this.LineaSeleccionada.AnticipoPCompraId = resultadoImputacion.AnticipoPedidoId;
                this.LineaSeleccionada.AnticipoFusionarVtos = resultadoImputacion.AnticipoFusionarVencimiento;
                this.LineaSeleccionada.AnticipoTipoDocumentoId = resultadoImputacion.AnticipoTipoDocumentoCartera;
                this.LineaSeleccionada.AnticipoDiasVencimiento = resultadoImputacion.AnticipoDiasVencimiento;
                this.LineaSeleccionada.AnticipoDarPorPagado = resultadoImputacion.AnticipoDarPorPagadoVencimiento;
                if (hasAnticipoChanged && OnAsignacionAnticipo != null) {
                    OnAsignacionAnticipo(null, null);
                }
            }
            this.LineaSeleccionada.DescCCosto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.DescCCosto) && string.IsNullOrWhiteSpace(resultadoImputacion.DescImputacion) ? this.LineaSeleccionada.DescCCosto : resultadoImputacion.DescImputacion;
            this.setImgCentroDeCosto(this.LineaSeleccionada);

            //Se actualiza la Moneda de Empresa
            if (this.Empresa != null) {
                this.LineaSeleccionada.MonedaLegal = this.Empresa.MonedaLegal;
            }
            // Undoes validarCentrosDeCostos, which set mismatched project lines to Unchanged after
            // saving their earlier state here.
            if (this.LineaSeleccionada.PersistenceStateInicial != null) {
                this.LineaSeleccionada.PersistenceState = (PersistenceStateEnum)LineaSeleccionada.PersistenceStateInicial;
            }
        }
        
    }

    /// <summary>
    /// For an "AN" result it reports a change if any of the ten advance fields differs from the
    /// line. Leaving "AN" for another code counts as a change; example: previous "AN" and new "GP"
    /// give true. Every other case gives false.
    /// </summary>
    private bool getIsAnticipoChanged(FacturaDeCompraLinea facturaDeCompraLinea, ResultadoImputacion resultadoImputacion, string prevCentroCosto) {
        bool changed = false;
        if (resultadoImputacion.CentroCosto == "AN") {
            changed = facturaDeCompraLinea.AnticipoTipo != resultadoImputacion.AnticipoTipo ||
                facturaDeCompraLinea.AnticipoCodigo != resultadoImputacion.AnticipoCodigo ||
                facturaDeCompraLinea.AnticipoObra != resultadoImputacion.AnticipoObra ||
                facturaDeCompraLinea.AnticipoPCompraEmp != resultadoImputacion.AnticipoPedidoEmpresa ||
                facturaDeCompraLinea.AnticipoPCompraTipo != resultadoImputacion.AnticipoPedidoTipo ||
                facturaDeCompraLinea.AnticipoPCompraId != resultadoImputacion.AnticipoPedidoId ||
                facturaDeCompraLinea.AnticipoFusionarVtos != resultadoImputacion.AnticipoFusionarVencimiento ||
                facturaDeCompraLinea.AnticipoTipoDocumentoId != resultadoImputacion.AnticipoTipoDocumentoCartera ||
                facturaDeCompraLinea.AnticipoDiasVencimiento != resultadoImputacion.AnticipoDiasVencimiento ||
                facturaDeCompraLinea.AnticipoDarPorPagado != resultadoImputacion.AnticipoDarPorPagadoVencimiento;
        } else if (prevCentroCosto == "AN" && resultadoImputacion.CentroCosto != "AN") {
            changed = true;
        }
        return changed;
    }

    /// <summary>
    /// Clears external errors on every line, so errors from earlier runs do not linger. Project
    /// lines whose legal currency differs from the company's get an error, keep their current state
    /// in PersistenceStateInicial and are set to Unchanged. empresaBCtl must not be null.
    /// </summary>
    public void validarCentrosDeCostos(Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresaBCtl) {
        foreach (FacturaDeCompraLinea facturaDeCompraLinea in containerFacturaDeCompraLinea) {
            facturaDeCompraLinea.CleanExternalErrors();
            if (facturaDeCompraLinea.CentroCosto == "OB" && facturaDeCompraLinea.MonedaLegal != empresaBCtl.MonedaLegal) {
                facturaDeCompraLinea.AddExternalError(string.Empty, Translator.Translate("La moneda de la empresa y del proyecto son distintas"));
                facturaDeCompraLinea.PersistenceStateInicial = facturaDeCompraLinea.PersistenceState;
                facturaDeCompraLinea.PersistenceState = PersistenceStateEnum.Unchanged;
            }
        }
    }

    

    /// <summary>
    /// Resets the image, then chooses it by code. A project line with a warehouse gets the
    /// warehouse image, and one without gets the project image. "AN" uses the payments image for a
    /// base of zero or more and the collections image for a negative base. Any other code, blank
    /// included, gets the warehouse image.
    /// </summary>
    public void setImgCentroDeCosto(FacturaDeCompraLinea facturaDeCompraLinea) {
        if (facturaDeCompraLinea != null) {
            facturaDeCompraLinea.ImgCCosto = string.Empty;
            switch (facturaDeCompraLinea.CentroCosto) {
                case "OB":
                    //Almacén de Tipo Proyecto
                    if (!string.IsNullOrWhiteSpace(facturaDeCompraLinea.Almacen)) {
                        facturaDeCompraLinea.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                        break;
                    }
                    //Proyecto
                    facturaDeCompraLinea.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
                    break;
                case "GP":
                    facturaDeCompraLinea.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/EmployeeAsignment.png";
                    break;
                case "AN":
                    facturaDeCompraLinea.ImgCCosto = (facturaDeCompraLinea.BaseImpOrigen >= 0) ?
                        "/SolnoRen;component/Imagenes/Reports/Payments.png" :
                        "/SolnoRen;component/Imagenes/Reports/Collections.png";
                    break;
                default:
                    facturaDeCompraLinea.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/WarehouseAllocation.png";
                    break;
            }

        }

    }

    /// <summary>
    /// True when a non-deleted "AN" line exists other than the selected one, compared by CodLinea;
    /// a line must be selected.
    /// </summary>
    public bool existsLineaConAnticipo() {
        bool exists = false;
        foreach (FacturaDeCompraLinea facturaDeCompraLinea in containerFacturaDeCompraLinea) {
            if (facturaDeCompraLinea.CentroCosto == "AN" && facturaDeCompraLinea.CodLinea != this.LineaSeleccionada.CodLinea && facturaDeCompraLinea.PersistenceState != PersistenceStateEnum.Deleted) {
                exists = true;
                break;
            }
        }
        return exists;
    }

    /// <summary>
    /// Calls the server only while the cache is null or empty, so the types load once.
    /// </summary>
    public void actualizaTiposIVA() {
        if ((this.TiposIva == null) || (this.TiposIva.Count == 0)) {
            Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadTiposIva", new EventHandler<Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readTiposIvaCallback), false, string.Empty, 0);
        }
    }

    /// <summary>
    /// Stores the returned container, or null when the result has a different type; failures go to
    /// InformException.
    /// </summary>
    private void readTiposIvaCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
        this.UiThread.BeginInvoke(() => {
            try {
                if (!(clientEventArgs.ReturnValue is System.Exception)) {
                    this.TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;
                } else {
                    throw clientEventArgs.ReturnValue as System.Exception;
                }
            } catch (Exception exception) {
                this.InformException = exception;
            }
        }); //UiThread
    }

    /// <summary>
    /// TiposIva must already be loaded. An unknown code returns 0.
    /// </summary>
    public decimal devolverTipoIVA(string codigoIVA) {
        TipoIva tipoIva = this.TiposIva.FirstOrDefault(t => t.Codigo == codigoIVA);
        if (tipoIva != null) {
            return tipoIva.Porcentaje;
        }
        return 0;
    }

    /// <summary>
    /// Returns the same company object as the Empresa property.
    /// </summary>
    public Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl devolverEmpresa() {
        return empresa;
    }
}
}
