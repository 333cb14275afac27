/*
 * UcProyectosContactos is a user control wrapping the contacts grid of a project. It hands the
 * XAML grid to its view model through a GridManager. Loading, resetting, validation and change
 * detection are all delegated to that view model. When editing of the add-new row begins, the view
 * model fills in default values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    public partial class UcProyectosContactos : UserControl
    {
        #region --Atributos--

        /// <summary>
        /// Obtained from the XAML resources in the constructor, not created here.
        /// </summary>
        private ProyectosContactosViewModel vm = null;
        private bool loaded;

        #region -- Constructores --------------------
        public UcProyectosContactos()
        {
            InitializeComponent();
            this.vm = (ProyectosContactosViewModel)this.Resources["ViewModel"];
            // The grid manager is assigned before initGridContactos is called. HasDataChanged
            // treats a missing GrdMgr as no changes.
            this.vm.GrdMgr = new Presentation.GridManager.GridManager(xamWebGridContactos);
            this.vm.initGridContactos();
            loaded = false;
        }
        #endregion

        #endregion

        #region -- Métodos de eventos --
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire repeatedly, so the styling pass runs only on the first one.
                if (loaded) return;
                loaded = true;

                Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }
        }
        #endregion

        #region -- Métodos -------------------
        public void LoadGridContactos(Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl objObraBCtl)
        {
            vm.LoadGridContactos(objObraBCtl);
        }

        public void ResetGridContactos(Zalvovex.Renrerix.Core.PresupuestosObra.Obras.ObraBCtl objObraBCtl)
        {
            this.vm.ResetGridContactos(objObraBCtl);
        }

        /// <summary>
        /// Unlike HasDataChanged, this has no null check and calls the view model directly.
        /// </summary>
        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        public bool HasDataChanged()
        {
            // Reports false instead of calling into the view model when it or its grid manager is
            // not set.
            if (this.vm != null && this.vm.GrdMgr != null)
                return vm.HasDataChanged();
            else
                return false;
        }
        #endregion

        #region -- Grid ----------------------------
        private void xamWebGridContactos_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the grid's add-new row gets defaults when editing starts. Existing rows are
                // edited unchanged.
                if (e.Row is AddNewRow) vm.SetValoresPorDefecto(e.Row.Data);
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }

        }
        #endregion
    }
}
