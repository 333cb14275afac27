/*
 * Holds a notes grid for one account. The constructor takes the view model from the XAML
 * resources, attaches a GridManager to xamWebGridNotas and sets the grid up. The public methods
 * pass loading, resetting and error and change checks straight to the view model. When the add-new
 * row starts editing, the view model fills in its default values.
 */
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using System;
using System.Windows;
using System.Windows.Controls;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMCuentasNotas : UserControl
    {
        private CRMCuentasNotasViewModel vm;
        private bool loaded;

        public UcCRMCuentasNotas()
        {
            this.InitializeComponent();
            this.vm = (CRMCuentasNotasViewModel)base.Resources["ViewModel"];
            this.vm.init(base.Dispatcher);
            // GrdMgr must be set before initGridNotas configures the grid through it.
            this.vm.GrdMgr = new GridManager(this.xamWebGridNotas);
            this.vm.initGridNotas();
            this.loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styling runs only on the first Loaded event.
                if (!this.loaded)
                {
                    this.loaded = true;
                    Estilizar.recorrerControles(base.Content);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok).Show();
            }
        }

        public void LoadGridNotas(Zalvovex.Renrerix.Core.CRM.CrmCuentas objContacto)
        {
            this.vm.LoadGridNotas(objContacto);
        }

        public void ResetGridNotas(Zalvovex.Renrerix.Core.CRM.CrmCuentas objContacto)
        {
            this.vm.ResetGridNotas(objContacto);
        }

        public bool HasDataError()
        {
            return this.vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            return this.vm.HasDataChanged();
        }

        private void xamWebGridNotas_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row gets defaults, so editing an existing note never overwrites
                // its values.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    this.vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.ERROR, InformMessageButton.Ok).Show();
            }
        }
    }
}
