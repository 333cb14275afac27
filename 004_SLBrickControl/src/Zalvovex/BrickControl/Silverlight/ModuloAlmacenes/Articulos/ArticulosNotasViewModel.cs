/*
 * Manages an article's notes grid through a GridManager that is assigned to GrdMgr from outside
 * and must be set before any method here runs. initGridNotas builds the columns. loadEmptyGrid or
 * objectToScreen then binds a BusinessContainer of notes, and screenToObject hands that same
 * container back to the article. setValoresPorDefecto fills defaults on a note given as cell data.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    using Zalvovex.BrickControl.Presentation;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Auxiliares;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.Almacenes;
    using Zalvovex.Renrerix.Core.Seguridad;
    using System;

    public class ArticulosNotasViewModel : ViewModelBase
    {
        #region Propiedades
        public Uri ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                this.OnPropertyChanged("ImageUri");
            }
        }

        public string Header
        {
            get { return header; }
            set
            {
                header = value;
                this.OnPropertyChanged("Header");
            }
        }

        public GridManager GrdMgr { get; set; }
        #endregion

        #region Variables locales
        private const string COLUMN1 = "Fecha";
        private const string COLUMN2 = "Nota";
        private const string COLUMN3 = "UsuarioNombre";

        private Uri imageUri;
        private string header;
        private BusinessContainer<AlmArticuloNota> almArticuloNotaContainer = null;
        #endregion

        #region Constructor ViewModel

        public ArticulosNotasViewModel()
        {
            //intializar propiedades
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            this.Header = Utility.Translator.Translate("NOTAS");
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Clears and rebuilds the columns for date, multi-line note text and creator name, then
        /// calls Start. Column keys come from the constants and headers are translated; the creator
        /// column's header is "Creado por" rather than its key.
        /// </summary>
        public void initGridNotas()
        {
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;

            this.GrdMgr.AllowSumary = false;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;

            this.GrdMgr.addDateColumn(COLUMN1, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN1), false, true, 100);
            this.GrdMgr.addColumnTextMultiLine(COLUMN2, string.Empty, string.Empty, Utility.Translator.Translate(COLUMN2),
                false, false, 1000, 300);
            this.GrdMgr.addColumn(COLUMN3, string.Empty, string.Empty, Utility.Translator.Translate("Creado por"), false, true, 255, 150);
            this.GrdMgr.Start();
        }

        /// <summary>
        /// Cell data that is not a note is ignored. The new id is one more than the largest IdNota
        /// in the grid, so ids 1, 4 and 2 give 5 and an empty grid gives 1. The date is today's
        /// local date marked as UTC without conversion, and the author comes from the current user,
        /// who must be a Usuario.
        /// </summary>
        public void setValoresPorDefecto(object cellData)
        {
            AlmArticuloNota note = cellData as AlmArticuloNota;
            if (note != null)
            {
                // obtener ultimo ide
                long maxId = 0;
                foreach (AlmArticuloNota temp in this.GrdMgr.DataSource)
                {
                    if (temp.IdNota > maxId)
                    {
                        maxId = temp.IdNota;
                    }
                }
                note.IdNota = maxId + 1;
                note.Fecha = System.DateTime.SpecifyKind(System.DateTime.Today, DateTimeKind.Utc);
                note.Usuario = ((Usuario)UserInfo.CurrentUser).Codigo;
                note.UsuarioNombre = ((Usuario)UserInfo.CurrentUser).Nombre;
            }
        }

        public void loadEmptyGrid()
        {
            this.almArticuloNotaContainer = new BusinessContainer<AlmArticuloNota>();
            this.GrdMgr.SetSource(typeof(AlmArticuloNota), this.almArticuloNotaContainer);
            this.GrdMgr.Refresh();
        }

        /// <summary>
        /// The article's own Notas container is bound, so grid edits change that container
        /// directly. A null article or null notes keep the current source, and failures go to
        /// InformException.
        /// </summary>
        public void objectToScreen(AlmArticulo almArticulo)
        {
            try
            {
                if (almArticulo != null && almArticulo.Notas != null)
                {
                    this.almArticuloNotaContainer = almArticulo.Notas;
                    this.GrdMgr.SetSource(typeof(AlmArticuloNota), this.almArticuloNotaContainer);
                    this.GrdMgr.Refresh();
                }
            }
            catch (Exception ex)
            {
                base.InformException = ex;
            }
        }

        /// <summary>
        /// Hands back the bound container: the article's loaded notes or the one from
        /// loadEmptyGrid. It is null if neither method was called.
        /// </summary>
        public void screenToObject(AlmArticulo almArticulo)
        {
            if (almArticulo != null)
            {
                almArticulo.Notas = this.almArticuloNotaContainer;
            }
        }
        #endregion
    }
}
