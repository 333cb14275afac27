/*
 * Holds the choices of an export dialog: lists of file formats, report types and cost-or-sale
 * options, the ids of a price database, project and budget, and boolean flags for which budget
 * parts to include. Each property setter raises a change notification so bound controls refresh.
 * The constructor fills the choice lists, and only the cost-or-sale selection gets a default.
 * Formato and TipoInformeCombo start as a default pair, with the default enum key and null text,
 * until the view assigns them. The flags and selections mirror, name for name, the parameters of
 * exportarExcelPresupuesto in ImportarExportarDatosViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.UserControls;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar
{
    public class ExportarViewModel : ViewModelBase
    {
        #region Attributes

        /// <summary>
        /// General export formats: xlsx, xls and CSV, each with literal display text that is not
        /// translated.
        /// </summary>
        public ObservableCollection<KeyValuePair<FormatoArchivo, string>> FormatosItems { get; set; }
        private KeyValuePair<FormatoArchivo, string> _formato;

        /// <summary>
        /// Formats offered for budget export: two Excel entries and no CSV.
        /// </summary>
        public ObservableCollection<KeyValuePair<FormatoArchivo, string>> FormatosItemsPresupuesto { get; set; }

        private string idBaseDatosPrecios;
        private string idProyecto;
        private string idPresupuesto;
        private KeyValuePair<TipoInforme, string> tipoInforme;
        /// <summary>
        /// Report type choices, with translated display text; filled in the constructor.
        /// </summary>
        public ObservableCollection<KeyValuePair<TipoInforme, string>> TipoInformeItems { get; set; }
        /// <summary>
        /// All inclusion flags start false, so no budget part is included until the user checks it.
        /// </summary>
        private bool capitulos = false;
        private bool unidadesObra = false;
        private bool subdescompuestos = false;
        private bool unitarios = false;
        private bool descripcionesLargasUnidadesObra = false;
        private bool descripcionesLargasSubdescompuestos = false;
        private bool descripcionesLargasUnitarios = false;
        private bool lineasMedicion = false;
        private bool formulasExcel = false;
        private bool datosExternos = false;
        public ObservableCollection<KeyValuePair<CostoOVenta, string>> CostoOVentaItems { get; set; }
        /// <summary>
        /// Set in the constructor to the first entry of CostoOVentaItems, so a cost-or-sale value
        /// is always selected from the start.
        /// </summary>
        private KeyValuePair<CostoOVenta, string> _costoOVenta;

        #endregion Attributes

        #region Propiedades

        /// <summary>
        /// KeyValuePair equality compares both key and text, so assigning the same pair again
        /// raises no notification.
        /// </summary>
        public KeyValuePair<FormatoArchivo, string> Formato
        {
            get { return _formato; }

            set
            {
                if (!_formato.Equals(value))
                {
                    _formato = value;
                    OnPropertyChanged("Formato");
                }
            }
        }
        /// <summary>
        /// These id setters raise a notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public string IdBaseDatosPrecios { get { return idBaseDatosPrecios; } set { this.idBaseDatosPrecios = value; OnPropertyChanged("IdBaseDatosPrecios"); } }
        public string IdProyecto { get { return idProyecto; } set { this.idProyecto = value; OnPropertyChanged("IdProyecto"); } }
        public string IdPresupuesto { get { return idPresupuesto; } set { this.idPresupuesto = value; OnPropertyChanged("IdPresupuesto"); } }
        public KeyValuePair<TipoInforme, string> TipoInformeCombo
        {
            get { return tipoInforme; }
            set
            {
                if (!_formato.Equals(value))
                {
                    tipoInforme = value;
                    OnPropertyChanged("TipoInforme");
                }
            }
        }
        /// <summary>
        /// Like the other boolean flags below, the setter has no equality check and notifies on
        /// every assignment, including a repeat of the same value.
        /// </summary>
        public bool Capitulos
        {
            get
            {
                return capitulos;
            }
            set
            {
                this.capitulos = value;
                base.OnPropertyChanged("Capitulos");
            }
        }
        public bool UnidadesObra
        {
            get
            {
                return unidadesObra;
            }
            set
            {
                this.unidadesObra = value;
                base.OnPropertyChanged("UnidadesObra");
            }
        }
        public bool Subdescompuestos
        {
            get
            {
                return subdescompuestos;
            }
            set
            {
                this.subdescompuestos = value;
                base.OnPropertyChanged("Subdescompuestos");
            }
        }
        public bool Unitarios
        {
            get
            {
                return unitarios;
            }
            set
            {
                this.unitarios = value;
                base.OnPropertyChanged("Unitarios");
            }
        }
        public bool DescripcionesLargasUnidadesObra
        {
            get
            {
                return descripcionesLargasUnidadesObra;
            }
            set
            {
                this.descripcionesLargasUnidadesObra = value;
                base.OnPropertyChanged("DescripcionesLargasUnidadesObra");
            }
        }
        public bool DescripcionesLargasSubdescompuestos
        {
            get
            {
                return descripcionesLargasSubdescompuestos;
            }
            set
            {
                this.descripcionesLargasSubdescompuestos = value;
                base.OnPropertyChanged("DescripcionesLargasSubdescompuestos");
            }
        }
        public bool DescripcionesLargasUnitarios
        {
            get
            {
                return descripcionesLargasUnitarios;
            }
            set
            {
                this.descripcionesLargasUnitarios = value;
                base.OnPropertyChanged("DescripcionesLargasUnitarios");
            }
        }
        public bool LineasMedicion
        {
            get
            {
                return lineasMedicion;
            }
            set
            {
                this.lineasMedicion = value;
                base.OnPropertyChanged("LineasMedicion");
            }
        }
        public bool FormulasExcel
        {
            get
            {
                return formulasExcel;
            }
            set
            {
                this.formulasExcel = value;
                base.OnPropertyChanged("FormulasExcel");
            }
        }
        public bool DatosExternos
        {
            get
            {
                return datosExternos;
            }
            set
            {
                this.datosExternos = value;
                base.OnPropertyChanged("DatosExternos");
            }
        }
        public KeyValuePair<CostoOVenta, string> CostoOVentaCombo
        {
            get { return _costoOVenta; }
            set
            {
                if (!_formato.Equals(value))
                {
                    _costoOVenta = value;
                    OnPropertyChanged("CostoOVenta");
                }
            }
        }

        #endregion Propiedades

        #region Constructor

        /// <summary>
        /// Builds every choice list before any selection is made; the lists are new per instance
        /// and are not shared.
        /// </summary>
        public ExportarViewModel()
        {
            FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
            FormatosItems.Add(
                new KeyValuePair<FormatoArchivo, string>(
                    FormatoArchivo.ExcelXlsx, "Excel - xlsx"));
            FormatosItems.Add(
                new KeyValuePair<FormatoArchivo, string>(
                    FormatoArchivo.ExcelXls, "Excel - xls"));
            FormatosItems.Add(
                new KeyValuePair<FormatoArchivo, string>(
                    FormatoArchivo.CSV, "CSV"));

            FormatosItemsPresupuesto = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
            FormatosItemsPresupuesto.Add(
                new KeyValuePair<FormatoArchivo, string>(
                    FormatoArchivo.ExcelXlsx, "Excel - xlsm"));
            FormatosItemsPresupuesto.Add(
                new KeyValuePair<FormatoArchivo, string>(
                    FormatoArchivo.ExcelXls, "Excel - xls"));

            // Report type and cost-or-sale labels go through the translator, while the format
            // labels above stay literal.
            TipoInformeItems = new ObservableCollection<KeyValuePair<TipoInforme, string>>();
            TipoInformeItems.Add(new KeyValuePair<TipoInforme, string>(
                TipoInforme.FicheroImpresion, Utility.Translator.Translate("Fichero impresión")));
            TipoInformeItems.Add(new KeyValuePair<TipoInforme, string>(
                TipoInforme.FicheroPlano, Utility.Translator.Translate("Fichero plano")));

            CostoOVentaItems = new ObservableCollection<KeyValuePair<CostoOVenta, string>>();
            CostoOVentaItems.Add(new KeyValuePair<CostoOVenta, string>(CostoOVenta.Venta, Utility.Translator.Translate("Venta")));
            CostoOVentaItems.Add(new KeyValuePair<CostoOVenta, string>(CostoOVenta.Costo, Utility.Translator.Translate("Costo")));
            // Must come after the list is filled, since it reads index 0; for example, index 0 is
            // the Venta entry, so sale is the default.
            _costoOVenta = CostoOVentaItems[0];
        }

        #endregion Constructor
    }
}
