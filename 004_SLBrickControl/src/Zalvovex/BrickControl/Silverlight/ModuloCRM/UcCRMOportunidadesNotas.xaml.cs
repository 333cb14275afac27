/*
 * Code-behind for an editable Notas grid of a CrmOportunidades record, wired the same way as the
 * other opportunity sub-grids. After InitializeComponent the view model is read from the XAML
 * resources, given the dispatcher and a GridManager over xamWebGridNotas, and asked to set up the
 * grid. The public load, reset, error and change methods only delegate to it. Starting to edit the
 * add-new row makes the view model fill in default values for the new note.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core;
using System.Windows.Browser;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.CRM;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMOportunidadesNotas : UserControl
    {
        private CRMOportunidadesNotasViewModel vm;
        /// <summary>
        /// Becomes true on the first Loaded event, after which later Loaded events skip the styling
        /// pass.
        /// </summary>
        private bool loaded;


        public UcCRMOportunidadesNotas()
        {
            this.InitializeComponent();

            vm = (CRMOportunidadesNotasViewModel)Resources["ViewModel"];
            // The dispatcher is passed to the view model before the GridManager is attached, and
            // initGridNotas needs GrdMgr to be set.
            vm.init(this.Dispatcher);
            vm.GrdMgr = new Presentation.GridManager.GridManager(xamWebGridNotas);
            vm.initGridNotas();

            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }
                loaded = true;
                Estilos.Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                // Any exception while styling is caught and shown with a translated title.
                ChWinZalvovexMessageBox errMsg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK);
                errMsg.Show();
                return;
            }
        }
        public void LoadGridNotas(CrmOportunidades objOportunidad)
        {
            vm.LoadGridNotas(objOportunidad);
        }
       
        public void ResetGridNotas(CrmOportunidades objOportunidad)
        {
            vm.ResetGridNotas(objOportunidad);
        }
        public bool HasDataError()
        {
            return vm.HasDataError();
        }
        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        private void xamWebGridNotas_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                // Defaults are set only for the add-new row, before the user types into it;
                // existing notes are not touched. Failures are reported in an error box.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.SetValoresPorDefecto(e.Row.Data);
                    
                }
            }
            catch (Exception exc)
            {
                ChWinZalvovexMessageBox errMsg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exc.Message, InformMessageType.Error, InformMessageButton.OK);
                errMsg.Show();
                return;
            }
        }


    }
}
