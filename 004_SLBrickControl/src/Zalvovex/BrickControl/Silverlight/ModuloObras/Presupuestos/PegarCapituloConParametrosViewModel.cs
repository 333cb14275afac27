/*
 * Drives a dialog that pastes copies of a budget chapter several times, with generated codes and
 * descriptions. load asks the BrickControl service for the current maximum chapter code at the
 * source chapter's level. Its callback derives the next starting code, the code prefix, the suffix
 * width and how many copies still fit in that width. The validation methods set the OK flags and
 * error texts that the view binds to. ejecutarCopiaConParametros sends these values, together with
 * the caller's options, to the paste operation, and its callback raises EndPegado on success.
 * CapituloOrigen must be set before load, and NodoPresupuestoOrigen before the paste.
 */
using System;
using System.Windows;

using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.WCFClientCommons;

using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class PegarCapituloConParametrosViewModel : ViewModelBase
    {
        #region event

        /// <summary>
        /// Raised only after the paste call returns without an exception; the sender passed is the
        /// boxed value true, not this view model.
        /// </summary>
        public event System.EventHandler EndPegado;
        #endregion
        
        #region constructor

        /// <summary>
        /// Both flags start true, so the view shows no validation error until a validation method
        /// runs.
        /// </summary>
        public PegarCapituloConParametrosViewModel()
        {
            NumeroRepeticionesOK = true;
            ParteFijaDescripcionOK = true;


        }
#endregion

        #region properties

        Capitulo capituloOrigen;
        public Capitulo CapituloOrigen
        {
            get { return capituloOrigen; }
            // Setting this also fills CapituloOrigenCodigo and CapituloOrigenNombre from the
            // chapter, so a null value throws a NullReferenceException here.
            set
            {
                capituloOrigen = value;
                CapituloOrigenCodigo = capituloOrigen.Codigo;
                CapituloOrigenNombre = capituloOrigen.Descripcion;
                this.OnPropertyChanged("CapituloOrigen");
            }
        }
        NodoPresupuesto nodoPresupuestoOrigen;
        public NodoPresupuesto NodoPresupuestoOrigen
        {

            get { return nodoPresupuestoOrigen; }
            set
            {
                nodoPresupuestoOrigen = value;
                this.OnPropertyChanged("NodoPresupuestoOrigen");
            }

        }

        string capituloOrigenCodigo;
        public string CapituloOrigenCodigo
        {

            get { return capituloOrigenCodigo; }
            set
            {
                capituloOrigenCodigo = value;
                this.OnPropertyChanged("CapituloOrigenCodigo");
            }
        }

        string capituloOrigenNombre;
        public string CapituloOrigenNombre
        {

            get { return capituloOrigenNombre; }
            set
            {
                capituloOrigenNombre = value;
                this.OnPropertyChanged("CapituloOrigenNombre");
            }

        }

        string codigoCapituloInicial;
        public string CodigoCapituloInicial
        {

            get { return codigoCapituloInicial; }

            set
            {
                codigoCapituloInicial = value;
                this.OnPropertyChanged("CodigoCapituloInicial");
            }
        }

        /// <summary>
        /// calculaDatosCapitulos also writes this field directly, which bypasses the setter and
        /// raises no change notification for PreFijoCodigoCapitulo.
        /// </summary>
        string preFijoCodigoCapitulo;
        public string PreFijoCodigoCapitulo
        {

            get
            {

                return preFijoCodigoCapitulo;

            }
            set
            {
                preFijoCodigoCapitulo = value;
                this.OnPropertyChanged("PreFijoCodigoCapitulo");
            }
        }

        int largoSubFijoCodigoCapitulo;
        public int LargoSubFijoCodigoCapitulo
        {

            get { return largoSubFijoCodigoCapitulo; }
            set
            {
                largoSubFijoCodigoCapitulo = value;
                this.OnPropertyChanged("LargoSubFijoCodigoCapitulo");
            }
        }
        /// <summary>
        /// calculaDatosCapitulos sets this to the count of codes left in the suffix width; for
        /// example, width 2 and next suffix 8 give 100 - 8 = 92.
        /// </summary>
        double numeroMaximoRepeticiones;
        public double NumeroMaximoRepeticiones
        {
            get { return numeroMaximoRepeticiones; }
            set
            {
                numeroMaximoRepeticiones = value;
                this.OnPropertyChanged("NumeroMaximoRepeticiones");

            }
        }
        double numeroRepeticiones;
        public double NumeroRepeticiones
        {
            get
            {
                return numeroRepeticiones;

            }
            // The value is truncated to a whole number before it is stored, so 2.7 is kept as 2.
            set
            {
                numeroRepeticiones = (int)value;
                this.OnPropertyChanged("NumeroRepeticiones");
            }
        }

        string parteFijaDescripcion;
        public string ParteFijaDescripcion
        {

            get
            {
                return parteFijaDescripcion;
            }
            set
            {
                parteFijaDescripcion = value;
                this.OnPropertyChanged("ParteFijaDescripcion");
            }
        }

        /// <summary>
        /// Cast to int when the paste is sent, so any fractional part is dropped.
        /// </summary>
        double valorIncialSecuencia;
        public double ValorIncialSecuencia
        {
            get
            {
                return valorIncialSecuencia;
            }
            set
            {
                valorIncialSecuencia = value;
                this.OnPropertyChanged("ValorIncialSecuencia");
            }

        }
        bool numeroRepeticionesOK;
        public bool NumeroRepeticionesOK
        {

            get
            {
                return numeroRepeticionesOK;

            }
            set
            {
                numeroRepeticionesOK = value;
                this.OnPropertyChanged("NumeroRepeticionesOK");
            }

        }

        bool parteFijaDescripcionOK;
        public bool ParteFijaDescripcionOK
        {

            get { return parteFijaDescripcionOK; }
            set
            {
                parteFijaDescripcionOK = value;
                this.OnPropertyChanged("ParteFijaDescripcionOK");
            }
        }

        string errorCantidadRepeticionesType;
        public string ErrorCantidadRepeticionesType
        {
            get { return errorCantidadRepeticionesType; }
            set
            {
                errorCantidadRepeticionesType = value;
                this.OnPropertyChanged("ErrorCantidadRepeticionesType");

            }
        }

        string errorCantidadRepeticiones;
        public string ErrorCantidadRepeticiones
        {
            get { return errorCantidadRepeticiones; }
            set
            {
                errorCantidadRepeticiones = value;
                this.OnPropertyChanged("ErrorCantidadRepeticiones");
            }
        }

        string errorDescripcionParteFijaType;
        public string ErrorDescripcionParteFijaType
        {
            get { return errorDescripcionParteFijaType; }
            set
            {
                errorDescripcionParteFijaType = value;
                this.OnPropertyChanged("ErrorDescripcionParteFijaType");

            }
        }

        string errorDescripcionParteFija;

        public string ErrorDescripcionParteFija
        {
            get { return errorDescripcionParteFija; }
            set
            {
                errorDescripcionParteFija = value;
                this.OnPropertyChanged("ErrorDescripcionParteFija");
            }
        }


        #endregion

        #region methods

        /// <summary>
        /// Sets the busy flag on the UI thread and starts the asynchronous service request; the
        /// result arrives in capituloMaximoNivelActualCallBack, which clears IsBusy on every path.
        /// </summary>
        public void load()
        {

            this.UiThread.BeginInvoke(() =>
            {

                this.IsBusy = true;



                BrickControlService.Begin("GetCodigoCapituloNivelActualMaximo",
                    capituloMaximoNivelActualCallBack, null, CapituloOrigen);
            });
        }
        /// <summary>
        /// A null result skips the calculation, leaving codes and limits at their previous values.
        /// Any exception raised while reading the result or calculating, including one from
        /// calculaDatosCapitulos, lands in the catch, which clears IsBusy and sets MsgException to
        /// a translated message.
        /// </summary>
        void capituloMaximoNivelActualCallBack(System.Object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {

            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        string capituloMaximo = clientEventArgs.LoadResult<string>();
                        if (capituloMaximo != null)
                        {
                            calculaDatosCapitulos(capituloMaximo);
                        }


                        this.IsBusy = false;
                    }
                    else
                    {
                        this.IsBusy = false;

                        // If the returned exception is not a FaultException, this cast throws
                        // InvalidCastException instead, and the same catch handles it.
                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;

                    this.MsgException = Utility.Translator.Translate("Error al leer la fecha de la certificación");
                }
            });
        }

        void calculaDatosCapitulos(string capituloMaximo)
        {

            // When the maximum code parses as a number, it is incremented and left-padded with
            // zeros to its original length, so "0099" becomes "0100"; the suffix below is parsed
            // from this incremented string. A non-numeric code is kept as it is, and
            // CodigoCapituloInicial is not changed.
            if (!string.IsNullOrEmpty(capituloMaximo))
            {
                decimal dNumero;
                if (decimal.TryParse(capituloMaximo, out dNumero))
                {
                    dNumero = dNumero + 1;
                    capituloMaximo = dNumero.ToString().PadLeft(capituloMaximo.Length,'0');
                    CodigoCapituloInicial = capituloMaximo;

                }

            }

            int sizeSubFijo = capituloOrigen.Niveles[capituloOrigen.Nivel]; 
            // Level 0 has no prefix; at deeper levels the prefix is the first Niveles[Nivel-1]
            // characters of the source code, so Niveles[0] = 2 and code "0103" give "01".
            string preFijoCodigoCapitulo = (capituloOrigen.Nivel > 0) ? capituloOrigen.Codigo.Substring(0, capituloOrigen.Niveles[capituloOrigen.Nivel-1]) : string.Empty;
            this.preFijoCodigoCapitulo = preFijoCodigoCapitulo ;
            
            int largoSubFijoCodigoCapitulo, numeroRepeticionMaximo;




            // At level 0 the suffix width is the whole trimmed code length, and the whole
            // incremented code is parsed. At deeper levels the width is the code length minus the
            // prefix length, and the suffix is cut from the incremented code at the prefix length;
            // "0106" with prefix "01" gives width 2 and suffix 6. A failed parse leaves
            // numeroRepeticionMaximo at 0, and a code shorter than prefix plus width makes
            // Substring throw.
            if (capituloOrigen.Nivel == 0)
            {
                largoSubFijoCodigoCapitulo = capituloOrigen.Codigo.Trim().Length;
                int.TryParse(capituloMaximo, out numeroRepeticionMaximo);

            }
            else
            {
                largoSubFijoCodigoCapitulo = capituloOrigen.Codigo.Trim().Length - preFijoCodigoCapitulo.Trim().Length ;
                int.TryParse(capituloMaximo.Substring(preFijoCodigoCapitulo.Trim().Length, largoSubFijoCodigoCapitulo ), out numeroRepeticionMaximo );


            }


            this.LargoSubFijoCodigoCapitulo = largoSubFijoCodigoCapitulo;

            // The remaining capacity is 10 to the power of the width, minus the next suffix value.
            // Widths outside 1 to 5 match no case, so NumeroMaximoRepeticiones keeps whatever it
            // held before (0 on a new instance).
            switch (largoSubFijoCodigoCapitulo)
            {
                case 1:
                    this.NumeroMaximoRepeticiones = 10 - numeroRepeticionMaximo;
                    break;
                case 2:
                    this.NumeroMaximoRepeticiones = 100 - numeroRepeticionMaximo;
                    break;
                case 3:
                    this.NumeroMaximoRepeticiones = 1000 - numeroRepeticionMaximo;
                    break;
                case 4:
                    this.NumeroMaximoRepeticiones = 10000 - numeroRepeticionMaximo;
                    break;
                case 5:
                    this.NumeroMaximoRepeticiones = 100000 - numeroRepeticionMaximo;
                    break;

            }

            // Reads the field that was just updated through the property; the default is one copy
            // when any room remains, otherwise zero.
            if (numeroMaximoRepeticiones > 0)
            {
                NumeroRepeticiones = 1;
            }
            else
            {
                NumeroRepeticiones = 0;
            }

            // The fixed part of the description defaults to the source chapter's description.
            ParteFijaDescripcion = capituloOrigen.Descripcion;
            




        }


        /// <summary>
        /// A count equal to the maximum is accepted; only a larger count sets the error type and
        /// message and clears NumeroRepeticionesOK.
        /// </summary>
        public void validarCantidadRepeticiones()
        {
            if (NumeroRepeticiones > NumeroMaximoRepeticiones)
            {
                ErrorCantidadRepeticionesType = ("Error");
                ErrorCantidadRepeticiones = Utility.Translator.Translate("No se puede repetir la copia mas veces que el máximo permitido");
                NumeroRepeticionesOK = false;
            }
            else
            {
                ErrorCantidadRepeticionesType = (string.Empty);
                ErrorCantidadRepeticiones = (string.Empty);
                NumeroRepeticionesOK = true;
            }
        }

        /// <summary>
        /// Only an exactly empty string is rejected; null or whitespace-only text passes and clears
        /// the error.
        /// </summary>
        public void validarDescipcionParteFija(string descripcionParteFija)
        {
            if (descripcionParteFija == string.Empty)
            {
                ErrorDescripcionParteFijaType =("Error");
                ErrorDescripcionParteFija = Utility.Translator.Translate("Debe definir la parte fija de la Descripción");
                ParteFijaDescripcionOK = false;
            }
            else
            {
                ErrorDescripcionParteFijaType = (string.Empty);
                ErrorDescripcionParteFija= (string.Empty);
                ParteFijaDescripcionOK = true;
            }



         }

        /// <summary>
        /// Sends the paste request on the UI thread with IsBusy set. The repetition count and the
        /// starting sequence value are truncated to int, and the prefix sent is the field set by
        /// calculaDatosCapitulos. The arguments after the callback and state are passed by
        /// position, so their order is the order the operation receives them.
        /// </summary>
        public void ejecutarCopiaConParametros(int calculoDescripcion, bool pegarLineasMedicion)
        {
            this.UiThread.BeginInvoke(() =>
            {
                this.IsBusy = true;
                int numeroRepeticion = (int)this.NumeroRepeticiones;
                int valorIncial = (int)this.ValorIncialSecuencia;



                BrickControlService.Begin("PegarCapituloConParametros",
                            pegadoCapituloConParametrosCallBack, null,NodoPresupuestoOrigen, CodigoCapituloInicial,preFijoCodigoCapitulo,
                    numeroRepeticion, LargoSubFijoCodigoCapitulo, calculoDescripcion , ParteFijaDescripcion,valorIncial ,pegarLineasMedicion );




            });
        }
        /// <summary>
        /// On success, clears IsBusy and then raises EndPegado if anyone has subscribed. A returned
        /// exception goes through the same catch as in the load callback, which clears IsBusy and
        /// sets MsgException.
        /// </summary>
        void pegadoCapituloConParametrosCallBack(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;

                        if (this.EndPegado != null)
                        {
                            this.EndPegado(true, new EventArgs());
                        }
                    }
                    else
                    {
                        this.IsBusy = false;

                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;

                    this.MsgException = Utility.Translator.Translate("Error al leer la fecha de la certificación");
                }
            });
        }

        #endregion
    }
}
