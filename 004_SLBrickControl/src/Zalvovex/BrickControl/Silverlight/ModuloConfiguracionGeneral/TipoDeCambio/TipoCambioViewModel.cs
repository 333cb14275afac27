/*
 * View model for the exchange-rate screen. It holds the selected currency code and date, defines
 * the grid columns, loads the rates for that currency and date from the BrickControl service, and
 * saves edits. A load is asynchronous: loadGridTipoCambio starts the call and sets IsBusy, and the
 * callback returns to the UI thread to bind the result to the grid. Before saving, confirmar turns
 * new rows without a positive value into removals. The view must assign GrdMgr before it calls
 * initGridTipoCambio, loadGridTipoCambio or confirmar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using WCFBrickControlServices;



namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.TipoDeCambio
{
    public class TipoCambioViewModel : ViewModelBase
    {

        /// <summary>
        /// Column keys handed to the grid manager, which is bound to TipoCambio objects.
        /// </summary>
        private const String COL_CODMONEDAO = "CodMonedaO";
        private const String COL_DESCRIPCIONO = "DescripcionMonedaO";
        private const String COL_SIMBOLOO = "SimboloO";
        private const String COL_VALOR = "Valor";
        private const String COL_SIGNO = "TipoConversion";
        private const String COL_CONVERSION = "Conversion";

        private string monedaCode;
        private DateTime fecha;

        public GridManager GrdMgr { get; set; }

        public string MonedaCode
        {
            get { return monedaCode; }
            set
            {
                // PropertyChanged is raised only when the code actually changes.
                if (monedaCode != value)
                {
                    monedaCode = value;
                    OnPropertyChanged("MonedaCode");
                }
            }
        }

        public DateTime Fecha
        {
            get { return fecha; }
            set
            {
                // Same rule as MonedaCode: the change is announced only when the date differs.
                if (fecha != value)
                {
                    fecha = value;
                    OnPropertyChanged("Fecha");
                }
            }
        }

        /// <summary>
        /// Starts empty so confirmar can run through it before the first load; each successful load
        /// replaces it.
        /// </summary>
        private BusinessContainer<Zalvovex.Renrerix.Core.Comunes.TipoCambio> tipoCambioContainer =
            new BusinessContainer<Zalvovex.Renrerix.Core.Comunes.TipoCambio>();

        /// <summary>
        /// Constructor
        /// </summary>
        public TipoCambioViewModel()
        {
            // The initial date is today, which matches the date the view puts in its date box.
            Fecha = DateTime.Today;
        }

        /// <summary>
        /// Inicializa las columnas del grid
        /// </summary>
        public void initGridTipoCambio()
        {
            GrdMgr.ClearColumns();

            // With no add-row feature and autosave off, rows are neither created in the grid nor
            // saved until confirmar is called.
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.IsOnCellActiveEditingEnabled = true;
            GrdMgr.SummaryLocation = GridSummaryLocation.Bottom;

            GrdMgr.addTextSearchColumn(COL_CODMONEDAO, string.Empty, string.Empty, Utility.Translator.Translate("Moneda\nExtranjera"), "Moneda", false, true, 120, null);
            GrdMgr.addColumn(COL_SIMBOLOO, string.Empty, string.Empty, Utility.Translator.Translate("Símbolo"), false, true, 0, 100);
            GrdMgr.addColumn(COL_SIGNO, string.Empty, string.Empty, Utility.Translator.Translate("Tipo Conversión"), false, true, 0, 300);
            GrdMgr.addDecimalColumn(COL_VALOR, string.Empty, string.Empty, Utility.Translator.Translate("Valor(x)"), false, false, false, 0, 6, 120);
            GrdMgr.addDecimalColumn(COL_CONVERSION, string.Empty, string.Empty, Utility.Translator.Translate("Conversión"), false, true, false, 0, 6, 120);

            // Called after every column has been added.
            GrdMgr.Start();
        }

        /// <summary>
        /// Busca los tipos de cambio de la moneda y fecha proporcionadas
        /// </summary>
        public void loadGridTipoCambio()
        {
            try
            {
                // The service gets MonedaCode and Fecha as they are at this moment. IsBusy is set
                // only if Begin returns without throwing.
                BrickControlService.Begin("ReadTipoCambioBCtl", ReadTipoCambioBCtlCallback, null, MonedaCode, Fecha);
                IsBusy = true;
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al cargar los tipos de cambio");
            }


        }

        private void ReadTipoCambioBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Cleared first so the busy state ends whether the call succeeded or failed.
                    IsBusy = false;

                    // A ReturnValue that is an Exception marks a failed call. It is rethrown and
                    // caught below, so the user sees only the load error message.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The new container replaces the old one, so confirmar works on the rows
                        // that are now shown.
                        tipoCambioContainer = clientEventArgs.LoadResult<BusinessContainer<Zalvovex.Renrerix.Core.Comunes.TipoCambio>>();
                        GrdMgr.SetSource(typeof(Zalvovex.Renrerix.Core.Comunes.TipoCambio), tipoCambioContainer);
                        GrdMgr.Refresh();
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception)
                {

                    MsgException = Utility.Translator.Translate("Error al cargar los tipos de cambio");
                }

            });


        }

        /// <summary>
        /// Comprueba si se ha se han producido cambios en los tipos de cambio de la moneda seleccionada y si es así los guarda
        /// </summary>
        public void confirmar()
        {

            try
            {
                if (GrdMgr.HasDataChanged)
                {
                    foreach (Zalvovex.Renrerix.Core.Comunes.TipoCambio item in this.tipoCambioContainer)
                    {
                        // Only rows in the New state are checked. A new row with Valor 0 or -1.5
                        // becomes Removed, a new row with 1.25 stays New, and existing rows are
                        // left as they are whatever their value.
                        if (item.PersistenceState == PersistenceStateEnum.New)
                            if (item.Valor <= 0)
                                item.PersistenceState = PersistenceStateEnum.Removed;
                    }
                    GrdMgr.Confirm();
                    // IsBusy stays true until the view's ConfirmDone handler clears it.
                    IsBusy = true;
                }
            }
            catch (Exception)
            {

                MsgException = Utility.Translator.Translate("Error al Confirmar.");
            }



        }


    }
}
