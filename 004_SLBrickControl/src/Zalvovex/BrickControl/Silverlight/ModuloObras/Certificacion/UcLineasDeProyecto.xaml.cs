/*
 * Shows the project measurement lines of one certification node in a grid and lets the user copy
 * the selected rows to the clipboard. The constructor takes the view model from the XAML
 * resources, wraps the grid in a GridManager and hooks the selection, row-initialization and
 * context-menu events. Each selection change rebuilds Lineas2Copy. When GridManager finishes
 * building its context menu, a Copiar item is added, and clicking it runs copiar. copiar turns the
 * stored rows into LineaMedicionCertificacion objects, serializes them to XML and stores the text
 * on the clipboard. setNodoMedicionProyecto must run before copiar, because copiar reads
 * nodoEditado.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcLineasDeProyecto : UserControl
    {
        /// <summary>
        /// Read-only mode, set by setNodoMedicionProyecto and checked each time the context menu
        /// opens.
        /// </summary>
        private bool Lectura { get; set; }

        #region DatosIniciales
        private const string ITEM_COPIAR = "COPIAR";
        private MedicionesDeProyectoViewModel vm;
        /// <summary>
        /// Rows currently selected in the grid, replaced on every selection change and read by
        /// copiar.
        /// </summary>
        private List<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Unidad> Lineas2Copy = new List<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Unidad>();
        /// <summary>
        /// Key under which copiar stores the serialized lines through ClipboardHelper.SetData.
        /// </summary>
        private const string STR_KEY_CLIPBOARD = "List<LineaMedicionCertificacion>";
        #endregion DatosIniciales

        #region Nodo recibido
        /// <summary>
        /// Node set by setNodoMedicionProyecto; copiar takes Codigo and Linea from its
        /// ElementoMedicionCertificacion.
        /// </summary>
        private NodoMedicionCertificacion nodoEditado;
        #endregion Nodo recibido


        /// <summary>
        /// Constructor de la clase
        /// </summary>
        public UcLineasDeProyecto()
        {
            InitializeComponent();

            Estilos.Estilizar.recorrerControles(this.Content);

            // The view model is the resource keyed "ViewModel" in this control's XAML, initialized
            // with this control's Dispatcher.
            vm = (MedicionesDeProyectoViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);

            // The context menu built by this GridManager raises EndCreateContextMenu, which is how
            // the Copiar item gets added.
            vm.GridMgr = new GridManager(GridMedProd);

            this.GridMedProd.SelectedRowsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
            this.GridMedProd.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);
            vm.GridMgr.EndCreateContextMenu += new EventHandler(GridMgr_EndCreateContextMenu);
        }

        /// <summary>
        /// Limpia el control y reinicializa las columnas del grid
        /// </summary>
        /// <param name="precision">Número de decimales de las columnas</param>
        public void cleanAndDisable(int precision)
        {
            this.IsEnabled = true;
            // The columns are rebuilt with the given number of decimals before the data is
            // cleared.
            vm.inicializarColumnasGrid(precision);
            vm.clean();
        }

        /// <summary>
        /// Carga el nodo de medición de proyecto
        /// </summary>
        /// <param name="nodo">Nodo de medición de certificación</param>
        public void setNodoMedicionProyecto(NodoMedicionCertificacion nodo, int precision, bool lectura)
        {
            Lectura = lectura;
            nodoEditado = nodo;
            // Same order as cleanAndDisable: the columns are set up with the precision before the
            // node's lines are loaded.
            vm.inicializarColumnasGrid(precision);
            vm.load(nodo);
        }

        /// <summary>
        /// Crea el menú contextual
        /// </summary>
        /// <param name="xamWebContextMenu">Menú contextual del grid</param>
        public void crearContextMenu(Infragistics.Controls.Menus.XamContextMenu xamWebContextMenu)
        {
            // The Opening handler is attached to each menu passed in, so item visibility is set
            // every time that menu opens.
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);
            XamMenuItem menuItem;

            // The Name ITEM_COPIAR is the value xamWebMenuItem_Click switches on to run copiar.
            menuItem = new XamMenuItem
                           {
                               Header = Utility.Translator.Translate("Copiar"),
                               Name = ITEM_COPIAR
                           };
            menuItem.Click += new EventHandler(xamWebMenuItem_Click);
            
            xamWebContextMenu.Items.Add(menuItem);
        }

        /// <summary>
        /// COpia las unidades en el portapapeles
        /// </summary>
        public void copiar()
        {
            try
            {
                MedicionCertificacion elementoMedicionCertificacion;

                // Code and line come from the edited node and are the same for every copied line;
                // the remaining fields come from each selected Unidad.
                elementoMedicionCertificacion = nodoEditado.ElementoMedicionCertificacion;
                List<LineaMedicionCertificacion> lineaMedicionesMedicionCertificacion;
                lineaMedicionesMedicionCertificacion = new List<LineaMedicionCertificacion>();
                foreach (Unidad linea2copy in Lineas2Copy)
                {
                        LineaMedicionCertificacion lineaCert;
                        lineaCert = new LineaMedicionCertificacion();
                        lineaCert.Obra = linea2copy.ObrCod;
                        lineaCert.Presupuesto = linea2copy.TPreCod;
                        lineaCert.Codigo = elementoMedicionCertificacion.Codigo;
                        lineaCert.LineaDescomp = elementoMedicionCertificacion.Linea;
                        lineaCert.Descripcion = linea2copy.MedDes;
                        lineaCert.Unidades = linea2copy.MedUni;
                        lineaCert.Altura = linea2copy.MedAlt;
                        lineaCert.Latitud = linea2copy.MedLat;
                        lineaCert.Longitud = linea2copy.MedLon;
                        lineaMedicionesMedicionCertificacion.Add(lineaCert);
                }
                string xmlStr;
                // The list is serialized as a whole, so the clipboard holds one XML document with
                // all copied lines.
                xmlStr = serializeWithDCS(lineaMedicionesMedicionCertificacion);
                ClipboardHelper.SetData(STR_KEY_CLIPBOARD, xmlStr);
            }
            catch (Exception)
            {
                // Any exception while building, serializing or storing the lines is not rethrown;
                // it only sets a translated message on the view model.
                vm.MsgException = Utility.Translator.Translate("Error al copiar línea de medición");
            }
        }

        private string serializeWithDCS(Object obj)
        {
            string result;
            result = null;
            try
            {
                DataContractSerializer dcs;
                // The serializer is built for the runtime type of obj, which copiar passes as
                // List<LineaMedicionCertificacion>.
                dcs = new DataContractSerializer(obj.GetType());
                MemoryStream ms;
                ms = new MemoryStream();
                dcs.WriteObject(ms, obj);

                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written. After WriteObject, Position equals the bytes written, so only those are
                // decoded. For example, 300 bytes in a 512-byte buffer decode bytes 0 to 299.
                result = Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Position);
            }
            catch (Exception)
            {
                // On failure the result stays null and the message is set on the view model.
                vm.MsgException = Utility.Translator.Translate("Error al serializar línea de medición");
            }
            return result;
        }
        #region Manejadores de eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row != null)
            {
                // Rows whose MedDes is "#+" get the partial subtotal style and "#++" the
                // accumulated subtotal style. Any other value keeps the default style, and a null
                // MedDes is skipped.
                if (e.Row.Cells["MedDes"].Value != null)
                {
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
        }

        /// <summary>
        /// Guarda las unidades de las filas seleccionadas para poder copiarlas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_SelectedRowsCollectionChanged(object sender, SelectionCollectionChangedEventArgs<SelectedRowsCollection> e)
        {
            // The list is rebuilt from e.NewSelectedItems on every change rather than updated
            // incrementally.
            Lineas2Copy.Clear();
            foreach (Infragistics.Controls.Grids.Row row in e.NewSelectedItems)
            {
                // The as cast adds null for any row whose data is not a Unidad.
                Lineas2Copy.Add(row.Data as Unidad);
            }

        }

        /// <summary>
        /// Crea el context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridMgr_EndCreateContextMenu
            (object sender, EventArgs e)
        {
            // The sender is the context menu that GridManager has just finished building.
            Infragistics.Controls.Menus.XamContextMenu xamWebContextMenu = sender as Infragistics.Controls.Menus.XamContextMenu;
            crearContextMenu(xamWebContextMenu);
        }

        /// <summary>
        /// Oculta o habilita los botones del menú contextual según el modo de lectura
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            XamContextMenu xamContextMenu = (XamContextMenu)sender;

            ((XamMenuItem)xamContextMenu.Items[1]).Visibility = Visibility.Collapsed;
            if (Lectura)
            {
                ((XamMenuItem)xamContextMenu.Items[2]).Visibility = Visibility.Collapsed;
            }
            else
            {
                ((XamMenuItem)xamContextMenu.Items[2]).IsEnabled = true;
            }

        }

        /// <summary>
        /// Ordena la ejecución del item del menú contextual seleccionado último
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                XamMenuItem xamMenu;
                xamMenu = (XamMenuItem)sender;

                // Only the ITEM_COPIAR name is handled; clicks on items with other names do
                // nothing here.
                switch (xamMenu.Name)
                {
                    case ITEM_COPIAR:
                        this.copiar();
                        break;
                }
            }
        }
        #endregion Manejadores de eventos
    }
}
