/*
 * Shows the notes tab of the article edit screen as a grid driven through a GridManager that the
 * view model holds. The constructor gives the view model that manager and then initializes the
 * grid; new rows get default values when editing starts. Validation, change detection and copying
 * notes to and from an article are delegated to the view model and its GridManager, so the edit
 * screen can query this panel like the others.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System.ServiceModel;
using Telerik.Windows.Controls;
using Zalvovex.Renrerix.Core.Almacenes;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public partial class UcArticulosNotas : UserControl, IUserControlManager
    {
        private ArticulosNotasViewModel vm;

        public string ScreenId { get; set; }

        #region "Constructor"
        public UcArticulosNotas()
        {
            // Inicializa el componente.
            this.InitializeComponent();
            // Asocia el vm
            this.vm = (ArticulosNotasViewModel)this.Resources["ViewModel"];
            // Inicializa el view model
            this.vm.init(this.Dispatcher, this.ScreenId);
            // Handler para distintos eventos
            this.xamWebGridNotas.RowEnteringEditMode += xamGridNotas_RowEnteringEditMode;
            // Inicar grids
            this.vm.GrdMgr = new GridManager(xamWebGridNotas);
            // Must follow the GrdMgr assignment, since the grid setup goes through that manager.
            this.vm.initGridNotas();
        }

        #endregion
        /// <summary>
        /// Only the add-new row receives defaults; existing rows are edited unchanged.
        /// </summary>
        private void xamGridNotas_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    this.vm.setValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// With no grid manager there is nothing to check, so the notes count as valid.
        /// </summary>
        public bool isValidNotasAsociadas()
        {
            if (this.vm.GrdMgr == null)
            {
                return true;
            }
            else
            {
                return !this.vm.GrdMgr.HasDataError;
            }
        }

        /// <summary>
        /// With no grid manager there are no pending changes; otherwise the manager's
        /// HasDataChanged decides.
        /// </summary>
        public bool existenCambiosPorConfirmar()
        {
            if (this.vm.GrdMgr == null)
            {
                return false;
            }
            else
            {
                return this.vm.GrdMgr.HasDataChanged;
            }
        }

        public void loadEmptyGrid()
        {
            this.vm.loadEmptyGrid();
        }

        public void objectToScreen(AlmArticulo almArticulo)
        {
            this.vm.objectToScreen(almArticulo);
        }

        public void screenToObject(AlmArticulo almArticulo)
        {
            this.vm.screenToObject(almArticulo);
        }

        #region "Cumplimiento contrato IUserControlManager"
        public bool Dispose()
        {
            return true;
        }
        public string getName()
        {
            return base.Name;
        }
        /// <summary>
        /// Unlike the edit screen, styles the content at once, without waiting for Loaded.
        /// </summary>
        public void regionalizar()
        {
            Estilizar.recorrerControles(this.Content);
        }
        #endregion
    }
}
