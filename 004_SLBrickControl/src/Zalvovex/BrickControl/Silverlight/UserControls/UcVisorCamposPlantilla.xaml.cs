/*
 * Shows the Word template markers (MarcadorPlantillaWord) in a read-only grid driven by
 * GridManager. The grid has filtering, sorting and grouping, and its columns are Tipo, Campo and
 * Descripcion. The control's constructor wraps xamWebGridPlantillas in a GridManager and defines
 * the columns, while callers supply Datos and Tipo, which are forwarded to the view model. On the
 * first Loaded the data is bound and EndLoadGrid fires. The control then groups by Tipo, hides
 * that column and expands every group on the UI thread. Ctrl+C copies the active cell, and Dispose
 * asks for confirmation when the grid reports data errors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public class VisorCamposPlantillaViewModel : ViewModelBase
    {
        #region Constantes
        public const String PLANTILLA_TIPO = "Tipo";
        public const String PLANTILLA_CAMPO = "Campo";
        public const String PLANTILLA_DESCRIPCION = "Descripcion";
        #endregion Constantes

        #region PROPIEDADES
        public GridManager GrdMgr { get; set; }
        public EventHandler EndLoadGrid;
        #endregion

        #region VARIABLES SEGURIDAD

        private BusinessContainer<MarcadorPlantillaWord> containerMarcadores = new BusinessContainer<MarcadorPlantillaWord>();

        private BusinessContainer<MarcadorPlantillaWord> _datos = new BusinessContainer<MarcadorPlantillaWord>();
        /// <summary>
        /// Stays null until the control's Datos setter forwards a container. The control's own
        /// initial empty container never passes through that setter.
        /// </summary>
        public BusinessContainer<MarcadorPlantillaWord> Datos { get; set; }


        #endregion VARIABLES SEGURIDAD

        #region Gestion de grid

        private String _tipo = String.Empty;
        public String Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }


        /// <summary>
        /// Needs GrdMgr to be assigned first. ClearColumns runs first so that a repeated call does
        /// not duplicate columns. The column keys are the constants above, and the control later
        /// looks up "Tipo" by that key to group on it.
        /// </summary>
        public void initGridMarcadores()
        {
            GrdMgr.ClearColumns();
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.UseAddRowEnd = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.addColumn(PLANTILLA_TIPO, String.Empty, String.Empty, Translator.Translate("Sub Tipo"), false, true, 30, 200);
            GrdMgr.addColumn(PLANTILLA_CAMPO, String.Empty, String.Empty, Translator.Translate(PLANTILLA_CAMPO), false, true, 20, 300);
            GrdMgr.addColumn(PLANTILLA_DESCRIPCION, String.Empty, String.Empty, Translator.Translate("Descripción"), false, true, 15, 300);
            GrdMgr.Start();
        }

        /// <summary>
        /// IsBusy is cleared on both paths. EndLoadGrid is raised only after a successful refresh,
        /// and on failure only a translated message is reported while the exception itself is
        /// dropped.
        /// </summary>
        public void loadMarcadoresPlantilla()
        {
            IsBusy = true;
            try
            {
                containerMarcadores = Datos;
                GrdMgr.SetSource(typeof(MarcadorPlantillaWord), containerMarcadores);
                GrdMgr.Refresh();
                IsBusy = false;
                if (EndLoadGrid != null)
                {
                    EndLoadGrid(null, new EventArgs());
                }
                
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Plantillas");
            }
        }
        #endregion Gestion de Grid

        /// <summary>
        /// Comprueba si existen errores al cerrar
        /// </summary>
        /// <returns>Retorna true si existen errores :: sino false</returns> 
        public Boolean HasError()
        {
            // Reports the grid's own data-error flag, which Dispose uses to decide whether to ask
            // before closing.
            return GrdMgr.HasDataError;
        }
    }

    public partial class UcVisorCamposPlantilla : UserControl, IUserControlManager
    {
        #region Eventos

        public event EventHandler<ViewModelEventArgs> OnNotifyCompleta;

        private BusinessContainer<MarcadorPlantillaWord> _datos = new BusinessContainer<MarcadorPlantillaWord>();
        public BusinessContainer<MarcadorPlantillaWord> Datos
        {
            get { return _datos; }
            // Forwards to the view model. Datos must be set before the first Loaded, because the
            // grid reads vm.Datos only at that point.
            set { _datos = value; vm.Datos = value; }
        }

        private String _tipo;
        public String Tipo
        {
            get { return _tipo; }
            set { _tipo = value; vm.Tipo = value; }
        }
        #endregion Eventos

        VisorCamposPlantillaViewModel vm;

        //Boolean que comprueba si se ha cargado ya el User Control
        private Boolean loaded;

        #region Constructores

        public UcVisorCamposPlantilla()
        {
            InitializeComponent();
            vm = (VisorCamposPlantillaViewModel)Resources["ViewModel"];
            // Order matters: GrdMgr must exist before initGridMarcadores, and EndLoadGrid is
            // subscribed before any load can raise it.
            vm.GrdMgr = new GridManager(this.xamWebGridPlantillas);
            vm.EndLoadGrid += new EventHandler(vm_EndLoadGrid);
            loaded = false;
            vm.init(Dispatcher);
            vm.initGridMarcadores();
        }
        #endregion

        #region Eventos controles-Botones Usercontrol

        /// <summary>
        /// Holds the last key released that was not a copying C. It starts at A, so the first C
        /// released does not copy.
        /// </summary>
        private Key previusKey = Key.A;

        private void UcVisorCamposPlantilla_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!loaded)
                {
                    loaded = true;
                    //Carga los datos del Grid
                    vm.loadMarcadoresPlantilla();
                    //Cargamos traducciones
                    regionalizar();
                    vm.GrdMgr.Grid.KeyUp += Grid_KeyUp;
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWin = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.None);
                chWin.Show();
            }

        }

        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            // Copies when a C key-up comes right after a recorded Ctrl key-up. A copying C does
            // not update previusKey, so further C releases keep copying until another key is
            // released.
            if (e.Key.Equals(Key.C) && (previusKey.Equals(Key.LeftCtrl) || previusKey.Equals(Key.RightCtrl)))
            {
                // Does nothing when there is no active cell or its value is null.
                if (vm.GrdMgr.Grid.ActiveCell != null && vm.GrdMgr.Grid.ActiveCell.Value != null)
                    Clipboard.SetText(vm.GrdMgr.Grid.ActiveCell.Value.ToString());
            }
            else
            {
                previusKey = e.Key;
            }
        }

        private void vm_EndLoadGrid(object sender, EventArgs e)
        {
            try
            {
                // The work is queued on the UI thread. This catch only covers queuing, not
                // exceptions raised later inside the delegate.
                vm.UiThread.BeginInvoke(new Action(delegate
                {
                    // Groups the rows by Tipo and collapses that column, since its value already
                    // appears in the group headers. Every row is then expanded so all markers are
                    // visible.
                    vm.GrdMgr.Grid.GroupBySettings.GroupByColumns.Add(vm.GrdMgr.Grid.Columns["Tipo"] as TemplateColumn);
                    vm.GrdMgr.Grid.Columns.DataColumns["Tipo"].Visibility = Visibility.Collapsed;
                    if (vm.GrdMgr.Grid.Rows.Count > 0)
                    {
                        foreach (Row rw in vm.GrdMgr.Grid.Rows)
                        {
                            rw.IsExpanded = true;
                        }

                    }

                }));
            }
            catch
            {

                vm.MsgException = Translator.Translate("Error al cargar plantilla");
            }
        }
        #endregion



        private void OnChWinCloseClosed(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox chWin = sender as ChWinZalvovexMessageBox;
            // Closes the view model only when the result is Yes; any other result leaves the
            // screen open.
            if (chWin.Result == MessageBoxResult.Yes)
                vm.Close();
        }

        #region funciones IUserControlManager

        /// <summary>
        /// Returns true when the grid has no data errors. Otherwise it returns false and shows a
        /// dialog whose Closed handler decides later whether to close.
        /// </summary>
        public Boolean Dispose()
        {
            Boolean resultado = true;

            try
            {
                //si no hay errores
                if (!vm.HasError())
                {
                    resultado = true;
                }
                else
                {
                    resultado = false;
                    ChWinZalvovexMessageBox chWin = new ChWinZalvovexMessageBox(Mensajes.get("B0914"), Mensajes.get("B068"), InformMessageType.Info, InformMessageButton.OKCancel);
                    chWin.Closed += new EventHandler(OnChWinCloseClosed);
                    chWin.Show();
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
            return resultado;
        }

        public string getName()
        {
            // Returns an empty string rather than the control's Name.
            return string.Empty;
        }

        public void regionalizar()
        {
            // Before the first Loaded there is no content to translate, so the call is skipped.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        public string ScreenId { get; set; }


        #endregion funciones IUserControlManager
    }
}
