/*
 * Shows an article's prices in three tabs (suppliers, companies, currencies), each grid driven by
 * a GridManager held on the ArticulosPreciosViewModel taken from resources. The constructor
 * creates the managers, attaches row and click handlers, and initialises the grids. The first
 * Loaded applies styles, forwards the view model's end-animation event and tags the tabs; every
 * Loaded then reselects the first tab and loads supplier prices. Clicking a Numero link opens the
 * related purchase invoice or material reception, provided the user's screen tree grants access.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Utils.WCF;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
  public partial class UcArticulosPrecios : UserControl, MenuPrincipal.Manager.IUserControlManager
  {
    /// <summary>
    /// Both events are invoked without a null check, so the host must subscribe before the control
    /// loads or a tab changes.
    /// </summary>
    public EventHandler LoadAnimacion;
    public EventHandler EndAnimacion;
    public string ScreenId { get; set; }

    /// <summary>
    /// The same instance the XAML resources hold, so bindings and code share its state.
    /// </summary>
    ArticulosPreciosViewModel vm;
    /// <summary>
    /// Guards the one-time setup, because Loaded can fire again when the control re-enters the
    /// visual tree.
    /// </summary>
    bool loaded;

    public UcArticulosPrecios()
    {
      this.InitializeComponent();

      this.loaded = false;

      this.vm = (ArticulosPreciosViewModel)this.Resources["ViewModel"];
      this.vm.init(this.Dispatcher, this.ScreenId);

      // The managers must exist before the handlers below and the init calls can reach their Grid.
      this.vm.GrdMgrProveedores = new GridManager(xamGridProveedores);
      this.vm.GrdMgrEmpresas = new GridManager(xamGridEmpresas);
      this.vm.GrdMgrMonedas = new GridManager(xamGridMonedas);

      this.vm.GrdMgrProveedores.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GridProveedores_InitializeRow);
      this.vm.GrdMgrEmpresas.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GridEmpresas_InitializeRow);
      this.vm.GrdMgrMonedas.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GridMonedas_InitializeRow);

      this.vm.GrdMgrProveedores.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GridProveedores_CellClicked);
      this.vm.GrdMgrEmpresas.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GridEmpresas_CellClicked);
      this.vm.GrdMgrMonedas.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GridMonedas_CellClicked);

      this.vm.initGridProveedores();
      this.vm.initGridEmpresas();
      this.vm.initGridMonedas();

      this.Loaded += new RoutedEventHandler(UcArticulosPrecios_Loaded);
    }

    private void UcArticulosPrecios_Loaded(object sender, RoutedEventArgs e)
    {
      if (!loaded)
      {
        this.loaded = true;

        this.regionalizar();

        vm.EndAnimacion += new EventHandler(ViewModel_EndAnimacion);

        ((this.TabControl.Items[0] as TabItem)).Tag = ArticulosPreciosViewModel.TabEnum.Proveedores;
        ((this.TabControl.Items[1] as TabItem)).Tag = ArticulosPreciosViewModel.TabEnum.Empresas;
        ((this.TabControl.Items[2] as TabItem)).Tag = ArticulosPreciosViewModel.TabEnum.Monedas;
      }

      // Outside the guard, so each Loaded reloads supplier prices.
      this.setTabInicial();
    }

    /// <summary>
    /// Tags are null until the first Loaded assigns them, so selection changes during
    /// initialisation are ignored.
    /// </summary>
    private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      TabItem tabItem = e.AddedItems[0] as TabItem;
      if (tabItem.Tag == null) return;

      this.LoadAnimacion(sender, e);

      switch ((ArticulosPreciosViewModel.TabEnum)tabItem.Tag)
      {
        case ArticulosPreciosViewModel.TabEnum.Proveedores: vm.loadPrecios(ArticulosPreciosViewModel.TabEnum.Proveedores); break;
        case ArticulosPreciosViewModel.TabEnum.Empresas: vm.loadPrecios(ArticulosPreciosViewModel.TabEnum.Empresas); break;
        case ArticulosPreciosViewModel.TabEnum.Monedas: vm.loadPrecios(ArticulosPreciosViewModel.TabEnum.Monedas); break;
      }
    }

    private void setTabInicial()
    {
      // The loadPrecios call is made directly as well as through selection, so supplier prices
      // load even when the first tab is already selected.
      TabItem tabItem = this.TabControl.Items[0] as TabItem;
      if (tabItem != null)
      {
        tabItem.IsSelected = true;

        this.LoadAnimacion(null, null);
        vm.loadPrecios(ArticulosPreciosViewModel.TabEnum.Proveedores);
      }
    }

    private void ViewModel_EndAnimacion(object sender, EventArgs e)
    {
      this.EndAnimacion(sender, e);
    }

    //////////////
    ////G R I D //
    //////////////

    private void GridProveedores_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      try
      {
        // Summary rows and rows without data are skipped; the view model sets the document-type
        // image on the price row.
        if ((e.Row as Row).Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
        {
          vm.setImgTipoFactura((e.Row as Row).Data as AlmArticuloPrecio);
        }
      }
      catch (Exception ex)
      {
        this.vm.InformException = ex;
      }
    }

    private void GridProveedores_CellClicked(object sender, CellClickedEventArgs e)
    {
      try
      {
        // The IsMouseOver check opens the document only when the link itself was clicked, not just
        // the cell.
        if (e.Cell.Column.Key == "Numero")//e.Cell.Control.Content es un HyperlinkButton
        {
          HyperlinkButton hbtn = (e.Cell.Control.Content as HyperlinkButton);
          if (hbtn.IsMouseOver)
          {
            editarDocumentoRelacionado(this.vm.GrdMgrProveedores.GetSelectedObject() as AlmArticuloPrecio);
          }
        }
      }
      catch (Exception ex)
      {
        this.vm.InformException = ex;
      }
    }

    /// <summary>
    /// Same row handling as the supplier grid, for the companies grid.
    /// </summary>
    private void GridEmpresas_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      try
      {
        if ((e.Row as Row).Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
        {
          vm.setImgTipoFactura((e.Row as Row).Data as AlmArticuloPrecio);
        }
      }
      catch (Exception ex)
      {
        this.vm.InformException = ex;
      }
    }

    private void GridEmpresas_CellClicked(object sender, CellClickedEventArgs e)
    {
      try
      {
        if (e.Cell.Column.Key == "Numero")//e.Cell.Control.Content es un HyperlinkButton
        {
          HyperlinkButton hbtn = (e.Cell.Control.Content as HyperlinkButton);
          if (hbtn.IsMouseOver)
          {
            editarDocumentoRelacionado(this.vm.GrdMgrEmpresas.GetSelectedObject() as AlmArticuloPrecio);
          }
        }
      }
      catch (Exception ex)
      {
        this.vm.InformException = ex;
      }
    }

    /// <summary>
    /// Same row handling as the supplier grid, for the currencies grid.
    /// </summary>
    private void GridMonedas_InitializeRow(object sender, InitializeRowEventArgs e)
    {
      try
      {
        if ((e.Row as Row).Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
        {
          vm.setImgTipoFactura((e.Row as Row).Data as AlmArticuloPrecio);
        }
      }
      catch (Exception ex)
      {
        this.vm.InformException = ex;
      }
    }

    private void GridMonedas_CellClicked(object sender, CellClickedEventArgs e)
    {
      try
      {
        if (e.Cell.Column.Key == "Numero")//e.Cell.Control.Content es un HyperlinkButton
        {
          HyperlinkButton hbtn = (e.Cell.Control.Content as HyperlinkButton);
          if (hbtn.IsMouseOver)
          {
            editarDocumentoRelacionado(this.vm.GrdMgrMonedas.GetSelectedObject() as AlmArticuloPrecio);
          }
        }
      }
      catch (Exception ex)
      {
        this.vm.InformException = ex;
      }
    }

    /// <summary>
    /// Tipo "F" opens the purchase-invoice screen (B060101) and "A" the material-reception screen
    /// (B060103); other types, or a screen without access, do nothing. Each screen is added to the
    /// container before its edit call, using the numbered screen id from hasAccessToScreen.
    /// </summary>
    private void editarDocumentoRelacionado(AlmArticuloPrecio almArticuloPrecio)
    {
      KeyValuePair<string, bool> keyValorScreenId;
      if (almArticuloPrecio.Tipo == "F")
      {
        keyValorScreenId = hasAccessToScreen("B060101");
        if (keyValorScreenId.Value == true) //FacturaCompra
        {
          UcFacturasCompraEdit ucFacturasCompraEdit = new UcFacturasCompraEdit("AO");
          ucFacturasCompraEdit.edicionExterna(keyValorScreenId.Key);

          ContenedorPantallasManager.addPantalla(ucFacturasCompraEdit, keyValorScreenId.Key, Translator.Translate("Factura de Compra"));
          ucFacturasCompraEdit.editFacturaCompra(almArticuloPrecio.CodEmpresa, almArticuloPrecio.Tipo, almArticuloPrecio.IdProveedor, almArticuloPrecio.Numero, almArticuloPrecio.Fecha);
        }
      }
      else if (almArticuloPrecio.Tipo == "A")
      {
        keyValorScreenId = hasAccessToScreen("B060103");
        if (keyValorScreenId.Value == true) //RecepcionMateriales
        {
          UcRecepcionEdit ucRecepcionEdit = new UcRecepcionEdit();
          ucRecepcionEdit.edicionExterna(keyValorScreenId.Key);

          ContenedorPantallasManager.addPantalla(ucRecepcionEdit, keyValorScreenId.Key, Translator.Translate("Recepción de Materiales"));
          ucRecepcionEdit.editRecepcionDeMateriales(almArticuloPrecio.CodEmpresa, almArticuloPrecio.Tipo, almArticuloPrecio.IdProveedor, almArticuloPrecio.Numero, almArticuloPrecio.Fecha, false, false);
        }
      }
    }

    /// <summary>
    /// The first three characters of screenId choose the parent node, and its children are searched
    /// depth-first for an active node tagged screenId. If found, the key gets Count + 1 appended:
    /// "B060101" with Count 2 gives "B0601013". Otherwise it is (screenId, false), or the default
    /// (null, false) when the parent is absent.
    /// </summary>
    private KeyValuePair<string, bool> hasAccessToScreen(string screenId)
    {
      KeyValuePair<string, bool> keyValorScreenId = new KeyValuePair<string, bool>();

      NodoInfoBCtl nodoPadre;
      if (BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodoPadre))
      {
        NodoInfoBCtl nodoInfoBCtl = null;
        for (int i = 0; i < nodoPadre.Hijos.Count && nodoInfoBCtl == null; i++)
        {
          nodoInfoBCtl = this.getNodoScreenId(screenId, nodoPadre.Hijos[i]);
        }
        keyValorScreenId = (nodoInfoBCtl != null) ? new KeyValuePair<string, bool>(screenId + (nodoInfoBCtl.Count + 1).ToString(), true) : new KeyValuePair<string, bool>(screenId, false);
      }
      return keyValorScreenId;
    }

    /// <summary>
    /// Returns the node when it matches and is active; otherwise it searches the children in order
    /// and stops at the first hit. The children of an inactive matching node are still searched.
    /// </summary>
    private NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
    {
      NodoInfoBCtl nodoTarea = null;
      if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
      {
        nodoTarea = nodoInfoBCtl;
      }
      else
      {
        for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodoTarea == null; i++)
        {
          nodoTarea = this.getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i]);
        }
      }
      return nodoTarea;
    }


    public void loadEmptyGrid()
    {
      this.vm.loadEmptyGrid();
    }

    public void objectToScreen(AlmArticulo articulo)
    {
      this.vm.objectToScreen(articulo);
    }

    /// <summary>
    /// Returns true and does nothing else; the handlers attached in the constructor stay attached.
    /// </summary>
    public bool Dispose()
    {
      return true;
    }

    public string getName()
    {
      return this.Name;
    }

    /// <summary>
    /// Applies the shared styling by walking the control's content tree.
    /// </summary>
    public void regionalizar()
    {
      Estilizar.recorrerControles(this.Content);
    }
  }
}
