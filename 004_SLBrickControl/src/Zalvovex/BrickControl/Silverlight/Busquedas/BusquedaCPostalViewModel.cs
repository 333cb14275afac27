using System;
using System.Linq;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    /// <summary>
    /// ViewModel de la búsqueda de códigos postales, poblaciones, provincias o países (según el tipo), dentro del país
    /// y la provincia dados, si los hay.
    /// </summary>
    public class BusquedaCPostalViewModel : ViewModelBase
    {
        private const string COL_CODIGO_POSTAL = "CodigoPostal";
        private const string COL_POBLACION = "Poblacion";
        private const string COL_PROVINCIA = "NomProvincia";
        private const string COL_PAIS = "NomPais";
        private const string COL_COD_PAIS = "CodPais";

        private string tipo = string.Empty;
        private string codigoPais = string.Empty;
        private long codigoProvincia = -1;
        private string[] parametros = new string[0];
        private BusinessContainer<CodigoPostalInfo> container = new BusinessContainer<CodigoPostalInfo>();

        public GridManager GrdMgr { get; set; }

        public void setTipo(string tipo)
        {
            this.tipo = tipo;
        }

        public void setCodigoPais(string codigoPais)
        {
            this.codigoPais = codigoPais;
        }

        public void setCodigoProvincia(long codigoProvincia)
        {
            this.codigoProvincia = codigoProvincia;
        }

        public void initGridManager(XamWebGridPager pager)
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.PagerXamWebGrid = pager;
            GrdMgr.PageSize = UserData.RegistrosGrid;
            switch (tipo)
            {
                case "Pais":
                    GrdMgr.addColumn(COL_COD_PAIS, string.Empty, string.Empty, Translator.Translate("Código"), true, true, 10, 80);
                    GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, 50, 250);
                    break;
                case "Provincia":
                    GrdMgr.addColumn(COL_PROVINCIA, string.Empty, string.Empty, Translator.Translate("Provincia / Estado"), false, true, 50, 200);
                    GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, 50, 200);
                    break;
                case "Poblacion":
                    GrdMgr.addColumn(COL_POBLACION, string.Empty, string.Empty, Translator.Translate("Población"), false, true, 50, 200);
                    GrdMgr.addColumn(COL_PROVINCIA, string.Empty, string.Empty, Translator.Translate("Provincia / Estado"), false, true, 50, 150);
                    GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, 50, 150);
                    break;
                default:
                    GrdMgr.addColumn(COL_CODIGO_POSTAL, string.Empty, string.Empty, Translator.Translate("Código Postal"), true, true, 20, 100);
                    GrdMgr.addColumn(COL_POBLACION, string.Empty, string.Empty, Translator.Translate("Población"), false, true, 50, 150);
                    GrdMgr.addColumn(COL_PROVINCIA, string.Empty, string.Empty, Translator.Translate("Provincia / Estado"), false, true, 50, 150);
                    GrdMgr.addColumn(COL_PAIS, string.Empty, string.Empty, Translator.Translate("País"), false, true, 50, 150);
                    break;
            }
            GrdMgr.BeginPagination();
            GrdMgr.Start();
            GrdMgr.SetSource(typeof(CodigoPostalInfo), container);
        }

        public void buscar(string filtro)
        {
            buscar(filtro, string.Empty);
        }

        /// <summary>
        /// Busca por el texto dado; los parámetros son los filtros de los niveles superiores separados por '|'
        /// (población|provincia|país, provincia|país o país, según el tipo).
        /// </summary>
        public void buscar(string filtro, string parametros)
        {
            IsBusy = true;
            this.parametros = string.IsNullOrEmpty(parametros) ? new string[0] : parametros.Split('|');
            BrickControlService.Begin("ReadCodigosPostalesInfo", readCodigosPostalesInfoCallback, null, tipo, codigoPais, codigoProvincia, filtro, -1);
        }

        public CodigoPostalInfo getSelected()
        {
            return GrdMgr.GetSelectedObject() as CodigoPostalInfo;
        }

        private void readCodigosPostalesInfoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate()
            {
                IsBusy = false;
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (Exception)clientEventArgs.ReturnValue;

                    BusinessContainer<CodigoPostalInfo> encontrados = clientEventArgs.LoadResult<BusinessContainer<CodigoPostalInfo>>() ?? new BusinessContainer<CodigoPostalInfo>();
                    var filtrados = encontrados.Where(cp => cumpleParametros(cp)).ToList();

                    GrdMgr.TotalCount = filtrados.Count;
                    container = new BusinessContainer<CodigoPostalInfo>();
                    foreach (CodigoPostalInfo cp in filtrados.Skip(Math.Max(GrdMgr.BeginCount - 1, 0)).Take(GrdMgr.PageSize))
                        container.Add(cp);
                    GrdMgr.SetSource(typeof(CodigoPostalInfo), container);
                    GrdMgr.Refresh();
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        // Los parámetros van del nivel inferior al superior y acaban siempre en el país.
        private bool cumpleParametros(CodigoPostalInfo cp)
        {
            string[] niveles = { cp.Poblacion, cp.NomProvincia, cp.NomPais };
            for (int i = 0; i < parametros.Length; i++)
            {
                string valor = niveles[niveles.Length - parametros.Length + i] ?? string.Empty;
                if (parametros[i].Length > 0 && valor.IndexOf(parametros[i], StringComparison.OrdinalIgnoreCase) < 0)
                    return false;
            }
            return true;
        }
    }
}
