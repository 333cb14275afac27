/*
 * Backs the grid of sales invoice series for a company, in the same pattern as the branches view
 * model. The owning control assigns GrdMgr, and initGridFacturasVenta defines three columns.
 * loadGridFacturasVenta binds the company's Series, or an empty container, and stores the
 * EmpresaBCtl. setValoresPorDefecto then uses that stored company to fill in each new row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight
{
    #region ViewModel
    public class EmpresaFacturasVentaViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase
    {
        #region Atributos       
        private Uri imageUri;
        private string header;
        /// <summary>
        /// Column keys for the series name, the invoice counter and the series type.
        /// </summary>
        private const string FACTURA_SERIE = "SerieLibre";
        private const string FACTURA_CONTADOR = "CantFacturas";
        private const string FACTURA_TIPO = "TipoSerie";
        private EmpresaBCtl empresaBCtl;
        #endregion

        #region Constructor
        public EmpresaFacturasVentaViewModel()
        {
            this.ImageUri = new Uri("/SolnoRen;component/Imagenes/Menu/folders.png", UriKind.Relative);
            this.Header = Translator.Translate("SERIES PARA LAS FACTURAS DE VENTA");
        }
        #endregion

        #region Propiedades
        public System.Uri ImageUri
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
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
                base.OnPropertyChanged("Header");
            }
        }        
        public GridManager GrdMgr               { get; set; }        
        #endregion

        #region Metodos
        #region InitGrid
        public void initGridFacturasVenta()
        {
            this.GrdMgr.ClearColumns();
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;

            ObservableCollection<KeyValuePair<object, object>> tiposSerieFactura = new ObservableCollection<KeyValuePair<object, object>>();
            tiposSerieFactura.Add(new KeyValuePair<object, object>("I", Translator.Translate("Ingreso")));
            tiposSerieFactura.Add(new KeyValuePair<object, object>("N", Translator.Translate("No Ingreso")));

            // Columns appear in call order (series, counter, type), and Start runs once all three
            // are added.
            GrdMgr.addColumn(FACTURA_SERIE, string.Empty, string.Empty, Translator.Translate("Serie"), true, false, 0, 140);
            GrdMgr.addNumericColumn(FACTURA_CONTADOR, string.Empty, string.Empty, Translator.Translate("Contador"), false, true, 0, 120);
            GrdMgr.addComboBoxColumn(FACTURA_TIPO, string.Empty, string.Empty, Translator.Translate("Tipo"), tiposSerieFactura, 120, TextAlignment.Left);
            GrdMgr.Start();
        }        
        #endregion

        #region Carga Grid
        /// <summary>
        /// A null company or null Series gives an empty BusinessContainer&lt;Serie&gt;. So reset,
        /// which passes null, both empties the grid and clears the stored company.
        /// </summary>
        public void loadGridFacturasVenta(EmpresaBCtl empresaBCtl)
        {
            try
            {
                this.empresaBCtl = empresaBCtl;
                if (this.empresaBCtl != null && this.empresaBCtl.Series != null)
                {
                    GrdMgr.SetSource(typeof(Serie), this.empresaBCtl.Series);
                }
                else
                {
                    GrdMgr.SetSource(typeof(Serie), new BusinessContainer<Serie>());
                }
                GrdMgr.Refresh();
            }
            catch (System.Exception ex)
            {
                this.InformException = ex;
            }
        }        
        #endregion
        #region setValoresPorDefecto Grid
       public void setValoresPorDefecto(object cellData)
       {
           Serie serie = cellData as Serie;
           if (serie != null && this.empresaBCtl!=null)
           {
               serie.CodEmpresa = !string.IsNullOrEmpty(this.empresaBCtl.CodEmpresa) ? this.empresaBCtl.CodEmpresa : "dummy";
               serie.TipoSerie = "I";
               serie.PersistenceState = PersistenceStateEnum.New;
           }
       }       
       #endregion
       #endregion

       #region Metodos Datos       
       public void facturasVentaClearRowSelector()
       {            
            GrdMgr.clearAllRowSelectors();                
       }        
        public void reset()
        {
           loadGridFacturasVenta(null);
        }
        /// <summary>
        /// Reads the grid flag directly, so GrdMgr must already be assigned.
        /// </summary>
        internal bool HasDataError()
        {
            return GrdMgr.HasDataError;
        }
        #endregion
    }
    #endregion
}
