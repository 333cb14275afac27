/*
 * Code-behind for a worker's courses tab. The constructor takes the view model from the XAML
 * resources, hands it the control's Dispatcher, wraps the Infragistics grid in a GridManager and
 * builds the columns before any data arrives. The public methods only delegate to the view model,
 * so the owning screen loads, resets, validates and clears selection through this control. Styling
 * runs once on the first Loaded event and again whenever regionalizar is called. When the grid
 * starts editing its add-new row, the view model fills in that row's defaults.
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
using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class UcTrabajadorCursos : UserControl
    {
        TrabajadorCursosViewModel vm = null;
        /// <summary>
        /// Loaded can fire again each time the control re-enters the visual tree, so this flag
        /// limits the styling pass to the first time.
        /// </summary>
        bool loaded = false;

        #region Constructora

        public UcTrabajadorCursos()
        {
            InitializeComponent();

            // The XAML must declare a resource keyed "ViewModel" of this type; otherwise the cast
            // or lookup throws during construction.
            vm = (TrabajadorCursosViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);

            // GrdMgr must be set before initGridCursos, which configures the columns through it.
            vm.GrdMgr = new GridManager(xamWebGridCursos);

            vm.initGridCursos();
            loaded = false;
        }
        #endregion Constructora

        #region Eventos


        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;

                loaded = true;
                
                // The styling pass walks the control's Content tree.
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                var ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                ms.Show();
            }
        }

        #endregion Eventos

        #region Metodos

        public void loadGridCursos(TrabajadorBCtl trabajadorBCtl)
        {
            // Loading, reset and the state queries go straight to the view model, which owns the
            // grid manager.
            vm.loadGridCursos(trabajadorBCtl);
        }
        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            vm.reset(objTrabajadorBCtl);
        }
        public bool dataOk()
        {
            return vm.dataOk();
        }
        public bool dataChanged()
        {
            return vm.dataChanged();
        }
        #endregion Metodos

        private void xamWebGridCursos_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                //Si se trata de una nueva fila
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    // Only the add-new row gets defaults; editing an existing row leaves its data
                    // as it is.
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

        public void cursosClearRowSelector()
        {
            vm.cursosClearRowSelector();
        }

        public void regionalizar()
        {
            try
            {
                // Unlike the Loaded handler, this styling pass is not guarded, so it reapplies
                // styles on every call.
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                var ms = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error,
                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                ms.Show();
            }
        }
    }
}
