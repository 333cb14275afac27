/*
 * Code-behind for a grid editor of the production measurement lines of one NodoMedicionProduccion
 * node. The control takes its view model from its XAML resources and gives it a GridManager over
 * GridMedProd. It then forwards grid, context menu and button actions to that view model. A caller
 * loads a node with setNodoMedicionProduccion or empties the grid with cleanAndDisable. On accept,
 * the view model replaces the lines and signals back with a total, which is written to the node
 * before Aceptar is raised. Selected rows are kept so they can be copied and pasted through the
 * clipboard as DataContractSerializer XML.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

using System.Text;
using System.Runtime.Serialization;
using System.IO;

using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;   // - XamMenu
using Infragistics.Collections;   // - CollectionBase

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public partial class UcLineasDeProduccion : UserControl
    {
        #region Members

        // - items de menu de contexto
        private const string ITEM_COPIAR = "COPIAR";
        /// <summary>
        /// Menu item names are the keys that xamWebMenuItem_Click switches on, so each constant
        /// must stay unique and match the Name given in crearContextMenu.
        /// </summary>
        private const string ITEM_PEGAR = "PEGAR";
        private const string ITEM_NUEVA_LINEA = "NUEVA_LINEA";
        private const string ITEM_NUEVO_SUBTOTAL_PARCIAL = "NUEVO_SUBTOTAL_PARCIAL";
        private const string ITEM_NUEVO_SUBTOTAL_ACUMULADO = "NUEVO_SUBTOTAL_ACUMULADO";
        private const string ITEM_SUBIR_LINEA = "SUBIR_LINEA";
        private const string ITEM_BAJAR_LINEA = "BAJAR_LINEA";
        private const string ITEM_BORRAR_LINEA = "BORRAR_LINEA";

        private const string STR_KEY_CLIPBOARD = "List<Unidad>";

        /// <summary>
        /// Created by the XAML resource dictionary, not here; every method below dereferences it,
        /// so the "ViewModel" resource must be of this type.
        /// </summary>
        private MedicionesDeProduccionViewModel vm = null;
        /// <summary>
        /// Set only by setNodoMedicionProduccion; vm_FinRemplazarLineasDeMedicion writes the
        /// accepted total into this node, so a node must be loaded before accepting.
        /// </summary>
        private NodoMedicionProduccion nodoEditado = null;
        #endregion


        #region Properties
        /// <summary>
        /// Raised with the edited node as sender once the view model has finished replacing the
        /// lines.
        /// </summary>
        public event System.EventHandler Aceptar;

        /// <summary>
        /// Exposes the view model's live line container, not a copy taken at call time.
        /// </summary>
        public BusinessContainer<LineaMedicionProduccion> LineasMedicion
        {
            get
            {
                return this.vm.LineasDeMedicion;
            }
        }
        #endregion


        #region Constructor
        public UcLineasDeProduccion()
        {
            // InitializeComponent must run first so that Content, Resources and GridMedProd exist
            // for the steps below.
            InitializeComponent();

            Estilos.Estilizar.recorrerControles(this.Content);

            this.vm = (this.Resources["ViewModel"] as MedicionesDeProduccionViewModel);

            // init runs before GridMgr is assigned and before any handler is attached, so the view
            // model is ready for the first grid event.
            this.vm.init(this.Dispatcher);
            this.vm.GridMgr = new GridManager(this.GridMedProd);

            // - Eventos
            this.GridMedProd.SelectedRowsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
            this.GridMedProd.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            this.GridMedProd.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
            this.GridMedProd.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
            // These GridManager events can only be hooked after GridMgr is created on the line
            // above.
            this.vm.GridMgr.AfterRowsMarkedForDeletion += new System.EventHandler(GridMgr_AfterRowsMarkedForDeletion);
            this.vm.GridMgr.EndCreateContextMenu += new System.EventHandler(GridMgr_EndCreateContextMenu);
            // The view model raises this at the end of reemplazarLineasDeMedicion, which is
            // started by the accept button.
            this.vm.FinRemplazarLineasDeMedicion += new System.EventHandler(vm_FinRemplazarLineasDeMedicion);
        }
        #endregion


        #region Methods
        /// <summary>
        /// Mirrors the current grid selection (rebuilt in Grid_SelectedRowsCollectionChanged) and
        /// is what copiar serializes.
        /// </summary>
        List<LineaMedicionProduccion> Lineas2Copy = new List<LineaMedicionProduccion>();

        // - Controles habilitados / deshabilitados
        public void cleanAndDisable(int precision)
        {
            // Disables input, rebuilds the columns for the given decimal precision, then empties
            // the lines; nodoEditado keeps its previous value.
            this.IsEnabled = false;
            this.vm.inicializarColumnasGrid(precision);
            this.vm.clean();
        }

        public void setNodoMedicionProduccion(NodoMedicionProduccion nodo, int precision)
        {
            // Enables the control and stores the node before loading it, so a later accept writes
            // to this node; columns are rebuilt before load so the data binds to the new
            // precision.
            this.IsEnabled = true;
            this.nodoEditado = nodo;            
            this.vm.inicializarColumnasGrid(precision);
            this.vm.load(nodo);
        }

        // - Context Menu
        public void crearContextMenu(XamContextMenu xamWebContextMenu)
        {
            // - CONTEXT MENU
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);
            Image selecAllImage = new Image();

            XamMenuItem copy = new XamMenuItem { Header = Utility.Translator.Translate("Copiar"), Name = ITEM_COPIAR };
            copy.Click += new EventHandler(this.xamWebMenuItem_Click);
            XamMenuItem paste = new XamMenuItem { Header = Utility.Translator.Translate("Pegar"), Name = ITEM_PEGAR };
            paste.Click += new EventHandler(this.xamWebMenuItem_Click);
            XamMenuItem newLine = new XamMenuItem { Header = Utility.Translator.Translate("Nueva Línea"), Name = ITEM_NUEVA_LINEA };
            newLine.Click += new EventHandler(this.xamWebMenuItem_Click);
            XamMenuItem deleteLine = new XamMenuItem { Header = Utility.Translator.Translate("Borrar Línea"), Name = ITEM_BORRAR_LINEA };
            deleteLine.Click += new EventHandler(this.xamWebMenuItem_Click);
            XamMenuItem newSubTotalPArcial = new XamMenuItem { Header = Utility.Translator.Translate("Nuevo SubTotal Parcial"), Name = ITEM_NUEVO_SUBTOTAL_PARCIAL };
            newSubTotalPArcial.Click += new EventHandler(this.xamWebMenuItem_Click);
            XamMenuItem newSubTotalAcumulado = new XamMenuItem { Header = Utility.Translator.Translate("Nuevo SubTotal Acumulado"), Name = ITEM_NUEVO_SUBTOTAL_ACUMULADO };
            newSubTotalAcumulado.Click += new EventHandler(this.xamWebMenuItem_Click);
            XamMenuItem subirLinea = new XamMenuItem { Header = Utility.Translator.Translate("Subir Línea"), Name = ITEM_SUBIR_LINEA };
            subirLinea.Click += new EventHandler(this.xamWebMenuItem_Click);
            XamMenuItem bajarLinea = new XamMenuItem { Header = Utility.Translator.Translate("Bajar fila"), Name = ITEM_BAJAR_LINEA };
            bajarLinea.Click += new EventHandler(this.xamWebMenuItem_Click);

            // Items are appended to whatever the menu already holds, in this order; the Opening
            // handler reaches items by position, so changing this order or the items present
            // beforehand changes which item it enables.
            xamWebContextMenu.Items.Add(copy);
            xamWebContextMenu.Items.Add(paste);
            xamWebContextMenu.Items.Add(newLine);
            xamWebContextMenu.Items.Add(deleteLine);
            xamWebContextMenu.Items.Add(newSubTotalPArcial);
            xamWebContextMenu.Items.Add(newSubTotalAcumulado);
            xamWebContextMenu.Items.Add(subirLinea);
            xamWebContextMenu.Items.Add(bajarLinea);  
        }

        /// <summary>
        /// Serializes the selected lines and stores the XML under the same key that pegar reads; an
        /// empty selection still stores an empty list.
        /// </summary>
        public void copiar()
        {
            try
            {
                string strGral = this.serializeWithDCS(this.Lineas2Copy);
                ClipboardHelper.SetData("List<LineaMedicionProduccion>", strGral);
            }
            catch (System.Exception)
            {
                // Any exception from the clipboard helper is turned into a translated message on
                // the view model instead of propagating.
                this.vm.MsgException = Utility.Translator.Translate("Error al copiar línea de medición");
            }   
        }

        /// <summary>
        /// Reads back XML written by copiar, adds each line through the view model and only then
        /// recalculates totals once for the whole batch.
        /// </summary>
        public void pegar()
        {
            try
            {
                string dataSerialized = ClipboardHelper.GetData("List<LineaMedicionProduccion>");
            
                // If deserialization fails the helper sets its own message and returns null; the
                // loop then throws and the catch below replaces that message with the paste
                // message.
                List<LineaMedicionProduccion> lineasMed = (List<LineaMedicionProduccion>)this.deserializeWithDCS(typeof(List<LineaMedicionProduccion>), dataSerialized);
                foreach (LineaMedicionProduccion lineaMed in lineasMed)
                {
                    this.vm.addUnidad(lineaMed);
                }
                this.vm.recalcularTotales();
            }
            catch (System.Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al pegar línea de medición");
            }            
        }

        /// <summary>
        /// Returns the UTF-8 XML text of obj, or null after setting MsgException if serialization
        /// throws.
        /// </summary>
        private string serializeWithDCS(object obj)
        {
            string xmlResult = null;

            try
            {
                DataContractSerializer dcs = new DataContractSerializer(obj.GetType());
                MemoryStream memStream = new MemoryStream();

                dcs.WriteObject(memStream, obj);
                // GetBuffer returns the whole internal buffer, which can be longer than the data;
                // limiting the length to Position (the end of what was written) keeps trailing
                // zero bytes out of the string.
                xmlResult = Encoding.UTF8.GetString(memStream.GetBuffer(), 0, (int)memStream.Position);
            }
            catch (System.Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al serializar línea de medición");
            }

            return xmlResult;
        }

        /// <summary>
        /// Inverse of serializeWithDCS: decodes the string as UTF-8 and reads an object of the
        /// given type, returning null after setting MsgException on failure.
        /// </summary>
        private object deserializeWithDCS(Type type, string serialized)
        {
            object obj = null;

            try
            {
                DataContractSerializer dcs = new DataContractSerializer(type);

                MemoryStream memStream = new MemoryStream(Encoding.UTF8.GetBytes(serialized));

                obj = dcs.ReadObject(memStream);
            }
            catch (System.Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al deserializar línea de medición");
            }
            return obj;
        }

        /// <summary>
        /// Brings the keyboard to a row: refreshes selectors, focuses the grid, activates the
        /// Descripcion cell, selects the row and opens it for editing; index must be a valid row
        /// position, as returned by nuevaLinea.
        /// </summary>
        private void focusLine(int index)
        {
            this.vm.GridMgr.refreshAllRowSelectors();

            this.vm.GridMgr.Grid.Focus();
            this.vm.GridMgr.Grid.Rows[index].Cells["Descripcion"].IsActive = true;
            this.vm.GridMgr.Grid.Rows[index].IsSelected = true;
            this.vm.GridMgr.Grid.EnterEditMode(this.vm.GridMgr.Grid.Rows[index]);
        }
        #endregion


        #region Events
        // - Botones
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {            
        }


        private void GridMgr_EndCreateContextMenu(object sender, System.EventArgs e)
        {
            // The GridManager passes the menu it has just built as sender, and this control adds
            // its own items to it.
            XamContextMenu xamWebContextMenu = sender as XamContextMenu;
            this.crearContextMenu(xamWebContextMenu);
        }

        /// <summary>
        /// nuevaLinea returns the index of the row it created, which is then focused for immediate
        /// typing.
        /// </summary>
        private void button_nuevaLinea_Click(object sender, RoutedEventArgs e)
        {
            int indice = this.vm.nuevaLinea();
            this.focusLine(indice);
        }

        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {
            this.vm.reemplazarLineasDeMedicion();
        }

        /// <summary>
        /// The view model passes the new produced total as sender, boxed as a decimal; nothing
        /// happens when no handler is attached or the sender is null.
        /// </summary>
        private void vm_FinRemplazarLineasDeMedicion(object sender, System.EventArgs e)
        {
            if (this.Aceptar != null && sender != null)
            {
                this.nodoEditado.MedidasProducidas = (decimal)sender;
                this.Aceptar(this.nodoEditado, new System.EventArgs());
            }
        }

        /// <summary>
        /// Runs each time the menu opens, so enabled states follow the current clipboard and
        /// selection.
        /// </summary>
        private void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            // Indices are positions in the full menu item list, which includes any items present
            // before crearContextMenu appended its eight.
            XamContextMenu xamWebContextMenu = (XamContextMenu)sender;

            // copiar y pegar
            (((XamMenuItem)xamWebContextMenu.Items[2])).IsEnabled = true;

            ((XamMenuItem)xamWebContextMenu.Items[3]).IsEnabled = ClipboardHelper.IsData2Copy();

            (((XamMenuItem)xamWebContextMenu.Items[5])).IsEnabled = this.vm.GridMgr.Grid.SelectionSettings.SelectedRows.Count > 0;

            // Move up is disabled when the first row is selected; move down is disabled when the
            // last row is selected and there are at least two rows. For example, with three rows
            // and row 2 selected, only move down is disabled; with a single selected row, only
            // move up is.
            if (this.GridMedProd != null)
            {
                (((XamMenuItem)xamWebContextMenu.Items[8])).IsEnabled = true;
                (((XamMenuItem)xamWebContextMenu.Items[9])).IsEnabled = true;
                // subir linea
                if (this.GridMedProd.Rows.Count > 0 && (this.GridMedProd.Rows[0]).IsSelected)
                {
                    (((XamMenuItem)xamWebContextMenu.Items[8])).IsEnabled = false;
                }
                // bajar linea
                int lastIndex = this.GridMedProd.Rows.Count - 1;
                if (this.GridMedProd.Rows.Count > 1)
                {
                    if ((this.GridMedProd.Rows[lastIndex]).IsSelected)
                    {
                        (((XamMenuItem)xamWebContextMenu.Items[9])).IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on the item Name set in crearContextMenu; an unknown name does nothing.
        /// </summary>
        private void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                XamMenuItem selected = (XamMenuItem)sender;

                int i;
                switch (selected.Name)
                {
                    case ITEM_COPIAR:
                        this.copiar();
                        break;
                    case ITEM_PEGAR:
                        this.pegar();
                        // Paste, new subtotal actions refresh row selectors afterwards because
                        // they add rows; new line does the same through focusLine.
                        this.vm.GridMgr.refreshAllRowSelectors();
                        break;
                    case ITEM_NUEVA_LINEA:
                        i = this.vm.nuevaLinea();
                        this.focusLine(i);
                        break;
                    case ITEM_BORRAR_LINEA:
                        this.vm.borrarLinea();
                        break;
                    case ITEM_NUEVO_SUBTOTAL_PARCIAL:
                        this.vm.nuevoSubTotalParcial();
                        this.vm.GridMgr.refreshAllRowSelectors();
                        break;
                    case ITEM_NUEVO_SUBTOTAL_ACUMULADO:
                        this.vm.nuevoSubTotalAcumulado();
                        this.vm.GridMgr.refreshAllRowSelectors();
                        break;
                    case ITEM_SUBIR_LINEA:
                        this.vm.subirLineaActiva();
                        break;
                    case ITEM_BAJAR_LINEA:
                        this.vm.bajarLineaActiva();
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the copy list from the new selection; rows whose data is not a
        /// LineaMedicionProduccion are added as null.
        /// </summary>
        private void Grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            this.Lineas2Copy.Clear();

            foreach (Row row in e.NewSelectedItems)
            {
                this.Lineas2Copy.Add(row.Data as LineaMedicionProduccion);
            }
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row != null)
            if (e.Row.Cells["Descripcion"].Value != null)
            {
                switch (e.Row.Cells["Descripcion"].Value.ToString())
                {                        
                    // Descripcion values "#+" and "#++" mark subtotal rows, which get their own
                    // cell style; any other text keeps the default style.
                    case "#+":
                        // - Subtotal parcial
                        e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalParcial"] as Style;
                        break;
                    case "#++":
                        // - Subtotal acumulado encolumna
                        e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalAcumulado"] as Style;
                        break;
                }
            }            
        }

        /// <summary>
        /// Editing is refused in every cell of a subtotal row, since the check reads the row's
        /// Descripcion rather than the edited cell.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            if (e.Cell != null)
            if (e.Cell.Row != null)
            {
                string texto = Convert.ToString(e.Cell.Row.Cells["Descripcion"].Value);
                if (texto == "#++" || texto == "#+")
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Totals, including subtotal rows, are recalculated after every cell edit, whether or not
        /// the value changed.
        /// </summary>
        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            this.vm.recalcularTotales();
        }

        /// <summary>
        /// Deletion marked through the GridManager is confirmed in the view model here.
        /// </summary>
        private void GridMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            this.vm.confirmBorrarLinea();
        }
        #endregion
    }
}
