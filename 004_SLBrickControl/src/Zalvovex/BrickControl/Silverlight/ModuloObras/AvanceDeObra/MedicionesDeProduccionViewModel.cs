/*
 * Backs an editable grid of production measurement lines for one budget line on one date, keeping
 * partial and accumulated subtotals and a formatted total in step with the edits.
 * inicializarColumnasGrid has to run first: it configures GridMgr and binds it to
 * LineasDeMedicion. load then reads the lines from the BrickControl service asynchronously, and
 * reemplazarLineasDeMedicion renumbers them and sends them back, raising
 * FinRemplazarLineasDeMedicion with the total the service returns. The insert, subtotal, move and
 * delete-confirmation actions change the shared LineasDeMedicion container and then rerun
 * calcularSubTotales followed by calcularCantidad. Service replies are handled on the UI thread,
 * and most failures end up as a translated MsgException instead of being thrown.
 */
using System;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public class MedicionesDeProduccionViewModel : ViewModelBase
    {
        #region Atributos

        /// <summary>
        /// Column keys passed to GridMgr in inicializarColumnasGrid. Longitud, Latitud and Altura
        /// are shown with the captions Largo, Ancho and Alto.
        /// </summary>
        public const string COL_DESCRIPCION = "Descripcion";
        public const string COL_UNIDADES = "Unidades";
        public const string COL_ALTURA = "Altura";
        public const string COL_LATITUD = "Latitud";
        public const string COL_LONGITUD = "Longitud";
        public const string COL_CANTIDAD = "Cantidad";
        public const string COL_SUBTOTAL = "SubTotal";

        #endregion

        #region Variables

        /// <summary>
        /// The measurement element taken from the node in load. Its keys are copied into the
        /// view-model properties that new lines and the service read take their values from.
        /// </summary>
        private MedicionProduccion objMedProdu;
        /// <summary>
        /// Line under the active grid cell, captured by each action that inserts or moves relative
        /// to the current row.
        /// </summary>
        private LineaMedicionProduccion objLineaSelec;
        private Decimal dUnidades = 0;
        private Decimal totalProducido = 0;

        # region propiedades

        /// <summary>
        /// Raised after a successful replace. The sender argument carries the decimal total
        /// returned by the service, not this view model.
        /// </summary>
        public event EventHandler FinRemplazarLineasDeMedicion;

        /// <summary>
        /// Must be assigned from outside before any grid method runs. Nothing in this class creates
        /// it.
        /// </summary>
        public GridManager GridMgr { get; set; }

        public int Indice { get; set; }

        public String Obra { get; set; }

        public string TipoPresupuesto { get; set; }

        public string Capitulo { get; set; }

        public int ContratoDescompuesto { get; set; }

        public string Descompuesto { get; set; }

        public int LineaDescomp { get; set; }

        public DateTime Fecha { get; set; }

        public Boolean Editar { get; set; }

        /// <summary>
        /// Number of decimals used for the grid columns, for rounding in calcularCantidad and for
        /// the replace call. It is set only by inicializarColumnasGrid.
        /// </summary>
        public int Precision { get; set; }

        public Decimal UnidadesTotales { get; set; }

        /// <summary>
        /// The container the grid is bound to. load and reenumerarItems replace the reference, and
        /// each replacement is followed by a new GridMgr.SetSource so the grid keeps showing the
        /// current instance.
        /// </summary>
        public BusinessContainer<LineaMedicionProduccion> LineasDeMedicion { get; set; }

        private string obra = string.Empty;
        private string tipoPresupuesto = string.Empty;
        private string capitulo = string.Empty;
        private string contratoDescompuesto = string.Empty;
        private string descompuesto = string.Empty;
        private string totalProducidoString = "";
        private string formatoTotalProducido = string.Empty;

        /// <summary>
        /// Display text for the total, produced by calcularCantidad with FormatoTotalProducido.
        /// Each setter below raises PropertyChanged so bound views update.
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
        public decimal TotalProducido
        {
            get { return totalProducido; }
            set
            {
                totalProducido = value;
                OnPropertyChanged("TotalProducido");
            }
        }
        public string FormatoTotalProducido
        {
            get { return formatoTotalProducido; }
            set
            {
                formatoTotalProducido = value;
                OnPropertyChanged("FormatoTotalProducido");
            }
        }
        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Starts with an empty container so LineasDeMedicion is never null before the grid is
        /// initialised.
        /// </summary>
        public MedicionesDeProduccionViewModel()
            : base()
        {
            this.Indice = 0;
            this.LineasDeMedicion = new BusinessContainer<LineaMedicionProduccion>();
        }

        #endregion

        #region Métodos asociados a la grid

        /// <summary>
        /// Resets the grid columns and binds the grid to an emptied LineasDeMedicion. Call this
        /// before load so the columns exist when data arrives.
        /// </summary>
        public void inicializarColumnasGrid(int precision)
        {
            try
            {
                Precision = precision;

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

                this.GridMgr.addColumnTextMultiLine(COL_DESCRIPCION, "", "", "Descripción", false, false, 200, 250);
                // Each decimal column gets 15 - precision integer digits and precision decimals.
                // For example, precision 2 gives 13 integer digits and 2 decimals.
                this.GridMgr.addDecimalColumn(COL_UNIDADES, "", "", COL_UNIDADES, false, false, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(COL_LONGITUD, "", "", "Largo", false, false, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(COL_LATITUD, "", "", "Ancho", false, false, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(COL_ALTURA, "", "", "Alto", false, false, false, 15 - precision, precision, 120);
                // Cantidad and SubTotal differ from the input columns only in the sixth argument.
                // Their values come from the line and from calcularSubTotales rather than from
                // direct entry.
                this.GridMgr.addDecimalColumn(COL_CANTIDAD, "", "", COL_CANTIDAD, false, true, false, 15 - precision, precision, 120);
                this.GridMgr.addDecimalColumn(COL_SUBTOTAL, "", "", COL_SUBTOTAL, false, true, false, 15 - precision, precision, 120);

                this.LineasDeMedicion.Clear();

                this.GridMgr.SetSource(typeof(LineaMedicionProduccion), LineasDeMedicion);

                // Duplicate-key checking is switched off because new lines get provisional Linea
                // numbers that reenumerarItems reassigns only before saving.
                this.LineasDeMedicion.CheckDuplicatedKeys = false;

                this.GridMgr.Start();
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al inicializar la grid");
            }
        }

        /// <summary>
        /// Empties the lines and the total text while keeping the column layout set up by
        /// inicializarColumnasGrid.
        /// </summary>
        public void clean()
        {
            try
            {
                this.LineasDeMedicion.Clear();

                this.GridMgr.SetSource(typeof(LineaMedicionProduccion), LineasDeMedicion);
                this.GridMgr.Refresh();

                TotalProducidoString = string.Empty;

            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al inicializar la grid");
            }
        }
        #endregion

        # region Acciones asociadas a la grid

        /// <summary>
        /// Copies the node's keys into the properties and starts the asynchronous read. The lines
        /// arrive later in ReadLineasDeMedicionCallback, so the grid is not filled when this method
        /// returns.
        /// </summary>
        public void load(NodoMedicionProduccion nodo)
        {
            try
            {
                IsBusy = false;

                objMedProdu = nodo.ElementoMedicionProduccion;

                Obra = this.objMedProdu.Obra;
                TipoPresupuesto = this.objMedProdu.Presupuesto;
                Capitulo = this.objMedProdu.Capitulo;
                ContratoDescompuesto = this.objMedProdu.Contrato;
                Descompuesto = this.objMedProdu.Descompuesto;

                LineaDescomp = this.objMedProdu.LineaNumero;
                Fecha = this.objMedProdu.Fecha;

                IsBusy = true;

                // Only Obra, TipoPresupuesto, Fecha and LineaDescomp select the lines. Capitulo,
                // ContratoDescompuesto and Descompuesto are stored but not sent.
                BrickControlService.Begin(
                                            "ReadLineasDeMedicionProduccion",
                                            ReadLineasDeMedicionCallback,
                                            null,
                                            this.Obra,
                                            this.TipoPresupuesto,
                                            this.Fecha,
                                            this.LineaDescomp
                                         );

            }
            catch (Exception excp)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar datos");
            }
        }

        /// <summary>
        /// Runs the reply on the UI thread because it rebinds the grid and changes bound
        /// properties.
        /// </summary>
        private void ReadLineasDeMedicionCallback(object sender,
                                ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Replaces the container instance, so the grid is rebound to it right away
                        // on the next line.
                        LineasDeMedicion = clientEventArgs.LoadResult<BusinessContainer<LineaMedicionProduccion>>();

                        GridMgr.SetSource(typeof(LineaMedicionProduccion), LineasDeMedicion);
                        GridMgr.Refresh();

                        // An empty result gets one blank line so the grid always has a row to edit
                        // or to anchor inserts on.
                        if (LineasDeMedicion.Count == 0)
                        {
                            addUnidad(new LineaMedicionProduccion());
                        }

                        // Subtotals go first because calcularCantidad only sums the Cantidad
                        // values and does not touch the SubTotal rows.
                        calcularSubTotales(LineasDeMedicion);
                        calcularCantidad(LineasDeMedicion);

                        IsBusy = false;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception excp)
                {
                    IsBusy = false;
                    MsgException = "Error al cargar datos";
                }
            });
        }


        /// <summary>
        /// Saves the whole set of lines. reenumerarItems runs first, so the service receives only
        /// lines not marked Deleted, numbered from 0 with no gaps.
        /// </summary>
        public void reemplazarLineasDeMedicion()
        {
            IsBusy = true;

            try
            {
                reenumerarItems();

                BrickControlService.Begin(
                                            "ReemplazarLineasDeMedicionProduccion",
                                            reemplazarLineasDeMedicionCallback,
                                            null,
                                            LineasDeMedicion,
                                            Precision
                                         );
            }
            catch (Exception excp)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al confirmar datos");
            }
        }

        private void reemplazarLineasDeMedicionCallback(object sender,
                                                ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The service answers with a decimal total, which is handed to subscribers
                        // as the event sender.
                        Decimal unidadesTotales = clientEventArgs.LoadResult<decimal>();

                        if (FinRemplazarLineasDeMedicion != null)
                        {
                            FinRemplazarLineasDeMedicion(unidadesTotales, new EventArgs());
                        }

                        IsBusy = false;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception excp)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al actualizar datos");
                }
            });
        }

        // Crear nueva línea debajo del renglón actual
        // Si no hay celda activa añade un renglón al final
        //Devuelve el índice del renglón insertado
        public int nuevaLinea()
        {
            int indice = 0;
            try
            {
                this.GridMgr.Grid.Focus();
                if (this.GridMgr.Grid.ActiveCell != null)
                {
                    // The insert goes one row below the active cell. For an active row 2 the new
                    // line lands at index 3 and 3 is returned.
                    indice = this.GridMgr.Grid.ActiveCell.Row.Index + 1;

                    objLineaSelec = (LineaMedicionProduccion)this.GridMgr.Grid.ActiveCell.Row.Data;

                    this.agregarNuevaLinea(objLineaSelec, this.LineasDeMedicion, indice);
                }
                else
                {
                    // Without an active cell, the keys come from the view-model properties set in
                    // load instead of from a neighbouring line.
                    LineaMedicionProduccion unidad = new LineaMedicionProduccion();
                    unidad.Obra = this.Obra;
                    unidad.Presupuesto = this.TipoPresupuesto;
                    unidad.Fecha = this.Fecha;
                    unidad.LineaDescomp = this.LineaDescomp;
                    unidad.Linea = getNewNumeroLinea();

                    LineasDeMedicion.CheckDuplicatedKeys = false;
                    LineasDeMedicion.Add(unidad);

                    indice = LineasDeMedicion.Count - 1;
                }

                calcularSubTotales(LineasDeMedicion);
                calcularCantidad(LineasDeMedicion);

            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al insertar línea de medición");
            }
            return indice;
        }

        /// <summary>
        /// Only asks the grid to delete. The line stays in the container in its Deleted state until
        /// confirmBorrarLinea removes it.
        /// </summary>
        public void borrarLinea()
        {
            try
            {
                this.GridMgr.Delete();
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al borrar una línea");
            }
        }
        /// <summary>
        /// Deleted lines are collected into a separate list first so the container is not modified
        /// while it is being enumerated.
        /// </summary>
        public void confirmBorrarLinea()
        {
            try
            {
                var objBorrar = new System.Collections.Generic.List<LineaMedicionProduccion>();
                foreach (var objLine in this.LineasDeMedicion)
                {
                    if (objLine.PersistenceState == PersistenceStateEnum.Deleted)
                    {
                        objBorrar.Add(objLine);
                    }
                }
                foreach (var o in objBorrar)
                {
                    this.LineasDeMedicion.Remove(o);
                }
                // Totals are recalculated only after removal, because calcularSubTotales and
                // calcularCantidad skip only the Removed state, not Deleted.
                this.recalcularTotales();
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al borrar una línea");
            }
        }

        /// <summary>
        /// Inserts a "#+" marker row below the active row and selects it. Nothing happens when no
        /// cell is active.
        /// </summary>
        public void nuevoSubTotalParcial()
        {
            try
            {
                this.GridMgr.Grid.Focus();
                if (this.GridMgr.Grid.ActiveCell != null)
                {
                    int indice = this.GridMgr.Grid.ActiveCell.Row.Index + 1;

                    objLineaSelec = (LineaMedicionProduccion)this.GridMgr.Grid.ActiveCell.Row.Data;

                    this.agregarNuevaLineaSubTotal(objLineaSelec, this.LineasDeMedicion, "#+", indice);
                    calcularSubTotales(LineasDeMedicion);
                    calcularCantidad(LineasDeMedicion);

                    // The row index matches the insert position because the grid is bound to the
                    // same container.
                    this.GridMgr.Grid.Rows[indice].IsSelected = true;
                }
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al insertar un nuevo subtotal parcial");
            }
        }
        /// <summary>
        /// Same as nuevoSubTotalParcial, but the "#++" marker takes the running total from the top
        /// of the list instead of since the last partial.
        /// </summary>
        public void nuevoSubTotalAcumulado()
        {
            try
            {
                this.GridMgr.Grid.Focus();
                if (this.GridMgr.Grid.ActiveCell != null)
                {
                    int indice = this.GridMgr.Grid.ActiveCell.Row.Index + 1;

                    objLineaSelec = (LineaMedicionProduccion)this.GridMgr.Grid.ActiveCell.Row.Data;

                    this.agregarNuevaLineaSubTotal(objLineaSelec, this.LineasDeMedicion, "#++", indice);
                    calcularSubTotales(LineasDeMedicion);
                    calcularCantidad(LineasDeMedicion);

                    this.GridMgr.Grid.Rows[indice].IsSelected = true;
                }
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al insertar un nuevo subtotal acumulado");
            }
        }

        /// <summary>
        /// Moves the active line up one position. Subtotals are recomputed because they depend on
        /// row order.
        /// </summary>
        public void subirLineaActiva()
        {
            try
            {
                this.GridMgr.Grid.Focus();
                if (this.GridMgr.Grid.ActiveCell != null)
                {
                    objLineaSelec = (LineaMedicionProduccion)this.GridMgr.Grid.ActiveCell.Row.Data;

                    this.subirLinea(objLineaSelec, this.LineasDeMedicion, this.GridMgr.Grid.ActiveCell.Row.Index);
                    calcularSubTotales(LineasDeMedicion);
                    calcularCantidad(LineasDeMedicion);
                }
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al mover una linea");
            }
        }
        public void bajarLineaActiva()
        {
            try
            {
                this.GridMgr.Grid.Focus();
                if (this.GridMgr.Grid.ActiveCell != null)
                {
                    objLineaSelec = (LineaMedicionProduccion)this.GridMgr.Grid.ActiveCell.Row.Data;

                    this.bajarLinea(objLineaSelec, this.LineasDeMedicion, this.GridMgr.Grid.ActiveCell.Row.Index);
                    calcularSubTotales(LineasDeMedicion);
                    calcularCantidad(LineasDeMedicion);
                }
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al mover una linea");
            }
        }

        /// <summary>
        /// Public entry point for recomputing after cell edits change quantities. Subtotals are
        /// computed before the grand total.
        /// </summary>
        public void recalcularTotales()
        {
            try
            {
                calcularSubTotales(LineasDeMedicion);
                calcularCantidad(LineasDeMedicion);
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al recalcular totales");
            }
        }

        /// <summary>
        /// Builds a fresh container holding the lines that are not Deleted, numbered 0, 1, 2 and so
        /// on in grid order and marked unchanged. Unlike the other public actions it has no catch
        /// of its own. For example, lines numbered 5, 1 and 7, with the 1 deleted, become 0 and 1.
        /// </summary>
        public void reenumerarItems()
        {
            BusinessContainer<LineaMedicionProduccion> lineasMedicion = new BusinessContainer<LineaMedicionProduccion>();
            lineasMedicion.CheckDuplicatedKeys = false;

            int contador = 0;
            foreach (LineaMedicionProduccion lin in LineasDeMedicion)
            {
                if (lin.PersistenceState != PersistenceStateEnum.Deleted)
                {
                    lin.Linea = contador++;
                    lin.setUnchanged();
                    lineasMedicion.Add(lin);
                }
            }
            LineasDeMedicion = lineasMedicion;

            // If every line was deleted, one blank line is added. addUnidad ends by marking it
            // new, which overrides the setUnchanged call before it.
            if (LineasDeMedicion.Count == 0)
            {
                LineaMedicionProduccion lin = new LineaMedicionProduccion();
                lin.setUnchanged();
                addUnidad(lin);
            }

            GridMgr.SetSource(typeof(LineaMedicionProduccion), LineasDeMedicion);
            GridMgr.Refresh();
        }

        private int getNewNumeroLinea()
        {
            int maxLinea = 0;
            try
            {
                for (int i = 0; i < LineasDeMedicion.Count; i++)
                {
                    maxLinea = (LineasDeMedicion[i].Linea > maxLinea) ? LineasDeMedicion[i].Linea : maxLinea;
                }
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al calcular número de línea");
            }

            return maxLinea + 1;
        }
        /// <summary>
        /// Inserts a new line at index, copying the identifying keys from the selected line and
        /// marking it new so it is treated as an insert.
        /// </summary>
        private void agregarNuevaLinea(LineaMedicionProduccion objLineaSelec, BusinessContainer<LineaMedicionProduccion> objLineaContainer, int index)
        {
            try
            {
                LineaMedicionProduccion unidad = new LineaMedicionProduccion();
                unidad.Obra = objLineaSelec.Obra;
                unidad.Presupuesto = objLineaSelec.Presupuesto;
                unidad.Fecha = objLineaSelec.Fecha;
                unidad.LineaDescomp = objLineaSelec.LineaDescomp;
                unidad.Linea = getNewNumeroLinea();

                unidad.setNew();

                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.Insert(index, unidad);

            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al insertar una nueva línea");
            }
        }
        /// <summary>
        /// Same as agregarNuevaLinea, but the description is the subtotal marker and the
        /// measurement inputs are zeroed. calcularSubTotales recognises the row by that
        /// description.
        /// </summary>
        private void agregarNuevaLineaSubTotal(LineaMedicionProduccion objLineaSelec, BusinessContainer<LineaMedicionProduccion> objLineaContainer, string tipoSubTotal, int index)
        {
            try
            {
                LineaMedicionProduccion unidad = new LineaMedicionProduccion();
                unidad.Obra = objLineaSelec.Obra;
                unidad.Presupuesto = objLineaSelec.Presupuesto;
                unidad.Fecha = objLineaSelec.Fecha;
                unidad.LineaDescomp = objLineaSelec.LineaDescomp;
                unidad.Linea = getNewNumeroLinea();

                unidad.Descripcion = tipoSubTotal;
                unidad.Unidades = 0;
                unidad.Altura = 0;
                unidad.Latitud = 0;
                unidad.Longitud = 0;

                unidad.setNew();

                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.Insert(index, unidad);
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al insertar una nueva línea de subtotal");
            }
        }

        /// <summary>
        /// Sums each line's Cantidad after rounding it to Precision decimals, then builds the
        /// display format. decimal.Round uses banker's rounding, so 2.345 at precision 2 gives
        /// 2.34.
        /// </summary>
        private void calcularCantidad(BusinessContainer<LineaMedicionProduccion> objLineaContainer)
        {
            try
            {
                decimal cantidad = new decimal(0);
                foreach (var obj in objLineaContainer)
                {
                    if (obj.PersistenceState != PersistenceStateEnum.Removed)
                    {
                        var unid = decimal.Round(obj.Cantidad, Precision);
                        cantidad += unid;
                    }
                }
                string formatoTotalProducido = string.Empty;
                if (Precision > 0)
                {
                    // For Precision 2 the format is "#,#.00", so 1234.5 shows as 1,234.50 with the
                    // current culture's separators.
                    formatoTotalProducido = ("#,#." + new string('0', Precision));
                }
                else
                {
                    // With no decimals the format is "#,#". A total of 0 then formats as an empty
                    // string, because "#" placeholders print no digit for zero.
                    formatoTotalProducido = "#,#";
                }
                this.FormatoTotalProducido = formatoTotalProducido;
                this.TotalProducido = cantidad;
                this.TotalProducidoString = cantidad.ToString(formatoTotalProducido);

            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al calcular cantidades");
            }
        }

        /// <summary>
        /// Walks the lines in order, keeping a partial sum and an accumulated sum. A "#+" row takes
        /// the partial and resets it, and a "#++" row takes the accumulated sum, which never
        /// resets. Marker rows add their own Cantidad before being assigned.
        /// </summary>
        private void calcularSubTotales(BusinessContainer<LineaMedicionProduccion> unidades)
        {
            try
            {
                Decimal subtotal = 0;
                Decimal subtotalacumulado = 0;
                foreach (LineaMedicionProduccion unidad in unidades)
                {
                    if (unidad.PersistenceState != PersistenceStateEnum.Removed)
                    {
                        subtotal += unidad.Cantidad;
                        subtotalacumulado += unidad.Cantidad;
                        // Example with marker rows contributing 0: quantities 2 and 3, then "#+"
                        // gets 5 and the partial returns to 0; quantity 4, then "#++" gets 9.
                        switch (unidad.Descripcion)
                        {
                            case "#+":
                                unidad.SubTotal = subtotal;
                                subtotal = 0;
                                break;
                            case "#++":
                                unidad.SubTotal = subtotalacumulado;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                MsgException = Utility.Translator.Translate("Error al calcular subtotales");
            }
        }

        /// <summary>
        /// Moves the line by removing it and reinserting it one place up. For index 3 it ends at
        /// index 2. The top row is left alone.
        /// </summary>
        private void subirLinea(LineaMedicionProduccion objLineaSelec, BusinessContainer<LineaMedicionProduccion> objLineaContainer, int index)
        {
            if (index > 0)
            {
                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.RemoveAt(index);
                objLineaContainer.Insert(index - 1, objLineaSelec);
            }
        }
        /// <summary>
        /// Moves the line one place down. The last row, index Count - 1, is left alone.
        /// </summary>
        private void bajarLinea(LineaMedicionProduccion objLineaSelec, BusinessContainer<LineaMedicionProduccion> objLineaContainer, int index)
        {
            if (index < (objLineaContainer.Count - 1))
            {
                objLineaContainer.CheckDuplicatedKeys = false;
                objLineaContainer.RemoveAt(index);
                objLineaContainer.Insert(index + 1, objLineaSelec);
            }
        }

        /// <summary>
        /// Appends a line keyed from the view-model properties. It is added before numbering, so
        /// its own current Linea is part of the maximum that getNewNumeroLinea scans.
        /// </summary>
        public void addUnidad(LineaMedicionProduccion unidad)
        {
            LineasDeMedicion.CheckDuplicatedKeys = false;
            LineasDeMedicion.Add(unidad);
            unidad.Obra = this.Obra;
            unidad.Presupuesto = this.TipoPresupuesto;
            unidad.LineaDescomp = this.LineaDescomp;
            unidad.Fecha = this.Fecha;
            unidad.Linea = getNewNumeroLinea();
            unidad.setNew();
        }

        #endregion
    }
}
