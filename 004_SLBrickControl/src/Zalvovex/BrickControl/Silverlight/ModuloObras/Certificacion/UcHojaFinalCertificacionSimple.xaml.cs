using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    /// <summary>
    /// Clase que representa el control de usuario que contendrá los datos de Hoja Final de la Certificatión.
    /// </summary>
    public partial class UcHojaFinalCertificacionSimple : UserControl
    {
        #region Constantes
        /// <summary>
        /// Translated when the instance is created, so the text uses the language active at that
        /// moment.
        /// </summary>
        private string TITULO_SAVE = Utility.Translator.Translate("Confirmación");
        private string MENSAJE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");
        #endregion

        #region Variables

        /// <summary>
        /// ViewModel de la pantalla.
        /// </summary>
        private HojaFinalCertificacionViewModel vm;

        #endregion

        #region Propiedades
        /// <summary>
        /// Evento lanzado al terminar la carga de los datos.
        /// </summary>
        public event EventHandler EndLoad;

        /// <summary>
        /// Set true only when the close question is shown. vm_EndSave reads it to decide whether a
        /// finished save should also close the window.
        /// </summary>
        private bool _IsClosed = false;

        ///<summary>
        ///Indica si se guardaron los cambios.
        ///Es true si se guardó los cambios caso contrario es false.
        ///</summary>
        private bool _IsSave = true;
        #endregion

        #region Constructor
        public UcHojaFinalCertificacionSimple()
        {
            try
            {
                InitializeComponent();

                // The view model is declared in the XAML resources, so it exists only after
                // InitializeComponent has run.
                this.vm = (HojaFinalCertificacionViewModel)this.Resources["ViewModel"];

                //Estilizar
                this.estilizar();

                this.vm.init(this.Dispatcher);
                this.vm.GridMgr = new GridManager(grid);
                this.vm.GridMgr.BeforeRowsDeleted+=new GridManager.BeforeRowsDeleteEventHandler(GridMgr_BeforeRowsDeleted);
                this.grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(grid_CellEnteringEditMode);
                this.grid.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(grid_CellExitedEditMode);
                this.vm.EndLoad+=new EventHandler(vm_EndLoad);
                this.vm.EndSave+=new EventHandler(vm_EndSave);
                this.ucCodeDescriptionTipoIva.OnSelect += new EventHandler(ucCodeDescriptionTipoIva_OnSelected);
                this.vm.IsFacturacion = false;

            }
            catch (Exception exc)
            {
                // Reported through NotifyErrorsHelper rather than vm.InformException, because vm
                // may not be assigned yet if the failure came early.
                NotifyErrorsHelper.NotifyException(exc);
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Carga todos los datos de la grid.
        /// </summary>
        /// <param name="obra">Cadena de texto que identifica a una Obra</param>
        /// <param name="presupuesto">Cadena de texto que identifica a un Presupuesto</param>
        /// <param name="certificacion">Número que identifica a una Certificación</param>
        public void load(string obra, string presupuesto, int certificacion, int precision)
        {
            try
            {
                // The grid must be initialised with its keys and precision before load fetches the
                // rows.
                vm.initGrid(obra, presupuesto, certificacion, precision);
                vm.load();
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Estilizar la pagina como un elemento.
        /// </summary>
        public void estilizar()
        {
            Estilos.Estilizar.recorrerControles(this.Content);
        }

        #endregion
        
        #region Eventos del Formulario
        /// <summary>
        /// Evento que se lanza cuando se se pulsa en la Busqueda de Tipo IGIC.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void ucCodeDescriptionTipoIva_OnSelected(object sender, EventArgs e)
        {
            try
            {
                CodeDescription ctl = sender as CodeDescription;
                // If SelectedObject is not a TipoIva, loadIva receives null.
                vm.loadIva(ctl.SelectedObject as TipoIva);
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Evento que se lanza cuando se se pierde el foco de la línea conflictiva.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void lineXamWebEditor_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                //Lo obtenemos de forma manual, puesto que ya que el foco estará en otro TextBox.
                vm.recalcularTotalPresupuesto();
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Evento que se lanza cuando una celda entrara en modo edicón.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                if (e.Cell != null)
                {
                    var registro = e.Cell.Row.Data as HojaFinalCertificacion;
                    string columnaEdicion = e.Cell.Column.Key;

                    if (columnaEdicion == "Linea")
                        e.Cancel = true;

                    // The first line has no operands, so its operation, operands, percentage and
                    // total cannot be edited.
                    if (registro.Linea == 1)
                    {
                        columnaEdicion = e.Cell.Column.Key;
                        if (columnaEdicion == "Linea1" || columnaEdicion == "Operacion" || columnaEdicion == "Linea2" || columnaEdicion == "Porcentaje" || columnaEdicion == "Total")
                        {
                            e.Cancel = true;
                        }
                        
                    }
                    else
                    {
                        //Segun el operador cancelar los campos restantes
                        switch (registro.Operacion)
                        {
                            case "%":
                                columnaEdicion = e.Cell.Column.Key;
                                if (columnaEdicion == "Linea2" || columnaEdicion == "Total")
                                {
                                    e.Cancel = true;
                                }
                                // The reset runs whenever any cell of the row starts editing, even
                                // if that edit was cancelled. This clears values left over from a
                                // previous operator.
                                registro.Linea2 = 0;
                                break;
                            // A "|" line only takes a direct Total, so its percentage and both
                            // operands are locked and zeroed.
                            case "|":
                                columnaEdicion = e.Cell.Column.Key;
                                if (columnaEdicion == "Porcentaje" || columnaEdicion == "Linea1" || columnaEdicion == "Linea2")
                                {
                                    e.Cancel = true;
                                }

                                registro.Porcentaje = 0;
                                registro.Linea1 = 0;
                                registro.Linea2 = 0;
                                break;
                            // Arithmetic lines are computed from Linea1 and Linea2, so Porcentaje
                            // and Total are not typed in.
                            case "*":
                            case "+":
                            case "-":
                            case "/":
                                columnaEdicion = e.Cell.Column.Key;
                                 if (columnaEdicion == "Porcentaje" || columnaEdicion == "Total")
                                {
                                    e.Cancel = true;
                                }
                                break;
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Evento que se lanza cuando una celda saldra del modo edicon.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if (e.Cell != null)
                {
                    string columnaEdicion = e.Cell.Column.Key;
                    // Only formula columns trigger a recalculation; editing other columns, such as
                    // Literal, does not.
                    if (columnaEdicion == "Operacion" || columnaEdicion == "Linea1" || columnaEdicion == "Porcentaje"
                        || columnaEdicion == "Linea2" || columnaEdicion == "Total")
                    {
                        vm.recalcularTotales();
                    }
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Evento que se lanza cuando la grid eliminar una línea.
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void GridMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            try
            {
                var deleteManager = new BusinessContainer<HojaFinalCertificacion>();
                foreach (var row in e.Rows)
                {
                    deleteManager.Add(row.Data as HojaFinalCertificacion);
                }

                // The selected rows are checked together. If any of them is referenced, the whole
                // deletion is cancelled, not just part of it.
                if (!vm.delete(deleteManager))
                {
                    e.Cancel = true;
                    var message = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No es posible borrar las líneas seleccionadas, alguna de las mismas es referenciada por otra Línea o por el cálculo de Hoja Final."), InformMessageType.Alert, InformMessageButton.Close);
                    message.Show();
                }

            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }


        /// <summary>
        /// Evento que se lanzar cuando se pulse el botón "Guardar".
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void objZalvovexButtonGuardar_Click(object sender, RoutedEventArgs e)
        {
            try 
	        {
                // A save started from the button must not close the window; only the close
                // question sets this flag.
                _IsClosed = false;
                // The tax type selection is passed to the view model before saving so that save
                // can take it into account.
                this.vm.bIvaOK = ucCodeDescriptionTipoIva.existsSelectedCode();
                this.vm.save();
	        }
	        catch (Exception exc)
	        {
                vm.InformException = exc;
	        }
        }

        /// <summary>
        /// Evento que se lanzar cuando se pulse el botón "Añadir Nueva Línea".
        /// </summary>
        /// <param name="sender">Objeto que envía el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.vm.addNuevaLinea();

                // The new line is taken to be the last row. Its Literal cell gets focus so typing
                // can start at once. When there are no rows, nothing is focused.
                if (this.vm.GridMgr.Grid.Rows != null && this.vm.GridMgr.Grid.Rows.Count > 0)
                {
                    Infragistics.Controls.Grids.Cell cell = this.vm.GridMgr.Grid.Rows[this.vm.GridMgr.Grid.Rows.Count - 1].Cells["Literal"] as Infragistics.Controls.Grids.Cell;

                    if (cell != null)
                    {
                        this.vm.GridMgr.Grid.EnterEditMode(cell);
                    }
                }
            }
            catch (Exception exc)
            {
                NotifyErrorsHelper.NotifyException(exc, false);
            }
            
        }

        /// <summary>
        /// Indica si existen cambios en la grid.
        /// </summary>
        /// <returns>Es true si existe algún cambio, caso contrario false.</returns>
        public bool hasDataChanged()
        {
            // Change tracking comes from the grid manager, not from _IsSave.
            return this.vm.GridMgr.HasDataChanged;
        }

        /// <summary>
        /// Indica si se guardaron los cambios.
        /// Es true si se guardó los cambios caso contrario es false.
        /// </summary>
        /// <returns></returns>
        public bool IsSave()
        {
            // False only after the user chose No in the close question.
            return this._IsSave;
        }

        /// <summary>
        /// Muestra un mensaje de pegunta si se desea guardar los cambios antes de cerrar el formulario actual.
        /// </summary>
        public void mesajeCambios()
        {
            // Set before showing the question, so that after a Yes the save finishes and
            // vm_EndSave closes the window.
            _IsClosed = true;
            var msgBoxQuestion = new ChWinZalvovexMessageBox(this.TITULO_SAVE, this.MENSAJE_SAVE, InformMessageType.Question, InformMessageButton.YesNoCancel);
            msgBoxQuestion.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxQuestion_OnClosedEvent);
            msgBoxQuestion.Show();
        }


        /// <summary>
        /// Evento que se lanza cuando se cierra la pregunta de Guardar cambios.
        /// </summary>
        /// <param name="result">Resultado del mensaje.</param>
        private void msgBoxQuestion_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                // Cancel does nothing and keeps the window open. _IsClosed stays true until the
                // Guardar button resets it.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        this.vm.bIvaOK = ucCodeDescriptionTipoIva.existsSelectedCode();
                        this.vm.save();
                        break;
                    case MessageBoxResult.No:
                        // No discards the changes and closes the window without saving.
                        _IsSave = false;
                        ((ChildWindow)this.Parent).DialogResult = true;
                        break;
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Evento que se lanza al acabar la carga de los datos.
        /// </summary>
        /// <param name="sender">Objecto que lanza el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        void vm_EndLoad(object sender, EventArgs e)
        {
            // Raised with null sender and arguments, so handlers must not rely on them.
            if (EndLoad != null)
                EndLoad(null, null);
        }

        /// <summary>
        /// Evento que se lanza cuando se acabe de guardar los datos.
        /// </summary>
        /// <param name="sender">Objecto que lanza el evento.</param>
        /// <param name="e">Argumentos del evento.</param>
        void vm_EndSave(object sender, EventArgs e)
        {
            try
            {
                // The ChildWindow may only be touched on the UI thread, so closing is dispatched
                // through vm.UiThread.
                vm.UiThread.BeginInvoke(delegate()
                {
                     //Cierre del Formulario.
                    if (_IsClosed)
                    {
                        ((ChildWindow)this.Parent).DialogResult = true;
                    }
                });
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Selects the whole numeric value on focus, so typing replaces it instead of adding to it.
        /// </summary>
        private void lineXamWebEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            ((XamMaskedInput)(sender as XamNumericInput)).SelectAll();
                
        }

        #endregion
    }
}
