/*
 * Shows the long description of a certification measurement node in a text box, with the node also
 * set as the layout's data context. Both public methods leave the control disabled, so the text is
 * displayed but cannot be edited.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcEdicionDescripcionLarga : UserControl
    {
        /// <summary>
        /// Kept as the layout data context for bindings declared in the XAML.
        /// </summary>
        private NodoMedicionCertificacion _nodo;

        public UcEdicionDescripcionLarga()
        {
            InitializeComponent();
        }

        public void cleanAndDisable()
        {
            this.IsEnabled = false;

            this.textBox_editor.Text = string.Empty;
        }

        public void setNodoMedicionCertificacion(NodoMedicionCertificacion nodo)
        {
            this.IsEnabled = false;

            _nodo = nodo;
            
            this.LayoutRoot.DataContext = _nodo;            

            // Reads the description through ElementoPresupuesto, so the node must carry a non-null
            // budget element.
            this.textBox_editor.Text = _nodo.ElementoPresupuesto.DescripcionLarga;
        }        
    }
}
