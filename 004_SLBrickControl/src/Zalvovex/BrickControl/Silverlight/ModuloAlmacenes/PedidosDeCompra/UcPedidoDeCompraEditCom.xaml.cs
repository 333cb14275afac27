/*
 * Another panel of the purchase-order header editor that implements IUserControlManager. It binds
 * its layout root to the PedidoDeCompraEditCabViewModel passed to init and runs a styling pass on
 * its first Loaded event. Dispose reports success and getName returns the control's name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompraEditCom : UserControl, IUserControlManager
    {
        PedidoDeCompraEditCabViewModel vm;
        bool loaded;

        public UcPedidoDeCompraEditCom()
        {
            InitializeComponent();
            loaded = false;
        }

        public void init(PedidoDeCompraEditCabViewModel vm)
        {
            this.vm = vm;
            this.LayoutRoot.DataContext = vm;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!loaded)
                {
                    loaded = true;
                    this.regionalizar();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Does nothing before the first Loaded event, because loaded is still false.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId { get; set; }
    }
}
