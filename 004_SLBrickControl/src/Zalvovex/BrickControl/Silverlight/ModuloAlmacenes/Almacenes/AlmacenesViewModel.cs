/*
 * Backs a paged warehouse grid. Filter values sit in bindable properties. loadAlmacenes marks the
 * model busy and asks the service for a count. The count callback turns the returned position list
 * into a row range for the current page and requests that range. The read callback binds the
 * returned rows to GrdMgrAlmacenes. Both callbacks run their work on UiThread, and GrdMgrAlmacenes
 * must be assigned and set up through initAlmacenesGrid before any load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
  public class AlmacenesViewModel : ViewModelBase
  {
    /// <summary>
    /// Rows currently bound to the grid; the read callback replaces it, and a zero count replaces
    /// it with an empty container.
    /// </summary>
    private BusinessContainer<AlmacenInfo> almacenInfoContainer;
    /// <summary>
    /// Row positions from the count call, indexed by pageIndex * pageSize. It is rebuilt only when
    /// the count result carries a string in Other; otherwise the previous list is reused.
    /// </summary>
    private List<int> posiciones;

    //Columnas del grid Almacenes
    public const string ALM_ALMACEN = "Almacen";
    /// <summary>
    /// Grid column keys; ALM_EMPRESA and ALM_PROYECTO double as translation keys for their headers.
    /// </summary>
    private const string ALM_TIPOIMAGEN = "TipoImagen";
    private const string ALM_EMPRESA = "Empresa";
    private const string ALM_DELEGACION = "Delegacion";
    private const string ALM_PROYECTO = "Proyecto";

    #region Atributos

    private string filtroAlmacenes;
    /// <summary>
    /// The key "almacenes_con_movimiento" is compared in both loadAlmacenes and the count callback
    /// to build the movement flag sent to the service.
    /// </summary>
    private ObservableCollection<KeyValuePair<string, string>> almacenesAVer;
    private KeyValuePair<string, string> almacenesAVerSel;
    private string almacenEmpresa;
    private ObservableCollection<KeyValuePair<string, string>> tiposAlmacen;
    /// <summary>
    /// Its Key goes to the service as the type filter: "almacen_todos" or one of the EMP/DEL/PRO
    /// codes that setTipoImagen also recognises.
    /// </summary>
    private KeyValuePair<string, string> tiposAlmacenSel;
    private string filtroStock;
    private string trabajarConHeader;
    private string filtroMovimientos;
    private string filtroInventarios;
    private string filtroInventarioArticulos;
    private bool verDetallesAjuste;
    private string headerDetallesAjuste;

    #endregion

    #region Propiedades

    /// <summary>
    /// These auto-properties raise no change notification, so bindings will not see later
    /// assignments.
    /// </summary>
    public AlmacenInfo AlmacenSeleccionado { get; set; }
    public ArticuloStockInfo ArticuloSeleccionado { get; set; }
    public string MovimientosRangoFechas { get; set; }
    public DateTime MovimientosDesde { get; set; }
    public DateTime MovimientosHasta { get; set; }
    public Inventario InventarioSeleccionado { get; set; }

    /// <summary>
    /// Every property in this region stores the value and raises OnPropertyChanged with its own
    /// name. There is no equality check, so assigning the same value still notifies.
    /// </summary>
    public string FiltroAlmacenes
    {
      get { return this.filtroAlmacenes; }
      set
      {
        this.filtroAlmacenes = value;
        this.OnPropertyChanged("FiltroAlmacenes");
      }
    }
    public ObservableCollection<KeyValuePair<string, string>> AlmacenesAVer
    {
      get { return this.almacenesAVer; }
      set
      {
        this.almacenesAVer = value;
        this.OnPropertyChanged("AlmacenesAVer");
      }
    }
    public KeyValuePair<string, string> AlmacenesAVerSel
    {
      get { return this.almacenesAVerSel; }
      set
      {
        this.almacenesAVerSel = value;
        this.OnPropertyChanged("AlmacenesAVerSel");
      }
    }
    public string AlmacenEmpresa
    {
      get { return this.almacenEmpresa; }
      set
      {
        this.almacenEmpresa = value;
        this.OnPropertyChanged("AlmacenEmpresa");
      }
    }
    public ObservableCollection<KeyValuePair<string, string>> TiposAlmacen
    {
      get { return this.tiposAlmacen; }
      set
      {
        this.tiposAlmacen = value;
        this.OnPropertyChanged("TiposAlmacen");
      }
    }
    public KeyValuePair<string, string> TiposAlmacenSel
    {
      get { return this.tiposAlmacenSel; }
      set
      {
        this.tiposAlmacenSel = value;
        this.OnPropertyChanged("TiposAlmacenSel");
      }
    }
    public string FiltroStock
    {
      get { return this.filtroStock; }
      set
      {
        this.filtroStock = value;
        this.OnPropertyChanged("FiltroStock");
      }
    }
    public string TrabajarConHeader
    {
      get { return this.trabajarConHeader; }
      set
      {
        this.trabajarConHeader = value;
        this.OnPropertyChanged("TrabajarConHeader");
      }
    }
    public string FiltroMovimientos
    {
      get { return this.filtroMovimientos; }
      set
      {
        this.filtroMovimientos = value;
        this.OnPropertyChanged("FiltroMovimientos");
      }
    }
    public string FiltroInventarios
    {
      get { return this.filtroInventarios; }
      set
      {
        this.filtroInventarios = value;
        this.OnPropertyChanged("FiltroInventarios");
      }
    }
    public string FiltroInventarioArticulos
    {
      get { return this.filtroInventarioArticulos; }
      set
      {
        this.filtroInventarioArticulos = value;
        this.OnPropertyChanged("FiltroInventarioArticulos");
      }
    }
    public bool VerDetallesAjuste
    {
      get { return this.verDetallesAjuste; }
      set
      {
        this.verDetallesAjuste = value;
        this.OnPropertyChanged("VerDetallesAjuste");
      }
    }
    public string HeaderDetallesAjuste
    {
      get { return this.headerDetallesAjuste; }
      set
      {
        this.headerDetallesAjuste = value;
        this.OnPropertyChanged("HeaderDetallesAjuste");
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Fills both option lists and selects their first entries, so the defaults are "with movement"
    /// and "all types". It writes the fields directly, so no notifications fire; trabajarConHeader
    /// and filtroInventarioArticulos stay null.
    /// </summary>
    public AlmacenesViewModel()
    {
      this.almacenesAVer = new ObservableCollection<KeyValuePair<string, string>>();
      this.almacenesAVer.Add(new KeyValuePair<string, string>("almacenes_con_movimiento", Translator.Translate("Almacenes con movimiento")));
      this.almacenesAVer.Add(new KeyValuePair<string, string>("almacenes_con_o_sin_movimiento", Translator.Translate("Todos los almacenes")));
      this.almacenesAVerSel = this.almacenesAVer[0];

      this.tiposAlmacen = new ObservableCollection<KeyValuePair<string, string>>();
      this.tiposAlmacen.Add(new KeyValuePair<string, string>("almacen_todos", Translator.Translate("Todos")));
      this.tiposAlmacen.Add(new KeyValuePair<string, string>("EMP", Translator.Translate(ALM_EMPRESA)));
      this.tiposAlmacen.Add(new KeyValuePair<string, string>("DEL", Translator.Translate("Delegación")));
      this.tiposAlmacen.Add(new KeyValuePair<string, string>("PRO", Translator.Translate(ALM_PROYECTO)));
      this.tiposAlmacenSel = this.tiposAlmacen[0];

      this.filtroAlmacenes = string.Empty;
      this.almacenEmpresa = string.Empty;
      this.filtroStock = string.Empty;
      this.filtroMovimientos = string.Empty;
      this.filtroInventarios = string.Empty;
      this.verDetallesAjuste = false;
      this.headerDetallesAjuste = string.Empty;
    }

    #endregion

    #region Grid

    /// <summary>
    /// Assigned from outside; every grid method here dereferences it.
    /// </summary>
    public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgrAlmacenes { get; set; }

    /// <summary>
    /// Sets the grid options and adds the five columns, then calls Start only after all columns
    /// exist.
    /// </summary>
    public void initAlmacenesGrid()
    {
      this.GrdMgrAlmacenes.UseAddRowFeature = false;
      this.GrdMgrAlmacenes.Autosave = false;
      this.GrdMgrAlmacenes.AllowRecordFilter = false;
      this.GrdMgrAlmacenes.AllowSumary = false;
      this.GrdMgrAlmacenes.AllowSorting = true;
      this.GrdMgrAlmacenes.AllowGroupBy = true;
      this.GrdMgrAlmacenes.AllowDelete = false;
      // The page size comes from the current user, and the count callback also uses it to compute
      // the row range it fetches.
      this.GrdMgrAlmacenes.PageSize = BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosGrid;

      this.GrdMgrAlmacenes.addHyperLinkColumn(ALM_ALMACEN, string.Empty, string.Empty, Translator.Translate("Almacén"), "Entidad", false, true, 15, 150, true);
      this.GrdMgrAlmacenes.addImageColumn(ALM_TIPOIMAGEN, string.Empty, string.Empty, Translator.Translate("Tipo"), 60);
      this.GrdMgrAlmacenes.addColumn(ALM_EMPRESA, string.Empty, string.Empty, Translator.Translate(ALM_EMPRESA), false, true, 150, 150);
      this.GrdMgrAlmacenes.addColumn(ALM_DELEGACION, string.Empty, string.Empty, Translator.Translate("Delegación"), false, true, 150, 150);
      this.GrdMgrAlmacenes.addColumn(ALM_PROYECTO, string.Empty, string.Empty, Translator.Translate(ALM_PROYECTO), false, true, 150, 150);

      this.GrdMgrAlmacenes.Start();
    }

    /// <summary>
    /// Runs only when not already busy, so a call made during a load is ignored. IsBusy stays true
    /// until one of the callbacks clears it.
    /// </summary>
    public void loadAlmacenes(bool resetPagination)
    {
      try
      {
        if (!base.IsBusy)
        {
          base.IsBusy = true;

          if (resetPagination == true)
          {
            // Resetting pagination first means the page index used in the count callback refers to
            // the restarted paging.
            this.GrdMgrAlmacenes.BeginPagination();
          }

          bool conMovimetos = this.AlmacenesAVerSel.Key == "almacenes_con_movimiento";
          // Asynchronous call: the same filter arguments are sent again in the read call, so both
          // calls describe the same set of rows.
          BrickControlService.Begin("CountAlmacenInfoByFilters", countAlmacenInfoByFiltersCallback, null
                                    , this.FiltroAlmacenes, conMovimetos, this.AlmacenEmpresa, this.TiposAlmacenSel.Key, BrickControl.Auxiliares.UserInfo.CurrentUser.Codigo);
        }
      }
      catch (Exception ex)
      {
        // A failure before the call is sent must clear IsBusy here, since no callback will run.
        base.IsBusy = false;
        base.InformException = ex;
      }
    }

    /// <summary>
    /// First step of the two-call load: it sets the total for the pager and turns the position list
    /// into the bounds of the page to fetch.
    /// </summary>
    private void countAlmacenInfoByFiltersCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
    {
      // The work is marshalled to the UI thread because it touches the grid and bound state.
      base.UiThread.BeginInvoke(() =>
      {
        try
        {
          if (!(clientEventArgs.ReturnValue is Exception))
          {
            BusinessReadResult<AlmacenInfo> resultado = clientEventArgs.LoadResult<BusinessReadResult<AlmacenInfo>>();
            if (resultado.IsSuccess)
            {
              if (resultado.Count > 0)
              {
                this.GrdMgrAlmacenes.TotalCount = resultado.Count;

                //obtiene las posiciones
                if (resultado.Other != null && resultado.Other is String)
                {
                  // The positions arrive as one '|'-separated string; int.Parse throws on any
                  // non-numeric piece, and the catch below reports it.
                  string[] posicionesStr = (resultado.Other as String).Split('|');
                  this.posiciones = new List<int>();
                  foreach (string posicionStr in posicionesStr)
                  {
                    posiciones.Add(int.Parse(posicionStr));
                  }
                }


                bool conMovimientos = this.AlmacenesAVerSel.Key == "almacenes_con_movimiento";
                // Example: PageIndex 2 and PageSize 20 give start index 40, so fila =
                // posiciones[40]. The end index is 59, and if posiciones has 50 entries, fila2 =
                // posiciones[49]. An out-of-range start index throws, and the catch reports it.
                int fila = this.posiciones[this.GrdMgrAlmacenes.PageIndex * this.GrdMgrAlmacenes.PageSize];
                int fila2 = this.GrdMgrAlmacenes.PageIndex * this.GrdMgrAlmacenes.PageSize + this.GrdMgrAlmacenes.PageSize - 1 < this.posiciones.Count ? this.posiciones[this.GrdMgrAlmacenes.PageIndex * this.GrdMgrAlmacenes.PageSize + this.GrdMgrAlmacenes.PageSize - 1] : this.posiciones[this.posiciones.Count - 1];
                // IsBusy is left true here; the read callback clears it.
                BrickControlService.Begin("ReadAlmacenInfoByFilters", readAlmacenInfoByFiltersCallback, null
                  , this.FiltroAlmacenes, conMovimientos, this.AlmacenEmpresa, this.TiposAlmacenSel.Key, BrickControl.Auxiliares.UserInfo.CurrentUser.Codigo
                  , fila, fila2);
              }
              else
              {
                // With no rows, the grid is bound to an empty container so that earlier rows
                // disappear.
                base.IsBusy = false;

                this.almacenInfoContainer = new BusinessContainer<AlmacenInfo>();
                this.GrdMgrAlmacenes.SetSource(typeof(AlmacenInfo), this.almacenInfoContainer);
                this.GrdMgrAlmacenes.Refresh();
              }
            }
            else
            {
              base.IsBusy = false;
              base.MsgException = resultado.getMessageErrors();
            }
          }
          else
          {
            // Rethrowing routes transport exceptions into the same catch as parse errors.
            throw clientEventArgs.ReturnValue as Exception;
          }
        }
        catch (Exception ex)
        {
          base.IsBusy = false;
          base.InformException = ex;
        }
      });
    }

    private void readAlmacenInfoByFiltersCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
    {
      base.UiThread.BeginInvoke(() =>
      {
        // IsBusy is cleared first, whatever the outcome, ending the busy period that loadAlmacenes
        // started.
        base.IsBusy = false;
        try
        {
          if (!(clientEventArgs.ReturnValue is Exception))
          {
            BusinessReadResult<AlmacenInfo> resultado = clientEventArgs.LoadResult<BusinessReadResult<AlmacenInfo>>();
            if (resultado.IsSuccess)
            {
              this.almacenInfoContainer = resultado.Objects;

              this.GrdMgrAlmacenes.SetSource(typeof(AlmacenInfo), this.almacenInfoContainer);
              this.GrdMgrAlmacenes.Refresh();
            }
            else
            {
              base.MsgException = resultado.getMessageErrors();
            }
          }
          else
          {
            throw clientEventArgs.ReturnValue as Exception;
          }
        }
        catch (Exception ex)
        {
          base.InformException = ex;
        }
      });
    }

    /// <summary>
    /// Sets the image path for EMP, DEL or PRO. Any other code leaves TipoImagen unchanged, and a
    /// null argument is ignored.
    /// </summary>
    public void setTipoImagen(AlmacenInfo almacenInfo)
    {
      if (almacenInfo != null)
      {
        switch (almacenInfo.Tipo)
        {
          case "EMP":
            almacenInfo.TipoImagen = "/SolnoRen;component/Imagenes/Entidades/Companies.png";
            break;
          case "DEL":
            almacenInfo.TipoImagen = "/SolnoRen;component/Imagenes/Almacenes/Branches.png";
            break;
          case "PRO":
            almacenInfo.TipoImagen = "/SolnoRen;component/Imagenes/Projects/Projects.png";
            break;
        }
      }
    }

    #endregion
  }
}
