/*
 * Backs a company report screen: country, province, town and postal-code filters plus an
 * active/inactive choice select companies, which are shown page by page in a grid and can be
 * printed. Every count, page and print request also carries the current user's Codigo, read by
 * casting UserInfo.CurrentUser to Usuario. loadEmpresas asks for a count, and its callback
 * requests the current page only when the count is above zero; the page is then bound to the grid.
 * GrdMgr must be assigned from outside and prepared by initGridEmpresas before loading or
 * printing. Errors clear IsBusy and are reported through MsgException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.WCFClientCommons;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades
{
    public class InfEmpresasViewModel : ViewModelBase
    {
        /// <summary>
        /// The event is raised only through procesarMensaje, which passes its four arguments on
        /// unchanged.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;

        /// <summary>
        /// Holds the page last loaded. loadEmpresas empties it before each count, and
        /// readEmpresasBCtlPaginationCallback replaces it with the deserialized reply given to the
        /// grid, so later clears empty the object the grid holds.
        /// </summary>
        private BusinessContainer<EmpresaBCtl> _containerEmpresas;
        /// <summary>
        /// Nothing in this class creates the grid manager. The owner must assign it before
        /// initGridEmpresas, loadEmpresas or Imprimir.
        /// </summary>
        private GridManager _grdMgr;
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        /// <summary>
        /// The four filter strings go unchanged to the count request, the page request and
        /// printing. They start empty and are sent as empty strings when left blank.
        /// </summary>
        private string _filtroPais = string.Empty;
        public string FiltroPais
        {
            get { return _filtroPais; }
            set
            {
                _filtroPais = value;
                OnPropertyChanged("FiltroPais");
            }
        }

        private string _filtroProv = string.Empty;
        public string FiltroProv
        {
            get { return _filtroProv; }
            set
            {
                _filtroProv = value;
                OnPropertyChanged("FiltroProv");
            }
        }

        private string _filtroPob = string.Empty;
        public string FiltroPob
        {
            get { return _filtroPob; }
            set
            {
                _filtroPob = value;
                OnPropertyChanged("FiltroPob");
            }
        }

        private string _filtroCP = string.Empty;
        public string FiltroCP
        {
            get { return _filtroCP; }
            set
            {
                _filtroCP = value;
                OnPropertyChanged("FiltroCP");
            }
        }

        /// <summary>
        /// Fixed two-entry list with no setter. The untranslated key reaches the service, and the
        /// value is only the translated display text.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        /// <summary>
        /// SelectionCombo.Key is the status filter. It starts on the first entry, "Activos".
        /// </summary>
        private KeyValuePair<string, string> _sel;
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        /// <summary>
        /// Starts with empty filters, the status combo on its first entry and an empty container;
        /// GrdMgr stays unassigned.
        /// </summary>
        public InfEmpresasViewModel()
        {
            base.IsBusy = false;
            _filtroPais = string.Empty;
            _filtroProv = string.Empty;
            _filtroPob = string.Empty;
            _filtroCP = string.Empty;
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("Activos", Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Translator.Translate("Inactivos")));
            // Assigning through the property raises PropertyChanged for the initial selection.
            this.SelectionCombo = ItemsCombo[0];
            _containerEmpresas = new BusinessContainer<EmpresaBCtl>();
        }

        #region Métodos

        #region 01. loadEmpresas

        public void loadEmpresas()
        {
            try
            {
                // IsBusy stays true across both service calls until the count is zero, the page
                // arrives, or an error occurs.
                base.IsBusy = true;
                _containerEmpresas.Clear();
                // The arguments are positional: country, province, town, postal code, status key,
                // then the current user's Codigo. If CurrentUser is not a Usuario, the cast throws
                // and the catch below reports B092.
                BrickControlService.Begin(
                    "CountEmpresaBCtlByFiltro"
                    , countEmpresasBCtlCallback
                    , null
                    , new object[] {
                            FiltroPais
                            , FiltroProv
                            , FiltroPob
                            , FiltroCP
                            , SelectionCombo.Key
                            , ((Usuario)UserInfo.CurrentUser).Codigo });
            }
            catch (Exception ex)
            {
                base.IsBusy = false;
                MsgException = Mensajes.@get("B092");
            }
        }

        private void countEmpresasBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is handled on the UI thread, where GrdMgr and bound properties are
            // updated.
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A failed call arrives as an Exception in ReturnValue. It is rethrown so the
                    // catch below handles every failure in one place.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Example: a return value of 12 sets TotalCount to 12 and leads to the
                        // page request; a value of 0 ends the load.
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        if (this.GrdMgr.TotalCount > 0)
                        {
                            // The same filters and user code are repeated, followed by
                            // GrdMgr.BeginCount and GrdMgr.EndCount, the bounds of the page to
                            // return.
                            BrickControlService.Begin("ReadEmpresaBCtlByFiltroAndExternalAttributesPagination"
                                , readEmpresasBCtlPaginationCallback
                                , null
                                , new object[] {
                                        FiltroPais
                                        , FiltroProv
                                        , FiltroPob
                                        , FiltroCP
                                        , SelectionCombo.Key
                                        , ((Usuario)UserInfo.CurrentUser).Codigo
                                        , this.GrdMgr.BeginCount
                                        , this.GrdMgr.EndCount });
                        }
                        else
                        {
                            // With no rows, the load ends here and the grid source is left as it
                            // was.
                            base.IsBusy = false;
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    base.IsBusy = false;
                    MsgException = Mensajes.@get("B092");
                }
            });
        }

        #endregion

        #region 02. Grid

        /// <summary>
        /// Configures GrdMgr as a read-only, paged, sortable and groupable grid and starts it. Call
        /// it after GrdMgr is assigned and before loadEmpresas.
        /// </summary>
        public void initGridEmpresas(XamWebGridPager xamWebGridPager)
        {
            try
            {
                this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
                this.GrdMgr.PageSize = Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosInforme;
                this.GrdMgr.Autosave = false;
                this.GrdMgr.AllowPagination = true;
                this.GrdMgr.AllowRecordFilter = true;
                this.GrdMgr.AllowSorting = true;
                this.GrdMgr.AllowGroupBy = true;
                this.GrdMgr.UseAddRowFeature = false;
                this.GrdMgr.AllowDelete = false;
                this.GrdMgr.AllowSumary = true;

                // Columns are rebuilt on each call. The first argument names the EmpresaBCtl
                // property shown, which is the type later passed to SetSource.
                this.GrdMgr.ClearColumns();
                this.GrdMgr.addColumn("EmpresaToString", "", "", Translator.Translate("Nombre"), false, true, 350, 200);
                this.GrdMgr.addColumn("Cif", "", "", Translator.Translate("Identificador Fiscal"), false, true, 350, 200);
                this.GrdMgr.addColumn("Domicilio", "", "", Translator.Translate("Dirección"), false, true, 350, 200);
                this.GrdMgr.addColumn("CodigoPostal", "", "", Translator.Translate("Código Postal"), false, true, 150, 160);
                this.GrdMgr.addColumn("NomPoblacionEmpresa", "", "", Translator.Translate("Población"), false, true, 300, 150);
                this.GrdMgr.addColumn("Provincia_CodigoProvincia", "", "", Translator.Translate("Estado/Provincia"), false, true, 300, 150);
                this.GrdMgr.addColumn("Pais_CodigoPais", "", "", Translator.Translate("País"), false, true, 300, 150);
                this.GrdMgr.addColumn("Telefono", "", "", Translator.Translate("Teléfono"), false, true, 300, 150);
                this.GrdMgr.addColumn("Fax", "", "", Translator.Translate("Fax"), false, true, 300, 150);
                this.GrdMgr.addColumn("EmpWww", "", "", Translator.Translate("Sitio Web"), false, true, 300, 150);
                this.GrdMgr.addColumn("MonedaLegal", "", "", Translator.Translate("Moneda Legal"), false, true, 250, 180);

                this.GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Final step of loadEmpresas. IsBusy is cleared first, so it drops whether the reply
        /// succeeds or fails.
        /// </summary>
        private void readEmpresasBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The new container replaces the field, so the next loadEmpresas clears
                        // this same object.
                        _containerEmpresas = clientEventArgs.LoadResult<BusinessContainer<EmpresaBCtl>>();
                        this.GrdMgr.SetSource(typeof(EmpresaBCtl), _containerEmpresas);
                        this.GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    base.IsBusy = false;
                    MsgException = Mensajes.@get("B092");
                }
            });
        }

        #endregion

        #region 03. procesarMensaje

        /// <summary>
        /// Procesar las Funciones al llamar a InformMessage
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            // Does nothing when no handler is subscribed.
            if (this.OnMessageError != null)
            {
                this.OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        #endregion

        #region 04. Imprimir
        public void Imprimir()
        {
            try
            {
                // Printing runs only when the last load counted at least one row.
                if (this.GrdMgr.TotalCount > 0)
                {
                    base.IsBusy = true;

                    // Index 0 is the report title, and indexes 1 to 12 are the printed column
                    // headers, starting with Código.
                    string[] titulos = new string[13];
                    titulos[0] = Translator.Translate("Listado de Empresas");
                    titulos[1] = Translator.Translate("Código");
                    titulos[2] = Translator.Translate("Nombre");
                    titulos[3] = Translator.Translate("Identificador \nFiscal");
                    titulos[4] = Translator.Translate("Dirección");
                    titulos[5] = Translator.Translate("Código \nPostal");
                    titulos[6] = Translator.Translate("Población");
                    titulos[7] = Translator.Translate("Estado/ \nProvincia");
                    titulos[8] = Translator.Translate("País");
                    titulos[9] = Translator.Translate("Teléfono");
                    titulos[10] = Translator.Translate("Fax");
                    titulos[11] = Translator.Translate("Sitio Web");
                    titulos[12] = Translator.Translate("Moneda Legal");

                    // Six filters in fixed positions: country, province, town, postal code, status
                    // key and the user's Codigo, matching the order used by the load requests.
                    string[] items = new string[6];
                    items[0] = FiltroPais;
                    items[1] = FiltroProv;
                    items[2] = FiltroPob;
                    items[3] = FiltroCP;
                    items[4] = SelectionCombo.Key;
                    items[5] = ((Usuario)UserInfo.CurrentUser).Codigo;

                    // Arguments are positional: report name, user name, headers, filters, the row
                    // count from the last load, and two nulls.
                    BrickControlService.Begin("ImprimirInformeBC", imprimirCallback, null, new object[] { "Empresas", 
                                                                                                            Zalvovex.BrickControl.Auxiliares.UserInfo.UserName,
                                                                                                            titulos,
                                                                                                            items,
                                                                                                            this.GrdMgr.TotalCount,
                                                                                                            null,
                                                                                                            null });
                }
            }
            catch (Exception ex)
            {
                base.IsBusy = false;
                MsgException = Translator.Translate("Error al imprimir listado de Empresas");
            }
        }

        /// <summary>
        /// IsBusy is cleared on every reply. A non-empty string result is the address of the
        /// generated document and is opened in a new window.
        /// </summary>
        private void imprimirCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    base.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string urlDocument = clientEventArgs.LoadResult<string>();
                        if (urlDocument != string.Empty)
                        {
                            // Out of browser, a hyperlink button is clicked from code instead of
                            // navigating through HtmlPage.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                // Navigation to fix outbrowser
                                MyHyperlinkButton link = new MyHyperlinkButton();
                                link.NavigateUri = new Uri(urlDocument);
                                link.TargetName = "_blank";
                                link.ClickMe();
                            }
                            else
                            {
                                System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(urlDocument), "blank");
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                        }
                    }
                    else
                    {
                        base.IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    // All failures, including a fault reply, show the same translated print-error
                    // text.
                    MsgException = Translator.Translate("Error al imprimir listado de Empresas");
                }
            });
        }
        #endregion

        #endregion
    }
}
