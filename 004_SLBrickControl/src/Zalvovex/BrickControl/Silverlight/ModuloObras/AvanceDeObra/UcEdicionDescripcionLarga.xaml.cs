/*
 * Shows the long description of a budget element for one production measurement node in a text box
 * while keeping the control disabled, and can also blank the text and disable it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public partial class UcEdicionDescripcionLarga : UserControl
    {
        private NodoMedicionProduccion _nodo;

        public UcEdicionDescripcionLarga()
        {
            InitializeComponent();
        }

        #region public
        public void cleanAndDisable()
        {
            this.IsEnabled = false;
            this.textBox_editor.Text = String.Empty;
        }

        public void setNodoMedicionProduccion(NodoMedicionProduccion nodo)
        {
            this.IsEnabled = false;
            this._nodo = nodo;
            this.LayoutRoot.DataContext = this._nodo;
            // Needs a non-null node with a non-null ElementoPresupuesto, or this line throws; the
            // text is copied in once rather than bound.
            this.textBox_editor.Text = this._nodo.ElementoPresupuesto.DescripcionLarga;
        }

        #endregion
    }
}
