using System;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    /// <summary>
    /// Notas del contacto: las del propio contacto (CrmContacto.Notas), que se graban con él.
    /// </summary>
    public class CRMContactosNotasViewModel : BrickControl.ViewModel.ViewModelBase
    {
        // Columnas grid Notas
        private const string CONTACTO_FECHA = "Fecha";
        private const string CONTACTO_NOTA = "Nota";
        private const string CONTACTO_USUARIO = "UsuarioNombre";

        private GridManager gridManager;

        private CrmContacto objContacto;

        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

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

        public void LoadGridNotas(CrmContacto contacto)
        {
            try
            {
                objContacto = contacto;
                if (objContacto != null && objContacto.Notas != null)
                {
                    GrdMgr.SetSource(typeof(CrmContactosNotas), objContacto.Notas);
                }
                else
                {
                    GrdMgr.SetSource(typeof(CrmContactosNotas), new BusinessContainer<CrmContactosNotas>());
                }

                GrdMgr.Refresh();
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al cargar notas de contacto");
            }
        }

        public void ResetGridNotas(CrmContacto contacto)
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

        public void SetValoresPorDefecto(object cellData)
        {
            CrmContactosNotas registro = cellData as CrmContactosNotas;
            if (registro != null && objContacto != null)
            {
                registro.IdContacto = objContacto.Codigo;
                registro.IdNota = objContacto.getNextIdNota();
                registro.Fecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
                registro.Usuario = UserInfo.CurrentUser.Codigo;
                registro.UsuarioNombre = UserInfo.CurrentUser.Nombre;
                registro.PersistenceState = PersistenceStateEnum.New;
            }
        }
    }
}
