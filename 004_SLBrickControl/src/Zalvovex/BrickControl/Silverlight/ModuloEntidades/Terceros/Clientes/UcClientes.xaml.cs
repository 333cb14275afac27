/*
 * Runs the customer screen: a tile view whose first tile holds a transition control that switches
 * between the customer list and the customer edit form, while three more tiles show a sales chart,
 * an invoice timeline and a map. All child controls are built once, on the first Loaded event.
 * Events raised by the grid and the edit control switch the view and reload the three side tiles,
 * either for the selected customer or back to general data when the form closes. Size handlers
 * resize the tile layout and the hosted controls. Dispose checks the edit form for unsaved changes
 * and, if there are any, asks the user; the close then finishes in the dialog callback.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Infragistics.Controls.Layouts;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Seguridad;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public partial class UcClientes : UserControl, IUserControlManager
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these titles are translated once,
        /// when the control is created.
        /// </summary>
        private string TITLE_LIST = Utility.Translator.Translate("Listado de Clientes");
        private string TITLE_NEW = Utility.Translator.Translate("Nuevo Cliente");

        /// <summary>
        /// The chart, timeline and map headers use these titles alone for general data, and with a
        /// customer name line in front once a customer is loaded.
        /// </summary>
        private string TITLE_LIST2 = Utility.Translator.Translate("Evolución de Ventas [sin impuestos] (últimos 6 meses)");
        private string TITLE_LIST3 = Utility.Translator.Translate("Facturas de venta (50 últimas)");
        private string TITLE_EDIT3 = Utility.Translator.Translate("Facturas de venta (50 últimas)");
        private string TITLE_LIST4 = Utility.Translator.Translate("Distribución de clientes (con venta en el último año)");
        private string TITLE_EDIT4 = Utility.Translator.Translate("Ventas por empresa");

        /// <summary>
        /// View model taken from the XAML resources; headers and error messages reach the UI
        /// through it.
        /// </summary>
        private ClientesViewModel vm;
        /// <summary>
        /// Holds the grid at index 0 and the edit control at index 1; mostrarSiguiente and
        /// mostrarAnterior move between the two.
        /// </summary>
        private ZalvovexTransitionControl _transition;

        private UcClientesGrid ucClientesGrid;
        private UcClientesEdit ucClientesEdit;

        /// <summary>
        /// ucGraficoTilePane4 is created anew for each loaded customer and replaces the map in tile
        /// 3; objMap is kept in a field so it can be put back when the form closes.
        /// </summary>
        private UcChart ucGraficoTilePane1;
        private UcChart ucGraficoTilePane4;
        private UcTimeLine ucClientesLineaTiempo;
        private UcWebMap objMap;

        public UcClientes()
        {
            InitializeComponent();

            // The cast needs the XAML resource "ViewModel" to be a ClientesViewModel, and init
            // gets this control's dispatcher.
            vm = (ClientesViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);

            loaded = false;
        }

        #region Metodos y Eventos Heredados de IUserControlManager
        private bool loaded;
        /// <summary>
        /// Loaded can fire more than once, so the flag limits all setup below to the first call.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;

                // loaded is already true here, so regionalizar runs its styling pass and is not
                // skipped.
                regionalizar();

                vm.ClientesHeader = TITLE_LIST;

                // ScreenId has to be set before Loaded, because the grid receives it here.
                ucClientesGrid = new UcClientesGrid(ScreenId);
                ucClientesGrid.ehBotonNuevoCliente += new EventHandler(ucClientesGrid_ehBotonNuevoCliente);
                ucClientesGrid.ehCargarCliente += new EventHandler(ucClientesGrid_ehCargarCliente);
                ucClientesGrid.ehMostrarFondo += new EventHandler(ucClientesGrid_ehMostrarFondo);

                ucClientesEdit = new UcClientesEdit();
                ucClientesEdit.ButtonCerrarClickEvent += new EventHandler(ucClientesEdit_ButtonCerrarClickEvent);
                ucClientesEdit.ehClienteEliminado += new EventHandler(ucClientesEdit_ehClienteEliminado);
                ucClientesEdit.ehClienteGrabado += new EventHandler(ucClientesEdit_ehClienteGrabado);
                ucClientesEdit.CerrarVentana += new EventHandler(ucClientesEdit_CerrarVentana);

                _transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                       ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                       ScreenManager.Instance.AnimacionesHabilitadas);
                // The order matters: the grid becomes item 0 and the edit control item 1, and
                // mostrarListado replaces item 1 by index.
                _transition.addItem(ucClientesGrid);
                _transition.addItem(ucClientesEdit);
                (((XamTile)xamWebTileViewClientes.Items[0]).Content as Grid).Children.Add(_transition);

                //Gráfico Ventas (últimos 6 meses)
                ucGraficoTilePane1 = new UcChart();
                // "CliLVentas" with an empty customer code loads general data; the customer
                // handler uses "CliEVentas" with a code.
                ucGraficoTilePane1.LoadDatosGrafico("CliLVentas", ((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, false);
                vm.GraficoHeader = TITLE_LIST2;
                XamTile xamTileGrafico1 = xamWebTileViewClientes.Items[1] as XamTile;
                // The "GRAFICO" tag marks the tiles whose first child TilePane_SizeChanged
                // resizes; tile 0 has no tag and is skipped.
                xamTileGrafico1.Tag = "GRAFICO";
                (xamTileGrafico1.Content as Grid).Children.Add(ucGraficoTilePane1);

                //Línea de Tiempo Facturas
                ucClientesLineaTiempo = new UcTimeLine();
                ucClientesLineaTiempo.TypeInfo = "Clientes";
                ucClientesLineaTiempo.RangoTiempo = "Anio";
                // Empty code and true for the general timeline; the customer handler passes a code
                // and false.
                ucClientesLineaTiempo.LoadFechas(((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, true);
                vm.LineaHeader = TITLE_LIST3;
                XamTile xamTileGrafico2 = xamWebTileViewClientes.Items[2] as XamTile;
                xamTileGrafico2.Tag = "GRAFICO";
                (xamTileGrafico2.Content as Grid).Children.Add(ucClientesLineaTiempo);

                //Mapa
                objMap = new UcWebMap();
                objMap.TypeInfo = "Clientes";
                objMap.Usuario = ((Usuario)UserInfo.CurrentUser).Codigo;

                XamTile xamTileMap = xamWebTileViewClientes.Items[3] as XamTile;
                xamTileMap.Tag = "GRAFICO";
                vm.MapaHeader = TITLE_LIST4;


                (xamTileMap.Content as Grid).Children.Add(objMap);
            }
            catch
            {
                // If any step fails, setup may be only partly done, and a translated message goes
                // out through the view model.
                vm.MsgException = Utility.Translator.Translate("Error al cargar la pantalla de clientes");
            }
        }

        void ucClientesEdit_CerrarVentana(object sender, EventArgs e)
        {
            // Closes the whole screen through the view model, which needs this screen's id.
            vm.ScreenId = ScreenId;
            vm.Close();
        }

        private void mostrarEdicion()
        {
            try
            {
                // Shows the edit control first, then builds its tab control, then switches the
                // header to the single-customer title.
                _transition.mostrarSiguiente();
                ucClientesEdit.createUcTabControl();

                vm.ClientesHeader = Utility.Translator.Translate("Cliente");

            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al mostrar la pantalla de edicion");
            }
        }

        private void mostrarListado()
        {
            try
            {
                // Puts a new edit control at slot 1 with the same four handlers, so the next edit
                // begins from a new instance; objects referencing the old one keep it until
                // replaced.
                ucClientesEdit = new UcClientesEdit();
                ucClientesEdit.ButtonCerrarClickEvent += new EventHandler(ucClientesEdit_ButtonCerrarClickEvent);
                ucClientesEdit.ehClienteEliminado += new EventHandler(ucClientesEdit_ehClienteEliminado);
                ucClientesEdit.ehClienteGrabado += new EventHandler(ucClientesEdit_ehClienteGrabado);
                ucClientesEdit.CerrarVentana += new EventHandler(ucClientesEdit_CerrarVentana);

                _transition.setItemAt(1, ucClientesEdit);
                // Animation settings are read again from ScreenManager before the transition back
                // to the grid.
                _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                          ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                          ScreenManager.Instance.AnimacionesHabilitadas);
                _transition.mostrarAnterior();

                vm.ClientesHeader = TITLE_LIST;
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al mostrar la pantalla de listado");

            }
        }

        #endregion


        #region Controladores de Eventos

        /// <summary>
        /// Resets the edit control for a new customer before it is shown.
        /// </summary>
        void ucClientesGrid_ehBotonNuevoCliente(object sender, EventArgs e)
        {
            try
            {
                ucClientesEdit.NuevoCliente();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// Calls EsperarCarga on the edit control and shows it, without customer data yet.
        /// </summary>
        void ucClientesGrid_ehMostrarFondo(object sender, EventArgs e)
        {
            try
            {
                ucClientesEdit.EsperarCarga();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        void ucClientesGrid_ehCargarCliente(object sender, EventArgs e)
        {
            try
            {
                // The grid passes the selected customer as sender; if it is some other type the
                // cast throws and the message goes to MsgException.
                ClienteTercerosBCtl objClienteTercerosBCtl = (ClienteTercerosBCtl)sender;
                // Example: name "N" and code 12 give "N [12] " plus a line break, which is put in
                // front of each tile title.
                string clienteheader = objClienteTercerosBCtl.NombreCompleto + " [" + objClienteTercerosBCtl.Codigo + "] " + "\n";

                ucClientesEdit.CargarCliente(objClienteTercerosBCtl);

                //Cargar Estadisticas
                //ucGraficoTilePane1
                ucGraficoTilePane1.LoadDatosGrafico("CliEVentas", ((Usuario)UserInfo.CurrentUser).Codigo, objClienteTercerosBCtl.Codigo.ToString(), false);
                vm.GraficoHeader = clienteheader + TITLE_LIST2;
                //ucClientesLineaTiempo
                ucClientesLineaTiempo.RangoTiempo = "Anio";
                ucClientesLineaTiempo.LoadFechas(((Usuario)UserInfo.CurrentUser).Codigo, objClienteTercerosBCtl.Codigo.ToString(), false);
                vm.LineaHeader = clienteheader + TITLE_EDIT3;
                //Mapa
                XamTile xamTileMap = xamWebTileViewClientes.Items[3] as XamTile;
                ucGraficoTilePane4 = new UcChart();
                xamTileMap.Tag = "GRAFICO";
                Grid xamTileMapGrid = xamTileMap.Content as Grid;
                xamTileMapGrid.Children.Clear();
                xamTileMapGrid.Children.Add(ucGraficoTilePane4);
                ucGraficoTilePane4.LoadDatosGrafico("CliEVentasEmp", ((Usuario)UserInfo.CurrentUser).Codigo, objClienteTercerosBCtl.Codigo.ToString(), false);
                vm.MapaHeader = clienteheader + TITLE_EDIT4;
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// Closing the form returns to the list and reloads all three tiles with general data, the
        /// same calls made at load time.
        /// </summary>
        void ucClientesEdit_ButtonCerrarClickEvent(object sender, EventArgs e)
        {
            try
            {
                mostrarListado();
                //Cambia Cabeceras 
                ucGraficoTilePane1.LoadDatosGrafico("CliLVentas", ((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, false);
                vm.GraficoHeader = TITLE_LIST2;
                //ucClientesLineaTiempo
                ucClientesLineaTiempo.RangoTiempo = "Anio";
                ucClientesLineaTiempo.LoadFechas(((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, true);
                vm.LineaHeader = TITLE_LIST3;
                //Volver a mapa
                XamTile xamTileMap = xamWebTileViewClientes.Items[3] as XamTile;
                xamTileMap.Tag = "GRAFICO";
                Grid xamTileMapGrid = xamTileMap.Content as Grid;
                xamTileMapGrid.Children.Clear();
                // Puts back the map instance built at load time, so its state is kept across
                // edits.
                xamTileMapGrid.Children.Add(objMap);
                vm.MapaHeader = TITLE_LIST4;
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        void ucClientesEdit_ehClienteGrabado(object sender, EventArgs e)
        {
            // After a save the grid updates its row with the "Grabado" action; the edit form stays
            // open.
            ClienteTercerosBCtl objClienteTercerosBCtl = (ClienteTercerosBCtl)sender;
            ucClientesGrid.ActualizarListado(objClienteTercerosBCtl, "Grabado");
        }

        void ucClientesEdit_ehClienteEliminado(object sender, EventArgs e)
        {
            // The edit control sends either the deleted customer or an Exception as sender. On
            // deletion the grid row is updated and the list is shown; on an exception its
            // translated message appears in an information box and the form stays open.
            if (! (sender is Exception)){
                ClienteTercerosBCtl objClienteTercerosBCtl = (ClienteTercerosBCtl)sender;
                ucClientesGrid.ActualizarListado(objClienteTercerosBCtl, "Eliminado");
                mostrarListado();
            }
            else
            {
                ChWinZalvovexMessageBox mensaje = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Información"),
                    Utility.Translator.Translate((sender as Exception).Message),
                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Information,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok,
                    ChWinZalvovexMessageBox.FocusButton.Default,
                    false);
                mensaje.Show();

                
            }

        }

        #endregion


        #region Eventos TileView

        /// <summary>
        /// Sizes are taken from the application's root visual, not from the tile manager. With 4
        /// tiles, numtiles is 5: the maximized tile gets height H, and minimized tiles get H/4 by
        /// W/5.
        /// </summary>
        private void xamWebTileViewClientes_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sender is XamTileManager)
                {
                    XamTileManager xamTileManager = sender as XamTileManager;
                    //número de tiles
                    int numtiles = xamTileManager.Items.Count + 1;
                    //alto de la ventana actual
                    double heighttotal = (Application.Current.RootVisual as FrameworkElement).ActualHeight;
                    double widthtotal = (Application.Current.RootVisual as FrameworkElement).ActualWidth;
                    if (xamTileManager.MaximizedModeSettings==null)
                        xamTileManager.MaximizedModeSettings = new MaximizedModeSettings();

                    TileConstraints preferredHeightMaxTileConstraints = new TileConstraints{PreferredHeight=heighttotal};
                    TileConstraints preferredHeightMinTileConstraints = new TileConstraints { PreferredHeight = heighttotal / (numtiles-1), PreferredWidth = widthtotal / numtiles };
                    TileConstraints preferredHeightMinExpandedTileConstraints = new TileConstraints { PreferredHeight = heighttotal / (numtiles-1), PreferredWidth = widthtotal / numtiles };
                    xamTileManager.MaximizedModeSettings.MaximizedTileConstraints = preferredHeightMaxTileConstraints;
                    xamTileManager.MaximizedModeSettings.MinimizedTileConstraints = preferredHeightMinTileConstraints;
                    xamTileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints = preferredHeightMinExpandedTileConstraints;

                    // Ceiling of a whole count leaves it as is, so this is count/2: 4 tiles give 2
                    // rows by 2 columns, each preferred at H/2 by W/2.
                    TileConstraints preferredHeightNormalTileConstraints = new TileConstraints { PreferredHeight = (heighttotal / (Math.Ceiling((double)xamTileManager.Items.Count) / 2)), PreferredWidth = (widthtotal / (Math.Ceiling((double)xamTileManager.Items.Count) / 2)) };

                    if (xamTileManager.NormalModeSettings == null)
                        xamTileManager.NormalModeSettings = new NormalModeSettings();

                    xamTileManager.NormalModeSettings.ShowAllTiles = true;
                    xamTileManager.NormalModeSettings.MaxRows = (int)(Math.Ceiling((double)xamTileManager.Items.Count) / 2);
                    xamTileManager.NormalModeSettings.MaxColumns = (int)(Math.Ceiling((double)xamTileManager.Items.Count) / 2);
                    xamTileManager.NormalModeSettings.TileConstraints = preferredHeightNormalTileConstraints;
                }
            }
            catch (Exception ex)
            {
                // Layout errors go to InformException as the exception object, unlike the other
                // handlers, which pass only the message.
                vm.InformException = ex;
            }

        }

        //Cuando cambia de tamaño el TilePane, el UcTimeLine hace lo mismo
        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        try
        {
            XamTile TilePane = sender as XamTile;
            // Only the first child of the tile's Grid is checked, and it is resized as a chart,
            // timeline or map depending on its type; any other child is left alone.
            if (TilePane.Tag != null && TilePane.Tag.ToString() == "GRAFICO")
            {

                Grid contenido = TilePane.Content as Grid;

                if (contenido.Children.Count > 0)
                {
                    if (contenido.Children[0] is UcChart)
                    {
                        UcChart chart = contenido.Children[0] as UcChart;
                        if (TilePane.IsMaximized)
                            chart.maximizar();
                        else
                            chart.minimizar();
                    }
                    else if (contenido.Children[0] is UcTimeLine)
                    {
                        UcTimeLine timeLine = contenido.Children[0] as UcTimeLine;
                        if (TilePane.IsMaximized)
                            timeLine.maximizar();
                        else
                            timeLine.minimizar();
                    }
                    else if (contenido.Children[0] is UcWebMap)
                    {
                        UcWebMap webMap = contenido.Children[0] as UcWebMap;
                        if (TilePane.IsMaximized)
                            webMap.maximizar();
                        else
                            webMap.minimizar();
                    }

                }

            }
        }
        catch (Exception ex)
        {
            vm.MsgException = ex.Message;
        }

        }

        #endregion

        #region IUserControlManager Miembros

        /// <summary>
        /// Returns true, allowing the close at once, when the form has no changes. Otherwise it
        /// returns false, shows the save prompt, and the close happens later in the dialog
        /// callback.
        /// </summary>
        public bool Dispose()
        {
            bool ret = true;
            if (ucClientesEdit.HasDataChanged())
            {
                ret = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Confirmación"),
                    Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"),
                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Confirmation,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNoCancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
            }
            return ret;
        }

        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                // Yes saves through the edit control and closes. No closes the screen without
                // saving. Cancel is not handled, so the screen stays open.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        ucClientesEdit.SaveAndClose();
                        break;
                    case MessageBoxResult.No:
                        vm.ScreenId = ScreenId;
                        vm.Close();
                        break;
                }
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Does nothing until the first Loaded has set the flag; UserControl_Loaded sets it and
            // then calls this method.
            if (loaded)
            {
                Estilos.Estilizar.recorrerControles(Content);
            }
        }

        public string ScreenId
        {
            get;
            set;
        }

        #endregion

        public void cambiarAnimacionTileView()
        {
        }
    }
}
