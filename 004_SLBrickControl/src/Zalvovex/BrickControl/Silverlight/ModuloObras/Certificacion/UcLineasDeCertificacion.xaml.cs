/*
 * Edits the measurement lines of one certification node in an Infragistics grid driven by a
 * MedicionesDeCertificacionViewModel taken from the control's resources. A parent loads a node
 * with setNodoMedicionCertificacion or clears it with cleanAndDisable, and the view model does the
 * loading, totals and line operations. The grid's context menu gets copy, paste, insert, delete,
 * subtotal and move items whose handlers call the view model. Copy and paste move the selected
 * lines through a clipboard helper as DataContractSerializer XML. When the view model finishes
 * replacing the lines, the edited node gets the certified total and the Aceptar event is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core;

using System.Runtime.Serialization;
using System.ServiceModel;
using System.IO;
using System.Text;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcLineasDeCertificacion : UserControl
    {
        #region Events

        public event EventHandler Aceptar;
        #endregion

        #region Const
        /// <summary>
        /// These names are set as menu item Names and matched in xamWebMenuItem_Click, so a name
        /// and its case label must stay equal.
        /// </summary>
        const string ITEM_COPIAR = "COPIAR";
        const string ITEM_PEGAR = "PEGAR";
        const string ITEM_NUEVA_LINEA = "NUEVA_LINEA";
        const string ITEM_NUEVO_SUBTOTAL_PARCIAL = "NUEVO_SUBTOTAL_PARCIAL";
        const string ITEM_NUEVO_SUBTOTAL_ACUMULADO = "NUEVO_SUBTOTAL_ACUMULADO";
        const string ITEM_SUBIR_LINEA = "SUBIR_LINEA";
        const string ITEM_BAJAR_LINEA = "BAJAR_LINEA";
        const string ITEM_BORRAR_LINEA = "BORRAR_LINEA";

        /// <summary>
        /// Key under which copied lines are stored and read back, so copy and paste must use the
        /// same key.
        /// </summary>
        const string STR_KEY_CLIPBOARD = "List<LineaMedicionCertificacion>";
        #endregion

        #region Vars

        MedicionesDeCertificacionViewModel vm;
        NodoMedicionCertificacion nodoEditado;
        /// <summary>
        /// Rebuilt on every grid selection change and serialized by copiar, so copying takes the
        /// lines selected at that moment.
        /// </summary>
        List<LineaMedicionCertificacion> Lineas2Copy = new List<LineaMedicionCertificacion>();

        #endregion


        #region UI Events
        /// <summary>
        /// The view model must get its GridManager before the GridMgr events are subscribed, since
        /// they are reached through vm.GridMgr.
        /// </summary>
        public UcLineasDeCertificacion()
        {
            InitializeComponent();
            Estilos.Estilizar.recorrerControles(this.Content);
            // The view model is the instance declared in the control's resources, so XAML bindings
            // and this code share one object.
            vm = (MedicionesDeCertificacionViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);

            vm.GridMgr = new GridManager(GridMedCerti);

            //##eventos vm
            GridMedCerti.SelectedRowsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
            GridMedCerti.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            GridMedCerti.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
            GridMedCerti.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
            vm.GridMgr.AfterRowsMarkedForDeletion += new EventHandler(GridMgr_AfterRowsMarkedForDeletion);
            vm.GridMgr.EndCreateContextMenu += new EventHandler(GridMgr_EndCreateContextMenu);

            vm.FinRemplazarLineasDeMedicion += new EventHandler(vm_FinRemplazarLineasDeMedicion);
        }



        #endregion

        #region Cntrller

        /// <summary>
        /// Live container of the view model, not a copy, so callers see edits as they happen.
        /// </summary>
        public Zalvovex.Renrerix.Core.BusinessContainer<LineaMedicionCertificacion> LineasMedicion
        {
            get { return vm.LineasDeMedicion; }
        }

        /// <summary>
        /// Columns are rebuilt with the given precision before the view model is cleared, so an
        /// empty grid still has its column layout.
        /// </summary>
        public void cleanAndDisable(int precision)
        {
            this.IsEnabled = false;

            vm.inicializarColumnasGrid(precision);
            vm.clean();
        }

        public void setNodoMedicionCertificacion(NodoMedicionCertificacion nodo, int precision)
        {
            this.IsEnabled = true;

            // Kept so that vm_FinRemplazarLineasDeMedicion can write the certified total back to
            // this node and pass it with Aceptar.
            nodoEditado = nodo;
            vm.inicializarColumnasGrid(precision);
            vm.load(nodo);
        }

        /// <summary>
        /// Hook para el control de menú contextual cuando se lo está creando (llamado desde el padre)
        /// req: haber suscripto al evento la EndCreateContextMenu de GridMgr
        /// </summary>
        /// <param name="xamWebContextMenu"></param>
        public void crearContextMenu(Infragistics.Controls.Menus.XamContextMenu xamWebContextMenu)
        {
            //#abro el requerimiento de Opening para agregar el resto de los Item. La lista cambia dependiendo del objeto
            //  seleccionado!
            xamWebContextMenu.Opening += new EventHandler<Infragistics.Controls.Menus.OpeningEventArgs>(xamWebContextMenu_Opening);

            //icon
            Image icon = new Image();
            // # ITEMS
            Infragistics.Controls.Menus.XamMenuItem itemCopiar = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Copiar"), Name = ITEM_COPIAR };
            // Every item shares one click handler, which picks the action from the item's Name.
            itemCopiar.Click += new EventHandler(xamWebMenuItem_Click);
            Infragistics.Controls.Menus.XamMenuItem itemPegar = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Pegar"), Name = ITEM_PEGAR };
            itemPegar.Click += new EventHandler(xamWebMenuItem_Click);
            Infragistics.Controls.Menus.XamMenuItem itemNuevaLinea = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Nueva Línea"), Name = ITEM_NUEVA_LINEA };
            itemNuevaLinea.Click += new EventHandler(xamWebMenuItem_Click);
            Infragistics.Controls.Menus.XamMenuItem itemBorrarLinea = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Borrar Línea"), Name = ITEM_BORRAR_LINEA };
            itemBorrarLinea.Click += new EventHandler(xamWebMenuItem_Click);
            Infragistics.Controls.Menus.XamMenuItem itemNuevoSubTotalParcial = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Nuevo SubTotal Parcial"), Name = ITEM_NUEVO_SUBTOTAL_PARCIAL };
            itemNuevoSubTotalParcial.Click += new EventHandler(xamWebMenuItem_Click);
            Infragistics.Controls.Menus.XamMenuItem itemNuevoSubTotalAcumulado = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Nuevo SubTotal Acumulado"), Name = ITEM_NUEVO_SUBTOTAL_ACUMULADO };
            itemNuevoSubTotalAcumulado.Click += new EventHandler(xamWebMenuItem_Click);
            Infragistics.Controls.Menus.XamMenuItem itemSubirLinea = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Subir Línea"), Name = ITEM_SUBIR_LINEA };
            itemSubirLinea.Click += new EventHandler(xamWebMenuItem_Click);
            Infragistics.Controls.Menus.XamMenuItem itemBajarLinea = new Infragistics.Controls.Menus.XamMenuItem() { Header = Utility.Translator.Translate("Bajar fila"), Name = ITEM_BAJAR_LINEA };
            itemBajarLinea.Click += new EventHandler(xamWebMenuItem_Click);


            // # ITEMS to MENUS
            xamWebContextMenu.Items.Add(itemCopiar);
            // xamWebContextMenu_Opening enables items by their position in the menu's Items, so
            // the add order here and any items already in the menu decide which item each index
            // reaches.
            xamWebContextMenu.Items.Add(itemPegar);
            xamWebContextMenu.Items.Add(itemNuevaLinea);
            xamWebContextMenu.Items.Add(itemBorrarLinea);        
            xamWebContextMenu.Items.Add(itemNuevoSubTotalParcial);
            xamWebContextMenu.Items.Add(itemNuevoSubTotalAcumulado);
            xamWebContextMenu.Items.Add(itemSubirLinea);
            xamWebContextMenu.Items.Add(itemBajarLinea);
        }



        /// <summary>
        /// If serialization fails, serializeWithDCS sets the error message and returns null, and
        /// that null is what reaches ClipboardHelper.SetData.
        /// </summary>
        public void copiar()
        {
            try
            {
                string data2Clip = serializeWithDCS(Lineas2Copy);

                ClipboardHelper.SetData(STR_KEY_CLIPBOARD, data2Clip);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al copiar línea de medición");
            }
        }

        public void pegar()
        {
            try
            {
                string serialized = ClipboardHelper.GetData(STR_KEY_CLIPBOARD);                
                // If deserialization fails it returns null, the foreach then throws, and the catch
                // below replaces the message with the paste error.
                List<LineaMedicionCertificacion> lineas = (List<LineaMedicionCertificacion>)deserializeWithDCS(typeof(List<LineaMedicionCertificacion>), serialized);

                foreach (var l in lineas)                
                    vm.addUnidad(l);
                
                // Totals are recalculated once, after every pasted line has been added.
                vm.recalcularTotales();
            }
            catch(Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al pegar línea de medición");
            }
        }


        #region Helpers
               
        private string serializeWithDCS(object obj)
        {
            string serialized = null;

            try
            {
                // The runtime type of the object sets the data contract, so deserializeWithDCS
                // must be given the same type, here List<LineaMedicionCertificacion>.
                DataContractSerializer serializer = new DataContractSerializer(obj.GetType());
                MemoryStream ms = new MemoryStream();
                serializer.WriteObject(ms, obj);

                // GetBuffer can be longer than the data written, so only bytes up to Position are
                // decoded; for example, 180 bytes written into a 256-byte buffer decode just those
                // 180.
                serialized = Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Position);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al serializar línea de medición");
            }

            return serialized;
        }

        private object deserializeWithDCS(Type type, string serialized)
        {
            object objeto = null;

            try
            {
                DataContractSerializer deser = new DataContractSerializer(type);
                // UTF-8 matches the encoding used by serializeWithDCS, so a copied string reads
                // back into the same lines.
                MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes(serialized));

                objeto = deser.ReadObject(ms);
                
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al deserializar línea de medición");
            }

            return objeto;
        }

        /// <summary>
        /// Expects an index valid in Grid.Rows, such as the one returned by vm.nuevaLinea.
        /// </summary>
        private void focusLine(int index)
        {
            vm.GridMgr.refreshAllRowSelectors();
            // The grid takes focus before the Descripcion cell is activated and the row is put
            // into edit mode, so typing goes straight into the new line.
            vm.GridMgr.Grid.Focus();

            vm.GridMgr.Grid.Rows[index].Cells["Descripcion"].IsActive = true;
            vm.GridMgr.Grid.Rows[index].IsSelected = true;

            vm.GridMgr.Grid.EnterEditMode(vm.GridMgr.Grid.Rows[index]);           
        }
        #endregion
        #endregion

        #region UI Events

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {            
        }
        #endregion

        #region Events manejo

        private void GridMgr_EndCreateContextMenu(object sender, EventArgs e)
        {
            // The GridManager raises this event with the context menu as sender, and the menu is
            // filled in here.
            Infragistics.Controls.Menus.XamContextMenu cm = sender as Infragistics.Controls.Menus.XamContextMenu;

            crearContextMenu(cm);
        }

        private void button_nuevaLinea_Click(object sender, RoutedEventArgs e)
        {
            // Same behavior as the Nueva Línea menu item: add a line, then focus and edit its
            // description.
            int nuevaFila = vm.nuevaLinea();
            focusLine(nuevaFila);
        }
        
       
        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {           
            // The result arrives later through FinRemplazarLineasDeMedicion, which raises Aceptar.
            vm.reemplazarLineasDeMedicion();
        }

        /// <summary>
        /// Termino de desbordar las líneas de medición en el contenido técnico del nodo.
        /// Lanza un evento al padre si está suscrito
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void vm_FinRemplazarLineasDeMedicion(object sender, EventArgs e)
        {
            //#disparo evento al padre
            if (Aceptar != null && sender != null)
            {
                // The view model sends the certified total as the sender, boxed as decimal; a null
                // sender sends nothing, and a boxed value of any other type fails this cast.
                nodoEditado.MedidasCertificadas = (decimal)sender;
                // The node is updated before the event is raised, so subscribers read the new
                // MedidasCertificadas from the node they receive.
                Aceptar(nodoEditado,new EventArgs());
            }
        }

        private void xamWebContextMenu_Opening(object sender, Infragistics.Controls.Menus.OpeningEventArgs e)
        {
            // Items are reached by index: 2 is always enabled, 3 follows
            // ClipboardHelper.IsData2Copy, 5 needs at least one selected row, and 8 and 9 are
            // enabled first and then possibly disabled below.
            Infragistics.Controls.Menus.XamContextMenu cm = (Infragistics.Controls.Menus.XamContextMenu)sender;

            //ITEM_NUEVA_LINEA
            (cm.Items[2] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = true;

            //ITEM_PEGAR
            (cm.Items[3] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = ClipboardHelper.IsData2Copy();

            //ITEM_BORRAR_LINEA
            (cm.Items[5] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = this.vm.GridMgr.Grid.SelectionSettings.SelectedRows.Count > 0; //#hay al menos 1 fila seleccionada

            //ITEM_NUEVO_SUBTOTAL_PARCIAL
            (cm.Items[8] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = true;

            //ITEM_NUEVO_SUBTOTAL_ACUMULADO
            (cm.Items[9] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = true;


            // With the first row selected, index 8 is disabled; with 5 rows and row 0 selected,
            // only index 8 is turned off.
            if (GridMedCerti != null)
            {
                //ITEM_SUBIR_LINEA
                if (GridMedCerti.Rows.Count > 0 && GridMedCerti.Rows[0].IsSelected)
                {
                    (cm.Items[8] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = false;
                }
                // The Count > 1 test keeps a single row from being treated as last: with one
                // selected row, index 8 is disabled by the check above and index 9 stays enabled.
                if (GridMedCerti.Rows.Count > 1 && GridMedCerti.Rows[GridMedCerti.Rows.Count - 1].IsSelected)
                {
                    //ITEM_BAJAR_LINEA
                    (cm.Items[9] as Infragistics.Controls.Menus.XamMenuItem).IsEnabled = false;
                }
            }
        }

        private void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            // Returns with no action when there is no sender; any other sender is cast to
            // XamMenuItem.
            if (sender == null)
                return;

            Infragistics.Controls.Menus.XamMenuItem mi = (Infragistics.Controls.Menus.XamMenuItem)sender;

            // Any Name without a case label is ignored.
            switch (mi.Name)
            {
                case ITEM_COPIAR:
                    this.copiar();

                    break;
                case ITEM_PEGAR:
                    this.pegar();
                    // Pasting adds rows, so row selectors are refreshed to cover them; the
                    // subtotal cases below refresh for the same reason.
                    vm.GridMgr.refreshAllRowSelectors();

                    break;
                case ITEM_NUEVA_LINEA:
                    int nuevaFila = vm.nuevaLinea();
                    focusLine(nuevaFila);

                    break;
                case ITEM_BORRAR_LINEA:
                    // Removal is completed in GridMgr_AfterRowsMarkedForDeletion, which calls
                    // vm.confirmBorrarLinea.
                    vm.borrarLinea();
                    break;
                case ITEM_NUEVO_SUBTOTAL_PARCIAL:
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

        /// <summary>
        /// Evento de cambio de selección en el grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            // The list is cleared first, so it holds only the items reported by this change and
            // not the ones from earlier ones.
            this.Lineas2Copy.Clear();
            //#agrego las líneas seleccionadas para un posible copiado
            foreach (var item in e.NewSelectedItems)
            {
                // A row whose Data is not a LineaMedicionCertificacion is added as null, because
                // of the as cast.
                this.Lineas2Copy.Add(item.Data as LineaMedicionCertificacion);
            }
        }
                
        /// <summary>
        /// Evento de inicialización de fila de la grilla
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        { 
            // Rows with a null Descripcion keep the default style.
            if(e.Row != null && e.Row.Cells["Descripcion"].Value != null)
            {
                string val = e.Row.Cells["Descripcion"].Value.ToString();

                // Only the exact values "#+" and "#++" mark subtotal rows, the partial and the
                // accumulated one; each gets its own application style, and any other text keeps
                // the default.
                switch (val)
                {
                    case "#+":
                        e.Row.CellStyle = (Application.Current.Resources["CellStyleSubTotalParcial"] as Style);
                        break;
                    case "#++":
                        e.Row.CellStyle = (Application.Current.Resources["CellStyleSubTotalAcumulado"] as Style);
                        break;
                }
            }
        }

        void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        { 
            // Checks the row's Descripcion, whichever cell is being edited, so every cell of a
            // subtotal row is covered.
            if(e.Cell != null && e.Cell.Row != null && e.Cell.Row.Cells["Descripcion"].Value != null)
            {
                string val = e.Cell.Row.Cells["Descripcion"].Value.ToString();

                if (val == "#++" || val == "#+")
                {
                    // Cancelling keeps subtotal rows read-only, so their marker text cannot be
                    // edited into a normal line.
                    e.Cancel = true;
                }
            }
        }

        void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            // Totals are recalculated after each finished cell edit, so subtotal values follow the
            // edited quantities.
            vm.recalcularTotales();
        }

        void GridMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            // The GridManager raises this after rows are marked for deletion; the view model then
            // confirms and applies the delete.
            vm.confirmBorrarLinea();
        }
        #endregion
    }
}
