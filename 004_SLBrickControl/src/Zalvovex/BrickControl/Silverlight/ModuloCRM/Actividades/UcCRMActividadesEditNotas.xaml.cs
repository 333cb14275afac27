/*
 * Edits the notes attached to a CRM activity in an Infragistics grid managed by a view model from
 * the control's resources. The constructor attaches a GridManager to the grid before asking the
 * view model to set the grid up. When a user starts editing the add-new row, the view model fills
 * in its default values. The validation and pending-change checks read the GridManager's error and
 * change flags, and loading and saving go through the view model.
 */
#region Using Directives
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media.Animation;

using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Channels;

using System.IO.IsolatedStorage;

using Zalvovex.Renrerix.Core;

using System.Windows.Browser;


using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Collections;

using Zalvovex.Renrerix.Core.CRM;
using Utility;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Presentation.Util;
using System.ComponentModel.DataAnnotations;


#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public partial class UcCRMActividadesEditNotas : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        private CRMActividadesEditNotasViewModel vm;

        public string ScreenId { get; set; }

        public UcCRMActividadesEditNotas()
        {
            InitializeComponent();

            vm = (CRMActividadesEditNotasViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, this.ScreenId);
            xamGridNotas.RowEnteringEditMode += new EventHandler<BeginEditingRowEventArgs>(xamGridNotas_RowEnteringEditMode);

            // The manager is assigned before initGridNotas, which works through vm.GrdMgr.
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(this.xamGridNotas);
            vm.initGridNotas();
        }

        private void xamGridNotas_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                AddNewRow row = e.Row as AddNewRow;

                // Only the add-new row receives defaults, and existing rows enter edit mode
                // untouched.
                if (row != null)
                    vm.setValoresPorDefecto(row.Data);
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        public bool isValidNotasAsociadas()
        {

            // Without a grid manager the notes count as valid, and existenCambiosPorConfirmar
            // reports no changes.
            if (vm.GrdMgr == null) return true;
            return (!vm.GrdMgr.HasDataError);
        }

        public bool existenCambiosPorConfirmar()
        {
            if (vm.GrdMgr == null) return false;
            return vm.GrdMgr.HasDataChanged;
        }

        public void loadEmptyGrid()
        {
            vm.loadEmptyGrid();
        }

        public void objectToScreen(CRMActividad cRMActividad)
        {
            vm.objectToScreen(cRMActividad);
        }

        public void screenToObject(CRMActividad cRMActividad)
        {
            vm.screenToObject(cRMActividad);
        }

        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            Estilizar.recorrerControles(this.Content);
        }
    }
}
