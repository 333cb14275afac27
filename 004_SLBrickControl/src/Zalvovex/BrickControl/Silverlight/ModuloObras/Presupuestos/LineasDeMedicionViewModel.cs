/*
 * A view model that edits the measurement lines of one budget item in a grid, and value converters
 * used by the views. load reads the item's identifying codes from the selected tree node and
 * fetches its lines from the BrickControl service. The callback binds them to GridMgr and
 * recomputes subtotals and the total. Insert, delete, move and subtotal commands change
 * LineasDeMedicion in place, then recompute. reemplazarLineasDeMedicion renumbers the surviving
 * lines, sends them back, and raises FinRemplazarLineasDeMedicion with the total the service
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Zalvovex.Renrerix.Core;


using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;

using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

using WCFBrickControlServices;
using System.Windows.Data;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    /// <summary>
    /// Holds the codes of the item being edited, the line container bound to the grid, and the
    /// formatted total. GridMgr must be assigned before any grid method runs, because every path
    /// dereferences it.
    /// </summary>
    public class LineasDeMedicionViewModel: Zalvovex.BrickControl.ViewModel.ViewModelBase
    {
        #region Bbdd columns
        /// <summary>
        /// Field names of Unidad that the grid columns bind to. COL_LONGITUD is shown as "Largo",
        /// COL_LATITUD as "Ancho" and COL_ALTURA as "Alto".
        /// </summary>
        public const string COL_UNIDADES = "MedUni";
        public const string COL_DESCRIPCION = "MedDes";
        public const string COL_ALTURA = "MedAlt";
        public const string COL_LATITUD = "MedLat";
        public const string COL_LONGITUD = "MedLon";
        public const string COL_CANTIDAD = "Cantidad";
        public const string COL_SUBTOTAL = "SubTotal";
        #endregion

        #region private assists
        /// <summary>
        /// The item taken from the node in load; its codes are copied into the public properties
        /// below.
        /// </summary>
        private Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Descompuesto objDescomp;
        /// <summary>
        /// Data of the active grid row, captured by the commands before they insert a row next to
        /// it or move it.
        /// </summary>
        private Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Unidad objLineaSelec;
        #endregion

        #region events
        /// <summary>
        /// Raised after the service accepts the replaced lines. The sender argument carries the
        /// decimal total from the service, so handlers must cast sender to decimal.
        /// </summary>
        public event EventHandler FinRemplazarLineasDeMedicion;
        #endregion

        #region public properties
        public Presentation.GridManager.GridManager GridMgr { get; set; }
        public int Indice { get; set; }

        public string Obra { get; set; }
        public string TipoPresupuesto { get; set; }
        public string Capitulo { get; set; }

        /// <summary>
        /// These five values are stamped onto every new line by initNuevaLinea, nuevaLinea's
        /// fallback branch and addUnidad, so they must be set by load first.
        /// </summary>
        public int ContratoDescompuesto { get; set; }
        public string Descompuesto { get; set; }

        public bool Editar { get; set; }
        /// <summary>
        /// Decimal places used for the grid columns, for rounding each Cantidad in
        /// calcularCantidad, and sent with the lines on replace.
        /// </summary>
        public int Precision { get; set; }
        public decimal UnidadesTotales { get; set; }

        /// <summary>
        /// Bound to the grid. Some methods replace this whole container rather than mutating it, so
        /// each time they call GridMgr.SetSource again.
        /// </summary>
        public BusinessContainer<Unidad> LineasDeMedicion { get; set; }



        private string obra = string.Empty;
        private string tipoPresupuesto = string.Empty;
        private string capitulo = string.Empty;
        private string contratoDescompuesto = string.Empty;
        private string descompuesto = string.Empty;

        private string totalProducidoString = "";
        /// <summary>
        /// Total formatted with FormatoTotalProducido. Raises change notification so the view
        /// updates.
        /// </summary>
        public string TotalProducidoString
        {

            get { return totalProducidoString; }
            set
            {
                totalProducidoString = value;
                OnPropertyChanged("TotalProducidoString");

            }
        }

        private decimal totalProducido = 0;
        public decimal TotalProducido
        {

            get { return totalProducido; }
            set
            {
                this.totalProducido = value;
                OnPropertyChanged("TotalProducido");

            }
        }


        private string formatoTotalProducido = string.Empty;
        public string FormatoTotalProducido
        {

            get { return this.formatoTotalProducido; }
            set
            {
                this.formatoTotalProducido = value;
                OnPropertyChanged("FormatoTotalProducido");

            }

        }

        #endregion

        #region constructor
        /// <summary>
        /// Starts with an empty container so the grid can be bound and counted before any load.
        /// </summary>
        public LineasDeMedicionViewModel()
        {
            //Inicializar indice de linea de medicion
            this.Indice = 0;
            this.LineasDeMedicion = new BusinessContainer<Unidad>();
        }
        #endregion

        #region public methods


        #region Inicializar Grid
        /// <summary>
        /// Sets up the grid columns on the UI thread. The body runs later, so the caller returns
        /// before the columns exist. Each decimal column gets 15 - precision and precision, so the
        /// pair always sums to 15; precision 2 passes 13 and 2.
        /// </summary>
        public void inicializarColumnasGrid(int precision)
        {

            UiThread.BeginInvoke(new Action(() =>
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
                    this.GridMgr.UseAddRowFeature = true;
                    this.GridMgr.AllowAlternateRows = true;
                    this.GridMgr.ValidateData = true;

                    this.GridMgr.addColumnTextMultiLine(COL_DESCRIPCION, "", "", "Descripción", false, false, 200, 250);
                    this.GridMgr.addDecimalColumn(COL_UNIDADES, "", "", "Unidades", false, false, false, 15 - precision, precision, 120);
                    this.GridMgr.addDecimalColumn(COL_LONGITUD, "", "", "Largo", false, false, false, 15 - precision, precision, 120);
                    this.GridMgr.addDecimalColumn(COL_LATITUD, "", "", "Ancho", false, false, false, 15 - precision, precision, 120);
                    this.GridMgr.addDecimalColumn(COL_ALTURA, "", "", "Alto", false, false, false, 15 - precision, precision, 120);
                    this.GridMgr.addDecimalColumn(COL_CANTIDAD, "", "", COL_CANTIDAD, false, true, false, 15 - precision, precision, 120);
                    this.GridMgr.addDecimalColumn(COL_SUBTOTAL, "", "", COL_SUBTOTAL, false, true, false, 15 - precision, precision, 120);


                    // The container is emptied and bound before Start, so the grid starts with no
                    // rows. Duplicate key checks are turned off because inserted lines copy the
                    // same codes from their neighbours.
                    this.LineasDeMedicion.Clear();
                    this.GridMgr.SetSource(typeof(Unidad), this.LineasDeMedicion);
                    this.LineasDeMedicion.CheckDuplicatedKeys = false;
                    this.GridMgr.Start();

                }
                catch (Exception)
                {

                    // Any failure here is only reported through MsgException; the grid is left in
                    // whatever state the exception found it.
                    this.MsgException = Utility.Translator.Translate("Error al inicializar la grid");

                }
            }));


        }
        #endregion

        #region Clean
        /// <summary>
        /// Empties the lines, rebinds and clears the total text. TotalProducido and
        /// FormatoTotalProducido keep their last values.
        /// </summary>
        public void clean()
        {

            try
            {

                this.LineasDeMedicion.Clear();
                this.GridMgr.SetSource(typeof(Unidad), this.LineasDeMedicion);
                this.GridMgr.Refresh();
                this.TotalProducidoString = string.Empty;

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al inicializar la grid");

            }

        }
        #endregion

        #region Carga de Datos
        /// <summary>
        /// If nodo.Elemento is not a Descompuesto, the as cast yields null and the next line
        /// throws. That is caught and reported as a load error.
        /// </summary>
        public void load(NodoPresupuesto nodo)
        {
            try
            {


                this.IsBusy = false;
                this.objDescomp = nodo.Elemento as Descompuesto;
                this.Obra = objDescomp.Obra;
                this.TipoPresupuesto = objDescomp.Presupuesto;
                this.Capitulo = objDescomp.Capitulo;
                this.ContratoDescompuesto = objDescomp.Contrato;
                this.Descompuesto = objDescomp.Codigo;

                // IsBusy is raised just before the asynchronous call; ReadLineasDeMedicionCallback
                // or the catch below lowers it again.
                this.IsBusy = true;
                BrickControlService.Begin("ReadLineasDeMedicion", ReadLineasDeMedicionCallback, null, this.Obra, this.TipoPresupuesto, this.Capitulo, this.ContratoDescompuesto, this.Descompuesto);

            }
            catch (Exception)
            {

                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar datos");

            }

        }

        /// <summary>
        /// Handles the read result on the UI thread. On success it replaces the container with the
        /// loaded one and rebinds the grid. It also guarantees at least one line and recomputes
        /// subtotals and the total.
        /// </summary>
        private void ReadLineasDeMedicionCallback(object sender, WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {


            UiThread.BeginInvoke(new Action(() =>
            {

                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.LineasDeMedicion = clientEventArgs.LoadResult<BusinessContainer<Unidad>>();

                        this.GridMgr.SetSource(typeof(Unidad), this.LineasDeMedicion);
                        this.GridMgr.Refresh();


                        // An empty result gets one blank line through addUnidad, so the user
                        // always has a row to type into.
                        if (this.LineasDeMedicion.Count == 0)
                        {
                            Unidad unidad = new Unidad();
                            this.addUnidad(unidad);
                        }

                        



                        // Subtotals go first; calcularCantidad only sums Cantidad and does not
                        // depend on them.
                        this.calcularSubTotales(this.LineasDeMedicion);
                        this.calcularCantidad(this.LineasDeMedicion);
                        this.IsBusy = false;


                    }
                    else
                    {
                        // The cast throws InvalidCastException if ReturnValue is some other
                        // Exception type. Both cases reach the same catch and end with IsBusy
                        // false and the load error message.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {

                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al cargar datos");
                }
            }));

        }
        #endregion

        #region Remplazar unidades
        /// <summary>
        /// reenumerarItems runs before sending. It drops Deleted lines and numbers the rest 1..n,
        /// so the service receives a contiguous, cleaned list. Errors inside reenumerarItems are
        /// caught there, so the send still happens.
        /// </summary>
        public void reemplazarLineasDeMedicion()
        {
            this.IsBusy = true;

            try
            {
                this.reenumerarItems();

                BrickControlService.Begin("ReemplazarLineasDeMedicion", reemplazarLineasDeMedicionCallback, null, this.LineasDeMedicion, this.Precision);

            }
            catch (Exception)
            {

                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al confirmar datos");

            }
        }

        /// <summary>
        /// Reads the decimal total returned by the service and passes it to
        /// FinRemplazarLineasDeMedicion subscribers. With no subscribers, the result is discarded.
        /// </summary>
        private void reemplazarLineasDeMedicionCallback(object sender, WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {

            UiThread.BeginInvoke(new Action(() =>
            {

                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        decimal cantidadTotalUnidades = clientEventArgs.LoadResult<decimal>();

                        if (this.FinRemplazarLineasDeMedicion != null)
                        {
                            FinRemplazarLineasDeMedicion(cantidadTotalUnidades, new EventArgs());

                        }

                        this.IsBusy = false;

                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }

                }
                catch (Exception)
                {

                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al confirmar datos");
                }

            }));

        }

        #endregion

        #region LausaMgr

        /// <summary>
        /// Stamps the current item codes onto a line and gives it the next free line number. It
        /// does not add the line to the container.
        /// </summary>
        public void initNuevaLinea(Unidad objLinea)
        {

            objLinea.ObrCod = this.Obra;
            objLinea.CapCod = this.Capitulo;
            objLinea.TPreCod = this.TipoPresupuesto;
            objLinea.ParDesCod = this.Descompuesto;
            objLinea.ParDesCon = this.ContratoDescompuesto;
            objLinea.MedLNum = this.getNewNumeroLinea();



        }



        /// <summary>
        /// Adds a line and returns the row index it should occupy. With an active cell, the new
        /// line goes directly below that row and copies that row's codes through agregarNuevaLinea.
        /// Without one, it is appended using the view model's codes. If an exception occurs, the
        /// return is 0.
        /// </summary>
        public int nuevaLinea()
        {

            int indice = 0;

            try
            {

                // Focus is set first so ActiveCell reflects the grid's current selection before it
                // is read.
                GridMgr.Grid.Focus();


                if (GridMgr.Grid.ActiveCell != null)
                {
                    // Active row 3 puts the new line at index 4, right under it.
                    indice = GridMgr.Grid.ActiveCell.Row.Index + 1;
                    this.objLineaSelec = (Unidad)GridMgr.Grid.ActiveCell.Row.Data;
                    this.agregarNuevaLinea(this.objLineaSelec, this.LineasDeMedicion, indice);
                }
                else
                {

                    //Cuando no hay una linea activa se crea un concepto desde 0
                    Unidad nuevaLinea = new Unidad();
                    nuevaLinea.ObrCod = this.Obra;
                    nuevaLinea.CapCod = this.Capitulo;
                    nuevaLinea.TPreCod = this.TipoPresupuesto;
                    nuevaLinea.ParDesCod = this.Descompuesto;
                    nuevaLinea.ParDesCon = this.ContratoDescompuesto;
                    nuevaLinea.MedLNum = this.getNewNumeroLinea();

                    this.LineasDeMedicion.CheckDuplicatedKeys = false;
                    this.LineasDeMedicion.Add(nuevaLinea);
                    indice = this.LineasDeMedicion.Count - 1;

                }

                this.calcularSubTotales(this.LineasDeMedicion);
                this.calcularCantidad(this.LineasDeMedicion);

            }

            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al insertar una nueva línea");

            }

            return indice;

        }

        /// <summary>
        /// Only asks the grid to delete the selected rows. confirmBorrarLinea must follow to remove
        /// lines in the Deleted state from the container and update totals.
        /// </summary>
        public void borrarLinea()
        {

            try
            {

                this.GridMgr.Delete();

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al borrar líneas");
            }

        }

        /// <summary>
        /// Rows are collected first and removed afterwards, because removing from LineasDeMedicion
        /// while enumerating it would break the foreach.
        /// </summary>
        public void confirmBorrarLinea()
        {

            try
            {

                List<Unidad> unidadesABorrar = new List<Unidad>();
                foreach (Unidad unidad in this.LineasDeMedicion)
                {
                    if (unidad.PersistenceState == PersistenceStateEnum.Deleted)
                    {
                        unidadesABorrar.Add(unidad);
                    }
                }


                foreach (Unidad unidad in unidadesABorrar)
                {
                    this.LineasDeMedicion.Remove(unidad);
                }

                this.recalcularTotales();

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al borrar una línea");
            }
        }

        /// <summary>
        /// Inserts a "#+" marker line below the active row, recomputes, and selects the new row.
        /// Nothing happens without an active cell.
        /// </summary>
        public void nuevoSubTotalParcial()
        {

            try
            {

                GridMgr.Grid.Focus();


                if (GridMgr.Grid.ActiveCell != null)
                {
                    int indice = GridMgr.Grid.ActiveCell.Row.Index + 1;

                    this.objLineaSelec = (Unidad)GridMgr.Grid.ActiveCell.Row.Data;
                    this.agregarNuevaLineaSubTotal(this.objLineaSelec, this.LineasDeMedicion, "#+", indice);

                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);

                    // indice is the index just computed for the inserted line, so the new subtotal
                    // row becomes the selected one.
                    GridMgr.Grid.Rows[indice].IsSelected = true;

                }

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al insertar un nuevo sub total parcial");

            }
        }

        /// <summary>
        /// Same as nuevoSubTotalParcial but with the "#++" marker, which calcularSubTotales fills
        /// with the running total from the start of the list.
        /// </summary>
        public void nuevoSubTotalAcumulado()
        {

            try
            {

                GridMgr.Grid.Focus();


                if (GridMgr.Grid.ActiveCell != null)
                {
                    int indice = GridMgr.Grid.ActiveCell.Row.Index + 1;

                    this.objLineaSelec = (Unidad)GridMgr.Grid.ActiveCell.Row.Data;
                    this.agregarNuevaLineaSubTotal(this.objLineaSelec, this.LineasDeMedicion, "#++", indice);

                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);

                    GridMgr.Grid.Rows[indice].IsSelected = true;

                }

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al insertar un nuevo sub total acumulado");
            }
        }



        /// <summary>
        /// Moves the active row one place up and recomputes subtotals, because a marker line's
        /// value depends on which lines precede it.
        /// </summary>
        public void subirLineaActiva()
        {

            try
            {

                GridMgr.Grid.Focus();


                if (GridMgr.Grid.ActiveCell != null)
                {

                    this.objLineaSelec = (Unidad)GridMgr.Grid.ActiveCell.Row.Data;
                    this.subirLinea(this.objLineaSelec, this.LineasDeMedicion, GridMgr.Grid.ActiveCell.Row.Index);

                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);

                }

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al mover una línea");

            }
        }

        /// <summary>
        /// Moves the active row one place down and recomputes, for the same reason as
        /// subirLineaActiva.
        /// </summary>
        public void bajarLineaActiva()
        {

            try
            {

                GridMgr.Grid.Focus();


                if (GridMgr.Grid.ActiveCell != null)
                {

                    this.objLineaSelec = (Unidad)GridMgr.Grid.ActiveCell.Row.Data;
                    this.bajarLinea(this.objLineaSelec, this.LineasDeMedicion, GridMgr.Grid.ActiveCell.Row.Index);

                    this.calcularSubTotales(this.LineasDeMedicion);
                    this.calcularCantidad(this.LineasDeMedicion);

                }

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al mover una línea");

            }
        }

        public void recalcularTotales()
        {

            try
            {

                this.calcularSubTotales(this.LineasDeMedicion);
                this.calcularCantidad(this.LineasDeMedicion);

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al recalcular totales");
            }
        }

        /// <summary>
        /// Rebuilds the container from copies of every line not marked Deleted, numbered from 1 in
        /// current order and marked unchanged. Cantidad is not copied. The grid is then rebound to
        /// the new container.
        /// </summary>
        public void reenumerarItems()
        {

            try
            {

                BusinessContainer<Unidad> newUnidades = new BusinessContainer<Unidad>();
                newUnidades.CheckDuplicatedKeys = false;

                // Lines numbered 2, 5 and 9, with the 5 deleted, become 1 and 2.
                int i = 1;
                foreach (Unidad unidad in this.LineasDeMedicion)
                {

                    if (unidad.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        Unidad newUnidad = new Unidad();
                        newUnidad.ObrCod = unidad.ObrCod;
                        newUnidad.CapCod = unidad.CapCod;
                        newUnidad.TPreCod = unidad.TPreCod;
                        newUnidad.ParDesCod = unidad.ParDesCod;
                        newUnidad.ParDesCon = unidad.ParDesCon;
                        newUnidad.MedLNum = i++;
                        newUnidad.MedDes = unidad.MedDes;
                        newUnidad.MedAlt = unidad.MedAlt;
                        newUnidad.MedLat = unidad.MedLat;
                        newUnidad.MedLon = unidad.MedLon;
                        newUnidad.MedUni = unidad.MedUni;
                        newUnidad.SubTotal = unidad.SubTotal;
                        newUnidad.setUnchanged();
                        newUnidades.Add(newUnidad);
                    }

                }
                this.LineasDeMedicion = newUnidades;

                // If every line was deleted, one blank line is added. addUnidad ends with setNew,
                // which overrides the setUnchanged call just before it.
                if (this.LineasDeMedicion.Count == 0)
                {
                    Unidad unidad = new Unidad();
                    unidad.setUnchanged();
                    this.addUnidad(unidad);
                }


                this.GridMgr.SetSource(typeof(Unidad), this.LineasDeMedicion);
                this.GridMgr.Refresh();

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al numerar items");

            }

        }

        #endregion









        #endregion

        #region private methods

        #region Nueva linea
        private int getNewNumeroLinea()
        {
            int numeroLinea = 0;

            try
            {

                for (int i = 0; i < this.LineasDeMedicion.Count; i++)
                {
                    numeroLinea = (this.LineasDeMedicion[i].MedLNum > numeroLinea) ? this.LineasDeMedicion[i].MedLNum : numeroLinea;
                }

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al calcular número de línea");
            }
            return numeroLinea + 1;

        }

        /// <summary>
        /// The new line takes its codes from the selected row rather than from the view model, so
        /// it belongs to the same item as its neighbour.
        /// </summary>
        private void agregarNuevaLinea(Unidad objLineaSelec, BusinessContainer<Unidad> objLineaContainer, int index)
        {
            try
            {

                Unidad unidad = new Unidad();
                unidad.ObrCod = objLineaSelec.ObrCod;
                unidad.TPreCod = objLineaSelec.TPreCod;
                unidad.CapCod = objLineaSelec.CapCod;
                unidad.ParDesCod = objLineaSelec.ParDesCod;
                unidad.ParDesCon = objLineaSelec.ParDesCon;
                unidad.MedLNum = getNewNumeroLinea();
                unidad.setNew();

                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.Insert(index, unidad);

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al insertar una nueva línea");

            }

        }

        /// <summary>
        /// tipoSubTotal is the marker text stored in MedDes; calcularSubTotales recognises exactly
        /// "#+" and "#++". The measure fields are zeroed.
        /// </summary>
        private void agregarNuevaLineaSubTotal(Unidad objLineaSelec, BusinessContainer<Unidad> objLineaContainer, string tipoSubTotal, int index)
        {
            try
            {


                Unidad objLinea = new Unidad();
                objLinea.ObrCod = objLineaSelec.ObrCod;
                objLinea.TPreCod = objLineaSelec.TPreCod;
                objLinea.CapCod = objLineaSelec.CapCod;
                objLinea.ParDesCod = objLineaSelec.ParDesCod;
                objLinea.ParDesCon = objLineaSelec.ParDesCon;
                objLinea.MedLNum = getNewNumeroLinea();
                objLinea.MedDes = tipoSubTotal;
                objLinea.MedUni = 0;
                objLinea.MedAlt = 0;
                objLinea.MedLat = 0;
                objLinea.MedLon = 0;
                objLinea.setNew();

                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.Insert(index, objLinea);

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al insertar una nueva línea de subtotal");

            }

        }

        /// <summary>
        /// Rounds each line's Cantidad to Precision before adding, so the total matches the rounded
        /// values shown. With Precision 2, 1.005 and 2.004 become 1.00 (banker's rounding) and
        /// 2.00, totalling 3.00. Lines in the Removed state are skipped.
        /// </summary>
        private void calcularCantidad(BusinessContainer<Unidad> objLineaContainer)
        {

            try
            {

                decimal totalUnidades = new decimal(0);

                foreach (Unidad unidad in objLineaContainer)
                {

                    if (unidad.PersistenceState != PersistenceStateEnum.Removed)
                    {
                        decimal test = decimal.Round(unidad.Cantidad, this.Precision);
                        totalUnidades += test;
                    }
                }
                string format = string.Empty;

                // Precision 2 gives "#,#.00", so 1234.5 is shown as 1,234.50 under a culture using
                // those separators. Precision 0 gives "#,#" with no decimals.
                if (this.Precision > 0)
                {
                    format = "#,#.";
                    format += ("").PadLeft(this.Precision, '0');
                }
                else
                {
                    format = "#,#";
                }
                this.FormatoTotalProducido = format;
                this.TotalProducido = totalUnidades;

                this.TotalProducidoString = totalUnidades.ToString(format);

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al calcular cantidades");

            }
        }

        /// <summary>
        /// Walks the lines in order, keeping a partial sum and a running sum of Cantidad. Each line
        /// adds its own Cantidad before its marker is checked. A "#+" line receives the partial
        /// sum, which then resets to 0. A "#++" line receives the running sum. For Cantidad values
        /// 2, 3, "#+"(0), 4, "#++"(0), the "#+" line gets 5 and the "#++" line gets 9.
        /// </summary>
        private void calcularSubTotales(BusinessContainer<Unidad> unidades)
        {

            try
            {

                decimal parcial = new decimal(0);
                decimal acumulado = new decimal(0);

                foreach (Unidad unidad in unidades)
                {

                    if (unidad.PersistenceState != PersistenceStateEnum.Removed)
                    {

                        parcial += unidad.Cantidad;
                        acumulado += unidad.Cantidad;

                        switch (unidad.MedDes)
                        {

                            case "#+":
                                {

                                    unidad.SubTotal = parcial;
                                    parcial = 0;
                                    break;
                                }

                            case "#++":
                                {

                                    unidad.SubTotal = acumulado;
                                    break;
                                }



                        }

                    }

                }

            }
            catch (Exception)
            {

                this.MsgException = Utility.Translator.Translate("Error al calcular subtotales");
            }

        }

        #endregion

        #region Mover Filas
        /// <summary>
        /// Moves a line up by removing it and reinserting it one index earlier; index 3 goes to 2.
        /// The first row (index 0) is left in place.
        /// </summary>
        private void subirLinea(Unidad objLineaSelec, BusinessContainer<Unidad> objLineaContainer, int index)
        {

            if (index > 0)
            {
                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.RemoveAt(index);
                objLineaContainer.Insert(index - 1, objLineaSelec);
            }


        }

        /// <summary>
        /// Moves a line down the same way. The last row is left in place because there is no index
        /// after it.
        /// </summary>
        private void bajarLinea(Unidad objLineaSelec, BusinessContainer<Unidad> objLineaContainer, int index)
        {

            if (index < objLineaContainer.Count - 1)
            {
                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.RemoveAt(index);
                objLineaContainer.Insert(index + 1, objLineaSelec);
            }

        }

        #endregion

        /// <summary>
        /// The line is added before its number is computed. Its own current MedLNum therefore takes
        /// part in the maximum that getNewNumeroLinea finds. It ends up in the new state.
        /// </summary>
        public void addUnidad(Unidad unidad)
        {
            this.LineasDeMedicion.CheckDuplicatedKeys = false;
            this.LineasDeMedicion.Add(unidad);
            unidad.ObrCod = this.Obra;
            unidad.CapCod = this.Capitulo;
            unidad.TPreCod = this.TipoPresupuesto;
            unidad.ParDesCod = this.Descompuesto;
            unidad.ParDesCon = this.ContratoDescompuesto;
            unidad.MedLNum = this.getNewNumeroLinea();
            unidad.setNew();
        }
        #endregion

    }

    /// <summary>
    /// Maps an int to a tile state. If the value equals the ConverterParameter parsed as an int,
    /// the tile is Maximized; otherwise it is Minimized. Converting back yields the parameter's
    /// number for Maximized and 0 for any other state.
    /// </summary>
    public class TileStateConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return (int.Parse((string)parameter) == (int)value ? Infragistics.Controls.Layouts.TileState.Maximized : Infragistics.Controls.Layouts.TileState.Minimized);

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string paramString = (string)parameter;
            return (((Infragistics.Controls.Layouts.TileState)(value) == Infragistics.Controls.Layouts.TileState.Maximized) ? int.Parse(paramString) : 0);
        }
    }

    /// <summary>
    /// Performs the same mapping in both directions as TileStateConverter.
    /// </summary>
    public class TabIndexConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return (int.Parse((string)parameter) == (int)value ? Infragistics.Controls.Layouts.TileState.Maximized : Infragistics.Controls.Layouts.TileState.Minimized);

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string paramString = (string)parameter;
            return (((Infragistics.Controls.Layouts.TileState)(value) == Infragistics.Controls.Layouts.TileState.Maximized) ? int.Parse(paramString) : 0);
        }
    }

    /// <summary>
    /// One-way converter from a status code 1 to 5 to its translated label. Any other int gives a
    /// single space, and a non-int value fails the cast.
    /// </summary>
    public class ItemEstadoConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string est = string.Empty;
            switch ((int)value)
            {
                case 1:
                    est = Utility.Translator.Translate("Aprobado económicamente");
                    break;
                case 2:
                    est = Utility.Translator.Translate("Aprobado técnicamente");
                    break;
                case 3:
                    est = Utility.Translator.Translate("En trámite");
                    break;
                case 4:
                    est = Utility.Translator.Translate("Pactada");
                    break;
                case 5:
                    est = Utility.Translator.Translate("En Negociación");
                    break;
                default:
                    est = " ";
                    break;

            }
            return est;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class EditEstadoConverter : IValueConverter
    {

        /// <summary>
        /// Pairs of status code and translated label, filled once per converter instance in the
        /// constructor.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<object, object>> items = new System.Collections.ObjectModel.ObservableCollection<System.Collections.Generic.KeyValuePair<object, object>>();

        public EditEstadoConverter()
        {
            items.Clear();

            items.Add(new KeyValuePair<object, object>(1, Utility.Translator.Translate("Aprobado económicamente")));
            items.Add(new KeyValuePair<object, object>(2, Utility.Translator.Translate("Aprobado técnicamente")));
            items.Add(new KeyValuePair<object, object>(3, Utility.Translator.Translate("En trámite")));
            items.Add(new KeyValuePair<object, object>(4, Utility.Translator.Translate("Pactada")));
            items.Add(new KeyValuePair<object, object>(5, Utility.Translator.Translate("En Negociación")));
        }




        /// <summary>
        /// Returns the pair whose key equals the bound value, or (0, "") for null or no match. Keys
        /// are boxed ints, so a value of another numeric type, such as a long 1, does not match.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            KeyValuePair<object, object> item = new KeyValuePair<object, object>(0, "");
            if (value != null)
            {
                foreach (KeyValuePair<object, object> obj in this.items)
                {
                    if (obj.Key.Equals(value))
                    {
                        item = obj;
                        break;
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Returns the key of a selected pair, or null for anything else, so the bound property
        /// receives the status code.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object item = null;
            if (value != null && value is KeyValuePair<object, object>)
            {
                item = ((KeyValuePair<object, object>)value).Key;
            }
            return item;
        }
    }

    /// <summary>
    /// Shows the Value of a string pair. Converting back always returns an empty string.
    /// </summary>
    public class ItemsPresupuestosConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            return ((KeyValuePair<string, string>)value).Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }





}
