/*
 * Drives the notes grid of one account. The grid manager is set up with add-row support and
 * without autosave, and it is bound directly to the Notas container of the account passed to
 * LoadGridNotas. New rows get default values from that same account and from the current user.
 * Because edits are not autosaved, callers use HasDataChanged and HasDataError to learn whether
 * the grid holds pending or invalid edits.
 */
using System;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Auxiliares;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMCuentasNotasViewModel : BrickControl.ViewModel.ViewModelBase
    {
        // Columnas grid Notas
        private const string CONTACTO_FECHA = "Fecha";
        private const string CONTACTO_NOTA = "Nota";
        private const string CONTACTO_USUARIO = "UsuarioNombre";

        // Vars grid Notas
        private GridManager gridManager;

        private System.Uri imageUri;
        private string header;

        /// <summary>
        /// Account whose notes are bound. SetValoresPorDefecto reads it, so an account must be
        /// loaded before rows are added.
        /// </summary>
        private CrmCuentas objCuenta;

        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        public System.Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                OnPropertyChanged("ImageUri");
            }

        }

        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }


        /// <summary>
        /// Tab title and icon are fixed here and never change afterwards in this class.
        /// </summary>
        public CRMCuentasNotasViewModel()
        {
            Header = Utility.Translator.Translate("Notas");
            ImageUri = new System.Uri(@"/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }

        /// <summary>
        /// With Autosave off and UseAddRowFeature on, new notes are typed into the grid and stay
        /// pending there. GrdMgr must be assigned before this runs.
        /// </summary>
        public void initGridNotas()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;

            GrdMgr.addDateColumn(CONTACTO_FECHA, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_FECHA), false, true, 180);
            GrdMgr.addColumnTextMultiLine(CONTACTO_NOTA, string.Empty, string.Empty, Utility.Translator.Translate(CONTACTO_NOTA), false, false, 30000, 400);
            GrdMgr.addColumn(CONTACTO_USUARIO, string.Empty, string.Empty, Utility.Translator.Translate("Usuario"), false, true, 15, 150);
            GrdMgr.Start();
        }

        public void LoadGridNotas(CrmCuentas cuenta)
        {
            try
            {
                objCuenta = cuenta;
                // With no account or no Notas, an empty container is bound, so the grid is cleared
                // instead of keeping the previous account's notes.
                if (objCuenta != null && objCuenta.Notas != null)
                {
                    GrdMgr.SetSource(typeof(CrmCuentasNotas), objCuenta.Notas);
                }
                else
                {
                    GrdMgr.SetSource(typeof(CrmCuentasNotas), new BusinessContainer<CrmCuentasNotas>());
                }

                GrdMgr.Refresh();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar notas de contacto");
            }
        }

        public void ResetGridNotas(CrmCuentas contacto)
        {
            LoadGridNotas(contacto);
        }

        public bool HasDataError()
        {
            return GrdMgr.HasDataError;

        }

        public bool HasDataChanged()
        {
            return GrdMgr.HasDataChanged;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Fills a newly added note from objCuenta and the current user. It does nothing for other
        /// row types or when no account is loaded.
        /// </summary>
        public void SetValoresPorDefecto(object cellData)
        {
            CrmCuentasNotas registro = cellData as CrmCuentasNotas;
            if (registro != null && objCuenta != null)
            {
                registro.IdCuenta = !String.IsNullOrEmpty(objCuenta.Codigo.ToString()) ? objCuenta.Codigo : 0;

                // The note id comes from the account, not from the grid.
                registro.IdNota = objCuenta.getNextIdNota();
                // SpecifyKind keeps today's local date and only labels it UTC. No time-zone
                // conversion happens, so the stored day is the user's calendar day.
                registro.Fecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
                registro.Usuario = UserInfo.CurrentUser.Codigo;
                registro.UsuarioNombre = UserInfo.CurrentUser.Nombre;
                registro.PersistenceState = PersistenceStateEnum.New;
            }
        }
    }
}
