/*
 * Loads company records into a paged grid and keeps that grid in step with edits made elsewhere. A
 * load asks the service for a count filtered by the search text, the current user's code and the
 * active/inactive combo key. The count callback stores the total in the grid and then requests one
 * page, and the page callback binds the returned container to the grid. GrdMgr must be assigned
 * and initGridEmpresas called before any load. After a save or delete, the stored container is
 * patched directly instead of being reloaded. Service callbacks switch to the UI thread and turn
 * failures into translated MsgException text or an InformException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class EmpresasGridViewModel : ViewModelBase
    {
        #region Campos privados

	    /// <summary>
	    /// Handler kept by editarEmpresa and raised by readEmpresaBCtlCallback; only the latest one
	    /// is kept, so if two edit requests overlap, both results go to the last handler.
	    /// </summary>
	    private EventHandler<ViewModelEventArgs>
            OnNotifyEmpresaInfoCompleta;

	    /// <summary>
	    /// Page last returned by the service, assigned only in readEmpresaBCtlPaginationCallback;
	    /// actualizarInfoListadoEmpresas, eliminarInfoListadoEmpresas and confirmDeleteEmpresas
	    /// need a page to have been loaded first.
	    /// </summary>
	    private BusinessContainer<EmpresaBCtl> empresaBCtlContainer;

        #endregion
        #region Constantes

        /// <summary>
        /// Names of the EmpresaBCtl properties bound to the grid columns in initGridEmpresas.
        /// </summary>
        public const string EMPRESA = "EmpresaToString";
        private const string EMPRESA_CIF = "Cif";
        private const string EMPRESA_COLOR = "ColorEmpresa";
        private const string EMPRESA_MONEDA = "MonedaToString";
        private const string EMPRESA_PAIS = "PaisToString";

        #endregion

        private string textBoxSearchText;
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;

        #region Propiedades

        /// <summary>
        /// Every grid and load member dereferences this, so it must be set before initGridEmpresas
        /// or any load.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        public string TextBoxSearchText
        {
            get { return textBoxSearchText; }
            set
            {
                textBoxSearchText = value;
                OnPropertyChanged("TextBoxSearchText");
            }
        }

        /// <summary>
        /// Retorna la empresa seleccionada
        /// </summary>
        public EmpresaBCtl EmpresaBCtlSelected
        {
            // Null when nothing is selected; the cast throws if the selected object is not an
            // EmpresaBCtl.
            get
            {
                if (GrdMgr.GetSelectedObject() != null)
                    return (EmpresaBCtl)GrdMgr.GetSelectedObject();
                return null;
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get
            {
                return _itemsCombo;
            }
        }

        public KeyValuePair<string, string> SelectionCombo
        {
            get
            {
                return (_sel);
            }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }
        
        #endregion

        /// <summary>
        /// The combo keys stay untranslated and are what the service receives, while the values are
        /// translated for display; selecting the first item means the first load asks for
        /// "Activos".
        /// </summary>
        public EmpresasGridViewModel()
        {
            IsBusy = false;
            TextBoxSearchText = string.Empty;

            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("Activos", Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Utility.Translator.Translate("Inactivos")));
            SelectionCombo = ItemsCombo[0];
        }

        /// <summary>
        /// Sets the grid options and columns, then calls Start, so the columns exist before the
        /// grid begins.
        /// </summary>
        public void initGridEmpresas()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            // Page size is taken from the logged-in user's settings, which fixes how many rows
            // each page request covers.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            // The company name is the only hyperlink column; the other columns are plain or colour
            // columns with fixed widths.
            GrdMgr.addHyperLinkColumn(EMPRESA, string.Empty, string.Empty, Utility.Translator.Translate("Empresa"), "Entidad", false, true, 175, 175, true);
            GrdMgr.addColumn(EMPRESA_CIF, string.Empty, string.Empty, Utility.Translator.Translate("Identificador Fiscal"), false, true, 155, 155);
            GrdMgr.addColorColumn(EMPRESA_COLOR, string.Empty, string.Empty, Utility.Translator.Translate("Color"), 80);
            GrdMgr.addColumn(EMPRESA_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda Base"), false, true, 155, 155);
            GrdMgr.addColumn(EMPRESA_PAIS, string.Empty, string.Empty, Utility.Translator.Translate("País"), false, true, 175, 175);

            GrdMgr.Start();
        }


        /// <summary>
        /// Restarts paging on the grid; a failure goes to InformException, not to a translated
        /// message.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Starts the count-then-page chain and shows the busy state; IsBusy is set only after
        /// Begin returns, so a throwing Begin leaves it false. The page callback or a failed count
        /// clears it.
        /// </summary>
        public void loadEmpresas()
        {
            try
            {
                BrickControlService.Begin("CountEmpresaBCtl", countEmpresaBCtlCallback, null, TextBoxSearchText, UserInfo.CurrentUser.Codigo, SelectionCombo.Key);
                IsBusy = true;
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al cargar empresas.");
            }
        }

        /// <summary>
        /// Same request as loadEmpresas but without setting IsBusy, so a reload runs with no busy
        /// indicator; the page callback still sets IsBusy to false.
        /// </summary>
        public void reloadEmpresas()
        {
            try
            {
                BrickControlService.Begin("CountEmpresaBCtl", countEmpresaBCtlCallback, null, TextBoxSearchText, UserInfo.CurrentUser.Codigo, SelectionCombo.Key);
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al cargar empresas.");
            }
        }

        /// <summary>
        /// First step of the chain, run on the UI thread because it touches the grid and the bound
        /// properties.
        /// </summary>
        private void countEmpresaBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A failed call arrives as an Exception in ReturnValue; it is cast and
                    // rethrown so the catch below clears IsBusy and shows the message. A
                    // non-FaultException fails the cast and lands in the same catch.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);

                        // The page bounds are read from the grid after TotalCount is assigned,
                        // with the same search text, user and combo key as the count, so the page
                        // matches the total.
                        BrickControlService.Begin("ReadEmpresaBCtlPagination", readEmpresaBCtlPaginationCallback, null, TextBoxSearchText, GrdMgr.BeginCount, GrdMgr.EndCount,UserInfo.CurrentUser.Codigo, SelectionCombo.Key);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar empresas.");
                }
            });
        }

        private void readEmpresaBCtlPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared before the result is checked, so the busy state ends on success and
                    // on failure.
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        empresaBCtlContainer = clientEventArgs.LoadResult<BusinessContainer<EmpresaBCtl>>();
                        GrdMgr.SetSource(typeof(EmpresaBCtl), empresaBCtlContainer);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        // Service faults go to InformException; only unexpected errors get the
                        // generic translated message.
                        var fault = clientEventArgs.LoadResult<FaultException>();
                        InformException = fault;
                    }
                }
                catch (Exception)
                {
                    MsgException = Utility.Translator.Translate("Error al cargar empresas.");
                }

            });
        }

        /// <summary>
        /// Método que llama al servicio para obtener la información de la empresa seleccionada
        /// </summary>
        public void editarEmpresa(EventHandler<ViewModelEventArgs> OnNotifyEmpresaInfoCompleta)
        {
            try
            {
                if (EmpresaBCtlSelected != null)
                {
                    this.OnNotifyEmpresaInfoCompleta = OnNotifyEmpresaInfoCompleta;
                    BrickControlService.Begin("ReadEmpresaBCtlConImagenPorDefecto", readEmpresaBCtlCallback, null,
                                              EmpresaBCtlSelected.CodEmpresa);
                }
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al cargar la empresa.");
            }

        }

        private void readEmpresaBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var empresaBCtl = clientEventArgs.LoadResult<EmpresaBCtl>();
                        // Without a stored handler the loaded company is discarded.
                        if (OnNotifyEmpresaInfoCompleta != null)
                        {
                            var empresaViewModelEventArgs = new ViewModelEventArgs(empresaBCtl);
                            OnNotifyEmpresaInfoCompleta(this, empresaViewModelEventArgs);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.LoadResult<FaultException>();
                    }
                }
                catch (Exception)
                {
                    MsgException = Utility.Translator.Translate("Error al cargar la empresa.");
                }
            });
        }

        /// <summary>
        /// Merges a saved company into the loaded page; a null company or one with an empty
        /// CodEmpresa is ignored.
        /// </summary>
        public void actualizarInfoListadoEmpresas(EmpresaBCtl empresaBCtlSaved, CodigoPostalInfo codigoPostalInfo)
        {
            if ((empresaBCtlSaved != null) && (!string.IsNullOrEmpty(empresaBCtlSaved.CodEmpresa)))
            {
                // Postal data overrides the country and marks the company Updated before it is
                // merged.
                if (codigoPostalInfo != null)
                {
                    empresaBCtlSaved.PaisDeEmpresa = codigoPostalInfo.CodPais;
                    empresaBCtlSaved.NomPaisEmpresa = codigoPostalInfo.NomPais;
                    empresaBCtlSaved.PersistenceState = PersistenceStateEnum.Updated;
                }
                var agregar = true;
                foreach (EmpresaBCtl empr in empresaBCtlContainer)
                {
                    // The match uses EmpresaBCtl.Equals; the fields shown in the grid are copied
                    // onto the row that is already listed, and that row is marked unchanged. This
                    // branch does not call Refresh.
                    if (empr.Equals(empresaBCtlSaved))
                    {
                        empr.EmpCodM = empresaBCtlSaved.EmpCodM;
                        empr.Denominacion = empresaBCtlSaved.Denominacion;
                        empr.Cif = empresaBCtlSaved.Cif;
                        empr.Rojo = empresaBCtlSaved.Rojo;
                        empr.Verde = empresaBCtlSaved.Verde;
                        empr.Azul = empresaBCtlSaved.Azul;
                        empr.MonedaLegal = empresaBCtlSaved.MonedaLegal;
                        empr.MonedaDesc = empresaBCtlSaved.MonedaDesc;
                        empr.PaisDeEmpresa = empresaBCtlSaved.PaisDeEmpresa;
                        empr.NomPaisEmpresa = empresaBCtlSaved.NomPaisEmpresa;
                        empr.setAllUnchanged();
                        agregar = false;
                        break;
                    }
                }
                // No listed row matched, so the company is appended to the current page and the
                // grid is refreshed to show it.
                if (agregar)
                {
                    empresaBCtlContainer.Add(empresaBCtlSaved);
                    GrdMgr.Refresh();
                }
            }
        }

        /// <summary>
        /// Actualizamos el listado al eliminar una empresa
        /// </summary>
        /// <param name="empresaBCtl">Empresa eliminada</param>
        public void eliminarInfoListadoEmpresas(EmpresaBCtl empresaBCtl)
        {
            // A null company is ignored; otherwise it is removed from the page and the grid is
            // refreshed.
            if (empresaBCtl != null)
            {
                empresaBCtlContainer.Remove(empresaBCtl);
                GrdMgr.Refresh();
            }
        }

        /// <summary>
        /// Deletion goes through the grid; changes are sent to the service only by
        /// confirmDeleteEmpresas.
        /// </summary>
        public void deleteEmpresas()
        {
            try
            {
                GrdMgr.Delete();
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al eliminar empresas.");
            }
        }

        /// <summary>
        /// Marks every row not flagged Deleted as Updated, then has the grid confirm; IsBusy is
        /// raised after Confirm returns and is not cleared here.
        /// </summary>
        public void confirmDeleteEmpresas()
        {
            try
            {
                foreach(EmpresaBCtl empresaBCtl in empresaBCtlContainer)
{
                    if (empresaBCtl.PersistenceState != PersistenceStateEnum.Deleted)
                        empresaBCtl.PersistenceState = PersistenceStateEnum.Updated;
                }

                GrdMgr.Confirm();
                IsBusy = true;
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al eliminar empresas.");
            }
        }
        
    }
}
