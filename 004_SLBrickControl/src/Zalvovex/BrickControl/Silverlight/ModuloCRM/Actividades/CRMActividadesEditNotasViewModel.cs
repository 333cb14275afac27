/*
 * View model for a grid that lists and edits the notes of a CRM activity. The caller assigns
 * GrdMgr, calls initGridNotas to define the columns, and then binds a note container with
 * loadEmptyGrid or objectToScreen. setValoresPorDefecto fills in each new row from the rows
 * already bound. screenToObject writes the bound container back onto an activity, so the container
 * field is the state shared between loading and saving.
 */
using System;
using System.Runtime.CompilerServices;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Seguridad;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public class CRMActividadesEditNotasViewModel : ViewModelBase
    {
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

        public GridManager GrdMgr { get; set; }

        #region ..................Columnas de la rejilla..............



        /// <summary>
        /// These names serve both as bound property names and as translation keys for the column
        /// headers.
        /// </summary>
        private const string COLUMN1 = "Fecha";
        private const string COLUMN2 = "Nota";
        private const string COLUMN3 = "UsuarioNombre";

        #endregion ..................Columnas de la rejilla..............

        private BusinessContainer<CRMActividadNota> cRMActividadNotaContainer;

        public CRMActividadesEditNotasViewModel()
        {
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            Header = Utility.Translator.Translate("NOTAS");
        }

        public void initGridNotas()
        {
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;

            GrdMgr.addDateColumn(COLUMN1, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN1), false, true, 100);
            GrdMgr.addColumnTextMultiLine(COLUMN2, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN2), false, false, 30000, 300);
            // The creator column takes its header from its own translation key rather than from
            // COLUMN3.
            GrdMgr.addColumn(COLUMN3, string.Empty, string.Empty, Utility.Translator.Translate("Creado por"), false, true, 255, 150);

            GrdMgr.Start();
        }

        public void setValoresPorDefecto(Object cellData)
        {
            var item = cellData as CRMActividadNota;
            if (item != null)
            {
                // -- Valores por defecto
                long maxIdNota = 0;
                // The next id is one above the largest existing IdNota. For ids 1, 4 and 2 the new
                // note gets 5, and on an empty grid it gets 1.
                foreach (CRMActividadNota nota in GrdMgr.DataSource)
                {
                    if (nota.IdNota > maxIdNota)
                    {
                        maxIdNota = nota.IdNota;
                    }
                }
                item.IdNota = maxIdNota + 1;
                // Today's local date is tagged as Utc without conversion, so the stored time is
                // midnight of the local calendar day.
                item.Fecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
                item.Usuario = ((Usuario)UserInfo.CurrentUser).Codigo;
                item.UsuarioNombre = ((Usuario)UserInfo.CurrentUser).Nombre;
            }
        }

        public void loadEmptyGrid()
        {
            // A fresh empty container means a later screenToObject stores no notes left over from
            // an earlier activity.
            cRMActividadNotaContainer = new BusinessContainer<CRMActividadNota>();
            GrdMgr.SetSource(typeof(CRMActividadNota), cRMActividadNotaContainer);
            GrdMgr.Refresh();
        }

        public void objectToScreen(CRMActividad cRMActividad)
        {
            try
            {
                // When the activity or its notes are null, the grid and the container keep
                // whatever was bound before.
                if ((cRMActividad != null) && (cRMActividad.Notas != null))
                {
                    cRMActividadNotaContainer = cRMActividad.Notas;
                    GrdMgr.SetSource(typeof(CRMActividadNota), cRMActividadNotaContainer);
                    GrdMgr.Refresh();
                }
            }
            catch (System.Exception exception)
            {
                // Errors from binding are reported through InformException instead of being thrown
                // to the caller.
                InformException = exception;
            }
        }

        public void screenToObject(CRMActividad cRMActividad)
        {
            if (cRMActividad != null)
            {
                // The container assigned here is the same one bound to the grid, so the activity
                // receives the rows as edited.
                cRMActividad.Notas = cRMActividadNotaContainer;
            }
        }
    }
}
