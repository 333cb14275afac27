/*
 * Backs the cartera document type window: it keeps a GridManager, the loaded rows, a fixed list of
 * payment nature codes for one combo column, and a text filter. Loading runs in two asynchronous
 * steps: a count with the filter, then a read of the page range the grid manager reports. Both
 * callbacks are marshalled to UiThread, IsBusy is set before the load and cleared on success or
 * error. New rows get Ids one above the highest Id in the loaded rows. Saving is left to
 * GrdMgr.Confirm, and cargarCombo reloads every document type into the "IdTipoDocumento" combo
 * items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util;
using WCFBrickControlServices;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.FormasPago
{
    public class TiposDocumentosCarteraViewModel : ViewModelBase
    {
        /// <summary>
        /// Column keys passed to addColumn and addComboBoxColumn when the grid is built.
        /// </summary>
        private const string COL_DESCRIPCION = "Descripcion";
        private const string COL_TIPO_FIJO = "TipoFijo";

        private GridManager _grdMgr;
        private String _filtro;
        private TiposDocumentosCartera _selected;
        /// <summary>
        /// Rows of the current page. It is replaced on each read and by cancelar, and both Id
        /// calculations scan it.
        /// </summary>
        private BusinessContainer<TiposDocumentosCartera> _container;
        /// <summary>
        /// Key is the short code kept in the TipoFijo column and value is its translated label.
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> _itemsTipoPagos;
        /// <summary>
        /// Rebuilt from scratch each time the combo read returns.
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> _itemsTipoDocumentos;
        private string _id = String.Empty;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        public string Filtro
        {
            get { return _filtro; }
            set 
            { 
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        public TiposDocumentosCartera SelecteTipoDC
        {
            get { return _selected; }
            set
            {
                _selected = value;
                OnPropertyChanged("SelecteTipoDC");
            }
        }

        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;

        /// <summary>
        /// The seven codes are fixed, and their labels are translated once here, so they keep the
        /// language active at construction.
        /// </summary>
        public TiposDocumentosCarteraViewModel()
        {
            _itemsTipoPagos = new ObservableCollection<KeyValuePair<object, object>>();
            _itemsTipoPagos.Add(new KeyValuePair<object, object>("EFE", Utility.Translator.Translate("Cobro/Pago en Efectivo")));
            _itemsTipoPagos.Add(new KeyValuePair<object, object>("CHE", Utility.Translator.Translate("Documento de Cobro/Pago vencimiento al día")));
            _itemsTipoPagos.Add(new KeyValuePair<object, object>("PAG", Utility.Translator.Translate("Documento de Cobro/Pago vencimiento diferido")));
            _itemsTipoPagos.Add(new KeyValuePair<object, object>("TRA", Utility.Translator.Translate("Transferencia Bancaria")));           
            _itemsTipoPagos.Add(new KeyValuePair<object, object>("CON", Utility.Translator.Translate("Documento de Cobro/Pago emitido por el Banco")));
            _itemsTipoPagos.Add(new KeyValuePair<object, object>("PDO", Utility.Translator.Translate("Carta de Cobro/Pago emitida por el Banco")));
            _itemsTipoPagos.Add(new KeyValuePair<object, object>("OTR", Utility.Translator.Translate("Otro Tipo")));
            // Starts empty so the first count and read go out with an empty filter.
            _filtro = String.Empty;
            _container = new BusinessContainer<TiposDocumentosCartera>();
        }

        /// <summary>
        /// Requires GrdMgr to be assigned beforehand, because both steps use it.
        /// </summary>
        public void start()
        {
            initGrid();
            loadDatosGrid();
        }

        private void initGrid()
        {
            GrdMgr.ClearColumns();
            // With autosave off, edits stay in the grid until confirmar calls Confirm.
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = true;
            GrdMgr.AllowDelete = true;
            // Page size comes from the current user's settings.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.addColumn(COL_DESCRIPCION, "", "", Utility.Translator.Translate("Descripción"), false, false, 50, 200);
            GrdMgr.addComboBoxColumn(COL_TIPO_FIJO, "", "", Utility.Translator.Translate("Naturaleza"), _itemsTipoPagos, 300, System.Windows.TextAlignment.Left);
            // Started after every column has been added.
            GrdMgr.Start();
        }

        public void buscar()
        {
            loadDatosGrid();
        }

        public void aceptar()
        {
            // Accepting does the same as cancelling: it clears the filter and the grid.
            cancelar();
        }

        /// <summary>
        /// Binds an empty container and clears the filter without calling the service. The rows
        /// come back on the next buscar.
        /// </summary>
        public void cancelar()
        {
            Filtro = String.Empty;
            _container = new BusinessContainer<TiposDocumentosCartera>();
            GrdMgr.SetSource(typeof(TiposDocumentosCartera), _container);
            GrdMgr.Start();
        }

        /// <summary>
        /// First step of the load chain; CountTiposDocumentosCallback continues it and
        /// ReadTiposDocumentosCarteraPaginationCallback finishes it.
        /// </summary>
        private void loadDatosGrid()
        {
            IsBusy = true;
            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                BrickControlService.Begin("CountTiposDocumentosCartera", CountTiposDocumentosCallback, null, Filtro);
            });
        }

        public void confirmar()
        {
            try
            {
                GrdMgr.Confirm();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al confirmar");
            }
        }

        /// <summary>
        /// Example: container Ids 3 and 7 with the new row not among them gives maxId 7, so the row
        /// gets Id 8. If the grid's DataSource is empty the row gets Id 1 whatever the container
        /// holds. The row is then marked Added.
        /// </summary>
        public void setSelectedObject(Object cellData)
        {
            if (cellData is TiposDocumentosCartera)
            {
                TiposDocumentosCartera tipoDc = (cellData as TiposDocumentosCartera);
                if (tipoDc != null)
                {
                    var list = GrdMgr.DataSource;
                    long maxId = 0;
                    foreach (var tipoTemp in _container)
                    {
                        // Skips the row itself so that its own provisional Id does not raise the
                        // maximum.
                        if (tipoTemp != tipoDc && tipoTemp.Id > maxId)
                        {
                            maxId = tipoTemp.Id;
                        }
                    }
                    if (list.Count > 0)
                    {
                        tipoDc.Id = maxId + 1;
                    }
                    else
                    {
                        tipoDc.Id = 1;
                    }
                    tipoDc.PersistenceState = PersistenceStateEnum.Added;
                }
            }
        }

        /// <summary>
        /// Example: container Ids 2 and 5 give Id 6, and an empty container gives Id 1. Unlike
        /// setSelectedObject, it does not skip the row being numbered and does not change its
        /// persistence state.
        /// </summary>
        public void initTipoDocumentoCartera(TiposDocumentosCartera tipoDoc)
        {
            long id = 0;
            foreach (var tipoTemp in _container)
            {
                id = tipoTemp.Id > id ? tipoTemp.Id : id;
            }
            tipoDoc.Id = ++id;
        }

        public void procesarMensaje(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana,
                                    Zalvovex.BrickControl.Util.Constantes.InformMessageButton button)
        {
            // Without subscribers the message is dropped.
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        /// <summary>
        /// The count result is stored as GrdMgr.TotalCount, and then the page between BeginCount
        /// and EndCount is requested with the same filter. An exception result is rethrown inside
        /// the try, and any error there, including a failed cast, clears busy and shows one generic
        /// message.
        /// </summary>
        private void CountTiposDocumentosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Assumes the service returns the count boxed as an int.
                        GrdMgr.TotalCount = (int)clientEventArgs.ReturnValue;
                        BrickControlService.Begin("ReadTiposDocumentosCarteraPagination", ReadTiposDocumentosCarteraPaginationCallback, null,
                                                   Filtro, GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Tipos de Documento");
                }
                return;
            });
        }

        /// <summary>
        /// Replaces _container with the page just read, so the later Id calculations only see these
        /// rows. Busy is cleared before the grid is rebound and refreshed.
        /// </summary>
        private void ReadTiposDocumentosCarteraPaginationCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        IsBusy = false;
                        _container = clientEventArgs.LoadResult<BusinessContainer<TiposDocumentosCartera>>();
                        GrdMgr.SetSource(typeof(TiposDocumentosCartera), _container);
                        GrdMgr.AvoidEditingKeys = true;
                        GrdMgr.Refresh();
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al cargar Tipos de Documento");
                }
                return;
            });
        }

        /// <summary>
        /// Requests every document type with an empty filter. Busy is cleared in the callback, or
        /// here if starting the call throws.
        /// </summary>
        public void cargarCombo()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadTiposDocumentosCartera", ReadTiposDocumentosCarteraCallback, null, string.Empty, 0);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en la lectura de Formas de Pago");
            }
        }

        void ReadTiposDocumentosCarteraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                {
                    // Cleared first, so every outcome below ends with busy off.
                    IsBusy = false;
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessContainer<TiposDocumentosCartera> lstTiposDocumentos = clientEventArgs.LoadResult<BusinessContainer<TiposDocumentosCartera>>();
                            _itemsTipoDocumentos = new ObservableCollection<KeyValuePair<object, object>>();

                            foreach (TiposDocumentosCartera tipoDoc in lstTiposDocumentos)
                            {
                                // Key is the Id as text and value is the description, matching the
                                // key/value shape of the fixed nature list.
                                _itemsTipoDocumentos.Add(new KeyValuePair<object, object>(tipoDoc.Id.ToString(), tipoDoc.Descripcion));
                            }
                            
                            GrdMgr.setItemsComboBox("IdTipoDocumento", "", "", _itemsTipoDocumentos);     
                        }
                        else
                        {
                            // A service error is passed on through InformException and returns
                            // early without the generic message used by the catch.
                            Exception FExcep = (Exception)clientEventArgs.ReturnValue;
                            InformException = FExcep;
                            return;
                        }
                    }
                    catch (Exception E)
                    {
                        IsBusy = false;
                        MsgException = Utility.Translator.Translate("Error en la lectura de Formas de Pago");
                    }
                });            
        }
    }
}
