/*
 * A Silverlight user control that collects export settings for one budget and hands them to a
 * subscriber through the InitExportar event. The constructor fills the combo boxes from lists on
 * the ExportarViewModel held in the control's resources, copies the project and budget codes from
 * the given budget, and starts in the full Excel layout. Changing the format switches between that
 * layout and a compact one that hides every detail option. The report-type, cost-or-sale and
 * checkbox handlers enable, disable and set the include flags on the view model so that dependent
 * options move together. Clicking export copies every view model value into a new
 * ExportarEventArgs and raises the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcExportar : UserControl
    {
        /// <summary>
        /// Raised from the export click with a null sender and the collected settings; nothing is
        /// raised while no handler is attached.
        /// </summary>
        public event EventHandler<ExportarEventArgs> InitExportar;
        /// <summary>
        /// Holds the include flags that the layout and checkbox handlers set and that the export
        /// click reads back.
        /// </summary>
        private ExportarViewModel vm;
        /// <summary>
        /// Cleared in the constructor and replaced by a fresh object on every export click.
        /// </summary>
        private ExportarEventArgs ea;
        /// <summary>
        /// Format whose layout was applied last, used to skip relayout when the same format is
        /// picked again. It starts as the enum's zero value, not the first item's format, because
        /// the selection handler is attached only after the initial selection.
        /// </summary>
        private FormatoArchivo ultimoFormato;
        /// <summary>
        /// Any exception during setup is passed to NotifyErrorsHelper and swallowed, so the control
        /// can be left partly initialised.
        /// </summary>
        public UcExportar(PresupuestoBCtl presupuesto)
        {
            try
            {
                InitializeComponent();
                // The resource must exist under the key "ViewModel" with this type; otherwise the
                // cast or the next line throws and the catch below handles it.
                vm =
                    (ExportarViewModel)Resources["ViewModel"];
                comboBox_formato.ItemsSource = vm.FormatosItems;
                comboBox_formato.SelectedIndex = 0;
                comboBox_CostoOVenta.ItemsSource = vm.CostoOVentaItems;
                comboBox_CostoOVenta.SelectedIndex = 0;

                comboBox_TipoInforme.ItemsSource = vm.TipoInformeItems;
                comboBox_TipoInforme.SelectedIndex = 0;

                comboBox_version.ItemsSource = vm.TipoArchivoItems;
                comboBox_version.SelectedIndex = 0;

                // These codes are only displayed (the fields are disabled in the Excel layout) and
                // are forwarded unchanged on export.
                vm.IdProyecto = presupuesto.ObrCod;
                vm.IdPresupuesto = presupuesto.TPreCod;

                // Subscribed after the initial SelectedIndex so that setting it does not run the
                // handler; the Excel layout is applied explicitly below instead.
                comboBox_formato.SelectionChanged += comboBox_formato_SelectionChanged;
                ea = null;
                Estilizar.recorrerControles(Content);
                // The Excel layout is applied whatever format the list puts first.
                activarControlesFormatoExcel();
            }
            catch (Exception ex)
            { NotifyErrorsHelper.NotifyException(ex); }
        }

        /// <summary>
        /// Shows every export option, keeps the project and budget fields read-only, and resets the
        /// include flags to the Excel defaults: chapters, work units, their long descriptions and
        /// Excel formulas on, everything else off. It does not reset the report type or
        /// cost-or-sale selections, so those combos keep their current items while the flags return
        /// to these defaults.
        /// </summary>
        public void activarControlesFormatoExcel()
        {
            label_Version.Visibility = Visibility.Visible;
            comboBox_version.Visibility = Visibility.Visible;
            comboBox_TipoInforme.Visibility = Visibility.Visible;

            lblProyecto.Visibility = Visibility.Visible;
            ucCodeDescriptionProyecto.Visibility = Visibility.Visible;
            ucCodeDescriptionProyecto.IsEnabled = false;

            lblPresupuesto.Visibility = Visibility.Visible;
            ucCodeDescriptionPresupuesto.Visibility = Visibility.Visible;
            ucCodeDescriptionPresupuesto.IsEnabled = false;

            label_Tipo.Visibility = System.Windows.Visibility.Visible;

            lblDatosAExportar.Visibility = Visibility.Visible;
            checkCapitulos.Visibility = System.Windows.Visibility.Visible;
            checkUnidadesObra.Visibility = System.Windows.Visibility.Visible;
            checkSubdescompuestos.Visibility = System.Windows.Visibility.Visible;
            checkUnitarios.Visibility = System.Windows.Visibility.Visible;
            checkDescripcionesLargasUnidadesObra.Visibility = System.Windows.Visibility.Visible;
            checkDescripcionesLargasSubdescompuestos.Visibility = System.Windows.Visibility.Visible;
            checkDescripcionesLargasUnitarios.Visibility = System.Windows.Visibility.Visible;
            checkLineasMedicion.Visibility = System.Windows.Visibility.Visible;
            checkFormulasExcel.Visibility = System.Windows.Visibility.Visible;
            checkDatosExternos.Visibility = System.Windows.Visibility.Visible;

            label_CostoOVenta.Visibility = System.Windows.Visibility.Visible;
            comboBox_CostoOVenta.Visibility = System.Windows.Visibility.Visible;

            // Chapters stay locked on, and the subcomponent and unit options start locked until
            // the cost choice or a work-units check unlocks them.
            checkCapitulos.IsEnabled = false;
            checkSubdescompuestos.IsEnabled = false;
            checkDescripcionesLargasSubdescompuestos.IsEnabled = false;
            checkUnitarios.IsEnabled = false;
            checkDescripcionesLargasUnitarios.IsEnabled = false;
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

            // Places the export button below the full option grid and enlarges the control to fit
            // it.
            button_exportar.SetValue(Grid.ColumnProperty, 4);
            button_exportar.SetValue(Grid.RowProperty, 15);
            this.Width = 650;
            this.Height = 300;
        }

        /// <summary>
        /// Collapses every option except the format selector and the export button and shrinks the
        /// control to 450 by 100. It leaves the view model flags untouched, so an export in this
        /// layout still carries whatever flags were last set.
        /// </summary>
        public void activarControlesFormatoBC3()
        {
            label_Version.Visibility = System.Windows.Visibility.Collapsed;
            comboBox_version.Visibility = System.Windows.Visibility.Collapsed;
            comboBox_TipoInforme.Visibility = System.Windows.Visibility.Collapsed;

            lblProyecto.Visibility = System.Windows.Visibility.Collapsed;
            ucCodeDescriptionProyecto.Visibility = System.Windows.Visibility.Collapsed;
            lblPresupuesto.Visibility = System.Windows.Visibility.Collapsed;
            ucCodeDescriptionPresupuesto.Visibility = System.Windows.Visibility.Collapsed;
            label_Tipo.Visibility = System.Windows.Visibility.Collapsed;

            lblDatosAExportar.Visibility = System.Windows.Visibility.Collapsed;
            checkCapitulos.Visibility = System.Windows.Visibility.Collapsed;
            checkUnidadesObra.Visibility = System.Windows.Visibility.Collapsed;
            checkSubdescompuestos.Visibility = System.Windows.Visibility.Collapsed;
            checkUnitarios.Visibility = System.Windows.Visibility.Collapsed;
            checkDescripcionesLargasUnidadesObra.Visibility = System.Windows.Visibility.Collapsed;
            checkDescripcionesLargasSubdescompuestos.Visibility = System.Windows.Visibility.Collapsed;
            checkDescripcionesLargasUnitarios.Visibility = System.Windows.Visibility.Collapsed;
            checkLineasMedicion.Visibility = System.Windows.Visibility.Collapsed;
            checkFormulasExcel.Visibility = System.Windows.Visibility.Collapsed;
            checkDatosExternos.Visibility = System.Windows.Visibility.Collapsed;

            label_CostoOVenta.Visibility = System.Windows.Visibility.Collapsed;
            comboBox_CostoOVenta.Visibility = System.Windows.Visibility.Collapsed;

            button_exportar.SetValue(Grid.ColumnProperty, 3);
            button_exportar.SetValue(Grid.RowProperty, 3);
            this.Width = 450;
            this.Height = 100;
        }

        private void disableButtons()
        {
            this.button_exportar.IsEnabled = false;
        }

        private void enableButtons()
        {
            this.button_exportar.IsEnabled = true;
        }

        /// <summary>
        /// Reads the format from the view model rather than from the event arguments and rebuilds
        /// the layout only when the format changed, for example Excel to BC3 collapses the options,
        /// while BC3 to BC3 does nothing.
        /// </summary>
        private void comboBox_formato_SelectionChanged(object sender,
            SelectionChangedEventArgs e)
        {
            try
            {
                if (!vm.Formato.Key.Equals(ultimoFormato))
                {
                    switch (vm.Formato.Key)
                    {
                        case FormatoArchivo.Excel:
                            {
                                activarControlesFormatoExcel();
                                enableButtons();
                                break;
                            }
                        // BC3 and Datatable_Excel share the compact layout and keep export
                        // enabled.
                        case FormatoArchivo.BC3:
                        case FormatoArchivo.Datatable_Excel:
                            activarControlesFormatoBC3();
                            enableButtons();
                            break;
                        // For Otro the compact layout is shown and export is disabled until
                        // another format is picked, since every other case re-enables the button;
                        // an information box is shown to the user.
                        case FormatoArchivo.Otro:
                            {
                                activarControlesFormatoBC3();
                                disableButtons();
                                string titulo = Translator.Translate("Información");
                                string mensaje =
                                    Translator.Translate("Si conoces algún formato estándar de intercambio de Presupuestos/Bases de Datos de Precios, por favor coméntanoslo en nuestro apartado 'Sugerencias'");

                                new ChWinZalvovexMessageBox(titulo, mensaje, Util.Constantes.InformMessageType.Info,
                                    Util.Constantes.InformMessageButton.Ok)
                                  .Show();

                                break;
                            }
                    }
                }
                // Recorded after the switch on every call, so the next comparison is against the
                // latest selection; if the switch throws, this line is skipped and the old value
                // stays.
                ultimoFormato = vm.Formato.Key;
            }
            catch (Exception ex) { NotifyErrorsHelper.NotifyException(ex); }
        }

        /// <summary>
        /// Takes a snapshot of the current settings; Tipo comes from the version combo, and hidden
        /// options are copied as well with their last values.
        /// </summary>
        private void button_exportar_Click(object sender, RoutedEventArgs e)
        {
            ea = new ExportarEventArgs();
            ea.Formato = vm.Formato.Key;
            ea.Tipo = vm.VersionFormato.Key;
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

            if (InitExportar != null)
            {
                InitExportar(null, ea);
            }
        }

        /// <summary>
        /// Sets the option rules for the chosen report type; keys other than the two handled here
        /// change nothing. For a print file, chapters are fixed on, work units and their long
        /// descriptions stay editable, subcomponents and units are locked off, and the Excel-only
        /// options are shown. For a flat file, every structural flag is forced on and locked,
        /// measurement lines are locked off, and the Excel-only options and the cost-or-sale combo
        /// are hidden.
        /// </summary>
        private void comboBox_TipoInforme_SelectionChanged(object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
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
                // Runs after the resets above, so its result wins: with Costo the subcomponent and
                // unit flags end up on and unlocked again, while with Venta they stay off and
                // locked.
                comboBox_CostoOVenta_Changed();
                checkLineasMedicion.IsEnabled = true;
            }
            else if (vm.TipoInformeCombo.Key == TipoInforme.FicheroPlano)
            {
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
        /// In print mode the units checkbox follows the view model's subcomponent flag: when that
        /// flag is off, units is locked and cleared; when it is on, units is unlocked. It uses the
        /// flag, not the new IsEnabled value in the event arguments.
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
                else if (vm.Subdescompuestos)
                {
                    checkUnitarios.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Checking work units in print mode unlocks its long description and measurement lines;
        /// subcomponents are unlocked only when cost is selected.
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
        /// Unchecking work units in print mode locks and clears every option that depends on it.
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
        /// Checking subcomponents also turns units on and unlocks the subcomponent long
        /// descriptions.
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
        /// Together with the unit handlers below, this makes subcomponents and units switch on and
        /// off together in print mode. Unchecking subcomponents clears units and also locks and
        /// clears their long descriptions.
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
        /// Checking units pulls its parent subcomponent level on.
        /// </summary>
        private void checkUnitarios_Checked(object sender, RoutedEventArgs e)
        {
            if(vm.TipoInformeCombo.Key == TipoInforme.FicheroImpresion)
            {
                vm.Subdescompuestos = true;
                checkDescripcionesLargasUnitarios.IsEnabled = true;
            }
        }

        /// <summary>
        /// Unchecking units also clears subcomponents and locks and clears the unit long
        /// descriptions.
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

        private void comboBox_CostoOVenta_SelectionChanged(object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
        {
            comboBox_CostoOVenta_Changed();
        }

        /// <summary>
        /// Shared by the cost-or-sale combo and the report-type handler, and it does not check the
        /// report type itself. In both branches work units and its long description are turned on
        /// and measurement lines are turned off. Costo unlocks the four subcomponent and unit
        /// options, turning subcomponents and units on with their long descriptions off. Venta
        /// locks and clears all four.
        /// </summary>
        private void comboBox_CostoOVenta_Changed()
        {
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
    }
}
