/*
 * Loads the unit items linked to the active global analysis node, shows them in a grid and
 * requests linking a unit code to that node. The caller sets GrdMgr, Nivel and
 * NodoAnalisisGlobaActivo and then calls load. load picks the filter values from the node and
 * starts ReadEnlaceUnitarios. Its callback rebuilds the grid, binds the result and then asks for
 * GetNodoAnalisisGlobalComplete. That last callback clears IsBusy and raises OnNotifyComplete.
 * updateEnlaceUnitario runs its own chain and ends in either a message box or EndVincularUnitario.
 */
using System;
using System.Collections;
using System.ServiceModel;
using System.Windows;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
  public class ActualizacionEnlaceUnitarioViewModel : ViewModelBase
  {
    /// <summary>
    /// Holds the unit list from the latest read; ReadEnlaceUnitariosCallback replaces it and passes
    /// it to the grid.
    /// </summary>
    BusinessContainer<Unitario> bcUnitarios = new BusinessContainer<Unitario>();

    string obra = string.Empty;
    /// <summary>
    /// Obra through Importe are view strings whose setters raise OnPropertyChanged with a literal
    /// name, so a renamed property must keep its string in step.
    /// </summary>
    public string Obra
    {
      get { return obra; }
      set { obra = value; OnPropertyChanged("Obra"); }
    }

    string fecha = string.Empty;
    public string Fecha
    {
      get { return fecha; }
      set { fecha = value; OnPropertyChanged("Fecha"); }
    }

    string capitulo = string.Empty;
    public string Capitulo
    {
      get { return capitulo; }
      set { capitulo = value; OnPropertyChanged("Capitulo"); }
    }

    string descompuesto = string.Empty;
    public string Descompuesto
    {
      get { return descompuesto; }
      set { descompuesto = value; OnPropertyChanged("Descompuesto"); }
    }

    string tipo = string.Empty;
    public string Tipo
    {
      get { return tipo; }
      set { tipo = value; OnPropertyChanged("Tipo"); }
    }

    string factura = string.Empty;
    public string Factura
    {
      get { return factura; }
      set { factura = value; OnPropertyChanged("Factura"); }
    }

    string unidades = string.Empty;
    public string Unidades
    {
      get { return unidades; }
      set { unidades = value; OnPropertyChanged("Unidades"); }
    }

    string precio = string.Empty;
    public string Precio
    {
      get { return precio; }
      set { precio = value; OnPropertyChanged("Precio"); }
    }

    string importe = string.Empty;
    public string Importe
    {
      get { return importe; }
      set { importe = value; OnPropertyChanged("Importe"); }
    }
    /// <summary>
    /// The unit code sent by updateEnlaceUnitario; it raises no change notification.
    /// </summary>
    public string CodigoUnitario { get; set; }
    string capituloUnitario = string.Empty;
    /// <summary>
    /// CapituloUnitario, DescompuestoUnitario and ObraUnitario are the read filters set by load and
    /// passed to ReadEnlaceUnitarios; their setters raise no notification.
    /// </summary>
    public string CapituloUnitario
    {
      get { return capituloUnitario; }
      set { capituloUnitario = value; }
    }

    string descompuestoUnitario = string.Empty;
    public string DescompuestoUnitario
    {
      get { return descompuestoUnitario; }
      set { descompuestoUnitario = value; }
    }

    string obraUnitario = string.Empty;
    public string ObraUnitario
    {
      get { return obraUnitario; }
      set { obraUnitario = value; }
    }

    /// <summary>
    /// Must be assigned before the read callback runs, because IniciarGridUnitarios and dataSource
    /// dereference it.
    /// </summary>
    GridManager _grdMgr;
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
    /// Raised at the end of the load chain with the refreshed node, not this view model, as the
    /// sender.
    /// </summary>
    public event EventHandler<EventArgs> OnNotifyComplete;
    /// <summary>
    /// Raised only when ActualizarEnlaceUnitario returns true.
    /// </summary>
    public event EventHandler EndVincularUnitario;


    /// <summary>
    /// load reads Obra, Capitulo and Descompuesto from this node, and both service calls send it
    /// whole.
    /// </summary>
    NodoAnalisisGlobal nodoAnalisisGlobaActivo;
    public NodoAnalisisGlobal NodoAnalisisGlobaActivo
    {
      get { return nodoAnalisisGlobaActivo; }
      set { nodoAnalisisGlobaActivo = value; OnPropertyChanged("NodoAnalisisGlobaActivo"); }
    }
    /// <summary>
    /// Decides in load which parts of the node narrow the read.
    /// </summary>
    NivelActivo _nivelActivo;
    public NivelActivo Nivel
    {
      get { return _nivelActivo; }
      set { _nivelActivo = value; OnPropertyChanged("Nivel"); }
    }

    /// <summary>
    ///Datasource del grid
    /// </summary>
    private void dataSource(IList objCollection)
    {
      // Binds the collection as Unitario rows and refreshes the grid; on failure it clears IsBusy
      // and reports through InformException.
      try
      {
        GrdMgr.SetSource(typeof(Unitario), objCollection);
        GrdMgr.Refresh();
      }
      catch (Exception ex)
      {
        IsBusy = false;
        InformException = new Exception(Utility.Translator.Translate("Error en llamada a lectura"));
      }
    }

    void IniciarGridUnitarios()
    {
      // The grid is set up for viewing only, with no autosave, add row or delete, while filtering,
      // sorting and grouping stay on and pagination is off.
      GrdMgr.Autosave = false;
      GrdMgr.AllowRecordFilter = true;
      GrdMgr.AllowSorting = true;
      GrdMgr.AllowGroupBy = true;
      GrdMgr.AllowPagination = false;
      GrdMgr.UseAddRowFeature = false;
      GrdMgr.AllowAlternateRows = true;
      GrdMgr.AllowDelete = false;

      // Columns are cleared and rebuilt each time the read callback runs.
      GrdMgr.ClearColumns();
      GrdMgr.addColumn("Codigo", "", "", Utility.Translator.Translate("Unitario"), false, true, 10, 120);
      GrdMgr.addColumn("Descripcion", "", "", Utility.Translator.Translate("Descripción"), false, true, 10, 270);
      // The image column reads Imagen, which getSourceImagenUnitario sets on each Unitario.
      GrdMgr.addImageColumn("Imagen", "", "", Utility.Translator.Translate("Tipo"), 30);

      GrdMgr.Start();
    }

    /// <summary>
    /// Maps the trimmed Naturaleza code to an image path and also stores that path in Imagen. For
    /// example, "MAQ " gives maquinaria2.png. A non-Unitario object or an unknown code gives an
    /// empty string, and a null Naturaleza lands in the catch.
    /// </summary>
    public string getSourceImagenUnitario(object objNodo)
    {
      string source = string.Empty;
      try
      {
        if (objNodo is Unitario)
        {
          Unitario uni = (Unitario)objNodo;
          switch (uni.Naturaleza.Trim())
          {
            case "MAO":
              source = @"/SolnoRen;component/Imagenes/Presupuestos/mano_obra2.png";
              break;
            case "MAQ":
              source = @"/SolnoRen;component/Imagenes/Presupuestos/maquinaria2.png";
              break;
            case "MAT":
              source = @"/SolnoRen;component/Imagenes/Presupuestos/materiales.png";
              break;
            case "GGE":
              source = @"/SolnoRen;component/Imagenes/Presupuestos/gastos.png";
              break;
          }
          uni.Imagen = source;
        }
      }
      catch (Exception ex)
      {
        MsgException = "Error al asignar imagenes a los Unitarios";
      }
      return source;
    }

    public void load()
    {
      try
      {
        IsBusy = true;
        // Proyecto filters by obra only, and Capitulo keeps whatever CapituloUnitario was set
        // beforehand. Descompuesto takes all three values from the node. Any other level leaves
        // the values from the previous call.
        switch (Nivel)
        {
          case NivelActivo.Proyecto:
            ObraUnitario = NodoAnalisisGlobaActivo.Obra;
            CapituloUnitario = string.Empty;
            DescompuestoUnitario = string.Empty;
            break;
          case NivelActivo.Capitulo:
            ObraUnitario = NodoAnalisisGlobaActivo.Obra;
            CapituloUnitario = CapituloUnitario;
            DescompuestoUnitario = string.Empty;
            break;
          case NivelActivo.Descompuesto:
            ObraUnitario = NodoAnalisisGlobaActivo.Obra;
            CapituloUnitario = NodoAnalisisGlobaActivo.Capitulo;
            DescompuestoUnitario = NodoAnalisisGlobaActivo.Descompuesto;
            break;
        }

        // IsBusy stays true until a later callback in the chain clears it.
        BrickControlService.Begin("ReadEnlaceUnitarios", ReadEnlaceUnitariosCallback, null, ObraUnitario, CapituloUnitario, DescompuestoUnitario);
      }
      catch (Exception ex)
      {
        // Only failures raised while starting the call land here; asynchronous errors arrive in
        // the callback.
        IsBusy = false;
        InformException = new Exception(Utility.Translator.Translate("Error en llamada a lectura"));
      }
    }

    public void updateEnlaceUnitario()
    {
      IsBusy = true;
      // This call has no try block, so a failure while starting it reaches the caller with IsBusy
      // still true.
      BrickControlService.Begin("ActualizarEnlaceUnitario", ActualizarEnlaceUnitarioCallback, null, NodoAnalisisGlobaActivo, CodigoUnitario);
    }

    private void ActualizarEnlaceUnitarioCallback(object sender, BrickControlService.ClientEventArgs clientEventArgs)
    {
      // The callback may run off the UI thread, so its work is marshalled there before it touches
      // bound properties and windows.
      UiThread.BeginInvoke(() =>
      {
        try
        {
          IsBusy = false;
          // An error result is rethrown so that the catch below reports it.
          if (clientEventArgs.ReturnValue is Exception)
            throw (FaultException)clientEventArgs.ReturnValue;

          bool resultado = (bool)clientEventArgs.ReturnValue;

          // False means the service declined the link, and only a message box is shown; true
          // notifies listeners.
          if (!resultado)
          {
            string titulo = Utility.Translator.Translate("Confirmación de enlace");
            string msg = Utility.Translator.Translate("El enlace solicitado no se puede realizar");
            var msgBox = new ChWinZalvovexMessageBox(titulo,
                                                  msg,
                                                  Constantes.InformMessageType.Information,
                                                  Constantes.InformMessageButton.Ok);

            msgBox.Show();
          }
          else
          {
            if (EndVincularUnitario != null)
              EndVincularUnitario(this, new EventArgs());
          }
        }
        
        catch (Exception ex)
        {
          IsBusy = false;
          MsgException = Utility.Translator.Translate("Error al actualizar datos");
        }
      });
    }

    private void ReadEnlaceUnitariosCallback(object sender, BrickControlService.ClientEventArgs clientEventArgs)
    {
      UiThread.BeginInvoke(() =>
      {
        try
        {
          if (clientEventArgs.ReturnValue is Exception)
            throw (FaultException)clientEventArgs.ReturnValue;
          // If this fails, the grid is left untouched and the node request is not made.
          bcUnitarios = clientEventArgs.LoadResult<BusinessContainer<Unitario>>();

          // The grid is configured before the data is bound. The node refresh follows, with IsBusy
          // still true.
          IniciarGridUnitarios();
          dataSource(bcUnitarios);
          BrickControlService.Begin("GetNodoAnalisisGlobalComplete", GetNodoAnalisisGlobalCompleteCallback, null, NodoAnalisisGlobaActivo);
        }

        catch (Exception ex)
        {
          IsBusy = false;
          MsgException = Utility.Translator.Translate("Error en lectura de datos");
        }
      });
    }

    private void GetNodoAnalisisGlobalCompleteCallback(object sender, BrickControlService.ClientEventArgs clientEventArgs)
    {
      UiThread.BeginInvoke(() =>
      {
        try
        {
          if (!(clientEventArgs.ReturnValue is Exception))
          {
            NodoAnalisisGlobal nodo = clientEventArgs.LoadResult<NodoAnalisisGlobal>();
            // IsBusy is cleared before listeners run, so handlers see the view as idle.
            IsBusy = false;
            if (OnNotifyComplete != null)
            {
              OnNotifyComplete(nodo, new EventArgs());
            }
          }
          else
          {
            throw (FaultException)clientEventArgs.ReturnValue;
          }
        }

        catch (Exception ex)
        {
          IsBusy = false;
          MsgException = Utility.Translator.Translate("Error en lectura de datos");
        }
      });

    }
  }
}
