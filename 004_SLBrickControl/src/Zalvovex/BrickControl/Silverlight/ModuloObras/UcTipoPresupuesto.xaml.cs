/*
 * Edits budget types (TipoPresupuesto) in a grid through a TipoPresupuestoViewModel taken from the
 * window's resources and given a GridManager over that grid. Grid deletions and additions are
 * mirrored into the view model's combo records, and the search and save buttons call load and
 * Save. When the view model raises ConfirmDone, each row with an Error text is marked in the grid,
 * then the window's own ConfirmDone is forwarded. Data loads on the first Loaded only when the
 * current user's CargarDatosGrid setting is on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using System.ComponentModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras
{
	public partial class UcTipoPresupuesto : ChildWindow
	{
        private TipoPresupuestoViewModel vm;
        /// <summary>
        /// Makes UserControl_Loaded do its work once. It also gates regionalizar, which styles
        /// nothing while loaded is false.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// A public delegate field rather than an event, raised with a null sender and null args
        /// after row errors are marked.
        /// </summary>
        public EventHandler ConfirmDone;

        public UcTipoPresupuesto()
		{
            // Any failure while building the window is shown in a message box instead of reaching
            // the caller.
            try
            {
                InitializeComponent();

                this.vm = (TipoPresupuestoViewModel)Resources["ViewModel"];
                
                this.Title = Utility.Translator.Translate("Tipos de Presupuesto");

                this.vm.init(this.Dispatcher);
                this.vm.GrdMgr = new GridManager(this.xamWebGridTiposPresupuesto);

                this.vm.initGrid();

                this.Closing += new EventHandler<CancelEventArgs>(UcTipoPresupuesto_Closing);
                this.vm.GrdMgr.AfterRowsMarkedForDeletion += new EventHandler(GrdMgr_AfterRowsMarkedForDeletion);
                this.xamWebGridTiposPresupuesto.RowAdded += new EventHandler<RowEventArgs>(xamWebGridTiposPresupuesto_RowAdded);
                this.vm.ConfirmDone += new EventHandler(vm_ConfirmDone);

                this.loaded = false;
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                     ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
		}

        private void vm_ConfirmDone(object sender, EventArgs e)
        {
            //se muestran los errores por fila si hay alguno
            foreach (Row row in this.vm.GrdMgr.Grid.Rows)
            {
                // Every row's Data is taken as a TipoPresupuesto; rows with an empty Error are not
                // touched.
                TipoPresupuesto tipoPres = row.Data as TipoPresupuesto;
                if (tipoPres.Error != "")
                {
                    this.vm.GrdMgr.SetRowError(row, tipoPres.Error);
                }
            }

            if (this.ConfirmDone != null)
                this.ConfirmDone(null, null);
        }

        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            vm.ActualizarRegistroCombo();
        }

        private void xamWebGridTiposPresupuesto_RowAdded(object sender, RowEventArgs e)
        {
            vm.AgregarRegistroCombo(e.Row.Data);
        }

        private void UcTipoPresupuesto_Closing(object sender, CancelEventArgs e)
        {

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the first Loaded does the work; later ones return at once.
                if (loaded) { return; }

                this.loaded = true;

                // Called after loaded is set, because regionalizar does nothing while it is false.
                this.regionalizar();

                // Without this setting the grid starts empty until buttonSearch is clicked.
                if (BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid)
                {
                    this.vm.load();
                }
            }
            catch (Exception ex)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                    ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            this.vm.load();
        }

        private void buttonGrabar_Click(object sender, RoutedEventArgs e)
        {
            this.vm.Save();
        }

        public void regionalizar()
        {
            try
            {
                if (this.loaded)
                {
                    Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception ex)
            {
                // Styling errors go to the view model's InformException instead of a message box.
                this.vm.InformException = ex;
            }
        }
    }
}
