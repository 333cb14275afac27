#pragma warning disable 1591

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    using System;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.Renrerix.Core.Comunes;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Grids.Primitives;
    using Zalvovex.BrickControl.Util;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;

    /// <summary>
    /// View model for the worker's listings tab. GrdMgr stays null until the owning control assigns
    /// it. initGridListados, loadGridListados and listadosClearRowSelector need it set; dataOk does
    /// not.
    /// </summary>
    public class TrabajadorListadosViewModel : ViewModelBase
    {
        private System.Uri imageUri;

        /// <summary>
        /// Uri de la imagen para la cabecera del control
        /// </summary>
        public System.Uri ImageUri
        {
            get
            {
                return this.imageUri;
            }

            set
            {
                this.imageUri = value;
                this.OnPropertyChanged("ImageUri");
            }
        }

        private string header;

        /// <summary>
        /// Texto para la cabecera del control
        /// </summary>
        public string Header
        {
            get
            {
                return this.header;
            }

            set
            {
                this.header = value;
                this.OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Propiedad que obtiene la instancia de GridManager de este control
        /// </summary>
        private GridManager gridManager;

        /// <summary>
        /// Grid manager
        /// </summary>
        public GridManager GrdMgr
        {
            get
            {
                return this.gridManager;
            }

            set
            {
                this.gridManager = value;
            }
        }

        /// <summary>
        /// Columna para el código del listado
        /// </summary>
        private const string LISTADO_CODIGO = "Codigo";

        /// <summary>
        /// Columna para la descripción del listado
        /// </summary>
        private const string LISTADO_DESCRIPCION = "Descripcion";

        /// <summary>
        /// TrabajadorCtl de la ficha actual
        /// </summary>
        private TrabajadorBCtl trabajadorBCtl;

        /// <summary>
        /// Constructor de la clase TrabajadorListadosViewModel
        /// </summary>
        public TrabajadorListadosViewModel()
            : base()
        {
            // The header image is a component resource of the SolnoRen assembly.
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.RelativeOrAbsolute);
            // LISTADOS is a translation key, not display text.
            this.Header = Utility.Translator.Translate("LISTADOS");
        }

        /// <summary>
        /// Método que inicia el GridManager del grid de listados
        /// </summary>
        public void initGridListados()
        {
            // Columns are cleared first, so a second call does not stack duplicate columns.
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            // Listings get no add-new row, so the control never has to fill defaults for new
            // templates.
            this.GrdMgr.UseAddRowFeature = false;

            // The column key is also the translation key for its header. Renaming LISTADO_CODIGO
            // changes both the key and the translated header.
            this.GrdMgr.addColumn(
                          LISTADO_CODIGO,
                          string.Empty,
                          string.Empty,
                          Utility.Translator.Translate(LISTADO_CODIGO),
                          false,
                          true,
                          500,
                          150);

            this.GrdMgr.addColumn(
                            LISTADO_DESCRIPCION,
                            string.Empty,
                            string.Empty,
                            Utility.Translator.Translate(LISTADO_DESCRIPCION),
                            false,
                            true,
                            500,
                            400);

            // Start runs only after every option and column is in place.
            this.GrdMgr.Start();
        }

        /// <summary>
        /// Método para cargar el grid de listados para plantillas de trabajadores
        /// </summary>
        /// <param name="trabajadorBCtl">Instancia de trabajadorBCtl</param>
        public void loadGridListados(TrabajadorBCtl trabajadorBCtl)
        {
            try
            {
                // The reference is stored even when it is null.
                this.trabajadorBCtl = trabajadorBCtl;

                // A missing worker or template list binds an empty container, so the grid always
                // has a PlantillaWord source.
                if (this.trabajadorBCtl != null && this.trabajadorBCtl.Plantillas != null)
                {
                    this.GrdMgr.SetSource(typeof(PlantillaWord), this.trabajadorBCtl.Plantillas);
                }
                else
                {
                    this.GrdMgr.SetSource(typeof(PlantillaWord), new BusinessContainer<PlantillaWord>());
                }

                this.GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                // Load errors are shown to the user and not rethrown, so reset never fails from
                // here.
                ChWinZalvovexMessageBox chWinZalvovexMessageBox = new ChWinZalvovexMessageBox(
                             Utility.Translator.Translate("Error"),
                             ex.Message,
                             InformMessageType.Error,
                             InformMessageButton.Ok);
                chWinZalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Método para resetear los indicadores de grid de la pestaña de listados
        /// </summary>
        public void listadosClearRowSelector()
        {
            this.GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Método que sirve para resetear los datos de la pantalla
        /// </summary>
        /// <param name="objTrabajadorBCtl">Instancia de TrabajadorBCtl con los datos cargados</param>
        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            //Cargamos el grid de listados
            this.loadGridListados(objTrabajadorBCtl);
        }

        /// <summary>
        /// Método para comprobar si los datos son válidos
        /// </summary>
        /// <returns>Las pestalas datos son true cuando es valido y tiene datos</returns>
        public bool dataOk()
        {
            // With no grid manager there is nothing to validate, so the tab counts as valid.
            bool retVal = true;
            if (this.GrdMgr != null)
            {
                retVal = !this.GrdMgr.HasDataError;
            }

            return retVal;
        }
    }
}
