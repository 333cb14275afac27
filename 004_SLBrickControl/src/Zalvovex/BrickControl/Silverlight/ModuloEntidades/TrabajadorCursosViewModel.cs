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
    /// ViewModel de la pestaña de cursos del control de trabajador
    /// </summary>
    public class TrabajadorCursosViewModel : ViewModelBase
    {
        #region Constantes

        /// <summary>
        /// Constante para la columna fecha del curso
        /// </summary>
        private const string CURSO_FECHA_ENTREGA = "FechaEntrega";

        /// <summary>
        /// Constante para la columna curso actual
        /// </summary>
        private const string CURSO_CURSO_ACTUAL = "CodCurso";
        
        /// <summary>
        /// Constante para la columna fecha del próximo curso
        /// </summary>
        private const string CURSO_FECHA_PROXIMO = "FechaProxCurso";

        /// <summary>
        /// Constante para la columna curso proximo
        /// </summary>
        private const string CURSO_CURSO_PROXIMO = "AuxiliarProxCursoRealizar";

        /// <summary>
        /// Constante para la columna observacion
        /// </summary>
        private const string CURSO_OBSERVACION = "Observaciones";

        #endregion

        #region Atributos

        /// <summary>
        /// GridManager de este usercontrol
        /// </summary>
        private GridManager gridManager;

        /// <summary>
        /// Datos de la imagen en el header del control
        /// </summary>
        private Uri imageUri;

        /// <summary>
        /// Texto del header del control
        /// </summary>
        private string header;

        /// <summary>
        /// TrabajadorCtl de la ficha actual
        /// </summary>
        private TrabajadorBCtl trabajadorBCtl;

        #endregion

        #region Propiedades

        /// <summary>
        /// Propiedad que obtiene la instancia de GridManager de este control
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
        /// Uri de la imagen para la cabecera del control
        /// </summary>
        public Uri ImageUri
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
        
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor del ViewModel de la pestaña de Cursos
        /// </summary>
        public TrabajadorCursosViewModel()
            : base()
        {
            this.trabajadorBCtl = new TrabajadorBCtl();
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.RelativeOrAbsolute);
            this.Header = Utility.Translator.Translate("CURSOS");
        }

        #endregion

        #region Métodos Públicos

        #region Grid de Cursos

        /// <summary>
        /// Método que inicia el GridManager del grid de la pestaña de cursos
        /// </summary>
        public void initGridCursos()
        {
            this.GrdMgr.ClearColumns();
            this.GrdMgr.Autosave = false;
            this.GrdMgr.AllowRecordFilter = true;
            this.GrdMgr.AllowSumary = true;
            this.GrdMgr.AllowSorting = true;
            this.GrdMgr.AllowGroupBy = true;
            this.GrdMgr.AllowDelete = true;
            this.GrdMgr.UseAddRowFeature = true;

            this.GrdMgr.addDateColumn(
                                        CURSO_FECHA_ENTREGA,
                                        string.Empty,
                                        string.Empty,
                                        Utility.Translator.Translate("Fecha"),
                                        false,
                                        false,
                                        120);

            this.GrdMgr.addTextSearchColumn(
                                CURSO_CURSO_ACTUAL,
                                string.Empty,
                                string.Empty,
                                Utility.Translator.Translate("Curso Actual"),
                                "Curso",
                                false,
                                false,
                                200,
                                null);

           this.GrdMgr.addDateColumn(
                                        CURSO_FECHA_PROXIMO,
                                        string.Empty,
                                        string.Empty,
                                        Utility.Translator.Translate("Fecha Sig."),
                                        false,
                                        false,
                                        120);

           this.GrdMgr.addTextSearchColumn(
                               CURSO_CURSO_PROXIMO,
                               string.Empty,
                               string.Empty,
                               Utility.Translator.Translate("Próximo Curso"),
                               "Curso",
                               false,
                               false,
                               200,
                               null);

            this.GrdMgr.addColumn(
                              CURSO_OBSERVACION,
                              string.Empty,
                              string.Empty,
                              Utility.Translator.Translate("Observación"),
                              false,
                              false,
                              250,
                              200,
                              System.Windows.HorizontalAlignment.Left);

            this.GrdMgr.Start();
        }

        /// <summary>
        /// Método que lanza el grid de cursos
        /// </summary>
        /// <param name="trabajadorBCtl">Instancia de TrabajadorBCtl con los datos cargados</param>
        public void loadGridCursos(TrabajadorBCtl trabajadorBCtl)
        {
            try
            {
                this.trabajadorBCtl = trabajadorBCtl;

                if (this.trabajadorBCtl != null && this.trabajadorBCtl.Cursos != null)
                {
                    this.GrdMgr.SetSource(typeof(CursoTrabajador), this.trabajadorBCtl.Cursos);
                }
                else
                {
                    this.GrdMgr.SetSource(typeof(CursoTrabajador), new BusinessContainer<CursoTrabajador>());
                }

                this.GrdMgr.AvoidEditingKeys = true;
                this.GrdMgr.Refresh();
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al cargar cursos del trabajador");
            }
        }

        /// <summary>
        /// Método para comprobar si los datos son válidos
        /// </summary>
        /// <returns>Las pestalas datos son true cuando es valido y tiene datos</returns>
        public bool dataOk()
        {
            this.GrdMgr.clearAllRowSelectors();
            bool retVal = true;
            if (this.GrdMgr != null)
            {
                retVal = !this.GrdMgr.HasDataError;
            }

            return retVal;
        }

        /// <summary>
        /// Método para comprobar si el estado de los grids ha cambiado
        /// </summary>
        /// <returns>True si los grids del control han cambiado, para guardar al procesar</returns>
        public bool dataChanged()
        {
            return this.GrdMgr.HasDataChanged;
        }

        #endregion

        /// <summary>
        /// Método que sirve para resetear los datos de la pantalla
        /// </summary>
        /// <param name="objTrabajadorBCtl">Instancia de TrabajadorBCtl con los datos cargados</param>
        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            this.loadGridCursos(objTrabajadorBCtl);
        }

        /// <summary>
        /// Método para dar valores por defecto hasta que se añada a la línea del grid al modelo
        /// </summary>
        /// <param name="cellData">Data de la celda actual</param>
        public void setValoresPorDefecto(object cellData)
        {
            CursoTrabajador curso = cellData as CursoTrabajador;

            if (curso != null && this.trabajadorBCtl != null)
            {
                curso.CodTrabajador = this.trabajadorBCtl.Orden;
                curso.NroLinea = this.trabajadorBCtl.getNextCursoCod();
                curso.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Added;
            }
        }

        /// <summary>
        /// Método para resetear los indicadores de grid de la pestaña de cursos
        /// </summary>
        public void cursosClearRowSelector()
        {
            this.GrdMgr.clearAllRowSelectors();
        }

        #endregion
    }
}
