/*
 * Shows a customer's contacts in an editable grid and passes all of its work to a view model taken
 * from the XAML resources. The constructor wraps the XAML grid in a GridManager for the view model
 * and sets up the grid before the control loads. The public methods forward load, reset and change
 * or error checks to the view model. A new row entering edit mode gets default values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.Terceros;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public partial class UcClientesContactos : UserControl
    {
        private ClientesContactosViewModel vm;

        public UcClientesContactos()
        {
            InitializeComponent();

            vm = (ClientesContactosViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);

            // GrdMgr is assigned before initGridContactos is called.
            vm.GrdMgr = new GridManager(xamWebGridContactos);
            vm.initGridContactos();

            loaded = false;
        }

        #region Metodo Heredado de UserControlManager
        private bool loaded;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styling runs only on the first Loaded event; failures appear in an error box.
                if (loaded) return;
                loaded = true;
                Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox mensaje = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Error"),
                    ex.Message,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                mensaje.Show();
            }
        }
        #endregion


        public void LoadGridContactos(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            // The parent form passes the current customer here, and the view model fills the grid
            // for that customer.
            vm.LoadGridContactos(objClienteTercerosBCtl);
        }

        public void ResetGridContactos(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            vm.ResetGridContactos(objClienteTercerosBCtl);
        }

        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        private void xamWebGridContactos_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row gets default values; an existing row keeps its data when
                // edited.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox mensaje = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Error"),
                    ex.Message,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                mensaje.Show();
            }
        }
    }
}
