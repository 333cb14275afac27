/*
 * Backs the guarantees grid of a CRM opportunity. GrdMgr must be assigned before any member that
 * uses it, and initGridGarantias must run before data is loaded so that the columns exist when
 * Start is called. LoadGridGarantias binds the opportunity's Garantias collection to the grid and
 * keeps the opportunity in objCrmOportunidades. SetValoresPorDefecto later reads that stored
 * opportunity to stamp identifiers on newly added rows. HasDataError validates the start/end date
 * pairs of rows that are not being deleted, marks offending rows, and combines that result with
 * the grid manager's own error flag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Infragistics.Controls.Menus;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMOportunidadesGarantiasViewModel : ViewModelBase
    {
        /// <summary>
        /// Keys for the grid columns; Recuperada, Referencia and Comentario are also passed to the
        /// translator to produce their headers.
        /// </summary>
        private const string GARANTIA_IMPORTE = "ImporteGarantia";
        private const string GARANTIA_MONEDA = "IdMonedaGarantia";
        private const string GARANTIA_FECHA_INI = "FechaInicio";
        private const string GARANTIA_FECHA_FIN = "FechaFin";
        private const string GARANTIA_RECUPERADA = "Recuperada";
        public const string GARANTIA_REFERENCIA = "Referencia";
        public const string GARANTIA_COMENTARIO = "Comentario";

        Presentation.GridManager.GridManager gridManager;
        public Presentation.GridManager.GridManager GrdMgr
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
        /// <summary>
        /// Reads the selection from GrdMgr on every access, so it throws a NullReferenceException
        /// if GrdMgr has not been set.
        /// </summary>
        public Zalvovex.Renrerix.Core.BusinessObject SelectedObject
        {
            get
            {
                return GrdMgr.GetSelectedObject();
            }
        }
        private Uri imageUri;
        public Uri ImageUri
        {
            get
            {
                return imageUri;
            }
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
        public CrmOportunidades objCrmOportunidades;
        public CRMOportunidadesGarantiasViewModel()
        {
            // Gives objCrmOportunidades a non-null value before any load; LoadGridGarantias
            // replaces it.
            objCrmOportunidades = new Zalvovex.Renrerix.Core.CRM.CrmOportunidades();
            Header = Utility.Translator.Translate("Garantías");
            ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
        }
        public void initGridGarantias()
        {
            // Existing columns are cleared first so that calling this again does not duplicate
            // them.
            GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = true;
           
            GrdMgr.addDecimalColumn(GARANTIA_IMPORTE,string.Empty, string.Empty, Utility.Translator.Translate("Importe"), false, false, false, 13, 2, 150);
            GrdMgr.addTextSearchColumn(GARANTIA_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda"), "Moneda", true, false, 120);
            GrdMgr.addDateColumn(GARANTIA_FECHA_INI, string.Empty, string.Empty, Utility.Translator.Translate("Fecha Inicio"), false, false, 120);
            GrdMgr.addDateColumn(GARANTIA_FECHA_FIN, string.Empty, string.Empty, Utility.Translator.Translate("Fecha Fin"), false, false, 120);
            GrdMgr.addCheckColumn(GARANTIA_RECUPERADA, string.Empty, string.Empty, Utility.Translator.Translate(GARANTIA_RECUPERADA), false, 120);
            GrdMgr.addColumn(GARANTIA_REFERENCIA,string.Empty, string.Empty, Utility.Translator.Translate(GARANTIA_REFERENCIA), false, false, 20, 120);
            GrdMgr.addColumn(GARANTIA_COMENTARIO,string.Empty, string.Empty, Utility.Translator.Translate(GARANTIA_COMENTARIO), false, false,200, 400);
            // Start is called only after every column has been added.
            GrdMgr.Start();
        }
        public void LoadGridGarantias(CrmOportunidades oportunidades)
        {
            try
            {
                objCrmOportunidades = oportunidades;
                // When the opportunity or its collection is null, an empty container of the same
                // type is bound, so the grid always has a source. objCrmOportunidades may still
                // end up null, and SetValoresPorDefecto then does nothing.
                if (objCrmOportunidades != null && objCrmOportunidades.Garantias !=null)
                {
                    GrdMgr.SetSource(typeof(CrmOportunidadesGarantias), objCrmOportunidades.Garantias);
                }
                else
                {
                    GrdMgr.SetSource(typeof(CrmOportunidadesGarantias), new BusinessContainer<CrmOportunidadesGarantias>());
                }
                GrdMgr.Refresh();
            }
            catch (Exception)
            {
                // Any failure during binding is swallowed: the busy flag is cleared and a
                // translated message is put in MsgException instead of rethrowing.
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error en Garantías");
            }
        }
        public void ResetGridGarantias(CrmOportunidades oportunidades)
        {
            // Does exactly what a load does, binding again from the given opportunity.
            LoadGridGarantias(oportunidades);
        }
        public bool HasDataError()
        {
            bool hasRowsErrors = false;
            BusinessContainer<CrmOportunidadesGarantias> lstModificados = new BusinessContainer<CrmOportunidadesGarantias>();
            // Only rows whose state is neither Deleted nor MarkedForDeletion are validated. The
            // cast throws if the source holds any other type.
            foreach (var item in GrdMgr.DataSource)
            {
                CrmOportunidadesGarantias garantia = (CrmOportunidadesGarantias)item;
                if (garantia.PersistenceState != PersistenceStateEnum.Deleted && garantia.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                {
                    lstModificados.Add(garantia);
                }
            }
            // A date counts as empty when it equals DateTime.MinValue. For example, a start of 10
            // March with an empty end gets "Debe ingresar una fecha de fin". A start of 10 March
            // with an end of 5 March fails the comparison in both blocks below, so the same row
            // error is set twice.
            for (int i = 0; i < lstModificados.Count; i++)
            {
                if (lstModificados[i].FechaInicio != null && lstModificados[i].FechaInicio != DateTime.MinValue)
                {
                    if (lstModificados[i].FechaFin != null && lstModificados[i].FechaFin != DateTime.MinValue)
                    {
                        if (DateTime.Compare(lstModificados[i].FechaInicio, lstModificados[i].FechaFin) > 0)
                        {
                            // The grid row is found by comparing its Data with this guarantee
                            // object.
                            GrdMgr.SetRowError(GrdMgr.Grid.Rows.FirstOrDefault(row => row.Data == lstModificados[i]), Utility.Translator.Translate("La fecha de inicio debe ser menor o igual a la fecha de fin"));
                            hasRowsErrors = true;
                        }
                    }
                    else
                    {
                        GrdMgr.SetRowError(GrdMgr.Grid.Rows.FirstOrDefault(row => row.Data == lstModificados[i]), Utility.Translator.Translate("Debe ingresar una fecha de fin"));
                        hasRowsErrors = true;
                    }
                }
                // Mirrors the block above from the end-date side, so an end date without a start
                // date is reported as a missing start date.
                if (lstModificados[i].FechaFin != null && lstModificados[i].FechaFin != DateTime.MinValue)
                {
                    if (lstModificados[i].FechaInicio != null && lstModificados[i].FechaInicio != DateTime.MinValue)
                    {
                        if (DateTime.Compare(lstModificados[i].FechaInicio, lstModificados[i].FechaFin) > 0)
                        {
                            GrdMgr.SetRowError(GrdMgr.Grid.Rows.FirstOrDefault(row => row.Data == lstModificados[i]), Utility.Translator.Translate("La fecha de inicio debe ser menor o igual a la fecha de fin"));
                            hasRowsErrors = true;
                        }
                    }
                    else
                    {
                        GrdMgr.SetRowError(GrdMgr.Grid.Rows.FirstOrDefault(row => row.Data == lstModificados[i]), Utility.Translator.Translate("Debe ingresar una fecha de inicio"));
                        hasRowsErrors = true;
                    }
                }
            }
            // The grid manager's flag is checked only after the loop, so rows are still marked
            // even when it is already true.
            if (GrdMgr.HasDataError)
                return true;
            else
                return hasRowsErrors;
            
            
        }
        public bool HasDataChanged()
        {
            // Defers entirely to the grid manager's change tracking.
            return GrdMgr.HasDataChanged;
        }
        protected override void OnDispose()
        {
            base.OnDispose();
        }
        /// <summary>
        /// Fills in a new row. Nothing happens when cellData is not a guarantee or when no
        /// opportunity is stored.
        /// </summary>
        public void SetValoresPorDefecto(object cellData)
        {
            CrmOportunidadesGarantias garantia = cellData as CrmOportunidadesGarantias;
            if (garantia != null && objCrmOportunidades != null)
            {
                // Copies the opportunity's id and version onto the guarantee so the row belongs to
                // that opportunity version.
                garantia.IdOportunidad = !string.IsNullOrEmpty(objCrmOportunidades.IdOportunidad.ToString()) ? objCrmOportunidades.IdOportunidad : 0;
                garantia.IdOportunidadVersion = !string.IsNullOrEmpty(objCrmOportunidades.IdOportunidadVersion.ToString()) ? objCrmOportunidades.IdOportunidadVersion : 0;
                // The next guarantee id comes from the stored opportunity, and the row is marked
                // New so it is treated as an insert.
                garantia.IdGarantia = objCrmOportunidades.getNextIdGarantia();
                garantia.PersistenceState = PersistenceStateEnum.New;
            }
        }
    }
}
