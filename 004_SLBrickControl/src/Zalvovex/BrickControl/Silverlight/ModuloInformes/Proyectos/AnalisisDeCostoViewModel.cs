/*
 * Holds the state of the cost analysis view: its result, the active cost node, the level and
 * whether opening the project is enabled. It also maps item type codes to image paths.
 */
using System;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
  public class AnalisisDeCostoViewModel : ViewModelBase
  {
    public ResultadoAnalisisDeCosto ResultadoAnalisisDeCosto { get; set; }

    NivelActivo _nivelActivo;
    NodoAnalisisCostos _nodoAnalisisCostosActivo;

    public NodoAnalisisCostos NodoAnalisisCostosActivo
    {
      get { return _nodoAnalisisCostosActivo; }
      set { _nodoAnalisisCostosActivo = value; OnPropertyChanged("NodoAnalisisCostosActivo"); }
    }

    public NivelActivo Nivel
    {
      get { return _nivelActivo; }
      set { _nivelActivo = value; OnPropertyChanged("Nivel"); }
    }

    bool abrirProyectoEnabled;
    public bool AbrirProyectoEnabled
    {
      get { return abrirProyectoEnabled; }
      set { abrirProyectoEnabled = value; OnPropertyChanged("AbrirProyectoEnabled"); }
    }

    public AnalisisDeCostoViewModel()
    {
      // The backing field is set directly, so no change notification fires during construction.
      abrirProyectoEnabled = true;
    }

    /// <summary>
    /// Uses the same mapping as the unit images, plus PAR and SUB. For example, "SUB " trims to
    /// "SUB" and gives subcontratas.png. An unknown code returns an empty string, and a null tipo
    /// fails on Trim and also returns an empty string without reporting anything.
    /// </summary>
    public string getSourceImagen(string tipo)
    {
      string source = string.Empty;

      try
      {
        switch (tipo.Trim())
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
          case "PAR":
            source = @"/SolnoRen;component/Imagenes/Presupuestos/descompuesto.png";
            break;
          case "SUB":
            source = @"/SolnoRen;component/Imagenes/Presupuestos/subcontratas.png";
            break;
        }
      }
      catch (Exception ex)
      {
      }
      return source;
    }
  }
}
