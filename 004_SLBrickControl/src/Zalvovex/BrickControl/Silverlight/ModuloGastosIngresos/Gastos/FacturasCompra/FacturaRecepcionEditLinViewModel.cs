/*
 * Backs the grid of material-reception lines attached to a purchase invoice. It sets up the grid
 * and binds it to a line container, then adds lines built from receptions, skipping any reception
 * already in the container. Each new line gets a legal-currency amount worked out from the invoice
 * currency, the company's exchange-rate option and a stored rate. Amounts can also be reloaded
 * asynchronously from a service. Header keys, `empresaBCtl` and `tipoCambio` are shared state and
 * must be set first (`actualizarValoresClaveEnLineas` or `objectToScreen`, then `setTipoCambio`),
 * because `calcularImporteLegal` reads the company without a null check. `initGridLineas` must run
 * before anything that uses `GrdMgr`, and `screenToObject` hands the container back to the
 * invoice.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ServiceModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Utils;
using Utility;
using Telerik.Windows.Controls;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;


namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public class FacturaRecepcionEditLinViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by `actualizarValoresClaveEnLineas` or `objectToScreen`. Both `calcularImporteLegal`
        /// overloads read `MonedaLegal` and `OpcionTipoCambio` from it, so it must be non-null
        /// before receptions are added or reloaded.
        /// </summary>
        private EmpresaBCtl empresaBCtl;
        /// <summary>
        /// Used only when the company's exchange-rate option is "F". It stays 0 until
        /// `setTipoCambio` is called, and in that mode a 0 rate gives a legal amount of 0.
        /// </summary>
        private decimal tipoCambio;
        private string codIvaProveedor;

        /// <summary>
        /// Property names of `FacturaDeRecepcionLin`, used as the grid's column keys.
        /// </summary>
        public const string LIN_NROLINEA = "NroLinea";
        public const string LIN_NRORECEPCION = "NroRecepcion";
        public const string LIN_FECHARECEPCION = "FechaRecepcion";
        public const string LIN_IMPORTEMONEDAORIGENRECEPCION = "ImporteMonedaOrigenRecepcion";

        public FacturaRecepcionEditLinViewModel()
        {
            this.ContainerFacturaDeRecepcionLin = null;
            this.empresaBCtl = null;
            this.tipoCambio = default(decimal);
            this.codIvaProveedor = string.Empty;
        }

        #region Bindeado con la ventana
        public BusinessContainer<FacturaDeRecepcionLin> ContainerFacturaDeRecepcionLin
        {
            get;
            set;
        }

        public GridManager GrdMgr
        {
            get;
            set;
        }

        /// <summary>
        /// Null when no grid manager is assigned or the selected row is not a
        /// `FacturaDeRecepcionLin`.
        /// </summary>
        public FacturaDeRecepcionLin LineaSeleccionada
        {
            get
            {
                return (this.GrdMgr != null ? this.GrdMgr.GetSelectedObject() as FacturaDeRecepcionLin : null);
            }
        }

        public bool ExisteVencimientoPago
        {
            get;
            set;
        }
        
        /// <summary>
        /// Lines marked Deleted stay in the container until `setFacturaConfirmada`, so they are
        /// excluded here. The property is true only if at least one live line remains.
        /// </summary>
        public bool ExistenRecepcionesAsociadas
        {
            get
            {
                if (this.ContainerFacturaDeRecepcionLin != null) {
                    return ContainerFacturaDeRecepcionLin.Where(l => l.PersistenceState != PersistenceStateEnum.Deleted).Count() > 0;
                }
                return false;
            }
        }
        #endregion

        #region Propiedades para agregar recepciones
        public string CodEmpresa
        {
            get;
            set;
        }

        public int CodProveedor
        {
            get;
            set;
        }

        public string CodMoneda
        {
            get;
            set;
        }

        public string NroFactura
        {
            get;
            set;
        }

        public DateTime FechaFactura
        {
            get;
            set;
        }

        /// <summary>
        /// Ratio of the base-currency total to the origin-currency total, both tax-inclusive, over
        /// non-deleted lines. It is rounded to 6 decimals, away from zero. Example: origin totals
        /// 1000 and base totals 40000 give 40.000000. An origin total of 0 returns 0 instead of
        /// dividing.
        /// </summary>
        public decimal TipoCambioPromedioEnRecepciones
        {
            get
            {
                var totalImporteMonedaOrigenRecepciones = ContainerFacturaDeRecepcionLin.Where(l => l.PersistenceState != PersistenceStateEnum.Deleted).Sum(l => l.ImporteMonedaOrigenRecepcionConImp);
                var totalImporteMonedaBaseRecepciones = ContainerFacturaDeRecepcionLin.Where(l => l.PersistenceState != PersistenceStateEnum.Deleted).Sum(l => l.ImporteMonedaBaseRecepcionConImp);

                return (totalImporteMonedaOrigenRecepciones != 0 ? MathExt.Round(totalImporteMonedaBaseRecepciones / totalImporteMonedaOrigenRecepciones, 6, Zalvovex.Renrerix.Utils.MidpointRounding.AwayFromZero) : 0);
            }
        }
        #endregion

        /// <summary>
        /// Raised by `agregarRecepcionesMateriales`, with the current value of
        /// `ExistenRecepcionesAsociadas` boxed as the sender.
        /// </summary>
        public event EventHandler<EventArgs> OnExistenRecepcionesAsociadas;

        /// <summary>
        /// Stores the handler, then registers four columns: line number, reception-number
        /// hyperlink, date and taxable base. Rows can be deleted but the add-row feature is off, so
        /// lines enter only through `agregarRecepcionesMateriales` or `objectToScreen`. Columns are
        /// registered before `Start`, and the source is bound after it.
        /// </summary>
        public void initGridLineas(EventHandler<EventArgs> OnExistenRecepcionesAsociadas)
        {
            this.OnExistenRecepcionesAsociadas = OnExistenRecepcionesAsociadas;

            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = false;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.AllowDelete = true;

            GrdMgr.addColumn(LIN_NROLINEA, string.Empty, string.Empty, Translator.Translate("Línea"), true, true, 3, 100);
            GrdMgr.addHyperLinkColumn(LIN_NRORECEPCION, string.Empty, string.Empty, Translator.Translate("Número de Recepción de Materiales"), "Entidad", false, true, 250, 250, true);
            GrdMgr.addDateColumn(LIN_FECHARECEPCION, string.Empty, string.Empty, Translator.Translate("Fecha"), false, true, 120);
            GrdMgr.addDecimalColumn(LIN_IMPORTEMONEDAORIGENRECEPCION, string.Empty, string.Empty, Translator.Translate("Base Imponible"), false, true, true, 13, 2, 200);

            GrdMgr.Start();

            // A container assigned before this call is kept; an empty one is created only when
            // none exists.
            if (this.ContainerFacturaDeRecepcionLin == null) {
                this.ContainerFacturaDeRecepcionLin = new BusinessContainer<FacturaDeRecepcionLin>();
            }

            GrdMgr.SetSource(typeof(FacturaDeRecepcionLin), this.ContainerFacturaDeRecepcionLin);
            GrdMgr.Refresh();
        }

        /// <summary>
        /// The header values are always stored, with null or 0 when a business object is missing.
        /// Lines are stamped only when company, supplier, a non-empty number and a non-empty date
        /// are all present. Stamping also clears each line's invalid and duplicate flags.
        /// </summary>
        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura)
        {
            //Valores asociados a la cabecera
            this.CodEmpresa = (empresaBCtl != null ? empresaBCtl.CodEmpresa : null);
            this.CodProveedor = (proveedorBCtl != null ? proveedorBCtl.Codigo : 0);
            this.NroFactura = nroFactura;
            this.FechaFactura = fechaFactura;
            this.empresaBCtl = empresaBCtl;

            // `DateUtil.NullValueGenexus` serves as the "no date" value, so an unset invoice date
            // skips the stamping loop.
            if (empresaBCtl != null && proveedorBCtl != null && !string.IsNullOrEmpty(nroFactura) && fechaFactura != DateUtil.NullValueGenexus) {
                foreach (FacturaDeRecepcionLin facRecLin in ContainerFacturaDeRecepcionLin) {
                    facRecLin.CodEmpresa = empresaBCtl.CodEmpresa;
                    facRecLin.CodProveedor = proveedorBCtl.Codigo;
                    facRecLin.NroFactura = nroFactura;
                    facRecLin.Fecha = fechaFactura;
                    facRecLin.IsInvalid = false;
                    facRecLin.IsDuplicated = false;
                    facRecLin.IsLocalDuplicated = false;
                }
            }
        }

        /// <summary>
        /// Called after a save succeeds. Lines marked Deleted are physically removed, and the rest
        /// become Unchanged so they are not treated as pending changes again. `ToList` takes a
        /// snapshot first, so `Remove` does not alter the container while it is being enumerated.
        /// </summary>
        public void setFacturaConfirmada()
        {
            ContainerFacturaDeRecepcionLin.Where(r => r.PersistenceState == PersistenceStateEnum.Deleted)
                                          .ToList()
                                          .ForEach(r => this.ContainerFacturaDeRecepcionLin.Remove(r));

            this.ContainerFacturaDeRecepcionLin.ToList().ForEach(r => r.PersistenceState = PersistenceStateEnum.Unchanged);
            this.GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Returns false with an empty message as soon as a line reports `HasErrors`. It returns
        /// false with the "no lines" message when the container is null or empty, or when every
        /// line is Deleted. Example: 3 lines, all Deleted, gives deleteCount 3 == Count 3, which is
        /// invalid.
        /// </summary>
        public bool isValidFacturaDeCompraLin(out string error)
        {
            bool isValid = true;
            error = string.Empty;

            if (this.ContainerFacturaDeRecepcionLin != null && this.ContainerFacturaDeRecepcionLin.Count > 0) {
                int deleteCount = 0;

                foreach (FacturaDeRecepcionLin rec in this.ContainerFacturaDeRecepcionLin) {
                    if (rec.HasErrors) {
                        isValid = false;
                        break;
                    }

                    if (rec.PersistenceState == PersistenceStateEnum.Deleted) {
                        deleteCount++;
                    }
                }

                // Deleted lines still count in `Count`, so a container holding only deletions is
                // treated the same as an empty one.
                if (deleteCount == this.ContainerFacturaDeRecepcionLin.Count) {
                    isValid = false;
                    error = Translator.Translate("No se han ingresado líneas en la factura!");
                }
            } else {
                isValid = false;
                error = Translator.Translate("No se han ingresado líneas en la factura!");
            }

            return isValid;
        }

        public void setTipoCambio(decimal tipoCambio)
        {
            this.tipoCambio = tipoCambio;
        }

        /// <summary>
        /// Returns the number and date of lines in state New, meaning lines added since the last
        /// load or confirmation. The list is empty when there is no container.
        /// </summary>
        public List<PairValues<string, DateTime>> recepcionesAsocSinPersistir()
        {
            var listRecepciones = new List<PairValues<string, DateTime>>();

            if (this.ContainerFacturaDeRecepcionLin != null) {
                foreach (FacturaDeRecepcionLin facRecLin in this.ContainerFacturaDeRecepcionLin) {
                    if (facRecLin.PersistenceState == PersistenceStateEnum.New) {
                        listRecepciones.Add(new PairValues<string, DateTime>(facRecLin.NroRecepcion, facRecLin.FechaRecepcion));
                    }
                }
            }

            return listRecepciones;
        }

        /// <summary>
        /// For each reception not already matched by number and date, appends a line of type "R"
        /// carrying the stored header keys. The reception's amounts are copied onto the line, and
        /// its legal amount comes from `calcularImporteLegal`. The event fires only when at least
        /// one line was added. Any exception is stored in `InformException` instead of propagating,
        /// and lines added before the failure stay in the container.
        /// </summary>
        public void agregarRecepcionesMateriales(List<FacturaDeCompra> listRecepciones)
        {
            try {
                if (listRecepciones != null && listRecepciones.Count > 0) {
                    int cantAsociadas = 0;

                    foreach (FacturaDeCompra recepcion in listRecepciones) {
                        // `Any` does not filter out Deleted lines, so a reception whose line was
                        // deleted but not yet confirmed is not added again.
                        if (!this.ContainerFacturaDeRecepcionLin.Any(r => this.isRecepcionAsociada(r, recepcion))) {
                            // `NroLinea` is the maximum existing number plus 1, counting Deleted
                            // lines: existing 1, 2, 5 give 6, and an empty container gives 1. Each
                            // added line raises the maximum for the next one.
                            ContainerFacturaDeRecepcionLin.Add(new FacturaDeRecepcionLin
                                                                   {
                                                                       CodEmpresa = this.CodEmpresa,
                                                                       TipoFactura = "R",
                                                                       CodProveedor = this.CodProveedor,
                                                                       NroFactura = this.NroFactura,
                                                                       Fecha = this.FechaFactura,
                                                                       NroLinea = this.ContainerFacturaDeRecepcionLin.Select(l => l.NroLinea).DefaultIfEmpty(0).Max() + 1,
                                                                       NroRecepcion = recepcion.NUMERO_RECEPCION,
                                                                       FechaRecepcion = recepcion.FECHA_RECEPCION,
                                                                       ContRecepcion = 0,
                                                                       ImporteMonedaOrigenRecepcionConImp = (recepcion.IMPORTE_MONEDA_ORIGEN_RECEPCION),
                                                                       ImporteMonedaBaseRecepcionConImp = (recepcion.IMPORTE_MONEDA_BASE_RECEPCION ),
                                                                       ImporteMonedaOrigenRecepcion = recepcion.BASE_IMPONIBLE_MONEDA_ORIGEN_RECEPCION,
                                                                       ImporteMonedaBaseRecepcion = this.calcularImporteLegal(recepcion),
                                                                   });
                            cantAsociadas++;
                        }
                    }

                    if (cantAsociadas > 0 && this.OnExistenRecepcionesAsociadas != null) {
                        this.OnExistenRecepcionesAsociadas(this.ExistenRecepcionesAsociadas, null);
                    }
                }
            } catch (Exception e) {
                this.InformException = e;
            }
        }

        /// <summary>
        /// If the invoice currency equals the company's legal currency, the origin taxable base is
        /// used as is. With option "F", the origin base is multiplied by `tipoCambio`, e.g. 100 ×
        /// 40 = 4000. Otherwise the reception's own base-currency taxable amount is used.
        /// </summary>
        private decimal calcularImporteLegal(FacturaDeCompra recepcion)
        {
            decimal importeMonedaLegal = 0;

            if (this.CodMoneda != this.empresaBCtl.MonedaLegal) {
                if (this.empresaBCtl.OpcionTipoCambio == "F") {
                    importeMonedaLegal = (recepcion.BASE_IMPONIBLE_MONEDA_ORIGEN_RECEPCION) * this.tipoCambio;
                } else {
                    importeMonedaLegal = (recepcion.BASE_IMPONIBLE_MONEDA_BASE_RECEPCION);
                }
            } else {
                importeMonedaLegal = (recepcion.BASE_IMPONIBLE_MONEDA_ORIGEN_RECEPCION);
            }

            return importeMonedaLegal;
        }

        /// <summary>
        /// A reception is identified by its number together with its date; the same number with
        /// another date counts as a different reception.
        /// </summary>
        public bool isRecepcionAsociada(FacturaDeRecepcionLin facturaDeRecepcionLin, FacturaDeCompra recepcion)
        {
            return facturaDeRecepcionLin.NroRecepcion.Equals(recepcion.NUMERO_RECEPCION) && 
                   facturaDeRecepcionLin.FechaRecepcion.Equals(recepcion.FECHA_RECEPCION);
        }

        /// <summary>
        /// Signals the end of a reload. The sender is `false` on success, or an `Exception`
        /// describing the failure.
        /// </summary>
        public event EventHandler<EventArgs> OnRecargarRecepciones;

        /// <summary>
        /// Sends the whole container, Deleted lines included, to the
        /// "RecargarRecepcionesMateriales" service operation. The result arrives asynchronously in
        /// `recargarRecepcionesMaterialesCallback`.
        /// </summary>
        public void recargarRecepcionesMateriales(EventHandler<EventArgs> OnRecargarRecepciones)
        {
            this.OnRecargarRecepciones = OnRecargarRecepciones;

            BrickControlService.Begin("RecargarRecepcionesMateriales", this.recargarRecepcionesMaterialesCallback,
                                      null, new object[] { this.ContainerFacturaDeRecepcionLin });
        }

        private void recargarRecepcionesMaterialesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The callback changes bound lines and grid summaries, so the work is marshalled onto
            // the UI thread.
            UiThread.BeginInvoke(() =>
            {
                try {
                    if (!(clientEventArgs.ReturnValue is Exception)) {
                        var result = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeRecepcionLin>>();
                        // A successful call that returns no objects is treated as an error and
                        // reported with the result's error messages.
                        if (result.IsSuccess && result.Count > 0) {
                            this.ContainerFacturaDeRecepcionLin.ToList().ForEach(r =>
                            {
                                // Returned lines are matched by reception number and date. Lines
                                // with no match keep their current amounts.
                                FacturaDeRecepcionLin newLin = result.Objects.FirstOrDefault(r3 => r3.NroRecepcion == r.NroRecepcion && r3.FechaRecepcion == r.FechaRecepcion);
                                if (newLin != null)
                                {
                                    r.ImporteMonedaOrigenRecepcionConImp = newLin.ImporteMonedaOrigenRecepcionConImp;
                                    r.ImporteMonedaBaseRecepcionConImp = newLin.ImporteMonedaBaseRecepcionConImp;
                                    r.ImporteMonedaOrigenRecepcion = newLin.ImporteMonedaOrigenRecepcion;
                                    // The legal amount is recomputed from the returned line with
                                    // the current currency, rate option and `tipoCambio`, not
                                    // taken as returned.
                                    r.ImporteMonedaBaseRecepcion = this.calcularImporteLegal(newLin);
                                }
                            });

                            // Amounts changed in place, so the grid's totals are refreshed
                            // explicitly.
                            this.GrdMgr.RefreshSummaries();

                            if (this.OnRecargarRecepciones != null) {
                                this.OnRecargarRecepciones(false, null);
                            }
                        } else if (this.OnRecargarRecepciones != null) {
                            this.OnRecargarRecepciones(new Exception(result.getMessageErrors()), null);
                        }
                    } else if (this.OnRecargarRecepciones != null) {
                        this.OnRecargarRecepciones(clientEventArgs.ReturnValue as Exception, null);
                    }
                } catch (Exception e) {
                    if (this.OnRecargarRecepciones != null) {
                        this.OnRecargarRecepciones(e, null);
                    }
                }
            });
        }

        /// <summary>
        /// Same three-way rule as the reception overload, reading the equivalent fields of a line.
        /// </summary>
        private decimal calcularImporteLegal(FacturaDeRecepcionLin facturaDeRecepcionLin)
        {
            decimal importeMonedaLegal = 0;

            if (this.CodMoneda != this.empresaBCtl.MonedaLegal) {
                if (this.empresaBCtl.OpcionTipoCambio == "F") {
                    importeMonedaLegal = facturaDeRecepcionLin.ImporteMonedaOrigenRecepcion * this.tipoCambio;
                } else {
                    importeMonedaLegal = facturaDeRecepcionLin.ImporteMonedaBaseRecepcion;
                }
            } else {
                importeMonedaLegal = facturaDeRecepcionLin.ImporteMonedaOrigenRecepcion;
            }

            return importeMonedaLegal;
        }

        /// <summary>
        /// Adopts the invoice's company and line container and rebinds the grid to them. A null
        /// invoice leaves everything unchanged.
        /// </summary>
        public void objectToScreen(FacturaDeCompra facturaDeRecepcion)
        {
            if (facturaDeRecepcion != null) {
                this.empresaBCtl = facturaDeRecepcion.EmpresaFacCompra;
                this.ContainerFacturaDeRecepcionLin = facturaDeRecepcion.LineasRecepcion;
                GrdMgr.SetSource(typeof(FacturaDeRecepcionLin), this.ContainerFacturaDeRecepcionLin);
                GrdMgr.Refresh();
            }
        }

        /// <summary>
        /// Copies the invoice's keys and document type onto lines that are neither Deleted nor
        /// Updated, i.e. New or Unchanged. Updated lines keep their current keys. The container is
        /// then assigned back to the invoice.
        /// </summary>
        public void screenToObject(ref FacturaDeCompra facturaDeRecepcion)
        {
            foreach (FacturaDeRecepcionLin linea in this.ContainerFacturaDeRecepcionLin) {
                if (linea.PersistenceState != PersistenceStateEnum.Deleted && linea.PersistenceState != PersistenceStateEnum.Updated) {
                    linea.NroFactura = facturaDeRecepcion.NroFactura;
                    linea.CodEmpresa = facturaDeRecepcion.Empresa;
                    linea.CodProveedor = facturaDeRecepcion.CodProveedor;
                    linea.TipoFactura = facturaDeRecepcion.TipoDocumento;
                    linea.Fecha = facturaDeRecepcion.FechaFactura;
                }
            }

            facturaDeRecepcion.LineasRecepcion = this.ContainerFacturaDeRecepcionLin;
        }
    }
}
