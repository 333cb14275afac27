/*
 * Loads the measurement lines of one production measurement into a grid and keeps their totals
 * current. A caller first assigns GridMgr and calls inicializarColumnasGrid to build the columns
 * and bind an empty container. load then takes the keys from a tree node, marks the model busy and
 * requests the lines from the BrickControl service. The callback runs on the UI thread, rebinds
 * the grid to the returned container, writes block subtotals into marker lines and publishes the
 * rounded total as a number, a format string and display text. clean drops the lines and blanks
 * the displayed total.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ServiceModel;

using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public class MedicionesDeProyectoViewModel : ViewModelBase
    {
        #region atributos

        private string obra = string.Empty;
        private string tipoPresupuesto = string.Empty;
        private string capitulo = string.Empty;
        private string contratoDescompuesto = string.Empty;
        private string descompuesto = string.Empty;
        private Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones.MedicionProduccion objMedProdu;
        private string totalProducidoString = "";
        private string formatoTotalProducido = string.Empty;
        private decimal totalProducido;

        #endregion

        #region Propiedades

        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GridMgr
        {
            get;
            set;
        }

        public int Indice { get; set; }

        public string Obra
        {
            get;
            set;
        }

        public string TipoPresupuesto
        {
            get;
            set;
        }
        public string Capitulo
        {
            get;
            set;
        }
        public int ContratoDescompuesto
        {
            get;
            set;
        }
        public string Descompuesto
        {
            get;
            set;
        }
        public int Certificacion
        {
            get;
            set;
        }
        public int LineaDescomp
        {
            get;
            set;
        }

        public DateTime Fecha
        {
            get;
            set;
        }

        public bool Editar
        {
            get;
            set;
        }

        public int Precision
        {
            get;
            set;
        }

        public decimal UnidadesTotales
        {
            get;
            set;

        }
        public BusinessContainer<Unidad> LineasDeMedicion
        {
            get;
            set;

        }


        /// <summary>
        /// Unlike the auto-properties above, these three setters raise change notifications, so
        /// bound views update when calcularCantidad assigns them.
        /// </summary>
        public string TotalProducidoString 
        {
            get
            {
                return totalProducidoString;
            }
            set
            {
                totalProducidoString = value;
                OnPropertyChanged("TotalProducidoString");
            }
        }

        public decimal TotalProducido
        {
            get
            {
                return totalProducido;
            }
            set
            {
                totalProducido = value;
                OnPropertyChanged("TotalProducido");
            }
        }

        public string FormatoTotalProducido 
        {
            get
            {
                return formatoTotalProducido;
            }
            set
            {
                formatoTotalProducido = value;
                OnPropertyChanged("FormatoTotalProducido");
            }
        }
        #endregion
        #region Columnas

        /// <summary>
        /// Grid column keys; MedDes, Cantidad and SubTotal are also Unidad members read further
        /// down.
        /// </summary>
        public const string COL_DESCRIPCION = "MedDes";
        public const string COL_UNIDADES = "MedUni";
        public const string COL_ALTURA = "MedAlt";
        public const string COL_LATITUD = "MedLat";
        public const string COL_LONGITUD = "MedLon";
        public const string COL_CANTIDAD = "Cantidad";
        public const string COL_SUBTOTAL = "SubTotal";

        #endregion

        /// <summary>
        /// LineasDeMedicion is never null, even before the grid is set up or the first load.
        /// </summary>
        public MedicionesDeProyectoViewModel()
        {
            Indice = 0;
            LineasDeMedicion = new BusinessContainer<Unidad>();
        }

        /// <summary>
        /// Stores the precision used for rounding and formatting totals, then rebuilds the grid
        /// from scratch: sorting is on, while filtering, grouping, paging and the add-row feature
        /// are off. Each decimal column gets 15 - precision and precision as its two digit
        /// arguments, so precision 2 gives 13 and 2, and the pair always adds up to 15. GridMgr
        /// must be assigned first; any exception here, a null GridMgr included, only sets
        /// MsgException.
        /// </summary>
        public void inicializarColumnasGrid(int precision)
        {
            try
            {
                Precision = precision;
                GridMgr.ClearColumns();
                GridMgr.AvoidEditingKeys = false;
                GridMgr.Autosave = false;
                GridMgr.AllowRecordFilter = false;
                GridMgr.AllowSorting = true;
                GridMgr.AllowGroupBy = false;
                GridMgr.AllowPagination = false;
                GridMgr.UseAddRowFeature = false;
                GridMgr.AllowAlternateRows = true;
                GridMgr.ValidateData = true;
                GridMgr.addColumnTextMultiLine(COL_DESCRIPCION, "", "", "Descripción", false, true,200, 250);
                GridMgr.addDecimalColumn(COL_UNIDADES, "", "", "Unidades", false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_LONGITUD, "", "", "Largo", false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_LATITUD, "", "", "Ancho", false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_ALTURA, "", "", "Alto", false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_CANTIDAD, "", "", COL_CANTIDAD, false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_SUBTOTAL, "", "", COL_SUBTOTAL, false, true, false, 15 - precision, precision, 120);
                LineasDeMedicion.Clear();
                GridMgr.SetSource(typeof(Unidad), LineasDeMedicion);
                GridMgr.Start();
            }
            catch (Exception )
            {
                this.MsgException = Utility.Translator.Translate("Error al inicializar la grid");
            }
        }
        /// <summary>
        /// Copies the keys of the node's production measurement into the properties. It then sends
        /// them as the arguments of the asynchronous ReadLineasDeMedicion call, in the order obra,
        /// presupuesto, capitulo, contrato, descompuesto. IsBusy stays true until the callback
        /// ends. A null node or element throws here, since this method has no try.
        /// </summary>
        public void load(NodoMedicionProduccion nodo)
        {
            this.IsBusy = false;
            objMedProdu = nodo.ElementoMedicionProduccion;
            Obra = objMedProdu.Obra;
            TipoPresupuesto = objMedProdu.Presupuesto;
            Capitulo = objMedProdu.Capitulo;
            ContratoDescompuesto = objMedProdu.Contrato;
            Descompuesto = objMedProdu.Descompuesto;
            this.IsBusy = true;
            Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadLineasDeMedicion", ReadLineasDeMedicionCallback, null, new object[] { Obra, TipoPresupuesto, Capitulo, ContratoDescompuesto, Descompuesto });
        }

        /// <summary>
        /// Completion handler for ReadLineasDeMedicion. The work is posted to UiThread because it
        /// changes bound properties and the grid source. A successful result replaces
        /// LineasDeMedicion, so the grid has to be rebound with SetSource before Refresh; subtotals
        /// and the total are then computed from the new lines.
        /// </summary>
        private void ReadLineasDeMedicionCallback(object sender, System.EventArgs e)
        {
            this.UiThread.BeginInvoke(new System.Action(() =>
            {
                try
                {
                    Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs evtClient = e as Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;
                    if (!(evtClient.ReturnValue is Exception))
                    {
                        LineasDeMedicion = evtClient.LoadResult<BusinessContainer<Unidad>>();
                        GridMgr.SetSource(typeof(Unidad), LineasDeMedicion);
                        GridMgr.Refresh();
                        calcularSubTotales(LineasDeMedicion);
                        calcularCantidad(LineasDeMedicion);
                        this.IsBusy = false;
                    }
                    else
                    {
                        // An error result is rethrown so that it reaches the catch below, which
                        // clears IsBusy and sets the load error message; any other exception in
                        // this block ends the same way.
                        throw (FaultException)evtClient.ReturnValue;
                    }
                }
                catch (Exception )
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar datos");
                }
            }));
        
        }

        /// <summary>
        /// Binds a fresh empty container and blanks TotalProducidoString; TotalProducido and
        /// FormatoTotalProducido keep their previous values.
        /// </summary>
        public void clean()
        {
            LineasDeMedicion = new BusinessContainer<Unidad>();
            GridMgr.SetSource(typeof(Unidad), LineasDeMedicion);
            GridMgr.Refresh();
            TotalProducidoString = string.Empty;
        }

        /// <summary>
        /// Sums Cantidad over lines not marked Deleted, rounding each line to Precision places
        /// first. decimal.Round rounds halves to even, so 2.345 with Precision 2 counts as 2.34.
        /// The format groups thousands and shows exactly Precision decimals: Precision 3 gives
        /// "#,#.000", and a total of 1234.5 shows as 1,234.500. decimal.Round accepts only 0 to 28
        /// places; outside that range the exception is caught and only MsgException is set.
        /// </summary>
        private void calcularCantidad(BusinessContainer<Unidad> objLineaContainer)
        {
            try
            {
                decimal total = new decimal(0);
                foreach (Unidad objLinea in objLineaContainer)
                {
                    if (objLinea.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        decimal cantidad = decimal.Round(objLinea.Cantidad,Precision);
                        total = total + cantidad;
                    }
                }
                
                string formatoMedicion = string.Empty;
                if (Precision > 0)
                {
                    formatoMedicion = "#,#."+new String('0',Precision);
                }
                else
                {
                    formatoMedicion = "#,#";
                }
                FormatoTotalProducido = formatoMedicion;
                TotalProducido = total;
                TotalProducidoString = total.ToString(formatoMedicion);
            }
            catch (Exception )
            {
                this.MsgException = Utility.Translator.Translate("Error al calcular cantidades");
            }
        }

        /// <summary>
        /// Writes running totals into marker lines and skips Deleted ones. pm accumulates since the
        /// last "#+" line and psm since the start. A "#+" line gets pm and restarts it; a "#++"
        /// line gets psm and resets nothing. Marker lines add their own Cantidad before the check.
        /// For Cantidad 2, 3, "#+" (0), 4, "#+" (0), "#++" (0), the first "#+" gets 5, the second 4
        /// and "#++" gets 9. SubTotal on every other line is left untouched.
        /// </summary>
        private void calcularSubTotales(BusinessContainer<Unidad> unidades)
        {
            decimal pm = 0;
            decimal psm = 0;
            foreach (Unidad unidad in unidades)
            {
                if (unidad.PersistenceState == PersistenceStateEnum.Deleted)
                    continue;
                pm += unidad.Cantidad;
                psm += unidad.Cantidad;
                switch (unidad.MedDes)
                {
                    case "#+":
                        unidad.SubTotal = pm;
                        pm = 0;
                        break;
                    case "#++":
                        unidad.SubTotal = psm;
                        break;
                }
            }


        }

    }
}
