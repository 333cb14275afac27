/*
 * Drives an editable grid of measurement lines for the NodoMedicionCertificacion passed to load.
 * load copies that node's keys and asks the BrickControl service for its lines, and the callback
 * binds them to GridMgr and computes the totals. Insert, subtotal-marker and move operations edit
 * the shared LineasDeMedicion collection in place, then rerun calcularSubTotales followed by
 * calcularCantidad to refresh marker subtotals and the formatted total. Deletion takes two steps:
 * borrarLinea marks rows through the grid, and confirmBorrarLinea removes them and recomputes.
 * reemplazarLineasDeMedicion renumbers the surviving lines, sends them back and raises
 * FinRemplazarLineasDeMedicion with the returned total.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Utility;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public class MedicionesDeCertificacionViewModel : ViewModelBase
    {
        #region CONSTANTS

        /// <summary>
        /// Column keys handed to GridMgr in inicializarColumnasGrid; their values match the
        /// LineaMedicionCertificacion member names that this class reads and writes.
        /// </summary>
        public const string COL_DESCRIPCION = "Descripcion";
        public const string COL_UNIDADES = "Unidades";
        public const string COL_ALTURA = "Altura";
        public const string COL_LATITUD = "Latitud";
        public const string COL_LONGITUD = "Longitud";
        public const string COL_CANTIDAD = "Cantidad";
        public const string COL_SUBTOTAL = "SubTotal";

        #endregion

        #region FIELDS

        #region HEADER
        private bool bCollapsed = true;
        private string obra = string.Empty;
        private string tipoPresupuesto = string.Empty;
        private string capitulo = string.Empty;
        private string contratoDescompuesto = string.Empty;
        private string descompuesto = string.Empty;
        private int iPrecision = 2;
        #endregion

        #region Grid
        private int iIndice;
        private MedicionCertificacion objMedCerti;
        private LineaMedicionCertificacion objLineaSelec;
        private decimal dUnidades;
        private int certificacion = 0;
        private bool bEditar = false;
        private string totalProducidoString = "";
        private decimal totalProducido = 0;
        private string formatoTotalProducido = string.Empty;
        #endregion

        /// <summary>
        /// Raised after the service accepts the replaced lines. The returned decimal is passed
        /// boxed as the sender argument, not in the EventArgs, so handlers must cast sender to
        /// decimal to read it.
        /// </summary>
        public event EventHandler FinRemplazarLineasDeMedicion;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Must be assigned before inicializarColumnasGrid and before any grid operation. No method
        /// here checks it for null, so a missing manager shows up only as the caught error message
        /// of whichever method touched it.
        /// </summary>
        public GridManager GridMgr { get; set; }

        public int Indice { get; set; }
        public string Obra { get; set; }

        public string TipoPresupuesto { get; set; }

        public string Capitulo { get; set; }

        public int ContratoDescompuesto { get; set; }

        public string Descompuesto { get; set; }

        /// <summary>
        /// Certificacion and LineaDescomp are copied from the loaded node. Together with Obra and
        /// TipoPresupuesto they form the read request, and they are stamped onto lines created by
        /// addUnidad and by nuevaLinea when no cell is active.
        /// </summary>
        public int Certificacion { get; set; }

        public int LineaDescomp { get; set; }

        public System.DateTime Fecha { get; set; }

        public bool Editar { get; set; }

        /// <summary>
        /// Decimal places used by the grid columns, by the rounding in calcularCantidad and by the
        /// total's format; it is also sent with the replace request. It must stay within 0..28
        /// because decimal.Round rejects any other value.
        /// </summary>
        public int Precision { get; set; }

        public decimal UnidadesTotales { get; set; }

        /// <summary>
        /// Collection behind the grid. The read callback and reenumerarItems replace it with a new
        /// instance, and the setter raises no change notification, so GridMgr.SetSource must be
        /// called again after each replacement or the grid keeps showing the old instance.
        /// </summary>
        public BusinessContainer<LineaMedicionCertificacion> LineasDeMedicion { get; set; }

        /// <summary>
        /// Unlike the plain auto-properties above, this property and the two below raise
        /// PropertyChanged, so bound UI updates when calcularCantidad writes them.
        /// </summary>
        public string TotalProducidoString
        {
            get
            {
                return this.totalProducidoString;
            }
            set
            {
                this.totalProducidoString = value;
                this.OnPropertyChanged("TotalProducidoString");
            }
        }

        public decimal TotalProducido
        {
            get
            {
                return this.totalProducido;
            }
            set
            {
                this.totalProducido = value;
                this.OnPropertyChanged("TotalProducido");
            }
        }

        public string FormatoTotalProducido
        {
            get
            {
                return this.formatoTotalProducido;
            }
            set
            {
                this.formatoTotalProducido = value;
                this.OnPropertyChanged("FormatoTotalProducido");
            }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// Creates an empty collection so code that touches LineasDeMedicion before load runs does
        /// not hit null; GridMgr is left unset and must be assigned by the caller.
        /// </summary>
        public MedicionesDeCertificacionViewModel() 
        {
            this.Indice = 0;
            this.LineasDeMedicion = new BusinessContainer<LineaMedicionCertificacion>();
        }

        #endregion

        #region VISUAL METHODS

        /// <summary>
        /// Configures grid behaviour and columns for the given precision, then binds the emptied
        /// collection. Each decimal column gets 15 - precision integer digits and precision
        /// decimals, keeping 15 digits in all: precision 2 gives 13 and 2. Precision is stored
        /// first, so it stays updated even if a later step throws. Any failure, including an unset
        /// GridMgr, only sets MsgException.
        /// </summary>
        public void inicializarColumnasGrid(int precision)
        {
            try
            {
                this.Precision = precision;
                this.GridMgr.ClearColumns();
                this.GridMgr.AvoidEditingKeys = false;
                this.GridMgr.Autosave = false;
                this.GridMgr.AllowRecordFilter = false;
                this.GridMgr.AllowSorting = true;
                this.GridMgr.AllowGroupBy = false;
                this.GridMgr.AllowPagination = false;
                this.GridMgr.UseAddRowFeature = false;
                this.GridMgr.AllowAlternateRows = true;
                this.GridMgr.ValidateData = true;

                this.GridMgr.addColumnTextMultiLine(MedicionesDeCertificacionViewModel.COL_DESCRIPCION, "", "", "Descripción", false, false, 200, 250);
                this.GridMgr.addDecimalColumn(MedicionesDeCertificacionViewModel.COL_UNIDADES, "", "", MedicionesDeCertificacionViewModel.COL_UNIDADES, false, false, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(MedicionesDeCertificacionViewModel.COL_LONGITUD, "", "", "Largo", false, false, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(MedicionesDeCertificacionViewModel.COL_LATITUD, "", "", "Ancho", false, false, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(MedicionesDeCertificacionViewModel.COL_ALTURA, "", "", "Alto", false, false, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(MedicionesDeCertificacionViewModel.COL_CANTIDAD, "", "", MedicionesDeCertificacionViewModel.COL_CANTIDAD, false, true, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(MedicionesDeCertificacionViewModel.COL_SUBTOTAL, "", "", MedicionesDeCertificacionViewModel.COL_SUBTOTAL, false, true, false, 15 - precision, precision, 120);

                // The collection is cleared before SetSource and Start, so the grid starts with no
                // rows.
                this.LineasDeMedicion.Clear();
                this.GridMgr.SetSource(typeof(LineaMedicionCertificacion), this.LineasDeMedicion);
                this.LineasDeMedicion.CheckDuplicatedKeys = false;
                this.GridMgr.Start();
            }
            catch (Exception)
            {
                this.MsgException = "Error al inicializar la grid".Translate();
            }
        }

        /// <summary>
        /// Empties and rebinds the lines and blanks only the displayed total string; TotalProducido
        /// and FormatoTotalProducido keep their previous values until calcularCantidad runs again.
        /// </summary>
        public void clean()
        {
            this.LineasDeMedicion.Clear();
            this.GridMgr.SetSource(typeof(LineaMedicionCertificacion), this.LineasDeMedicion);

            this.GridMgr.Refresh();

            this.TotalProducidoString = string.Empty;
        }

        /// <summary>
        /// nodo and its ElementoMedicionCertificacion must be non-null; a null there throws inside
        /// the try and ends with the load error message and IsBusy off.
        /// </summary>
        public void load(NodoMedicionCertificacion nodo)
        {
            try
            {
                this.IsBusy = false;
                
                this.objMedCerti = nodo.ElementoMedicionCertificacion;

                this.Obra = this.objMedCerti.Obra;
                this.TipoPresupuesto = this.objMedCerti.Presupuesto;
                this.Capitulo = this.objMedCerti.Capitulo;
                this.ContratoDescompuesto = this.objMedCerti.Contrato;
                this.Certificacion = this.objMedCerti.Codigo;
                this.Descompuesto = this.objMedCerti.Descompuesto;
                this.LineaDescomp = this.objMedCerti.Linea;
                this.Fecha = this.objMedCerti.Fecha;

                // IsBusy is raised only after the header fields are copied, right before the
                // asynchronous request; the callback clears it on both success and failure.
                this.IsBusy = true;
                // The request arguments are positional: Obra, TipoPresupuesto, Certificacion and
                // LineaDescomp, in that order.
                WCFClient.ServiceAccess.BrickControlService.Begin("ReadLineasDeMedicionCertificacion", ReadLineasDeMedicionCallback, null, new object[] { this.Obra, this.TipoPresupuesto, this.Certificacion, this.LineaDescomp});
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = "Error al cargar datos".Translate();
            }
        }

        /// <summary>
        /// The service callback may arrive off the UI thread, so all of its work is posted through
        /// UiThread.BeginInvoke before it touches the grid or bound properties.
        /// </summary>
        private void ReadLineasDeMedicionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(

                 () =>
                 {
                     try
                     {

                         // An Exception in ReturnValue is rethrown as FaultException. If it is
                         // some other exception type, the cast itself throws InvalidCastException,
                         // which lands in the same catch and shows the same message.
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             // Replaces the collection instance, so the grid is rebound right
                             // after.
                             this.LineasDeMedicion = clientEventArgs.LoadResult<Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones.LineaMedicionCertificacion>>();
                             
                             this.GridMgr.SetSource(typeof(LineaMedicionCertificacion), this.LineasDeMedicion);
                             this.GridMgr.Refresh();

                             // An empty result still gets one blank line via addUnidad, so the
                             // grid has a row to edit.
                             if (this.LineasDeMedicion.Count == 0)
                             {
                                 this.addUnidad(new LineaMedicionCertificacion());
                             }

                             // Subtotals are computed before the total, the same order every
                             // editing method uses.
                             this.calcularSubTotales(this.LineasDeMedicion);
                             this.calcularCantidad(this.LineasDeMedicion);

                             this.IsBusy = false;
                         }
                         else
                         {
                             //Throw the error to the outside catch body
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch (Exception)
                     {
                         this.IsBusy = false;
                         this.MsgException = "Error al cargar datos".Translate();
                     }
                 });
        }


        /// <summary>
        /// IsBusy is set before the try, so it is on even if renumbering fails. reenumerarItems
        /// catches its own errors, so the request is still sent when renumbering did not complete.
        /// </summary>
        public void reemplazarLineasDeMedicion()
        {
            this.IsBusy = true;

            try
            {
                // Renumbering drops Deleted lines and assigns consecutive Linea values from 0, so
                // the service receives a gap-free list in grid order.
                this.reenumerarItems();

                WCFClient.ServiceAccess.BrickControlService.Begin("ReemplazarLineasDeMedicionCertificacion", reemplazarLineasDeMedicionCallback, null, new object[] { this.LineasDeMedicion, this.Precision });
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = "Error al confirmar líneas de medición de producción".Translate();
            }
        }

        private void reemplazarLineasDeMedicionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(

                 () =>
                 {
                     try
                     {
                         if (!(clientEventArgs.ReturnValue is Exception))
                         {
                             // The service returns a single decimal, which subscribers receive as
                             // sender.
                             decimal totalCertificado = clientEventArgs.LoadResult<decimal>();
                             
                             if (this.FinRemplazarLineasDeMedicion != null)
                                 this.FinRemplazarLineasDeMedicion(totalCertificado, new EventArgs());
                             
                             this.IsBusy = false;
                         }
                         else
                         {
                             //Throw the error to the outside catch body
                             throw (FaultException)clientEventArgs.ReturnValue;
                         }
                     }
                     catch (Exception)
                     {
                         this.IsBusy = false;
                         this.MsgException = "Error al actualizar datos".Translate();
                     }
                 });
        }

        /// <summary>
        /// Returns the collection position of the inserted line: the row after the active cell, or
        /// the last position when no cell is active. For example, active row 2 inserts at 3 and
        /// returns 3, and with no active cell and 5 lines the line is appended and 5 is returned.
        /// If something throws before index is assigned, 0 is returned along with the error
        /// message.
        /// </summary>
        public int nuevaLinea()
        {
            int index = 0;
            try
            {
                this.GridMgr.Grid.Focus();

                if (this.GridMgr.Grid.ActiveCell != null)            //Si hay una línea seleccionada
                {
                    index = this.GridMgr.Grid.ActiveCell.Row.Index + 1;
                    // The active row's data supplies the Obra, Presupuesto, LineaDescomp and
                    // Codigo copied into the new line.
                    this.objLineaSelec = (LineaMedicionCertificacion)this.GridMgr.Grid.ActiveCell.Row.Data;
                    this.agregarNuevaLinea(this.objLineaSelec, this.LineasDeMedicion, index);
                }
                else
                {
                    LineaMedicionCertificacion newLinea = new LineaMedicionCertificacion();
                    newLinea.Obra = this.Obra;
                    newLinea.Presupuesto = this.TipoPresupuesto;
                    newLinea.LineaDescomp = this.LineaDescomp;
                    newLinea.Codigo = this.Certificacion;
                    // Linea becomes the highest existing Linea plus one, so it never equals a
                    // current number, even though it does not match the display position.
                    newLinea.Linea = this.getNewNumeroLinea();

                    this.LineasDeMedicion.CheckDuplicatedKeys = false;
                    this.LineasDeMedicion.Add(newLinea);

                    index = this.LineasDeMedicion.Count - 1;
                }
                this.calcularSubTotales(this.LineasDeMedicion);
                this.calcularCantidad(this.LineasDeMedicion);
            }
            catch (Exception)
            {
                this.MsgException = "Error al insertar una nueva línea".Translate();
            }
            return index;
        }

        /// <summary>
        /// Only marks rows through GridMgr. Marked lines stay in the collection, and
        /// calcularSubTotales and calcularCantidad still sum them because those skip only Removed,
        /// until confirmBorrarLinea takes them out.
        /// </summary>
        public void borrarLinea()
        {
            try
            {
                this.GridMgr.Delete();                  //Marcará todas las líneas seleccionadas para borrar 
            }
            catch (Exception)
            {
                this.MsgException = "Error al borrar una línea".Translate();
            }
        }

        public void confirmBorrarLinea()
        {
            try
            {
                //Obtenemos las líneas marcadas para borrar
                List<LineaMedicionCertificacion> listaTempLineasABorrar = new List<LineaMedicionCertificacion>();
                // Deleted lines are gathered first so that removal happens outside the enumeration
                // over LineasDeMedicion.
                foreach (LineaMedicionCertificacion clmParaBorrar in this.LineasDeMedicion)
                {
                    if (clmParaBorrar.PersistenceState == PersistenceStateEnum.Deleted)
                        listaTempLineasABorrar.Add(clmParaBorrar);
                }
                //Se las eliminamos de la colección
                foreach (LineaMedicionCertificacion clmBorrar in listaTempLineasABorrar)
                {
                    this.LineasDeMedicion.Remove(clmBorrar);
                }

                // Totals are recomputed because the removed lines no longer contribute to
                // subtotals or the total.
                this.recalcularTotales();
            }
            catch (Exception)
            {
                this.MsgException = "Error al borrar una línea".Translate();
            }
        }

        /// <summary>
        /// Inserts a '#+' marker right after the active row; calcularSubTotales then gives it the
        /// sum of Cantidad since the previous '#+' marker. Nothing happens without an active cell.
        /// </summary>
        public void nuevoSubTotalParcial()
        {
            try
            {
                this.GridMgr.Grid.Focus();

                if (this.GridMgr.Grid.ActiveCell != null)            //Si hay una línea seleccionada
                {
                    int index = this.GridMgr.Grid.ActiveCell.Row.Index + 1;
                    
                    this.objLineaSelec = (LineaMedicionCertificacion)this.GridMgr.Grid.ActiveCell.Row.Data;
                    this.agregarNuevaLineaSubTotal(this.objLineaSelec, this.LineasDeMedicion, "#+", index);

                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);
                    // Rows[index] is the row just inserted, and selecting it highlights the new
                    // marker.
                    this.GridMgr.Grid.Rows[index].IsSelected = true;
                }
            }
            catch (Exception)
            {
                this.MsgException = "Error al insertar un nuevo subtotal parcial".Translate();
            }
        }

        /// <summary>
        /// Inserts a '#++' marker after the active row. Its SubTotal is the running sum from the
        /// first line, unaffected by any '#+' resets. Nothing happens without an active cell.
        /// </summary>
        public void nuevoSubTotalAcumulado()
        {
            try
            {
                this.GridMgr.Grid.Focus();

                if (this.GridMgr.Grid.ActiveCell != null)            //Si hay una línea seleccionada
                {
                    int index = this.GridMgr.Grid.ActiveCell.Row.Index + 1;

                    this.objLineaSelec = (LineaMedicionCertificacion)this.GridMgr.Grid.ActiveCell.Row.Data;
                    this.agregarNuevaLineaSubTotal(this.objLineaSelec, this.LineasDeMedicion, "#++", index);

                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);
                    this.GridMgr.Grid.Rows[index].IsSelected = true; 
                }
            }
            catch (Exception)
            {
                this.MsgException = "Error al insertar un nuevo subtotal acumulado".Translate();
            }
        }

        /// <summary>
        /// Moves the active line one position up, using the grid row index as the collection
        /// position; the first line stays put. Subtotals are recomputed because a marker's value
        /// depends on which lines come before it.
        /// </summary>
        public void subirLineaActiva()
        {
            try
            {
                this.GridMgr.Grid.Focus();

                if (this.GridMgr.Grid.ActiveCell != null)            //Si hay una línea seleccionada
                {
                    this.objLineaSelec = (LineaMedicionCertificacion)this.GridMgr.Grid.ActiveCell.Row.Data;
                    this.subirLinea(this.objLineaSelec, this.LineasDeMedicion, this.GridMgr.Grid.ActiveCell.Row.Index);
                    
                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);
                }
            }
            catch (Exception)
            {
                this.MsgException = "Error al mover una linea".Translate();
            }
        }

        /// <summary>
        /// Mirror of subirLineaActiva: moves the active line one position down, and the last line
        /// stays put.
        /// </summary>
        public void bajarLineaActiva()
        {
            try
            {
                this.GridMgr.Grid.Focus();

                if (this.GridMgr.Grid.ActiveCell != null)            //Si hay una línea seleccionada
                {
                    this.objLineaSelec = (LineaMedicionCertificacion)this.GridMgr.Grid.ActiveCell.Row.Data;
                    this.bajarLinea(this.objLineaSelec, this.LineasDeMedicion, this.GridMgr.Grid.ActiveCell.Row.Index);
                    
                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);
                }
            }
            catch (Exception)
            {
                this.MsgException = "Error al mover una linea".Translate();
            }
        }

        /// <summary>
        /// Public wrapper that runs the two steps in the required order. calcularSubTotales has no
        /// catch of its own, so its failures land in this catch.
        /// </summary>
        public void recalcularTotales()
        {
            try
            {
                this.calcularSubTotales(this.LineasDeMedicion);
                this.calcularCantidad(this.LineasDeMedicion);
            }
            catch (Exception)
            {
                this.MsgException = "Error al recalcular totales".Translate();
            }
        }

        /// <summary>
        /// Rebuilds the collection without Deleted lines, renumbering Linea from 0 in current order
        /// and resetting each kept line to Unchanged. For example, lines numbered 4, 7 (Deleted)
        /// and 9 become 0 and 1. Only Deleted is filtered, so Removed lines are kept.
        /// </summary>
        public void reenumerarItems()
        {
            try
            {
                BusinessContainer<LineaMedicionCertificacion> result = new BusinessContainer<LineaMedicionCertificacion>();
                result.CheckDuplicatedKeys = false;
                int iIndice = 0;
                
                foreach (LineaMedicionCertificacion linea in this.LineasDeMedicion)
                {
                    if (linea.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        linea.Linea = iIndice++;
                        linea.setUnchanged();
                        result.Add(linea);
                    }
                }

                this.LineasDeMedicion = result;
                
                // If every line was dropped, a placeholder is added; its setUnchanged is
                // overridden by the setNew call inside addUnidad.
                if (this.LineasDeMedicion.Count == 0)
                {
                    LineaMedicionCertificacion lineaMedi = new LineaMedicionCertificacion();
                    lineaMedi.setUnchanged();
                    this.addUnidad(lineaMedi);
                }
                
                // The collection instance changed above, so the grid is rebound to it.
                this.GridMgr.SetSource(typeof(LineaMedicionCertificacion), this.LineasDeMedicion);
                this.GridMgr.Refresh();
            }
            catch (Exception)
            {
                this.MsgException = "Error al numerar items".Translate();
            }
        }

        #endregion

        #region PRIVATE METHODS

        #region Get New

        /// <summary>
        /// Scans for the highest Linea and returns it plus one. The maximum starts at 0, so an
        /// empty collection yields 1 and negative numbers never win; Linea values 0, 3 and 1 give
        /// 4. On failure it returns one more than whatever maximum was reached.
        /// </summary>
        private int getNewNumeroLinea()
        {
            int iNuevalinea = 0;
            try
            {

                for (int i = 0; i < this.LineasDeMedicion.Count; i++)
                {
                    iNuevalinea = (this.LineasDeMedicion[i].Linea > iNuevalinea ? this.LineasDeMedicion[i].Linea : iNuevalinea);
                }
            }
            catch (Exception)
            {
                this.MsgException = "Error al calcular número de línea".Translate();
            }

            return (iNuevalinea + 1);
        }

        /// <summary>
        /// Copies the four key fields from the selected line, not from the header properties, so
        /// the new line shares its neighbour's keys. It is marked New and inserted at index,
        /// shifting later lines down by one.
        /// </summary>
        private void agregarNuevaLinea(LineaMedicionCertificacion objLineaSelec, BusinessContainer<LineaMedicionCertificacion> objLineaContainer, int index)
        {
            try
            {
                LineaMedicionCertificacion lmNueva = new LineaMedicionCertificacion();
                lmNueva.Obra = objLineaSelec.Obra;
                lmNueva.Presupuesto = objLineaSelec.Presupuesto;
                lmNueva.LineaDescomp = objLineaSelec.LineaDescomp;
                lmNueva.Codigo = objLineaSelec.Codigo;
                lmNueva.Linea = this.getNewNumeroLinea();
                lmNueva.setNew();

                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.Insert(index, lmNueva);
            }
            catch (Exception)
            {
                this.MsgException = "Error al insertar una nueva línea".Translate();
            }
        }

        /// <summary>
        /// Works like agregarNuevaLinea, but Descripcion holds the marker string ('#+' or '#++')
        /// and Unidades, Altura, Latitud and Longitud are zeroed.
        /// </summary>
        private void agregarNuevaLineaSubTotal(LineaMedicionCertificacion objLineaSelec, BusinessContainer<LineaMedicionCertificacion> objLineaContainer, string tipoSubTotal, int index)
        {
            try
            {
                LineaMedicionCertificacion lmNueva = new LineaMedicionCertificacion();
                lmNueva.Obra = objLineaSelec.Obra;
                lmNueva.Presupuesto = objLineaSelec.Presupuesto;
                lmNueva.LineaDescomp = objLineaSelec.LineaDescomp;
                lmNueva.Codigo = objLineaSelec.Codigo;
                lmNueva.Linea = this.getNewNumeroLinea();

                // calcularSubTotales matches this text exactly; editing the description turns the
                // line back into an ordinary line for subtotal purposes.
                lmNueva.Descripcion = tipoSubTotal;
                lmNueva.Unidades = 0;
                lmNueva.Altura = 0;
                lmNueva.Latitud = 0;
                lmNueva.Longitud = 0;
                lmNueva.setNew();

                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.Insert(index, lmNueva);
            }
            catch (Exception)
            {
                this.MsgException = "Error al insertar una nueva línea de subtotal".Translate();
            }
        }

        #endregion

        #region Calcular Totales

        /// <summary>
        /// Sums each non-Removed line's Cantidad after rounding it to Precision decimals, so the
        /// total is a sum of rounded values rather than raw ones. decimal.Round uses banker's
        /// rounding: with Precision 2, 1.005 becomes 1.00 and 1.015 becomes 1.02.
        /// </summary>
        private void calcularCantidad(BusinessContainer<LineaMedicionCertificacion> objLineaContainer)
        {
            try
            {
                decimal dTemporal = new Decimal(0);
                foreach (LineaMedicionCertificacion lmTemporal in objLineaContainer)
                {
                    if (lmTemporal.PersistenceState != PersistenceStateEnum.Removed)
                    {
                        decimal dCantidad = decimal.Round(lmTemporal.Cantidad, Precision);
                        
                        dTemporal = dTemporal + dCantidad;
                    }
                }

                // Precision 2 gives '#,#.00', so 1234.5 shows as 1,234.50 with the current
                // culture's separators. Precision 0 gives '#,#', which formats a zero total as an
                // empty string; '#,#.00' formats zero as '.00'.
                string formatoTotalProducido = string.Empty;
                
                if (Precision > 0)
                {
                    formatoTotalProducido = "#,#." + new string('0', Precision);
                }
                else
                {
                    formatoTotalProducido = "#,#";
                }

                this.FormatoTotalProducido = formatoTotalProducido;
                this.TotalProducido = dTemporal;
                this.TotalProducidoString = this.TotalProducido.ToString(formatoTotalProducido);

            }
            catch (Exception)
            {
                this.MsgException = "Error al calcular cantidades".Translate();
            }
        }

        /// <summary>
        /// Walks lines in order, skipping Removed ones and keeping two running sums of Cantidad.
        /// Every line, marker lines included, is added before the switch, so a marker's own
        /// Cantidad counts toward its SubTotal. A '#+' takes the partial sum and resets it, and a
        /// '#++' takes the sum since the first line and resets nothing. Cantidad 3, 4, '#+' (0), 5,
        /// '#++' (0) gives 7 and 12. Other lines keep their SubTotal, and no rounding happens here.
        /// </summary>
        private void calcularSubTotales(BusinessContainer<LineaMedicionCertificacion> unidades)
        {
            decimal dParcial = 0;
            decimal dAcumulado = 0;

            foreach (LineaMedicionCertificacion linea in unidades)
            {
                if (linea.PersistenceState != PersistenceStateEnum.Removed)
                {
                    dParcial = dParcial + linea.Cantidad;
                    dAcumulado = dAcumulado + linea.Cantidad;

                    switch (linea.Descripcion)
                    {
                        case "#+":
                            linea.SubTotal = dParcial;
                            dParcial = 0;
                            break;
                        case "#++":
                            linea.SubTotal = dAcumulado;
                            break;
                    }
                }
            }
        }

        #endregion

        #region Manipular Lineas

        /// <summary>
        /// Remove-then-insert at index - 1 swaps the line with its predecessor: moving index 3 up
        /// puts it at 2 and pushes the old line at 2 to 3. Index 0 is ignored.
        /// </summary>
        private void subirLinea(LineaMedicionCertificacion objLineaSelec, BusinessContainer<LineaMedicionCertificacion> objLineaContainer, int index)
        {
            if (index > 0)
            {
                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.RemoveAt(index);
                objLineaContainer.Insert(index - 1, objLineaSelec);
            }
        }

        /// <summary>
        /// After RemoveAt(index) the former successor sits at index, so inserting at index + 1
        /// places the line after it. The last line (index Count - 1) is ignored.
        /// </summary>
        private void bajarLinea(LineaMedicionCertificacion objLineaSelec, BusinessContainer<LineaMedicionCertificacion> objLineaContainer, int index)
        {
            if (index < objLineaContainer.Count - 1)
            {
                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.RemoveAt(index);
                objLineaContainer.Insert(index + 1, objLineaSelec);
            }
        }

        #endregion


        #endregion

        #region PUBLIC METHODS

        public void addUnidad(LineaMedicionCertificacion unidad)
        {
            this.LineasDeMedicion.CheckDuplicatedKeys = false;
            this.LineasDeMedicion.Add(unidad);

            unidad.Obra = this.Obra;
            unidad.Presupuesto = this.TipoPresupuesto;
            unidad.LineaDescomp = this.LineaDescomp;
            unidad.Codigo = this.Certificacion;
            unidad.Linea = this.getNewNumeroLinea();
            unidad.setNew();
        }

        #endregion
    }
}
