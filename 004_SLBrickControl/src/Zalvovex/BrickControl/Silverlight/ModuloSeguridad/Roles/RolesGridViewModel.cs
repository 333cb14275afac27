/*
 * Lists roles in a paged, filterable grid driven by GrdMgr, which is assigned from outside.
 * loadRoles asks the server how many roles match Filtro. Its callback then requests the rows
 * between the grid's BeginCount and EndCount. The page callback sets the grid source on the UI
 * thread and raises OnLoadRoles. Additions and deletions are committed through Save, which calls
 * the grid's Confirm. A successful server delete reloads the list.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;

using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;


using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Seguridad;


using Zalvovex.WCFClientCommons;

using Zalvovex.BrickControl.Presentation.Mensajes;



namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Roles
{
    public class RolesGridViewModel : ViewModelBase
    {

        #region Atributos privados

        /// <summary>
        /// Column keys; they match the RolBCtl properties Codigo and Denominacion used by the
        /// editor.
        /// </summary>
        public const string COL_CODIGO = "Codigo";
        private const string COL_DENOMINACION = "Denominacion";
        private string _textBoxSearchText;
        private BusinessContainer<RolBCtl> _rolContainer;
        /// <summary>
        /// Role chosen for deletion by deleteRolBCtl; initGrid resets it to null.
        /// </summary>
        private RolBCtl _rol;

        /// <summary>
        /// Raised after a page of roles has been placed in the grid.
        /// </summary>
        public event EventHandler OnLoadRoles;


        /// <summary>
        /// Grid Manager
        /// </summary>
        public Presentation.GridManager.GridManager GrdMgr { get; set; }

        /// <summary>
        /// Filtro del grid
        /// </summary>
        public string Filtro
        {
            get
            {
                return _textBoxSearchText;
            }

            // Sent as the filter of both the count and the page query. The change notification is
            // raised under the name TextBoxSearchText, not Filtro.
            set
            {
                
                _textBoxSearchText = value;
                OnPropertyChanged("TextBoxSearchText");
            }
        }
        #endregion

        #region Constructor RolesGridViewModel


        /// <summary>
        /// Starts idle with an empty filter, which the count and page calls send as it is.
        /// </summary>
        public RolesGridViewModel()
        {
            IsBusy = false;
            Filtro = string.Empty;
            _rolContainer = new BusinessContainer<RolBCtl>();
        }
        #endregion
        #region Métodos Públicos
         
        #region initGrid
        /// <summary>
        /// Rebuilds the grid layout from scratch. Filtering, sorting, grouping and paging are
        /// switched on, and the page size comes from the current user's setting. The code gets a
        /// hyperlink column and the description a plain column. Pagination is begun before Start.
        /// </summary>
        public void initGrid()
        {
            try
            {
                GrdMgr.ClearColumns();
                _rol = null;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.Autosave = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSumary = false;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
                GrdMgr.UseAddRowEnd = true;
                GrdMgr.AllowPagination = true;
                GrdMgr.addHyperLinkColumn(COL_CODIGO, string.Empty, string.Empty, "Código", "Entidad", true, true, 10, 100, true);
                GrdMgr.addColumn(COL_DENOMINACION, string.Empty, string.Empty, "Descripción", false, true, 20, 250);
                GrdMgr.BeginPagination();
                GrdMgr.Start();
    
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region loadRoles

        /// <summary>
        /// Only starts the chain; IsBusy stays true until the page callback or an error path clears
        /// it.
        /// </summary>
        public void loadRoles()
        {
            try
            {
                BrickControlService.Begin("CountRolBCtl", countRolesBCtlCallback, null, new object[] { Filtro});
                IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
            return;
        }
        #endregion

        #region getSelectedObject
        /// <summary>
        /// Returns the grid's selection or null; if an exception occurs it is reported and null is
        /// returned.
        /// </summary>
        public BusinessObject getSelectedObject()
        {
            BusinessObject businessObject = null;
            try
            {
                businessObject = GrdMgr.GetSelectedObject() == null ? null : GrdMgr.GetSelectedObject();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
            return businessObject;
        }
        #endregion

        #region addRolBCtl
        /// <summary>
        /// Only a New role is added to the grid, with duplicate-key checking turned on for the
        /// loaded container. Roles in any state then get a refresh, locked key editing and a
        /// confirm.
        /// </summary>
        public void addRolBCtl(RolBCtl rol)
        {
            try
            {
                if (rol.PersistenceState == PersistenceStateEnum.New)
                {
                    _rolContainer.CheckDuplicatedKeys = true;
                    GrdMgr.Add(rol);
                }
               
                GrdMgr.Refresh();
                GrdMgr.AvoidEditingKeys = true;
                Save();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region deleteRolBCtlFromGrid
        public void deleteRolBCtlFromGrid()
        {
            try
            {
                GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region deleteRolBCtl
        /// <summary>
        /// Marks the role for deletion and confirms it through the grid; the role stays in _rol for
        /// existsAsociacionRolUsuarioBCtlCallback.
        /// </summary>
        public void deleteRolBCtl(RolBCtl rol)
        {
            try
            {
                _rol = rol;
                rol.PersistenceState = PersistenceStateEnum.MarkedForDeletion;
                Save();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region save
        /// <summary>
        /// Shared commit step for adds and deletes: ActionGrid is cleared before Confirm.
        /// </summary>
        private void Save()
        {
            try
            {
                GrdMgr.ActionGrid = false;
                GrdMgr.Confirm();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        #endregion

        #region HasDataChanged
        /// <summary>
        /// Pass-through to the grid's change flag.
        /// </summary>
        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }
        #endregion

        #region HasDataError
        /// <summary>
        /// Pass-through to the grid's error flag.
        /// </summary>
        public bool HasDataError()
        {
            return GrdMgr.HasDataError;
        }
        #endregion

        #region resetPagination

        /// <summary>
        /// Restarts paging in the grid; it does not request data by itself.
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
        #endregion

        #endregion

        #region Métodos privados

        #region existsAsociacionRolUsuarioBCtlCallback
        /// <summary>
        /// Deletes on the server only when the role has no user association and _rol is set. When
        /// an association exists, the role receives an external error and nothing is deleted.
        /// </summary>
        private void existsAsociacionRolUsuarioBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {

            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    bool bExiste = (bool)clientEventArgs.ReturnValue;
                    if (_rol != null && bExiste == false)
                    {
                        BrickControlService.Begin("DeleteRolBCtl", deleteRolBCtlCallback, null, new object[] { _rol });
                    }
                    else if (bExiste==true)
                    {
                        _rol.AddExternalError(string.Empty, Utility.Translator.Translate("No se pudo borrar, está asociado a un usuario."));
                        IsBusy = false;
                    }
                }
                else
                {
                    IsBusy = false;
                    Exception detail = clientEventArgs.ReturnValue as Exception;
                    InformException = detail;
                }
            }
            );
        }
        #endregion

        #region countRolesBCtlCallback
        /// <summary>
        /// The success path is not queued on the UI thread. It stores the count in TotalCount and
        /// requests the page with the grid's current BeginCount and EndCount. On failure IsBusy is
        /// cleared on the UI thread, while the exception is reported directly.
        /// </summary>
        private void countRolesBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                BrickControlService.Begin("ReadRolBCtlPagination", readRolesBCtlPaginationCallback, null, new object[] { Filtro, GrdMgr.BeginCount, GrdMgr.EndCount});
            }
            else
            {
                UiThread.BeginInvoke(() =>
                {
                    IsBusy = false;

                }
                );
                Exception detail = clientEventArgs.ReturnValue as Exception;
                InformException = detail;
            }
        }
        #endregion

        #region readRolesBCtlPaginationCallback
        /// <summary>
        /// Replaces _rolContainer with the loaded page and makes it the grid source with key
        /// editing locked. On failure the result is read as a FaultException.
        /// </summary>
        private void readRolesBCtlPaginationCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {

            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    _rolContainer = clientEventArgs.LoadResult<BusinessContainer<RolBCtl>>();
                    GrdMgr.SetSource(typeof(RolBCtl), _rolContainer);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                    if (OnLoadRoles != null)
                        OnLoadRoles(sender, null);
                }
                else
                {
                    FaultException detail = clientEventArgs.LoadResult<FaultException>();
                    InformException = detail;
                }

            }
            );
        }
        #endregion
        
        #region deleteRolBCtlCallback
        /// <summary>
        /// After a successful server delete, the count and the page are reloaded, and the page
        /// callback clears IsBusy.
        /// </summary>
        private void deleteRolBCtlCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    loadRoles();
                }
                else
                {
                    IsBusy = false;
                    Exception detail = clientEventArgs.ReturnValue as Exception;
                    InformException = detail;
                }

            }
            );
        }
       #endregion
      
        #endregion
    }

}
