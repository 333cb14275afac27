/*
 * Loads languages into a paged grid in two server round trips and saves grid edits. The view first
 * assigns GrdMgr and calls initGridIdiomas to build the columns. It then calls loadIdiomas, which
 * asks the service how many rows match Filtro. CountIdiomaCallback stores that count as the grid
 * total and requests the current page, and ReadIdiomaPaginationCallback binds the page. IsBusy
 * stays true from the count request until the page arrives or either step fails, and confirmar
 * hands saving to the grid manager.
 */
using System;
using System.ServiceModel;
using System.Windows.Controls;

using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.SysConfiguration;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Auxiliares;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Utility;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Idiomas
{
public class IdiomasViewModel : ViewModelBase
{
        
        #region Constantes

        /// <summary>
        /// Column keys passed to addColumn; a repeated key surfaces in the view as
        /// GridManagerColumnaDuplicada while the grid is built.
        /// </summary>
        private const string COL_CODIGO = "Codigo";
        private const string COL_NOMBRE = "Nombre";
        private const string COL_DESCRIPCION = "Descripcion";
        private const string COL_FORMATO_FECHA = "FormatoFecha";
        private const string COL_PUNTO_DECIMAL = "PuntoDecimal";
        private const string COL_PUNTO_MILLAR = "PuntoMillar";

        #endregion

        #region Propiedades

        /// <summary>
        /// Holds only the page last read; each page callback replaces it rather than adding to it.
        /// </summary>
        BusinessContainer<Idioma> containerIdiomas = new BusinessContainer<Idioma>();

        public GridManager GrdMgr
        {
            get;
            set;
        }

        string filtro = string.Empty;
        /// <summary>
        /// Sent with both the count request and the page request, so the total and the page use the
        /// same search text.
        /// </summary>
        public string Filtro
        {
            get
            {
                return filtro;
            }
            set
            {
                filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public IdiomasViewModel()
        {
        }

        /// <summary>
        /// Iniciación y ordenado de las columnas del grid
        /// </summary>
        public void initGridIdiomas()
        {
            GrdMgr.ClearColumns();

            // With autosave off, edits stay in the grid until confirmar calls Confirm; the view's
            // search and close paths check HasDataChanged for this.
            GrdMgr.Autosave = false;

            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;

            GrdMgr.UseAddRowFeature = false;
            GrdMgr.AllowDelete = false;

            // Page size follows the current user's setting, which in turn shapes the BeginCount
            // and EndCount sent with the page request.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            // columnas basicas
            GrdMgr.addColumn(COL_CODIGO, string.Empty, string.Empty, Translator.Translate("Código"), true, true, 10, 90);
            // The name column uses its own key as the text to translate for its header.
            GrdMgr.addColumn(COL_NOMBRE, string.Empty, string.Empty, Translator.Translate(COL_NOMBRE), false, true, 60, 150);
            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Descripción"), false, false, 120, 250);

            // Start is called only after every column has been added.
            GrdMgr.Start();
        }

        /// <summary>
        /// Método que carga los datos en el grid
        /// </summary>
        public void loadIdiomas()
        {
            try
            {
                // Only the count is requested here; the page read is chained from its callback.
                // IsBusy is set after Begin, so if Begin throws it stays false and the error
                // message is shown instead.
                BrickControlService.Begin("CountIdioma", CountIdiomaCallback, null, Filtro);
                IsBusy = true;
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Callback de carga de datos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void CountIdiomaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Grid and bound properties are changed only inside UiThread.BeginInvoke, not directly
            // in the service callback.
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // The service reports failure by returning an exception; rethrowing sends it
                    // to the catch below. If it is not a FaultException, the cast itself throws
                    // and lands in the same catch.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is stored before the page request so the pager has the total
                        // when the page arrives.
                        GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadIdiomaPagination", ReadIdiomaPaginationCallback, null, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    // IsBusy is cleared here because no page request will follow a failed count.
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al refrescar.");
                }
            }));
        }

        /// <summary>
        /// Callback del paginador
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void ReadIdiomaPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Cleared before the result is checked, so the busy state ends whether the
                    // page loads or fails.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        containerIdiomas = clientEventArgs.LoadResult<BusinessContainer<Idioma>>();

                        GrdMgr.SetSource(typeof(Idioma), containerIdiomas);
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    MsgException = Translator.Translate("Error al refrescar.");
                }
            }));
        }

        /// <summary>
        /// Método que confirma los cambios del grid
        /// </summary>
        public void confirmar()
        {
            try
            {
                // With no changes or with validation errors nothing happens and IsBusy is left as
                // it was.
                if (GrdMgr.HasDataChanged && !GrdMgr.HasDataError)
                {
                    GrdMgr.Confirm();
                    // The view clears this in its ConfirmDone handler once the grid finishes
                    // confirming.
                    IsBusy = true;
                }
            }
            catch (Exception)
            {
                MsgException = Translator.Translate("Error al Confirmar.");
            }
        }

       
    }
}
