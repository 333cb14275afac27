#region Version

// SolnoRen

#endregion Version

using System;
using System.Windows;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;

namespace SolnoRen.CustomControls.Busquedas.Cursos
{
    /// <summary>
    /// View model for the course search. Loading chains two asynchronous service calls, a count and
    /// then a page read, while saving confirms grid edits through the grid manager. The view must
    /// assign GrdMgr before calling initGrid.
    /// </summary>
    public class CursosViewModel : ViewModelBase
    {
        //gestor de Grid
        private GridManager gridManager = null;

        /// <summary>
        /// Hides the base class member with its own field; it stays null until the view assigns it,
        /// and most methods here dereference it.
        /// </summary>
        public new GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        /// <summary>
        /// Backing field for the search text; the constructor sets it to an empty string.
        /// </summary>
        private string _textBoxSearchText;

        /// <summary>
        /// Rows bound to the grid; each page read replaces this container with a new one and
        /// rebinds the grid to it.
        /// </summary>
        public BusinessContainer<Curso> _container = new BusinessContainer<Curso>();

        #region Columnas
        /// <summary>
        /// Property names on Curso that the two grid columns bind to.
        /// </summary>
        private const string COL_CODIGO = "Codigo";
        private const string COL_DESCRIPCION = "Descripcion";
        #endregion Columnas


		public event EventHandler ConfirmDone;

        #region Propiedades

        /// <summary>
        /// Returns the grid's selected object cast to Curso, or null when nothing is selected.
        /// </summary>
        public Curso CursoSelected
        {
            get
            {
                if (GrdMgr.GetSelectedObject() != null)
                {
                    return (Curso)GrdMgr.GetSelectedObject();
                }
                return null;
            }
        }

        public string TextBoxSearchText
        {
            get
            {
                return _textBoxSearchText;
            }
            set
            {
                _textBoxSearchText = value;
                // The change notification keeps the bound search box in step when the text is set
                // from code.
                OnPropertyChanged("TextBoxSearchText");
            }
        }

        #endregion Propiedades

        #region Constructor

        public CursosViewModel()
        {
            IsBusy = false;
            TextBoxSearchText = string.Empty;
        }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Order matters: grid settings and page size first, then columns, BeginPagination, Start
        /// and finally binding to the current container. Autosave is off, so edits stay pending
        /// until Save calls Confirm. The page size comes from the user's RegistrosGrid setting.
        /// </summary>
        public void initGrid(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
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
            GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;

            GrdMgr.addColumn(COL_CODIGO, string.Empty, string.Empty, Utility.Translator.Translate("Código"), true, false, 10, 150);
            GrdMgr.addColumn(COL_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, false, 40, 200);

            // Pagination is begun after the page size and columns are set and before Start.
            GrdMgr.BeginPagination();

            GrdMgr.Start();
            // Binds the grid to the container that is still empty, so the columns show before the
            // first load.
            GrdMgr.SetSource(typeof(Curso), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }

        #region load
        /// <summary>
        /// Returns right after starting the count request with IsBusy set to true. The count
        /// callback then requests the page, and the read callback fills the grid and clears IsBusy.
        /// </summary>
        public void load()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("CountCurso", this.countCursoCallback, null,
                                            TextBoxSearchText);
            }

            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar cursos");
            }
        }

        private void countCursoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work is posted to UiThread because it sets grid and bound properties.
            Action a = () =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // TotalCount is set before the page read is requested. BeginCount and
                        // EndCount then give the bounds of the current page.
                        this.GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadCursoPagination", this.ReadCursosCallback, null,
                                                TextBoxSearchText, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                    {
                        // A returned exception is thrown so that the catch below clears IsBusy and
                        // shows the message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar cursos");
                }
            };
            UiThread.BeginInvoke(a);
        }
        

        private void ReadCursosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            Action a = () =>
            {
                try
                {
                    // IsBusy is cleared as soon as the response arrives, whatever its outcome.
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The returned container replaces the old one and the grid is rebound to
                        // it before refreshing.
                        _container = clientEventArgs.LoadResult<BusinessContainer<Curso>>();
                        GrdMgr.SetSource(typeof(Curso), _container);
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar cursos");
                }
            };
            UiThread.BeginInvoke(a);
        }
        #endregion
        /// <summary>
        /// Calls BeginPagination so that the next load does not carry over the previous pager
        /// state; a failure clears IsBusy.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al refrescar paginacion");
            }
        }

        #region Save
        /// <summary>
        /// Validation runs first, and Confirm is called only when the grid has changes and no
        /// errors. IsBusy stays true afterwards; the view's ConfirmDone handler clears it.
        /// </summary>
        public void Save()
        {
            try
            {
                // Rows flagged with a warning are validated again and their external errors
                // cleared, so the HasDataError check below sees their current state.
                foreach (Curso curso in _container)
                {
                    if (curso.IsWarning)
                    {
                        curso.IsValid();
                        curso.CleanExternalErrors();
                    }
                }
                // With errors or without changes nothing is sent and IsBusy keeps its value.
                if (!GrdMgr.HasDataError && GrdMgr.HasDataChanged)
                {
                    // Row selectors are cleared before Confirm is called.
                    GrdMgr.clearAllRowSelectors();
                    if (!IsBusy)
                    {
                        IsBusy = true;
                    }

                    // Sends the pending grid changes; the grid manager's ConfirmDone event follows
                    // when it finishes.
                    GrdMgr.Confirm();
                }
            }
            catch
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al grabar los datos");
            }

        }
        #endregion


        #endregion

        #region IDisposable

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        #endregion IDisposable
    }
}
