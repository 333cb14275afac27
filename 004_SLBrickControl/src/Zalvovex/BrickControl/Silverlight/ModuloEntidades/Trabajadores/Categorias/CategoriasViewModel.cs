/*
 * Shows worker categories in a paged grid and saves edits made in it. initGridCategorias defines
 * the columns and must run after GrdMgr is assigned. loadCategorias starts a chain of two service
 * calls. The first callback stores the total row count and then asks for the current page using
 * Filtro and the grid's BeginCount/EndCount. The second callback binds the returned container to
 * the grid. IsBusy is set when the chain starts and cleared when the chain ends or fails, and
 * confirmar sets it again when it hands pending edits to the grid.
 */
using System;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using System.ServiceModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Utils;

using Infragistics.Controls.Grids;
using Infragistics.Collections;


using System.Linq.Expressions;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Trabajadores.Categorias {
    public class CategoriasViewModel : ViewModelBase {
        #region Constantes
        private const String SEARCH_IMAGE = "/SolnoRen;component/Imagenes/Menu/search.png";
        #endregion Constantes

        #region Campos
        private const String COL_CODIGO = "Codigo";
        private const String COL_CATEGORIA = "Categoria";
        private const String COL_PUEIMPNOR = "PueImpNor";
        private const String COL_PUEIMPEX = "PueImpEx";
        private const String COL_PUEIMPFES = "PueImpFes";
        private const String COL_PUEIMPNOC = "PueImpNoc";
        private const String COL_PUETRAMON = "PueTraMon";
        private const String COL_DESCRIPCION = "Descripcion";
        #endregion Campos

        #region Campos
        private BusinessContainer<CategoriaTrabajador> _containerCategorias;
        #endregion Campos

        #region Propiedades
        public GridManager GrdMgr { get; set; }
        /// <summary>
        /// Raises PropertyChanged so that bound controls pick up the new value. The text is read
        /// again each time a service call is built, so a change only takes effect on the next load.
        /// </summary>
        public String Filtro {
            get {
                return filtro;
            }
            set {
                filtro = value;
                base.OnPropertyChanged("Filtro");
            }
        }
        private String filtro = String.Empty;

        #endregion Propiedades

        #region Constructores

        public CategoriasViewModel() {
        }
        #endregion Constructores

        #region Init. & Start.

        /// <summary>
        /// Clears the existing columns first, so calling this again rebuilds the grid rather than
        /// adding duplicate columns. The page size comes from the current user's settings. Start is
        /// called last, after every option and column is defined.
        /// </summary>
        public void initGridCategorias() {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.UseAddRowEnd = true;
            GrdMgr.AllowSumary = false;

            //Código 
            GrdMgr.addColumn(COL_CODIGO, String.Empty, String.Empty, "Código", true, false, 10, 100);
            GrdMgr.addColumn(COL_CATEGORIA, String.Empty, String.Empty, "Categoría", false, false, 25, 170);
            GrdMgr.addTextSearchColumn(COL_PUETRAMON, String.Empty, String.Empty, "Moneda", "Moneda", false, false, 100);
            GrdMgr.addDecimalColumn(COL_PUEIMPNOR, String.Empty, String.Empty, "Hs. Normales", false, false, false, 10, 2, 150);
            GrdMgr.addDecimalColumn(COL_PUEIMPEX, String.Empty, String.Empty, "Hs. Extras", false, false, false, 10, 2, 150);
            GrdMgr.addDecimalColumn(COL_PUEIMPFES, String.Empty, String.Empty, "Hs. Festivas", false, false, false, 10, 2, 150);
            GrdMgr.addDecimalColumn(COL_PUEIMPNOC, String.Empty, String.Empty, "Hs. Nocturnas", false, false, true, 10, 2, 150);

            GrdMgr.Start();
        }

        /// <summary>
        /// IsBusy is set only after Begin returns. If starting the call throws, the busy flag stays
        /// as it was and only the error text is shown.
        /// </summary>
        public void loadCategorias() {
            try {
                BrickControlService.Begin("CountCategoriaTrabajador", CountCategoriaTrabajadorCallback, null, new Object[] { Filtro });
                IsBusy = true;
            } catch(Exception) {
                MsgException = Utility.Translator.Translate("Error al refrescar.");
            }
        }

        /// <summary>
        /// Runs on the UI thread because it touches grid state. The count has to be stored before
        /// the page request is built, so that BeginCount and EndCount match the new total.
        /// </summary>
        private void CountCategoriaTrabajadorCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(() => {
                try {
                    if(!(clientEventArgs.ReturnValue is Exception)) {
                        GrdMgr.TotalCount = (Int32)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadCategoriaTrabajadorPagination", ReadCategoriaTrabajadorPaginationCallback, null, new Object[] { Filtro, GrdMgr.BeginCount, GrdMgr.EndCount });

                    } else {
                        // A ReturnValue that is not a FaultException makes the cast fail. Either
                        // way, control lands in the catch below, which clears IsBusy and reports
                        // the refresh error.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                } catch(Exception) {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al refrescar.");
                }
            });
        }

        private void ReadCategoriaTrabajadorPaginationCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(() => {
                try {
                    // Cleared before anything else, so the busy indicator stops even if loading or
                    // binding the result throws.
                    IsBusy = false;
                    if(!(clientEventArgs.ReturnValue is Exception)) {
                        // The container replaces the previous one and becomes the grid's data
                        // source. The Type argument tells the grid which row type to build its
                        // columns against.
                        _containerCategorias = clientEventArgs.LoadResult<BusinessContainer<CategoriaTrabajador>>();
                        GrdMgr.SetSource(typeof(CategoriaTrabajador), _containerCategorias);
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                    } else {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                } catch(Exception) {
                    MsgException = Utility.Translator.Translate("Error al refrescar.");
                }
            });
        }
        #endregion Init. & Start.

        #region Métodos
        /// <summary>
        /// Only acts when the grid holds unsaved changes and none of its cells are in error;
        /// otherwise it does nothing and shows no message.
        /// </summary>
        public void confirmar() {
            try {
                if(GrdMgr.HasDataChanged && !GrdMgr.HasDataError) {
                    GrdMgr.Confirm();
                    IsBusy = true;
                }
            } catch(Exception) {
                MsgException = Utility.Translator.Translate("Error al Confirmar.");
            }
        }
        #endregion Métodos

    }
}
