/*
 * Backs a paged, editable grid of TipoArchivo records. The view must assign GrdMgr first, and then
 * initGrid defines the columns and paging. load asks the service for the number of records that
 * match TextBoxSearchText. countCallback stores that number as the grid total and requests the
 * page from GrdMgr.BeginCount to EndCount, and readCallback swaps in the returned container and
 * rebinds the grid. Save rechecks flagged items and hands pending edits to GrdMgr.Confirm, and
 * SetValoresPorDefecto prepares newly added rows.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.UserControls.Busquedas.TiposArchivo
{
    public class TipoArchivoViewModel : ViewModelBase
    {
        /// <summary>
        /// Every method here uses GrdMgr without a null check, so the view must assign it before
        /// calling initGrid, load, resetPagination or Save.
        /// </summary>
        private GridManager gridManager;

        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }


        public TipoArchivo TipoArchivoSelected
        {
            get
            {
                // Returns null when no row is selected; otherwise the selected object is cast to
                // TipoArchivo.
                if (GrdMgr.GetSelectedObject() != null)
                    return (TipoArchivo)GrdMgr.GetSelectedObject();
                else return null;
            }
        }

        #region Propiedades
        /// <summary>
        /// Texto de la caja de texto de búsqueda
        /// </summary>
        private string _textBoxSearchText;
        public string TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                OnPropertyChanged("TextBoxSearchText");
            }
        }
        #endregion


        /// <summary>
        /// Keys of the two grid columns added in initGrid.
        /// </summary>
        const string COL_DESCRIPCION = "Descripcion";
        const string COL_VENCIMIENTO = "TipoVencimiento";

        /// <summary>
        /// The collection bound to the grid. readCallback replaces it with a new instance, so hold
        /// no reference to an earlier one across a load.
        /// </summary>
        public BusinessContainer<TipoArchivo> _container = new BusinessContainer<TipoArchivo>();

        public TipoArchivoViewModel()
        {
            this.IsBusy = false;
            // An empty search text makes the first load count and read without a text filter.
            TextBoxSearchText = string.Empty;
        }

        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // The page size comes from the current user's setting, which decides the
            // BeginCount/EndCount range used when a page is read.
            GrdMgr.PageSize = BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosGrid;

            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, false, 50, 200);
            GrdMgr.addCheckColumn(COL_VENCIMIENTO, string.Empty, string.Empty, Utility.Translator.Translate("Vencimineto"), false, 200);

            // Pagination is started before the grid is bound to the still empty container, and the
            // real data arrives later through load.
            GrdMgr.BeginPagination();
            GrdMgr.Start();
            GrdMgr.SetSource(typeof(TipoArchivo), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        public void load()
        {
            try
            {
                this.IsBusy = true;
                // This only starts the asynchronous count request. IsBusy stays true until one of
                // the callbacks clears it, and this catch covers only failures thrown while
                // starting the call.
                BrickControlService.Begin("countTipoArchivoByFilter", new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(countCallback), null, TextBoxSearchText);
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), err.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                msgbox.Show();
            }
        }

        private void countCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
                {
                    // Service failures come back as an Exception in ReturnValue rather than being
                    // thrown, so each callback checks for that.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        // The page request is chained after the count so that TotalCount is set
                        // before the grid shows the page. IsBusy stays true until readCallback
                        // runs.
                        BrickControlService.Begin("readTipoArchivoByFilterPagination", new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readCallback), null, TextBoxSearchText, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                    {
                        this.IsBusy = false;
                        var error = clientEventArgs.ReturnValue as Exception;
                        ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), error.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                        msgbox.Show();
                    }
                });
        }

        private void readCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Rebinding to the new container is required because the grid was bound to
                        // the previous instance.
                        _container = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<TipoArchivo>>();
                        GrdMgr.SetSource(typeof(TipoArchivo), _container);
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        var error = clientEventArgs.ReturnValue as Exception;
                        ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), error.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                        msgbox.Show();
                    }
                });
        }

        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception e)
            {
                // Errors here are handed to the base class through InformException instead of
                // being shown in a message box.
                base.InformException = e;
            }
        }



        public void Save()
        {
            try
            {

                // Items flagged with a warning are validated again and their external errors are
                // cleared, so HasDataError reflects their current state before the check below.
                foreach (var item in _container)
                {
                    if (item.IsWarning)
                    {
                        item.IsValid();
                        item.CleanExternalErrors();
                    }
                }

                // Save does nothing when the grid has errors or has no changes, and IsBusy is left
                // as it was.
                if (!GrdMgr.HasDataError && GrdMgr.HasDataChanged)
                {
                    GrdMgr.clearAllRowSelectors();
                    if (!IsBusy)
                        IsBusy = true;
                    // IsBusy is cleared by the view's handler for GrdMgr.ConfirmDone, not here.
                    GrdMgr.Confirm();
                }
            }
            catch
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al grabar los datos");
            }
        }

        public void SetValoresPorDefecto(object cellData)
        {
            TipoArchivo vTipoArchivo = cellData as TipoArchivo;

            if (vTipoArchivo != null)
            {
                // Seeded from the low bits of the current tick count. IdTipoArchivo gets a value
                // from 0 to 99998, and the row is marked Added so that Confirm treats it as an
                // insert.
                Random rd = new Random((int)DateTime.Now.Ticks);
                vTipoArchivo.IdTipoArchivo = rd.Next(99999);

                vTipoArchivo.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Added;
            }
        }


        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
