/*
 * Backs a search for works (ObraBCtl), filtered by free text, by a state chosen from a fixed
 * combo, and by the current user's name. The constructor fills the combo with eight translated
 * states keyed "1" to "8" and selects the first. init builds a three-column grid through the grid
 * manager's column-description structs. load runs two chained service calls: a count whose
 * callback sets the grid total and requests the page between BeginCount and EndCount, then a page
 * read that rebinds and refreshes the grid and clears IsBusy. aceptar wraps the selected row,
 * including its alternate code, in a CodeDescription for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using Utility;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core;
using Zalvovex.Windows.Utils;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public class BusquedaObraViewModel : ViewModelBase
    {
        #region columnas del grid de busqueda
        /// <summary>
        /// ColumnName values of the three visible grid columns, in display order.
        /// </summary>
        private const string COL_NOMBRECOMPUESTO = "DescripcionObra_CodigoObra";
        private const string COL_EMPRESA = "DescripcionEmpresa_CodigoEmpresa";
        private const string COL_PAIS = "Pais_CodigoPais";
        #endregion


        #region Propiedades
        /// <summary>
        /// A different grid manager type from the other searches. Columns are added as
        /// StructColumnInfo values, and SetSource takes only the container.
        /// </summary>
        private ZalvovexXamWebGridManager _grdMgr;
        public ZalvovexXamWebGridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }
        private string _filtro;
        public string Filtro
        {
            get { return _filtro; }
            set
            {
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }
        /// <summary>
        /// Raises PropertyChanged for binding. aceptar reads the grid selection rather than this
        /// property.
        /// </summary>
        private ObraBCtl _selectedObra;
        public ObraBCtl SelectedObra
        {
            get { return _selectedObra; }
            set
            {
                _selectedObra = value;
                OnPropertyChanged("SelectedObra");
            }
        }        
        /// <summary>
        /// Exposed through a getter only. The same collection instance is filled once in the
        /// constructor and kept for the life of the view model.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }
        /// <summary>
        /// The selected entry's Key (a string from "1" to "8") is sent as the state argument to
        /// both the count call and the page call.
        /// </summary>
        KeyValuePair<string, string> _sel;
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }
        public bool Todas { get; set; }

        private BusinessContainer<ObraBCtl> _containerObras;

        #endregion

        public BusquedaObraViewModel()
        {
            _filtro = string.Empty;          
            _containerObras = new BusinessContainer<ObraBCtl>();

            // Labels are translated once here and stored in the pairs, so only the text depends on
            // the current language. The keys never do.
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("1", Utility.Translator.Translate("Todos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("2", Utility.Translator.Translate("En estudio")));
            _itemsCombo.Add(new KeyValuePair<string, string>("3", Utility.Translator.Translate("Pendiente de adjudicación")));
            _itemsCombo.Add(new KeyValuePair<string, string>("4", Utility.Translator.Translate("Adjudicado pendiente de inicio")));
            _itemsCombo.Add(new KeyValuePair<string, string>("5", Utility.Translator.Translate("En ejecución")));
            _itemsCombo.Add(new KeyValuePair<string, string>("6", Utility.Translator.Translate("Finalizados")));
            _itemsCombo.Add(new KeyValuePair<string, string>("7", Utility.Translator.Translate("Finalizado y facturado totalmente")));
            _itemsCombo.Add(new KeyValuePair<string, string>("8", Utility.Translator.Translate("No adjudicados")));
            SelectionCombo = _itemsCombo[0];
            Todas = false;
        }

        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
            // Builds the grid at once, so GrdMgr must be assigned before init is called.
            initGridObras();
        }

        public void load()
        {
            loadDatosGridObras();
        }

        /// <summary>
        /// rellena el grid de busqueda de Obras
        /// </summary>
        private void initGridObras()
        {
            try
            {
                // Autosave, sorting, grouping, the manager's pagination and the add row are
                // switched off, and the record filter row is switched on.
                GrdMgr.Autosave = false;
                GrdMgr.AllowSorting = false;
                GrdMgr.AllowGroupBy = false;
                GrdMgr.AllowPagination = false;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.ClearColumns();

                // One struct variable is reused, and each filled value is handed to
                // AddVisibleColumn before the variable is reassigned.
                ZalvovexXamWebGridManager.StructColumnInfo strc;

                // The project column is the key column and is not marked read-only. It is 200
                // wide, at least 100, with a 250-character limit. The other two columns are
                // read-only with a 90 minimum.
                strc = new ZalvovexXamWebGridManager.StructColumnInfo
                {
                    LayoutName = "",
                    ColumnName = COL_NOMBRECOMPUESTO,
                    ColumnCaption = Translator.Translate("Proyecto"),
                    IsKeyColumn = true,
                    Width = 200,
                    MinWidth = 100,
                    MaxLength = 250
                };
                GrdMgr.AddVisibleColumn(strc);

                strc = new ZalvovexXamWebGridManager.StructColumnInfo
                {
                    LayoutName = "",
                    ColumnName = COL_EMPRESA,
                    ColumnCaption = Translator.Translate("Empresa"),
                    ReadOnly = true,
                    Width = 200,
                    MinWidth = 90,
                    MaxLength = 150
                };
                GrdMgr.AddVisibleColumn(strc);

                strc = new ZalvovexXamWebGridManager.StructColumnInfo
                {
                    LayoutName = "",
                    ColumnName = COL_PAIS,
                    ColumnCaption = Translator.Translate("País"),
                    ReadOnly = true,
                    Width = 200,
                    MinWidth = 90,
                    MaxLength = 150
                };
                GrdMgr.AddVisibleColumn(strc);

                // Binds the empty container so the grid has a source before the first load.
                _grdMgr.SetSource(_containerObras);
                _grdMgr.Start();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void loadDatosGridObras()
        {
            // Raised before the call. It is cleared on a synchronous failure here, on a failure in
            // either callback, or after a successful page read.
            IsBusy = true;
            try
            {
                // The count call passes a null between the state key and the user name. The page
                // call below has no such argument, so each argument list must stay matched to its
                // own operation.
                BrickControlService.Begin("CountObrasBCtlByFiltroAndEstado", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(countObrasBCtlCallback), null, Filtro, SelectionCombo.Key, null, UserData.UserName);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }
        private void countObrasBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The callback body is queued on the UI dispatcher so grid and bound properties are
            // updated from that thread.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The total is stored first. The page request then uses the grid manager's
                        // BeginCount and EndCount with the same filter, state key and user name as
                        // the count.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        BrickControlService.Begin("ReadObrasBCtlByFiltroEstadoAndPagination", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readObrasBCtlCallback), null, Filtro, SelectionCombo.Key, UserData.UserName, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }
        private void readObrasBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The returned container replaces the old one and is rebound before the
                        // refresh. IsBusy clears only after that.
                        _containerObras = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>();
                        GrdMgr.SetSource(_containerObras);
                        GrdMgr.Refresh();
                        IsBusy = false;
                    }
                    else
                        throw (FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Does nothing when no row is selected or no handler is given. CodeAlter carries the
        /// work's ObrCodM alongside Codigo and Descripcion.
        /// </summary>
        public void aceptar(EventHandler OnSelected)
        {
            ObraBCtl o = (ObraBCtl)GrdMgr.GetSelectedObject();
            if (o != null && OnSelected != null)
            {
                CodeDescription cod = new CodeDescription
                {
                    Code = o.Codigo,
                    CodeAlter = o.ObrCodM,
                    Description = o.Descripcion,
                    SelectedObject = o
                };
                OnSelected(cod, new EventArgs());
            }
        }       

    }

}
