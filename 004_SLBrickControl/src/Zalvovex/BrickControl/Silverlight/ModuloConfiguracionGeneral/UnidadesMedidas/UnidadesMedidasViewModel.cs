/*
 * View model for the unit-of-measure screen. It holds the search filter, sets up a paged grid and
 * saves edits through the grid manager. A load takes two service calls: the count of units
 * matching Filtro, then only the rows of the current page. IsBusy is set when the load starts and
 * cleared by whichever callback ends it.
 */
using Zalvovex.BrickControl.ViewModel;
using System;
using System.Windows.Controls;
using System.Windows;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.ServiceModel;
using WCFBrickControlServices;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.UnidadesMedidas
{
    public class UnidadesMedidasViewModel : ViewModelBase
    {

        /// <summary>
        /// Column keys passed to the grid manager, which is bound to UnidadDeMedida objects.
        /// </summary>
        public const String COL_CODIGO = "Codigo";
        public const String COL_DESCRIPCION = "Descripcion";


        /// <summary>
        /// Holds only the page currently shown; each page load replaces it.
        /// </summary>
        private BusinessContainer<UnidadDeMedida> _containerUnidadesMedidas;


        #region Bindings

        private string filtro = string.Empty;
        public GridManager GrdMgr { get; set; }

        public string Filtro
        {
            get { return filtro; }
            set
            {
                // PropertyChanged is raised on every set, even when the value has not changed.
                filtro = value;
                OnPropertyChanged("Filtro");
            }
        }
        #endregion

        #region Constructor

        public UnidadesMedidasViewModel()
        {
        }

        #endregion

        #region Métodos Grid

        public void initGridUnidadesMedidas()
        {

        


            GrdMgr.ClearColumns();
            // Autosave is off, so edits are saved only when confirmar is called.
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            // The page size comes from the current user's settings.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;


            GrdMgr.addColumn(COL_CODIGO, string.Empty, string.Empty, Utility.Translator.Translate("Código"), true, false,3, 90);
            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, false, 40, 180);


           // Pagination is started before the grid is started.
           GrdMgr.BeginPagination();
            GrdMgr.Start();
        }
        #endregion

        #region Métodos Funcionales

        public void loadUnidadesMedidas()
        {

            try
            {

                // Asks only for the count of units matching Filtro; the count callback then
                // requests the page itself.
                BrickControlService.Begin("CountUnidadDeMedida", CountUnidadDeMedidaCallback, null, Filtro);

                IsBusy = true;
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }




        private void CountUnidadDeMedidaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is set before BeginCount and EndCount are read for the page
                        // request.
                        GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadUnidadDeMedidaPagination", ReadUnidadDeMedidaPaginationCallback, null,
                                                                                        Filtro,
                                                                                        GrdMgr.BeginCount,
                                                                                        GrdMgr.EndCount);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    // On failure the busy flag is cleared here, because the second call is never
                    // made.
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al refrescar.");
                }
            });
        }

        private void ReadUnidadDeMedidaPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first so the busy state ends whether the page read succeeded or
                    // failed.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerUnidadesMedidas = clientEventArgs.LoadResult<BusinessContainer<UnidadDeMedida>>();
                        GrdMgr.SetSource(typeof(UnidadDeMedida), _containerUnidadesMedidas);
                        // Set again after each page is bound.
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    MsgException = Utility.Translator.Translate("Error al refrescar.");
                }
            });
        }


        public void confirmar()
        {

            try
            {
                // Saves only when there are changes and no validation errors. Otherwise it returns
                // quietly, with no message.
                if (GrdMgr.HasDataChanged && !GrdMgr.HasDataError)
                {
                    GrdMgr.Confirm();
                    // Stays set until the view's ConfirmDone handler clears it.
                    IsBusy = true;
                }
            }
            catch (Exception)
            {

                MsgException = Utility.Translator.Translate("Error al Confirmar.");
            }

        }

        #endregion
    }
}
