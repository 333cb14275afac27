using System;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using System.Windows.Threading;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    public class MedicionesDeCertificacionLecturaViewModel : ViewModelBase
    {
        #region Propiedades

        private string totalProducidoString = "";
        private string formatoTotalProducido = string.Empty;
        private decimal totalProducido;
        //Grid Nombre de columnas
        public const String COL_DESCRIPCION = "Descripcion";
        public const String COL_UNIDADES = "Unidades";
        public const String COL_ALTURA = "Altura";
        public const String COL_LATITUD = "Latitud";
        public const String COL_LONGITUD = "Longitud";
        public const String COL_CANTIDAD = "Cantidad";
        public const String COL_SUBTOTAL = "SubTotal";
        private MedicionCertificacion objMedCerti = null;

        public GridManager GridMgr { get; set; }
        public int Indice { get; set; }
        public String Obra { get; set; }
        public String TipoPresupuesto { get; set; }
        public String Capitulo { get; set; }
        public int ContratoDescompuesto { get; set; }
        public String Descompuesto { get; set; }
        public int Certificacion { get; set; }
        public int LineaDescomp { get; set; }
        public DateTime Fecha { get; set; }
        public bool Editar { get; set; }
        public int Precision { get; set; }
        public decimal UnidadesTotales { get; set; }

        public BusinessContainer<LineaMedicionCertificacion> LineasDeMedicion { get; set; }
        public string TotalProducidoString
        {
            get
            {
                return totalProducidoString;
            }

            set
            {
                totalProducidoString = value;
                OnPropertyChanged("TotalProducidoString");
            }
        }

        public decimal TotalProducido
        {
            get
            {
                return totalProducido;
            }

            set
            {
                totalProducido = value;
                OnPropertyChanged("TotalProducido");
            }
        }
        public string FormatoTotalProducido
        {
            get
            {
                return formatoTotalProducido;
            }

            set
            {
                formatoTotalProducido = value;
                OnPropertyChanged("FormatoTotalProducido");
            }
        }

        #endregion

        #region Construtores
        public MedicionesDeCertificacionLecturaViewModel():base()
        {
            Indice = 0;
            LineasDeMedicion = new BusinessContainer<LineaMedicionCertificacion>();
        }
        #endregion

        #region Métodos
        public void inicializarColumnasGrid(int precision) 
        {
            try
            {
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

                GridMgr.SetSource(typeof(LineaMedicionCertificacion), LineasDeMedicion);

                LineasDeMedicion.CheckDuplicatedKeys = false;
                GridMgr.Start();


            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al inicializar la grid");
            }
        }

        public void load(NodoMedicionCertificacion nodo)
        {
          IsBusy = false;
          objMedCerti = nodo.ElementoMedicionCertificacion;
          Obra = objMedCerti.Obra;
          TipoPresupuesto = objMedCerti.Presupuesto;
          Capitulo = objMedCerti.Capitulo;
          ContratoDescompuesto = objMedCerti.Contrato;
          Certificacion = objMedCerti.Codigo;
          Descompuesto = objMedCerti.Descompuesto;
          LineaDescomp = objMedCerti.Linea;
          Fecha = objMedCerti.Fecha;

          IsBusy = true;
          BrickControlService.Begin("ReadLineasDeMedicionCertificacion", ReadLineasDeMedicionCallback, null, new 
          object[]{
              Obra,TipoPresupuesto,Certificacion,LineaDescomp
          });
        }

          private void ReadLineasDeMedicionCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            LineasDeMedicion = clientEventArgs.LoadResult<BusinessContainer<LineaMedicionCertificacion>>();
                             GridMgr.SetSource(typeof(LineaMedicionCertificacion), LineasDeMedicion);
                             GridMgr.Refresh();
                             calcularSubTotales(LineasDeMedicion);
                             calcularCantidad(LineasDeMedicion);

                             IsBusy = false;
                        }
                        else
                        {
                            throw (FaultException)clientEventArgs.ReturnValue;
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        MsgException = Utility.Translator.Translate("Error al cargar datos");
                    }
                });
        }

        public void clean()
        {
            LineasDeMedicion = new BusinessContainer<LineaMedicionCertificacion>();
            GridMgr.SetSource(typeof(LineaMedicionCertificacion), LineasDeMedicion);
            GridMgr.Refresh();
            TotalProducidoString = string.Empty;
        }

        public void recalcularTotales()
        {
            try
            {
                calcularSubTotales(LineasDeMedicion);
                calcularCantidad(LineasDeMedicion);
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al recalcular totales");
            }
        }

        private void calcularCantidad(BusinessContainer<LineaMedicionCertificacion> objLineaContainer)
        {
            try
            {
                decimal cantidad = 0;
                foreach (LineaMedicionCertificacion item in objLineaContainer)
                {
                    if (item.PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                    {
                        var cantidad_redondeada = decimal.Round(item.Cantidad, Precision);
                        cantidad += cantidad_redondeada;
                    }
                }

                var formato = string.Empty;
                if (Precision > 0)
                {
                    formato = "#,#." + new string('0', Precision);
                }
                else
                {
                    formato = "#,#";
                }
                FormatoTotalProducido = formato;
                TotalProducido = cantidad;
                TotalProducidoString = cantidad.ToString(formato);
            }
            catch (Exception)
            {
                MsgException = Utility.Translator.Translate("Error al calcular cantidades");
            }
        }

        private void calcularSubTotales(BusinessContainer<LineaMedicionCertificacion> unidades)
        {
            decimal subtotalparcial = 0, subtotalacumulado = 0;
            foreach (LineaMedicionCertificacion item in unidades)
            {
                if (((BusinessObject)item).PersistenceState != PersistenceStateEnum.MarkedForDeletion)
                {
                    subtotalparcial += item.Cantidad;
                    subtotalacumulado += item.Cantidad;

                    switch (item.Descripcion)
                    {
                        case "#+":
                            item.SubTotal = subtotalparcial;
                            subtotalparcial = 0;
                            break;
                        case "#++":
                            item.SubTotal = subtotalacumulado;
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
