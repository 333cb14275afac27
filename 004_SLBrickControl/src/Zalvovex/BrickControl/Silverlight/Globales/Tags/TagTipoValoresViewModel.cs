/*
 * View model behind the tag value window. It holds the tag type being edited, the container of
 * values shown in the grid and the search text. initGrid configures the GridManager and binds it
 * to the container. load asks the service for the count of matching values, then, inside that
 * reply, for the current page, and swaps the result into the container. confirmar asks the grid to
 * save pending changes, and SetValoresPorDefecto fills the keys of rows added through the grid.
 * Service replies are handled on UiThread, and failures appear as error message boxes.
 */
using System;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.WCFClient;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.Globales.Tags
{
    public class TagTipoValoresViewModel : ViewModelBase
    {

        #region Propiedades Públicas
        // Grid Manager
        private GridManager gridManager;
        /// <summary>
        /// Must be set by the window before initGrid, load, resetPagination or confirmar run.
        /// </summary>
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set
            {
                gridManager = value;
            }
        }

        /// <summary>
        /// Null when nothing is selected; a selected object of another type makes the cast throw.
        /// </summary>
        public TagTipoValor TagTipoValorSelected
        {
            get
            {
                if (GrdMgr.GetSelectedObject() != null)
                {
                    return (TagTipoValor) GrdMgr.GetSelectedObject();
                } 
                else
                {
                    return null;
                }
                
            }
        }

        private string _textBoxSearchText;
        public string TextBoxSearchText
        {
            get { return _textBoxSearchText; }
            set
            {
                _textBoxSearchText = value;
                // Notifies bindings so controls bound to the search text update.
                OnPropertyChanged("TextBoxSearchText");
            }
        }

        #region Campos

        /// <summary>
        /// A placeholder until the window assigns the real tag type, before initGrid and load.
        /// </summary>
        public TagTipo tagTipo = new TagTipo();

        #endregion
        /// <summary>
        /// Public so the window can check Count on closing. load replaces this instance, and any
        /// reference to the old one is left holding a cleared container.
        /// </summary>
        public BusinessContainer<TagTipoValor> _container = new BusinessContainer<TagTipoValor>();

        #region Constantes

        // Nombre columnas del grid
        private const string COL_DESCRIPCION = "Nombre";

        #endregion


        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public TagTipoValoresViewModel()
        {
            // The search starts empty, so the first load passes an empty filter to the service.
            IsBusy = false;
            TextBoxSearchText = string.Empty;
        }

       
     
        #region Métodos para crusdo Family

        /// <summary>
        /// Order matters: columns are cleared first so a repeated call does not duplicate them, the
        /// page size comes from the user's setting, and the source is bound after Start.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {

            // limpiar columnas por si ya fueron añadidas
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            // Activar filtro
            GrdMgr.AllowRecordFilter = true;
            // Activar sumario
            GrdMgr.AllowSumary = false;
            // Perminte sorting
            GrdMgr.AllowSorting = true;
            // Agrupar por
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;
            // Pager
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            // Page size comes from the current user's grid row setting.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            // Añadir columna
            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, COL_DESCRIPCION.Translate(), false, false, 50, 440);

            GrdMgr.BeginPagination();
            GrdMgr.Start();

            // Binds the container as it is now; load binds again each time it replaces the
            // container.
            GrdMgr.SetSource(typeof(TagTipoValor), _container);

            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();

        }

        /// <summary>
        /// Two chained calls: first the total count for the filter, then, only if that succeeds,
        /// the page of values between GrdMgr.BeginCount and EndCount.
        /// </summary>
        public void load()
        {
            try
            {
                // The busy flag is raised whether or not it was already set; a load already in
                // progress does not stop this one.
                if (!IsBusy)
                {
                    IsBusy = true;
                }
                // The filter is the search text, the tag type's entity and its id; the page
                // request below repeats them.
                BrickControlService.Begin("CountTagsTiposValoresByEntidadTipo",
                    (sender, clientArgs) =>
                    {
                        // Hilo de UI, si no salta excepción
                        UiThread.BeginInvoke(() =>
                        {
                            if (!(clientArgs.ReturnValue is Exception))
                            {
                                // The total is set before the page request so the pager reflects
                                // the full result size.
                                GrdMgr.TotalCount = (int)clientArgs.ReturnValue;

                                BrickControlService.Begin("ReadTagsTiposValoresByEntidadTipoPagination",
                                    (senderPgn, clientArgsPgn) =>
                                    {
                                        // Hilo de UI, si no salta excepción
                                        UiThread.BeginInvoke(() =>
                                        {
                                            // Cleared for both outcomes of the page request; a
                                            // failed count clears it in the outer else.
                                            IsBusy = false;
                                            if (!(clientArgsPgn.ReturnValue is Exception))
                                            {
                                               
                                                // The old container is emptied before the reference
                                                // is replaced by the service result.
                                                _container.Clear();
                                                _container = clientArgsPgn.LoadResult<BusinessContainer<TagTipoValor>>();

                                                // Rebinding is required because the grid still
                                                // points at the previous container object.
                                                GrdMgr.SetSource(typeof(TagTipoValor), _container);
                                                GrdMgr.Refresh();
                                            }
                                            else
                                            {
                                                var exc = (Exception)clientArgsPgn.ReturnValue;
                                                var msgBox = new ChWinZalvovexMessageBox("Error".Translate(),
                                                                                    exc.Message,
                                                                                    InformMessageType.Error,
                                                                                    InformMessageButton.Ok);
                                                msgBox.Show();
                                            }

                                        });
                                    },
                                    null,
                                    TextBoxSearchText,
                                    tagTipo.Entidad,
                                    tagTipo.IdTagTipo,
                                    GrdMgr.BeginCount,
                                    GrdMgr.EndCount
                                    );
                            }
                            else
                            {
                                IsBusy = false;
                                var exc = (Exception)clientArgs.ReturnValue;
                                var msgBox = new ChWinZalvovexMessageBox("Error".Translate(),
                                                                    exc.Message,
                                                                    InformMessageType.Error,
                                                                    InformMessageButton.Ok);
                                msgBox.Show();
                            }
                        });
                    },
                    null,
                    TextBoxSearchText,
                    tagTipo.Entidad,
                    tagTipo.IdTagTipo);
            }
            catch (Exception exc)
            {
                // Catches only errors raised while starting the request; failures reported in the
                // replies are handled in the else branches above.
                var msgBox = new ChWinZalvovexMessageBox("Error".Translate(),
                                                     exc.Message,
                                                     InformMessageType.Error,
                                                     InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        #endregion
      
        /// <summary>
        /// Sends the grid back to the first page; errors go to InformException instead of
        /// propagating.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception exc)
            {
                this.InformException = exc;
            }
        }
     

        #region Métodos substituidos

        /// <summary>
        /// Adds nothing beyond the base cleanup.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }

        #endregion

        /// <summary>
        /// Does nothing when the grid has no changes. Otherwise the busy flag stays raised until
        /// the ConfirmDone handler's reload clears it.
        /// </summary>
        public void confirmar()
        {
            try
            {
                if (GrdMgr.HasDataChanged)
                {
                    IsBusy = true;

                    GrdMgr.Confirm();
                }
            }
            catch (Exception exc)
            {
                // Only a synchronous failure of Confirm reaches this point, so the busy flag is
                // lowered here.
                IsBusy = false;
                var msgBox = new ChWinZalvovexMessageBox("Error".Translate(),
                                                     exc.Message,
                                                     InformMessageType.Error,
                                                     InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        #region Gestión de errores en la introducción de datos en el Grid

        /// <summary>
        /// Rows that are not TagTipoValor are ignored.
        /// </summary>
        internal void SetValoresPorDefecto(object cellData)
        {
            var poco = cellData as TagTipoValor;

            if (poco != null)
            {
                // The new row inherits the entity and tag type id from the tag type being edited.
                poco.Entidad = tagTipo.Entidad;
                poco.IdTagTipo = tagTipo.IdTagTipo;

                // A new generator seeded from the current tick count is made on each call;
                // Next(99999) yields 0 to 99998, for example 4217.
                Random rnd = new Random((int)DateTime.Now.Ticks);
                poco.IdTagValor = rnd.Next(99999);
             
                // Marks the row as new so the grid's confirm treats it as an addition.
                poco.PersistenceState = PersistenceStateEnum.Added;
            }
        }

        #endregion
    }
}
