/*
 * Code-behind for the company configuration view. It takes its EmpresaConfigViewModel from the
 * control's resources, initialises it with the UI dispatcher and applies styling to its content.
 * Combo box and check box changes are forwarded to view model methods and properties, and
 * loadEmpresaBCtl just passes the company on to the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    #region Documentacion
    /// <summary>
    /// UcEmpresaConfig.xaml
    /// </summary>
    #endregion    
    public partial class UcEmpresaConfig : UserControl
    {
        #region Atributos
        private EmpresaConfigViewModel vm;
        #endregion
        #region Constructor
        public UcEmpresaConfig()
        {
            InitializeComponent();
            // The view model instance is declared in XAML under the key ViewModel, so it is only
            // reachable after InitializeComponent, and the cast needs exactly that type.
            vm = (EmpresaConfigViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            this.regionalizar();
        }

        #endregion
        
        #region Metodos
        /// <summary>
        /// Walks the control tree from Content through Estilizar.recorrerControles. Any exception
        /// is reported through the view model's InformException, which is why vm must be set before
        /// this runs.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (System.Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void loadEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            vm.loadEmpresaBCtl(empresaBCtl);
        }
        #endregion

        #region Eventos

        /// <summary>
        /// Reads the bool key of the newly selected KeyValuePair&lt;bool, string&gt; item. That one
        /// value both drives bloquearIVACosto and updates the action text for the IVA-included
        /// choice; at least one added item is expected.
        /// </summary>
        private void comboBoxIVAIncluido_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.bloquearIVACosto(((KeyValuePair<bool, string>)e.AddedItems[0]).Key);
            vm.actualizarTextoAccionCambiaIVAIncluido(((KeyValuePair<bool, string>)e.AddedItems[0]).Key);
        }
        /// <summary>
        /// Same pattern as above, but only the action text for the IVA-as-cost choice is updated.
        /// </summary>
        private void comboBoxIVAEsCoste_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.actualizarTextoAccionCambiaIVAEsCosto(((KeyValuePair<bool, string>)e.AddedItems[0]).Key);
        }

        /// <summary>
        /// Each Checked/Unchecked pair sets one view model flag to true or false, keeping it in
        /// step with its check box.
        /// </summary>
        private void checkMostrarColumnaLineaPedidoParcial_Checked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaPedidoParcial = true;
        }

        private void checkMostrarColumnaLineaPedidoParcial_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaPedidoParcial = false;
        }

        private void checkMostrarColumnaLineaPedidoIncoterm_Checked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaIncoterm = true;
        }

        private void checkMostrarColumnaLineaPedidoIncoterm_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaIncoterm = false;
        }

        private void checkMostrarColumnaLineaCompraLote_Checked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaCompraLote = true;
        }

        private void checkMostrarColumnaLineaCompraLote_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaCompraLote = false;
        }

        private void checkMostrarColumnaLineaCompraUbicacion_Checked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaCompraUbicacion = true;
        }

        private void checkMostrarColumnaLineaCompraUbicacion_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaCompraUbicacion = false;
        }

        private void checkMostrarColumnaLineaCompraReferencia1_Checked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaCompraReferencia1 = true;
        }

        private void checkMostrarColumnaLineaCompraReferencia1_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.MostrarColumnaLineaCompraReferencia1 = false;
        }
        #endregion
    }
}
