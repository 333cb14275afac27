/*
 * A user control for the extra fields of a material receipt (comments, packages and two
 * references), bound to a RecepcionEditCabViewModel that the host passes in through init. Each
 * text box pushes its text into the matching view model property when it loses focus, and only if
 * the value actually changed. objectToScreen and screenToObject forward to the view model, which
 * does the mapping to and from FacturaDeCompra. Exceptions in the focus handlers go to
 * vm.InformException, while an exception in Loaded is shown in a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Almacenes;


namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcCompraEditAdditionalData : UserControl
    {
        #region Declaracion de Variables

        /// <summary>
        /// Null until init runs, so init must come before any pass-through call or focus handler.
        /// </summary>
        RecepcionEditCabViewModel vm;
        bool loaded;
    
        #endregion
        public void init(RecepcionEditCabViewModel vm)
        {
            this.vm = vm;
            // Binding LayoutRoot rather than the whole control lets the view model drive every
            // binding inside the layout.
            LayoutRoot.DataContext = vm;
        }
        #region Constructor, Metodos de Inicialización
        public UcCompraEditAdditionalData()
        {
            InitializeComponent();

            // All four handlers follow the same pattern: compare the text, then assign it.
            textBoxComentarios.LostFocus += new RoutedEventHandler(textBoxComentarios_LostFocus);
            textBoxBultos.LostFocus += new RoutedEventHandler(textBoxBultos_LostFocus);
            textBoxReferencia2.LostFocus += new RoutedEventHandler(textBoxReferencia2_LostFocus);
            textBoxReferencia1.LostFocus += new RoutedEventHandler(textBoxReferencia1_LostFocus);
           
            // Guards Loaded and regionalizar so styling runs only after the control is in the
            // visual tree.
            loaded = false;
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loaded can fire again each time the control is re-added to the tree, so the flag limits
        /// styling to the first time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
            
                if (loaded)
                    return;
                // The flag is set before regionalizar because regionalizar does nothing while
                // loaded is false.
                loaded = true;
            
                regionalizar();
            }
            catch (Exception e1)
            {
                new UcZalvovexMessageBox().showChildWindow(e1.Message);
            }
        }


        #endregion

        #region Eventos

        #region TextBoxes

        /// <summary>
        /// Walks the control's content to apply shared styles, but only once Loaded has run; a call
        /// made earlier does nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }

        /// <summary>
        /// Loads a receipt into the screen by delegating to the view model; the bindings then show
        /// the values.
        /// </summary>
        public void objectToScreen(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMateriales)
        {
            vm.objectToScreen(recepcionDeMateriales);
        }

        /// <summary>
        /// Passes the receipt by ref so the view model can write the edited fields back into the
        /// caller's instance.
        /// </summary>
        public void screenToObject(ref Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMateriales)
        {
            vm.screenToObject(ref recepcionDeMateriales);
        }

        /// <summary>
        /// All four focus handlers take a lock on the control instance around the
        /// compare-and-assign.
        /// </summary>
        private void textBoxComentarios_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox tb = sender as TextBox;
                    if (tb != null)
                    {
                        // Returns early when the text is unchanged, so the setter runs only on a
                        // real edit.
                        if (vm.Comentarios == tb.Text)
                            return;

                        vm.Comentarios = tb.Text;
                    }
                }
                catch (Exception e1)
                {

                    // A setter failure is reported through the view model instead of being thrown
                    // out of the event.
                    vm.InformException = e1;

                }
            }
        }
        private void textBoxReferencia1_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox tb = sender as TextBox;
                    if (tb != null)
                    {
                        if (vm.Referencia1 == tb.Text)
                            return;

                        vm.Referencia1 = tb.Text;
                    }
                }
                catch (Exception e1)
                {

                    vm.InformException = e1;

                }
            }
        }
        private void textBoxReferencia2_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox tb = sender as TextBox;
                    if (tb != null)
                    {
                        if (vm.Referencia2 == tb.Text)
                            return;

                        vm.Referencia2 = tb.Text;
                    }
                }
                catch (Exception e1)
                {

                    vm.InformException = e1;

                }
            }
        }
        /// <summary>
        /// Bultos is stored as the raw text, with no numeric conversion here.
        /// </summary>
        private void textBoxBultos_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox tb = sender as TextBox;
                    if (tb != null)
                    {
                        if (vm.Bultos == tb.Text)
                            return;

                        vm.Bultos = tb.Text;
                    }
                }
                catch (Exception e1)
                {

                    vm.InformException = e1;

                }
            }
        }

      

        #endregion

        #endregion

      
    }
}
