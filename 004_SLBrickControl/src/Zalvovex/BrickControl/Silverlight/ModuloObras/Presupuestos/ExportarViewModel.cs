/*
 * Holds the bindable choices for exporting a project estimate: output format, file type, report
 * type, cost or sale prices, the project and estimate ids, and a set of option checkboxes. The
 * constructor fills each choice list with pairs of an enum value and a translated label, and a
 * selector property holds the chosen pair. The Formato and VersionFormato setters ignore a pair
 * equal to the stored one, while the string and bool properties notify on every set. Only the
 * cost-or-sale choice starts on a list entry, Venta; Formato, VersionFormato and TipoInformeCombo
 * keep the default pair, with a null label, until set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using System.Windows;
using Utility;
using WCFBrickControlServices;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class ExportarViewModel : ViewModelBase
    {
        /// <summary>
        /// Four formats in the order Excel, BC3, Datatable/Excel and Otros. The list is created in
        /// the constructor and can be replaced through the setter without notification.
        /// </summary>
        public ObservableCollection<KeyValuePair<FormatoArchivo, String>> FormatosItems { get; set; }

        KeyValuePair<FormatoArchivo, String> _formato;
        /// <summary>
        /// KeyValuePair is a struct, so Equals compares both the enum key and the label; only a
        /// different pair is stored and announced.
        /// </summary>
        public KeyValuePair<FormatoArchivo, String> Formato {
            get
            {
                return _formato;
            }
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
        /// Two file types. The chosen one is exposed as VersionFormato and notified under that
        /// name.
        /// </summary>
        public ObservableCollection<KeyValuePair<TipoArchivo, String>> TipoArchivoItems { get; set; }
        KeyValuePair<TipoArchivo, String> _tipoArchivo;
        public KeyValuePair<TipoArchivo, String> VersionFormato
        {
            get
            {
                return _tipoArchivo;
            }
            set
            {
                if (!_tipoArchivo.Equals(value))
                {
                    _tipoArchivo = value;
                    OnPropertyChanged("VersionFormato");
                }
            }
        }

        // Proyecto
        string idProyecto;
        /// <summary>
        /// Notifies on every assignment, even when the same id is set again.
        /// </summary>
        public String IdProyecto
        {
            get
            {
                return idProyecto;
            }
            set
            {
                idProyecto = value;
                base.OnPropertyChanged("IdProyecto");
            }
        }

        // Presupuesto
        string idPresupuesto;
        public String IdPresupuesto
        {
            get
            {
                return idPresupuesto;
            }
            set
            {
                idPresupuesto = value;
                base.OnPropertyChanged("IdPresupuesto");
            }

        }

        /// <summary>
        /// Two report kinds, labelled through Translator as "Fichero impresión" and "Fichero
        /// plano", offered for TipoInformeCombo.
        /// </summary>
        public ObservableCollection<KeyValuePair<TipoInforme, String>> TipoInformeItems { get; set; }
        KeyValuePair<TipoInforme, String> tipoInforme;
        public KeyValuePair<TipoInforme, String> TipoInformeCombo
        {
            get
            {
                return tipoInforme;
            }
            set
            {
                if (!_formato.Equals(value))
                {
                    tipoInforme = value;
                    OnPropertyChanged("TipoInforme");
                }
            }
        }

        // Checkboxes Opciones BC3
        bool capitulos;
        /// <summary>
        /// First of the option flags. Like the rest below, it is a plain bool that starts false and
        /// notifies on every set.
        /// </summary>
        public bool Capitulos
        {
            get
            {
                return capitulos;
            }
            set
            {
                capitulos = value;
                base.OnPropertyChanged("Capitulos");
            }
        }

        bool unidadesObra;
        public bool UnidadesObra
        {
            get
            {
                return unidadesObra;
            }
            set
            {
                unidadesObra = value;
                base.OnPropertyChanged("UnidadesObra");
            }
        }

        bool subdescompuestos;
        public bool Subdescompuestos
        {
            get
            {
                return subdescompuestos;
            }
            set
            {
                subdescompuestos = value;
                base.OnPropertyChanged("Subdescompuestos");
            }
        }

        bool unitarios;
        public bool Unitarios
        {
            get
            {
                return unitarios;
            }
            set
            {
                unitarios = value;
                base.OnPropertyChanged("Unitarios");
            }
        }

        bool descripcionesLargasUnidadesObra;
        public bool DescripcionesLargasUnidadesObra
        {
            get
            {
                return descripcionesLargasUnidadesObra;
            }
            set
            {
                descripcionesLargasUnidadesObra = value;
                base.OnPropertyChanged("DescripcionesLargasUnidadesObra");
            }
        }

        bool descripcionesLargasSubdescompuestos;
        public bool DescripcionesLargasSubdescompuestos
        {
            get
            {
                return descripcionesLargasSubdescompuestos;
            }
            set
            {
                descripcionesLargasSubdescompuestos = value;
                base.OnPropertyChanged("DescripcionesLargasSubdescompuestos");
            }
        }

        bool descripcionesLargasUnitarios;
        public bool DescripcionesLargasUnitarios
        {
            get
            {
                return descripcionesLargasUnitarios;
            }
            set
            {
                descripcionesLargasUnitarios = value;
                base.OnPropertyChanged("DescripcionesLargasUnitarios");
            }
        }
         
         /// <summary>
         /// The remaining flags follow the same pattern; all of them start false because the
         /// constructor never sets them.
         /// </summary>
         bool lineasMedicion;
         public bool LineasMedicion
         {
             get
             {
                 return lineasMedicion;
             }
             set
             {
                 lineasMedicion = value;
                 base.OnPropertyChanged("LineasMedicion");
             }
         }
         
         bool formulasExcel;
         public bool FormulasExcel
         {
             get
             {
                 return formulasExcel;
             }
             set
             {
                 formulasExcel = value;
                 base.OnPropertyChanged("FormulasExcel");
             }
         }
         bool datosExternos;
         public bool DatosExternos
         {
             get
             {
                 return datosExternos;
             }
             set 
             {
                 datosExternos = value;
                 base.OnPropertyChanged("DatosExternos");
             }
         }

        

        // Costo o venta
         public ObservableCollection<KeyValuePair<CostoOVenta, String>> CostoOVentaItems { get; set; }
         /// <summary>
         /// Set in the constructor to the first entry, Venta, so this choice never starts as the
         /// default pair.
         /// </summary>
         KeyValuePair<CostoOVenta, String> _costoOVenta;
         public KeyValuePair<CostoOVenta, String> CostoOVentaCombo
         {
             get
             {
                 return _costoOVenta;
             }
             set
             {
                 if (!_formato.Equals(value))
                 {
                     _costoOVenta = value;
                     OnPropertyChanged("CostoOVenta");
                 }
             }
         }

         /// <summary>
         /// Builds the four choice lists with Translator labels, adding items in display order, so
         /// index 0 of CostoOVentaItems is Venta, which becomes the preselected value. No other
         /// selector is preselected.
         /// </summary>
         public ExportarViewModel()
         {
             FormatosItems = new ObservableCollection<KeyValuePair<FormatoArchivo, string>>();
             FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Excel, Translator.Translate("Excel")));
             FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.BC3, Translator.Translate("BC3")));
             FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Datatable_Excel, Translator.Translate("Datatable/Excel")));
             FormatosItems.Add(new KeyValuePair<FormatoArchivo, string>(FormatoArchivo.Otro, Translator.Translate("Otros")));

             TipoArchivoItems = new ObservableCollection<KeyValuePair<TipoArchivo, string>>();
             TipoArchivoItems.Add(new KeyValuePair<TipoArchivo, string>(TipoArchivo.xlsx, Translator.Translate("Excel - xlsm")));
             TipoArchivoItems.Add(new KeyValuePair<TipoArchivo, string>(TipoArchivo.xls, Translator.Translate("Excel - xls")));

             TipoInformeItems = new ObservableCollection<KeyValuePair<TipoInforme, string>>();
             TipoInformeItems.Add(new KeyValuePair<TipoInforme, string>(TipoInforme.FicheroImpresion, Translator.Translate("Fichero impresión")));
             TipoInformeItems.Add(new KeyValuePair<TipoInforme, string>(TipoInforme.FicheroPlano, Translator.Translate("Fichero plano")));

             CostoOVentaItems = new ObservableCollection<KeyValuePair<CostoOVenta, string>>();
             CostoOVentaItems.Add(new KeyValuePair<CostoOVenta, string>(CostoOVenta.Venta, Translator.Translate("Venta")));
             CostoOVentaItems.Add(new KeyValuePair<CostoOVenta, string>(CostoOVenta.Costo, Translator.Translate("Costo")));

             // Assigned to the field rather than the property, so no change notification fires
             // during construction.
             _costoOVenta = CostoOVentaItems[0];
         }

    }
}
