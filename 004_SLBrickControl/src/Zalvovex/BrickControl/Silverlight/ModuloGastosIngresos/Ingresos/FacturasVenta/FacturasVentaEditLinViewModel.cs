/*
 * Edits the lines of a sales invoice in a grid and applies cost assignments to them. After
 * initGridLineas, objectToScreen binds the grid to the invoice's own Lineas container, so grid
 * edits change those line objects directly. screenToObject hands the container back after filling
 * in converted amounts with the rate from setTipoCambio. Cost assignment goes through
 * verificarCentroDeCosto: project ("OB") assignments are first checked by an asynchronous service
 * call, whose callback either applies them or raises OnInvalidImputacionDeCosto, while personnel
 * ("GP") assignments are applied at once, both to the currently selected row.
 * validarCentrosDeCostos and asignarCentroDeCosto use PersistenceStateInicial to park a line's
 * state and later restore it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Zalvovex.Renrerix.Utils;

using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core.Terceros;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public class FacturasVentaEditLinViewModel : ViewModelBase
    {
        private GridManager grdMgr;
        /// <summary>
        /// After objectToScreen this is the same instance as the invoice's Lineas; otherwise it is
        /// an empty container created by initGridLineas.
        /// </summary>
        private BusinessContainer<FacturaDeVentaLinea> containerFacturaDeVentaLinea;
        /// <summary>
        /// Held from verificarCentroDeCosto until the service callback, which applies whatever
        /// value is stored when the callback runs.
        /// </summary>
        private ResultadoImputacion resultadoImputacion;

        /// <summary>
        /// Set only by actualizarValoresPorDefectoEnLineas, and only when both of its arguments are
        /// non-null. asignarCentroDeCosto copies its MonedaLegal onto lines only when it is set.
        /// </summary>
        private EmpresaBCtl empresaBCtl;
        /// <summary>
        /// Zero until setTipoCambio is called. screenToObject treats zero or a negative value as no
        /// conversion.
        /// </summary>
        private decimal tipoCambio;

        #region nombreColumnas
        public const string LIN_EMPRESA = "Empresa";
        public const string LIN_SER_FAC = "Serie";
        public const string LIN_NUMERO_FAC = "NroFactura";
        public const string LIN_COD = "CodLinea";
        public const string LIN_CONCEPTO = "Concepto";
        public const string LIN_CANTIDAD = "Cantidad";
        public const string LIN_PRECIO_VENTA = "PrecioVentaMOrigen";
        public const string LIN_IMPORTE = "ImpBIMOrigen";
        public const string LIN_IVA = "TipoIva";
        public const string LIN_TIPO_IMPUT = "CentroCosto";
        public const string LIN_COD_IMPUT = "DescCCosto";
        public const string LIN_IMPORTE_MON_CONV = "ImpBIMConvertida";
        public const string LIN_REFERENCIA = "Referencia";
        #endregion nombreColumnas

        /// <summary>
        /// Raised with the Exception as sender and null args, both for a rejected project
        /// assignment and for a failed service call. Without subscribers, neither outcome produces
        /// any notice.
        /// </summary>
        public event EventHandler<EventArgs> OnInvalidImputacionDeCosto;

        public FacturasVentaEditLinViewModel()
        {
            containerFacturaDeVentaLinea = null;
            resultadoImputacion = null;
            empresaBCtl = null;
            tipoCambio = default(decimal);
        }

        public GridManager GrdMgr
        {
            get { return grdMgr; }
            set { grdMgr = value; }
        }

        /// <summary>
        /// Read from the grid on every access, so it reflects the row selected at that moment. It
        /// is null when there is no grid or no selection.
        /// </summary>
        public FacturaDeVentaLinea LineaSeleccionada
        {
            get
            {
                if (grdMgr != null)
                {
                    return grdMgr.GetSelectedObject() as FacturaDeVentaLinea;
                }
                return null;
            }
        }

        public BusinessContainer<FacturaDeVentaLinea> FacturaLineas
        {
            get { return containerFacturaDeVentaLinea; }
        }

        public bool ExisteVencimientoPago
        {
            get;
            set;
        }

        public void initGridLineas()
        {
            // The keys are the CentroCosto codes that verificarCentroDeCosto dispatches on. The
            // blank key " " is the value setValoresPorDefecto gives to new lines.
            var comboItems = new ObservableCollection<KeyValuePair<object, object>>
                                 {
                                     new KeyValuePair<object, object>("OB", Translator.Translate("Proyecto")),
                                     new KeyValuePair<object, object>("GP", Translator.Translate("Personal")),
                                     new KeyValuePair<object, object>(" ", Translator.Translate(" "))
                                 };

            grdMgr.Autosave = false;
            grdMgr.AllowRecordFilter = true;
            grdMgr.AllowSumary = true;
            grdMgr.AllowSorting = true;
            // Rows can be added and deleted here, while grouping is off.
            grdMgr.AllowGroupBy = false;
            grdMgr.UseAddRowFeature = true;
            grdMgr.AllowDelete = true;

            grdMgr.addColumn(LIN_COD, string.Empty, string.Empty, Translator.Translate("Línea"), true, true, 3, 100);
            grdMgr.addColumnTextMultiLine(LIN_CONCEPTO, string.Empty, string.Empty, Translator.Translate(LIN_CONCEPTO), false, false, 1000, 250);
            grdMgr.addDecimalColumn(LIN_CANTIDAD, string.Empty, string.Empty, Translator.Translate(LIN_CANTIDAD), false, false, false, 9, 3, 100);
            grdMgr.addDecimalColumn(LIN_PRECIO_VENTA, string.Empty, string.Empty, Translator.Translate("Precio  Venta"), false, false, false, 12, 3, 150);
            grdMgr.addDecimalColumn(LIN_IMPORTE, string.Empty, string.Empty, Translator.Translate("Importe"), false, true, true, 13, 2, 150);
            grdMgr.addTextSearchColumn(LIN_IVA, string.Empty, string.Empty, Translator.Translate("I.V.A."), LIN_IVA, false, false, 100, null);

            grdMgr.addComboBoxAndButtonColumn(LIN_TIPO_IMPUT, string.Empty, string.Empty, Translator.Translate("Asignación"), false, false, comboItems, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 190, "focus_button");
            grdMgr.addColumn(LIN_COD_IMPUT, string.Empty, string.Empty, Translator.Translate("Código Asignación"), false, true, 20, 180);

            grdMgr.addColumn(LIN_REFERENCIA, string.Empty, string.Empty, Translator.Translate(LIN_REFERENCIA), false, false, 255, 250);

            // Columns must be added before Start. The container is created only if objectToScreen
            // has not already supplied one, so the grid always has a source.
            grdMgr.Start();
            if (containerFacturaDeVentaLinea == null)
            {
                containerFacturaDeVentaLinea = new BusinessContainer<FacturaDeVentaLinea>();
            }
            grdMgr.SetSource(typeof(FacturaDeVentaLinea), containerFacturaDeVentaLinea);
            grdMgr.Refresh();
        }

        /// <summary>
        /// Fills in a new row: company, client, invoice number and series come from the arguments,
        /// TipoIva defaults to the client's VAT code, and CentroCosto defaults to the blank combo
        /// key.
        /// </summary>
        public void setValoresPorDefecto(FacturaDeVentaLinea facturaDeVentaLinea, string codEmpresa, Int32 codCliente, string codIvaCliente, Int64 nroFactura, DateTime fechaFactura, string codSerie)
        {
            // The new code is one above the highest CodLinea in the grid's data. For example,
            // existing codes 1, 2 and 5 give 6, and an empty grid gives 1.
            var codigoLinMax = 0;
            foreach (FacturaDeVentaLinea l in grdMgr.DataSource)
            {
                if (l.CodLinea > codigoLinMax)
                {
                    codigoLinMax = l.CodLinea;
                }
            }
            facturaDeVentaLinea.CodLinea = codigoLinMax + 1;
            facturaDeVentaLinea.Empresa = codEmpresa;
            facturaDeVentaLinea.CodCliente = codCliente;
            facturaDeVentaLinea.NroFactura = nroFactura;
            facturaDeVentaLinea.TipoIva = codIvaCliente;
            facturaDeVentaLinea.Serie = codSerie;
            facturaDeVentaLinea.CentroCosto = " ";

            facturaDeVentaLinea.IsNewEdited = false;
        }

        public void actualizarValoresPorDefectoEnLineas(EmpresaBCtl empresaBCtl, ClienteTercerosBCtl clienteBCtl, string serie)
        {
            // If either argument is null nothing changes, including the stored empresaBCtl.
            // Otherwise every line gets the new company, client and series, and its invalid and
            // duplicate flags are reset.
            if ((empresaBCtl != null) && (clienteBCtl != null))
            {
                this.empresaBCtl = empresaBCtl;
                foreach (FacturaDeVentaLinea l in containerFacturaDeVentaLinea)
                {
                    l.Empresa = empresaBCtl.CodEmpresa;
                    l.CodCliente = clienteBCtl.Codigo;
                    l.Serie = serie;
                    l.IsInvalid = false;
                    l.IsDuplicated = false;
                    l.IsLocalDuplicated = false;
                }
            }
        }

        public void setFacturaConfirmada(Int64 nroFactura)
        {
            // Lines marked Deleted are removed through a ToList snapshot, so the container is not
            // changed while it is being enumerated. The remaining lines are then all marked
            // Unchanged.
            containerFacturaDeVentaLinea.Where(l => l.PersistenceState == PersistenceStateEnum.Deleted).ToList().ForEach(l =>
                                                                  {
                                                                      containerFacturaDeVentaLinea.Remove(l);
                                                                  });
            containerFacturaDeVentaLinea.ToList().ForEach(l =>
            {
                l.PersistenceState = PersistenceStateEnum.Unchanged;
            });
            grdMgr.clearAllRowSelectors();
        }

        public void setTotalLinea(FacturaDeVentaLinea facturaDeVentaLinea)
        {
            // The base is Cantidad × PrecioVentaMOrigen rounded to 2 decimals with AwayFromZero
            // midpoint handling. For example, 3 × 12.345 = 37.035 becomes 37.04.
            facturaDeVentaLinea.ImpBIMOrigen = MathExt.Round((facturaDeVentaLinea.Cantidad * facturaDeVentaLinea.PrecioVentaMOrigen), 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A null or empty container fails with a translated message. Otherwise validation fails at
        /// the first line with HasErrors and leaves error empty, so the return value, not error,
        /// tells whether validation passed.
        /// </summary>
        public bool isValidFacturaDeVentaLin(out string error)
        {
            var isNtsValid = true;
            error = string.Empty;

            if ((containerFacturaDeVentaLinea != null) && (containerFacturaDeVentaLinea.Count > 0))
            {
                foreach (var item in containerFacturaDeVentaLinea)
                {
                    var linea = item as FacturaDeVentaLinea;
                    if (linea.HasErrors)
                    {
                        isNtsValid = false;
                        break;
                    }
                }
            }
            else
            {
                isNtsValid = false;
                error = Utility.Translator.Translate("No se han ingresado líneas en la factura!");
            }

            return isNtsValid;
        }

        #region Imputar Costos

        public void setTipoCambio(decimal tipoCambio)
        {
            this.tipoCambio = tipoCambio;
        }

        /// <summary>
        /// A null invoice leaves the current container and grid as they are.
        /// </summary>
        public void objectToScreen(FacturaDeVenta facturaDeVenta)
        {
            if (facturaDeVenta != null)
            {
                containerFacturaDeVentaLinea = facturaDeVenta.Lineas;
                grdMgr.SetSource(typeof(FacturaDeVentaLinea), containerFacturaDeVentaLinea);
                grdMgr.Refresh();
            }
        }

        public void screenToObject(ref FacturaDeVenta facturaDeVenta)
        {
            foreach (FacturaDeVentaLinea linea in containerFacturaDeVentaLinea)
            {
                // Deleted and Discarded lines are skipped. With a positive rate, the converted
                // base is the origin amount × rate rounded to 2 decimals, e.g. 100.00 × 1.0825 =
                // 108.25; otherwise the origin amount is copied unchanged.
                if ((linea.PersistenceState != PersistenceStateEnum.Deleted) && (linea.PersistenceState != PersistenceStateEnum.Discarded))
                {
                    linea.ImpBIMConvertida = (tipoCambio > 0)
                        ? MathExt.Round((linea.ImpBIMOrigen * tipoCambio), 2, MidpointRounding.AwayFromZero)
                        : linea.ImpBIMOrigen;
                }
            }
            // Assigns the container to the invoice; after objectToScreen this is already the
            // invoice's own Lineas instance.
            facturaDeVenta.Lineas = containerFacturaDeVentaLinea;
        }

        /// <summary>
        /// Only "OB" and "GP" trigger any action; any other code does nothing. The "OB" branch
        /// reads LineaSeleccionada.Empresa, so a row must be selected, and it leaves IsBusy set
        /// until the callback clears it.
        /// </summary>
        public void verificarCentroDeCosto(ResultadoImputacion resultadoImputacion)
        {
            var centroDeCosto = resultadoImputacion.CentroCosto;
            switch (centroDeCosto)
            {
                case "OB":
                    {
                        this.resultadoImputacion = resultadoImputacion;
                        //Verifica la imputación de costo y según el resultado asigna el centro de costo
                        BrickControlService.Begin("IsValidImputacionDeCosto", verificarImputacionDeCostoCallback, null, resultadoImputacion.Obra, LineaSeleccionada.Empresa);
                        IsBusy = true;
                        break;
                    }
                case "GP":
                    {
                        asignarCentroDeCosto(resultadoImputacion);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        private void verificarImputacionDeCostoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // UiThread.BeginInvoke runs the handling on the UI thread, where IsBusy and the
            // grid-bound lines are updated. A returned Exception is rethrown so that the catch
            // below reports it through OnInvalidImputacionDeCosto; any other result is cast to
            // bool.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception)) // Si no ocurrió una excepcion en el llamado asincronico, asigno el centro de costo
                    {
                        // A true reply applies the stored resultadoImputacion to the row selected
                        // when the reply arrives. A false reply raises the event with a
                        // currency-mismatch message.
                        if (((bool)clientEventArgs.ReturnValue) == true)
                        {
                            asignarCentroDeCosto(resultadoImputacion);
                        }
                        else if (OnInvalidImputacionDeCosto != null)
                        {
                            OnInvalidImputacionDeCosto(new Exception(Translator.Translate("Error en la imputación de costo, las monedas de la empresa y del proyecto son distintas!")), null);
                        }
                    }
                    else // si ocurrio una excepcion en el llamado asincronico, la relanzo para notificarla
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception e)
                {
                    if (OnInvalidImputacionDeCosto != null)
                    {
                        OnInvalidImputacionDeCosto(e, null);
                    }
                }
            });
        }

        /// <summary>
        /// Does nothing when no row is selected. For most fields, the line keeps its own value only
        /// when both it and the result are blank; in every other case the result's value is taken,
        /// even when blank. For example, a line Obra of "X" with a blank result Obra becomes blank.
        /// Contrato and GPTrabajador are copied in every case.
        /// </summary>
        public void asignarCentroDeCosto(ResultadoImputacion resultadoImputacion)
        {
            if (LineaSeleccionada != null)
            {
                LineaSeleccionada.CentroCosto
                    = string.IsNullOrWhiteSpace(LineaSeleccionada.CentroCosto) &&
                    string.IsNullOrWhiteSpace(resultadoImputacion.CentroCosto)
                    ? LineaSeleccionada.CentroCosto
                    : resultadoImputacion.CentroCosto;

                LineaSeleccionada.DescCCosto
                    = string.IsNullOrWhiteSpace(LineaSeleccionada.DescCCosto) &&
                    string.IsNullOrWhiteSpace(resultadoImputacion.DescImputacion)
                    ? LineaSeleccionada.DescCCosto
                    : resultadoImputacion.DescImputacion;

                LineaSeleccionada.Obra
                    = string.IsNullOrWhiteSpace(LineaSeleccionada.Obra) &&
                    string.IsNullOrWhiteSpace(resultadoImputacion.Obra)
                    ? LineaSeleccionada.Obra
                    : resultadoImputacion.Obra;

                LineaSeleccionada.Presupuesto = string.IsNullOrWhiteSpace(LineaSeleccionada.Presupuesto) ? LineaSeleccionada.Presupuesto : String.Empty;

                LineaSeleccionada.Capitulo
                    = string.IsNullOrWhiteSpace(LineaSeleccionada.Capitulo) &&
                    string.IsNullOrWhiteSpace(resultadoImputacion.Capitulo)
                    ? LineaSeleccionada.Capitulo
                    : resultadoImputacion.Capitulo;

                LineaSeleccionada.Descompuesto
                    = string.IsNullOrWhiteSpace(LineaSeleccionada.Descompuesto) &&
                    string.IsNullOrWhiteSpace(resultadoImputacion.Descompuesto)
                    ? LineaSeleccionada.Descompuesto
                    : resultadoImputacion.Descompuesto;

                LineaSeleccionada.Contrato = resultadoImputacion.Contrato; //Pongo en todos los casos el contrato

                LineaSeleccionada.Unitario
                    = string.IsNullOrWhiteSpace(LineaSeleccionada.Unitario) &&
                    string.IsNullOrWhiteSpace(resultadoImputacion.Unitario)
                    ? LineaSeleccionada.Unitario
                    : resultadoImputacion.Unitario;

                LineaSeleccionada.GPTrabajador = resultadoImputacion.Trabajador;

                // Seteo la moneda
                if (empresaBCtl != null)
                {
                    LineaSeleccionada.MonedaLegal = empresaBCtl.MonedaLegal;
                }
                // Restores the state that validarCentrosDeCostos saved in PersistenceStateInicial
                // when it flagged a currency mismatch.
                if (LineaSeleccionada.PersistenceStateInicial.HasValue)
                {
                    LineaSeleccionada.PersistenceState = LineaSeleccionada.PersistenceStateInicial.Value;
                }
            }
        }

        /// <summary>
        /// Each line's external errors are cleared first, so errors from an earlier run do not
        /// carry over. An "OB" line whose MonedaLegal differs from the company's gets an error, and
        /// its current state is saved in PersistenceStateInicial before the state is set to
        /// Unchanged; asignarCentroDeCosto later restores it.
        /// </summary>
        public void validarCentrosDeCostos(Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl empresaBCtl)
        {
            foreach (FacturaDeVentaLinea linea in containerFacturaDeVentaLinea)
            {
                linea.CleanExternalErrors();
                if (linea.CentroCosto == "OB" && linea.MonedaLegal != empresaBCtl.MonedaLegal)
                {
                    linea.AddExternalError(string.Empty, Translator.Translate("La moneda de la empresa y del proyecto son distintas"));
                    linea.PersistenceStateInicial = linea.PersistenceState;
                    linea.PersistenceState = PersistenceStateEnum.Unchanged;
                }
            }
        }
        #endregion
    }
}
