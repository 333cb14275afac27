/*
 * Drives a paged grid editor for Formacion records that shows a single description column.
 * initGrid configures the grid and binds it to an empty container. load then chains two service
 * calls: first a count filtered by TextBoxSearchText, then a read of the current page. That read's
 * callback swaps in the loaded container and rebinds the grid. IsBusy turns on when a load or a
 * confirm starts and turns off when the page read returns or an error is shown. GrdMgr is assigned
 * from outside and must be set before initGrid, load or confirmar, since each dereferences it.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using System;
using WCFBrickControlServices;
using ImputacionCostos = Zalvovex.Renrerix.Core.ImputacionCostos;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class FormacionViewModel : ViewModelBase
    {
        private GridManager gridManager;
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }
        public ImputacionCostos.Ficheros.Formacion FormacionSelected
        {
            get
            {
                // Hard cast: a selected object that is not a Formacion throws
                // InvalidCastException, while no selection yields null.
                return (GrdMgr.GetSelectedObject() != null) ? (ImputacionCostos.Ficheros.Formacion)GrdMgr.GetSelectedObject() : null;
            }
        }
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
        /// <summary>
        /// Grid data source. Each page read replaces this reference, so a copy of it kept elsewhere
        /// keeps pointing at the previous page's container.
        /// </summary>
        public BusinessContainer<ImputacionCostos.Ficheros.Formacion> _container = new BusinessContainer<ImputacionCostos.Ficheros.Formacion>();

        /// <summary>
        /// Property key for the only column the grid shows.
        /// </summary>
        private const string COL_DESCRIPCION = "Descripcion";

        public FormacionViewModel()
        {
            IsBusy = false;
            TextBoxSearchText = string.Empty;
        }
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            GrdMgr.ClearColumns();

            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Rows per page come from the current user's settings.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, false, 50, 440);

            // Pagination is started and the grid bound to the still-empty container here; rows
            // arrive only once load runs.
            GrdMgr.BeginPagination();
            GrdMgr.Start();

            GrdMgr.SetSource(typeof(ImputacionCostos.Ficheros.Formacion), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }
        public void load()
        {
            try
            {
                if (!IsBusy)
                    IsBusy = true;
                // Only the count is requested here. The page read is issued from
                // CountFormacionCallback so it runs after the total is known. An exception thrown
                // while starting the call is shown in a message box.
                BrickControlService.Begin("CountFormacion", CountFormacionCallback, null, TextBoxSearchText);
            }
            catch (Exception ex)
            {
                var message = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                message.Show();
            }
        }

        private void CountFormacionCallback(object sender, WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs e)
        {
            // Runs the handling through UiThread.BeginInvoke because it updates the grid and
            // IsBusy. Service failures come back as an Exception in ReturnValue instead of being
            // thrown.
            UiThread.BeginInvoke(() =>
            {
                if (!(e.ReturnValue is Exception))
                {
                    // ReturnValue must be a boxed int here. BeginCount and EndCount for the page
                    // request are read only after TotalCount has been updated.
                    GrdMgr.TotalCount = (int)e.ReturnValue;
                    BrickControlService.Begin("ReadFormacionPagination", ReadFormacionPaginationCallback, null, TextBoxSearchText, GrdMgr.BeginCount, GrdMgr.EndCount);
                }
                else
                {
                    IsBusy = false;
                    var exception = (Exception)e.ReturnValue;
                    var message = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    message.Show();
                }
            });
        }

        private void ReadFormacionPaginationCallback(object sender, WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs e)
        {
            UiThread.BeginInvoke(() =>
            {
                // Cleared before the branch, so the busy state ends on both success and failure.
                IsBusy = false;
                if (!(e.ReturnValue is Exception))
                {
                    // Empties the previous container, which the grid stays bound to until
                    // SetSource below switches it to the newly loaded one.
                    _container.Clear();
                    _container = e.LoadResult<BusinessContainer<ImputacionCostos.Ficheros.Formacion>>();

                    GrdMgr.SetSource(typeof(ImputacionCostos.Ficheros.Formacion), _container);

                    GrdMgr.Refresh();
                }
                else
                {
                    var exception = (Exception)e.ReturnValue;
                    var message = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                    message.Show();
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
                // Errors here go to InformException on the base class instead of to a message box.
                base.InformException = e;
            }
        }
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        public void confirmar()
        {
            try
            {
                // With no pending changes nothing is confirmed and IsBusy is left as it was.
                if (GrdMgr.HasDataChanged)
                {
                    IsBusy = true;
                    GrdMgr.Confirm();
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                var message = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), e.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                message.Show();
            }
        }

        internal void SetValoresPorDefecto(object cellData)
        {
            ImputacionCostos.Ficheros.Formacion objFormacion = cellData as ImputacionCostos.Ficheros.Formacion;
            if (objFormacion != null)
            {
                // Codigo gets a pseudo-random value from 0 to 99998, since the bound passed to
                // Next is exclusive; the seed is the current tick count cast to int. Objects that
                // are not Formacion are ignored.
                Random rnd = new Random((int)DateTime.Now.Ticks);
                objFormacion.Codigo = rnd.Next(99999);
                // Marks the row as new for the grid's change tracking.
                objFormacion.PersistenceState = PersistenceStateEnum.Added;
            }
        }
    }
}
