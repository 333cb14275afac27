/*
 * Loads a paged list of roles from the BrickControl service into a grid and requests a printable
 * roles report. loadRoles first asks the service for a row count. Its callback stores that count
 * in GrdMgr and, when it is positive, requests the rows between the manager's BeginCount and
 * EndCount. The second callback binds them to the grid. Every callback hops back to the UI thread
 * through UiThread.BeginInvoke. IsBusy is raised when a request starts and lowered on an empty
 * result, on an error or when data arrives. GrdMgr must be assigned and initGridRoles run before
 * loading or printing.
 */
#region

using System;
using System.Windows;

using Infragistics.Controls.Grids;

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Seguridad;

using System.ServiceModel;
using Zalvovex.Renrerix.Utils.WCF;
using ClientEventArgs = Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;
#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Seguridad
{
    public class InfRolesViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the roles page currently bound to the grid; starts empty and is replaced by each
        /// page result.
        /// </summary>
        private BusinessContainer<RolBCtl> _containerRoles;


        private GridManager _grdMgr;
        /// <summary>
        /// Has no default value; the owning view must assign it before initGridRoles, loadRoles or
        /// Imprimir run.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }
        public InfRolesViewModel()
        {
            this.IsBusy = false;
            _containerRoles = new BusinessContainer<RolBCtl>();
        }

        #region Screen initiation method

        /// <summary>
        /// Starts the two-step load, count then page; a failure to send the request shows the B092
        /// message at once.
        /// </summary>
        public void loadRoles()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("CountRolBCtl", countRolesBCtlCallback, null, String.Empty);
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Mensajes.get("B092");
            }
        }

        private void countRolesBCtlCallback(object sender, ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The count decides whether a page is fetched: for example, a count of 0
                        // clears IsBusy and leaves the grid untouched.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (GrdMgr.TotalCount > 0)
                        {
                            // BeginCount and EndCount come from the manager's current page, so
                            // pagination state must already be set up by initGridRoles.
                            BrickControlService.Begin("ReadRolBCtlPagination", readRolesBCtlPaginationCallback, null, String.Empty, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else //Si no hay informacion termina el proceso de busqueda
                        {
                            this.IsBusy = false;
                        }
                    }
                    else
                    {
                        // Whatever exception the service returned, including one that fails this
                        // cast, ends in the catch below with the B092 message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Mensajes.get("B092");
                }
            });
        }

        private void readRolesBCtlPaginationCallback(object sender, ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared before the result is checked, so the busy state ends whether the
                    // page loads or fails.
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this._containerRoles = clientEventArgs.LoadResult<BusinessContainer<RolBCtl>>();
                        // The grid is rebound to the new container and then refreshed; without
                        // Refresh the old page would stay visible.
                        this.GrdMgr.SetSource(typeof(RolBCtl),
                                                                                    this._containerRoles);
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception )
                {
                    this.IsBusy = false;
                    this.MsgException = Mensajes.get("B092");
                }
            });
        }



        #endregion


        #region GridsInitiation
        /// <summary>
        /// Configures a read-only, pageable, sortable and groupable grid with two columns, then
        /// calls Start last, after all settings and columns are in place; the page size is the
        /// current user's report record count.
        /// </summary>
        public void initGridRoles(XamWebGridPager xamWebGridPager)
        {
            try
            {
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.AllowSumary = true;
                GrdMgr.ClearColumns();
                GrdMgr.addColumn("Codigo",
                            "",
                            "",
                            Utility.Translator.Translate("Código"),
                            false,
                            true,
                            300,
                            150);
                GrdMgr.addColumn("Denominacion",
                            "",
                            "",
                            Utility.Translator.Translate("Descripción"),
                            false,
                            true,
                            350,
                            200);
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Impresion
        /// <summary>
        /// Only sends a request when the grid holds rows; with a total of 0 nothing happens and no
        /// message is shown.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    this.IsBusy = true;
                    // The first entry is the report title; the rest are the column headers in the
                    // same order as the grid columns.
                    string[] nombreColumnas =
                        new[]
                            {
                                Utility.Translator.Translate("Listado de Roles"),
                                Utility.Translator.Translate("Código"),
                                Utility.Translator.Translate("Descripción")
                            };
                    
                    // A single empty criterion is sent because this report has no filters.
                    string[] criterios = new[] { string.Empty };
                    BrickControlService.Begin("ImprimirInformeBC", imprimirCallback, null, 
                            "Roles"
                            , UserInfo.UserName
                            , nombreColumnas
                            , criterios
                            , GrdMgr.TotalCount
                            , null
                            , null
                            );
                }
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al imprimir listado de Roles");
            }
        }

        /// <summary>
        /// Expects a URI string for the generated report; an empty string or a returned exception
        /// ends in the catch, which shows the print error message.
        /// </summary>
        private void imprimirCallback(object sender, ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string strUri = clientEventArgs.LoadResult<string>();
                        if (strUri != String.Empty)
                        {
                            // Out of the browser the report is opened through a hyperlink
                            // control's click; inside the browser the page window navigates to it
                            // instead.
                            if (System.Windows.Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton objHyperlink = new MyHyperlinkButton();
                                objHyperlink.NavigateUri = new Uri(strUri);
                                objHyperlink.TargetName = "_blank";

                                objHyperlink.ClickMe();
                            }
                            else
                            {
                                System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(strUri), "blank");
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as FaultException;
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception )
                {
                    this.MsgException = Utility.Translator.Translate("Error al imprimir listado de Roles");
                }
            });
        }
        #endregion
    }
}
