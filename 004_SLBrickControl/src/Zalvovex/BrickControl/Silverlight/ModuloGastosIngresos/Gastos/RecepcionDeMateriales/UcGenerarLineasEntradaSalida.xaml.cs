/*
 * A dialog user control for choosing an origin warehouse (company, branch or project), loading its
 * stock into an Infragistics grid and entering quantities in the Retirar column. The constructor
 * wires events and initializes the view model. The first Loaded builds the GridManager, and the
 * host then calls objectToScreen with the receipt context, which presets the filters. Origin
 * radios and pickers keep vm.Origen in sync, and Search loads stock for the chosen warehouse.
 * Accept checks the project, raises OnAceptar with the view model's selected lines and closes a
 * hosting ChildWindow; most handlers report exceptions through vm.InformException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Almacenes;
using System.ServiceModel;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcGenerarLineasEntradaSalida : UserControl, IUserControlManager
    {
        #region Declaracion de Variables
        /// <summary>
        /// Comes from the XAML resources, so it is shared with the bindings declared there.
        /// </summary>
        GenerarLineasEntradaSalidaViewModel vm ;
        bool isLoaded;
        
        #endregion

        /// <summary>
        /// Raised by Aceptar_Click before the dialog closes, carrying
        /// vm.LineasEntradaSalidaSeleccionadas.
        /// </summary>
        public event EventHandler<EntradasalidaArgs> OnAceptar;
        #region Constructor, Metodos de Inicialización
        /// <summary>
        /// A width or height of 0 means the size from XAML is kept.
        /// </summary>
        public UcGenerarLineasEntradaSalida(double width = 0, double height = 0)
        {
            if (width != 0)
                this.Width = width;

            if (height != 0)
                this.Height = height;
            
            InitializeComponent();

            // Resources are only populated by InitializeComponent, so the view model is read after
            // it; ScreenId is still unset when vm.init runs, since object initializers run after
            // the constructor.
            this.vm = (GenerarLineasEntradaSalidaViewModel)Resources["ViewModel"];

            //inicializa los eventos
            radioButtonAlmacenDeEmpresaOri.Checked += new RoutedEventHandler(radioButtonTipoAlmacenOri_Checked);
            // The three origin radios share one handler that updates visibility, validation and
            // vm.Origen.
            radioButtonAlmacenDeDelegacionOri.Checked += new RoutedEventHandler(radioButtonTipoAlmacenOri_Checked);
            radioButtonAlmacenDeProyectoOri.Checked += new RoutedEventHandler(radioButtonTipoAlmacenOri_Checked);

            ucCodeDescriptionEmpresaOri.OnSelect += new EventHandler(ucCodeDescriptionEmpresaOri_OnSelect);
            ucCodeDescriptionEmpresaOri.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionEmpresaOri_TextChanged);

            cmbDelegaciones.SelectionChanged += new SelectionChangedEventHandler(CmbDelegaciones_SelectionChanged);

            ucCodeDescriptionObraOri.OnSelect += new EventHandler(ucCodeDescriptionObraOri_OnSelect);
            ucCodeDescriptionObraOri.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(ucCodeDescriptionObraOri_TextChanged);

           
            // Row and cell hooks handle highlighting and validation of the editable Retirar
            // column.
            xamGridEntradaSalida.InitializeRow += new EventHandler<InitializeRowEventArgs>(xamGridEntradaSalida_InitializeRow);
            xamGridEntradaSalida.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(xamGridEntradaSalida_CellExitedEditMode);
            
            //inicializa los comandos
            vm.init(Dispatcher, ScreenId);

            isLoaded = false;
        }

       

        private void xamGridEntradaSalida_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Data rows get the highlight on Retirar; summary rows and rows without data are
                // skipped.
                if ((e.Row as RowBase).Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    (e.Row as RowBase).Cells["Retirar"].Style = this.Resources["CellStyleHighLight"] as Style;
                }
            }
            catch (Exception e1)
            {

                vm.InformException = e1;

            }

        }
       
        /// <summary>
        /// Validates Retirar after an edit, reading the line from vm.LineaSeleccionada rather than
        /// from the edited cell's row.
        /// </summary>
        private void xamGridEntradaSalida_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if (((Cell)e.Cell).Column.Key == "Retirar")
                {
                    if (vm.LineaSeleccionada != null)
                    {
                        Zalvovex.Renrerix.Core.Almacenes.Almacenes.ArticuloStockInfo selectedItem = vm.LineaSeleccionada;
                        // A quantity equal to stock is allowed: Retirar 10 with stock 10 keeps the
                        // highlight, while 12 with stock 10 gets the negative-stock style and a
                        // warning. The value itself is kept either way.
                        if (selectedItem.Retirar > selectedItem.CantidadEnStock)
                        {
                            ((Cell)e.Cell).Style = Application.Current.Resources["CellStyleStockNegativo"] as Style;
                            new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("La cantidad a retirar supera la cantidad en stock."), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Warning, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
                        }
                        else
                        {
                            ((Cell)e.Cell).Style = this.Resources["CellStyleHighLight"] as Style;
                        }
                    }
                }
             
            }
            catch (Exception e1)
            {

                vm.InformException = e1;

            }
        }
        #endregion
        
        /// <summary>
        /// The grid manager is created only on the first Loaded, after the grid exists, and
        /// initGrid needs GrdMgr already assigned.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isLoaded)
                    return;
            
                isLoaded = true;

                regionalizar();
              
                //crea el grid manager
                vm.GrdMgr = new GridManager(xamGridEntradaSalida);
                //inicializa el grid en el vm
                vm.initGrid();

            }
            catch (Exception e1)
            {
                new UcZalvovexMessageBox().showChildWindow(e1.Message);
            }
        }
        #region Métodos Publicos
        /// <summary>
        /// vm.objectToScreen must run first because initFiltros reads vm.OrigenInicial. The
        /// explicit call to the radio handler then applies visibility even when no radio changed
        /// state and so raised no Checked event.
        /// </summary>
        public void objectToScreen(EmpresaBCtl empresa, int codDelegacion, string codProyecto, string codMoneda, DateTime fecha, ProveedorBCtl proveedor, string nroRecepcion)
        {
            vm.objectToScreen(empresa, codDelegacion, codProyecto, codMoneda, fecha, proveedor, nroRecepcion);
            //inicializa filtros
            initFiltros();
            //setea estilos
            radioButtonTipoAlmacenOri_Checked(null, null);
        }
        #endregion
        #region Métodos Privados

        /// <summary>
        /// Presets the filters from the initial origin. A company origin disables the branch radio,
        /// a branch origin locks both the branch combo and the company radio, and a project origin
        /// leaves the choices open. An unknown origin leaves the radios as they are. The company
        /// picker and the date are always locked, and conversion is always checked.
        /// </summary>
        void initFiltros()
        {
            vm.Origen = vm.OrigenInicial;
            switch (vm.Origen)
            {
                case "almacen_de_empresa":
                    radioButtonAlmacenOri.IsChecked = true;
                    radioButtonAlmacenDeEmpresaOri.IsChecked = true;
                    radioButtonAlmacenDeDelegacionOri.IsEnabled = false;
                    break;
                case "almacen_de_delegacion":
                    radioButtonAlmacenOri.IsChecked = true;
                    radioButtonAlmacenDeDelegacionOri.IsChecked = true;
                    cmbDelegaciones.IsEnabled = false;
                    radioButtonAlmacenDeEmpresaOri.IsEnabled = false;
                    break;
                case "almacen_de_proyecto":
                    radioButtonAlmacenOri.IsChecked = true;
                    radioButtonAlmacenDeProyectoOri.IsChecked = true;
                    break;
                default:
                    break;
            }

            ucCodeDescriptionEmpresaOri.IsEnabled = false;
            datePickerFecha.IsEnabled = false;
       
            checkConvertir.IsChecked = true;
        }

        #endregion

        #region Eventos
      
        
        #region Filtros
        #region Buscar

        /// <summary>
        /// A project origin needs a code chosen in the project picker. The selected warehouse info
        /// must be set before loading its stock.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (radioButtonAlmacenDeProyectoOri.IsChecked.Value && !ucCodeDescriptionObraOri.existsSelectedCode())
                {
                    throw new Exception("Proyecto no es válido");
                }

                vm.setAlmacenSeleccionadoInfo();
                vm.loadAlmacenStock();
            }
            catch (Exception e1)
            {
                // IsBusy is reset so a failure in either call does not leave the view model marked
                // busy.
                vm.IsBusy = false;
                vm.InformException = e1;
            }
        }

        #endregion
        #region Cancelar
        private void Cancelar_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window; outside a ChildWindow, Cancel does nothing.
            if (this.Parent is ChildWindow)
            {
                (this.Parent as ChildWindow).DialogResult = false;
            }
        }
        #endregion
        #region Aceptar
       
        private void UserControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }
        #endregion
        #endregion
        #region Aceptar
        /// <summary>
        /// Unlike Search, this checks vm.ObraOriSeleccionada, which the project text-changed
        /// handler clears when the typed text drifts from the selection.
        /// </summary>
        private void Aceptar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (radioButtonAlmacenDeProyectoOri.IsChecked.Value && vm.ObraOriSeleccionada == null)
                {
                    throw new Exception("Proyecto no es válido");
                }

                // If a subscriber throws, the catch below reports it and the window stays open.
                if (OnAceptar != null)
                    OnAceptar(this, new EntradasalidaArgs {LineasEntradaSalidaSeleccionadas = vm.LineasEntradaSalidaSeleccionadas});

                if (this.Parent is ChildWindow)
                {
                    (this.Parent as ChildWindow).DialogResult = true;
                }
            }
            catch (Exception e1)
            {
                vm.InformException = e1;
            }

        }

        #endregion
        /// <summary>
        /// Company and branch origins show the company picker and make it required. Only a branch
        /// origin shows the branch combo, and only a project origin shows the project picker and
        /// requires it.
        /// </summary>
        private void radioButtonTipoAlmacenOri_Checked(object sender, RoutedEventArgs e)
        {
            ucCodeDescriptionEmpresaOri.Visibility = radioButtonAlmacenDeEmpresaOri.IsChecked == true || radioButtonAlmacenDeDelegacionOri.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ucCodeDescriptionEmpresaOri.ValidationType = radioButtonAlmacenDeEmpresaOri.IsChecked == true || radioButtonAlmacenDeDelegacionOri.IsChecked == true ? "Obligatorio" : "";
            cmbDelegaciones.Visibility = radioButtonAlmacenDeDelegacionOri.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ucCodeDescriptionObraOri.Visibility = radioButtonAlmacenDeProyectoOri.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            ucCodeDescriptionObraOri.ValidationType = radioButtonAlmacenDeProyectoOri.IsChecked == true ? "Obligatorio" : "";
         
            // Maps the checked radio to the origin key; if none of the three is checked, vm.Origen
            // keeps its previous value.
            if (radioButtonAlmacenDeEmpresaOri.IsChecked == true)
                vm.Origen = "almacen_de_empresa";
            else if (radioButtonAlmacenDeDelegacionOri.IsChecked == true)
                vm.Origen = "almacen_de_delegacion";
            else if (radioButtonAlmacenDeProyectoOri.IsChecked == true)
                vm.Origen = "almacen_de_proyecto";
        }
        /// <summary>
        /// Picking a company only re-asserts the company origin when that radio is the active one.
        /// </summary>
        private void ucCodeDescriptionEmpresaOri_OnSelect(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonAlmacenDeEmpresaOri.IsChecked == true)
                    vm.Origen = "almacen_de_empresa";
            }
            catch (Exception e1)
            {

                vm.InformException = e1;

            }
        }

        private void ucCodeDescriptionEmpresaOri_TextChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Round-trips the branch code through Convert.ToInt16, so a code outside the 16-bit range
        /// throws and is reported instead of changing the origin.
        /// </summary>
        private void CmbDelegaciones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                vm.EmpresaDelegacion.Codigo = (int)System.Convert.ToInt16(vm.EmpresaDelegacion.Codigo);
                if (radioButtonAlmacenDeDelegacionOri.IsChecked == true)
                    vm.Origen = "almacen_de_delegacion";
            }
            catch (Exception e1)
            {

                vm.InformException = e1;

            }
        }

        /// <summary>
        /// A selection that is not an ObraBCtl is ignored, leaving the previous project in place.
        /// </summary>
        private void ucCodeDescriptionObraOri_OnSelect(object sender, EventArgs e)
        {
            try
            {
                ObraBCtl obra = ucCodeDescriptionObraOri.SelectedObject as ObraBCtl;
                if (obra != null)
                {
                    vm.ObraOriSeleccionada = obra;
                    if (radioButtonAlmacenDeProyectoOri.IsChecked == true)
                        vm.Origen = "almacen_de_proyecto";
                }
            }
            catch (Exception e1)
            {

                vm.InformException = e1;
            }

        }
        private void ucCodeDescriptionObraOri_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the text no longer matches the selected item's string, for example after
                // typing past a chosen project, the selection is cleared so Accept rejects the
                // stale project.
                if (ucCodeDescriptionObraOri.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionObraOri.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionObraOri.AutoCompleteBoxControl.Text)
                    vm.ObraOriSeleccionada = null;
            }
            catch (Exception e1)
            {

                vm.InformException = e1;

            }
        }

        public string ScreenId { get; set; }

        /// <summary>
        /// Releases nothing and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }
        /// <summary>
        /// Unlike the additional-data control, this applies styles without checking the loaded
        /// flag.
        /// </summary>
        public void regionalizar()
        {
            Estilizar.recorrerControles(this.Content);
        }

        #endregion

       
    }
}
