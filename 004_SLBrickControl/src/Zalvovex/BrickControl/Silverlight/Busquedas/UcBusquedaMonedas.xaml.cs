/*
 * Code-behind for the currency search dialog: it takes the BusquedaMonedasViewModel from its
 * resources and forwards button and grid events to it. On Loaded it wraps objXamWebGrid in a grid
 * manager for the view model, and this must happen before show calls init. Accept, cancel and cell
 * double-click each hide the dialog only after the view model call returns. Any exception in a
 * handler is shown in an error message box with its stack trace instead of propagating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.Windows.Utils;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Interactions;
using WindowState = Infragistics.Controls.Interactions.WindowState;
using InformMessageType = Zalvovex.BrickControl.Util.Constantes.InformMessageType;
using InformMessageButton = Zalvovex.BrickControl.Util.Constantes.InformMessageButton;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class UcBusquedaMonedas : UserControl
    {
        BusquedaMonedasViewModel vm;

        // ID que se necesita para que el usuario control identifique su instancia
        #region ID
        //Propiedad de dependencia
        public static readonly DependencyProperty IdProperty = DependencyProperty.Register("Id", typeof(string), typeof(UcBusquedaMonedas), new PropertyMetadata(new PropertyChangedCallback(IdChangedCallback)));//definimos la propiedad

        //Propiedad que utiliza la propiedad de dependencia
        public String Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        //Funcion de callback de la propiedad de dependencia
        private static void IdChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion ID

        //Constructor
        public UcBusquedaMonedas()
        {
            InitializeComponent();
            // The view model is the instance declared in the control's resources under
            // "ViewModel", so the XAML and this code share one object.
            vm = (BusquedaMonedasViewModel)Resources["ViewModel"];
             
         }

        /// <summary>
        /// Runs init on every opening, so the columns are rebuilt and the data reloaded each time.
        /// </summary>
        public void show()
        {
            this.dialogWindow.WindowState = WindowState.Normal;
            this.Visibility = Visibility.Visible;
            init();
        }

        public void init()
        {
            try
            {
                vm.init();
                // Id is copied after vm.init, so if init throws, the view model keeps its previous
                // Id.
                vm.Id = this.Id;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox objMsgChd = new ChWinZalvovexMessageBox("Excepción", ex.StackTrace, InformMessageType.ERROR, InformMessageButton.OK);
                objMsgChd.Show();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid manager is created here, once the grid element exists; calling init
                // before this point would find GrdMgr unset.
                this.vm.GrdMgr = new ZalvovexXamWebGridManager(this.objXamWebGrid);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox objMsgChd = new ChWinZalvovexMessageBox("Excepción", ex.StackTrace, InformMessageType.ERROR, InformMessageButton.OK);
                objMsgChd.Show();
            }
        }

        private void btn_buscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Searches again with the view model's current Filtro.
                vm.buscar();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox objMsgChd = new ChWinZalvovexMessageBox("Excepción", ex.StackTrace, InformMessageType.ERROR, InformMessageButton.OK);
                objMsgChd.Show();
            }
        }
        private void btn_aceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.aceptar();
                // Hiding comes after aceptar, so if aceptar throws, the dialog stays open behind
                // the error box.
                this.dialogWindow.WindowState = WindowState.Hidden;
                this.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox objMsgChd = new ChWinZalvovexMessageBox("Excepción", ex.StackTrace, InformMessageType.ERROR, InformMessageButton.OK);
                objMsgChd.Show();
            }
        }

        private void btn_cancelar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.cancelar();
                this.dialogWindow.WindowState = WindowState.Hidden;
                this.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox objMsgChd = new ChWinZalvovexMessageBox("Excepción", ex.StackTrace, InformMessageType.ERROR, InformMessageButton.OK);
                objMsgChd.Show();
            }
        }

        private void objXamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // A double-click acts like the accept button: the grid's selected row is published
                // and the dialog closes.
                vm.aceptar();
                this.dialogWindow.WindowState = WindowState.Hidden;
                this.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox objMsgChd = new ChWinZalvovexMessageBox("Excepción", ex.StackTrace, InformMessageType.ERROR, InformMessageButton.OK);
                objMsgChd.Show();
            }
        }

    }
}
