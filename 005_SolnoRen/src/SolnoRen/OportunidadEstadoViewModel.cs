/*
 * Backs the opportunity-state window. It holds the rows of one grid page in a business container,
 * a search text and an active/inactive combo, and drives a grid manager that the window creates
 * and assigns. Loading is a two-step asynchronous service exchange: load asks for the filtered
 * count, countCallback stores it as the total and requests the current page bounds, and
 * readCallback replaces the container and rebinds the grid. Both callbacks run on the UI thread,
 * and IsBusy stays set from load until readCallback or a count error clears it. New rows get ids
 * one above the current maximum, and aceptar hands the selected row to a caller's event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using System.Collections.ObjectModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core;
using Utility;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;

namespace SolnoRen
{
    public class OportunidadEstadoViewModel : ViewModelBase
    {
        #region Declaracion de constantes
        /// <summary>
        /// Used both as the grid column key and as the translation key for its header.
        /// </summary>
        const string COL_DESCRIPCION = "Nombre";
        /// <summary>
        /// Key and translated header of the check column.
        /// </summary>
        const string COL_TIPO_FIJO = "Activo";

        /// <summary>
        /// Combo keys; load and countCallback turn the selection into a flag that is true only for
        /// ESTADO_ACTIVO.
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";
        #endregion

        #region Declaracion de Delegados/Eventos
        /// <summary>
        /// Signature used by procesarMensaje to forward a title, a text, a window kind and a button
        /// kind to subscribers.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;
        #endregion

        #region Declaracion de variables
        /// <summary>
        /// Replaced on every successful read, so it holds only the rows of the last page fetched;
        /// initClases scans it for the highest id.
        /// </summary>
        public BusinessContainer<CrmOportunidadesEstados> _container = new BusinessContainer<CrmOportunidadesEstados>();
        Zalvovex.BrickControl.Presentation.GridManager.GridManager gridManager;
        private String _id = String.Empty;
        string _textBoxSearchText;
        #endregion

        #region Declaracion de propiedades
        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }
        public String Id
        {
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// Sent as the filter text to both service calls; it starts as an empty string.
        /// </summary>
        public String TextBoxSearchText
        { get { return _textBoxSearchText; } set { _textBoxSearchText = value; OnPropertyChanged("TextBoxSearchText"); } }

        ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        /// <summary>
        /// Read-only list built once in the constructor with exactly two entries, active first,
        /// then inactive.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }
        KeyValuePair<string, string> _sel;
        /// <summary>
        /// The Key of this pair decides the state filter sent to the service.
        /// </summary>
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set { _sel = value; OnPropertyChanged("SelectionCombo"); }
        }


        #endregion

        #region Constructor
        public OportunidadEstadoViewModel()
        {
            base.IsBusy = false;
            TextBoxSearchText = String.Empty;

            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();

            _itemsCombo.Add(
                new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")));

            _itemsCombo.Add(
                new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos")));
            // The active entry is selected by default, so the first load counts and reads active
            // states.
            SelectionCombo = ItemsCombo[0];
        }
        #endregion
        #region Metodos Publicos
        /// <summary>
        /// Inicializa el grid para poder trabajarlo
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            // Columns are rebuilt, features and page size set and the source bound in this order,
            // with pagination begun and the manager started before the first SetSource.
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            GrdMgr.PageSize = UserData.RegistrosGrid;

            // Name column; its header is the translation of the column key.
            GrdMgr.addColumn(
                COL_DESCRIPCION, string.Empty, string.Empty,
                Translator.Translate(COL_DESCRIPCION),
                false, false,
                50, 200);

            GrdMgr.addCheckColumn(
                COL_TIPO_FIJO, string.Empty, string.Empty,
                Translator.Translate(COL_TIPO_FIJO),
            false, 200);

            GrdMgr.BeginPagination();
            GrdMgr.Start();
            // The grid is bound to the container created with the view model until readCallback
            // replaces it.
            GrdMgr.SetSource(typeof(CrmOportunidadesEstados), _container);
            GrdMgr.AvoidEditingKeys = true;
            GrdMgr.Refresh();
        }
        /// <summary>
        /// Metodo que comienza nuevamente la paginacion para no enviarle valores erroneos
        /// </summary>
        public void resetPagination()
        {
            try
            {
                // Errors while restarting pagination clear IsBusy and are reported through
                // MsgException instead of being thrown to the window.
                GrdMgr.BeginPagination();
            }
            catch (Exception)
            {
                IsBusy = false; MsgException = Translator.Translate("Error al refrescar paginacion");
            }
        }
        public void load()
        {
            try
            {
                base.IsBusy = true;
                // Example: selection key "I" gives false, so the count covers only inactive
                // states.
                Boolean estado = SelectionCombo.Key.Equals(ESTADO_ACTIVO);
                // The call returns at once; the total arrives in countCallback, which then
                // requests the page.
                BrickControlService.Begin("CountCrmOportunidadesEstadosByFilterAndEstado", countCallback, null, TextBoxSearchText, estado);
            }
            catch (Exception ex) { new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show(); }
        }
        #endregion

        #region Metodos Privados
        public void Save()
        {
            try
            {
                // Confirm sends the grid's changes and Refresh redraws it; on failure IsBusy is
                // cleared and a translated error is set.
                GrdMgr.Confirm();
                GrdMgr.Refresh();
            }
            catch
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al confirmar");
            }
        }
        public void setSelectedObject(object cellData)
        {
            // Anything other than a CrmOportunidadesEstados is ignored.
            if (cellData is CrmOportunidadesEstados)
            {
                CrmOportunidadesEstados obj = cellData as CrmOportunidadesEstados;
                if (obj != null)
                {
                    IList col = GrdMgr.DataSource;
                    if (col.Count > 0)
                    {
                        // Highest id among the grid's rows plus one, e.g. ids 3 and 7 give 8;
                        // DefaultIfEmpty makes a list with no matching items give 0 + 1 = 1.
                        obj.IdOportunidadEstado = col.OfType<CrmOportunidadesEstados>().Select(c => c.IdOportunidadEstado).DefaultIfEmpty().Max() + 1;
                    }
                    else
                    {
                        obj.IdOportunidadEstado = 1;
                    }
                    // After its id is set, the new row is marked Unchanged.
                    obj.PersistenceState = PersistenceStateEnum.Unchanged;
                }
            }
        }
        /// <summary>
        /// Inicializa las caracteristicas que tendra la nueva columna.
        /// </summary>
        /// <param name="cellData">La fila, tanto columnas como valores de una columna</param>
        public void initClases(object cellData)
        {
            // max starts at 0, so an empty container gives the new row id 1.
            long max = 0;
            if (cellData is CrmOportunidadesEstados)
            {
                CrmOportunidadesEstados objeto = cellData as CrmOportunidadesEstados;
                // Scans the container rather than the grid's data source, so only rows of the last
                // page read count; e.g. ids 2, 5 and 4 give 6.
                foreach (CrmOportunidadesEstados item in _container)
                {
                    max = (item.IdOportunidadEstado > max) ? item.IdOportunidadEstado : max;
                }
                objeto.IdOportunidadEstado = max = max + 1;
            }
        }

        public void procesarMensaje(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            // Without subscribers the message is dropped.
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }
        /// <summary>
        /// Devuelve el objeto seleccionado en el grid
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            // The selection is cast directly, so the grid must hold CrmOportunidadesEstados rows;
            // nothing is raised when there is no selection or no handler.
            CrmOportunidadesEstados obj = ((CrmOportunidadesEstados)GrdMgr.GetSelectedObject());
            if ((obj != null) && (ConfirmDone != null))
            {
                // The id becomes the code text and Nombre the description, with the row itself
                // attached as SelectedObject.
                CodeDescription des = new CodeDescription()
                {
                    Code = obj.IdOportunidadEstado.ToString(),
                    Description = obj.Nombre,
                    SelectedObject = obj,
                };
                // The CodeDescription is passed as the sender, so handlers must read it from there
                // rather than from the event arguments.
                ConfirmDone(des, new EventArgs());
            }
        }
        #endregion

        #region Callbacks
        private void countCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service replies are handled through BeginInvoke on the UI thread because they update
            // the grid manager and bound properties.
            UiThread.BeginInvoke(new Action(() =>
            {
                // The reply carries either an Exception or the total count.
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The total is stored first; the same filter text and state flag are then sent
                    // with the grid manager's BeginCount and EndCount to read one page.
                    GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                    Boolean estado = SelectionCombo.Key.Equals(ESTADO_ACTIVO);
                    BrickControlService.Begin("ReadCrmOportunidadesEstadosByFilterAndEstadoPagination", readCallback, null, TextBoxSearchText, estado,
                       GrdMgr.BeginCount, GrdMgr.EndCount);
                }
                else
                {
                    // IsBusy is cleared here because no read follows a failed count.
                    IsBusy = false;
                    Exception ex = clientEventArgs.ReturnValue as Exception;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
                }
            }));
        }

        private void readCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                // IsBusy is cleared whether the read succeeds or fails, which ends the busy period
                // begun in load.
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    // The loaded container replaces the old one and is rebound, so later
                    // initClases calls see only these rows.
                    _container = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesEstados>>();
                    GrdMgr.SetSource(typeof(CrmOportunidadesEstados), _container);
                    GrdMgr.AvoidEditingKeys = true;
                    GrdMgr.Refresh();
                }
                else
                {
                    Exception ex = clientEventArgs.ReturnValue as Exception;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
                }
            }));
        }
        #endregion
        /// <summary>
        /// Adds nothing beyond the base class disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
