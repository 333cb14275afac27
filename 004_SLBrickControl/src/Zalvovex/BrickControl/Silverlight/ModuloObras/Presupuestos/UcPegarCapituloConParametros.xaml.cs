/*
 * Collects the parameters for pasting a copied chapter several times, then asks the view model to
 * perform the copy. The constructor wires the view model, disables the initial-value field and
 * selects option 1. load must run afterwards, once ObrasMediator holds the copied nodes. The
 * lost-focus handlers run view model validations whose results gate the paste button. After the
 * user answers whether measurement lines should be copied too, the chosen option number and that
 * answer go to ejecutarCopiaConParametros. EndPegado then closes the parent ChildWindow with a
 * true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcPegarCapituloConParametros : UserControl
    {
        #region Atributos

        private PegarCapituloConParametrosViewModel vm;

        #endregion Atributos


        public UcPegarCapituloConParametros()
        {
            InitializeComponent();

            vm = (PegarCapituloConParametrosViewModel)this.Resources["ViewModel"];
            // The dispatcher is given to the view model before subscribing to EndPegado.
            vm.init(base.Dispatcher);
            vm.EndPegado += new EventHandler(vm_EndPegado);

            estilizar();

            //deshabilitar el valor inicial de la parte variable de la descripción
            this.xamNumericDescripcionValorInicial.IsEnabled = false;
            this.xamNumericCantidadRepeticiones.Focus();

            //por defecto, la opción 1
            rdbOpcion1.IsChecked = true;

        }

        public void load()
        {
            // The first entry of Nodos2Copy is used as both the source chapter and its tree node;
            // if its element is not a Capitulo, CapituloOrigen is null.
            vm.CapituloOrigen = ObrasMediator.Instance.Nodos2Copy[0].Elemento as Capitulo;
            vm.NodoPresupuestoOrigen = ObrasMediator.Instance.Nodos2Copy[0];

            // Runs only after both source properties are assigned.
            vm.load();
        }
        public void estilizar()
        {
            Estilos.Estilizar.recorrerControles(Content);
        }

        #region Eventos
        private void rdbOpcion1_checked(object sender, RoutedEventArgs e)
        {
            if (rdbOpcion1.IsChecked == true)
            {
                //deshabilitar el valor inicial de la parte variable de la descripción
                this.xamNumericDescripcionValorInicial.IsEnabled = false;
            }
        }
        private void rdbOpcion2_checked(object sender, RoutedEventArgs e)
        {
            if (rdbOpcion2.IsChecked == true)
            {
                //habilitar el valor inicial de la parte variable de la descripción
                this.xamNumericDescripcionValorInicial.IsEnabled = true;
            }

            // Focus moves to the initial-value field whether or not option 2 ended up checked.
            this.xamNumericDescripcionValorInicial.Focus();
        }
        private void rdbOpcion3_checked(object sender, RoutedEventArgs e)
        {
            if (rdbOpcion3.IsChecked == true)
            {
                //deshabilitar el valor inicial de la parte variable de la descripción
                this.xamNumericDescripcionValorInicial.IsEnabled = false;
            }
        }
        private void xamNumericCantidadRepeticiones_LostFocus(object sender, RoutedEventArgs e)
        {
            //obetener la cantidad máxima de repeticiones en función del nº de digitos de la parte fija de la Descripción
            vm.validarCantidadRepeticiones();
        }
        private void txtParmDescripcionFija_LostFocus(object sender, RoutedEventArgs e)
        {
            // Sets the ParteFijaDescripcionOK flag that Button_Click checks.
            vm.validarDescipcionParteFija(this.txtParmDescripcionFija.Text);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // If either validation has failed or has not yet passed, the click does nothing.
            if (vm.NumeroRepeticionesOK && vm.ParteFijaDescripcionOK)
            {
                ChWinZalvovexMessageBox msgBoxPegar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Pegar"), Utility.Translator.Translate("¿Desea pegar también las lineas de medición?"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Question, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.YesNo);
                msgBoxPegar.OnChWinZalvovexMessageBoxClosed += msgBoxPegar_OnMessageBoxClosed;
                msgBoxPegar.Show();
            }
        }
        void msgBoxPegar_OnMessageBoxClosed(MessageBoxResult result)
        {
            bool pegarMediciones = false;

            if (result == MessageBoxResult.Yes)
            {
                pegarMediciones = true;
            }

            // op stays 0 if no option is checked; if several were somehow checked, the later
            // checks overwrite op, so 3 would win.
            int op = 0;

            if (this.rdbOpcion1.IsChecked == true)
            {
                op = 1;
            }
            if (this.rdbOpcion2.IsChecked == true)
            {
                op = 2;
            }
            if (this.rdbOpcion3.IsChecked == true)
            {
                op = 3;
            }

            vm.ejecutarCopiaConParametros(op, pegarMediciones);
        }

        private void vm_EndPegado(object sender, EventArgs e)
        {
            (Parent as ChildWindow).DialogResult = true;
        }
        #endregion Eventos

    }
}
