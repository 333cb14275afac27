/*
 * Shows the current registration's subscription payments and invoices in a read-only grid,
 * filtered by a range of payment dates. init must run first to hand over the UI dispatcher.
 * loadDatosFacturasSuscr then configures the grid and starts a chain of two asynchronous service
 * calls: first the subscriptions, then the invoice and payment nodes. The second callback moves to
 * the UI thread, groups the nodes by subscription id and calls reloadDatosFacturasSuscr. That
 * method filters the group belonging to the first returned subscription by date and binds it to
 * the grid. The subscription container and the grouped dictionary are the shared state that later
 * reloads read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Windows.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl.Facturacion
{
    /// <summary>
    /// Lógica de ViewModel para las facturas de suscripción de BrickControl
    /// </summary>
    public class FacturasSuscrViewModel:ViewModelBase
    {
        #region Campos
        /// <summary>
        /// Set by init; the node callback posts its grid work through it, so it must be assigned
        /// before any data load is started.
        /// </summary>
        private Dispatcher uiThread;
        private ZalvovexXamWebGridManager suscripcionesPagosGridManager;
        private DateTime fechaDesdeSelected;
        private DateTime fechaHastaSelected;

        /// <summary>
        /// Result of the first service call; only its element 0 is used when filtering.
        /// </summary>
        private BusinessContainer<WebSuscripciones> webSuscripcionesContainer;
        /// <summary>
        /// Nodes grouped by SusId and rebuilt on each successful load; while it is null or empty,
        /// reloadDatosFacturasSuscr does nothing.
        /// </summary>
        private Dictionary<long, BusinessContainer<NodoWebSuscripcionFactura>> nodoWebSuscripcionFacturaDict;

        //Columnas para el grid de facturas de BrickControl
        private const string FACTURA_SERIE = "FacturaSerie";
        /// <summary>
        /// These values are passed as ColumnName to the grid manager, whose source is a container
        /// of NodoWebSuscripcionFactura items.
        /// </summary>
        private const string FACTURA_NUMERO = "FacturaNumero";
        private const string FACTURA_FECHA = "FacturaFechaToString";
        private const string FACTURA_EMPRESAID = "FacturaEmpresaId";
        private const string PAGO_IMPORTE = "PagoImporte";
        private const string PAGO_MONEDA = "PagoMoneda";
        private const string PAGO_TRANSACCIONID = "PagoTransaccionId";
        private const string PAGO_FECHA = "PagoFechaToString";
        private const string TIPO_MOVIMIENTO = "TipoMovimiento";

        #endregion

        #region Constructores

        /// <summary>
        /// Default range is the last month up to today, e.g. a today of 15 March gives 15 February
        /// to 15 March, both at midnight.
        /// </summary>
        public FacturasSuscrViewModel()
        {
            this.FechaDesdeSelected = DateTime.Today.AddMonths(-1);
            // Assigned through the field, so no change notification is raised for the upper bound
            // here, unlike the lower bound above.
            this.fechaHastaSelected = DateTime.Today;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Inicialización de datos
        /// </summary>
        /// <param name="uiThread"></param>
        public void init(Dispatcher uiThread)
        {
            // Kept for the service callbacks, which arrive off the UI thread.
            this.uiThread = uiThread;
        }

        /// <summary>
        /// Fecha Desde seleccionada para consultar
        /// </summary>
        public DateTime FechaDesdeSelected
        {
            get { return fechaDesdeSelected; }
            set
            {
                fechaDesdeSelected = value;
               
                // Only notifies bindings; the grid is not filtered again until
                // reloadDatosFacturasSuscr is called.
                OnPropertyChanged("FechaDesdeSelected");
            }
        }

        /// <summary>
        /// Fecha Hasta seleccionada para consultar
        /// </summary>
        public DateTime FechaHastaSelected
        {
            get { return fechaHastaSelected; }
            set
            {
                fechaHastaSelected = value;
              
                OnPropertyChanged("FechaHastaSelected");
            }
        }

        /// <summary>
        /// Cargar datos...
        /// </summary>
        /// <param name="xamWebGridSuscripcionesPagos"></param>
        public void loadDatosFacturasSuscr(XamGrid xamWebGridSuscripcionesPagos)
        {
             // The grid manager must exist before the reads start, because the final step calls
             // SetSource and Refresh on it.
             initSuscripcionesPagosGridManager(xamWebGridSuscripcionesPagos);
             readWebSuscripciones(); 
        }

        /// <summary>
        /// Configuración del grid de facturas y suscripciones
        /// </summary>
        /// <param name="xamWebGridSuscripcionesPagos"></param>
        private void initSuscripcionesPagosGridManager(XamGrid xamWebGridSuscripcionesPagos)
        {
            // A new manager is created for the given grid on every load.
            suscripcionesPagosGridManager = new ZalvovexXamWebGridManager(xamWebGridSuscripcionesPagos);
            // The grid is display-only: no add row, filtering, autosave or validation, but sorting
            // and grouping stay on.
            suscripcionesPagosGridManager.UseAddRowFeature = false;
            suscripcionesPagosGridManager.AllowRecordFilter = false;
            suscripcionesPagosGridManager.AllowSorting = true;
            suscripcionesPagosGridManager.AllowGroupBy = true;
            suscripcionesPagosGridManager.Autosave = false;
            suscripcionesPagosGridManager.ValidateData = false;

            // Arguments after the caption are width, minimum width and maximum length; every
            // column is read-only.
            addColumn(suscripcionesPagosGridManager, PAGO_FECHA, Translator.Translate("F. de Pago"), 90, 1, 10, HorizontalAlignment.Left);
            addColumn(suscripcionesPagosGridManager, TIPO_MOVIMIENTO, Translator.Translate("Tipo Movimiento"), 130, 1, 10, HorizontalAlignment.Left);
            addColumn(suscripcionesPagosGridManager, PAGO_TRANSACCIONID, Translator.Translate("Id. Transacción"), 110, 1, 10, HorizontalAlignment.Left);
            addColumn(suscripcionesPagosGridManager, FACTURA_SERIE, Translator.Translate("Serie"), 75, 1, 10, HorizontalAlignment.Right);
            addColumn(suscripcionesPagosGridManager, FACTURA_NUMERO, Translator.Translate("Nro."), 50, 1, 10, HorizontalAlignment.Left);
            addColumn(suscripcionesPagosGridManager, FACTURA_FECHA, Translator.Translate("Fecha"), 90, 1, 100, HorizontalAlignment.Left);
            addColumn(suscripcionesPagosGridManager, FACTURA_EMPRESAID, Translator.Translate("Id. Empresa"), 100, 1, 20, HorizontalAlignment.Right);
            addNumericColumn(suscripcionesPagosGridManager, PAGO_IMPORTE, Translator.Translate("Importe"), 80, 1, 20, HorizontalAlignment.Right);
            addColumn(suscripcionesPagosGridManager, PAGO_MONEDA, Translator.Translate("Moneda"), 75, 1, 10, HorizontalAlignment.Left);

            // Called only after all columns have been added.
            suscripcionesPagosGridManager.Start();
        }

        /// <summary>
        /// Configuración de columnas
        /// </summary>
        /// <param name="gridManager"></param>
        /// <param name="name"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="minWidth"></param>
        /// <param name="maxLength"></param>
        /// <param name="textAlignment"></param>
        private void addColumn(ZalvovexXamWebGridManager gridManager, string name, string caption, int width, int minWidth, int maxLength, HorizontalAlignment textAlignment)
        {
            // Builds a read-only column description with an empty layout name and registers it as
            // visible.
            ZalvovexXamWebGridManager.StructColumnInfo c;

            c = new ZalvovexXamWebGridManager.StructColumnInfo();
            c.ColumnName = name;
            c.LayoutName = string.Empty;
            c.ColumnCaption = caption;
            c.ReadOnly = true;
            c.Width = width;
            c.MinWidth = minWidth;
            c.MaxLength = maxLength;
            c.HorizontalAlignment = textAlignment;

            gridManager.AddVisibleColumn(c);
        }

        /// <summary>
        /// Same as addColumn, except that the column is flagged as decimal, which the amount column
        /// uses.
        /// </summary>
        private void addNumericColumn(ZalvovexXamWebGridManager gridManager, string name, string caption, int width, int minWidth, int maxLength, HorizontalAlignment textAlignment)
        {
            ZalvovexXamWebGridManager.StructColumnInfo c;

            c = new ZalvovexXamWebGridManager.StructColumnInfo();
            c.ColumnName = name;
            c.LayoutName = string.Empty;
            c.ColumnCaption = caption;
            c.ReadOnly = true;
            c.Width = width;
            c.MinWidth = minWidth;
            c.MaxLength = maxLength;
            // The only setting that differs from addColumn.
            c.IsDecimal = true;
            c.HorizontalAlignment = textAlignment;

            gridManager.AddVisibleColumn(c);
        }

        /// <summary>
        /// Consultar las suscripciones web del registro
        /// </summary>
        private void readWebSuscripciones()
        {
            // Sends the current registration id, with an empty string and 0 as the remaining
            // arguments; the result arrives in readWebSuscripcionesByRegIdCallback.
            BrickControlService.Begin("ReadWebSuscripcionesByRegId", readWebSuscripcionesByRegIdCallback, null, UserInfo.RegID, string.Empty, 0);
        }

        /// <summary>
        /// Método que captura el resultado de la consulta de las suscripciones web
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readWebSuscripcionesByRegIdCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // On an error the fault is rethrown inside the callback, and nothing in this class
            // catches it.
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                webSuscripcionesContainer = clientEventArgs.LoadResult<BusinessContainer<WebSuscripciones>>();

                // The node query starts only after the subscriptions have been stored, so
                // webSuscripcionesContainer is set before the nodes are processed.
                BrickControlService.Begin("ReadNodoWebSuscripcionFacturaByRegId", readNodoWebSuscripcionFacturaByRegIdCallback, null, UserInfo.RegID);
            }
            else
            {
                throw clientEventArgs.LoadResult<System.ServiceModel.FaultException>();
            }
        }

        /// <summary>
        /// Método que captura el resultado de la consulta de las facturas de suscripción
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readNodoWebSuscripcionFacturaByRegIdCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                BusinessContainer<NodoWebSuscripcionFactura> nodoWebSuscripcionFacturaContainer = clientEventArgs.LoadResult<BusinessContainer<NodoWebSuscripcionFactura>>();
                // Grid and dictionary updates run on the UI thread through the dispatcher from
                // init.
                uiThread.BeginInvoke(new Action(() => loadDatosFacturas(nodoWebSuscripcionFacturaContainer)));
            }
            else
            {
                throw clientEventArgs.LoadResult<System.ServiceModel.FaultException>();
            }

           
        }

        private void loadDatosFacturas(BusinessContainer<NodoWebSuscripcionFactura> nodoWebSuscripcionFacturaContainer)
        {
            // A null result leaves the previous dictionary and grid contents unchanged.
            if (nodoWebSuscripcionFacturaContainer != null)
            {
                // Groups nodes by subscription, e.g. nodes with SusId 7, 7 and 9 give {7: [first,
                // second], 9: [third]}.
                nodoWebSuscripcionFacturaDict = new Dictionary<long, BusinessContainer<NodoWebSuscripcionFactura>>();

                foreach (NodoWebSuscripcionFactura k in nodoWebSuscripcionFacturaContainer)
                {
                    if (!nodoWebSuscripcionFacturaDict.ContainsKey(k.SusId))
                    {
                        nodoWebSuscripcionFacturaDict.Add(k.SusId, new BusinessContainer<NodoWebSuscripcionFactura>());
                    }

                    nodoWebSuscripcionFacturaDict[k.SusId].Add(k);
                }

                reloadDatosFacturasSuscr();
            }
        }

        /// <summary>
        /// Recargar todas las listas
        /// </summary>
        public void reloadDatosFacturasSuscr()
        {

            // Skips filtering until nodes have been loaded and at least one group exists.
            if (nodoWebSuscripcionFacturaDict != null && nodoWebSuscripcionFacturaDict.Count>0)
            {
                // Only the first subscription is shown; if its SusId has no group, the dictionary
                // indexer below throws KeyNotFoundException.
                var webSuscripciones = webSuscripcionesContainer[0];

                BusinessContainer<NodoWebSuscripcionFactura> nodoWebSuscripcionFacturaContainer = new BusinessContainer<NodoWebSuscripcionFactura>();

                //Filtra por fecha desde y fecha hasta
                foreach (var nodoWebSuscrFactura in nodoWebSuscripcionFacturaDict[webSuscripciones.SusId])
                {
                    // Both bounds are inclusive. With FechaHastaSelected at midnight of a day, a
                    // payment later that same day is greater than the bound and is left out.
                    if (nodoWebSuscrFactura.PagoFecha >= FechaDesdeSelected && nodoWebSuscrFactura.PagoFecha <= FechaHastaSelected)
                    {
                        nodoWebSuscripcionFacturaContainer.Add(nodoWebSuscrFactura);
                    }
                }

                // The filtered container replaces the grid source on every reload; Refresh then
                // redraws it.
                suscripcionesPagosGridManager.SetSource(nodoWebSuscripcionFacturaContainer);

                suscripcionesPagosGridManager.Refresh();
            }
        }

        #endregion
    }
}
