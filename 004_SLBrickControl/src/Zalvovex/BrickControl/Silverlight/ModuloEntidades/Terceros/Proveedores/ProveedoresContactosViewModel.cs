/*
 * Drives the supplier contacts grid. It configures a GridManager with nine contact columns, binds
 * it to the contact collection of a ProveedorBCtl, and fills default values on rows the user adds.
 * The grid manager must be assigned through GrdMgr before initGridContactos, and initGridContactos
 * lays out the columns that LoadGridContactos then fills. The view model keeps the last supplier
 * object it was given so that new rows can take that supplier's code and next line number.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores {
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Terceros;
    using System;
    using System.Windows.Controls;
    using Utility;

    public class ProveedoresContactosViewModel : ViewModelBase {
        #region "Constantes"
        /// <summary>
        /// Column keys passed as the first argument of addColumn. CARGO, FAX and SECRETARIA also
        /// serve as the untranslated caption text.
        /// </summary>
        private const string CONTACTO_NOMBRE = "Nombre";
        private const string CONTACTO_CARGO = "Cargo";
        private const string CONTACTO_TELEFONO = "Telefono";
        private const string CONTACTO_EMAIL = "Mail";
        private const string CONTACTO_TELEFONOMOVIL = "TelMovil";
        private const string CONTACTO_FAX = "Fax";
        private const string CONTACTO_SECRETARIA = "Secretaria";
        private const string CONTACTO_TELEFONOSECRETARIA = "TelSecretaria";
        private const string CONTACTO_EMAILSECRETARIA = "EMailSecretaria";
        #endregion

        #region "Variables"
        /// <summary>
        /// Never created in this class; the owner must assign it through GrdMgr before any grid
        /// method runs.
        /// </summary>
        private GridManager gridManager;
        private System.Uri imageUri;
        private string header;
        private ProveedorBCtl objProveedorBCtl;
        #endregion

        #region "Propiedades"
        public GridManager GrdMgr {
            get { return this.gridManager; }
            set { this.gridManager = value; }
        }

        public System.Uri ImageUri {
            get { return imageUri; }
            set {
                imageUri = value;
                this.OnPropertyChanged("ImageUri");
            }
        }

        public string Header {
            get { return header; }
            set {
                header = value;
                this.OnPropertyChanged("Header");
            }
        }
        #endregion

        #region "Constructor(s)"
        public ProveedoresContactosViewModel() {
            // Starts with an empty business object so objProveedorBCtl is non-null before the
            // first LoadGridContactos call replaces it.
            this.objProveedorBCtl = new ProveedorBCtl();
            this.Header = Translator.Translate("CONTACTOS");
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        /// <summary>
        /// Rebuilds the grid layout from scratch. Existing columns are cleared, features are
        /// switched on, and the nine columns are added in the order listed. Start is called last,
        /// after all columns exist.
        /// </summary>
        public void initGridContactos() {
            this.GrdMgr.ClearColumns();
            // Autosave is turned off; callers use HasDataChanged and HasDataError to learn the
            // grid's state.
            this.GrdMgr.Autosave = false;

            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            this.GrdMgr.UseAddRowFeature = true;
            this.GrdMgr.addColumn(CONTACTO_NOMBRE, string.Empty, string.Empty, Translator.Translate("Contacto"), false, false, 100, 120);
            this.GrdMgr.addColumn(CONTACTO_CARGO, string.Empty, string.Empty, Translator.Translate(CONTACTO_CARGO), false, false, 20, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONO, string.Empty, string.Empty, Translator.Translate("Teléfono"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_EMAIL, string.Empty, string.Empty, Translator.Translate("Email"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONOMOVIL, string.Empty, string.Empty, Translator.Translate("Teléfono Movil"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_FAX, string.Empty, string.Empty, Translator.Translate(CONTACTO_FAX), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_SECRETARIA, string.Empty, string.Empty, Translator.Translate(CONTACTO_SECRETARIA), false, false, 100, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONOSECRETARIA, string.Empty, string.Empty, Translator.Translate("Teléfono Secretaria"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_EMAILSECRETARIA, string.Empty, string.Empty, Translator.Translate("Email Secretaria"), false, false, 50, 120);

            this.GrdMgr.Start();
        }
        #endregion

        #region "Public methods & functions"
        /// <summary>
        /// Binds the grid to the supplier's contact collection. When that collection is null, a new
        /// empty BusinessContainer is first attached to the supplier object, so rows added in the
        /// grid go into the collection that object holds. Any exception is shown in an error
        /// message box instead of being thrown to the caller.
        /// </summary>
        public void LoadGridContactos(ProveedorBCtl objProveedorBCtl) {
            try {
                this.objProveedorBCtl = objProveedorBCtl;

                if (this.objProveedorBCtl != null && this.objProveedorBCtl.ProveedorContactos != null) {
                    GrdMgr.SetSource(typeof(ProveedorContacto), this.objProveedorBCtl.ProveedorContactos);
                }
                else {
                    this.objProveedorBCtl.ProveedorContactos = new BusinessContainer<ProveedorContacto>();
                    GrdMgr.SetSource(typeof(ProveedorContacto), this.objProveedorBCtl.ProveedorContactos);
                }

                // Set only after the source is assigned; Refresh follows once both are in place.
                this.GrdMgr.AvoidEditingKeys = true;
                this.GrdMgr.Refresh();
            }
            catch (Exception ex) {
                ChWinZalvovexMessageBox child = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                child.Show();
            }
        }

        /// <summary>
        /// Does no extra work of its own: it rebinds by delegating to LoadGridContactos with the
        /// given supplier.
        /// </summary>
        public void ResetGridContactos(ProveedorBCtl objProveedorBCtl) {
            LoadGridContactos(objProveedorBCtl);
        }

        public bool HasDataError() {
            return GrdMgr.HasDataError;
        }

        public bool HasDataChanged() {
            return GrdMgr.HasDataChanged;
        }

        protected override void OnDispose() {
            base.OnDispose();
        }

        /// <summary>
        /// Fills a newly added row. Only a ProveedorContacto is touched, and only while a supplier
        /// object is held; any other cell data is ignored. The row takes the supplier's Codigo (0
        /// if its text form is empty), the next line number from getNextContactCod, and the New
        /// persistence state.
        /// </summary>
        public void SetValoresPorDefecto(object cellData) {
            ProveedorContacto objProveedorContacto = cellData as ProveedorContacto;

            if (objProveedorContacto != null && this.objProveedorBCtl != null) {
                objProveedorContacto.CodProveedor = !string.IsNullOrEmpty(this.objProveedorBCtl.Codigo.ToString()) ? this.objProveedorBCtl.Codigo : 0;
                objProveedorContacto.Linea = this.objProveedorBCtl.getNextContactCod();
                objProveedorContacto.PersistenceState = PersistenceStateEnum.New;
            }

        }
        #endregion
    }
}
