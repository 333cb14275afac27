/*
 * Backs the adjustment panel for one inventory article. It loads that article's adjustment rows
 * into an editable grid and keeps AjusteInventario as their total, and it formats the calculated
 * stock, the adjustment and the resulting real stock as display strings. New grid rows get the
 * article's keys and the next IdAjuste through setValoresPorDefecto. guardarAjustesDeInventario
 * stamps modified rows and asks the grid to confirm. Errors are not sent through the base class:
 * they go out through OnException, with the message text as sender. setValoresPorDefecto,
 * getTotalAjustes and guardarAjustesDeInventario go through the container filled by
 * readAjustesCallback, so they need a completed load.
 */
using System;
using System.Windows;

using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public class InventarioAjustesViewModel: ViewModel.ViewModelBase
    {
        #region Constantes        

        /// <summary>
        /// These are grid column keys. AJUSTE_COMENTARIO is also passed to the translator as its
        /// header text.
        /// </summary>
        const string AJUSTE_CANTIDAD = "Cantidad";
        const string AJUSTE_CLASE = "IdAjusteClase";
        const string AJUSTE_COMENTARIO = "Comentario";

        #endregion

        #region Propiedades

        public GridManager GrdMgr { get; set; }

        #endregion

        #region Variables

        /// <summary>
        /// Set only by readAjustesCallback. Before the first successful load it is null, and a
        /// foreach over it then throws.
        /// </summary>
        private BusinessContainer<InventarioArticuloAjuste> inventarioArticuloAjusteContainer;
        private InventarioArticulo inventarioArticulo;
        private decimal ajusteInventario;        

        #endregion

        #region Propiedades

        /// <summary>
        /// Only StockCalculadoToStr is notified here. StockRealToStr is refreshed when
        /// AjusteInventario is next set.
        /// </summary>
        public InventarioArticulo InventarioArticulo
        {
            get
            {
                return inventarioArticulo;
            }
            set 
            {
                inventarioArticulo = value;
                OnPropertyChanged("StockCalculadoToStr");
            }
        }

        /// <summary>
        /// Uses the pattern ###,##0.00, so 1234.5 shows as 1,234.50 in a culture that uses a comma
        /// to group digits. With no article it shows 0.00.
        /// </summary>
        public string StockCalculadoToStr
        {
            get
            {
                if (InventarioArticulo == null)
                {
                    return string.Format("{0:###,##0.00}", 0);
                }
                else
                {
                    return string.Format("{0:###,##0.00}", InventarioArticulo.StockCalculado);
                }
            }
        }

        /// <summary>
        /// Setting the value notifies both strings that depend on it, so the adjustment and the
        /// real stock refresh together.
        /// </summary>
        public decimal AjusteInventario
        {
            get
            {
                return ajusteInventario;
            }
            set 
            {
                ajusteInventario = value;
                OnPropertyChanged("AjusteInventarioToStr");
                OnPropertyChanged("StockRealToStr");
            }
        }

        public string AjusteInventarioToStr
        {
            get
            {
                return string.Format("{0:###,##0.00}", AjusteInventario);
            }
        }

        /// <summary>
        /// Real stock is the calculated stock plus the adjustment. For example, 100 plus -2.5 shows
        /// as 97.50, and with no article only the adjustment is shown.
        /// </summary>
        public string StockRealToStr
        {
            get
            {
                decimal stockCalculado = InventarioArticulo != null ? InventarioArticulo.StockCalculado : 0;
                return string.Format("{0:###,##0.00}", stockCalculado + ajusteInventario);
            }
        }

        #endregion

        #region Ctor

        public InventarioAjustesViewModel() : base()
        {
            ajusteInventario = 0;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// OnException passes the error message as sender. OnLoadAjustes is raised with null sender
        /// after a successful load.
        /// </summary>
        public event System.EventHandler<EventArgs> OnException;
        public event System.EventHandler<EventArgs> OnLoadAjustes;
        
        #endregion

        #region Métodos

        /// <summary>
        /// Adding and deleting rows are allowed. Autosave is off, and GrdMgr.Confirm is called from
        /// guardarAjustesDeInventario.
        /// </summary>
        public void initGridAjustes()
        {
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = false;
            GrdMgr.AllowDelete = true;

            GrdMgr.addDecimalColumn(AJUSTE_CANTIDAD, string.Empty, string.Empty, Utility.Translator.Translate("Ajuste"), false, false, false, 11, 3, 150);
            // "AjusteInventario" is the search key used for the classification column.
            GrdMgr.addTextSearchColumn(AJUSTE_CLASE, string.Empty, string.Empty, Utility.Translator.Translate("Clasificación"), "AjusteInventario", false, false, 100);
            GrdMgr.addColumn(AJUSTE_COMENTARIO, string.Empty, string.Empty, Utility.Translator.Translate(AJUSTE_COMENTARIO), false, false, 150, 150);

            GrdMgr.Start();
        }

        /// <summary>
        /// There is no busy guard here. A null InventarioArticulo raises an exception, which is
        /// caught and reported through OnException.
        /// </summary>
        public void loadAjustes()
        {            
            try
            {
                // Six fields of the current article identify which adjustments to read.
                BrickControlService.Begin("ReadInventarioArticuloAjustesByArticulo", readAjustesCallback, null, InventarioArticulo.CodEmpresa, InventarioArticulo.TipoAlmacen, InventarioArticulo.IdAlmacen, InventarioArticulo.Fecha, InventarioArticulo.IdInventario, InventarioArticulo.IdArticulo);
            }
            catch (Exception ex)
            {
                if (OnException != null)
                {
                    OnException(ex.Message, null);
                }
            }
        }

        private void readAjustesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<InventarioArticuloAjuste> result = clientEventArgs.LoadResult<BusinessReadResult<InventarioArticuloAjuste>>();
                        if (result.IsSuccess)
                        {
                            inventarioArticuloAjusteContainer = result.Objects;
                            GrdMgr.SetSource(typeof(InventarioArticuloAjuste), inventarioArticuloAjusteContainer);
                            GrdMgr.Refresh();

                            // With no rows, the total comes from the article's own
                            // AjusteInventario. With rows it is their sum: rows of 2 and -0.5 give
                            // 1.5.
                            if (inventarioArticuloAjusteContainer == null || inventarioArticuloAjusteContainer.Count == 0)
                            {
                                AjusteInventario = InventarioArticulo.AjusteInventario;
                            }
                            else
                            {
                                AjusteInventario = getTotalAjustes();
                            }

                            if (OnLoadAjustes != null)
                            {
                                OnLoadAjustes(null, null);
                            }
                        }
                        else
                        {
                            // A business failure becomes an exception so that one catch reports
                            // every kind of error.
                            throw new Exception(result.getMessageErrors());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    if (OnException != null)
                    {
                        OnException(ex.Message, null);
                    }
                }
            });
        }

        /// <summary>
        /// A null row is ignored. Otherwise the row takes the article's key fields, and IdAjuste
        /// becomes one more than the largest in the container: ids 1 and 3 give 4, and an empty
        /// container gives 1.
        /// </summary>
        public void setValoresPorDefecto(InventarioArticuloAjuste inventarioArticuloAjuste)
        {
            if (inventarioArticuloAjuste != null)
            {
                inventarioArticuloAjuste.CodEmpresa = InventarioArticulo.CodEmpresa;
                inventarioArticuloAjuste.TipoAlmacen = InventarioArticulo.TipoAlmacen;
                inventarioArticuloAjuste.IdAlmacen = InventarioArticulo.IdAlmacen;
                inventarioArticuloAjuste.Fecha = InventarioArticulo.Fecha;
                inventarioArticuloAjuste.IdInventario = InventarioArticulo.IdInventario;
                inventarioArticuloAjuste.IdArticulo = InventarioArticulo.IdArticulo;

                long maxId = 0;
                foreach (InventarioArticuloAjuste ajuste in inventarioArticuloAjusteContainer)
                {
                    if (ajuste.IdAjuste > maxId)
                    {
                        maxId = ajuste.IdAjuste;
                    }
                }

                inventarioArticuloAjuste.IdAjuste = maxId + 1;
            }
        }

        /// <summary>
        /// Sums Cantidad over every row in the container. An empty container gives 0.
        /// </summary>
        public decimal getTotalAjustes()
        {
            decimal result;
            decimal ajustes;

            result = 0;

            foreach (InventarioArticuloAjuste ajuste in inventarioArticuloAjusteContainer)
            {
                ajustes = ajuste.Cantidad;
                result = result + ajustes;
            }

            return result;
        }

        /// <summary>
        /// Returns true and calls GrdMgr.Confirm only if some row is not Unchanged. If every row is
        /// Unchanged it returns false and sends nothing.
        /// </summary>
        public bool guardarAjustesDeInventario()
        {
            bool changes = false;
            foreach (InventarioArticuloAjuste ajuste in inventarioArticuloAjusteContainer)
            {
                if (ajuste.PersistenceState != PersistenceStateEnum.Unchanged)
                {
                    changes = true;
                    // Only modified rows are stamped with the current user and time. Rows in any
                    // other changed state are not stamped here.
                    if (ajuste.PersistenceState == PersistenceStateEnum.Modified)
                    {
                        ajuste.UsuarioModificacion = UserInfo.CurrentUser.Codigo;
                        // Local clock ticks are relabelled as Utc, not converted.
                        ajuste.FechaModificacion = new DateTime(DateTime.Now.Ticks, DateTimeKind.Utc);
                    }
                }
            }

            if (changes)
            {
                GrdMgr.Confirm();

                return true;
            } else
            {
                return false;
            }
        }

        #endregion

    }
}
