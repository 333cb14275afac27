/*
 * Loads and edits tax types (TipoIva) in a paged grid that is driven through a GridManager, which
 * the owning view has to assign before any method here runs. initGridTiposIva rebuilds the
 * columns. loadTiposIva then starts a chain of two service calls: a filtered count, then, on the
 * UI thread, a request for one page whose bounds come from the grid manager. The page result is
 * bound to the grid. IsBusy is raised when the chain starts and lowered when it fails or when the
 * page arrives. confirmar passes pending edits to the grid manager only when there are changes and
 * no row has errors.
 */
using System;
using System.Windows.Threading;
using Infragistics.Controls.Grids;
using System.Windows;
using Zalvovex.BrickControl.ViewModel;
using System.Windows.Browser;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;
using System.ServiceModel;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.IVAs
{
    public class IVAsViewModel : ViewModelBase
    {
        #region Propiedades
        /// <summary>
        /// Every method dereferences this, so it must be assigned before any of them is called.
        /// </summary>
        public GridManager GrdMgr { get; set; }
        #endregion

        #region Variables
        /// <summary>
        /// Holds the page most recently returned by the service; it is the object set as the grid's
        /// source.
        /// </summary>
        private BusinessContainer<TipoIva> containerTipoIva;
        /// <summary>
        /// The same filter value is sent to both the count call and the page call, so the total and
        /// the page rows match; setting it raises a change notification.
        /// </summary>
        public string Filtro
        {
            get { return (filtro); }
            set { filtro = value; OnPropertyChanged("Filtro"); }
        }
        private string filtro = string.Empty;

        // Columnas grid tipos de IVA
        private const string COL_CODIGO = "Codigo";
        private const string COL_DESCRIPCION = "Descripcion";
        private const string COL_PORCENTAJE = "Porcentaje";
        private const string COL_RECARGO = "Recargo";
        private const string COL_IGIC = "IGIC";
        private const string COL_IVANODEDUC = "EstadoIvaNoDeduc";
        private const string COL_RETENCION = "Retencion";
        #endregion
        #region Constructores/Destructores
        public IVAsViewModel()
        {

        }
        #endregion
        #region Metodos
        /// <summary>
        /// Clears the columns before adding them, so calling it again rebuilds the grid instead of
        /// adding duplicate columns; the page size is taken from the current user's settings.
        /// </summary>
        public void initGridTiposIva()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            GrdMgr.addColumn(COL_CODIGO, string.Empty, string.Empty, Utility.Translator.Translate("Código"), true, false, 2, 100);
            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, false, 30, 250);
            GrdMgr.addDecimalColumn(COL_PORCENTAJE, string.Empty, string.Empty, Utility.Translator.Translate("% IVA"), false, false, false, 3, 2, 160);

            // Start is called only after every setting and column is in place.
            GrdMgr.Start();
        }
        /// <summary>
        /// Only starts the count request; the rows arrive later through CountTipoIvaCallback and
        /// then ReadTipoIvaPaginationCallback. If Begin throws, IsBusy is left unchanged and only
        /// the message is set.
        /// </summary>
        public void loadTiposIva()
        {
            try
            {
                BrickControlService.Begin("CountTipoIva", CountTipoIvaCallback, null, Filtro);
                IsBusy = true;
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }
        private void CountTipoIvaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work is marshalled onto UiThread because it updates the grid and bound
            // properties, which Silverlight allows only on the UI thread.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // The service reports failure by returning an exception object rather than
                    // throwing. It is rethrown so the catch below handles it; any other exception
                    // type fails the cast and is caught the same way.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The total is stored before the second call, which sends the filter
                        // together with the grid manager's current BeginCount and EndCount as the
                        // page bounds.
                        GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadTipoIvaPagination", ReadTipoIvaPaginationCallback, null, Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {
                    // The page request never starts on this path, so busy has to be cleared here
                    // or it would stay set.
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al refrescar.");
                }
            });
        }
        private void ReadTipoIvaPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared before the result is checked, so the busy state ends on both success
                    // and failure.
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        containerTipoIva = clientEventArgs.LoadResult<BusinessContainer<TipoIva>>();
                        GrdMgr.SetSource(typeof(TipoIva), containerTipoIva);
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
        /// <summary>
        /// Does nothing, and shows no message, when nothing has changed or when any row has a data
        /// error.
        /// </summary>
        public void confirmar()
        {
            try
            {
                if (GrdMgr.HasDataChanged && !GrdMgr.HasDataError)
                {
                    GrdMgr.Confirm();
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
