/*
 * Shows the measurement lines of a certification in a read-only Infragistics XamGrid run by a
 * `GridManager`. Callers either clear it with `cleanAndDisable` or fill it from a
 * `NodoMedicionCertificacion` with `setNodoMedicionCertificacion`. Both rebuild the columns with
 * the given precision before the data changes. Subtotal rows are styled while they are created,
 * and the grid's context menu is changed each time it opens.
 */
using System;
using Infragistics.Controls.Grids;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using WCFBrickControlServices;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public partial class UcLineasDeCertificacionLectura : UserControl
    {
        private MedicionesDeCertificacionLecturaViewModel vm;
        /// <summary>
        /// Stores the node last passed in; only `setNodoMedicionCertificacion` sets it.
        /// </summary>
        private NodoMedicionCertificacion nodoEditado;

        public UcLineasDeCertificacionLectura()
        {
            InitializeComponent();

            Estilizar.recorrerControles(Content);

            this.vm = (MedicionesDeCertificacionLecturaViewModel)Resources["ViewModel"];
            this.vm.init(Dispatcher);
            
            // The `GridManager` is created before the handlers below are attached, because the
            // context menu event comes from it.
            vm.GridMgr = new GridManager((XamGrid)GridMedProd);

            GridMedProd.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);

            vm.GridMgr.EndCreateContextMenu += new EventHandler(GridMgr_EndCreateContextMenu);
        }

        /// <summary>
        /// Despite its name, this sets `IsEnabled` to true. It rebuilds the columns first and then
        /// clears the view model's data.
        /// </summary>
        public void cleanAndDisable(int precision)
        {
            IsEnabled = true;
            vm.inicializarColumnasGrid(precision);
            this.vm.clean();
        }

        public void setNodoMedicionCertificacion(NodoMedicionCertificacion nodo, int precision)
        {
            this.nodoEditado = nodo;          
            vm.inicializarColumnasGrid(precision);
            this.vm.load(nodo);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Styling is chosen from the Descripcion text: "#+" marks a partial subtotal row and "#++"
        /// an accumulated subtotal row. Any other value, or a null one, keeps the default style.
        /// </summary>
        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row != null)
            {
                if (e.Row.Cells["Descripcion"].Value != null)
                {
                    string desc = e.Row.Cells["Descripcion"].Value.ToString();

                    switch (desc)
                    {
                        case "#+":
                            e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalParcial"] as Style;

                            break;
                        case "#++":

                            e.Row.CellStyle = Application.Current.Resources["CellStyleSubTotalAcumulado"] as Style;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the `GridManager` builds its context menu. The Opening handler is attached to
        /// the menu object passed as sender.
        /// </summary>
        void GridMgr_EndCreateContextMenu(object sender, EventArgs e)
        {
            (sender as Infragistics.Controls.Menus.XamContextMenu).Opening += new EventHandler<Infragistics.Controls.Menus.OpeningEventArgs>(xamWebContextMenu_Opening);
        }

        /// <summary>
        /// Hides the second menu item (index 1) every time the menu opens, so the menu must have at
        /// least two items, and the second must be a `XamMenuItem`.
        /// </summary>
        void xamWebContextMenu_Opening(object sender, Infragistics.Controls.Menus.OpeningEventArgs e)
        {
            (((Infragistics.Controls.Menus.XamContextMenu)sender).Items[1] as Infragistics.Controls.Menus.XamMenuItem).Visibility = Visibility.Collapsed;

        }
}
}
