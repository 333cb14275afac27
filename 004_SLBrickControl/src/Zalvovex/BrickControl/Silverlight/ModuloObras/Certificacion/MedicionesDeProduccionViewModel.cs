using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Utility;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion {
    public class MedicionesDeProduccionViewModel : ViewModelBase {

        //Datos y acciones necesarias para la Grid de Certificacion que contiene las unidades.
        public GridManager GridMgr { get; set; }
        public int Indice { get; set; }
        public string Obra { get; set; }
        public string TipoPresupuesto { get; set; }
        public string Capitulo { get; set; }
        public int ContratoDescompuesto { get; set; }
        public string Descompuesto { get; set; }
        public int LineaDescomp { get; set; }
        public DateTime Fecha { get; set; }
        public bool Editar { get; set; }
        public int Precision { get; set; }


        #region Grid Nomenclature

        public const string COL_DESCRIPCION = "Descripcion";
        public const string COL_UNIDADES = "Unidades";
        public const string COL_ALTURA = "Altura";
        public const string COL_LATITUD = "Latitud";
        public const string COL_LONGITUD = "Longitud";
        public const string COL_CANTIDAD = "Cantidad";
        public const string COL_SUBTOTAL = "SubTotal";
        #endregion

        private MedicionCertificacion objMedCerti;
        public decimal UnidadesTotales { get; set; }

        public BusinessContainer<LineaMedicionProduccion> LineasDeMedicion { get; set; }

        private string totalProducidoString = "";
        public string TotalProducidoString { 
            get { return this.totalProducidoString; }
            set { this.totalProducidoString = value; 
                OnPropertyChanged("TotalProducidoString"); }
        }

        private decimal totalProducido;
        public  decimal TotalProducido { 
            get { return this.totalProducido; }
            set { this.totalProducido = value; 
                OnPropertyChanged("TotalProducido"); }
        }

        private string formatoTotalProducido = string.Empty;
        public string FormatoTotalProducido {
            get { return this.formatoTotalProducido; }
            set {
                this.formatoTotalProducido = value;
                OnPropertyChanged("FormatoTotalProducido");
            }
        }

        public MedicionesDeProduccionViewModel()
            : base() {
            Indice = 0;
            LineasDeMedicion = new BusinessContainer<LineaMedicionProduccion>();            
        }

        /// <summary>
        /// Inicializa las columnas de la grid
        /// </summary>
        public void inicializarColumnasGrid(int precision) {
            try {
                Precision = precision;
                
                GridMgr.ClearColumns();
                GridMgr.AvoidEditingKeys = false;
                GridMgr.Autosave = false;
                GridMgr.AllowRecordFilter = false;
                GridMgr.AllowSorting = true;
                GridMgr.AllowGroupBy = false;
                GridMgr.AllowPagination = false;
                GridMgr.UseAddRowFeature = false;
                GridMgr.AllowAlternateRows = true;
                GridMgr.ValidateData = true;

                GridMgr.addColumnTextMultiLine(COL_DESCRIPCION, "", "", "Descripción", false, true, 200, 250);

                GridMgr.addDecimalColumn(COL_UNIDADES, "", "", COL_UNIDADES, false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_LONGITUD, "", "", "Largo", false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_LATITUD, "", "", "Ancho", false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_ALTURA, "", "", "Alto", false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_CANTIDAD, "", "", COL_CANTIDAD, false, true, false, 15 - precision, precision, 120);
                GridMgr.addDecimalColumn(COL_SUBTOTAL, "", "", COL_SUBTOTAL, false, true, false, 15 - precision, precision, 120);
                LineasDeMedicion.Clear();

                GridMgr.SetSource(typeof(LineaMedicionProduccion), LineasDeMedicion);

                GridMgr.Start();
            } catch (Exception) {
                MsgException = Translator.Translate("Error al inicializar la grid");
            }
         
        }

        /// <summary>
        /// Inicializa la carga de datos.
        /// </summary>
        /// <param name="nodo"></param>
        /// <param name="fechaMedicion"></param>
        public void load(NodoMedicionCertificacion nodo, DateTime fechaMedicion) {
            IsBusy = false;

            objMedCerti = nodo.ElementoMedicionCertificacion;
            Obra = objMedCerti.Obra;
            TipoPresupuesto = objMedCerti.Presupuesto;
            Capitulo = objMedCerti.Capitulo;
            ContratoDescompuesto = objMedCerti.Contrato;
            Descompuesto = objMedCerti.Descompuesto;
            LineaDescomp = objMedCerti.Linea;
            Fecha = fechaMedicion;

            IsBusy = true;

            BrickControlService.Begin("ReadLineasDeMedicionProduccion", ReadLineasDeMedicionCallback, null, Obra, TipoPresupuesto, Fecha, LineaDescomp);
        }


        private void ReadLineasDeMedicionCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(delegate() {
                try {
                    if (!(clientEventArgs.ReturnValue is Exception)) {
                        //Hemos obtenido las lineas de Medicion.
                        LineasDeMedicion = clientEventArgs.LoadResult<BusinessContainer<LineaMedicionProduccion>>();

                        GridMgr.SetSource(typeof(LineaMedicionProduccion), LineasDeMedicion);
                        GridMgr.Refresh();
                       
                        calcularSubTotales(LineasDeMedicion);
                        calcularCantidad(LineasDeMedicion);
                        
                        IsBusy = false;
                    } else
                        throw (FaultException)clientEventArgs.ReturnValue;
                } catch (Exception) {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al cargar datos");
                }
            });
        }


        public void clean() {
            //Limpiamos el grid
            LineasDeMedicion = new BusinessContainer<LineaMedicionProduccion>();
            GridMgr.SetSource(typeof(LineaMedicionProduccion), LineasDeMedicion);
            GridMgr.Refresh();
            TotalProducidoString = string.Empty;
        }


        public void recalcularTotales() {
            try {
                calcularSubTotales(LineasDeMedicion);
                calcularCantidad(LineasDeMedicion);
            } catch (Exception) {
                MsgException = Translator.Translate("Error al recalcular totales");                
            }

        }

        private void calcularCantidad(BusinessContainer<LineaMedicionProduccion> objLineaContainer) {
            try {
                decimal total = new decimal(0);
                foreach (LineaMedicionProduccion linea in objLineaContainer) {
                    if (linea.PersistenceState != PersistenceStateEnum.MarkedForDeletion) {
                        decimal unidades = decimal.Round(linea.Cantidad, Precision);
                        total += unidades;
                    }
                }

                string formato = string.Empty;
                if (Precision > 0)
                    formato = "#,#." + new string('0', Precision);
                else
                    formato = "#,#";

                FormatoTotalProducido = formato;
                TotalProducido = total;
                TotalProducidoString = total.ToString(formato);
            } catch (Exception) {
                MsgException = Translator.Translate("Error al calcular cantidades");
            }
        }

        private void calcularSubTotales(BusinessContainer<LineaMedicionProduccion> unidades) {
 
            decimal subTotal = new decimal();
            decimal totalServ = new decimal();

            foreach (LineaMedicionProduccion linea in unidades) {
                if (linea.PersistenceState != PersistenceStateEnum.MarkedForDeletion) {
                    subTotal += linea.Cantidad;
                    totalServ += linea.Cantidad;

                    switch (linea.Descripcion) {
                        case "#+":
                            //Lineas de subtotal parcial  
                            linea.SubTotal = subTotal;                            
                            subTotal = new decimal();
                            break;
                        case "#++":    
                            //Linea de subtotal servicio
                            linea.SubTotal = totalServ;
                            break;
                    };
                }                
            }            
        }
    }
}
