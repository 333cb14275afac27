/*
 * Edits the cost-imputation data of one worker: five decimal cost fields and a currency, bound
 * straight to the worker object, plus a grid of company history rows. initGridImputacion defines
 * the grid columns. loadGridImputacion, also reached through reset, stores the worker, refreshes
 * the bound fields and binds its Empresas container or an empty one. setValoresPorDefecto fills
 * new rows from the stored worker. dataOk checks the rows for duplicates, missing or inverted
 * leave dates and at least one live company. The stored worker is shared state that every property
 * and default depends on.
 */
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using System;
using System.Collections.Generic;
using ImputacionCostos = Zalvovex.Renrerix.Core.ImputacionCostos;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public class TrabajadorImputacionCostosViewModel : ViewModelBase
    {
        #region Attributes
        private Uri imageUri;
        private string header;
        private const string IMPUTACION_FECHA_ALTA = "FechaAlta";
        public const string IMPUTACION_FECHA_BAJA = "FechaBaja";
        private const string IMPUTACION_EMPRESA = "Empresa";
        /// <summary>
        /// Column keys also serve as the HistorialEmpresa property names each grid column binds to.
        /// </summary>
        private const string IMPUTACION_COSTO_HORAS_NORMALES = "CostoHorasNormales";
        private const string IMPUTACION_COSTO_HORAS_EXTRAS = "CostoHorasExtras";
        private const string IMPUTACION_COSTO_HORAS_NOCTURNAS = "CostoHorasNocturnas";
        private const string IMPUTACION_COSTO_HORAS_FESTIVAS = "CostoHorasFestivas";
        private const string IMPUTACION_HORAS_NORMALES = "NominaHorasNormales";
        private const string IMPUTACION_HORAS_EXTRAS = "NominaHorasExtras";
        private const string IMPUTACION_HORAS_NOCTURNAS = "NominaHorasNocturnas";
        private const string IMPUTACION_HORAS_FESTIVAS = "NominaHorasFestivas";
        private GridManager gridManager;
        /// <summary>
        /// Assigned only by loadGridImputacion and null until then.
        /// </summary>
        private ImputacionCostos.Ficheros.TrabajadorBCtl trabajadorBCtl;
        #endregion

        #region Properties
        /// <summary>
        /// Reads and writes go straight to the stored worker, so they need loadGridImputacion to
        /// have stored a non-null one. The same holds for the other cost properties and for Moneda.
        /// </summary>
        public decimal TextBoxDietaText
        {
            get
            {
                return trabajadorBCtl.CostoDieta;
            }
            set
            {
                trabajadorBCtl.CostoDieta = value;
                OnPropertyChanged("TextBoxDietaText");
            }
        }
        public decimal TextBoxMediaDietaText
        {
            get
            {
                return trabajadorBCtl.CostoMediaDieta;
            }
            set
            {
                trabajadorBCtl.CostoMediaDieta = value;
                OnPropertyChanged("TextBoxMediaDietaText");
            }
        }

        public decimal TextBoxDietaExtranjero
        {
            get
            {
                return trabajadorBCtl.DietaExtranjero;
            }
            set
            {
                trabajadorBCtl.DietaExtranjero = value;
                OnPropertyChanged("TextBoxDietaExtranjero");
            }
        }

        public decimal TextBoxKmText
        {
            get
            {
                return trabajadorBCtl.CostoKilometro;
            }
            set
            {
                trabajadorBCtl.CostoKilometro = value;
                OnPropertyChanged("TextBoxKmText");
            }
        }
        public decimal TextBoxOtrosText
        {
            get
            {
                return trabajadorBCtl.CostoOtrosGastos;
            }
            set
            {
                trabajadorBCtl.CostoOtrosGastos = value;
                OnPropertyChanged("TextBoxOtrosText");
            }
        }
        public string Moneda
        {
            get { return trabajadorBCtl.Moneda; }
            set
            {
                trabajadorBCtl.Moneda = value;
                OnPropertyChanged("Moneda");
            }
        }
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
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        #endregion

        #region Constructors
        public TrabajadorImputacionCostosViewModel()
        {
            // Relative resource URI into the SolnoRen assembly, used as the tab icon.
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            Header = Utility.Translator.Translate("IMPUTACION COSTOS");
        }
        #endregion

        #region Public members

        /// <summary>
        /// Configures the grid with sorting off and summaries on, then starts it without a source.
        /// loadGridImputacion binds the data afterwards, so this has to run first.
        /// </summary>
        public void initGridImputacion()
        {
            // Borrar todas las columnas
            GrdMgr.ClearColumns();

            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = false;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;
            // Alta and Baja are date columns, Empresa is a text-search column whose key and lookup
            // name both come from IMPUTACION_EMPRESA, and the four hourly cost columns are decimal
            // columns.
            GrdMgr.addDateColumn(IMPUTACION_FECHA_ALTA, string.Empty, string.Empty, Utility.Translator.Translate("Alta"), true, false, 120);
            GrdMgr.addDateColumn(IMPUTACION_FECHA_BAJA, string.Empty, string.Empty, Utility.Translator.Translate("Baja"), false, false, 120);
            GrdMgr.addTextSearchColumn(IMPUTACION_EMPRESA, string.Empty, string.Empty, Utility.Translator.Translate(IMPUTACION_EMPRESA), IMPUTACION_EMPRESA, false, false, 120, null);
            GrdMgr.addDecimalColumn(IMPUTACION_COSTO_HORAS_NORMALES, string.Empty, string.Empty, Utility.Translator.Translate("Horas Normales"), false, false, false, 10, 2, 120);
            GrdMgr.addDecimalColumn(IMPUTACION_COSTO_HORAS_EXTRAS, string.Empty, string.Empty, Utility.Translator.Translate("Horas Extras"), false, false, false, 10, 2, 120);
            GrdMgr.addDecimalColumn(IMPUTACION_COSTO_HORAS_NOCTURNAS, string.Empty, string.Empty, Utility.Translator.Translate("Horas Nocturnas"), false, false, false, 10, 2, 120);
            GrdMgr.addDecimalColumn(IMPUTACION_COSTO_HORAS_FESTIVAS, string.Empty, string.Empty, Utility.Translator.Translate("Horas Festivas"), false, false, false, 10, 2, 120);
            GrdMgr.Start();
        }


        public void loadGridImputacion(ImputacionCostos.Ficheros.TrabajadorBCtl trabajadorBCtl)
        {
            try
            {
                // Stored even when null, which leaves the cost properties without a backing
                // object.
                this.trabajadorBCtl = trabajadorBCtl;

                // Bound text boxes pick up the new worker's values only through these
                // notifications, which are skipped for a null worker.
                if (this.trabajadorBCtl != null)
                {
                    OnPropertyChanged("TextBoxDietaText");
                    OnPropertyChanged("TextBoxMediaDietaText");
                    OnPropertyChanged("TextBoxDietaExtranjero");
                    OnPropertyChanged("TextBoxKmText");
                    OnPropertyChanged("TextBoxOtrosText");
                    OnPropertyChanged("Moneda");
                }
                // A null worker or a null Empresas collection yields a fresh empty container, so
                // the grid never keeps the previous worker's rows.
                if (this.trabajadorBCtl != null && this.trabajadorBCtl.Empresas != null)
                {
                    GrdMgr.SetSource(typeof(ImputacionCostos.Ficheros.HistorialEmpresa), this.trabajadorBCtl.Empresas);

                }
                else
                {
                    GrdMgr.SetSource(typeof(ImputacionCostos.Ficheros.HistorialEmpresa), new BusinessContainer<ImputacionCostos.Ficheros.HistorialEmpresa>());
                }
                GrdMgr.Refresh();
            }
            catch (Exception e)
            {
                var message = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), e.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                message.Show();
            }
        }


        public void setValoresPorDefecto(object cellData)
        {
            ImputacionCostos.Ficheros.HistorialEmpresa o = cellData as ImputacionCostos.Ficheros.HistorialEmpresa;
            // Needs a stored worker; without one the new row is left untouched.
            if (o != null && this.trabajadorBCtl != null)
            {
                // Links the row to the worker through its Orden value and zeroes the four payroll
                // hour fields.
                o.CodTrabajador = this.trabajadorBCtl.Orden;
                o.NominaHorasExtras = decimal.Zero;
                o.NominaHorasNormales = decimal.Zero;
                o.NominaHorasNocturnas = decimal.Zero;
                o.NominaHorasFestivas = decimal.Zero;
                o.PersistenceState = PersistenceStateEnum.Added;
            }
        }
        public void imputacionClearRowSelector()
        {
            GrdMgr.clearAllRowSelectors();
        }
        /// <summary>
        /// Reloads from the given worker in the same way as loadGridImputacion.
        /// </summary>
        public void reset(ImputacionCostos.Ficheros.TrabajadorBCtl objTrabajadorBCtl)
        {
            loadGridImputacion(objTrabajadorBCtl);
        }
        public bool dataOk()
        {
            Dictionary<int, ImputacionCostos.Ficheros.HistorialEmpresa> dictHistorialEmpresa;
            bool correcto = true;
            BusinessContainer<ImputacionCostos.Ficheros.HistorialEmpresa> lstHistorialEmpresa;
            int i;
            DateTime fechaUltimoIngreso;
            if (GrdMgr != null)
            {
                // Starts from the grid's own error state. A failed check only clears correcto, so
                // every check still runs and marks its rows.
                correcto = !GrdMgr.HasDataError;
                //chequea que no haya registros duplicados en el grid
                dictHistorialEmpresa = new Dictionary<int, ImputacionCostos.Ficheros.HistorialEmpresa>();
                dictHistorialEmpresa.Clear();
                // Duplicate check over rows that are neither Deleted nor Unchanged. Rows are keyed
                // by GetHashCode, so two rows count as equal when their hashes match.
                // Dictionary.Add throws on a repeated key, and the catch marks the FechaAlta cell
                // of the row that collided. External errors from a previous run are cleared on
                // every row first.
                foreach (object bo in GrdMgr.DataSource)
                {
                    ImputacionCostos.Ficheros.HistorialEmpresa objE = (ImputacionCostos.Ficheros.HistorialEmpresa)(BusinessObject)bo;
                    objE.CleanExternalErrors();
                    try
                    {
                        if (objE.PersistenceState != PersistenceStateEnum.Deleted &
                            objE.PersistenceState != PersistenceStateEnum.Unchanged)
                        {
                            dictHistorialEmpresa.Add(objE.GetHashCode(), objE);
                        }
                    }
                    catch
                    {
                        objE.AddExternalError(IMPUTACION_FECHA_ALTA, Utility.Translator.Translate("Existen registros iguales"));
                        correcto = false;
                    }
                }
            }
            // Collects rows that are neither Unchanged nor Deleted, with their positions in
            // DataSource. Those positions later index Grid.Rows, which relies on both keeping the
            // same order.
            lstHistorialEmpresa = new BusinessContainer<ImputacionCostos.Ficheros.HistorialEmpresa>();
            List<int> indicesFilas = new List<int>();
            int indiceFila = 0;
            foreach (object bo in GrdMgr.DataSource)
            {
                ImputacionCostos.Ficheros.HistorialEmpresa objE = (ImputacionCostos.Ficheros.HistorialEmpresa)(BusinessObject)bo;
                if (objE.PersistenceState != PersistenceStateEnum.Unchanged && objE.PersistenceState != PersistenceStateEnum.Deleted)
                {
                    lstHistorialEmpresa.Add(objE);
                    indicesFilas.Add(indiceFila);
                }
                indiceFila++;
            }
            i = lstHistorialEmpresa.Count - 1;
            // new DateTime() equals DateTime.MinValue, which stands for an unset date here. The
            // loop keeps the latest FechaAlta among the collected rows; with rows entered on days
            // A < B < C it ends at C.
            fechaUltimoIngreso = new DateTime();
            for (int j = 0; j <= i; j++)
            {
                if (fechaUltimoIngreso == DateTime.MinValue)
                {
                    fechaUltimoIngreso = lstHistorialEmpresa[j].FechaAlta;
                }
                else if (lstHistorialEmpresa[j].FechaAlta > fechaUltimoIngreso)
                {
                    fechaUltimoIngreso = lstHistorialEmpresa[j].FechaAlta;
                }
            }
            // Every collected row except those sharing the latest FechaAlta needs a FechaBaja. In
            // the A, B, C case, rows A and B get a row error if Baja is empty, while row C may
            // stay open.
            for (int j = 0; j <= i; j++)
            {
                if (lstHistorialEmpresa[j].FechaAlta != fechaUltimoIngreso)
                {
                    if (lstHistorialEmpresa[j].FechaBaja == DateTime.MinValue)
                    {
                        GrdMgr.SetRowError(GrdMgr.Grid.Rows[indicesFilas[j]], Utility.Translator.Translate("La fecha de baja es obligatoria"));
                        correcto = false;
                    }
                }
            }
            // Where both dates are set, Alta must not come after Baja. Equal dates pass because
            // only Compare > 0 fails.
            for (int j = 0; j < lstHistorialEmpresa.Count; j++)
            {
                if (lstHistorialEmpresa[j].FechaAlta != DateTime.MinValue)
                {
                    if (lstHistorialEmpresa[j].FechaBaja != DateTime.MinValue && DateTime.Compare(lstHistorialEmpresa[j].FechaAlta, lstHistorialEmpresa[j].FechaBaja) > 0)
                    {
                        {
                            GrdMgr.SetRowError(GrdMgr.Grid.Rows[indicesFilas[j]], Utility.Translator.Translate("La fecha de baja debe ser posterior a la fecha de alta"));
                            correcto = false;
                        }
                    }
                }
            }
            // The && short-circuits, so ValidarAsignacionEmpresa runs only when every earlier
            // check passed.
            return correcto && ValidarAsignacionEmpresa();
        }
        public bool dataChanged()
        {
            // Reports only the grid's change flag; edits to the cost fields above are not counted.
            return GrdMgr.HasDataChanged;
        }

        /// <summary>
        /// Permite validar que al menos una empresa haya sido asignada al trabajador
        /// </summary>
        /// <returns></returns>
        internal bool ValidarAsignacionEmpresa()
        {
            // Stops at the first row not marked Deleted, counting unchanged rows too. An empty
            // grid, or one holding only deleted rows, returns false.
            bool existeRegistro = false;
            foreach (object bo in GrdMgr.DataSource)
            {
                ImputacionCostos.Ficheros.HistorialEmpresa objE = (ImputacionCostos.Ficheros.HistorialEmpresa)(BusinessObject)bo;

                if (objE.PersistenceState != PersistenceStateEnum.Deleted)
                {
                    existeRegistro = true;
                    break;
                }
            }
            return existeRegistro;
        }
        #endregion
    }
}
