/*
 * Fetches dated records from the BrickControl service and turns them into timeline series plus a
 * matching date axis. Callers set TipoLinea, NivelLista, Usuario and Codigo, then call loadFechas,
 * which picks one of four service operations and passes readFechasCallback as its completion
 * handler. The callback groups consecutive records with the same Item into one DateTimeSeries,
 * alternating above and below the line and cycling colors. The result replaces serieFechasLista or
 * serieFechasEdicion, depending on NivelLista, and EndLoad is raised. After EndLoad, callers read
 * the matching list and build the axis with axisSerie from FechaInicio, FechaFin, Range and
 * UnitTypeAxis.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Infragistics.Controls.Timelines;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.Estilos;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;


namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class TimeLineViewModel : ViewModelBase
    {
        /// <summary>
        /// Defaults to months, so an axis built with axisSerie before anyone sets UnitTypeAxis
        /// ticks once per month.
        /// </summary>
        private DateTimeUnitType unitTypeAxis = DateTimeUnitType.Months;
        private DateTime fechaInicio;
        private DateTime fechaFin;
        /// <summary>
        /// Filled when NivelLista is true at callback time; serieFechasEdicion is filled otherwise.
        /// A load replaces the whole list and never appends to it.
        /// </summary>
        private List<DateTimeSeries> serieFechasLista = new List<DateTimeSeries>();
        private List<DateTimeSeries> serieFechasEdicion = new List<DateTimeSeries>();
        private string tipoLinea;
        private bool range;
        private bool nivelLista;

        /// <summary>
        /// Raised only after a successful load has stored its list, never on a service fault or an
        /// exception.
        /// </summary>
        public event EventHandler EndLoad;

        /// <summary>
        /// Fecha de inicio de las lineas.
        /// </summary>
        public DateTime FechaInicio
        {
            get { return this.fechaInicio; }
            set { this.fechaInicio = value; }
        }

        /// <summary>
        /// Fecha final de las lineas.
        /// </summary>
        public DateTime FechaFin
        {
            get { return this.fechaFin; }
            set { this.fechaFin = value; }
        }

        /// <summary>
        /// Lista de lineas a mostrar.
        /// </summary>
        /// <returns></returns>
        public List<DateTimeSeries> SerieFechasLista()
        {
            // Returns the list held at the moment of the call; a later load assigns a new list, so
            // a reference taken earlier keeps showing the old series.
            return this.serieFechasLista;
        }

        /// <summary>
        /// Lista de lineas a mostrar.
        /// </summary>
        /// <returns></returns>
        public List<DateTimeSeries> SerieFechasEdicion()
        {
            return this.serieFechasEdicion;
        }

        /// <summary>
        /// Tipo de unidad de tiempo del eje.
        /// </summary>
        public DateTimeUnitType UnitTypeAxis
        {
            get { return this.unitTypeAxis; }
            set
            {
                this.unitTypeAxis = value;
                // Only UnitTypeAxis and Range raise change notifications; the date and mode
                // properties do not.
                OnPropertyChanged("UnitTypeAxis");
            }
        }

        public bool Range
        {
            get { return this.range; }
            set
            {
                this.range = value;
                OnPropertyChanged("Range");
            }
        }

        /// <summary>
        /// Lista de colores.
        /// </summary>
        /// <returns></returns>
        public List<SolidColorBrush> Colores()
        {
            // ColorManager is called again on every call, and readFechasCallback calls this once
            // for each new series it creates.
            return ColorManager.getListColors();
        }

        /// <summary>
        /// These values are the only TipoLinea values loadFechas acts on.
        /// </summary>
        public const string DATOS_EMPRESAS = "Empresas";
        public const string DATOS_CLIENTES = "Clientes";
        public const string DATOS_PROVEEDORES = "Proveedores";
        public const string DATOS_PROYECTOS = "Proyectos";
        /// <summary>
        /// Usuario que logeó
        /// </summary>
        public string Usuario { get; set; }

        /// <summary>
        /// Código de empresa seleccionado en el GRID principal.
        /// </summary>
        public string Codigo { get; set; }

        public string TipoLinea
        {
            get { return this.tipoLinea; }
            set { this.tipoLinea = value; }
        }

        /// <summary>
        /// When true, requests are sent without the selected code (empty string, or 0 for
        /// suppliers), and the result is stored in serieFechasLista.
        /// </summary>
        public bool NivelLista
        {
            get { return this.nivelLista; }
            set { this.nivelLista = value; }
        }

        /// <summary>
        /// Definir eje de tiempo.
        /// </summary>
        /// <returns></returns>
        public DateTimeAxis axisSerie()
        {
            // Property values are read now, so changing FechaInicio, FechaFin, Range or
            // UnitTypeAxis later needs a new call. Unit 1.0 with the default Months type gives one
            // tick per month.
            var axisX = new DateTimeAxis
            {
                Minimum = FechaInicio,
                Maximum = FechaFin,
                AutoRange = this.Range,
                ScrollScale = 0.05,
                ScrollPosition = 0.5,
                Unit = 1.0,
                UnitType = UnitTypeAxis
            };

            return axisX;
        }

        public void loadFechas()
        {
            try
            {
                // The delegate runs later on the dispatcher, so the catch below covers only the
                // scheduling, not exceptions raised inside the switch.
                Deployment.Current.Dispatcher.BeginInvoke(delegate()
                {

                    // A TipoLinea matching none of the constants sends no request, so the callback
                    // never runs, EndLoad is never raised and the lists keep their old contents.
                    switch (TipoLinea)
                    {
                        case TimeLineViewModel.DATOS_EMPRESAS:
                            {
                                if (this.NivelLista == true)
                                {
                                    // This operation takes the user first and the code second; the
                                    // invoice operations below take their arguments in the reverse
                                    // order.
                                    BrickControlService.Begin("ReadFechasProyectosEmpresa", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { Usuario, string.Empty });
                                }
                                else
                                {
                                    BrickControlService.Begin("ReadFechasProyectosEmpresa", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { Usuario, this.Codigo });
                                }
                                break;
                            }
                        case TimeLineViewModel.DATOS_CLIENTES:
                            {
                                if (this.NivelLista == true)
                                {
                                    BrickControlService.Begin("ReadFacturasDeVentaFechas", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { string.Empty, Usuario });
                                }
                                else
                                {
                                    BrickControlService.Begin("ReadFacturasDeVentaFechas", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { this.Codigo, Usuario });
                                }
                                break;
                            }
                        case TimeLineViewModel.DATOS_PROVEEDORES:
                            {
                                if (this.NivelLista == true)
                                {
                                    // The supplier operation takes an integer code, so list mode
                                    // sends 0. Convert.ToInt32 returns 0 for a null Codigo and
                                    // throws FormatException for non-numeric text.
                                    BrickControlService.Begin("ReadFacturasDeCompraFechas", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { 0, Usuario });
                                }
                                else
                                {
                                    BrickControlService.Begin("ReadFacturasDeCompraFechas", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { Convert.ToInt32(this.Codigo), Usuario });
                                }
                                break;
                            }
                        case TimeLineViewModel.DATOS_PROYECTOS:
                            {
                                if (this.NivelLista == true)
                                {
                                    BrickControlService.Begin("ReadFechasProyectosLinea", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { Usuario, string.Empty });
                                }
                                else
                                {
                                    BrickControlService.Begin("ReadFechasProyectosLinea", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(this.readFechasCallback), null, new object[] { Usuario, this.Codigo });
                                }
                                break;
                            }
                    }

                });
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Creamos los elementos de lineas en el DateTimeSeries del timeline.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readFechasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Series, entries and brushes are built on the UI thread, because the service
            // completion may arrive on another thread.
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A failed call delivers an Exception as its return value and goes to the
                    // fault branch below instead.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        List<DateTimeSeries> listSeries = new List<DateTimeSeries>();
                        // Starts at Below so that the first series created flips to Above.
                        var posicion = Position.Below;
                        SolidColorBrush color = null;
                        var index = 0;
                        DateTimeSeries serie = null;
                        DateTimeEntry fecha = null;
                        string serie_Item = string.Empty;
                        // Only records next to each other with the same Item share a series. For
                        // Items A, A, B, A the loop builds three series: A with two entries
                        // (Above), B (Below), then A again (Above).
                        BusinessContainer<NodoDatosGrafico> listResult = clientEventArgs.LoadResult<BusinessContainer<NodoDatosGrafico>>();
                        if (listResult.Count > 0)
                        {
                            foreach (NodoDatosGrafico nodo in listResult)
                            {
                                // Skips records whose date is the DateTime default (year 1), so
                                // they produce no entry and start no series.
                                if (!nodo.Fecha.Equals(new DateTime(1, 1, 1)))
                                {
                                    if (nodo.Item.Equals(serie_Item))
                                    {
                                        fecha = new DateTimeEntry();
                                        fecha.Time = nodo.Fecha;
                                        fecha.Title = nodo.Item + Translator.Translate(nodo.Tipo) + "\n" + nodo.Valor;
                                        // Keeps the first ten characters of the current-culture
                                        // date string, which is only the date part when that
                                        // culture writes dates in ten characters.
                                        fecha.Details = fecha.Title + "\n" + fecha.Time.ToString().Substring(0, 10);
                                        serie.Entries.Add(fecha);
                                    }
                                    else
                                    {
                                        serie = new DateTimeSeries();
                                        if (posicion.Equals(Position.Below))
                                            posicion = Position.Above;
                                        else
                                            posicion = Position.Below;
                                        serie.Position = posicion;
                                        fecha = new DateTimeEntry();
                                        fecha.Time = nodo.Fecha;
                                        fecha.Title = nodo.Item + Translator.Translate(nodo.Tipo) + "\n" + nodo.Valor;
                                        fecha.Details = fecha.Title + "\n" + fecha.Time.ToString().Substring(0, 10);
                                        // Needs at least 20 colors in the list. The index runs 0
                                        // to 19 and wraps, so the 21st series reuses the first
                                        // color. A shorter list throws, and the outer catch
                                        // reports the exception.
                                        color = Colores()[index];
                                        index++;
                                        if (index > 19)
                                            index = 0;
                                        serie.Fill = color;
                                        serie.HollowFill = color;
                                        serie.Entries.Add(fecha);
                                        listSeries.Add(serie);
                                        serie_Item = nodo.Item;
                                    }
                                }
                            }
                        }
                        // Reads the flag when the reply arrives, not when the request was sent, so
                        // changing NivelLista in between stores the result in the other list.
                        if (this.nivelLista == true)
                        {
                            this.serieFechasLista = listSeries;
                        }
                        else
                        {
                            this.serieFechasEdicion = listSeries;
                        }
                        if (EndLoad != null)
                        {
                            this.EndLoad(this, new EventArgs());
                        }
                    }
                    else
                    {
                        // Reports the fault without touching either list and without raising
                        // EndLoad.
                        System.ServiceModel.FaultException exception = clientEventArgs.LoadResult<System.ServiceModel.FaultException>();
                        this.InformException = exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
                // Runs after success, fault or exception alike, so the busy flag is always cleared
                // once a reply has been handled.
                IsBusy = false;
            });
        }
    }
}
