/*
 * Lets the user edit a budget node's long description and, when the node is a Descompuesto
 * directly under a Capitulo, also the external code, description and long description of its
 * Descompuesto element. setNodoPresupuesto enables the control and fills the boxes from the node,
 * and cleanAndDisable empties and disables them. The accept button writes the boxes back into the
 * node and then raises Aceptar. setNodoPresupuesto must run before the accept button is used,
 * because the click handler reads _nodo and _descompuesto.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcEdicionDescripcionLarga : UserControl
    {
        private NodoPresupuesto _nodo;
        /// <summary>
        /// Set only when the node is a Descompuesto under a Capitulo; the accept handler re-checks
        /// that condition before reading it, so a value left from an earlier node is not written
        /// back.
        /// </summary>
        private Descompuesto _descompuesto;

        public event System.EventHandler Aceptar;

        public UcEdicionDescripcionLarga()
        {
            InitializeComponent();

            Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }

        public void cleanAndDisable()
        {
            this.IsEnabled = false;

            textBox_editor.Text = string.Empty;
            textBox_codigoExterno.Text = string.Empty;
            textBox_descripcionExterna.Text = string.Empty;
            textBox_descripcionLargaExterna.Text = string.Empty;
        }

        public void setNodoPresupuesto(NodoPresupuesto nodo)
        {
            this.IsEnabled = true;

            _nodo = nodo;
            this.LayoutRoot.DataContext = nodo;

            // A null or empty description is shown as a single space, so accepting without
            // touching the box stores " " rather than the original empty value.
            textBox_editor.Text = !String.IsNullOrEmpty(_nodo.DescripcionLarga) ? _nodo.DescripcionLarga : " ";

            // Padre is read only for Descompuesto nodes, and for those it must not be null.
            if (_nodo.TipoNodo == TipoNodoPres.Descompuesto && _nodo.Padre.TipoNodo == TipoNodoPres.Capitulo)
            {
                _descompuesto = (Descompuesto)_nodo.Elemento;
                textBox_codigoExterno.Text = !String.IsNullOrEmpty(_descompuesto.CodigoExterno) ? _descompuesto.CodigoExterno : " ";
                textBox_descripcionExterna.Text = !String.IsNullOrEmpty(_descompuesto.DescripcionExterna) ? _descompuesto.DescripcionExterna : " ";
                textBox_descripcionLargaExterna.Text = !String.IsNullOrEmpty(_descompuesto.DescripcionLargaExterna) ? _descompuesto.DescripcionLargaExterna : " ";
                textBox_codigoExterno.IsEnabled = true;
                textBox_descripcionExterna.IsEnabled = true;
                textBox_descripcionLargaExterna.IsEnabled = true;
            }
            else
            {
                // Other node types cannot carry external data, so the three boxes are blanked and
                // locked.
                textBox_codigoExterno.Text = string.Empty;
                textBox_descripcionExterna.Text = string.Empty;
                textBox_descripcionLargaExterna.Text = string.Empty;
                textBox_codigoExterno.IsEnabled = false;
                textBox_descripcionExterna.IsEnabled = false;
                textBox_descripcionLargaExterna.IsEnabled = false;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void button_aceptar_Click(object sender, RoutedEventArgs e)
        {
            // The long description is always written back, even when nothing was edited.
            _nodo.DescripcionLarga = textBox_editor.Text;
            if (_nodo.TipoNodo == TipoNodoPres.Descompuesto && _nodo.Padre.TipoNodo == TipoNodoPres.Capitulo)
            {
                _descompuesto.CodigoExterno = textBox_codigoExterno.Text;
                _descompuesto.DescripcionExterna = textBox_descripcionExterna.Text;
                _descompuesto.DescripcionLargaExterna = textBox_descripcionLargaExterna.Text;
                // Assigns back the same Descompuesto instance that was edited in place above.
                _nodo.Elemento = _descompuesto;
            }

            // With no subscribers the event is skipped instead of throwing.
            if (Aceptar != null)
                Aceptar(this, new EventArgs());
        }
    }
}
