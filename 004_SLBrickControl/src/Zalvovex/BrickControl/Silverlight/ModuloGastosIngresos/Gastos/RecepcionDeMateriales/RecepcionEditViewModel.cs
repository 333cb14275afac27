/*
 * Edits one material reception, held as a FacturaDeCompra, through asynchronous service calls
 * whose callbacks run their work on the UI thread. Opening by key first reads VAT types, then the
 * reception, which is stored in RecepcionDeMaterialesIni and passed to
 * OnReadRecepcionDeMateriales. Saving a new reception asks the service whether its key already
 * exists and writes only when it doesn't, while an existing one is updated directly; both paths
 * end in the same confirmation callback, which reloads the record. Deleting reports through
 * OnDeleteRecepcionDeMateriales or OnRecepcionFacturada. calcularImpuestosFactura groups invoice
 * lines by VAT code, using the VAT types loaded earlier.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using MidpointRounding = Zalvovex.Renrerix.Utils.MidpointRounding;
using Zalvovex.BrickControl.ViewModel;

using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public class RecepcionEditViewModel : ViewModelBase
    {
        /// <summary>
        /// Reception handed to the last save or delete request; the callbacks read it from here
        /// because the service reply carries only a result, not the object.
        /// </summary>
        private FacturaDeCompra recepcionDeMateriales;

        /// <summary>
        /// Raised with the loaded reception as sender and null args; with no handler attached, the
        /// read callback reports a load error instead.
        /// </summary>
        public event EventHandler<EventArgs> OnReadRecepcionDeMateriales;
        /// <summary>
        /// Raised with the saved reception as sender; with no handler attached, a save the service
        /// accepted is still reported as an error.
        /// </summary>
        public event EventHandler<EventArgs> OnSaveRecepcionDeMateriales;
        public event EventHandler<EventArgs> OnDeleteRecepcionDeMateriales;
        /// <summary>
        /// Raised when a delete is refused, with a translated message string as sender rather than
        /// the reception.
        /// </summary>
        public event EventHandler<EventArgs> OnRecepcionFacturada;
        /// <summary>
        /// Chooses between the exists-then-write path and the update path in
        /// guardarRecepcionDeMateriales; becomes false after the first successful save.
        /// </summary>
        public bool IsNuevaRecepcion { get; set; }
        public FacturaDeCompra RecepcionDeMaterialesIni { get; set; }
        /// <summary>
        /// Filled by readTiposIvaCallback; getTipoIva searches it, so VAT lookups find nothing
        /// until it has been loaded or set.
        /// </summary>
        public BusinessContainer<TipoIva> TiposIva { get; set; }

        public Zalvovex.Renrerix.Core.Comunes.EmpresaBCtl EmpresaSeleccionada { get; set; }
        public ProveedorBCtl ProveedorSeleccionado { get; set; }
        public string MonedaSeleccionada { get; set; }
        public DateTime FechaSeleccionada { get; set; }
        public string NroRecepcionSeleccionada { get; set; }
        public int TrabajadorRecibeSeleccionado { get; set; }
        
        public RecepcionEditViewModel()
        {
            // A fresh view model treats its reception as new until a save succeeds.
            this.IsNuevaRecepcion = true;
        }

        /// <summary>
        /// Reads the reception by its five-part key (empresa, tipo documento, proveedor, número,
        /// fecha) without reloading VAT types, so TiposIva keeps whatever was loaded before. Also
        /// used after a save to refresh from the service.
        /// </summary>
        public void editRecepcionDeMaterialesSel(FacturaDeCompra recepcionDeMaterialesCab)
        {
            BrickControlService.Begin("ReadFacturaDeCompra", readRecepcionDeMaterialesCallback, null,
                                            recepcionDeMaterialesCab.Empresa,
                                            recepcionDeMaterialesCab.TipoDocumento,
                                            recepcionDeMaterialesCab.CodProveedor,
                                            recepcionDeMaterialesCab.NroFactura,
                                            recepcionDeMaterialesCab.FechaFactura);

            this.IsBusy = true;
        }

        /// <summary>
        /// Key kept between calls so readTiposIvaCallback can start the reception read once VAT
        /// types arrive.
        /// </summary>
        private string codEmpresa;
        private string tipoDocumento; 
        private int codProveedor;
        private string nroFactura;
        private DateTime fechaFactura;

        /// <summary>
        /// Two-step load: VAT types first, then the reception. By the time
        /// OnReadRecepcionDeMateriales fires, TiposIva is ready for calcularImpuestosFactura.
        /// </summary>
        public void editRecepcionDeMateriales(string codEmpresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura)
        {
            this.codEmpresa = codEmpresa;
            this.tipoDocumento = tipoDocumento;
            this.codProveedor = codProveedor;
            this.nroFactura = nroFactura;
            this.fechaFactura = fechaFactura;

            // Same arguments RecepcionViewModel.cargarDatosGlobales uses for this read.
            BrickControlService.Begin("ReadTiposIva", readTiposIvaCallback, null,
                string.Empty,
                0);

            this.IsBusy = true;
        }

        /// <summary>
        /// Runs on the UI thread. On success it stores the VAT types and chains the reception read,
        /// leaving IsBusy set until that read's callback clears it. A service error clears IsBusy
        /// and is reported, and the reception is not read.
        /// </summary>
        private void readTiposIvaCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    // The service signals failure by returning the exception object as
                    // ReturnValue; rethrowing it lets one catch handle both remote and local
                    // errors.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // An unexpected return type leaves TiposIva null through the `as` cast.
                        TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;

                        BrickControlService.Begin("ReadFacturaDeCompra", readRecepcionDeMaterialesCallback, null,
                                                        codEmpresa,
                                                        tipoDocumento,
                                                        codProveedor,
                                                        nroFactura,
                                                        fechaFactura);
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.IsBusy = false;
                    InformException = e;
                }
            }));
        }

        private void readRecepcionDeMaterialesCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {

                try
                {
                    // Cleared before the result is inspected, so every outcome, including the
                    // exceptions below, ends with IsBusy false.
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<FacturaDeCompra> result = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeCompra>>();

                        if (result.IsSuccess)
                        {
                            // Only the first returned object is used, since the read is by full
                            // key.
                            this.RecepcionDeMaterialesIni = result.Objects[0];
                            
                            // Both a loaded object and a listener are needed; otherwise the throw
                            // below sends a load error to InformException.
                            if (this.RecepcionDeMaterialesIni != null && this.OnReadRecepcionDeMateriales != null)
                            {
                                this.OnReadRecepcionDeMateriales(this.RecepcionDeMaterialesIni, null);
                            }
                            else
                            {
                                throw new Exception(Translator.Translate("Error en la carga de datos de la recepción."));
                            }
                        }
                        else
                        {
                            this.IsBusy = false;
                            // Business-rule failures go to MsgException as text, while exceptions
                            // go to InformException.
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }));
        }

        /// <summary>
        /// Starts a save and returns at once; the outcome arrives through the callbacks and the
        /// OnSave event. Exceptions from building the request are reported, not thrown.
        /// </summary>
        public void guardarRecepcionDeMateriales(FacturaDeCompra recepcionDeMateriales)
        {
            try
            {
                // Cleared on the caller's own object before either request sends it.
                recepcionDeMateriales.ImagenPorDefecto = null;
                
                if (this.IsNuevaRecepcion)
                {
                    // The date is rebuilt with the same ticks but Kind set to Utc, which keeps its
                    // clock value and changes only its kind.
                    BrickControlService.Begin("ExistsFacturaDeCompra", existsRecepcionDeMaterialesCallback, null,
                        recepcionDeMateriales.Empresa,
                        recepcionDeMateriales.TipoDocumento,
                        recepcionDeMateriales.CodProveedor,
                        recepcionDeMateriales.NroFactura,
                        new DateTime(recepcionDeMateriales.FechaFactura.Ticks, DateTimeKind.Utc));
                }
                else
                {
                    // Existing receptions skip the duplicate check and go straight to update,
                    // using the same confirmation callback as a write.
                    BrickControlService.Begin("UpdateFacturaDeCompra", confirmRecepcionDeMaterialesCallback, null,
                                                                                        recepcionDeMateriales);
                }

                this.IsBusy = true;
                // Remembered so the exists and confirm callbacks can write, mark and report this
                // same object.
                this.recepcionDeMateriales = recepcionDeMateriales;
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        /// <summary>
        /// ReturnValue is expected to be a boolean: false means the key is free, so the write goes
        /// ahead; true gives a duplicate message; null is treated as a save error. On the write
        /// path IsBusy stays set until the confirmation callback finishes.
        /// </summary>
        private void existsRecepcionDeMaterialesCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (clientEventArgs.ReturnValue != null)
                        {
                            if ((bool)clientEventArgs.ReturnValue == false)
                            {
                                BrickControlService.Begin("WriteFacturaDeCompra", confirmRecepcionDeMaterialesCallback, null,
                                                                                                                     recepcionDeMateriales);
                            }
                            else
                            {
                                this.IsBusy = false;
                                this.MsgException = Translator.Translate("Ya existe una recepción de materiales con igual empresa, proveedor, número y fecha.");
                            }
                        }
                        else
                        {
                            throw new Exception(Translator.Translate("Error al guardar la recepción."));
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.IsBusy = false;
                    this.InformException = e;
                }
            }));
        }


        /// <summary>
        /// Shared by write and update. On success it marks attachments unchanged, raises
        /// OnSaveRecepcionDeMateriales and re-reads the record. Business errors go to MsgException
        /// and exceptions to InformException.
        /// </summary>
        private void confirmRecepcionDeMaterialesCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();

                        if (result.IsSuccess)
                        {
                            // From here on, further saves of this reception use
                            // UpdateFacturaDeCompra.
                            this.IsNuevaRecepcion = false;
                            this.RecepcionDeMaterialesIni = recepcionDeMateriales;

                            // Images and files are marked unchanged after the service has accepted
                            // them, so their client state matches what was saved.
                            foreach (ArchivoFacturas archivo in recepcionDeMateriales.Imagenes)
	                        {
		                        archivo.setUnchanged();
	                        }

                            foreach (ArchivoFacturas archivo in recepcionDeMateriales.Archivos)
                            {
                                archivo.setUnchanged();
                            }

                            // A listener is required; without one, the save is reported as an
                            // error even though the service accepted it.
                            if (this.OnSaveRecepcionDeMateriales != null)
                            {
                                this.OnSaveRecepcionDeMateriales(this.recepcionDeMateriales, null);
                            }
                            else
                            {
                                throw new Exception(Translator.Translate("Error al guardar la recepción."));
                            }

                            // Re-reads the saved record from the service. This sets IsBusy again,
                            // and readRecepcionDeMaterialesCallback clears it.
                            this.editRecepcionDeMaterialesSel(recepcionDeMateriales);
                        }
                        else
                        {
                            this.IsBusy = false;
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.IsBusy = false;
                    this.InformException = e;
                }
            }));
        }

        /// <summary>
        /// Deletes by the same five-part key plus TipoFactura; the object is kept so the delete
        /// callback can pass it to OnDeleteRecepcionDeMateriales.
        /// </summary>
        public void eliminarRecepcionDeMateriales(FacturaDeCompra recepcionDeMateriales)
        {
            try
            {
                BrickControlService.Begin("DeleteFacturaDeCompra", deleteRecepcionDeMaterialesCallback, null,
                                                                            recepcionDeMateriales.Empresa,
                                                                            recepcionDeMateriales.TipoDocumento,
                                                                            recepcionDeMateriales.CodProveedor,
                                                                            recepcionDeMateriales.NroFactura,
                                                                            recepcionDeMateriales.FechaFactura,
                                                                            recepcionDeMateriales.TipoFactura);
                this.IsBusy = true;
                this.recepcionDeMateriales = recepcionDeMateriales;
            }
            catch (Exception e)
            {
                this.InformException = e;
            }
        }

        /// <summary>
        /// The result is cast straight from ReturnValue rather than through LoadResult. A null
        /// result is a delete error, and an unsuccessful result is treated as a reception that has
        /// already been invoiced.
        /// </summary>
        private void deleteRecepcionDeMaterialesCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {

                        BusinessResult result =  clientEventArgs.ReturnValue as BusinessResult;

                        if (result != null)
                        {

                            if (result.IsSuccess)
                            {

                                if (this.OnDeleteRecepcionDeMateriales != null)
                                {
                                    this.OnDeleteRecepcionDeMateriales(this.recepcionDeMateriales, null);
                                }
                                else
                                {
                                    throw new Exception(Translator.Translate("Error al eliminar la recepción."));
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Sends a translated message string as sender. The surrounding
                                    // catch turns any exception from this call, including one from
                                    // a missing handler, into the generic delete error.
                                    this.OnRecepcionFacturada(Utility.Translator.Translate("Recepción de Materiales ya Facturada, no se puede eliminar"), null);

                                }
                                catch 
                                {
                                    throw new Exception(Translator.Translate("Error al eliminar la recepción."));
                                }
                            }

                        }
                        else
                        {
                            throw new Exception(Translator.Translate("Error al eliminar la recepción."));
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }));
        }

        /// <summary>
        /// Sums taxable bases per VAT code over lines not marked Removed, then rounds once per
        /// code. Example: lines of 100 and 50 at code X (21%) and 200 at code Y (10%) give X base
        /// 150, IVA 31.50, importe 181.50, and Y base 200, IVA 20.00, importe 220.00. A null
        /// container returns an empty result.
        /// </summary>
        public BusinessContainer<ImpuestoFactura> calcularImpuestosFactura(BusinessContainer<FacturaDeCompraLinea> lineas)
        {
            BusinessContainer<ImpuestoFactura> result = new BusinessContainer<ImpuestoFactura>();

                if (lineas != null)
                {

                    foreach (FacturaDeCompraLinea linea in lineas)
                    {

                        if (linea.PersistenceState != PersistenceStateEnum.Removed)
                        {

                            // Rate and description come from TiposIva, as loaded by
                            // readTiposIvaCallback or set by the caller.
                            TipoIva iva = this.getTipoIva(linea.CodIva);

                            ImpuestoFactura impFactura = new ImpuestoFactura();

                            impFactura.CodigoIva = linea.CodIva;
                            impFactura.Descripcion = iva.Descripcion;
                            impFactura.PorcentajeIva = iva.Porcentaje;
                            // The base is taken in the origin currency (BaseImpOrigen), so every
                            // amount in the result is in that currency.
                            impFactura.ImporteBaseImponible = linea.BaseImpOrigen;

                            // Linear search for an entry with the same code. The result keeps one
                            // entry per code, in order of first appearance.
                            bool agrupado = false;
                            foreach (ImpuestoFactura item in result)
                            {
                                if (item.CodigoIva == impFactura.CodigoIva)
                                {
                                    item.ImporteBaseImponible += impFactura.ImporteBaseImponible;
                                    agrupado = true;
                                    break;
                                }
                            }
                            if (!agrupado)
                            {
                                result.Add(impFactura);
                            }

                        }
                    }
                }


                // Rounding runs after all bases are summed, so it applies per code and not per
                // line. AwayFromZero sends a base of 0.50 at 5% (0.025) to 0.03. ToList copies
                // only references, so the assignments change the objects inside result.
                result.ToList().ForEach(imp =>
                            {
                                imp.ImporteIva = MathExt.Round((imp.ImporteBaseImponible * imp.PorcentajeIva) / 100, 2, MidpointRounding.AwayFromZero);
                                imp.Importe = MathExt.Round(imp.ImporteBaseImponible + imp.ImporteIva, 2, MidpointRounding.AwayFromZero);
                            });

            return result;
        }

        /// <summary>
        /// Returns the first VAT type whose Codigo matches, or null when TiposIva isn't loaded or
        /// no code matches.
        /// </summary>
        private TipoIva getTipoIva(string codigoIva)
        {
            if (this.TiposIva != null)
            {
                foreach (TipoIva tipoIva in this.TiposIva)
                {
                    if (tipoIva.Codigo == codigoIva)
                    {
                        return tipoIva;
                    }
                }
            }

            return null;
        }
    }
}
