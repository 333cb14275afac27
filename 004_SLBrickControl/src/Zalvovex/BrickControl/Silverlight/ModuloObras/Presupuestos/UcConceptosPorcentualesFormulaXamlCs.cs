/*
 * Hosts the grid for editing the formula of one percentage concept inside a child window. The
 * constructor hands the chosen concept and its candidate concepts to the view model taken from the
 * XAML resources, and on Loaded a grid manager is attached and filled. Applying the formula passes
 * OnSelected to the view model; when the view model raises AplicaFormula, the parent child window
 * closes with a true result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcConceptosPorcentualesFormula : UserControl
    {
        private ConceptosPorcentualesFormulaViewModel vm;

        public event EventHandler OnSelected;

        public UcConceptosPorcentualesFormula(ConceptoPorcentual conceptoSeleccionado, BusinessContainer<ConceptoPorcentual> conceptosPosibles)
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(UcConceptosPorcentualesFormulas_Loaded);
            vm = this.Resources["ViewModel"] as ConceptosPorcentualesFormulaViewModel;
            vm.conceptoPorcentualActual = conceptoSeleccionado;
            vm.conceptosPosibles = conceptosPosibles;
            vm.AplicaFormula += new EventHandler(aplica_formula);
        }

        private void UcConceptosPorcentualesFormulas_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Estilizar.recorrerControles(this.Content);

                // The grid manager must be assigned before the init and load calls, which work
                // through it; any failure here is reported through InformException rather than
                // thrown.
                vm.GrdMgrConceptosPorcFormulas = new GridManager(xamGridConceptosFormulas);
                vm.initGrdMgrConceptosPorcFormulas();
                vm.loadConceptosPorcentualesFormulas();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void btnAplicarFormula_Click(object sender, RoutedEventArgs e)
        {
            vm.actualizarFormulaEnConceptoPorcentual(this.OnSelected);
        }

        /// <summary>
        /// The parent must be a ChildWindow, otherwise this cast throws.
        /// </summary>
        private void aplica_formula(object sender, EventArgs e)
        {
            ((ChildWindow)this.Parent).DialogResult = true;
        }
    }
}
