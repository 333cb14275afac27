/*
 * Code-behind for a worker's observations tab, built around TrabajadorObservacionesViewModel. The
 * constructor takes the view model from the XAML resources, gives it the Dispatcher and a
 * GridManager over the observations grid, and configures the columns before any load. The public
 * methods delegate to the view model. This control has no Loaded handler, so styling is applied
 * only when regionalizar is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class UcTrabajadorObservaciones : UserControl
    {
        TrabajadorObservacionesViewModel vm = null;
        #region Constructora

        public UcTrabajadorObservaciones()
        {
            InitializeComponent();

            vm = (TrabajadorObservacionesViewModel)Resources["ViewModel"];
            // The Dispatcher passes to the view model's base init before any grid work starts.
            vm.init(Dispatcher);

            // The grid manager is assigned before initGridObservaciones, because that method
            // dereferences GrdMgr without checking for null.
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamWebGridObservaciones);

            vm.initGridObservaciones();
        }
        #endregion Constructora

        #region Metodos
        public void regionalizar()
        {
            try
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(Content);

            }
            catch (Exception ex)
            {
                var ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                ms.Show();
            }
        }
        #endregion Metodos
        private void xamWebGridObservaciones_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                //Si se trata de una nueva fila
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    // Defaults take the worker from the last loadGridObservaciones or reset;
                    // before either call, new rows stay unfilled.
                    vm.setValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                var ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                ms.Show();
            }
        }
        #region Metodos UI

        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            // Reset and load both end in the same view-model rebinding of the grid.
            vm.reset(objTrabajadorBCtl);
        }
        public void observacionesClearRowSelector()
        {
            vm.observacionesClearRowSelector();
        }
        
        public void loadGridObservaciones(Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros.TrabajadorBCtl trabajadorBCtl)
        {
            vm.loadGridObservaciones(trabajadorBCtl);
        }
        public bool dataOk()
        {
            return vm.dataOk();
        }

        public bool dataChanged()
        {
            return vm.dataChanged();
        }

        #endregion
    }
}
