/*
 * Shows the export options for a price database ("BdP"), a budget ("Pre") or any other entity, and
 * turns the user's choices into an export request. After construction, `activarControles` must be
 * called with the entity code. It hides every option, shows only those for that entity, resizes
 * the control and fills the format list. The checkbox and combo handlers then keep the budget
 * options consistent. On "Impresion" reports they enable or clear dependent levels as their
 * parents change, and on flat files they force a fixed set. The export button copies the view
 * model into an `ExportarEventArgs` and raises `InitExportar`.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Interactions;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public partial class UcExportar : UserControl
    {
        #region Atributos
        /// <summary>
        /// View model taken from the XAML resources; every handler reads and writes the export
        /// options through it.
        /// </summary>
        private ExportarViewModel vm = null;
        /// <summary>
        /// Holds the last request built by the export button; it stays null until the first
        /// accepted click.
        /// </summary>
        private ExportarEventArgs ea = null;
        bool stateButtonExportar = false;
        private string _entidad = string.Empty;
        #endregion Atributos

        #region Propiedades
        /// <summary>
        /// Entity code read by the export button's check. It is separate from the argument given to
        /// `activarControles`, so callers must set both to the same code for the validation to
        /// match the visible layout.
        /// </summary>
        public string Entidad
        {
            get { return _entidad; }
            set { _entidad = value; }
        }
        #endregion Propiedades

        #region Constructor
        public UcExportar()
        {
            InitializeComponent();
            vm = (ExportarViewModel)Resources["ViewModel"];

            button_exportar.IsEnabled = true;

            comboBox_CostoOVenta.ItemsSource = vm.CostoOVentaItems;
            // Both combos start on their first item, so `CostoOVentaCombo` and `TipoInformeCombo`
            // have a key before any handler reads them.
            comboBox_CostoOVenta.SelectedIndex = 0;

            comboBox_TipoInforme.ItemsSource = vm.TipoInformeItems;
            comboBox_TipoInforme.SelectedIndex = 0;

            ea = null;
            
            Estilos.Estilizar.recorrerControles(this.Content);
        }
        #endregion Constructor

        #region Métodos
        /// <summary>
        /// Lays the control out for one entity code. Everything is collapsed first and then only
        /// that entity's controls are shown, so calling it again with another code leaves nothing
        /// from the previous layout visible.
        /// </summary>
        public void activarControles(string entidad)
        {
            #region ControlesVisibles
            lblBaseDatosPrecios.Visibility = Visibility.Collapsed;
            ucCodeDescriptionBasePrecio.Visibility = Visibility.Collapsed;

            lblProyecto.Visibility = Visibility.Collapsed;
            ucCodeDescriptionProyecto.Visibility = Visibility.Collapsed;

            lblPresupuesto.Visibility = Visibility.Collapsed;
            ucCodeDescriptionPresupuesto.Visibility = Visibility.Collapsed;

            label_Tipo.Visibility = Visibility.Collapsed;

            lblDatosAExportar.Visibility = Visibility.Collapsed;
            checkCapitulos.Visibility = Visibility.Collapsed;
            checkUnidadesObra.Visibility = Visibility.Collapsed;
            checkSubdescompuestos.Visibility = Visibility.Collapsed;
            checkUnitarios.Visibility = Visibility.Collapsed;
            checkDescripcionesLargasUnidadesObra.Visibility = Visibility.Collapsed;
            checkDescripcionesLargasSubdescompuestos.Visibility = Visibility.Collapsed;
            checkDescripcionesLargasUnitarios.Visibility = Visibility.Collapsed;
            checkLineasMedicion.Visibility = Visibility.Collapsed;
            checkFormulasExcel.Visibility = Visibility.Collapsed;
            checkDatosExternos.Visibility = Visibility.Collapsed;

            label_Tipo.Visibility = Visibility.Collapsed;
            comboBox_TipoInforme.Visibility = Visibility.Collapsed;

            label_CostoOVenta.Visibility = Visibility.Collapsed;
            comboBox_CostoOVenta.Visibility = Visibility.Collapsed;
            #endregion ControlesVisibles

            // Default placement and size, used for any unknown code: button at column 2, row 3,
            // control 300×100.
            button_exportar.SetValue(Grid.ColumnProperty, 2);
            button_exportar.SetValue(Grid.RowProperty, 3);
            this.Width = 300;
            this.Height = 100;
            // Codes are compared exactly and case-sensitively, so "bdp" falls to the generic
            // branch.
            if (entidad == "BdP")
            {
                lblBaseDatosPrecios.Visibility = Visibility.Visible;
                ucCodeDescriptionBasePrecio.Visibility = Visibility.Visible;
                // A price database only adds the database picker, so the button moves down to row
                // 5 and the height grows from 100 to 130.
                button_exportar.SetValue(Grid.RowProperty, 5);
                this.Height = 130;
                comboBox_formato.ItemsSource = vm.FormatosItems;
                comboBox_formato.SelectedIndex = 0;
            }
            else if (entidad == "Pre")
            {
                comboBox_TipoInforme.Visibility = Visibility.Visible;

                lblProyecto.Visibility = Visibility.Visible;
                ucCodeDescriptionProyecto.Visibility = Visibility.Visible;

                lblPresupuesto.Visibility = Visibility.Visible;
                ucCodeDescriptionPresupuesto.Visibility = Visibility.Visible;

                label_Tipo.Visibility = Visibility.Visible;

                lblDatosAExportar.Visibility = Visibility.Visible;
                checkCapitulos.Visibility = Visibility.Visible;
                checkUnidadesObra.Visibility = Visibility.Visible;
                checkSubdescompuestos.Visibility = Visibility.Visible;
                checkUnitarios.Visibility = Visibility.Visible;
                checkDescripcionesLargasUnidadesObra.Visibility = Visibility.Visible;
                checkDescripcionesLargasSubdescompuestos.Visibility = Visibility.Visible;
                checkDescripcionesLargasUnitarios.Visibility = Visibility.Visible;
                checkLineasMedicion.Visibility = Visibility.Visible;
                checkFormulasExcel.Visibility = Visibility.Visible;
                checkDatosExternos.Visibility = Visibility.Visible;

                label_CostoOVenta.Visibility = Visibility.Visible;
                comboBox_CostoOVenta.Visibility = Visibility.Visible;

                // Budget export starts with only work units, their long descriptions, measurement
                // lines, Excel formulas and external data editable. The levels below work units
                // stay locked until the report-type and cost/sale handlers unlock them.
                checkCapitulos.IsEnabled = false;
                checkSubdescompuestos.IsEnabled = false;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = false;
                checkUnitarios.IsEnabled = false;
                checkDescripcionesLargasUnitarios.IsEnabled = false;
                // Initial budget selection: chapters, work units, their long descriptions and
                // Excel formulas on, everything else off.
                vm.Capitulos = true;
                vm.UnidadesObra = true;
                vm.Subdescompuestos = false;
                vm.Unitarios = false;
                vm.DescripcionesLargasUnidadesObra = true;
                vm.DescripcionesLargasSubdescompuestos = false;
                vm.DescripcionesLargasUnitarios = false;
                vm.LineasMedicion = false;
                vm.FormulasExcel = true;
                vm.DatosExternos = false;

                // The budget layout has many more rows, so the button goes to column 4, row 15 and
                // the control grows to 650×270.
                button_exportar.SetValue(Grid.ColumnProperty, 4);
                button_exportar.SetValue(Grid.RowProperty, 15);
                this.Width = 650;
                this.Height = 270;
                // Budgets get their own format list; both other branches use `vm.FormatosItems`.
                comboBox_formato.ItemsSource = vm.FormatosItemsPresupuesto;
                comboBox_formato.SelectedIndex = 0;
            }
            else
            {
                comboBox_formato.ItemsSource = vm.FormatosItems;
                comboBox_formato.SelectedIndex = 0;
            }
        }
        #endregion Métodos

        #region Eventos
        /// <summary>
        /// Builds an export request from the current view model and raises `InitExportar`.
        /// </summary>
        private void button_exportar_Click(object sender, RoutedEventArgs e)
        {
            // The only case that blocks the export is entity "BdP" with an empty price database
            // id. "Pre" and every other code always pass. For example, with `_entidad` "BdP" and
            // no database chosen, clicking does nothing.
            if ((_entidad.Equals("BdP") && (!string.IsNullOrEmpty(vm.IdBaseDatosPrecios))) ||
                _entidad.Equals("Pre") ||
                (!_entidad.Equals("Pre") && (!_entidad.Equals("BdP"))))
            {
                ea = new ExportarEventArgs();
                // Formats, cost/sale and report type are sent as the keys of the selected combo
                // items, not as the items themselves.
                ea.Formato = vm.Formato.Key;
                ea.IdBaseDatosPrecios = vm.IdBaseDatosPrecios;
                ea.IdProyecto = vm.IdProyecto;
                ea.IdPresupuesto = vm.IdPresupuesto;
                ea.Capitulos = vm.Capitulos;
                ea.UnidadesObra = vm.UnidadesObra;
                ea.Subdescompuestos = vm.Subdescompuestos;
                ea.Unitarios = vm.Unitarios;
                ea.DescripcionesLargasUnidadesObra = vm.DescripcionesLargasUnidadesObra;
                ea.DescripcionesLargasSubdescompuestos = vm.DescripcionesLargasSubdescompuestos;
                ea.DescripcionesLargasUnitarios = vm.DescripcionesLargasUnitarios;
                ea.LineasMedicion = vm.LineasMedicion;
                ea.FormulasExcel = vm.FormulasExcel;
                ea.DatosExternos = vm.DatosExternos;
                ea.CostoOVenta = vm.CostoOVentaCombo.Key;
                ea.TipoInforme = vm.TipoInformeCombo.Key;
                // Raised only when someone has subscribed, and with a null sender.
                if (InitExportar != null)
                    InitExportar(null, ea);
            }
        }

        /// <summary>
        /// Raised with the filled request when an export is accepted; the subscriber performs the
        /// actual export.
        /// </summary>
        public event EventHandler<ExportarEventArgs> InitExportar;

        /// <summary>
        /// Switches the option rules between the two report types. Any other key leaves the
        /// controls as they are.
        /// </summary>
        private void comboBox_TipoInforme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                checkCapitulos.IsEnabled = false;
                checkUnidadesObra.IsEnabled = true;
                checkSubdescompuestos.IsEnabled = false;
                checkUnitarios.IsEnabled = false;
                checkDescripcionesLargasUnidadesObra.IsEnabled = true;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = false;
                checkDescripcionesLargasUnitarios.IsEnabled = false;
                // Print-file defaults: chapters, work units and their long descriptions on, lower
                // levels and measurement lines off.
                vm.Capitulos = true;
                vm.UnidadesObra = true;
                vm.Subdescompuestos = false;
                vm.Unitarios = false;
                vm.DescripcionesLargasUnidadesObra = true;
                vm.DescripcionesLargasSubdescompuestos = false;
                vm.DescripcionesLargasUnitarios = false;
                vm.LineasMedicion = false;
                checkFormulasExcel.Visibility = System.Windows.Visibility.Visible;
                checkDatosExternos.Visibility = System.Windows.Visibility.Visible;
                label_CostoOVenta.Visibility = System.Windows.Visibility.Visible;
                comboBox_CostoOVenta.Visibility = System.Windows.Visibility.Visible;

                // Re-applies the cost/sale rules after the defaults. With "Costo" selected, this
                // turns sub-breakdowns and unit items back on and unlocks them; with "Venta" they
                // stay off and locked.
                this.comboBox_CostoOVenta_Changed();

                checkLineasMedicion.IsEnabled = true;
            }
            else if (vm.TipoInformeCombo.Key == TipoInforme.FicheroPlano)
            {
                // A flat file always carries every level and long description, so all of those are
                // locked on. Measurement lines are locked off, and the Excel, external-data and
                // cost/sale options are hidden.
                checkCapitulos.IsEnabled = false;
                checkUnidadesObra.IsEnabled = false;
                checkSubdescompuestos.IsEnabled = false;
                checkUnitarios.IsEnabled = false;
                checkDescripcionesLargasUnidadesObra.IsEnabled = false;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = false;
                checkDescripcionesLargasUnitarios.IsEnabled = false;
                vm.Capitulos = true;
                vm.UnidadesObra = true;
                vm.Subdescompuestos = true;
                vm.Unitarios = true;
                vm.DescripcionesLargasUnidadesObra = true;
                vm.DescripcionesLargasSubdescompuestos = true;
                vm.DescripcionesLargasUnitarios = true;
                vm.LineasMedicion = false;
                checkFormulasExcel.Visibility = System.Windows.Visibility.Collapsed;
                checkDatosExternos.Visibility = System.Windows.Visibility.Collapsed;
                label_CostoOVenta.Visibility = System.Windows.Visibility.Collapsed;
                comboBox_CostoOVenta.Visibility = System.Windows.Visibility.Collapsed;

                checkLineasMedicion.IsEnabled = false;
            }
        }

        private void checkUnidadesObra_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// In print-file mode, locks unit items and clears them whenever sub-breakdowns are off,
        /// and unlocks them when sub-breakdowns are on.
        /// </summary>
        private void checkSubdescompuestos_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                if (!vm.Subdescompuestos)
                {
                    checkUnitarios.IsEnabled = false;
                    vm.Unitarios = false;
                }
                else
                {
                    if (vm.Subdescompuestos)
                    {
                        checkUnitarios.IsEnabled = true;
                    }
                }
            }
        }



        /// <summary>
        /// Checking work units unlocks their long descriptions and measurement lines in print-file
        /// mode. Sub-breakdowns are unlocked only when "Costo" is selected, so sale reports never
        /// reach the lower levels.
        /// </summary>
        private void checkUnidadesObra_Checked(object sender, RoutedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                checkDescripcionesLargasUnidadesObra.IsEnabled = true;
                checkLineasMedicion.IsEnabled = true;
                if (vm.CostoOVentaCombo.Key == CostoOVenta.Costo)
                {
                    checkSubdescompuestos.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Unchecking work units clears and locks everything that depends on them. This keeps the
        /// rule that no lower level is exported without its parent.
        /// </summary>
        private void checkUnidadesObra_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                checkSubdescompuestos.IsEnabled = false;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = false;
                checkUnitarios.IsEnabled = false;
                checkDescripcionesLargasUnidadesObra.IsEnabled = false;
                checkLineasMedicion.IsEnabled = false;
                vm.Subdescompuestos = false;
                vm.DescripcionesLargasSubdescompuestos = false;
                vm.Unitarios = false;
                vm.DescripcionesLargasUnidadesObra = false;
                vm.LineasMedicion = false;
            }
        }

        /// <summary>
        /// Checking sub-breakdowns also checks and unlocks unit items and unlocks the sub-breakdown
        /// long descriptions.
        /// </summary>
        private void checkSubdescompuestos_Checked(object sender, RoutedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                checkUnitarios.IsEnabled = true;
                vm.Unitarios = true;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = true;
            }
        }

        /// <summary>
        /// Unchecking sub-breakdowns clears unit items and the sub-breakdown long descriptions, and
        /// locks the latter.
        /// </summary>
        private void checkSubdescompuestos_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                vm.Unitarios = false;
                vm.DescripcionesLargasSubdescompuestos = false;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = false;
            }
        }

        /// <summary>
        /// Unit items need their parent level, so checking them forces sub-breakdowns on and
        /// unlocks the unit-item long descriptions.
        /// </summary>
        private void checkUnitarios_Checked(object sender, RoutedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                vm.Subdescompuestos = true;
                checkDescripcionesLargasUnitarios.IsEnabled = true;
            }
        }

        /// <summary>
        /// Unchecking unit items clears their long descriptions and also clears sub-breakdowns,
        /// mirroring the forced link set when they are checked.
        /// </summary>
        private void checkUnitarios_Unchecked(object sender, RoutedEventArgs e)
        {
            if (vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                checkDescripcionesLargasUnitarios.IsEnabled = false;
                vm.DescripcionesLargasUnitarios = false;
                vm.Subdescompuestos = false;
            }
        }

        private void comboBox_CostoOVenta_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.comboBox_CostoOVenta_Changed();
        }
        /// <summary>
        /// Shared by the combo event and the report-type handler. It resets the level options
        /// according to the cost/sale key, and any other key changes nothing.
        /// </summary>
        private void comboBox_CostoOVenta_Changed()
        {
            // Cost reports can include every level: the lower levels are unlocked and selected,
            // their long descriptions start off, and measurement lines are cleared.
            if (vm.CostoOVentaCombo.Key == CostoOVenta.Costo)
            {
                checkSubdescompuestos.IsEnabled = true;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = true;
                checkUnitarios.IsEnabled = true;
                checkDescripcionesLargasUnitarios.IsEnabled = true;
                vm.UnidadesObra = true;
                vm.Subdescompuestos = true;
                vm.Unitarios = true;
                vm.DescripcionesLargasUnidadesObra = true;
                vm.DescripcionesLargasSubdescompuestos = false;
                vm.DescripcionesLargasUnitarios = false;
                vm.LineasMedicion = false;
            }
            else if (vm.CostoOVentaCombo.Key == CostoOVenta.Venta)
            {
                // Sale reports stop at work units, so the lower levels and their long descriptions
                // are locked and cleared.
                checkSubdescompuestos.IsEnabled = false;
                checkUnitarios.IsEnabled = false;
                checkDescripcionesLargasSubdescompuestos.IsEnabled = false;
                checkDescripcionesLargasUnitarios.IsEnabled = false;
                vm.UnidadesObra = true;
                vm.Subdescompuestos = false;
                vm.Unitarios = false;
                vm.DescripcionesLargasUnidadesObra = true;
                vm.DescripcionesLargasSubdescompuestos = false;
                vm.DescripcionesLargasUnitarios = false;
                vm.LineasMedicion = false;
            }
        }
        #endregion Eventos
    }
}
