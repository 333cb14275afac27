/*
 * Backs a grid that edits the contacts attached to one CRM opportunity (CrmOportunidades). GrdMgr
 * must be assigned first, because almost every member reads it with no null check.
 * initGridContactos defines the columns and starts the grid. LoadGridContactos binds the
 * opportunity's Contactos container, so rows added later through CargarContactosAsociados go into
 * the same collection the grid shows. SetValoresContacto and ActualizarGrid edit rows in place.
 * HasDataError allows at most one principal contact. CargarContacto fetches the selected contact
 * from the service, and its callback raises ehCargarContacto on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


using System.Dynamic;


using System.ServiceModel;

using Zalvovex.BrickControl.ViewModel;

using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core;

using Zalvovex.BrickControl.WCFClient;
using Zalvovex.WCFClientCommons;


using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

using Microsoft.Win32;

using System.Collections.Generic;
using FirstFloor.Documents;
using FirstFloor.Documents.Controls;

using System.Windows.Resources;
using System.Windows.Interactivity;

using System.ComponentModel.DataAnnotations;
using Zalvovex.Renrerix.Core.CRM;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMOportunidadesContactosViewModel : ViewModelBase
    {

        #region constantes

        /// <summary>
        /// The column keys match property names of CrmOportunidadesContactos (IdContacto, Cargo,
        /// Telefono, Mail, TelMovil, Departamento, Idioma, Principal), which SetValoresContacto and
        /// CargarContactosAsociados fill. Several keys are also used as the text passed to the
        /// translator for their column headers.
        /// </summary>
        public const string CONTACTO = "IdContacto";
        private const string CONTACTO_CARGO = "Cargo";
        private const string CONTACTO_TELEFONO = "Telefono";
        private const string CONTACTO_EMAIL = "Mail";
        private const string CONTACTO_TELEFONOMOVIL = "TelMovil";
        private const string CONTACTO_DPTO = "Departamento";
        private const string CONTACTO_IDIOMA = "Idioma";

        public const string CONTACTO_PPAL = "Principal";

        #endregion

        #region atributos

        /// <summary>
        /// Raised by readCrmContactoCallback with the loaded CrmContacto as sender and the client
        /// event args as arguments. It is only invoked when a handler is attached.
        /// </summary>
        public EventHandler ehCargarContacto;
        /// <summary>
        /// Holds the grid wrapper used by nearly every method here; only CargarContactosAsociados
        /// checks it for null before use.
        /// </summary>
        private GridManager gridManager;

        #endregion

        #region propiedades

        #region GrdMgr
        /// <summary>
        /// Propiedad que indica la propiedad  GrdMgr que contine un <see cref="GridManager"></see>.
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return gridManager;
            }
            set
            {
                gridManager = value;
            }
        }
        #endregion


        #region SelectedObject
        /// <summary>
        /// Propiedad para indicar el objeto seleccionado en la propiedad <see cref="GrdMgr"></see>.
        /// </summary>
        public BusinessObject SelectedObject
        {
            get
            {
                // Evaluated on each access against the grid's current selection, so it throws if
                // GrdMgr has not been assigned yet.
                return GrdMgr.GetSelectedObject();
            }

        }
        #endregion

        #region SelectedContactos
        /// <summary>
        /// Propiedad para indicar la coleccion de contactos seleccionados.
        /// </summary>

        
        private BusinessContainer<CrmCuentasContactos> _cuentasContactos = new BusinessContainer<CrmCuentasContactos>();
        /// <summary>
        /// Supplies the account contacts that CargarContactosAsociados copies into the opportunity;
        /// it starts empty, so with nothing assigned that method adds no rows.
        /// </summary>
        public BusinessContainer<CrmCuentasContactos> SelectedContactos
        {
            get
            {
                return _cuentasContactos;
            }
            set
            {
                _cuentasContactos = value;
            }
        }
        #endregion

        #region ImageUri

        private Uri imageUri;
        public Uri ImageUri
        {
            get{
                return imageUri;
            }
            set
            {
                imageUri = value;
                // Raises change notification so a bound header icon follows later assignments.
                OnPropertyChanged("ImageUri");
            }

        }

        #endregion

        #region Header

        private string header;
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// The opportunity whose ids stamp new and edited rows; LoadGridContactos replaces it with
        /// whatever value it is given.
        /// </summary>
        public CrmOportunidades objCrmOportunidades;

        #region constructor

        public CRMOportunidadesContactosViewModel()
        {
            objCrmOportunidades = new CrmOportunidades();
            Header = Utility.Translator.Translate("Contactos");
            // Relative component URI pointing at an image resource inside the SolnoRen assembly.
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }


        #endregion
        #region gruillas



        #region initGridContactos
        /// <summary>
        /// Metodo que inicializa la gruilla <see cref="GridManager"/>
        /// </summary>
        public void initGridContactos()
        {
            // borro las columnas existentes
            GrdMgr.ClearColumns();

            //Seteos de gruilla


            GrdMgr.Autosave = false;
            // The grid settings must be assigned before Start, which runs last after the columns
            // are defined.
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;



            // Only the contact column is a search column, bound to IdContacto with "CrmContacto"
            // as its lookup name; the other columns are plain, hyperlink or checkbox columns.
            GrdMgr.addTextSearchColumn(CONTACTO, string.Empty, string.Empty, Utility.Translator.Translate("Contacto"), "CrmContacto", true, false, 125);
            GrdMgr.addColumn(CONTACTO_TELEFONO, string.Empty, string.Empty, Utility.Translator.Translate("Tel. Fijo"), false, true, 15, 120);
            GrdMgr.addColumn(CONTACTO_TELEFONOMOVIL, string.Empty, string.Empty, Utility.Translator.Translate("Tel. Móvil"), false, true, 15, 120);
            GrdMgr.addHyperLinkColumn(CONTACTO_EMAIL, string.Empty, string.Empty, Utility.Translator.Translate("E-Mail"), CONTACTO_EMAIL, false, true, 50, 120);
            GrdMgr.addColumn(CONTACTO_DPTO, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_DPTO), false, true, 15, 120);
            GrdMgr.addColumn(CONTACTO_CARGO, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_CARGO), false, true, 20, 120);
            GrdMgr.addColumn(CONTACTO_IDIOMA, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_IDIOMA), false, true, 20, 120);
            
            // This checkbox is the flag HasDataError limits to one row and ActualizarGrid rewrites
            // across all rows.
            GrdMgr.addCheckColumn(CONTACTO_PPAL, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_PPAL), false, 120);

            // por ultimo !!!
            GrdMgr.Start();

        }
        #endregion

        #region LoadGridContactos
        /// <summary>
        /// Metodo que carga los datos dentro de la gruilla que se encuentra seteada en la propiedad <see cref="GridManager"/>
        /// </summary>
        /// <param name="oportunidades">oportunidad cuyos contactos se le setearan a la gruilla, la que sera seteada en el binding</param>
        public void LoadGridContactos(CrmOportunidades oportunidades)
        {
            // Any failure while binding is reported through MsgException with a translated message
            // and clears IsBusy instead of propagating.
            try
            {
                objCrmOportunidades = oportunidades;
                // When the opportunity exists but has no container, a new empty one is bound and
                // also stored on the opportunity. This keeps objCrmOportunidades.Contactos and the
                // grid's DataSource the same object, which CargarContactosAsociados relies on when
                // it adds rows.
                if (objCrmOportunidades != null && objCrmOportunidades.Contactos != null)
                    GrdMgr.SetSource(typeof(CrmOportunidadesContactos), objCrmOportunidades.Contactos);
                else
                {
                    var nuevosContactos = new BusinessContainer<CrmOportunidadesContactos>();
                    if (objCrmOportunidades != null)
                        objCrmOportunidades.Contactos = nuevosContactos;
                    GrdMgr.SetSource(typeof(CrmOportunidadesContactos), nuevosContactos);
                }
                // Refresh follows SetSource in both branches so the grid redraws with the newly
                // bound collection.
                GrdMgr.Refresh();
                
            }
            catch (Exception)
            {
                base.IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en Contactos");
            }
        }
        #endregion

        #region ResetGridContactos
        /// <summary>
        /// Metodo que carga los datos dentro de la grilla que se encuentra seteada en la propiedad <see cref="GridManager"/> y libera los datos modificados.
        /// </summary>
        /// <param name="oportunidades">oportunidad cuyos contactos se le setearan a la gruilla, la que sera seteada en el binding</param>
        public void ResetGridContactos(CrmOportunidades oportunidades)
        {
            // Simply reloads from the given opportunity; any discarding of pending edits comes
            // from rebinding the source.
            LoadGridContactos(oportunidades);
        }
        #endregion
        #endregion


        #region HasDataError
        /// <summary>
        /// Metodo para controlar si los datos de las gruillas cargados estan en estado de error.
        /// </summary>
        /// <returns>
        /// Retorna true si alguno de los datos de las gruillas cargadas esta en alguna estado erroneo.
        /// Retorna <see cref="KeyValuePair{Boolean, String}"/> si se encuentran datos erroneos en la gruilla.
        /// </returns>
        public KeyValuePair<bool, string> HasDataError()
        {
            // Stays empty when no principal conflict is found; the grid's own error flag is then
            // returned with this empty text.
            string txtMensError = "";

            #region Calculo contactos principales
            BusinessContainer<BusinessObject> bcContactos = new BusinessContainer<BusinessObject>();
            foreach (BusinessObject bObject in GrdMgr.DataSource)
            {
                // Earlier broken rules and errors are cleared on every row, deleted and new ones
                // included, so results from a previous check do not linger.
                bObject.CleanBrokenrules();
                bObject.CleanExternalErrors();
                bObject.CleanInternalError();

                // Only rows that are neither deleted nor new are counted for the principal rule.
                if (bObject.PersistenceState != PersistenceStateEnum.Deleted && bObject.PersistenceState != PersistenceStateEnum.New)
                    bcContactos.Add(bObject);
            }
            Int32 iPpal = 0;
            // Counts principal flags in order and stops at the second one. Example: counted rows A
            // (principal), B (not), C (principal) give iPpal 1, 1, 2. At i = 2 the error is set on
            // Grid.Rows[2] and (true, message) is returned at once, without consulting the grid's
            // own validation.
            for (Int32 i = 0; i < bcContactos.Count; i++)
            {
                if (((CrmOportunidadesContactos)bcContactos[i]).Principal)
                    iPpal++;
                if (iPpal > 1)
                {
                    GrdMgr.SetRowError(GrdMgr.Grid.Rows[i], Utility.Translator.Translate("Solo un contacto puede ser marcado como principal"));
                    txtMensError = Utility.Translator.Translate("Solo un contacto puede ser marcado como principal");
                    return new KeyValuePair<bool, string>(true, txtMensError);
                }
            }
            #endregion

            // With at most one principal, the result is the grid's own error flag paired with an
            // empty message.
            return new KeyValuePair<bool, string>(GrdMgr.HasDataError, txtMensError);
        }
        #endregion

        #region HasDataChanged
        /// <summary>
        /// Indicador si existen datos modificados en la gruilla de la ventana.
        /// </summary>
        /// <returns>
        /// Retorna true si la gruilla tiene datos modificados.
        /// </returns>
        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }
        #endregion


        #region OnDispose
        /// <summary>
        /// Metodo llamado durante la liberacion de la instancia de la clase del modelo de vista <see cref="CRMOportunidadesContactosViewModel"/>.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
        }
        #endregion

        /// <summary>
        /// Copies a looked-up contact's details into the selected row and links it to the current
        /// opportunity's id and version. Nothing happens when no row is selected or the selected
        /// object is not a CrmOportunidadesContactos. The language column receives the contact's
        /// NombreIdioma.
        /// </summary>
        public void SetValoresContacto(CrmContacto contacto)
        {
            var crmContacto = GrdMgr.GetSelectedObject() as CrmOportunidadesContactos;
            if (crmContacto != null)
            {
                crmContacto.IdOportunidad = objCrmOportunidades.IdOportunidad;
                crmContacto.IdOportunidadVersion = objCrmOportunidades.IdOportunidadVersion;
                crmContacto.IdContacto = contacto.Codigo;
                crmContacto.NombreCompuesto = contacto.NombreCompuesto;
                crmContacto.Telefono = contacto.Telefono;
                crmContacto.TelMovil = contacto.TelMovil;
                crmContacto.Mail = contacto.Mail;
                crmContacto.Departamento = contacto.Departamento;
                crmContacto.Cargo = contacto.Cargo;
                crmContacto.Idioma = contacto.NombreIdioma;

            }
        }
        /// <summary>
        /// Enforces a single principal: the row whose IdContacto equals codigo is flagged, and
        /// every other row is cleared. If no row matches, all rows end up unflagged.
        /// </summary>
        public void ActualizarGrid(decimal codigo)
        {
            foreach (var row in GrdMgr.Grid.Rows)
            {
                var reg = row.Data as CrmOportunidadesContactos;
                if (reg.IdContacto != codigo)
                {
                    reg.Principal = false;
                }
                else
                {
                    reg.Principal = true;
                }
            }
        }


        /// <summary>
        /// Adds a row for each selected account contact not already linked to the opportunity. The
        /// lookup is keyed by IdContacto and seeded with existing rows that are neither new nor
        /// deleted. Each added contact is also recorded in it, so repeats within SelectedContactos
        /// are skipped. Example: existing ids 5 and 7, selected 7, 9, 9 gives one new row, for 9.
        /// Dictionary.Add throws if two seeded rows share an IdContacto.
        /// </summary>
        public void CargarContactosAsociados()
        {
            Dictionary<long, CrmOportunidadesContactos> dicContactosAgregados = new Dictionary<long, CrmOportunidadesContactos> ();
            if (GrdMgr != null)
            {
                foreach (CrmOportunidadesContactos oportunidadesContacto in (GrdMgr.DataSource as BusinessContainer<CrmOportunidadesContactos>))
                {
                    if (oportunidadesContacto.PersistenceState != PersistenceStateEnum.New &&
                        oportunidadesContacto.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        dicContactosAgregados.Add(oportunidadesContacto.IdContacto, oportunidadesContacto);
                    }
                }
            }

            foreach (CrmCuentasContactos contactos in SelectedContactos)
            {
                if (!dicContactosAgregados.ContainsKey(contactos.IdContacto))
                {
                    CrmOportunidadesContactos nuevoContacto = new CrmOportunidadesContactos();
                    nuevoContacto.IdOportunidad = objCrmOportunidades.IdOportunidad;
                    nuevoContacto.IdOportunidadVersion = objCrmOportunidades.IdOportunidadVersion;
                    nuevoContacto.IdContacto = contactos.IdContacto;
                    nuevoContacto.NombreCompuesto = contactos.NombreCompuesto;
                    nuevoContacto.Telefono = contactos.Telefono;
                    nuevoContacto.TelMovil = contactos.TelMovil;
                    nuevoContacto.Mail = contactos.Mail;
                    nuevoContacto.Departamento = contactos.Departamento;
                    nuevoContacto.Cargo = contactos.Cargo;
                    nuevoContacto.Idioma = contactos.Idioma;
        
                    // New rows go into the opportunity's container, which LoadGridContactos bound
                    // as the grid's source.
                    objCrmOportunidades.Contactos.Add(nuevoContacto);
                    dicContactosAgregados.Add(nuevoContacto.IdContacto, nuevoContacto);
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous read of the selected row's contact; IsBusy stays true until the
        /// callback runs. With no row selected, the IdContacto access throws. That exception is
        /// caught here and reported through InformException.
        /// </summary>
        public void CargarContacto()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin(
                    "ReadCrmContactoConImagenPorDefecto", 
                    readCrmContactoCallback, 
                    null,
                    ((CrmOportunidadesContactos)this.GrdMgr.GetSelectedObject()).IdContacto);
            }
            catch (Exception exc)
            {
                IsBusy = false;
                InformException = exc;
            }
        }

        private void readCrmContactoCallback(
            object sender,
            ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
                {

                    // All callback work is posted through UiThread.BeginInvoke, so IsBusy,
                    // InformException and the event handler are updated there.
                    UiThread.BeginInvoke((Action)(() =>
                    {
                        try
                        {

                            IsBusy = false;
                            // A successful result is deserialized as CrmContacto. An error result
                            // is rethrown so that it reaches the same catch block as any other
                            // failure and ends up in InformException.
                            if (!(clientEventArgs.ReturnValue is Exception))
                            {
                                var crmContacto = clientEventArgs.LoadResult<CrmContacto>();
                                if (ehCargarContacto != null)
                                {
                                    ehCargarContacto(crmContacto, (EventArgs)clientEventArgs);
                                }
                            }
                            else
                            {
                                throw clientEventArgs.ReturnValue as FaultException;
                            }

                        }
                        catch (Exception exc)
                        {
                            IsBusy = false;
                            InformException = exc;
                        }
                    }));
        }
    }
}
