/*
 * A child window that lists the planned resources of one unit of work. The constructor copies the
 * identifying values onto the view model taken from XAML resources and attaches a GridManager to
 * the grid. On Loaded the window builds its title from the unit name and measure, translates its
 * controls and runs vm.loadRecursos. Errors in the constructor or in regionalizar are shown in a
 * translated error message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public partial class UcPlanificacionRecursos : ChildWindow
    {
        PlanificacionRecursosViewModel vm;

        #region Métodos

        /// <summary>
        /// The values are stored on the view model here because loadRecursos runs only later, on
        /// Loaded, and works from that view model.
        /// </summary>
        public UcPlanificacionRecursos(string Obra, string Presupuesto, string Capitulo, string UnidadObra, 
            int Contrato, string NombreUnidadObra, string Medida)
        {
            try
            {
                InitializeComponent();

                this.vm = (PlanificacionRecursosViewModel)Resources["ViewModel"];
                this.vm.init(Dispatcher);

                // The grid manager has to exist before Loaded calls loadRecursos.
                this.vm.GrdMgr = new GridManager(xamWebGrid);

                this.vm.Obra = Obra;
                this.vm.Presupuesto = Presupuesto;
                this.vm.Capitulo = Capitulo;
                this.vm.UnidadObra = UnidadObra;
                this.vm.Contrato = Contrato;
                this.vm.NombreUnidadObra = NombreUnidadObra;
                this.vm.Medida = Medida;
            }
            catch (Exception exception)
            {
                // If setup fails, the error box is shown but the window object is still created.
                ChWinZalvovexMessageBox c = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message, InformMessageType.ERROR, InformMessageButton.OK);
                c.Show();
            }
        }


        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The title joins the translated label, a space, the unit name, a run of spaces and
            // the measure. For name "Muro" and measure "m2" it reads "<label> Muro" followed by
            // the spaces and then "m2".
            this.Title = Utility.Translator.Translate("Recursos previstos asociados a la Unidad de Obra:") + " " + this.vm.NombreUnidadObra + "                  " + this.vm.Medida;
            Estilizar.recorrerControles((UIElement)this.Content);
            this.vm.loadRecursos();
        }

        #endregion

        #region regionalizar
        public void regionalizar()
        {
            try
            {
                //Comprueba todos los controles heredados de "ContentControl" y modifica su "Resource" traduciéndola
                Estilizar.recorrerControles((UIElement)this.Content);
            }
            catch (Exception exception)
            {
                // Unlike the grid control's regionalizar, errors are shown to the user here
                // instead of being rethrown.
                ChWinZalvovexMessageBox c = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message, InformMessageType.ERROR, InformMessageButton.OK);
                c.Show();
            }
        }
        #endregion
    }
}
