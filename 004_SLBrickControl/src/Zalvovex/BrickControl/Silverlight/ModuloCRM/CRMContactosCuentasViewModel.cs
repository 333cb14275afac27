/*
 * Manages the grid of accounts linked to one CRM contact. GrdMgr must be assigned from outside
 * before any member that uses it runs, because nothing here creates it. initGridCuentas defines
 * the columns and then starts the grid. LoadGridCuentas binds the contact's Cuentas to the grid,
 * or an empty container when there are none. setValoresCuenta copies a chosen account into the
 * selected row, IsValidaCuentaPrincipal and actualizarGrid deal with the principal-account flag,
 * and CargarCuenta reads the selected row's account from the service and passes it to
 * ehCargarCuenta on the UI thread.
 */
using System;
using Infragistics.Controls.Schedules;
using Zalvovex.Renrerix.Core;
using WCFBrickControlServices;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using System.Windows;
using Zalvovex.Renrerix.Core.CRM;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMContactosCuentasViewModel : BrickControl.ViewModel.ViewModelBase
    {
        #region CONSTANTES
        /// <summary>
        /// Each key equals the name of a CrmCuentasContactos property that this class writes or
        /// reads, for example IdCuenta in setValoresCuenta and PrincipalCuenta in
        /// IsValidaCuentaPrincipal.
        /// </summary>
        public const string CUENTA = "IdCuenta";
        private const string CUENTA_TIPO = "TipoCuenta";
        private const string CUENTA_TELEFONO = "TelCuenta";
        private const string CUENTA_FAX = "FaxCuenta";
        private const string CUENTA_WEB = "WebCuenta";
        public const string CUENTA_PPAL = "PrincipalCuenta";
        #endregion                

        #region  Espacios de Nombres

        #region Datos del grid Cuentas
        /// <summary>
        /// Raised by readCrmCuentaCallback with the loaded CrmCuentas as sender and the service
        /// event args as the second argument. It is a plain public field, so assigning it with =
        /// replaces any handler already attached.
        /// </summary>
        public System.EventHandler ehCargarCuenta;
        /// <summary>
        /// Gestor del grid de Cuentas
        /// </summary>
        private GridManager gridManager;
        /// <summary>
        /// The contact whose accounts are shown. LoadGridCuentas replaces it, and setValoresCuenta
        /// reads its Codigo for each row it fills.
        /// </summary>
        public CrmContacto objCrmContacto;
        #endregion

        #region IMAGENES
        private Uri imageUri;

        #endregion


        #region Propiedades Controlador de Grid Cuentas

        /// <summary>
        /// Gestor de grid
        /// </summary>
        public GridManager GrdMgr
        {
            set
            {
                gridManager = value;
            }
            get
            {
                return gridManager;
            }
        }

        public BusinessObject SelectedObject
        {
            get { return GrdMgr.GetSelectedObject(); }
        }

        #endregion

        #region PROPIEDADES IMAGENES

        public Uri ImageUri
        {
            get
            {
                return imageUri;
            }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }

        #endregion

        private string header;
        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                base.OnPropertyChanged("Header");
            }
        }

        #endregion
        /// <summary>
        /// Starts with an empty contact so objCrmContacto is not null before the first load. The
        /// header text is translated only once, here.
        /// </summary>
        public CRMContactosCuentasViewModel()
        {
            objCrmContacto = new CrmContacto();
            Header = Utility.Translator.Translate("Cuentas");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        /// <summary>
        /// Carga la abstraccion del grid Cuentas
        /// </summary>
        public void initGridCuentas()
        {

            // Old columns are cleared before new ones are added. Autosave is off, so edits stay in
            // the grid, and the owner checks them through HasDataChanged and HasDataError.
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;

            GrdMgr.addTextSearchColumn(CUENTA, string.Empty, string.Empty, Utility.Translator.Translate("Cuenta"), "CrmCuentas", true, false, 120, null);
            GrdMgr.addColumn(CUENTA_TIPO, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), false, true, 20, 120);
            GrdMgr.addColumn(CUENTA_TELEFONO, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono"), false, true, 15, 120);
            GrdMgr.addColumn(CUENTA_FAX, string.Empty, string.Empty, Utility.Translator.Translate("Fax"), false, true, 50, 120);
            GrdMgr.addColumn(CUENTA_WEB, string.Empty, string.Empty, Utility.Translator.Translate("Web"), false, true, 15, 120);
            GrdMgr.addCheckColumn(CUENTA_PPAL, string.Empty, string.Empty, Utility.Translator.Translate("Principal"), false, 120);

            // Start runs only after every column has been added.
            GrdMgr.Start();
        }

        /// <summary>
        /// Cargar Fuente de datos para el grid Cuentas
        /// </summary>
        public void LoadGridCuentas(CrmContacto contacto)
        {
            // When contacto is null or has no Cuentas, an empty container of the same item type is
            // bound instead, so the grid always has a CrmCuentasContactos source. A null contacto
            // still becomes objCrmContacto, and setValoresCuenta then needs a non-null contact to
            // be loaded before it runs.
            try
            {
                objCrmContacto = contacto;

                if (objCrmContacto != null && objCrmContacto.Cuentas != null)
                {
                    GrdMgr.SetSource(typeof(CrmCuentasContactos), objCrmContacto.Cuentas);
                }
                else
                {
                    GrdMgr.SetSource(typeof(CrmCuentasContactos), new BusinessContainer<CrmCuentasContactos>());
                }

                GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                // Failures clear the busy flag and are reported through InformException instead of
                // propagating.
                IsBusy = false;
                InformException = ex;
            }
        }

        public void ResetGridCuentas(CrmContacto objCrmContacto)
        {
            // Resetting is exactly a reload with the given contact.
            LoadGridCuentas(objCrmContacto);
        }


        /// <summary>
        /// Comprobar Errores en los datos del Grid Cuentas
        /// </summary>
        public bool HasDataError()
        {
            // Both checks only pass on the grid manager's own flags.
            return GrdMgr.HasDataError;
        }

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Liberar recursos del ViewModel
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }


        public void setValoresCuenta(CrmCuentas cuenta)
        {
            // Precondition: the selected grid object must be a CrmCuentasContactos. With no
            // selection or another type, the as-cast yields null and the next line throws
            // NullReferenceException.
            CrmCuentasContactos cuentaContacto = GrdMgr.GetSelectedObject() as CrmCuentasContactos;
            // PrincipalCuenta is left unchanged; only the identity and descriptive fields are
            // copied from the account.
            cuentaContacto.IdCuenta = cuenta.Codigo;            
            cuentaContacto.IdContacto = objCrmContacto.Codigo;
            cuentaContacto.NombreCuenta = cuenta.Nombre_CodigoNombre;
            cuentaContacto.TipoCuenta = cuenta.TipoCuenta_Desc;
            cuentaContacto.TelCuenta = cuenta.Telefono;
            cuentaContacto.FaxCuenta = cuenta.Fax;
            cuentaContacto.WebCuenta = cuenta.Web;            
        }

        /// <summary>
        /// Counts the rows flagged as principal, skipping rows in the Deleted or New state, and
        /// accepts zero or one. Example: three rows, two flagged principal, one of them New: the
        /// count is 1 and the result is true.
        /// </summary>
        public bool IsValidaCuentaPrincipal()
        {
            int cuentasPrincipales = 0;
            // The foreach casts every item to CrmCuentasContactos, so any other item type in
            // DataSource throws InvalidCastException.
            foreach (CrmCuentasContactos cuentaContacto in GrdMgr.DataSource)
            {
                //primero comprobamos si la cuenta es realmente valida
                if (cuentaContacto.PersistenceState != PersistenceStateEnum.Deleted && cuentaContacto.PersistenceState != PersistenceStateEnum.New && cuentaContacto.PrincipalCuenta)
                {
                    cuentasPrincipales++;
                }
            }

            return (cuentasPrincipales < 2);
        }

        /// <summary>
        /// Sets PrincipalCuenta on the data object of each grid row: true where IdCuenta equals
        /// codigo, false everywhere else. Example: with codigo 7 and rows 3, 7 and 9, the rows get
        /// false, true, false. If no row matches, every row ends up false.
        /// </summary>
        public void actualizarGrid(long codigo)
        {
            foreach (Row row in GrdMgr.Grid.Rows)
            {
                CrmCuentasContactos cuenta = row.Data as CrmCuentasContactos;
                if (cuenta.IdCuenta != codigo)
                {
                    cuenta.PrincipalCuenta = false;
                }
                else
                {
                    cuenta.PrincipalCuenta = true;
                }
            }
        }

        public void CargarCuenta()
        {
            try
            {
                // The busy flag is set before the request. The callback clears it on both of its
                // outcomes.
                IsBusy = true;

                // With no selected row, the cast throws NullReferenceException. The catch below
                // turns that into the translated read-error message.
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback,
                    null, ((CrmCuentasContactos)GrdMgr.GetSelectedObject()).IdCuenta);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }

        private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The result is handled inside UiThread.BeginInvoke, so the bound properties and
            // ehCargarCuenta handlers run on the UI thread.
            UiThread.BeginInvoke(new System.Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();


                        if (ehCargarCuenta != null)
                        {
                            ehCargarCuenta(cuenta, clientEventArgs);
                        }
                    }
                    else
                    {
                        // The as-cast yields null for an exception that is not a FaultException,
                        // and throwing null raises NullReferenceException. In both cases the catch
                        // below shows the same message.
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            }));
        }
    }
}
