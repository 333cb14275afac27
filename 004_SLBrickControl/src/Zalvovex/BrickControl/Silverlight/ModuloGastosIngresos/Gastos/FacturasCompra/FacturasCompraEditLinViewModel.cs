/*
 * Drives the editable grid of purchase-invoice lines. It configures the grid columns, fills
 * defaults into new rows, copies the invoice header's keys onto each line, validates the lines,
 * and writes them back with amounts converted by the exchange rate. Cost-center assignment has two
 * routes: "OB" is checked first by an asynchronous service call, "GP" is applied at once, and
 * failures are reported through OnInvalidImputacionDeCosto. GrdMgr must be assigned, and
 * initGridLineas or objectToScreen called, before the other methods, because they use the grid and
 * the line container without null checks.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
	/// <summary>
	/// Implements the ViewModel pattern.
	/// Use this class to separate UI concern from application logic.
	/// The ViewModel pattern has been designed to work really well
	/// with WPF/Silverlight and the binding features and this can help your
	/// development effort.
	/// </summary>
	public class FacturasCompraEditLinViewModel : ViewModelBase
	{
        /// <summary>
        /// Line container bound to the grid. initGridLineas creates it only if it is null, and
        /// objectToScreen replaces it with the invoice's own Lineas container, so edits then act on
        /// that invoice directly.
        /// </summary>
        private BusinessContainer<FacturaDeCompraLinea> containerFacturaDeCompraLinea = null;
		/// <summary>
		/// Keeps the pending assignment between verificarCentroDeCosto and its service callback,
		/// because the callback receives only the service's boolean answer.
		/// </summary>
		private ResultadoImputacion resultadoImputacion = null;
		/// <summary>
		/// Set by actualizarValoresClaveEnLineas or asignarEmpresa. When it is not null, its
		/// MonedaLegal is copied onto a line each time a cost center is assigned.
		/// </summary>
		private EmpresaBCtl empresaBCtl = null;
		/// <summary>
		/// Exchange rate used by screenToObject. A value of 0 or less means Precio is copied from
		/// BaseImpOrigen unconverted.
		/// </summary>
		private decimal tipoCambio = 0M;
        /// <summary>
        /// Cache of VAT types, filled asynchronously by actualizaTiposIVA. It stays null until the
        /// callback arrives, and devolverTipoIVA reads it without checking.
        /// </summary>
        private BusinessContainer<TipoIva>  TiposIva;
        /// <summary>
        /// Raised with the Exception as sender and null event args, either when the service rejects
        /// an "OB" assignment or when the service call fails.
        /// </summary>
        public event EventHandler<EventArgs> OnInvalidImputacionDeCosto;

		#region Props

        public GridManager GrdMgr { get; set; }

        public FacturaDeCompraLinea LineaSeleccionada
        {
            get
            {
                // Asks the grid on every access, so the result follows the current selection.
                // Returns null when there is no grid or the selected object is not an invoice
                // line.
                return GrdMgr != null ? GrdMgr.GetSelectedObject() as FacturaDeCompraLinea : null;
            }
        }

        public BusinessContainer<FacturaDeCompraLinea> FacturaLineas
		{
			get { return containerFacturaDeCompraLinea; }
		}

        public bool ExisteVencimientoPago
        {
            get;
            set;
        }

		#endregion Props

		/// <summary>
		/// Sets up the grid and binds it to the line container; GrdMgr must already be set. The
		/// combo keys blank, "OB" and "GP" are the same codes that verificarCentroDeCosto and
		/// validarCentrosDeCostos test.
		/// </summary>
		public void initGridLineas()
		{
			//combo
			ObservableCollection<KeyValuePair<object, object>> tipoMovimientoCollection = new ObservableCollection<KeyValuePair<object, object>>();
			tipoMovimientoCollection.Add(new KeyValuePair<object, object>(" ", Utility.Translator.Translate(" ")));
			tipoMovimientoCollection.Add(new KeyValuePair<object, object>("OB", Utility.Translator.Translate("Proyecto")));
			tipoMovimientoCollection.Add(new KeyValuePair<object, object>("GP", Utility.Translator.Translate("Personal")));
			GrdMgr.Autosave = false;
			GrdMgr.AllowRecordFilter = true;
			GrdMgr.AllowSumary = true;
			GrdMgr.AllowSorting = true;
			GrdMgr.AllowGroupBy = false;
			GrdMgr.UseAddRowFeature = true;
			GrdMgr.AllowDelete = true;
			// Column keys are the property-name constants at the end of the class, so renaming a
			// FacturaDeCompraLinea property means updating those constants too.
			GrdMgr.addColumn(LIN_COD, String.Empty, String.Empty, Utility.Translator.Translate("Línea"), true, true, 3, 100);
            GrdMgr.addColumn(LIN_CONCEPTO, String.Empty, String.Empty, Utility.Translator.Translate(LIN_CONCEPTO), false, false, 40, 175);
            GrdMgr.addDecimalColumn(LIN_IMPORTE, String.Empty, String.Empty, Utility.Translator.Translate("Importe"), false, false, true, 12, 2, 150);
            GrdMgr.addTextSearchColumn(LIN_IVA, String.Empty, String.Empty, Utility.Translator.Translate("I.V.A."), "TipoIva", false, false, 100, (string)null);
			GrdMgr.addComboBoxAndButtonColumn(LIN_IMPUT_COD, String.Empty, String.Empty, Utility.Translator.Translate("Asignación"), false, false, tipoMovimientoCollection, "/SolnoRen;component/Imagenes/ToolBar/editar.png", 190, "focus_button");
			GrdMgr.addImageColumn(LIN_IMPUT_IMG, String.Empty, String.Empty, " ", 60);
            GrdMgr.addColumn(LIN_IMPUT_DESC, String.Empty, String.Empty, Utility.Translator.Translate("Código Asignación"), false, true, 20, 180);
			GrdMgr.Start();
			// Reuses an existing container, so calling this after objectToScreen keeps the
			// invoice's lines instead of emptying the grid.
			if (containerFacturaDeCompraLinea == null)
			{
				containerFacturaDeCompraLinea = new BusinessContainer<FacturaDeCompraLinea>();
			}
			GrdMgr.SetSource(typeof(FacturaDeCompraLinea), containerFacturaDeCompraLinea);
			GrdMgr.Refresh();
		}

		public void setValoresPorDefecto(FacturaDeCompraLinea facturaDeCompraLinea, string codEmpresa, string monedaEmpresa, int codProveedor, string codIvaProveedor, string nroFactura, DateTime fechaFactura)
		{
			if (facturaDeCompraLinea != null)
			{
				int maxCodLinea = 0;
				foreach (FacturaDeCompraLinea linea in GrdMgr.DataSource)
				{
					if (linea.CodLinea > maxCodLinea)
					{
						maxCodLinea = linea.CodLinea;
					}
				}
				facturaDeCompraLinea.Empresa = codEmpresa;
				facturaDeCompraLinea.MonedaLegal = monedaEmpresa;
				facturaDeCompraLinea.TipoDocumento = "F";
				facturaDeCompraLinea.CodProveedor = codProveedor;
				facturaDeCompraLinea.NroFactura = nroFactura;
				facturaDeCompraLinea.FechaFactura = fechaFactura;
				facturaDeCompraLinea.CodLinea = maxCodLinea + 1;
				facturaDeCompraLinea.CodIva = codIvaProveedor;
                facturaDeCompraLinea.CentroCosto = " ";
                facturaDeCompraLinea.TipoFactura = "O";
			}
		}

		public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl, ProveedorBCtl proveedorBCtl, string nroFactura, DateTime fechaFactura)
		{
			// All four inputs must be usable, and the date must not be the Genexus null sentinel.
			// Otherwise nothing changes, including the stored company.
			if (empresaBCtl != null && proveedorBCtl != null && !string.IsNullOrEmpty(nroFactura) && fechaFactura != DateUtil.NullValueGenexus)
			{
				this.empresaBCtl = empresaBCtl;
				foreach (FacturaDeCompraLinea linea in containerFacturaDeCompraLinea)
				{
					linea.Empresa = empresaBCtl.CodEmpresa;
					linea.CodProveedor = proveedorBCtl.Codigo;
					linea.NroFactura = nroFactura;
					linea.FechaFactura = fechaFactura;
                    // The key fields have just changed, so the invalid and duplicate flags from
                    // earlier checks are cleared.
                    linea.IsInvalid = false;
                    linea.IsDuplicated = false;
                    linea.IsLocalDuplicated = false;
				}
			}
		}

		public void setFacturaConfirmada()
		{
			// ToList takes a snapshot first, so Remove does not change the container while it is
			// being enumerated. All remaining lines are then marked Updated.
			containerFacturaDeCompraLinea.Where(l => l.PersistenceState == PersistenceStateEnum.Deleted).ToList().ForEach(l => containerFacturaDeCompraLinea.Remove(l));
			containerFacturaDeCompraLinea.ToList().ForEach(l => l.PersistenceState = PersistenceStateEnum.Updated);
			GrdMgr.clearAllRowSelectors();
		}

		/// <summary>
		/// Returns false if any line HasErrors, stopping at the first one and leaving error empty.
		/// It also returns false with a message when there are no lines or every line is Deleted:
		/// for example, three lines that are all Deleted give eliminados 3, which equals Count.
		/// </summary>
		public bool isValidFacturaDeCompraLin(out string error)
		{
			bool res = true;
			error = string.Empty;
			if (containerFacturaDeCompraLinea != null && containerFacturaDeCompraLinea.Count > 0)
			{
				int eliminados = 0;
				foreach (FacturaDeCompraLinea factura in containerFacturaDeCompraLinea)
				{
					if (factura.HasErrors)
					{
						res = false;
						break;
					}
					if (factura.PersistenceState == PersistenceStateEnum.Deleted)
					{
						eliminados++;
					}
				}
				if (eliminados == containerFacturaDeCompraLinea.Count)
				{
					res = false;
					error = Utility.Translator.Translate("No se han ingresado líneas en la factura!");
				}
			}
			else
			{
				res = false;
				error = Utility.Translator.Translate("No se han ingresado líneas en la factura!");
			}
			return res;
		}

		public void setTipoCambio(decimal tipoCambio)
		{
			this.tipoCambio = tipoCambio;
		}

        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            // A null invoice is ignored, and the grid keeps its current source.
            if (facturaDeCompra != null)
            {
                containerFacturaDeCompraLinea = facturaDeCompra.Lineas;
                GrdMgr.SetSource(typeof(FacturaDeCompraLinea), containerFacturaDeCompraLinea);
                GrdMgr.Refresh();
            }
        }

		/// <summary>
		/// Only lines that are neither Deleted nor MarkedForDeletion get the header keys and
		/// recomputed amounts. Skipped lines still stay in the container handed back in Lineas.
		/// </summary>
		public void screenToObject(ref FacturaDeCompra facturaDeCompra)
		{
			foreach (FacturaDeCompraLinea facturaDeCompraLinea in containerFacturaDeCompraLinea)
			{
				//No tengo en cuenta los eliminados
				if (facturaDeCompraLinea.PersistenceState != PersistenceStateEnum.Deleted && facturaDeCompraLinea.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
				{
					facturaDeCompraLinea.NroFactura = facturaDeCompra.NroFactura;
					facturaDeCompraLinea.Empresa = facturaDeCompra.Empresa;
					facturaDeCompraLinea.CodProveedor = facturaDeCompra.CodProveedor;
					facturaDeCompraLinea.TipoDocumento = facturaDeCompra.TipoDocumento;
					facturaDeCompraLinea.FechaFactura = facturaDeCompra.FechaFactura;
					facturaDeCompraLinea.Unidades = 1M;
					// Example: BaseImpOrigen 100.005 at rate 1.5 gives Precio 150.0075, rounded to
					// 6 decimals. Unidades is forced to 1, so BaseImponible becomes 150.01,
					// rounded to 2 decimals with banker's rounding at midpoints.
					facturaDeCompraLinea.Precio = tipoCambio > 0M ? Zalvovex.Renrerix.Utils.MathExt.Round(facturaDeCompraLinea.BaseImpOrigen * tipoCambio, 6, Zalvovex.Renrerix.Utils.MidpointRounding.ToEven) : facturaDeCompraLinea.BaseImpOrigen;
					facturaDeCompraLinea.BaseImponible = Zalvovex.Renrerix.Utils.MathExt.Round(facturaDeCompraLinea.Unidades * facturaDeCompraLinea.Precio, 2, Zalvovex.Renrerix.Utils.MidpointRounding.ToEven);
				}
			}
			facturaDeCompra.Lineas = containerFacturaDeCompraLinea;
		}

		/// <summary>
		/// "OB" needs a selected line, because its Empresa is sent with the Obra to the service;
		/// IsBusy stays true until the callback. "GP" is assigned immediately. Any other code does
		/// nothing.
		/// </summary>
		public void verificarCentroDeCosto(ResultadoImputacion resultadoImputacion)
		{
			switch (resultadoImputacion.CentroCosto)
			{
				case "OB":
					this.resultadoImputacion = resultadoImputacion;
					BrickControlService.Begin("IsValidImputacionDeCosto", this.verificarImputacionDeCostoCallback, null, resultadoImputacion.Obra, this.LineaSeleccionada.Empresa);
					this.IsBusy = true;
					break;
				case "GP":
					asignarCentroDeCosto(resultadoImputacion);
					break;
			}
		}

		private void verificarImputacionDeCostoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			// Runs on the UI thread, since the callback may arrive on another thread and the line
			// fields are bound to the grid.
			this.UiThread.BeginInvoke(() =>
			{
				try
				{
					this.IsBusy = false;
					// Chequear si el resultado de la llamada al servicio es válido
					if (!(clientEventArgs.ReturnValue is Exception))
					{
						bool res = (bool)clientEventArgs.ReturnValue;
						if (res)
						{
							asignarCentroDeCosto(this.resultadoImputacion);
						}
						else
						{
							if (this.OnInvalidImputacionDeCosto != null)
							{
								this.OnInvalidImputacionDeCosto(new Exception(Utility.Translator.Translate("Error en la imputación de costo, las monedas de la empresa y del proyecto son distintas!")), null);
							}
						}
					}
					else
					{
						// Rethrown so that service exceptions reach the catch below and are
						// reported through the same event as a rejected assignment.
						throw clientEventArgs.ReturnValue as Exception;
					}
				}
				catch (Exception ex)
				{
					if (this.OnInvalidImputacionDeCosto != null)
					{
						this.OnInvalidImputacionDeCosto(ex, null);
					}
				}
			});
		}

		/// <summary>
		/// Acts on the line selected at the time of the call, not necessarily the line that was
		/// selected when verification started.
		/// </summary>
		public void asignarCentroDeCosto(ResultadoImputacion resultadoImputacion)
		{
			//Seteo los valores de la imputacion
			if (LineaSeleccionada != null)
			{
				// The line keeps its value only when both it and the result are blank; otherwise
				// the result wins, even if it is blank. For example, Obra "X" with a blank result
				// becomes blank. Capitulo, Descompuesto, Unitario and DescCCosto follow the same
				// rule.
				this.LineaSeleccionada.CentroCosto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.CentroCosto) && string.IsNullOrWhiteSpace(resultadoImputacion.CentroCosto) ? this.LineaSeleccionada.CentroCosto : resultadoImputacion.CentroCosto;
				this.LineaSeleccionada.DescCCosto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.DescCCosto) && string.IsNullOrWhiteSpace(resultadoImputacion.DescImputacion) ? this.LineaSeleccionada.DescCCosto : resultadoImputacion.DescImputacion;
				this.LineaSeleccionada.Obra = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Obra) && string.IsNullOrWhiteSpace(resultadoImputacion.Obra) ? this.LineaSeleccionada.Obra : resultadoImputacion.Obra;
				// Presupuesto is never taken from the result: a blank value is kept and a
				// non-blank value is cleared.
				this.LineaSeleccionada.Presupuesto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Presupuesto) ? this.LineaSeleccionada.Presupuesto : String.Empty;
				this.LineaSeleccionada.Capitulo = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Capitulo) && string.IsNullOrWhiteSpace(resultadoImputacion.Capitulo) ? this.LineaSeleccionada.Capitulo : resultadoImputacion.Capitulo;
				this.LineaSeleccionada.Descompuesto = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Descompuesto) && string.IsNullOrWhiteSpace(resultadoImputacion.Descompuesto) ? this.LineaSeleccionada.Descompuesto : resultadoImputacion.Descompuesto;
				this.LineaSeleccionada.Contrato = resultadoImputacion.Contrato;
				this.LineaSeleccionada.Unitario = string.IsNullOrWhiteSpace(this.LineaSeleccionada.Unitario) && string.IsNullOrWhiteSpace(resultadoImputacion.Unitario) ? this.LineaSeleccionada.Unitario : resultadoImputacion.Unitario;
				this.LineaSeleccionada.GPTrabajador = resultadoImputacion.Trabajador;
				setImgCentroDeCosto(this.LineaSeleccionada);
				if (this.empresaBCtl != null)
				{
					this.LineaSeleccionada.MonedaLegal = this.empresaBCtl.MonedaLegal;
				}
				// Restores the state that validarCentrosDeCostos saved before it forced Updated on
				// a flagged line.
				if (this.LineaSeleccionada.PersistenceStateInicial.HasValue)
				{
					this.LineaSeleccionada.PersistenceState = this.LineaSeleccionada.PersistenceStateInicial.Value;
				}
			}
		}

		/// <summary>
		/// Clears each line's external errors, then flags "OB" lines whose currency differs from
		/// the company's. A flagged line's current state is saved before it is forced to Updated,
		/// and the company argument is read for every "OB" line.
		/// </summary>
		public void validarCentrosDeCostos(EmpresaBCtl empresaBCtl)
		{
			foreach (FacturaDeCompraLinea linea in containerFacturaDeCompraLinea)
			{
				linea.CleanExternalErrors();
				if (linea.CentroCosto == "OB" && linea.MonedaLegal != empresaBCtl.MonedaLegal)
				{
					linea.AddExternalError(string.Empty, Utility.Translator.Translate("La moneda de la empresa y del proyecto son distintas"));
					linea.PersistenceStateInicial = linea.PersistenceState;
					linea.PersistenceState = PersistenceStateEnum.Updated;
				}
			}
		}

        /// <summary>
        /// A non-blank Obra gets the project icon even when a worker is also set. A worker code
        /// above 0 gets the employee icon. Otherwise the image is empty.
        /// </summary>
        public void setImgCentroDeCosto(FacturaDeCompraLinea facturaDeCompraLinea)
        {
            if (facturaDeCompraLinea != null)
            {
                facturaDeCompraLinea.ImgCCosto = String.Empty;
				if (!String.IsNullOrWhiteSpace(facturaDeCompraLinea.Obra))
				{
					facturaDeCompraLinea.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/ProjectAllocation.png";
				}
				else if (facturaDeCompraLinea.GPTrabajador > 0)
				{
					facturaDeCompraLinea.ImgCCosto = "/SolnoRen;component/Imagenes/Almacenes/EmployeeAsignment.png";
				}
            }
        }

		public void actualizaTiposIVA()
        {
            // Sends a request only while the cache is empty. The method returns before the data
            // arrives.
            if (TiposIva == null || TiposIva.Count == 0)
            {
                BrickControlService.Begin("ReadTiposIva", this.readTiposIvaCallback, false, String.Empty, 0);
            }
        }

        private void readTiposIvaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Chequear si el resultado de la llamada al servicio es válido
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    // On failure the exception goes to InformException, and TiposIva keeps its
                    // previous value.
                    this.InformException = ex;
                }
            });
        }

        /// <summary>
        /// Returns the Porcentaje of the first VAT type whose Codigo matches, or 0 when none
        /// matches.
        /// </summary>
        public decimal devolverTipoIVA(string codigoIVA)
        {
            var res = TiposIva.FirstOrDefault(t => t.Codigo == codigoIVA);
            return res != null ? res.Porcentaje : 0M;
        }

        public EmpresaBCtl devolverEmpresa()
        {
            return empresaBCtl;
        }

        public void asignarEmpresa(EmpresaBCtl empresa)
        {
            empresaBCtl = empresa;
        }
		
		#region EditGridView

		/// <summary>
		/// Each constant is a FacturaDeCompraLinea property name used as a grid column key.
		/// LIN_CONCEPTO is also translated and used as its column header.
		/// </summary>
		public const string LIN_COD = "CodLinea";
		public const string LIN_IMPUT_COD = "CentroCosto";
		public const string LIN_IMPUT_DESC = "DescCCosto";
        public const string LIN_IMPORTE = "BaseImpOrigen";
		public const string LIN_CONCEPTO = "Concepto";
        public const string LIN_IVA = "CodIva";
		public const string LIN_DESC = "Descripcion";
        public const string LIN_IMPUT_IMG = "ImgCCosto";
        public decimal BaseImponibleOrigenAnterior;
        public string TipoIVAAnterior;

		#endregion EditGridView

	}
}
