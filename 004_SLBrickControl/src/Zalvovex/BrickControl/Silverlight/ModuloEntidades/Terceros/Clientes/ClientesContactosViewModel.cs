/*
 * A view model for a client's contacts grid. It configures the grid's columns and features, binds
 * the grid to the contact collection of a client business-control object, and fills in default
 * values on new contact rows. GrdMgr is dereferenced without a null check, so it must be assigned
 * before initGridContactos or LoadGridContactos runs. SetValoresPorDefecto works against whichever
 * controller was stored last: the one built in the constructor, or the one passed to
 * LoadGridContactos. Header and ImageUri raise change notifications so bound views update.
 */
using System;
using System.Windows;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Terceros;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public class ClientesContactosViewModel : ViewModelBase
    {
        /// <summary>
        /// Each constant is a grid column key. Some are also the text handed to the translator for
        /// the header.
        /// </summary>
        private const string CONTACTO_NOMBRE = "Contacto";
        private const string CONTACTO_CARGO = "Cargo";
        private const string CONTACTO_TELEFONO = "Telefono";
        private const string CONTACTO_EMAIL = "Mail";
        private const string CONTACTO_TELEFONOMOVIL = "TelMovil";
        private const string CONTACTO_FAX = "Fax";
        private const string CONTACTO_SECRETARIA = "Secretaria";
        private const string CONTACTO_TELEFONOSECRETARIA = "TelSecretaria";
        private const string CONTACTO_EMAILSECRETARIA = "EMailSecretaria";

        /// <summary>
        /// The setter raises no change notification. Every grid method in this class reads this
        /// field directly.
        /// </summary>
        private GridManager gridManager;
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        private Uri imageUri;
        public Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }
        }

        private string header;
        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        // Referencia al BC de Clientes
        private ClienteTercerosBCtl objClienteTercerosBCtl;

        /// <summary>
        /// Constructor Clientes Contactos
        /// </summary>
        public ClientesContactosViewModel()
        {
            // This default controller stays in place until LoadGridContactos replaces it.
            objClienteTercerosBCtl = new ClienteTercerosBCtl();

            this.Header = Utility.Translator.Translate("CONTACTOS");
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        public void initGridContactos()
        {
            // Existing columns are cleared first, so calling this again rebuilds the grid instead
            // of appending duplicate columns.
            this.GrdMgr.ClearColumns();

            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            this.GrdMgr.UseAddRowFeature = true;

            // Column keys come from the constants. Several headers are translated from a different
            // literal than the key; for example, key "Telefono" is shown as the translation of
            // "Teléfono".
            this.GrdMgr.addColumn(CONTACTO_NOMBRE, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_NOMBRE), false, false, 100, 120);
            this.GrdMgr.addColumn(CONTACTO_CARGO, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_CARGO), false, false, 20, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONO, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_EMAIL, string.Empty, string.Empty, Utility.Translator.Translate("Email"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONOMOVIL, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono Movil"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_FAX, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_FAX), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_SECRETARIA, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_SECRETARIA), false, false, 100, 120);
            this.GrdMgr.addColumn(CONTACTO_TELEFONOSECRETARIA, string.Empty, string.Empty, Utility.Translator.Translate("Teléfono Secretaria"), false, false, 50, 120);
            this.GrdMgr.addColumn(CONTACTO_EMAILSECRETARIA, string.Empty, string.Empty, Utility.Translator.Translate("Email Secretaria"), false, false, 50, 120);

            // Start Grid
            this.GrdMgr.Start();
        }

        public void LoadGridContactos(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            try
            {
                // The argument replaces the stored controller even when it is null. In that case,
                // later SetValoresPorDefecto calls leave new rows untouched.
                this.objClienteTercerosBCtl = objClienteTercerosBCtl;

                if (this.objClienteTercerosBCtl != null && this.objClienteTercerosBCtl.ClienteContactos != null)
                {
                    this.GrdMgr.SetSource(typeof(ClienteContacto), this.objClienteTercerosBCtl.ClienteContactos);
                }
                else
                {
                    // When there is no controller or no contact collection, binding an empty
                    // container clears the grid instead of leaving the previous client's rows
                    // visible.
                    this.GrdMgr.SetSource(typeof(ClienteContacto), new BusinessContainer<ClienteContacto>());
                }

                this.GrdMgr.Refresh();
            }
            catch (Exception)
            {
                // Any exception is swallowed: the busy flag is cleared and a translated message is
                // published through MsgException for the view.
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar contactos de cliente");
            }
        }

        public void ResetGridContactos(ClienteTercerosBCtl objClienteTercerosBCtl)
        {
            // Resetting is the same as reloading from the given controller.
            LoadGridContactos(objClienteTercerosBCtl);
        }

        public bool HasDataError()
        {
            // Reports the grid's own validation state.
            return this.GrdMgr.HasDataError;
        }

        /// <summary>
        /// Reports whether the grid holds edits.
        /// </summary>
        public bool HasDataChanged()
        {
            return this.GrdMgr.HasDataChanged;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Añade el valor del codigo a las lineas nuevas de contacto y su codigo de linea
        /// </summary>
        /// <param name="cellData"></param>
        public void SetValoresPorDefecto(object cellData)
        {
            // If cellData is not a ClienteContacto, or no controller is stored, nothing is
            // changed.
            ClienteContacto objclientecontacto = cellData as ClienteContacto;

            if (objclientecontacto != null && objClienteTercerosBCtl != null)
            {
                // Copies the client's code when its text form is non-empty; otherwise the code is
                // 0.
                objclientecontacto.Codigo = !String.IsNullOrEmpty(objClienteTercerosBCtl.Codigo.ToString()) ? objClienteTercerosBCtl.Codigo : 0;
                // The line number comes from the controller, so each new contact gets the next
                // contact number it hands out.
                objclientecontacto.Linea = objClienteTercerosBCtl.getNextContactCod();
                // Marks the row as new.
                objclientecontacto.PersistenceState = PersistenceStateEnum.New;
            }
        }
    }
}
