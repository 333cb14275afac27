/*
 * Dialog content that links a cost line to a unit item (Unitario) picked from a grid. The host
 * calls loadData with a node, a chapter and a level, and the view model then loads the data and
 * raises OnNotifyComplete, whose handler fills the header fields according to the node's type.
 * Double-clicking a Unitario row asks for confirmation, and a MessageBoxResult.OK answer calls
 * updateEnlaceUnitario. When the view model raises EndVincularUnitario, the handler closes the
 * parent ChildWindow with a true result and raises this control's own EndVincularUnitario on the
 * UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public partial class UcActualizacionEnlaceUnitario : UserControl
    {
        private bool loaded = false;
        /// <summary>
        /// View model instance declared in the XAML resources under the key ViewModel; every
        /// handler here works through it.
        /// </summary>
        ActualizacionEnlaceUnitarioViewModel vm;

        private string TITULO = Utility.Translator.Translate("Confirmación de enlace");

        /// <summary>
        /// Constructor de UcActualizacionEnlaceUnitario
        /// </summary>
        public UcActualizacionEnlaceUnitario()
        {
            InitializeComponent();
            vm = (ActualizacionEnlaceUnitarioViewModel)this.Resources["ViewModel"];
            // The grid manager has to exist before UserControl_Loaded subscribes to GrdMgr and
            // GrdMgr.Grid events.
            vm.GrdMgr = new GridManager(xamWebGridAnalisisCosto);
            this.loaded = false;
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (loaded)
                return;

            Estilos.Estilizar.recorrerControles(this.Content);

            // All four handlers are attached before vm.init runs, so they are already in place for
            // anything init starts.
            vm.GrdMgr.GridDoubleClickRow += GrdMgr_GridDoubleClickRow;
            vm.GrdMgr.Grid.InitializeRow += Grid_InitializeRow;
            vm.OnNotifyComplete += new System.EventHandler<System.EventArgs>(vm_OnNotifyComplete);
            vm.EndVincularUnitario += vm_EndVincularUnitario;

            vm.init(this.Dispatcher);

        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Runs for each row the grid initializes; rows without data are skipped, and
            // exceptions go to InformException instead of escaping the grid event.
            try
            {
                if (e.Row.Data != null)
                {
                    object nodoAnalisis = e.Row.Data;

                    vm.getSourceImagenUnitario(nodoAnalisis);
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }


        /// <summary>
        /// Abrir formulario de edición del elemento seleccion
        /// </summary>
        /// <remarks>
        /// El seleccionar una celda se abre ventana de dialogo 
        /// </remarks>
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            string message = String.Empty;
            string description = string.Empty;

            // Only Unitario rows lead to the confirmation; double clicks on other row types do
            // nothing.
            if (e.ObjectBusiness is Unitario)
            {
                // The code is stored on the view model now, before the question is shown, because
                // the close handler calls updateEnlaceUnitario without passing it.
                vm.CodigoUnitario = (e.ObjectBusiness as Unitario).Codigo;
                description = (e.ObjectBusiness as Unitario).Descripcion;
                // For example, a description of Muro and a code of " U01 " produce the translated
                // question followed by " Muro[U01] ?"; only the code is trimmed.
                message = Utility.Translator.Translate("¿Confirma que desea enlazar el unitario") + " " + description + "[" + vm.CodigoUnitario.Trim() + "] ?";
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITULO, message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNo);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);

                messageBox.Show();
            }
        }

        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                // Any other result leaves the link as it is. A failure in the update is shown as a
                // translated refresh error, and the exception itself is dropped.
                if (result == MessageBoxResult.OK)
                {
                    vm.updateEnlaceUnitario();
                }

            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }


        }


        /// <summary>
        /// Evento para capturar cuando el viewmodel ha terminado la busqueda del analisis de costo global
        /// </summary>
        /// <remarks>
        /// Cargar los datos con el resultado de la busqueda del analisisCosto global
        /// </remarks>
        void vm_OnNotifyComplete(object objectArgument, System.EventArgs e)
        {
            Zalvovex.Renrerix.Core.PresupuestosObra.Informes.NodoAnalisisGlobal nodo = (objectArgument as Zalvovex.Renrerix.Core.PresupuestosObra.Informes.NodoAnalisisGlobal);

            vm.Obra = nodo.Descripcion;
            // The chapter and decomposed descriptions are copied only when their codes are not
            // blank, so otherwise the view model keeps its previous values.
            if (!nodo.Capitulo.Trim().Equals(string.Empty))
                vm.Capitulo = nodo.DescripcionCapitulo;
            if (!nodo.Descompuesto.Trim().Equals(string.Empty))
                vm.Descompuesto = nodo.DescripcionDescompuesto;

            // Tipo picks the label and the counterpart shown: MAO shows a worker, MAQ a fixed
            // asset, and MAT a supplier plus the invoice document, with the invoice label visible
            // only for MAT. Any other type leaves both the label and vm.Tipo untouched.
            switch (nodo.Tipo)
            {
                case "MAO":
                    labelTipo.Content = Utility.Translator.Translate("Trabajador:");
                    labelFactura.Visibility = System.Windows.Visibility.Collapsed;
                    vm.Tipo = nodo.CodTrabajador + "   " + nodo.NombTrabajador;
                    break;
                case "MAQ":
                    labelTipo.Content = Utility.Translator.Translate("Inmovilizado:");
                    labelFactura.Visibility = System.Windows.Visibility.Collapsed;
                    vm.Tipo = nodo.CodInmovilizado + "   " + nodo.DesInmovilizado;
                    break;
                case "MAT":
                    labelTipo.Content = Utility.Translator.Translate("Proveedor:");
                    labelFactura.Visibility = System.Windows.Visibility.Visible;
                    vm.Tipo = nodo.CodProveedor + "   " + nodo.NombProveedor;
                    vm.Factura = nodo.NumeroDoc + "   " + Utility.Translator.Translate(nodo.TipoDoc);
                    break;
                default:
                    break;
            }


            // These strings are formatted with the current culture's rules.
            vm.Fecha = nodo.Fecha.ToShortDateString();
            vm.Unidades = nodo.Unidades.ToString();
            vm.Precio = nodo.Precio.ToString();
            vm.Importe = nodo.Importe.ToString();

            // IsBusy is cleared only after all fields are set.
            vm.IsBusy = false;
        }


        public void loadData(Zalvovex.Renrerix.Core.PresupuestosObra.Informes.NodoAnalisisGlobal nodo, string capitulo, NivelActivo nivel)
        {
            try
            {
                // The view model gets a new node built with the caller's Tipo and filled through
                // Copy, not the caller's instance itself.
                vm.NodoAnalisisGlobaActivo = new Zalvovex.Renrerix.Core.PresupuestosObra.Informes.NodoAnalisisGlobal(nodo.Tipo);
                vm.NodoAnalisisGlobaActivo.Copy(nodo);

                vm.CapituloUnitario = capitulo;

                vm.Nivel = nivel;
                // load is called only after the node, chapter and level are assigned.
                vm.load();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }


        /// <summary>
        /// Ocurre cuando el viewmodel termino de vincular el unitario con la linea
        /// </summary>
        void vm_EndVincularUnitario(object sender, EventArgs e)
        {
            try
            {
                // Closing the window and raising the event both touch UI objects, so the work is
                // queued on the view model's UiThread dispatcher. The surrounding try covers only
                // the queuing, not failures inside the queued action.
                vm.UiThread.BeginInvoke(new Action(() =>
                {
                    (this.Parent as ChildWindow).DialogResult = true;

                    if (EndVincularUnitario != null)
                        EndVincularUnitario(null, null);
                }));
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("No se pudo vincular el unitario");
            }

        }

        public event EventHandler Aceptar;

        /// <summary>
        /// Raised with null sender and arguments once a link completes;
        /// UcAnalisisDeCostoGridGlobalOrDetalle subscribes to it to reload its grids.
        /// </summary>
        public event EventHandler EndVincularUnitario;
    }
}
