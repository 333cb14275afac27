/*
 * Code-behind for a worker picker shown in a ChildWindow. It shares the
 * ImputacionGastoPersonalViewModel declared in its resources with the XAML bindings and copies the
 * chosen worker's description into that view model. On accept it passes its own Aceptar
 * subscribers to the view model and then closes with a true result. Escape closes the window, and
 * errors during accept appear in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using System.ComponentModel;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos
{
    public partial class UcImputacionGastoPersonal : UserControl
    {
        private ImputacionGastoPersonalViewModel vm;

        public UcImputacionGastoPersonal()
        {
            InitializeComponent();
            vm = (ImputacionGastoPersonalViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);

            Estilizar.recorrerControles(Content);

            KeyDown += new KeyEventHandler(UcImputacionGastoPersonal_KeyDown);
        }

        void UcImputacionGastoPersonal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                ((ChildWindow)Parent).Close();
        }

        public event EventHandler Aceptar; 

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a valid selected worker code nothing happens and the dialog stays open.
                if (ucCodeDescriptionTrabajador.existsSelectedCode())
                {
                    vm.aceptar(Aceptar);
                    ((ChildWindow)Parent).DialogResult = true;
                }
            }
            catch (Exception exc)
            {
                ChWinZalvovexMessageBox chw = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exc.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Exception, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                chw.Show();
            }
        }

        private void ucCodeDescriptionTrabajador_OnSelect(object sender, EventArgs e)
        {
            // The sender is cast to CodeDescription, so any other non-null sender type would
            // throw.
            if (sender != null)
                this.vm.NombreTrabajador = ((CodeDescription)sender).Description;
        }
    }
}
