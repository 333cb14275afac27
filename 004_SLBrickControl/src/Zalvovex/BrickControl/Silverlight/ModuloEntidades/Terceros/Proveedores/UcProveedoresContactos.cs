/*
 * Edits a supplier's contacts in a grid, passing every load, reset, error and change query to
 * ProveedoresContactosViewModel. The constructor binds the view model to a GridManager over
 * xamWebGridContactos and prepares the grid before any supplier is loaded. Styling is applied
 * once, on the first Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Presentation.Util;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public partial class UcProveedoresContactos : UserControl
    {
        #region variables
        private ProveedoresContactosViewModel vm;
        private bool loaded;
        #endregion

        #region constructor
        public UcProveedoresContactos()
        {
            InitializeComponent();
            this.vm = (ProveedoresContactosViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            // GrdMgr must be set before initGridContactos, which prepares the grid through it.
            this.vm.GrdMgr = new GridManager(this.xamWebGridContactos);
            this.vm.initGridContactos();
            this.loaded = false;
        }
        #endregion
        #region eventos
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the tree, and this keeps the
                // styling to one pass.
                if (this.loaded) return;
                this.loaded = true;
                Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        #endregion
        public void LoadGridContactos(ProveedorBCtl objProveedorBCtl)
        {
            this.vm.LoadGridContactos(objProveedorBCtl);
        }
        /// <summary>
        /// Unlike LoadGridContactos, this goes to the view model's reset path for the given
        /// supplier.
        /// </summary>
        public void ResetGridContactos(ProveedorBCtl objProveedorBCtl)
        {
            this.vm.ResetGridContactos(objProveedorBCtl);
        }
        public bool HasDataError()
        {
            return this.vm.HasDataError();
        }
        /// <summary>
        /// The answer comes entirely from the view model's tracked state.
        /// </summary>
        public bool HasDataChanged()
        {
            return this.vm.HasDataChanged();
        }
        /// <summary>
        /// Only the add-new row gets default values, filled in as it enters edit mode and before
        /// the user types; existing rows are left unchanged.
        /// </summary>
        private void xamWebGridContactos_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    this.vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
    }
}
