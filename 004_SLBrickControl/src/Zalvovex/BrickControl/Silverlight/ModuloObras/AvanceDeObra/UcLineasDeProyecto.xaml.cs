/*
 * Shows a grid of measurement lines for a production measurement node through
 * MedicionesDeProyectoViewModel and lets the user copy selected rows to a clipboard. Grid
 * selection changes keep Lineas2Copy in step with the selected Unidad rows. When the GridManager
 * finishes building its context menu, a Copiar item is appended. Clicking that item turns each
 * selected unit into a LineaMedicionProduccion, serializes the list to XML with
 * DataContractSerializer and hands it to ClipboardHelper. Column precision is reset before each
 * load or clear.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;
using System.Windows.Browser;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using System.Collections.Generic;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Text;
using System.Runtime.Serialization;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public partial class UcLineasDeProyecto : UserControl
    {
        private MedicionesDeProyectoViewModel vm;

        /// <summary>
        /// Used both as the menu item's Name and as the switch case in the click handler, so the
        /// two must stay equal.
        /// </summary>
        const String ITEM_COPIAR = "COPIAR";
        /// <summary>
        /// Key passed to ClipboardHelper.SetData alongside the serialized XML.
        /// </summary>
        const String STR_KEY_CLIPBOARD = "List<LineaMedicionProduccion>";
        private NodoMedicionProduccion nodoEditado;
        /// <summary>
        /// Rows currently selected in the grid, replaced on every selection change and read by
        /// copiar.
        /// </summary>
        private List<Unidad> Lineas2Copy = new List<Unidad>();

        public UcLineasDeProyecto()
        {
            InitializeComponent();
            Estilizar.recorrerControles(this.Content);
            // The view model is the instance declared in the XAML resources under "ViewModel"; if
            // the resource is missing, the as-cast gives null and init throws.
            this.vm = (base.Resources["ViewModel"] as MedicionesDeProyectoViewModel);
            this.vm.init(this.Dispatcher);
            this.vm.GridMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(this.GridMedProd);
            this.GridMedProd.SelectedRowsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
            this.GridMedProd.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            // GridManager raises this after building its menu, passing the menu as sender, so the
            // Copiar item is added on top of its items.
            this.vm.GridMgr.EndCreateContextMenu += new EventHandler(GridMgr_EndCreateContextMenu);
        }

        #region public
        /// <summary>
        /// Enables the control, rebuilds the grid columns for the given decimal precision, then
        /// clears the view model's data.
        /// </summary>
        public void cleanAndDisable(int precision)
        {
            ((UserControl)this).IsEnabled =true;
            this.vm.inicializarColumnasGrid(precision);
            this.vm.clean();
        }

        /// <summary>
        /// Stores the node for later copies; columns are rebuilt before loading so the values use
        /// the new precision.
        /// </summary>
        public void setNodoMedicionProyecto(NodoMedicionProduccion nodo, int precision) {
            this.nodoEditado = nodo;
            this.vm.inicializarColumnasGrid(precision);
            this.vm.load(nodo);
        }

        public void crearContextMenu(XamContextMenu xamWebContextMenu)
        {
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);

            Image icono_copiar = new Image();
            
            XamMenuItem itemCopiar = new XamMenuItem()
            {
                  Header = Utility.Translator.Translate("Copiar")
                , Name = ITEM_COPIAR
            };

            itemCopiar.Click += new EventHandler(xamWebMenuItem_Click);

            xamWebContextMenu.Items.Add(itemCopiar);
        }

        /// <summary>
        /// Date and LineaDescomp come from the edited node's measurement, while the other fields
        /// come from each selected unit. Without a prior setNodoMedicionProyecto, the node is null
        /// and the catch reports a copy error.
        /// </summary>
        public void copiar() {
            try
            {
                MedicionProduccion med = this.nodoEditado.ElementoMedicionProduccion;
                List<LineaMedicionProduccion> list = new List<LineaMedicionProduccion>();
                foreach (Unidad unidad in Lineas2Copy)
                {
                    LineaMedicionProduccion newLin = new LineaMedicionProduccion();
                    newLin.Obra = unidad.ObrCod;
                    newLin.Presupuesto = unidad.TPreCod;
                    newLin.Fecha = med.Fecha;
                    newLin.LineaDescomp = med.LineaNumero;
                    newLin.Descripcion = unidad.MedDes;
                    newLin.Unidades = unidad.MedUni;
                    newLin.Altura = unidad.MedAlt;
                    newLin.Latitud = unidad.MedLat;
                    newLin.Longitud = unidad.MedLon;
                    list.Add(newLin);
                }
                String serial = this.serializeWithDCS(list);
                ClipboardHelper.SetData(STR_KEY_CLIPBOARD, serial);

             }
            catch (Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al copiar línea de medición");
            }
        }

        /// <summary>
        /// Returns null after setting MsgException if serialization throws.
        /// </summary>
        private String serializeWithDCS(Object obj)
        {
            String xml = null;
            try
            {
                Type objType = obj.GetType();
                DataContractSerializer ser = new DataContractSerializer(objType);
                MemoryStream memoryStream = new MemoryStream();
                ser.WriteObject(memoryStream, obj);
                // GetBuffer can be longer than the data written; Position marks the written
                // length. For example, 300 bytes written into a 512-byte buffer decodes only bytes
                // 0 to 299.
                xml = Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Position);
            }
            catch (Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al serializar línea de medición");
            }

            return xml;
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Only the newly selected rows are kept; rows whose Data is not a Unidad are added as
        /// null.
        /// </summary>
        private void Grid_SelectedRowsCollectionChanged(Object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            this.Lineas2Copy.Clear();
            foreach (Row row in e.NewSelectedItems)
            {
                this.Lineas2Copy.Add(row.Data as Unidad);
            }
        }

        /// <summary>
        /// Rows whose MedDes is exactly "#+" get the partial subtotal style, and "#++" gets the
        /// accumulated one. An exact comparison keeps "#++" out of the first branch.
        /// </summary>
        void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row != null)
            {
                Object obj = e.Row.Cells["MedDes"].Value;
                if (obj != null)
                {
                    if (obj.ToString() == "#+")
                    {
                        e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalParcial"] as Style;
                    }
                    else if (obj.ToString() == "#++")
                        e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalAcumulado"] as Style;
                }
            }
        }
        
        #region MenuContextual
        private void GridMgr_EndCreateContextMenu(object sender, EventArgs e)
        {
            XamContextMenu xamWebContextMenu = sender as XamContextMenu;
            crearContextMenu(xamWebContextMenu);
        }

        /// <summary>
        /// Indexes menu items 1 and 2 directly, so the menu must hold at least three items when it
        /// opens.
        /// </summary>
        void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            XamContextMenu xamWebContextMenu = (XamContextMenu)sender;
            
            ((XamMenuItem)xamWebContextMenu.Items[1]).Visibility = System.Windows.Visibility.Visible;

            ((XamMenuItem)xamWebContextMenu.Items[2]).IsEnabled = true;
        }

        /// <summary>
        /// Dispatches on the clicked item's Name; unknown names do nothing.
        /// </summary>
        void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var item = (XamMenuItem)sender;
                var menu = this.GridMedProd;

                String itemName = item.Name;

                switch (itemName)
                {
                    case ITEM_COPIAR:
                        this.copiar();
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
