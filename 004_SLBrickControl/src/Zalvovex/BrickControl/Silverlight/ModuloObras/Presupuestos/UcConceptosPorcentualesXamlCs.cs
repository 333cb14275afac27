using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Utility;
using Zalvovex.BrickControl.Util.Constantes;
using FirstFloor.Documents.Controls;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcConceptosPorcentuales : UserControl
    {
        private ConceptosPorcentualesViewModel vm;

        public bool IsSuccess { get { return vm.IsSuccess; } }
        
        /// <summary>
        /// Constructor que inicializa la interfaz solo con el viewmodel.
        /// </summary>
        public UcConceptosPorcentuales()
        {
            initialize();
        }
        
        /// <summary>
        /// Constructor que se utiliza para aplicar los conceptos porcentuales a un presupuesto una vez se ha realizado la ediciÃ³n de precios.
        /// </summary>
        /// <param name="codProyecto">Código del proyecto sobre el que se aplicarán los conceptos porcentuales.</param>
        /// <param name="codPresupuesto">Código del presupuesto sobre el que se aplicarán los conceptos porcentuales.</param>
        /// <param name="digitosPCosto">Dígitos del precio de costo.</param>
        /// <param name="digitosPVenta">Dígitos del precio de venta.</param>
        public UcConceptosPorcentuales(string codProyecto, string codPresupuesto, int digitosPCosto, int digitosPVenta)
        {
            initialize(codProyecto, codPresupuesto, digitosPCosto, digitosPVenta);
        }

        /// <summary>
        /// Inicializa todo lo relacionado con los conceptos porcentuales.
        /// </summary>
        /// <param name="codProyecto">Código del proyecto sobre el que se aplicarán los conceptos porcentuales.</param>
        /// <param name="codPresupuesto">Código del presupuesto sobre el que se aplicarán los conceptos porcentuales.</param>
        /// <param name="digitosPCosto">Dígitos del precio de costo.</param>
        /// <param name="digitosPVenta">Dígitos del precio de venta.</param>
        private void initialize(string codProyecto = "", string codPresupuesto = "", int digitosPCosto = 2, int digitosPVenta = 2)
        {
            InitializeComponent();

            this.Loaded+=new RoutedEventHandler(UcConceptosPorcentuales_Loaded);

            xamGridConceptos.RowEnteringEditMode += new EventHandler<Infragistics.Controls.Grids.BeginEditingRowEventArgs>(XamGridConceptos_RowEnteringEditMode);

            vm = this.Resources["ViewModel"] as ConceptosPorcentualesViewModel;
            vm.init(this.Dispatcher);
            vm.CodProyecto = codProyecto;
            vm.CodPresupuesto = codPresupuesto;
            vm.DigitosPCosto = digitosPCosto;
            vm.DigitosPVenta = digitosPVenta;

            if (!string.IsNullOrWhiteSpace(codProyecto))
            {
                vm.EmptyGrid += new EventHandler<EventArgs>(ViewModel_EmptyGrid);
                vm.ConfirmProcess += new EventHandler<EventArgs>(ViewModel_ConfirmProcess);
                vm.SuccessProcess += new EventHandler<EventArgs>(ViewModel_SuccessProcess);
                vm.ConfirmTasks += new EventHandler<EventArgs>(ViewModel_ConfirmTasks);
            }
        }

        /// <summary>
        /// Método que inicializa el grid manager de conceptos porcentuales e inconsistencias y realiza la primera carga de los datos y las inconsistencias.
        /// </summary>
        private void UcConceptosPorcentuales_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Estilizar.recorrerControles(this.Content);

                vm.GrdMgrConceptosPorc = new GridManager(xamGridConceptos);
                vm.initGrdMgrConceptosPorc();
                vm.loadConceptosPorcentuales();
 
                vm.GrdMgrInconsistencias = new GridManager(xamGridInconsistencias);
                vm.initGrdMgrInconsistencias();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Método que se ejecuta cuando se empieza a agregar un nuevo registro. Sirve para asignar los valores por defecto a cada uno de los campos del nuevo registro.
        /// </summary>
        /// <param name="sender">Grid que lanza el evento.</param>
        /// <param name="e">Fila para la que se empieza a agregar el nuevo registro.</param>
        private void XamGridConceptos_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setDefaultValues(((Infragistics.Controls.Grids.RowBase)e.Row).Data);                   
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        private void ViewModel_EmptyGrid(object sender, EventArgs e)
        {
            try
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Debe crear al menos un concepto porcentual."), InformMessageType.Info, InformMessageButton.OK).Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ViewModel_ConfirmProcess(object sender, EventArgs e)
        {
            try
            {

                ChWinZalvovexMessageBox MsgBox = new ChWinZalvovexMessageBox(Translator.Translate("Pregunta"), Translator.Translate("¿Está seguro que quiere actualizar los precios de venta de todo el presupuesto aplicando los conceptos porcentuales definidos?"), InformMessageType.Question, InformMessageButton.YesNo);

                MsgBox.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result)
                {
                    if (result == MessageBoxResult.OK)
                    {
                        vm.aplicarConceptosPorcentuales2();
                    }
                    else
                    {
                        ((ChildWindow)this.Parent).DialogResult = false;
                    }
                };

                MsgBox.Show();
                
                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ViewModel_SuccessProcess(object sender, EventArgs e)
        {
            try
            {
                ChWinZalvovexMessageBox MsgBox = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Ajuste finalizado"), InformMessageType.Info, InformMessageButton.OK);

                MsgBox.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result)
                {
                    ((ChildWindow)this.Parent).DialogResult = true;
                };

                MsgBox.Show();
                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ViewModel_ConfirmTasks(object sender, EventArgs e)
        {
            try
            {

                ChWinZalvovexMessageBox MsgBox = new ChWinZalvovexMessageBox(Translator.Translate("Pregunta"), Translator.Translate("¿Está seguro que quiere actualizar los precios de venta?"), InformMessageType.Question, InformMessageButton.YesNo);

                MsgBox.OnChWinZalvovexMessageBoxClosed += delegate(MessageBoxResult result)
                {
                    if (result == MessageBoxResult.OK)
                    {
                        vm.aplicarConceptosPorcentualesEnTareas(sender as BusinessContainer<Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.Descompuesto>);
                    }
                };

                MsgBox.Show();
                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void xamGridConceptos_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "Acumula")
            {
                var conceptoPorcentual = vm.GrdMgrConceptosPorc.GetSelectedObject() as Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.ConceptoPorcentual;

                if (conceptoPorcentual != null)
                {
                    if (conceptoPorcentual.Acumula)
                    {
                        if (string.IsNullOrEmpty(conceptoPorcentual.Formula) || string.IsNullOrWhiteSpace(conceptoPorcentual.Formula))
                        {
                            conceptoPorcentual.Formula = "+";
                        }
                    }

                    if (!conceptoPorcentual.Acumula)
			        {
			            conceptoPorcentual.Formula = string.Empty; 
			        }
                    
                }
            }

            if (e.Cell.Column.Key == "Formula" && (((ContentControl)e.Cell.Control).Content as HyperlinkButton).IsMouseOver)
            {
                vm.conceptoPorcentualActual = vm.GrdMgrConceptosPorc.GetSelectedObject() as Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.ConceptoPorcentual;
                if (vm.conceptoPorcentualActual.Acumula)
                {
                    vm.obtenerConceptosPosiblesFormula(vm.conceptoPorcentualActual);

                    UcConceptosPorcentualesFormula formula = new UcConceptosPorcentualesFormula(vm.conceptoPorcentualActual, vm.conceptosPosiblesFormula);
                    var formulaChildWindow = new ZalvovexChildWindow(Translator.Translate("Fórmula") + ": " + vm.conceptoPorcentualActual.Descripcion + " (" + vm.conceptoPorcentualActual.IdConcepto + ")", formula);
                    formula.OnSelected += new EventHandler(formula_onselected);
                    formulaChildWindow.Show();
                }
            }
        }

        private void formula_onselected(object sender, EventArgs e)
        {
        }

    }
}
