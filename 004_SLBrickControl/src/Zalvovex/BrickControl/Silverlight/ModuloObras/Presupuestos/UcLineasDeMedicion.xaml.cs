/*
 * Hosts an editable grid of measurement lines (Unidad items) for one budget node. Data work is
 * handed to a view model taken from the control's resources, and grid and context-menu events are
 * wired to it. A caller first calls setNodoPresupuesto or cleanAndDisable, which set the column
 * precision and then load or clear the lines. On accept, the view model replaces the lines; when
 * it reports back, the node's Unidades is updated and Aceptar is raised. Copy and paste carry the
 * selected lines as DataContractSerializer XML through ClipboardHelper, and rows whose MedDes is
 * "#+" or "#++" are styled as subtotals and kept read-only.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation;
using Infragistics.Controls.Grids;
using Utility;
using Infragistics.Controls.Menus;
using System.IO;
using System.Text;
using System.Runtime.Serialization;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcLineasDeMedicion : UserControl
    {
        /// <summary>
        /// Raised after the view model finishes replacing the lines, with the new Decimal total as
        /// sender; it fires only when a handler is attached and that sender is non-null.
        /// </summary>
        public event EventHandler Aceptar;

        /// <summary>
        /// Menu item names; xamWebMenuItem_Click switches on the clicked item's Name, so each value
        /// must match the Name given in crearContextMenu.
        /// </summary>
        private const string ITEM_COPIAR = "COPIAR";
        private const string ITEM_PEGAR = "PEGAR";
        private const string ITEM_NUEVA_LINEA = "NUEVA_LINEA";
        private const string ITEM_NUEVO_SUBTOTAL_PARCIAL = "NUEVO_SUBTOTAL_PARCIAL";
        private const string ITEM_NUEVO_SUBTOTAL_ACUMULADO = "NUEVO_SUBTOTAL_ACUMULADO";
        private const string ITEM_SUBIR_LINEA = "SUBIR_LINEA";
        private const string ITEM_BAJAR_LINEA = "BAJAR_LINEA";
        private const string ITEM_BORRAR_LINEA = "BORRAR_LINEA";
        /// <summary>
        /// Key under which the serialized list of lines is stored in ClipboardHelper; copiar and
        /// pegar must use the same key.
        /// </summary>
        private const string STR_KEY_CLIPBOARD = "List<Unidad>";

        /// <summary>
        /// View model read from the XAML resource "ViewModel"; grid operations, totals and error
        /// messages all go through it.
        /// </summary>
        private LineasDeMedicionViewModel vm;
        /// <summary>
        /// Node passed to setNodoPresupuesto; its Unidades receives the total when replacement
        /// finishes, so it must be set before accept is pressed.
        /// </summary>
        private NodoPresupuesto nodoEditado;

        /// <summary>
        /// Exposes the view model's line collection itself, not a copy made here.
        /// </summary>
        public BusinessContainer<Unidad> LineasMedicion
        {
            get
            {
                return vm.LineasDeMedicion;
            }
        }

        /// <summary>
        /// Lines currently selected in the grid, rebuilt on each selection change; copiar
        /// serializes exactly this list.
        /// </summary>
        private List<Unidad> Lineas2Copy = new List<Unidad>();

        public UcLineasDeMedicion()
        {
            InitializeComponent();
            Estilos.Estilizar.recorrerControles(this.Content);

            // The cast throws if the resource is missing or of another type. init and GridMgr must
            // be in place before handlers are attached to vm.GridMgr below.
            vm = (LineasDeMedicionViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            vm.GridMgr = new GridManager(Grid);
            vm.FinRemplazarLineasDeMedicion += new EventHandler(vm_FinRemplazarLineasDeMedicion);
            vm.GridMgr.AfterRowsMarkedForDeletion += new EventHandler(GridMgr_AfterRowsMarkedForDeletion);
            vm.GridMgr.EndCreateContextMenu += new EventHandler(GridMgr_EndCreateContextMenu);
            Grid.SelectedRowsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
            Grid.RowEnteringEditMode += new EventHandler<BeginEditingRowEventArgs>(Grid_RowEnteringEditMode);
        }

        /// <summary>
        /// Disables the control and empties the grid; columns are rebuilt with the given precision
        /// before clean, so they reflect it even with no node loaded.
        /// </summary>
        public void cleanAndDisable(int precision)
        {
            this.IsEnabled = false;
            vm.inicializarColumnasGrid(precision);
            vm.clean();
        }

        /// <summary>
        /// Enables editing for a node; columns are set up with the precision before load fills
        /// them.
        /// </summary>
        public void setNodoPresupuesto(NodoPresupuesto nodo, int precision)
        {
            this.IsEnabled = true;
            nodoEditado = nodo;
            vm.inicializarColumnasGrid(precision);
            vm.load(nodo);
        }

        /// <summary>
        /// Adds eight items in a fixed order (copy, paste, new line, delete, partial subtotal,
        /// accumulated subtotal, move up, move down), all routed to one click handler, and hooks
        /// Opening to refresh their state. It is called from GridMgr_EndCreateContextMenu whenever
        /// the grid manager builds a menu.
        /// </summary>
        public void crearContextMenu(XamContextMenu xamWebContextMenu)
        {
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);

            XamMenuItem itmCopiar = new XamMenuItem { Header = Translator.Translate("Copiar"), Name = ITEM_COPIAR };
            itmCopiar.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itmPegar = new XamMenuItem { Header = Translator.Translate("Pegar"), Name = ITEM_PEGAR };
            itmPegar.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itmAgregarItem = new XamMenuItem { Header = Translator.Translate("Nueva Línea"), Name = ITEM_NUEVA_LINEA };
            itmAgregarItem.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itmEliminar = new XamMenuItem { Header = Translator.Translate("Eliminar"), Name = ITEM_BORRAR_LINEA };
            itmEliminar.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itmNuevoSubtotalParcial = new XamMenuItem { Header = Translator.Translate("Nuevo SubTotal Parcial"), Name = ITEM_NUEVO_SUBTOTAL_PARCIAL };
            itmNuevoSubtotalParcial.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itmNuevoSubtotalAcumulado = new XamMenuItem { Header = Translator.Translate("Nuevo SubTotal Acumulado"), Name = ITEM_NUEVO_SUBTOTAL_ACUMULADO };
            itmNuevoSubtotalAcumulado.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itmSubirLinea = new XamMenuItem { Header = Translator.Translate("Subir Línea"), Name = ITEM_SUBIR_LINEA };
            itmSubirLinea.Click += new EventHandler(xamWebMenuItem_Click);
            XamMenuItem itmBajarLinea = new XamMenuItem { Header = Translator.Translate("Bajar Línea"), Name = ITEM_BAJAR_LINEA };
            itmBajarLinea.Click += new EventHandler(xamWebMenuItem_Click);

            xamWebContextMenu.Items.Add(itmCopiar);
            xamWebContextMenu.Items.Add(itmPegar);
            xamWebContextMenu.Items.Add(itmAgregarItem);
            xamWebContextMenu.Items.Add(itmEliminar);
            xamWebContextMenu.Items.Add(itmNuevoSubtotalParcial);
            xamWebContextMenu.Items.Add(itmNuevoSubtotalAcumulado);
            xamWebContextMenu.Items.Add(itmSubirLinea);
            xamWebContextMenu.Items.Add(itmBajarLinea);
        }

        /// <summary>
        /// Copiar unidad al clipboard.
        /// </summary>
        public void copiar()
        {
            try
            {
                // An empty selection still serializes, as an empty list.
                var serialized = this.serializeWithDCS(Lineas2Copy);
                // Overwrites any earlier copy stored under the same key.
                ClipboardHelper.SetData(STR_KEY_CLIPBOARD, serialized);
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error de Copy/Paste");
            }
        }

        /// <summary>
        /// Pegar unidad desde el clipboard.
        /// </summary>
        public void pegar()
        {
            try
            {
                // GetData returns an empty string when nothing was copied. Deserializing that
                // fails, so deserializeWithDCS sets the message and returns null; the loop over
                // null then falls into this method's catch, which sets the same message.
                var serialized = ClipboardHelper.GetData(STR_KEY_CLIPBOARD);
                var unidades = (List<Unidad>)this.deserializeWithDCS(typeof(List<Unidad>), serialized);
                foreach (var u in unidades)
                {
                    // Each pasted line is added through the view model; totals are recalculated
                    // once after all additions rather than per line.
                    vm.addUnidad(u);
                }

                vm.recalcularTotales();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error de Copy/Paste");
            }
        }

        /// <summary>
        /// Método para serializar un object a string
        /// </summary>
        /// <param name="obj">Objeto a serializar</param>
        /// <returns>String serializado</returns>
        private string serializeWithDCS(object obj)
        {
            string serializedStr = null;
            try
            {
                // The serializer is built for the runtime type, so Lineas2Copy is written as
                // List<Unidad> and pegar can read it back with that type.
                DataContractSerializer ser = new DataContractSerializer(obj.GetType());
                MemoryStream stream = new MemoryStream();
                ser.WriteObject(stream, obj);
                // GetBuffer can return more bytes than were written, so only the first Position
                // bytes are decoded; after WriteObject, Position equals the number of bytes
                // written.
                serializedStr = Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Position);
            }
            catch (Exception)
            {
                // On failure null is returned, and copiar then stores that null under the
                // clipboard key.
                vm.MsgException = Translator.Translate("Error de Copy/Paste");
            }
            return serializedStr;
        }

        /// <summary>
        /// Método para deserializar una tira de caracteres con una codificación XML a su correspondiente objecto
        /// </summary>
        /// <param name="type">Tipo de objeto al que se deserializará</param>
        /// <param name="serialized">String a deserializar</param>
        /// <returns>Objeto con la representación de la tira de caracteres</returns>
        private object deserializeWithDCS(Type type, string serialized)
        {
            object objectResult = null;
            try
            {
                DataContractSerializer ser = new DataContractSerializer(type);
                // Decoding mirrors serializeWithDCS by taking the UTF-8 bytes of the string; a
                // null string throws here and is caught, so the method returns null.
                MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(serialized));
                objectResult = ser.ReadObject(stream);
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error de Copy/Paste");
            }
            return objectResult;
        }

        /// <summary>
        /// Puts a line into edit mode at its MedDes cell. index must be within Grid.Rows, as
        /// returned by vm.nuevaLinea; focus is given before edit mode is entered.
        /// </summary>
        private void focusLine(int index)
        {
            vm.GridMgr.refreshAllRowSelectors();
            vm.GridMgr.Grid.Focus();
            vm.GridMgr.Grid.Rows[index].Cells["MedDes"].IsActive = true;
            vm.GridMgr.Grid.Rows[index].IsSelected = true;
            vm.GridMgr.Grid.EnterEditMode(vm.GridMgr.Grid.Rows[index]);
        }

        #region eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void GridMgr_EndCreateContextMenu(object sender, EventArgs e)
        {
            // The grid manager passes the menu it built as sender; a sender of another type
            // becomes null here.
            XamContextMenu contextMenu = sender as XamContextMenu;
            crearContextMenu(contextMenu);
        }

        private void button_nuevaLinea_Click(object sender, RoutedEventArgs e)
        {
            // nuevaLinea returns the index of the new row, which is then focused for editing.
            int index = vm.nuevaLinea();

            focusLine(index);
        }

        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {
            // Completion is reported through the FinRemplazarLineasDeMedicion event rather than a
            // return value.
            vm.reemplazarLineasDeMedicion();
        }

        private void vm_FinRemplazarLineasDeMedicion(object sender, EventArgs e)
        {
            if (Aceptar != null && sender != null)
            {
                // The sender is cast to Decimal, so the view model must raise the event with the
                // total as sender; nodoEditado is null if setNodoPresupuesto was never called.
                nodoEditado.Unidades = (Decimal)sender;
                Aceptar(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Evento para abrir el contexto menú
        /// </summary>
        /// <param name="sender">Objeto que lanza el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            // Runs on every opening so item state follows the current clipboard contents and grid
            // selection. Items are looked up by position in the menu, and any error is reported
            // through MsgException instead of propagating.
            try
            {
                XamContextMenu contextMenu = (XamContextMenu)sender;

                XamMenuItem itemEliminar = contextMenu.Items[1] as XamMenuItem;
                itemEliminar.Visibility = Visibility.Collapsed;

                XamMenuItem itemAgregarItem = contextMenu.Items[2] as XamMenuItem;
                itemAgregarItem.IsEnabled = true;

                XamMenuItem itemPegar = contextMenu.Items[3] as XamMenuItem;
                itemPegar.IsEnabled = ClipboardHelper.IsData2Copy();

                XamMenuItem itemCopiar = contextMenu.Items[5] as XamMenuItem;
                itemCopiar.IsEnabled = vm.GridMgr.Grid.SelectionSettings.SelectedRows.Count > 0 ? true : false;
            }
            catch (Exception ex)
            {
                vm.MsgException = Translator.Translate("Error al construir el menu contextual"); 
            }
        }

        /// <summary>
        /// Evento para capturar los eventos que provienen del contexto menú
        /// </summary>
        /// <param name="sender">Objeto que lanza el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Dispatch is by item Name, and a name not listed does nothing; exceptions from
                // any action go to vm.InformException.
                if (sender != null)
                {
                    XamMenuItem source = (XamMenuItem)sender;

                    var xamGrid = Grid;
                    string name = source.Name;
                    switch (name)
                    {
                        case ITEM_COPIAR:
                            copiar();
                            break;

                        case ITEM_PEGAR:
                            pegar();

                            //refrescar los rowselector
                            vm.GridMgr.refreshAllRowSelectors();

                            break;

                        case ITEM_NUEVA_LINEA:
                            int index0 = vm.nuevaLinea();
                            focusLine(index0);
                            break;

                        case ITEM_BORRAR_LINEA:
                            vm.borrarLinea();
                            break;

                        case ITEM_NUEVO_SUBTOTAL_PARCIAL:
                            // Both subtotal actions insert rows and likewise refresh the row
                            // selectors.
                            vm.nuevoSubTotalParcial();
                            vm.GridMgr.refreshAllRowSelectors();
                            break;

                        case ITEM_NUEVO_SUBTOTAL_ACUMULADO:
                            vm.nuevoSubTotalAcumulado();
                            vm.GridMgr.refreshAllRowSelectors();
                            break;

                        case ITEM_SUBIR_LINEA:
                            vm.subirLineaActiva();
                            break;

                        case ITEM_BAJAR_LINEA:
                            vm.bajarLineaActiva();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que captura el cambio de línea seleccionada del grid
        /// </summary>
        /// <param name="sender">Objeto que lanza el evento</param>
        /// <param name="e">Argumentos del evento</param>
        private void Grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            try
            {
                //recapturo el objeto para copiarlo/borrarlo
                Lineas2Copy.Clear();
                // Only the newly reported selection is kept. A row whose Data is not a Unidad adds
                // null to the list.
                foreach (var row in e.NewSelectedItems)
                {
                    Lineas2Copy.Add(row.Data as Unidad);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // The add-new row and rows without a MedDes value keep the default style.
                if (e.Row != null && !(e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow) && e.Row.Cells["MedDes"].Value != null)
                {
                    // MedDes "#+" marks a partial subtotal row and "#++" an accumulated subtotal
                    // row; any other value leaves the style untouched.
                    switch (e.Row.Cells["MedDes"].Value.ToString())
                    {
                        case "#+":
                            e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalParcial"] as Style;
                            break;

                        case "#++":
                            e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalAcumulado"] as Style;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            if (e.Cell != null && e.Cell.Row != null && !(e.Cell.Row is Infragistics.Controls.Grids.Primitives.AddNewRow))
            {
                object value = e.Cell.Row.Cells["MedDes"].Value;
                string str = value != null ? value.ToString() : null;
                // Subtotal rows are read-only: entering edit mode on any of their cells is
                // cancelled. A null MedDes gives a null string, so the row stays editable.
                if (str == "#++" || str == "#+")
                {
                    e.Cancel = true;
                }
            }
        }

        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            // Totals are recomputed after every cell edit.
            vm.recalcularTotales();
        }

        private void GridMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // Rows the grid manager marks for deletion are confirmed through the view model.
            vm.confirmBorrarLinea();
        }

        private void Grid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            // Only the grid's add-new row is initialized here, with its bound Unidad, when it
            // enters edit mode.
            if (e.Row != null && e.Row.Data != null && e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
            {
                vm.initNuevaLinea(e.Row.Data as Unidad);
            }
        }
        #endregion
    }

    /// <summary>
    /// In-memory static store keyed by string, shared by every instance of the control in the
    /// application; it does not use the system clipboard.
    /// </summary>
    public static class ClipboardHelper
    {

        static Dictionary<string, string> dataDictionary = new Dictionary<string, string>();

        /// <summary>
        /// cargar datos al clipboard
        /// </summary>
        /// <param name="key">clave de los datos</param>
        /// <param name="data">line data to copy/paste</param>
        public static void SetData(string key, string data)
        {
            // Replaces any existing entry with the same key; null data is stored as given.
            dataDictionary[key] = data;
        }

        /// <summary>
        /// obtener los datos que estén en el clipboard
        /// </summary>
        /// <param name="key">clave de los datos</param>
        public static string GetData(string key)
        {
            // A missing key yields an empty string.
            string ret = string.Empty;
            if (dataDictionary.ContainsKey(key))
            {
                ret = dataDictionary[key];
            }

            return ret;
        }

        /// <summary>
        /// true si hay datos en el clipboard.
        /// </summary>
        public static bool IsData2Copy()
        {
            // True once any key has been set; entries are never removed, so it stays true
            // afterwards.
            return dataDictionary.Keys.Count > 0;
        }
    }

}
