namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    using System;
    using System.Windows;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.BrickControl.ViewModel;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Grids.Primitives;
    using Zalvovex.BrickControl.Util;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;

    /// <summary>
    /// ViewModel de la pestaña Reconocimiento Médico de la ficha de trabajador
    /// </summary>
    public class TrabajadorReconocimientoMedicoViewModel : ViewModelBase
    {
        #region Propiedades

        /// <summary>
        /// Variable para la imagen en la cabecera del control
        /// </summary>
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
        /// Columna para Fecha Reconocimiento
        /// </summary>
        private const string HISTORIAL_FECHA_RECONOCIMIENTO = "FechaReconocimiento";

        /// <summary>
        /// Columna para Proveedor
        /// </summary>
        private const string HISTORIAL_PROVEEDOR = "CodProveedor";

        /// <summary>
        /// Columna para Resultado
        /// </summary>
        private const string HISTORIAL_RESULTADO = "ResulRevision";

        /// <summary>
        /// Columna para Fecha próxima revisión
        /// </summary>
        private const string HISTORIAL_FECHA_PROXIMA_REVISION = "FechaProxRevision";

        /// <summary>
        /// TrabajadorBCtl de la ficha actual
        /// </summary>
        private TrabajadorBCtl trabajadorBCtl;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor de la clase TrabajadorReconocimientoMedicoViewModel
        /// </summary>
        public TrabajadorReconocimientoMedicoViewModel()
            : base()
        {
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.RelativeOrAbsolute);
            // RECONOCIMIENTO MEDICO is a translation key, not display text.
            this.Header = Utility.Translator.Translate("RECONOCIMIENTO MEDICO");
        }

        #endregion

        #region Public Methods

        #region Grid de Reconocimiento Médico

        /// <summary>
        /// Método que inicia el GridManager del grid de Reconocimiento Médico
        /// </summary>
        public void initGridReconocimientoMedico()
        {
            // All options and the four columns are set before Start. UseAddRowFeature is left at
            // the manager's default here, and the control relies on AddNewRow edits for this grid.
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;

            // Column keys come from the HISTORIAL_ constants, and the headers use their own
            // translation keys. Renaming one does not change the other.
            this.GrdMgr.addDateColumn(
                            HISTORIAL_FECHA_RECONOCIMIENTO,
                            string.Empty,
                            string.Empty,
                            Utility.Translator.Translate("Fecha Reconocimiento"),
                            false,
                            false,
                            200);

            this.GrdMgr.addTextSearchColumn(
                          HISTORIAL_PROVEEDOR,
                          string.Empty,
                          string.Empty,
                          Utility.Translator.Translate("Proveedor"),
                          "Proveedor",
                          false,
                          false,
                          200,
                          null);

            this.GrdMgr.addDateColumn(
                           HISTORIAL_FECHA_PROXIMA_REVISION,
                           string.Empty,
                           string.Empty,
                           Utility.Translator.Translate("Fecha Prox. Revisión"),
                           false,
                           false,
                           200);

            // Only the result column sets an explicit alignment. The others use the manager's
            // defaults.
            this.GrdMgr.addColumn(
                           HISTORIAL_RESULTADO,
                           string.Empty,
                           string.Empty,
                           Utility.Translator.Translate("Resultado Revisión"),
                           false,
                           false,
                           250,
                           350,
                           HorizontalAlignment.Left);

            this.GrdMgr.Start();
        }

        /// <summary>
        /// Método para cargar el grid de reconocimientos médicos
        /// </summary>
        /// <param name="trabajadorBCtl">Instancia de TrabajadorBCtl</param>
        public void loadGridReconocimientoMedico(TrabajadorBCtl trabajadorBCtl)
        {
            try
            {
                // This is kept so setValoresPorDefecto can stamp new rows with this worker. If it
                // is null, that method does nothing.
                this.trabajadorBCtl = trabajadorBCtl;

                // A missing worker or list binds an empty container, so the grid always has a
                // HistorialMedico source.
                if (this.trabajadorBCtl != null && this.trabajadorBCtl.ReconocimientosMedicos != null)
                {
                    this.GrdMgr.SetSource(typeof(HistorialMedico), this.trabajadorBCtl.ReconocimientosMedicos);
                }
                else
                {
                    this.GrdMgr.SetSource(typeof(HistorialMedico), new BusinessContainer<HistorialMedico>());
                }

                this.GrdMgr.Refresh();
            }
            catch (Exception ex)
            {
                // Errors are handed to InformException instead of a message box, unlike the
                // listings tab.
                this.InformException = ex;
            }
        }

        /// <summary>
        /// Método para dar valores por defecto hasta que se añada a la línea del grid al modelo
        /// </summary>
        /// <param name="cellData">Data de la celda actual</param>
        public void setValoresPorDefecto(object cellData)
        {
            // Only HistorialMedico rows are filled, and only after a worker has been loaded.
            // Otherwise the row is left as it is.
            HistorialMedico historialMedico = cellData as HistorialMedico;

            if (historialMedico != null && this.trabajadorBCtl != null)
            {
                historialMedico.CodTrabajador = this.trabajadorBCtl.Orden;
                // The line number is requested from the loaded worker each time a new row enters
                // edit mode.
                historialMedico.NroLinea = this.trabajadorBCtl.getNextReconocimientoCod();
                // The row is marked Added so it is persisted as a new record.
                historialMedico.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Added;
            }
        }

        /// <summary>
        /// Método para resetear los indicadores de grid de la pestaña de reconocimiento medico
        /// </summary>
        public void reconocimientoMedicoClearRowSelector()
        {
            this.GrdMgr.clearAllRowSelectors();
        }

        /// <summary>
        /// Método que sirve para resetear los datos de la pantalla
        /// </summary>
        /// <param name="objTrabajadorBCtl">Instancia de TrabajadorBCtl con los datos cargados</param>
        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            //Cargamos el grid de reconocimientos médicos
            this.loadGridReconocimientoMedico(objTrabajadorBCtl);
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

        /// <summary>
        /// This returns true when the grid reports changed data. GrdMgr must already be assigned,
        /// because there is no null check here, unlike dataOk.
        /// </summary>
        public bool dataChanged()
        {
            return this.GrdMgr.HasDataChanged;
        }
        #endregion

        #endregion
    }
}
