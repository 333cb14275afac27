/*
 * Planning screen that switches between a project list and a project editor inside a transition
 * control, placed in the first tile of a tile manager. In the normal flow, the first Loaded event
 * creates the list as item 0 and a placeholder as item 1. A double-click or the Edit button then
 * replaces the placeholder with a new editor for the selected project and shows it. Closing or
 * deleting in the editor returns to the list. If showPlanificacion is called before loading,
 * Loaded opens a read-only editor for that project and creates no list. activeForm records which
 * of the two views is current.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;

using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;

using Infragistics.Controls.Editors;



namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public partial class UcPlanificacion : UserControl, IUserControlManager
    {
        /// <summary>
        /// List is the first member, so activeForm starts as List unless showPlanificacion sets
        /// Edit.
        /// </summary>
        private enum ActiveForm {List, Edit}

        private ZalvovexTransitionControl transitionControl;
        private PlanificacionViewModel vm;
        private ActiveForm activeForm;

        private UcPlanificacionGrid ucPlanificacionGrid;
        private UcPlanificacionEdit ucPlanificacionEdit;

        private bool isLoaded;
        private bool isClosing;


        #region Textos
        private string TITLE_LIST = Utility.Translator.Translate("Listado de Proyectos");

        #endregion

        #region Constructor

        public UcPlanificacion()
        {
            InitializeComponent();

            vm = (PlanificacionViewModel)Resources["ViewModel"];

            
            // Animation settings are read from ScreenManager when the control is created.
            transitionControl = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                         ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                         ScreenManager.Instance.AnimacionesHabilitadas);
                                                       
            isLoaded = false;
            isClosing = false;

            // The tile manager is prepared here; Loaded later puts the transition control into its
            // first tile.
            TileManager.Instance.initXamTileManager(xamTileManagerPlanificacion);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //Hace que el evento solo se ejecute una vez
                if (isLoaded) 
                    return;

                // isLoaded is set before regionalizar is called, because regionalizar does nothing
                // while the flag is false.
                isLoaded = true;

                regionalizar();
                vm.init(this.Dispatcher, ScreenId);                

                // True only when showPlanificacion ran before loading and supplied a project.
                if (activeForm == ActiveForm.Edit && vm.Proyecto != null)
                {
                    editProyecto(vm.Proyecto);
                }
                else
                {
                    ucPlanificacionGrid = new UcPlanificacionGrid();
                    ucPlanificacionGrid.CellDoubleClickEvent += new EventHandler<GridManager.DoubleClickRowEventArgs>(ucPlanificacionGrid_CellDoubleClickEvent);
                    ucPlanificacionGrid.ButtonEditClickEvent += new EventHandler<RoutedEventArgs>(ucPlanificacionGrid_ButtonEditClickEvent);

                    activeForm = ActiveForm.List;
                    vm.PlanificacionHeader = TITLE_LIST;

                    // The list is item 0; the placeholder object reserves index 1, which
                    // showProyectoEdit replaces through setItemAt(1, ...).
                    transitionControl.addItem(ucPlanificacionGrid);
                    transitionControl.addItem(new object());
                }

                //Transition Control
                ((Grid)((ContentControl)this.xamTileManagerPlanificacion.Items[0]).Content).Children.Add(transitionControl);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Eventos

        private void ucPlanificacionGrid_CellDoubleClickEvent(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            editProyectoSeleccionado();
        }

        private void ucPlanificacionGrid_ButtonEditClickEvent(object sender, RoutedEventArgs e)
        {
            editProyectoSeleccionado();
        }
        #endregion

        #region Métodos

        private void editProyectoSeleccionado()
        {
            try
            {
                string tipoPreCodigo = string.Empty;
                string tipoPreDes = string.Empty;
                
                // If no row is selected, nothing happens.
                ObraBCtl obraBCtl = ucPlanificacionGrid.getProyectoSeleccionado();
                if (obraBCtl != null)
                {
                    // If several budgets are flagged, the last one wins; if none is flagged, both
                    // parts are empty and the header ends in " | " followed by " []".
                    foreach (Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.PresupuestoBCtl presu in obraBCtl.PresupuestosBCtl)
                    {
                        if (presu.ObrTPreCos)
                        {
                            tipoPreCodigo = presu.TPreCod;
                            tipoPreDes = presu.TPreDes;
                        }
                    }

                    // Example: Descripcion "Nave", ObrCodM "100", TPreDes "Coste", TPreCod "C1"
                    // gives "Nave [100] | Coste [C1]"; the tooltip below adds " | " and IdVersion.
                    vm.PlanificacionHeader = obraBCtl.Descripcion + " [" + obraBCtl.ObrCodM + "] | " + tipoPreDes + " [" + tipoPreCodigo + "]";
                    ScreenManager.Instance.setTooltipPantalla(obraBCtl.Descripcion + " [" + obraBCtl.ObrCodM + "] | " + tipoPreDes + " [" + tipoPreCodigo + "] | " + obraBCtl.IdVersion, ScreenId);

                    // showProyectoEdit must run first, because it creates the new
                    // ucPlanificacionEdit that the next line uses.
                    showProyectoEdit();
                    ucPlanificacionEdit.editProyectoSeleccionado(obraBCtl);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void editProyecto(ObraBCtl obraBCtl)
        {
            try
            {
                string tipoPreCodigo = string.Empty;
                string tipoPreDes = string.Empty;

                if (obraBCtl != null)
                {
                    foreach (Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos.PresupuestoBCtl presu in obraBCtl.PresupuestosBCtl)
                    {
                        if (presu.ObrTPreCos)
                        {
                            tipoPreCodigo = presu.TPreCod;
                            tipoPreDes = presu.TPreDes;
                        }
                    }

                    vm.PlanificacionHeader = obraBCtl.Descripcion + " [" + obraBCtl.ObrCodM + "] | " + tipoPreDes + " [" + tipoPreCodigo + "]";

                    ScreenManager.Instance.setTooltipPantalla(obraBCtl.Descripcion + " [" + obraBCtl.ObrCodM + "] | " + tipoPreDes + " [" + tipoPreCodigo + "] | " + obraBCtl.IdVersion, ScreenId);

                    // In this direct path the editor has its options disabled, gets no save,
                    // delete or close handlers, and is added to the transition control with no
                    // list before it.
                    ucPlanificacionEdit = new UcPlanificacionEdit();
                    ucPlanificacionEdit.disableOptions();
                    transitionControl.addItem(ucPlanificacionEdit);

                    ucPlanificacionEdit.editProyectoSeleccionado(obraBCtl);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void showProyectoEdit()
        {
            try
            {
                // A new editor is created on every edit and takes the place of the previous one at
                // index 1.
                ucPlanificacionEdit = new UcPlanificacionEdit();
                ucPlanificacionEdit.OnSavePlanificacion += new EventHandler<EventArgs>(ucPlanificacionEdit_OnSavePlanificacion);
                ucPlanificacionEdit.OnDeletePlanificacion += new EventHandler<EventArgs>(ucPlanificacionEdit_OnDeletePlanificacion);
                ucPlanificacionEdit.OnClosePlanificacion += new EventHandler<RoutedEventArgs>(ucPlanificacionEdit_OnClosePlanificacion);

                transitionControl.setItemAt(1, ucPlanificacionEdit);
                // The transition settings are applied again before the editor is shown, using the
                // values ScreenManager holds at that moment.
                transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                transitionControl.mostrar(1);

                activeForm = ActiveForm.Edit;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void showProyectoList()
        {
            try
            {
                // Goes back to the previous item, the list at index 0.
                transitionControl.mostrarAnterior();
                activeForm = ActiveForm.List;
                vm.PlanificacionHeader = TITLE_LIST;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #region Eventos edicion

        private void ucPlanificacionEdit_OnSavePlanificacion(object sender, EventArgs e)
        {
            // While not closing, a save refreshes the list, passing the sender as
            // PlanningVersiones (null if it is another type); when closing, the screen closes
            // instead.
            if (!isClosing)
                ucPlanificacionGrid.actualizarListado(sender as PlanningVersiones);
            else
                vm.Close();
        }

        private void ucPlanificacionEdit_OnDeletePlanificacion(object sender, EventArgs e)
        {
            showProyectoList();
        }

        private void ucPlanificacionEdit_OnClosePlanificacion(object sender, RoutedEventArgs e)
        {
            showProyectoList();
        }
        #endregion

        #region IUserControlManager Members

        #region ventana confirmacion

        public bool Dispose()
        {
            return true;
        }

        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                // Only No closes the screen; Yes and Cancel do nothing here. ScreenId is copied to
                // the view model before Close.
                switch (result)
                {
                    case MessageBoxResult.Cancel:
                        break;

                    case MessageBoxResult.Yes:
                        break;

                    case MessageBoxResult.No:
                        vm.ScreenId = this.ScreenId;
                        vm.Close();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Skipped before the first Loaded event; Loaded calls it again once isLoaded is set.
            if (isLoaded) 
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId { get; set; }
        #endregion

        /// <summary>
        /// Takes effect only if called before the first Loaded event, which reads vm.Proyecto and
        /// activeForm once.
        /// </summary>
        public void showPlanificacion(ObraBCtl obraBCtl)
        {
            vm.Proyecto = obraBCtl;
            activeForm = ActiveForm.Edit;
        }
    }
}
