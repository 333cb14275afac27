/*
 * Shows a certification node's production measurement lines in an Infragistics grid and copies the
 * selected lines to the clipboard. The constructor takes the view model from the control's
 * resources and wraps the grid in a GridManager. It also hooks grid selection, row initialization
 * and the manager's context-menu creation. setNodoMedicionProduccion supplies the node, date,
 * precision and read-only flag, and copying reads that node, so it must be called first. Each
 * selection change refills the list of lines to copy. The Copy menu item converts those lines to
 * LineaMedicionCertificacion objects, serializes them to XML text and stores the text under a
 * fixed clipboard key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Interactions;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.IO;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using System.Text;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion {
    public partial class UcLineasDeProduccion : UserControl {

        /// <summary>
        /// Name given to the Copy menu item; the click handler matches item.Name against it to
        /// choose the action.
        /// </summary>
        const string ITEM_COPIAR = "COPIAR";

        /// <summary>
        /// Clipboard key under which the serialized list of copied lines is stored.
        /// </summary>
        const string STR_KEY_CLIPBOARD = "List<LineaMedicionCertificacion>";

        MedicionesDeProduccionViewModel vm;
        private bool Lectura { get; set; }
        NodoMedicionCertificacion nodoEditado;

        public UcLineasDeProduccion() {
            InitializeComponent();
            Estilizar.recorrerControles(this.Content);
            // The view model is declared as a resource keyed "ViewModel", so the cast fails if
            // that resource has a different type.
            vm = (MedicionesDeProduccionViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);

            vm.GridMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(GridMedProd); //El gridMgr solo sirve para la edicion

            GridMedProd.SelectedRowsCollectionChanged += Grid_SelectedRowsCollectionChanged;
            GridMedProd.InitializeRow += Grid_InitializeRow;            
            
            // Each context menu the grid manager finishes building gets the Copy item and the
            // Opening handler added through crearContextMenu.
            vm.GridMgr.EndCreateContextMenu += GridMgr_EndCreateContextMenu;
        }

        public void cleanAndDisable(int precision) {
            this.IsEnabled = true;
            vm.inicializarColumnasGrid(precision);
            vm.clean();
        }

        /// <summary>
        /// Rebuilt on every grid selection change and read by copiar.
        /// </summary>
        private List<LineaMedicionProduccion> Lineas2Copy = new List<LineaMedicionProduccion>(); // Lista de las unidades que se van a copiar
        /// <summary>
        /// Stays DateTime.MinValue until setNodoMedicionProduccion stores the measurement date.
        /// </summary>
        private DateTime fecha = DateTime.MinValue;
         

        /// <summary>
        /// Inicializamos la pestaña de medicion de produccion con los datos necesarios.
        /// </summary>
        /// <param name="nodo"></param>
        /// <param name="fechaMedicion"></param>
        /// <param name="precision"></param>
        /// <param name="lectura"></param>
        public void setNodoMedicionProduccion(NodoMedicionCertificacion nodo, DateTime fechaMedicion, int precision, bool lectura) {
            // The read-only flag is read later by the context menu's Opening handler to hide or
            // enable the third item.
            Lectura = lectura;
            nodoEditado = nodo;
            fecha = fechaMedicion;
           
            vm.inicializarColumnasGrid(precision);
            // Columns are set up with the given precision before the node's lines are loaded for
            // the date.
            vm.load(nodo, fecha);
        }

       

        #region Contextual Menu

        public void crearContextMenu(XamContextMenu xamWebContextMenu) {
            // The Opening handler adjusts item visibility each time the menu is shown.
            xamWebContextMenu.Opening += xamWebContextMenu_Opening;

            #region menu item copiar

            Image img = new Image();

            XamMenuItem item = new XamMenuItem
            {
                Header = Translator.Translate("Copiar"),
                Name = ITEM_COPIAR
            };

            item.Click += xamWebMenuItem_Click;
            xamWebContextMenu.Items.Add(item);
            #endregion
        }

       

        /// <summary>
        /// Guardamos en el clipboard las lineas seleccionadas en el grid
        /// </summary>
        public void copiar() {
            try {
                /*Creamos una List con la informacion que nos interesa de la lista de Unidades seleccionadas*/
                MedicionCertificacion medicion = nodoEditado.ElementoMedicionCertificacion;
                List<LineaMedicionCertificacion> auxList = new List<LineaMedicionCertificacion>();

                foreach (LineaMedicionProduccion unidad in Lineas2Copy) {
                    LineaMedicionCertificacion aux = new LineaMedicionCertificacion();
                    aux.Obra = unidad.Obra;
                    aux.Presupuesto = unidad.Presupuesto;
                    // Code and line number come from the edited node's measurement and are the
                    // same on every copied entry, while the other fields come from each selected
                    // line.
                    aux.Codigo = medicion.Codigo;
                    aux.LineaDescomp = medicion.Linea;
                    aux.Descripcion = unidad.Descripcion;
                    aux.Unidades = unidad.Unidades;
                    aux.Altura = unidad.Altura;
                    aux.Latitud = unidad.Latitud;
                    aux.Longitud = unidad.Longitud;
                    auxList.Add(aux);
                }

                // An empty selection still serializes, producing an empty list.
                string strToBeCopied = serializeWithDCS(auxList);

                ClipboardHelper.SetData(STR_KEY_CLIPBOARD, strToBeCopied);
            } catch (Exception) {
                // Any failure is shown to the user through the view model's message property
                // instead of propagating.
                vm.MsgException = Translator.Translate("Error al copiar línea de medición");
            }
        }

        private string serializeWithDCS(object obj) {
            string retValue = null;

            try {
                // The serializer is built for the runtime type, here
                // List<LineaMedicionCertificacion>.
                DataContractSerializer ser = new DataContractSerializer(obj.GetType());
                MemoryStream memStm = new MemoryStream();

                ser.WriteObject(memStm, obj);

                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written, so only the bytes up to Position are decoded.
                retValue = Encoding.UTF8.GetString(memStm.GetBuffer(), 0, (int)memStm.Position);
            } catch (Exception) {
                vm.MsgException = Translator.Translate("Error al serializar línea de medición");
            }

            // Null when serialization failed.
            return retValue;
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
        }

        private void Grid_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e) {
            if (e.Row != null && e.Row.Cells[MedicionesDeProduccionViewModel.COL_DESCRIPCION].Value != null) {
                string strDescripcion = e.Row.Cells[MedicionesDeProduccionViewModel.COL_DESCRIPCION].Value.ToString();

                // Only descriptions exactly equal to "#+" or "#++" get a subtotal style from the
                // application resources; other rows keep their default style.
                switch (strDescripcion) {
                    case "#+":
                        e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalParcial"] as Style;
                        break;
                    case "#++":
                        e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalAcumulado"] as Style;
                        break;
                }
            }
        }
       
        private void Grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e) {
            // The list is cleared and refilled from e.NewSelectedItems, taking each row's Data as
            // a LineaMedicionProduccion.
            Lineas2Copy.Clear();
            foreach (Row row in e.NewSelectedItems) {
                Lineas2Copy.Add(row.Data as LineaMedicionProduccion);
            }
           
        }

        private void GridMgr_EndCreateContextMenu(object sender, EventArgs e) {
            var x = sender as XamContextMenu;
            crearContextMenu(x);
        }

        private void xamWebContextMenu_Opening(object sender, OpeningEventArgs e) {
            // The second item is collapsed every time the menu opens.
            XamContextMenu xamWebContextMenu = (XamContextMenu)sender;

            // Array indices go from left to right (0..) and from top to bottom (0..)

			((XamMenuItem)xamWebContextMenu.Items[1]).Visibility = Visibility.Collapsed;

            // In read-only mode the third item is hidden; otherwise it is enabled.
            if (Lectura) {
                ((XamMenuItem)xamWebContextMenu.Items[2]).Visibility = Visibility.Collapsed;
            } else {
                ((XamMenuItem)xamWebContextMenu.Items[2]).IsEnabled = true;
            }
        }

        /// <summary>
        /// Aqui se ejecutan las acciones en función de lo que se haya seleccionado en el menú contextual
        /// </summary>
        void xamWebMenuItem_Click(object sender, EventArgs e) {
            if (sender != null) {
                XamMenuItem item = (XamMenuItem)sender;
                XamGrid grid = this.GridMedProd;
                string strItemName = item.Name;

                // Only the Copy item is handled; clicks on items with other names do nothing here.
                switch (strItemName) {
                    case ITEM_COPIAR:
                        copiar();
                        break;
                }
            }
        }
    }
}
