/*
 * Backs a view that shows two grids for one CRM account. The first grid lists the accounts this
 * account is associated with and allows adding and deleting rows. The second lists the accounts
 * that have it associated and allows neither. The view must assign GrdMgr and GrdMgrTieneAsociada
 * before calling initGrid, initGridTieneAsociada or LoadGrid. LoadGrid stores the account in
 * objCrmCuentas, and HasDataError later checks rows against it. CargarCuenta reads an account
 * asynchronously and hands it to ehCargarCuenta subscribers on the UI thread, and failures are
 * reported through MsgException instead of being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    #region ViewModel
    public class CRMCuentasAsociadasViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised by readCrmCuentaCallback with the loaded CrmCuentas as sender and the client
        /// event args as the second argument. If nobody has subscribed, the loaded account is
        /// discarded.
        /// </summary>
        public EventHandler ehCargarCuenta;
        #region Constructor

        /// <summary>
        /// These keys name the grid columns and the CrmCuentasAsociadas properties they show.
        /// CLIENTE_COMENTARIO is also used as the text passed to the translator for that column's
        /// header.
        /// </summary>
        public const string CLIENTE_CUENTA = "IdCuentaAsociada";
        public const string CLIENTE_TIPO = "IdCuentaTipo";
        private const string CLIENTE_COMENTARIO = "Comentario";
        
        Uri imageUri;
        public Uri ImageUri
        {
            get { return imageUri; }
            set { imageUri = value; OnPropertyChanged("ImageUri"); }
        }

        string header;
        public string Header
        {
            get { return header; }
            set
            { 
                header = value; 
                OnPropertyChanged("Header");
            }
        }

        GridManager gridManager;
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set {gridManager = value; }
        }

        GridManager gridManagerTieneAsociada;
        public GridManager GrdMgrTieneAsociada
        {
            get { return gridManagerTieneAsociada; }
            set { gridManagerTieneAsociada = value; }
        }

        /// <summary>
        /// Delegates to GrdMgr, so reading it before the view assigns GrdMgr throws a
        /// NullReferenceException.
        /// </summary>
        public BusinessObject SelectedObject
        {
            get
            {
                return GrdMgr.GetSelectedObject();
            }
           
        }

        public BusinessObject SelectedObjectTieneAsociada
        {
            get
            {
                return GrdMgrTieneAsociada.GetSelectedObject();
            }

        }

        /// <summary>
        /// Starts as an empty CrmCuentas and is replaced by LoadGrid, possibly with null.
        /// HasDataError reads its Codigo to reject self-associations.
        /// </summary>
        public CrmCuentas objCrmCuentas;
        public CRMCuentasAsociadasViewModel()
        {
            objCrmCuentas = new CrmCuentas();
            Header = Translator.Translate("Cuentas asociadas");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        
        /// <summary>
        /// Rebuilds the first grid's columns from scratch, sets its behaviour flags, and calls
        /// Start only after every column is added.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;            
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;

            // Binds IdCuentaAsociada, the property HasDataError compares with the current
            // account's Codigo.
            this.GrdMgr.addTextSearchColumn(
                CLIENTE_CUENTA,
                string.Empty,
                string.Empty,
                Translator.Translate("Cuenta"),
                "CrmCuentas",
                true,
                false                
                ,120
                ,null
                );

            this.GrdMgr.addTextSearchColumn(
                CLIENTE_TIPO,
                string.Empty,
                string.Empty,
                Translator.Translate("Tipo"),
                "CrmTipoCuenta",
                false,
                false
                ,120
                , null
                ); 
            
            this.GrdMgr.addColumn(
                CLIENTE_COMENTARIO,
                string.Empty,
                string.Empty,
            Translator.Translate(CLIENTE_COMENTARIO),
            false,
            false,
            200,
            400);



            GrdMgr.Start();
        }

        /// <summary>
        /// Same layout as initGrid, except the first column binds IdCuenta instead of
        /// IdCuentaAsociada, and deletion and the add row are turned off. The seventh argument to
        /// each column call is true here where initGrid passes false.
        /// </summary>
        public void initGridTieneAsociada()
        {
            GrdMgrTieneAsociada.ClearColumns();
            GrdMgrTieneAsociada.Autosave = false;
            GrdMgrTieneAsociada.AllowRecordFilter = true;
            GrdMgrTieneAsociada.AllowSumary = true;
            GrdMgrTieneAsociada.AllowSorting = true;
            GrdMgrTieneAsociada.AllowGroupBy = true;
            GrdMgrTieneAsociada.AllowDelete =false;
            GrdMgrTieneAsociada.UseAddRowFeature = false;

            this.GrdMgrTieneAsociada.addTextSearchColumn(
                "IdCuenta",
                string.Empty,
                string.Empty,
                Translator.Translate("Cuenta"),
                "CrmCuentas",
                true,
                true
                ,120
                , null
                );            

            this.GrdMgrTieneAsociada.addTextSearchColumn(
                CLIENTE_TIPO,
                string.Empty,
                string.Empty,
                Translator.Translate("Tipo"),
                "CrmTipoCuenta",
                false,
                true
                ,120
                , null
                );

            this.GrdMgrTieneAsociada.addColumn(
                CLIENTE_COMENTARIO,
                string.Empty,
                string.Empty,
            Translator.Translate(CLIENTE_COMENTARIO),
            false,
            true,
            200,
            400);


            GrdMgrTieneAsociada.Start();
        }

        /// <summary>
        /// A null account or a null collection binds an empty container, so neither grid keeps the
        /// rows of a previously loaded account. Each grid is refreshed right after its source is
        /// set. If an exception occurs, IsBusy is cleared and a message is set, and any grid not
        /// yet reached keeps its old source.
        /// </summary>
        public void LoadGrid(CrmCuentas cuenta)
        {
            try
            {
                objCrmCuentas = cuenta;
                if (objCrmCuentas != null && objCrmCuentas.CuentasAsociadaCon != null)
                {
                    GrdMgr.SetSource(typeof(CrmCuentasAsociadas), objCrmCuentas.CuentasAsociadaCon);
                } else
                {
                    GrdMgr.SetSource(typeof(CrmCuentasAsociadas), new BusinessContainer<CrmCuentasAsociadas>());
                }
                
                GrdMgr.Refresh();
                if (objCrmCuentas != null && objCrmCuentas.TieneAsociada != null)
                {
                    GrdMgrTieneAsociada.SetSource(typeof(CrmCuentasAsociadas), objCrmCuentas.TieneAsociada);
                } else
                {
                    GrdMgrTieneAsociada.SetSource(typeof(CrmCuentasAsociadas), new BusinessContainer<CrmCuentasAsociadas>());
                }
                GrdMgrTieneAsociada.Refresh();
            }
            catch (Exception)
            {
                IsBusy = false;
                this.MsgException = Translator.Translate("Error en Cuentas");
                
            }
        }

        /// <summary>
        /// Resetting is the same as loading again with the given account.
        /// </summary>
        public void ResetGridCuentas(CrmCuentas cuenta)
        {
            LoadGrid(cuenta);
        }

        /// <summary>
        /// First clears the previous errors on every row, including deleted ones, then keeps only
        /// the rows that are not deleted. The first kept row whose IdCuentaAsociada equals
        /// objCrmCuentas.Codigo gets a row error and the method returns true. For example, with
        /// Codigo 42 and kept rows pointing to 7 and 42, position 1 is flagged. The flag goes on
        /// Grid.Rows at the position within the kept list.
        /// </summary>
        public bool HasDataError()
        {
            BusinessContainer<BusinessObject> colTemp = new BusinessContainer<BusinessObject>();
            foreach (BusinessObject item in GrdMgr.DataSource)
            {
                item.CleanBrokenrules();
                item.CleanExternalErrors();
                item.CleanInternalError();
                if (item.PersistenceState != PersistenceStateEnum.Deleted)
                    colTemp.Add(item);
            }
            for (int i = 0; i < colTemp.Count; i++)
            {
                if (((CrmCuentasAsociadas)colTemp[i]).IdCuentaAsociada == objCrmCuentas.Codigo)
                {
                    GrdMgr.SetRowError(GrdMgr.Grid.Rows[i],
                               Translator.Translate("La Cuenta no puede relacionarse con si misma"));
                    return true;
                }
            }

            return false;
        }

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        #endregion
        /// <summary>
        /// Copies the type and the display name from the chosen account into the row currently
        /// selected in the first grid.
        /// </summary>
        public void setValoresCuentaCliente(CrmCuentas cuenta)
        {
            CrmCuentasAsociadas cliCuenta = GrdMgr.GetSelectedObject() as CrmCuentasAsociadas;
            cliCuenta.IdCuentaTipo = cuenta.TipoCuenta;
            cliCuenta.CuentaAsociada_NombreCompuesto = cuenta.Nombre_CodigoNombre;
        }



        /// <summary>
        /// IsBusy is set before the call starts and is cleared by readCrmCuentaCallback. If
        /// starting the call throws, IsBusy is cleared here instead.
        /// </summary>
        public void CargarCuenta(long IdCuenta)
        {
            try
            {
                IsBusy = true;
                Zalvovex.BrickControl.WCFClient.ServiceAccess.BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, IdCuenta);
            }
            catch (Exception)
            {
                IsBusy = false;
                this.MsgException = Translator.Translate("Error al leer Cuenta");
            }
        }

        private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The body is marshalled to the UI thread because it changes bound properties and
            // raises ehCargarCuenta for view code.
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    // A ReturnValue that is an Exception marks a failed call. The throw sends that
                    // case to the same catch block, which reports the error through MsgException.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmCuentas Cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                        if (ehCargarCuenta != null)
                        {
                            ehCargarCuenta(Cuenta, clientEventArgs);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    this.MsgException = Translator.Translate("Error al leer Cuenta");
                }
            });
        }
    }
    #endregion
}
