/*
 * Hosts the form that creates a percentage item, either in a price database or in a budget,
 * depending on which constructor is used. Both constructors fill the shared view model with the
 * target identifiers and the preselected nature, and subscribe to OnCreated. When the view model
 * reports a creation, the control copies out Resultado, Unitario and UnitarioPrecios and closes
 * its parent ChildWindow with a true result. Until then, Resultado stays Ninguno.
 */
using System;
using Zalvovex.BrickControl.Presentation.Util;
using Infragistics.Controls;
using Infragistics.Controls.Editors;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows;
using System.Windows.Input;
using Zalvovex.BrickControl.Util.Constantes;
using System.Linq;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcNuevoPorcentual : UserControl
    {
        /// <summary>
        /// Read by the opener after the dialog closes; Ninguno means nothing was created.
        /// </summary>
        public enum TipoResultado
        {
            Crear,
            CrearYAgregar,
            Ninguno
        }

        public TipoResultado Resultado { get; private set; }

        public Unitario Unitario { get; private set; }

        public UnitarioPrecios UnitarioPrecios { get; private set; }


        private NuevoPorcentualViewModel vm = null;

        /// <summary>
        /// Price database variant: it sets the database and level identifiers rather than the work
        /// and budget codes.
        /// </summary>
        public UcNuevoPorcentual(string idBaseDatos, long idNivel, string codDescompuesto, string tipoNaturaleza, int orden)
        {
            InitializeComponent();
            Loaded += new System.Windows.RoutedEventHandler(UcNuevoPorcentual_Loaded);

            Resultado = TipoResultado.Ninguno;
            vm = this.Resources["ViewModel"] as NuevoPorcentualViewModel;
            vm.init(base.Dispatcher);
            vm.OnCreated += new EventHandler(ViewModel_OnCreated);

            vm.TipoEntidad = NuevoPorcentualViewModel.TiposEntidades.BD_PRECIOS;
            vm.IdBaseDatos = idBaseDatos;
            vm.IdNivel = idNivel;
            vm.CodDescompuesto = codDescompuesto;
            vm.Orden = orden;
            
            try
            {
                // First throws when no key matches tipoNaturaleza, and the catch then falls back
                // to the first entry. An empty TiposNaturaleza would make that fallback throw as
                // well.
                vm.TipoNaturalezaSel = vm.TiposNaturaleza.First(nat => nat.Key == tipoNaturaleza);
            }
            catch
            {
                vm.TipoNaturalezaSel = vm.TiposNaturaleza[0];
            }
        }

        /// <summary>
        /// Budget variant: it targets the given work and budget codes.
        /// </summary>
        public UcNuevoPorcentual(string codObra, string codPresupuesto, string codDescompuesto, string tipoNaturaleza, int orden)
        {
            InitializeComponent();
            Loaded +=new System.Windows.RoutedEventHandler(UcNuevoPorcentual_Loaded);

            Resultado = TipoResultado.Ninguno;
            vm = this.Resources["ViewModel"] as NuevoPorcentualViewModel;
            vm.init(base.Dispatcher);
            vm.OnCreated += new EventHandler(ViewModel_OnCreated);

            vm.TipoEntidad = NuevoPorcentualViewModel.TiposEntidades.PRESUPUESTOS;
            vm.CodObra = codObra;
            vm.CodPresupuesto = codPresupuesto;
            vm.CodDescompuesto = codDescompuesto;
            vm.Orden = orden;

            try
            {
                vm.TipoNaturalezaSel = vm.TiposNaturaleza.First(nat => nat.Key == tipoNaturaleza);
            }
            catch
            {
                vm.TipoNaturalezaSel = vm.TiposNaturaleza[0];
            }
        }

        private void UcNuevoPorcentual_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Estilos.Estilizar.recorrerControles(Content);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resultado is CrearYAgregar when the view model's IsCrearYAgregar flag is set, otherwise
        /// Crear. The Parent must be a ChildWindow; if not, the resulting exception is handed to
        /// the view model's InformException.
        /// </summary>
        void ViewModel_OnCreated(object sender, EventArgs e)
        {
            try
            {
                Resultado = vm.IsCrearYAgregar ? TipoResultado.CrearYAgregar : TipoResultado.Crear;
                Unitario = vm.Unitario;
                UnitarioPrecios = vm.UnitarioPrecios;

                (Parent as ChildWindow).DialogResult = true;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Selecting all on focus makes typed input replace the current value.
        /// </summary>
        private void NumericEditor_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is XamNumericInput)
                (sender as XamNumericInput).SelectAll();
        }

        /// <summary>
        /// On the decimal key, or on either of the two virtual key codes tested, the caret jumps
        /// past the integer part of the mask. Any failure is ignored.
        /// </summary>
        private void NumericEditor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is XamNumericInput)
                    if (e.Key == Key.Decimal || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                    {
                        int digitosDecimales;
                        // For a mask such as "{number:-9.2}", this yields "-9", which is parsed as
                        // -9 and gives SelectionStart 9 + 2 = 11. A positive 9 gives 10. A failed
                        // parse leaves 0, which gives 1.
                        int.TryParse((sender as XamNumericInput).Mask.Split('.')[0].Split(':')[1], out digitosDecimales);
                        (sender as XamNumericInput).SelectionStart = digitosDecimales < 0 ? Math.Abs(digitosDecimales) + 2 : digitosDecimales + 1;
                    }
            }
            catch { }
        }        
    }
}
