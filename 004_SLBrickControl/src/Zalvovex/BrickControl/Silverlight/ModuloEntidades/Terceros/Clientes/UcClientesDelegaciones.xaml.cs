/*
 * A Silverlight user control that edits a client's delegaciones in an Infragistics grid, handing
 * the data work to a view model taken from its XAML resources. The constructor binds the view
 * model to the dispatcher and to a GridManager over the grid, then listens for its confirm
 * completion. Loaded runs once to style the controls and hook the grid's cell text button, which
 * opens a postal code search prefilled from the selected row and sends the chosen code back to the
 * view model. The public methods pass loading, resetting and the error and change checks to the
 * view model, and the result of ConfirmGrid comes back through ehConfirmDone.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public partial class UcClientesDelegaciones : UserControl
    {
        public ClientesDelegacionesViewModel vm;

        public UcClientesDelegaciones()
        {
            this.InitializeComponent();

            // The view model is the instance declared as the "ViewModel" resource, so this must
            // follow InitializeComponent, which creates the resources.
            this.vm = ((ClientesDelegacionesViewModel)this.Resources["ViewModel"]);
            this.vm.init(this.Dispatcher);

            // GrdMgr is assigned before initGridDelegaciones and before the ConfirmDone
            // subscription below, which reads it.
            this.vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(this.xamWebGridDelegaciones);
            this.vm.initGridDelegaciones();

            this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);

            this.loaded = false;
        }

        private bool loaded;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree, and the flag
                // keeps styling and the handler subscription to a single pass.
                if (this.loaded)
                    return;
                this.loaded = true;

                //Recorrer todos los controles de la pantalla para asignar estilos
                Estilos.Estilizar.recorrerControles(this.Content);

                // Subscribing more than once would open one search window per subscription on each
                // click, hence the guard above.
                this.vm.GrdMgr.CellTextButtonClick += new EventHandler(GrdMgr_CellTextButtonClick);
            }
            catch (Exception ex)
            {
                // Errors are shown in a translated message box rather than propagated to the
                // caller.
                Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox messageBox = new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        private void GrdMgr_CellTextButtonClick(object sender, EventArgs e)
        {
            try
            {
                ClienteDireccionEntrega objClienteDireccionEntrega = (ClienteDireccionEntrega)this.vm.GrdMgr.GetSelectedObject();
                // With no row selected, the click does nothing.
                if (objClienteDireccionEntrega != null)
                {
                    ChildWinCodigoPostal ventanaBusqueda = new Busquedas.ChildWinCodigoPostal();
                    ventanaBusqueda.ucCodigosPostales.SelectedAddress = objClienteDireccionEntrega.Direccion;
                    // The search window caps the address it edits at 80 characters.
                    ventanaBusqueda.ucCodigosPostales.DireccionMaxLength = 80;
                    // A postal code of 0 counts as unset, so the search keeps its own default.
                    if (objClienteDireccionEntrega.CodPostal != 0)
                    {
                        ventanaBusqueda.ucCodigosPostales.SelectedCPostal = objClienteDireccionEntrega.CodPostal;
                    }

                    // The chosen code arrives in childWinCodigoPostal_OnSelected, which passes it
                    // to the view model.
                    ventanaBusqueda.OnSelected += new ChildWinCodigoPostal.OnSelectedHandler(childWinCodigoPostal_OnSelected);

                    ventanaBusqueda.Show();
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox messageBox = new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        public void LoadGridDelegaciones(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            this.vm.LoadGridDelegaciones(objClienteTercerosBCtl);
        }

        public void ResetGridDelegaciones(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            this.vm.ResetGridDelegaciones(objClienteTercerosBCtl);
        }

        public bool HasDataError()
        {
            return this.vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return this.vm.HasDataChanged();
        }

        private void xamWebGridDelegaciones_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the grid's add-new row gets default values, and rows that already exist are
                // left as they are.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    this.vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox messageBox = new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        private void childWinCodigoPostal_OnSelected(CodigoPostalInfo codigoPostalInfo)
        {
            try
            {
                this.vm.setCodigoPostalInfo(codigoPostalInfo);
            }
            catch (Exception ex)
            {
                Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox messageBox = new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        /// <summary>
        /// The sender argument of this event carries the grid's HasDataError value, not this
        /// control.
        /// </summary>
        public event EventHandler ehConfirmDone;

        public void ConfirmGrid()
        {
            this.vm.GrdMgr.Confirm();
        }

        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // Handlers read whether the confirmed grid has errors from sender, boxed as a bool.
            this.ehConfirmDone(this.vm.GrdMgr.HasDataError, e);
        }
    }
}
