/*
 * View model behind the paged user report. `loadUsuarios` first asks the service how many users
 * match the company, project and role filters. Its callback stores that total in the grid manager
 * and, if it is above zero, requests only the rows between the grid's `BeginCount` and `EndCount`.
 * The second callback fills each row's state label and binds the rows to the grid. The view must
 * assign `GrdMgr` before calling `initGridUsuarios` or any load. `Imprimir` sends the same filters
 * and total to the service and opens the file location it returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Browser;
using Zalvovex.Renrerix.Utils;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.WCFClientCommons;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.SysConfiguration;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.ViewModel;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Seguridad
{
    public class InfUsuariosViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the current page of users; each successful page read replaces it.
        /// </summary>
        BusinessContainer<UsuarioBCtl> _containerUsuarios;
        GridManager _grdMgr;
        /// <summary>
        /// Set by the view to the entity key of the open search window, so the shared selection
        /// handler knows which filter box to fill.
        /// </summary>
        public string ActiveSearch { get; set; }
        /// <summary>
        /// The three filters start empty and are always passed to the service in the order company,
        /// project, role.
        /// </summary>
        string _filtroObra = string.Empty;
        string _filtroEmp = string.Empty;
        string _filtroRol = string.Empty;
        private ObservableCollection<KeyValuePair<object, object>> _itemsSubscripciones = new ObservableCollection<KeyValuePair<object, object>>();
        /// <summary>
        /// Language code to description, filled by `readIdiomasCallback`.
        /// </summary>
        private Dictionary<string, string> _itemsIdiomas = new Dictionary<string, string>();
        /// <summary>
        /// State code to translated label, filled once in the constructor and read by
        /// `TraducirColumna`.
        /// </summary>
        private Dictionary<string, string> _itemsEstados = new Dictionary<string, string>();

        /// <summary>
        /// Not created here; the view builds it around its grid control, and every method below
        /// dereferences it without a null check.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        /// <summary>
        /// Each filter setter raises a change notification with the property's own name, which must
        /// stay in step with the name used in bindings.
        /// </summary>
        public string FiltroObra
        {
            get
            {
                return _filtroObra;
            }
            set
            {
                _filtroObra = value;
                this.OnPropertyChanged("FiltroObra");

            }
        }

        public string FiltroEmp
        {
            get
            {
                return _filtroEmp;
            }
            set
            {
                _filtroEmp = value;
                this.OnPropertyChanged("FiltroEmp");

            }
        }

        public string FiltroRol
        {
            get
            {
                return _filtroRol;
            }
            set
            {
                _filtroRol = value;
                this.OnPropertyChanged("FiltroRol");

            }
        }

        /// <summary>
        /// `CargarComboEstados` runs here, so the state labels exist before any page arrives. A
        /// second call would throw on the duplicate dictionary keys.
        /// </summary>
        public InfUsuariosViewModel()
        {
            IsBusy = false;
            _filtroObra = string.Empty;
            _filtroEmp = string.Empty;
            _filtroRol = string.Empty;

            _containerUsuarios = new BusinessContainer<UsuarioBCtl>();
            CargarComboEstados();
        }

        /// <summary>
        /// First step of a two-call chain. `IsBusy` stays true until one of the callbacks clears
        /// it. A failure to start the call shows message B092.
        /// </summary>
        public void loadUsuarios()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CountUsuariosBCtlByFiltro", this.countUsuariosBCtlCallback, null,
                    FiltroEmp, FiltroObra, FiltroRol);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Mensajes.get("B092");
            }
        }

        /// <summary>
        /// Runs its body on the UI thread because it touches the grid manager and bound properties.
        /// An `Exception` return value is rethrown as a `FaultException`, which lands in the catch
        /// and shows B092.
        /// </summary>
        private void countUsuariosBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The total drives the pager's page bounds. For example, a count of 0
                        // skips the row request and only clears `IsBusy`.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (GrdMgr.TotalCount > 0)
                        {
                            BrickControlService.Begin("ReadUsuariosByFiltroAndPagination", this.readUsuariosBCtlPaginationCallback, null,
                                                       FiltroEmp, FiltroObra, FiltroRol, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            IsBusy = false;
                        }
                    }
                    else
                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;

                    MsgException = Mensajes.get("B092");
                }

            }));
        }

        /// <summary>
        /// Page size comes from the current user's `NumeroRegistrosInforme`. The five columns bind
        /// by property name to `UsuarioBCtl`, with widths and headers passed alongside. `Start` is
        /// called only after all options and columns are set. Errors are rethrown to the view,
        /// which reports them through `InformException`.
        /// </summary>
        public void initGridUsuarios(XamWebGridPager xamWebGridPager)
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
                GrdMgr.addColumn("Codigo", "", "", Translator.Translate("Usuario"), false, true, 300, 150);
                GrdMgr.addColumn("Nombre", "", "", Translator.Translate("Nombre"), false, true, 350, 200);
                GrdMgr.addColumn("Suscripcion", "", "", Translator.Translate("Subscripción"), false, true, 350, 130);
                GrdMgr.addColumn("DescEstado", "", "", Translator.Translate("Estado"), false, true, 350, 150);
                GrdMgr.addColumn("DesIdioma", "", "", Translator.Translate("Idioma"), false, true, 350, 150);
                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// `IsBusy` is cleared first, so both success and failure end the busy state.
        /// </summary>
        private void readUsuariosBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _containerUsuarios = clientEventArgs.LoadResult<BusinessContainer<UsuarioBCtl>>();
                        // Must run before `SetSource` so that `DescEstado` is already filled when
                        // the grid binds the rows.
                        TraducirColumna();
                        GrdMgr.SetSource(typeof(UsuarioBCtl), _containerUsuarios);
                        GrdMgr.Refresh();
                    }
                    else
                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;

                    MsgException = Mensajes.get("B092");
                }

            }));
        }

        /// <summary>
        /// For each user whose `Estado` is a key in `_itemsEstados`, sets `DescEstado` from that
        /// label; users with any other state keep whatever `DescEstado` they arrived with.
        /// </summary>
        private void TraducirColumna()
        {
            foreach (var usuariosBCtl in _containerUsuarios)
            {
                if (_itemsEstados.ContainsKey(usuariosBCtl.Estado))
                {
                    usuariosBCtl.DescEstado = Translator.Translate(_itemsEstados[usuariosBCtl.Estado]);
                }
            }
        }

        /// <summary>
        /// Two entries, keyed by the inactive and active state constants.
        /// </summary>
        private void CargarComboEstados()
        {
            _itemsEstados.Add(Constants.ESTADO_INACTIVO, Translator.Translate("Inactivo"));
            _itemsEstados.Add(Constants.ESTADO_ACTIVO, Translator.Translate("Activo"));
        }

        /// <summary>
        /// `Add` throws if the service returns the same language code twice.
        /// </summary>
        private void readIdiomasCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var idiomas = clientEventArgs.LoadResult<BusinessContainer<Idioma>>();
                        foreach (var idioma in idiomas)
                        {
                            _itemsIdiomas.Add(idioma.Codigo, idioma.Descripcion);
                        }
                    }
                    else
                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                }

            }));
        }

        /// <summary>
        /// Does nothing unless a count call has reported rows. The first array holds the title
        /// followed by the five column headers in grid order. The second holds the filters in the
        /// usual order. The total row count goes along so the service can build the whole listing,
        /// not just the visible page.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                if (GrdMgr.TotalCount > 0)
                {
                    IsBusy = true;
                    string[] filaInforme1 = new[] {Translator.Translate("Listado de Usuario"),
                                                 Translator.Translate("Usuario"),
                                                 Translator.Translate("Nombre"),
                                                 Translator.Translate("Subscripción"),
                                                 Translator.Translate("Estado"),
                                                 Translator.Translate("Idioma")};
                    string[] filaInforme2 = new[] { FiltroEmp, FiltroObra, FiltroRol };
                    BrickControlService.Begin("ImprimirInformeBC", this.imprimirCallback, null, 
                                              "Usuarios", UserInfo.UserName, filaInforme1, filaInforme2, GrdMgr.TotalCount, null, null);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al imprimir listado de Usuarios");
            }
        }

        /// <summary>
        /// The returned string is treated as an absolute URI. Out of the browser `HtmlPage.Window`
        /// cannot be used, so a hyperlink button is clicked in code instead.
        /// </summary>
        private void imprimirCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                       
                        string fileName = clientEventArgs.LoadResult<String>();
                        // An empty file name falls through to the throw, and the catch shows the
                        // print error message.
                        if (fileName != string.Empty)
                        {
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                MyHyperlinkButton hyperlinkButton = new MyHyperlinkButton {NavigateUri = new Uri(fileName), TargetName = "_blank"};
                                hyperlinkButton.ClickMe();
                            }else
                                HtmlPage.Window.Navigate(new Uri(fileName), "blank");

                        }
                        else
                            throw clientEventArgs.ReturnValue as FaultException;
                    }
                    else
                    {
                        IsBusy = false;
                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                    }                   
                }
                catch (Exception ex)
                {

                    MsgException = Translator.Translate("Error al imprimir listado de Usuarios");
                }
            }));
        }
    }
}
