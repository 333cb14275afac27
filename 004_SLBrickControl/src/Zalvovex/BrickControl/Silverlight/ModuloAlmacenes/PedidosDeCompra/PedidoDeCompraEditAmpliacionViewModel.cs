/*
 * Backs an editable grid of PedidoDeCompraAmp rows (ampliaciones) for one purchase order through
 * GrdMgr, which must be assigned before initGridLineas or objectToScreen runs. initGridLineas sets
 * up the columns and binds the grid to the working container. objectToScreen then binds the
 * order's Ampliaciones and Lineas and builds a separate snapshot of the ampliaciones. The lookup
 * and validation methods compare NroAmpliacion values across the working container, the snapshot
 * and the order lines. screenToObject stamps key fields onto the rows and hands the container back
 * to the order.
 */
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using SLMitsuControls;

using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Utility;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public class PedidoDeCompraEditAmpliacionViewModel : ViewModelBase
    {
        /// <summary>
        /// Lines of the order, set by objectToScreen; setValoresPorDefecto reads them to choose a
        /// default NroAmpliacion, and isValidAmpliaciones uses them to require that each ampliación
        /// has at least one line.
        /// </summary>
        public BusinessContainer<PedidoDeCompraLin> pedidoDeCompraLinContainer;
        private BusinessContainer<PedidoDeCompraAmp> pedidoDeCompraAmpliacionContainer;
        /// <summary>
        /// Snapshot built in objectToScreen from new PedidoDeCompraAmp instances, so editing the
        /// grid rows does not change it; it stays null until objectToScreen has run.
        /// </summary>
        private BusinessContainer<PedidoDeCompraAmp> pedidoDeCompraAmpliacionContainerOriginal;

        public GridManager GrdMgr { get; set; }
        
        public PedidoDeCompraAmp LineaSeleccionada
        {
            get
            {
                // Yields null when there is no grid manager or when the selected object is not a
                // PedidoDeCompraAmp.
                return GrdMgr == null ? null : GrdMgr.GetSelectedObject() as PedidoDeCompraAmp;
            }
        }

        public BusinessContainer<PedidoDeCompraAmp> Extensiones
        {
            get { return pedidoDeCompraAmpliacionContainer; }
        }

        public PedidoDeCompraEditAmpliacionViewModel()
        {
            pedidoDeCompraAmpliacionContainer = null;
        }

        public void initGridLineas()
        {
            GrdMgr.Autosave = false; GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true; GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = false; GrdMgr.UseAddRowFeature = true;
            GrdMgr.AllowDelete = true;

            GrdMgr.addDecimalColumn("NroAmpliacion", "", "", Translator.Translate("Ampliación"), true, false, false, 3, 0, 0);
            GrdMgr.addDateColumn("FechaAmpliacion", "", "", Translator.Translate("Fecha"), false, false, 0);
            GrdMgr.addDateColumn("FechaEntregaAmpliacion", "", "", Translator.Translate("Fecha de entrega"), false, false, 0);
            GrdMgr.addColumnTextMultiLine("ComentarioAmpliacion", "", "", Translator.Translate("Comentario"), false, false, 1000, 250);
            GrdMgr.addColumn("FechaCreacion", "", "", Translator.Translate("Fecha de creación"), false, true, 3, 0);
            GrdMgr.addColumn("UsuarioCreacion", "", "", Translator.Translate("Creado por"), false, true, 3, 0);

            GrdMgr.Start();
            // Creates an empty container when objectToScreen has not supplied one yet, so the grid
            // always has a source to bind to.
            if (pedidoDeCompraAmpliacionContainer == null)
                pedidoDeCompraAmpliacionContainer = new BusinessContainer<PedidoDeCompraAmp>();
            GrdMgr.SetSource(typeof(PedidoDeCompraAmp), pedidoDeCompraAmpliacionContainer);
            GrdMgr.Refresh();
        }

        public bool isExisteNroAmpliacion(PedidoDeCompraAmp pedidoDeCompraAmp)
        {
            bool exist = false;
            if (pedidoDeCompraAmp != null)
            {
                // Each row is projected to a bool and the true values are counted, so the result
                // is whether any non-deleted row shares the number; a deleted row therefore does
                // not block reuse of its number.
                exist = pedidoDeCompraAmpliacionContainer.Select(ampliacion => ampliacion.NroAmpliacion == pedidoDeCompraAmp.NroAmpliacion && ampliacion.PersistenceState != PersistenceStateEnum.Deleted)
                                                .Where(exists => exists).Count() > 0;
            }
            return exist;
        }

        public bool existeAmpliacionPersistida(int nroAmpliacion)
        {
            bool exist = false;
            // Zero counts as no number and returns false; because every snapshot row is forced to
            // Unchanged, only the number match decides the result.
            if (nroAmpliacion != 0)
                exist = pedidoDeCompraAmpliacionContainerOriginal.Select(ampliacion => ampliacion.NroAmpliacion == nroAmpliacion && ampliacion.PersistenceState != PersistenceStateEnum.Deleted && ampliacion.PersistenceState != PersistenceStateEnum.New)
                                                .Where(exists => exists).Count() > 0;
            return exist;
        }

        public bool existeAmpliacionNueva(int nroAmpliacion)
        {
            bool exist = false;
            // Matches only rows of the working container that are still marked New, i.e. numbers
            // added since the order was loaded.
            if (nroAmpliacion != 0)
                exist = pedidoDeCompraAmpliacionContainer.Select(ampliacion => ampliacion.NroAmpliacion == nroAmpliacion && ampliacion.PersistenceState != PersistenceStateEnum.Deleted && ampliacion.PersistenceState == PersistenceStateEnum.New)
                                                .Where(exists => exists).Count() > 0;
            return exist;
        }

        public int ampliacionDuplicada()
        {
            // Groups every row, deleted ones included, and returns the first number that appears
            // more than once, or 0 when none repeats; numbers 1, 2, 2 give 2.
            var duplicateAmpliaciones = from ampliaciones in pedidoDeCompraAmpliacionContainer
                                        group ampliaciones by new { ampliaciones.NroAmpliacion } into g
                                        where g.Count() > 1
                                        select g.Key.NroAmpliacion;
            return duplicateAmpliaciones.FirstOrDefault();
        }

        public void setValoresPorDefecto(PedidoDeCompraAmp pedidoDeCompraAmp, string codEmpresa, long nroCorrelativo, PedidoDeCompraAmp ultPedidoDeCompraAmp)
        {
            if (pedidoDeCompraAmp != null)
            {
                // Takes the first line, in container order, whose Ampliacion is not yet used by a
                // non-deleted row, or 0 when there are no lines or all are covered; lines with 1,
                // 1, 2 and an existing ampliación 1 give 2.
                int ultLinea = 0;
                if (pedidoDeCompraLinContainer != null)
                    ultLinea = (from linea in pedidoDeCompraLinContainer.Cast<PedidoDeCompraLin>()
                                where !pedidoDeCompraAmpliacionContainer.Where(ampliacion => ampliacion.PersistenceState != PersistenceStateEnum.Deleted).Select(ampliacion => ampliacion.NroAmpliacion)
                                        .Contains(linea.Ampliacion)
                                select linea.Ampliacion).FirstOrDefault();

                pedidoDeCompraAmp.NroAmpliacion = ultLinea;
                pedidoDeCompraAmp.CodEmpresa = codEmpresa;
                pedidoDeCompraAmp.TipoDocumento = PedidoDeCompra.TIPO_DOC_PEDIDO;
                // The long correlative is narrowed to int before it is stored.
                pedidoDeCompraAmp.NroCorrelativo = (int)nroCorrelativo;
                // Both dates start at the current UTC time.
                pedidoDeCompraAmp.FechaAmpliacion = DateTime.UtcNow;
                pedidoDeCompraAmp.FechaEntregaAmpliacion = DateTime.UtcNow;
            }
        }

        public void actualizarValoresClaveEnAmpliaciones(EmpresaBCtl empresaBCtl)
        {
            if (pedidoDeCompraAmpliacionContainer != null)
            {
                // With a company, rows get its code and their three invalid/duplicate flags are
                // cleared; without one, only the code is blanked and the flags stay as they are.
                if (empresaBCtl != null)
                {
                    foreach (PedidoDeCompraAmp ampliacion in pedidoDeCompraAmpliacionContainer)
                    {
                        ampliacion.CodEmpresa = empresaBCtl.CodEmpresa;
                        ampliacion.IsInvalid = false;
                        ampliacion.IsDuplicated = false;
                        ampliacion.IsLocalDuplicated = false;
                    }
                }
                else
                {
                    foreach (PedidoDeCompraAmp ampliacion in pedidoDeCompraAmpliacionContainer)
                        ampliacion.CodEmpresa = string.Empty;
                }
            }
        }

        public bool isValidAmpliaciones(out string error)
        {
            bool result = true; error = string.Empty;
            // Only a positive duplicated number fails here, and it does so with an empty error
            // text.
            if (ampliacionDuplicada() > 0)
                return false;
            if (pedidoDeCompraAmpliacionContainer != null && pedidoDeCompraAmpliacionContainer.Count > 0)
            {
                foreach (var item in pedidoDeCompraAmpliacionContainer)
                {
                    var pedidoDeCompraAmp = (PedidoDeCompraAmp)item;
                    // A row that reports errors stops the scan without setting any error text.
                    if (pedidoDeCompraAmp.HasErrors) { result = false; break; }
                    if (pedidoDeCompraAmp.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        // A non-deleted row fails when no line carries its number or when its
                        // number is 0; the 0 message takes precedence. A row numbered 3 against
                        // lines numbered 1 and 2 yields the message ending in 3.
                        if ((pedidoDeCompraLinContainer.Select(linea => linea.Ampliacion == pedidoDeCompraAmp.NroAmpliacion).Where(exists => exists).Count() <= 0)
                            || pedidoDeCompraAmp.NroAmpliacion == 0)
                        {
                            result = false;
                         
                            if (pedidoDeCompraAmp.NroAmpliacion == 0) 
                            {
                                error = Translator.Translate("Número de ampliación no es válido.");
                                break;
                            }

                            error = Translator.Translate("No existe ninguna línea con la ampliación ") + pedidoDeCompraAmp.NroAmpliacion;
                            break;
                        }
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// The snapshot is reset first, so a null order leaves it empty and leaves the grid and the
        /// working container unchanged.
        /// </summary>
        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            // copia de seguridad para poder saber si se ha modificado las líneas (si han sido editadas antes de la modificación)
            pedidoDeCompraAmpliacionContainerOriginal = new BusinessContainer<PedidoDeCompraAmp>();

            if (pedidoDeCompra != null)
            {
                pedidoDeCompraAmpliacionContainer = pedidoDeCompra.Ampliaciones;
                GrdMgr.SetSource(typeof(PedidoDeCompraAmp), pedidoDeCompraAmpliacionContainer);
                GrdMgr.Refresh();

                pedidoDeCompraLinContainer = pedidoDeCompra.Lineas;

                // copia de seguridad para poder saber si se ha modificado las líneas (si han sido editadas antes de la modificación)
                foreach (PedidoDeCompraAmp ampliacion in pedidoDeCompra.Ampliaciones)
                {
                    PedidoDeCompraAmp ampliacionOriginal = new PedidoDeCompraAmp(ampliacion.CodEmpresa, ampliacion.TipoDocumento, ampliacion.NroCorrelativo, ampliacion.NroAmpliacion, ampliacion.FechaAmpliacion, ampliacion.FechaEntregaAmpliacion,
                                                                            ampliacion.ComentarioAmpliacion, ampliacion.FechaCreacion, ampliacion.UsuarioCreacion);
                    // Forced to Unchanged whatever the loaded row's state, which makes the New and
                    // Deleted exclusions in existeAmpliacionPersistida never filter a snapshot
                    // row.
                    ampliacionOriginal.PersistenceState = PersistenceStateEnum.Unchanged;
                    pedidoDeCompraAmpliacionContainerOriginal.Add(ampliacionOriginal);
                }
            }
        }

        public void screenToObject(ref PedidoDeCompra pedidoDeCompra)
        {
            foreach (PedidoDeCompraAmp ampliacion in pedidoDeCompraAmpliacionContainer)
            {
                // Deleted and Modified rows keep their stored key values; every other row gets the
                // order's company, document type and correlative, and a negative number loses its
                // sign, so -4 becomes 4.
                if (ampliacion.PersistenceState != PersistenceStateEnum.Deleted && ampliacion.PersistenceState != PersistenceStateEnum.Modified)
                {
                    ampliacion.NroAmpliacion = Math.Abs(ampliacion.NroAmpliacion);
                    ampliacion.CodEmpresa = pedidoDeCompra.CodEmpresa;
                    ampliacion.TipoDocumento = pedidoDeCompra.TipoDocumento;
                    ampliacion.NroCorrelativo = (int)pedidoDeCompra.NroCorrelativo;
                }
            }
            // The order receives the container that the grid was bound to, carrying any deleted
            // rows along with it.
            pedidoDeCompra.Ampliaciones = pedidoDeCompraAmpliacionContainer;
        }
    }
}
