/*
 * Holds the data, search text and grid setup for the ObraTipo window. The GridManager shows one
 * editable column with paging and is bound to a BusinessContainer of rows. load chains two service
 * calls, each handled on the UI thread. CountObraTipo sets the grid's total count, then
 * ReadObraTipoPagination fetches the rows between BeginCount and EndCount and rebinds the grid.
 * confirmar pushes grid edits through GrdMgr.Confirm, and the window answers ConfirmDone with
 * another load. Service failures come back as exception values and are shown in an error message
 * box.
 */
using System;
using System.ServiceModel;
using System.Windows.Controls;

using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras
{
    public class ObraTipoViewModel : ViewModelBase
    {
        #region Atributos

        /// <summary>
        /// Assigned from outside before initGrid. Every other member uses it without a null check.
        /// </summary>
        private GridManager gridManager;
        private String _textBoxSearchText;

        #endregion

        #region Propiedades de Columnas
        // Constantes de columna.
        private const String COL_DESCRIPCION = "Nombre";
        #endregion

        #region Propiedades Públicas

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        public Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraTipo ObraTipoSelected
        {
            get
            {
                // Returns the grid's selected object cast to ObraTipo, or null when nothing is
                // selected.
                if (GrdMgr.GetSelectedObject() != null)
                {
                    return (Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraTipo)GrdMgr.GetSelectedObject();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sent as the filter to both the count call and the page read, so both use the same
        /// search.
        /// </summary>
        public String TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                this.OnPropertyChanged("TextBoxSearchText");
            }
        }

        #endregion

        #region Contenedores

        /// <summary>
        /// Public because the window reads it on closing. Each page read replaces it with a new
        /// instance, so read the field itself rather than keeping a reference.
        /// </summary>
        public BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraTipo> _container = new BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraTipo>();

        #endregion


        public ObraTipoViewModel()
        {
            this.IsBusy = false;
            this.TextBoxSearchText = String.Empty;
        }

        /// <summary>
        /// Sets the grid options and the page size (the current user's NumeroRegistrosGrid) and
        /// adds the column. Pagination is then reset to the first page, the manager is started, and
        /// the current container is bound as the source before the first refresh.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            this.GrdMgr.ClearColumns();

            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            this.GrdMgr.UseAddRowFeature = true;
            this.GrdMgr.PagerXamWebGrid = xamWebGridPager;
            this.GrdMgr.PageSize = BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosGrid;

            // COL_DESCRIPCION names the bound property and also serves as the translation key for
            // the header.
            this.GrdMgr.addColumn(COL_DESCRIPCION, String.Empty, String.Empty, Utility.Translator.Translate(COL_DESCRIPCION), false, false, 50, 440);

            this.GrdMgr.BeginPagination();

            this.GrdMgr.Start();

            this.GrdMgr.SetSource(typeof(ObraTipo), _container);

            this.GrdMgr.AvoidEditingKeys = true;

            this.GrdMgr.Refresh();
        }

        #region Comunication

        // Cargar registros.
        public void load()
        {
            try
            {
                if (this.IsBusy == false)
                {
                    this.IsBusy = true;
                }
                // Only the count is requested here. The rows are requested from its callback,
                // after TotalCount is updated, so BeginCount and EndCount are read against the new
                // total.
                BrickControlService.Begin("CountObraTipo", this.CountObraTipoCallback, null, this.TextBoxSearchText, true);
            }
            catch (Exception ex)
            {
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK).Show();
            }
        }

        private void CountObraTipoCallback(Object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Both callbacks post their work through UiThread because they touch the grid and the
            // bound IsBusy flag.
            this.UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // On success ReturnValue carries the matching row count, unboxed to int.
                    this.GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                    BrickControlService.Begin("ReadObraTipoPagination", this.ReadObraTipoPaginationCallback, null, this.TextBoxSearchText, true, this.GrdMgr.BeginCount, this.GrdMgr.EndCount);
                }
                else
                {
                    // IsBusy is cleared here only on failure. On success it stays set until the
                    // page-read callback finishes.
                    this.IsBusy = false;
                    Exception faultAuth = (Exception)clientEventArgs.ReturnValue;
                    new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), faultAuth.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK).Show();
                }
            });

        }

        private void ReadObraTipoPaginationCallback(Object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                // Cleared first, so the busy state ends whether the read succeeded or failed.
                this.IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    _container.Clear();

                    // The container returned by the service replaces the field. The grid is
                    // pointed at the new instance and then refreshed.
                    _container = clientEventArgs.LoadResult<BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraTipo>>();

                    this.GrdMgr.SetSource(typeof(ObraTipo), _container);
                    this.GrdMgr.Refresh();

                }
                else
                {
                    Exception faultAuth = (Exception)clientEventArgs.ReturnValue;
                    new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), faultAuth.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK).Show();
                }
            });
        }

        // Al refrescar resetear la página buscada a la primera.
        public void resetPagination()
        {
            // Returns the pager to the first page. Callers run this before load whenever the
            // filter or search changes.
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        #endregion


        protected override void OnDispose()
        {
            base.OnDispose();
        }

        // Guardar grid.
        public void confirmar()
        {
            try
            {
                // Does nothing when there are no edits, and IsBusy is left untouched. The
                // follow-up reload comes from the manager's ConfirmDone event.
                if (this.GrdMgr.HasDataChanged)
                {
                    this.IsBusy = true;

                    this.GrdMgr.Confirm();
                }        
            }
            catch (Exception ex)
            {
                // Clears the busy state set above when Confirm throws, so the window does not stay
                // busy.
                this.IsBusy = false;
                new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        ///  Establece los valores por defecto de la nueva linea añadida al grid.
        /// </summary>
        /// <param name="cellData"></param>
        internal void SetValoresPorDefecto(object cellData)
        {
            // Data that is not an ObraTipo is ignored.
            Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraTipo objeto = cellData as Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraTipo;
            if (objeto != null)
            {
                // The seed is the clock ticks cast to int. Next(99999) gives an Id from 0 to
                // 99998, and the row is marked New so confirming treats it as an insert.
                Random random = new Random((int)DateTime.Now.Ticks);
                objeto.Id = random.Next(99999);
                objeto.PersistenceState = PersistenceStateEnum.New;
            }
        }
     }
}
