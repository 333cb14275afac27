/*
 * A user control that shows a supplier's delegation addresses in an editable grid and hands
 * loading, resetting and validation queries to a view model taken from its resources. The
 * constructor connects the view model to the dispatcher and to a grid manager over the grid, then
 * initialises the grid. The Loaded handler applies styles and subscribes once to the grid
 * manager's cell button click. That click opens a postal code picker seeded from the selected row,
 * and the picked value is passed back to the view model. Exceptions in the handlers are shown in a
 * translated error message box instead of propagating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public partial class UcProveedoresDelegaciones : UserControl
    {
        /// <summary>
        /// Taken from the XAML resources, so markup bindings and this code work on the same
        /// instance.
        /// </summary>
        private ProveedoresDelegacionesViewModel vm;
        /// <summary>
        /// Guards against Loaded firing more than once, which would otherwise style the controls
        /// again and add a second click subscription, opening two pickers per click.
        /// </summary>
        private bool loaded;

        public UcProveedoresDelegaciones()
        {
            InitializeComponent();
            vm = (ProveedoresDelegacionesViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamWebGridDelegaciones);
            vm.initGridDelegaciones();
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                // Set before the work, so a failure below is not retried on a later Loaded.
                loaded = true;
                Estilos.Estilizar.recorrerControles(this.Content);
                vm.GrdMgr.CellTextButtonClick += new EventHandler(GrdMgr_CellTextButtonClick);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        private void GrdMgr_CellTextButtonClick(object sender, EventArgs e)
        {
            try
            {
                // A null result means no row is selected, and nothing happens. A selected object
                // of another type makes the cast throw, and the catch below reports it.
                ProveedorDireccion obj = (Zalvovex.Renrerix.Core.Terceros.ProveedorDireccion)vm.GrdMgr.GetSelectedObject();
                if (obj != null)
                {
                    ChildWinCodigoPostal winCodPostal = new ChildWinCodigoPostal();
                    winCodPostal.ucCodigosPostales.SelectedAddress = obj.Direccion;
                    winCodPostal.ucCodigosPostales.DireccionMaxLength = 80;
                    // A postal code of 0 counts as unset, so the picker opens without a
                    // preselected code.
                    if (obj.CodPostal != 0)
                    {
                        winCodPostal.ucCodigosPostales.SelectedCPostal = obj.CodPostal;
                    }
                    // The chosen code is applied through the view model, not written to obj here.
                    winCodPostal.OnSelected += new ChildWinCodigoPostal.OnSelectedHandler(childWinCodigoPostal_OnSelected);
                    winCodPostal.Show();
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        //-----------------------------------
        //          INTERFACE
        //-----------------------------------
        public void LoadGridDelegaciones(Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl objProveedorBCtl)
        {
            vm.LoadGridDelegaciones(objProveedorBCtl);
        }

        public void ResetGridDelegaciones(Zalvovex.Renrerix.Core.Terceros.ProveedorBCtl objProveedorBCtl)
        {
            vm.ResetGridDelegaciones(objProveedorBCtl);
        }

        public Boolean HasDataError()
        {
            return vm.HasDataError();
        }

        public Boolean HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        //---------------------------
        //    XamGridPrimario
        //---------------------------
        private void xamWebGridDelegaciones_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row gets default values, so starting to edit an existing row
                // leaves its data unchanged.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.SetValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }

        //-----------------------------------
        //             EVENTOS
        //-----------------------------------
        private void childWinCodigoPostal_OnSelected(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo)
        {
            try
            {
                vm.setCodigoPostalInfo(codigoPostalInfo);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error).Show();
            }
        }
    }
}
