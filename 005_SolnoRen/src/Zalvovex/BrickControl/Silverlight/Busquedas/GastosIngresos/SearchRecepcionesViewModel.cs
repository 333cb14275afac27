/*
 * View model for choosing material receptions not yet linked to an invoice. initGrid sets up a
 * checkbox column plus number, date, currency, base and total columns. loadRecepciones sends
 * company, supplier, currency, the date range as UTC, two zero arguments and the unsaved
 * associations to ReadRecepcionesSinAsociarFacRec. The callback, on the dispatcher, binds the
 * returned FacturaDeCompra container to the grid. Errors from the call, from the result and from
 * pagination reach the window through OnException, with the exception as sender. aceptar sends the
 * rows whose IsSelected is true to the caller's handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Utils;
using Utility;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.Busquedas.GastosIngresos
{
    public class SearchRecepcionesViewModel : ViewModelBase
    {
        /// <summary>
        /// Column bindings for the grid; IsSelected is the checkbox column that aceptar filters on.
        /// </summary>
        private const string COLUMN1 = "IsSelected";
        private const string COLUMN2 = "NUMERO_RECEPCION";
        private const string COLUMN3 = "FECHA_RECEPCION";
        private const string COLUMN4 = "MONEDA_ORIGEN_RECEPCION";
        private const string COLUMN5 = "BASE_IMPONIBLE_MONEDA_ORIGEN_RECEPCION";
        private const string COLUMN6 = "IMPORTE_MONEDA_ORIGEN_RECEPCION";

        #region Events
        /// <summary>
        /// Raised with the exception as sender and null args; the window checks the sender's type
        /// to report it.
        /// </summary>
        public event EventHandler<EventArgs> OnException;
        #endregion

        #region Fields
        /// <summary>
        /// Starts empty and is replaced by each successful read, so aceptar only sees rows from the
        /// latest result.
        /// </summary>
        public BusinessContainer<FacturaDeCompra> recepcionesContainer;

        private GridManager gridManager;

        /// <summary>
        /// Left at DateTime.MinValue until set; it is sent as the lower date bound of the query.
        /// </summary>
        private DateTime fechaDesde;

        private DateTime fechaHasta;
        #endregion

        #region Properties
        public GridManager GrdMgr
        {
            get { return this.gridManager; }
            set { this.gridManager = value; }
        }

        public DateTime FechaDesde
        {
            get { return this.fechaDesde; }
            set
            {
                this.fechaDesde = value;
                this.OnPropertyChanged("FechaDesde");
            }
        }

        public DateTime FechaHasta
        {
            get { return this.fechaHasta; }
            set
            {
                this.fechaHasta = value;
                this.OnPropertyChanged("FechaHasta");
            }
        }

        public String CodEmpresa { get; set; }
        public int CodProveedor { get; set; }
        public String CodMoneda { get; set; }
        public List<PairValues<string, DateTime>> AsocSinPersistir { get; set; }


        #endregion

        #region Constructor
        /// <summary>
        /// CodProveedor 0 and the empty codes are defaults until the window sets the real values.
        /// </summary>
        public SearchRecepcionesViewModel()
        {
            IsBusy = false;
            recepcionesContainer = new BusinessContainer<FacturaDeCompra>();
            CodEmpresa = string.Empty;
            CodProveedor = 0;
            CodMoneda = string.Empty;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Requires GrdMgr to be set. Filtering, summaries, sorting and grouping are on; autosave,
        /// delete and the add row are off. Pagination is reset and the grid started after the
        /// columns are added.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.addCheckColumn(COLUMN1, string.Empty, string.Empty, " ", false, 50);
            GrdMgr.addColumn(COLUMN2, string.Empty, string.Empty, Translator.Translate("Número de Recepción de Materiales"), false, true, 250, 250);
            GrdMgr.addDateColumn(COLUMN3, string.Empty, string.Empty, Translator.Translate("Fecha"), false, true, 120);
            GrdMgr.addColumn(COLUMN4, string.Empty, string.Empty, Translator.Translate("Moneda"), false, true, 75, 75);
            GrdMgr.addDecimalColumn(COLUMN5, string.Empty, string.Empty, Translator.Translate("Base Imponible"), false, true, false, 13, 2, 200);
            GrdMgr.addDecimalColumn(COLUMN6, string.Empty, string.Empty, Translator.Translate("Total"), false, true, false, 13, 2, 200);

            this.GrdMgr.BeginPagination();
            this.GrdMgr.Start();
        }

        /// <summary>
        /// Failures are reported through OnException instead of being thrown to the caller.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                this.GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                if (null != OnException)
                    OnException(ex, null);

            }
        }

        public void loadRecepciones()
        {
            try
            {
                // Only the kind is changed: the ticks are copied unchanged, so 10:00 with any kind
                // becomes 10:00 marked as UTC, with no hour shift.
                DateTime dateDesde = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                DateTime dateHasta = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);
                BrickControlService.Begin("ReadRecepcionesSinAsociarFacRec", readRecepcionDeMaterialesPaginationCallback, null,
                     new object[] { this.CodEmpresa, this.CodProveedor, this.CodMoneda, dateDesde, dateHasta, 0, 0, this.AsocSinPersistir });
                // IsBusy is set only after Begin returns. If Begin throws, the catch leaves it
                // false.
                IsBusy = true;
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                if (null != OnException)
                    OnException(ex, null);
            }
        }

        /// <summary>
        /// Runs on the dispatcher. Both a ReturnValue exception and an unsuccessful
        /// BusinessReadResult are thrown inside the try so that they share one OnException path.
        /// IsBusy is cleared first, whatever the outcome.
        /// </summary>
        private void readRecepcionDeMaterialesPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate()
            {
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<FacturaDeCompra> business = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeCompra>>();
                        if (business.IsSuccess)
                        {
                            recepcionesContainer = business.Objects;
                            // The element type is given explicitly along with the new container
                            // before the grid refreshes.
                            GrdMgr.SetSource(typeof(FacturaDeCompra), recepcionesContainer);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            // The service's error messages become the message of the exception
                            // passed to OnException.
                            throw new Exception(business.getMessageErrors());
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    if (null != OnException)
                        OnException(ex, null);
                }
            });
        }

        /// <summary>
        /// Does nothing without a handler. Otherwise the sender is a new list of the rows in
        /// recepcionesContainer whose IsSelected is true, which may be empty, and the args are
        /// null.
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            if (ConfirmDone != null)
                ConfirmDone(recepcionesContainer.Where(r => r.IsSelected).ToList(), null);
        }

        #endregion
    }
}
