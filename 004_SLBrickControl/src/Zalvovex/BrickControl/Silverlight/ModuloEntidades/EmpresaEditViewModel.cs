/*
 * Edits one company record (an EmpresaBCtl) for a Silverlight screen and saves, deletes or reloads
 * it through asynchronous BrickControlService calls. A save runs as a chain: a code-existence
 * check, then a fiscal-identifier check, then either a write or an update, and each step starts
 * only from the previous step's callback. Every callback is marshalled onto the UI thread before
 * it touches properties or raises events. The loaded record, the new-record flag, the closing flag
 * and the handlers passed in by callers are shared across these steps, so loadEmpresaBCtl must run
 * before any save, delete or reload.
 */
using System;
using System.ServiceModel;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows.Threading;
using System.Windows.Media;



namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    /// <summary>
    /// Holds at most one record at a time; reset drops it, and loadEmpresaBCtl replaces it.
    /// </summary>
    public class EmpresaEditViewModel : ViewModelBase
    {
        #region Variables privadas
        /// <summary>
        /// Replaced on every saveEmpresaBCtl call and invoked later by empresaGuardada, so only the
        /// handler from the latest save is notified.
        /// </summary>
        private EventHandler<ViewModelEventArgs> OnNotifyEmpresaGuardada;
        /// <summary>
        /// Stored by eliminarEmpresa and read by deleteEmpresaBCtlCallback after the service call
        /// returns.
        /// </summary>
        private EventHandler<ViewModelEventArgs> OnNotifyEmpresaBorrada;
        private EmpresaBCtl empresaBCtl;
        /// <summary>
        /// Chooses WriteEmpresaBCtl over UpdateEmpresaBCtl in the fiscal-identifier callback; it is
        /// cleared after any successful save.
        /// </summary>
        private Boolean isEmpresaNueva = false;
        /// <summary>
        /// Kept from saveEmpresaBCtl so the fiscal-identifier callback can copy its Poblacion into
        /// the record.
        /// </summary>
        private CodigoPostalInfo codigoPostalInfo;
        /// <summary>
        /// Filled just before OnNotifyExistsEmpresa(4) is raised, either with EmpCodM from the
        /// pre-check or with the error text from a failed write.
        /// </summary>
        public string CodigoEmpresa;
        /// <summary>
        /// Set by loadEmpresaBCtl and cleared by reset; esperarCarga reads it to decide whether to
        /// show the busy state.
        /// </summary>
        private Boolean loaded = false;
        /// <summary>
        /// Set by isClosing and consumed once by empresaGuardada, which raises OnNotifyEmpresaSaved
        /// and then clears it.
        /// </summary>
        private Boolean closing = false;
        private ImageSource empresaImageSource = null;
        private Uri _uri;
        #endregion

        #region Eventos
        /// <summary>
        /// Raised with 4 when the company code already exists, and with 2 when the fiscal
        /// identifier exists or the server rejects the object with InvalidBusinessObjectFault.
        /// </summary>
        public delegate void OnNotifyExistsEmpresaHandler(int tipoError);
        public event OnNotifyExistsEmpresaHandler OnNotifyExistsEmpresa;

        /// <summary>
        /// Raised only when a save finishes while the closing flag is set.
        /// </summary>
        public delegate void OnNotifyEmpresaSavedHandler();
        public event OnNotifyEmpresaSavedHandler OnNotifyEmpresaSaved;

        /// <summary>
        /// Raised with DatosGenerales both when a record is loaded and when the view model is
        /// reset.
        /// </summary>
        public delegate void OnSubPantallaVisibleChangedHandler(SubPantallas subp);
        public event OnSubPantallaVisibleChangedHandler OnSubPantallaVisibleChanged;
        
        /// <summary>
        /// Raised by readEmpresaBCtlCallback with the freshly read record; that record is not
        /// stored in this view model.
        /// </summary>
        public event EventHandler<ViewModelEventArgs> OnNotifyReloadEmpresa;
        #endregion

        #region Constructor
        public EmpresaEditViewModel() : base()
        {
            IsBusy = false;
        }
        #endregion

        #region Propiedades
        public ImageSource EmpresaImageSource
        {
            get
            {
                return empresaImageSource;
            }
            set
            {
                empresaImageSource = value;
                OnPropertyChanged("EmpresaImageSource");
            }
        }

        public Uri UriImg
        {
            get { return _uri; }
            set
            {
                _uri = value;
                OnPropertyChanged("UriImg");
            }
        }

        /// <summary>
        /// The getter swallows every exception, including the one thrown when no record is loaded
        /// after reset, and returns an empty string. The setter has no such guard.
        /// </summary>
        public String Titulo
        {
            get
            {
                try
                {
                    return empresaBCtl.EmpresaToString;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                empresaBCtl.EmpresaToString = value;
                OnPropertyChanged("Titulo");
            }
        }

        #endregion

        #region Métodos públicos
        /// <summary>
        /// A null argument still replaces the stored record, but it leaves loaded, IsBusy and
        /// isEmpresaNueva untouched.
        /// </summary>
        public void loadEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            try
            {
                this.empresaBCtl = empresaBCtl;

                if (empresaBCtl != null)
                {
                    if(this.OnSubPantallaVisibleChanged!=null) 
                        this.OnSubPantallaVisibleChanged(SubPantallas.DatosGenerales);
                    
                    // An empty CodEmpresa marks an unsaved record. Both branches are the same
                    // apart from the flag.
                    if (!String.IsNullOrEmpty(this.empresaBCtl.CodEmpresa))
                    {
                        this.OnPropertyChanged("Titulo");
                        UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
                        this.isEmpresaNueva = false;
                    }
                    else
                    {
                        this.OnPropertyChanged("Titulo");
                        UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
                        this.isEmpresaNueva = true;
                    }

                    this.loaded = true;
                    // Clears the busy state that esperarCarga may have turned on before the record
                    // arrived.
                    base.IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                base.InformException = ex;
            }
        }

        /// <summary>
        /// Shows the busy state only while no record has been loaded; loadEmpresaBCtl clears it.
        /// </summary>
        public void esperarCarga()
        {
            if (!this.loaded)
            {
                base.IsBusy = true;
            }
        }

        public Boolean IsEmpresaNueva
        {
            get
            {
                return this.isEmpresaNueva;
            }
        }

        /// <summary>
        /// Treats a code made only of spaces as empty. For example, "   " becomes "" after Replace,
        /// so this returns true. Only the space character is stripped.
        /// </summary>
        public Boolean codigoEmpresaNulo()
        {
            return (empresaBCtl == null ||
                    String.IsNullOrEmpty(empresaBCtl.CodEmpresa) ||
                    empresaBCtl.CodEmpresa.Replace(" ", "") == String.Empty
                   );
        }

        /// <summary>
        /// Starts the save chain; requires a loaded record, otherwise the loops below throw and the
        /// exception is reported through InformException.
        /// </summary>
        public void saveEmpresaBCtl(EventHandler<ViewModelEventArgs> OnNotifyEmpresaGuardada, CodigoPostalInfo codigoPostalInfo)
        {
            try
            {
                this.OnNotifyEmpresaGuardada = OnNotifyEmpresaGuardada;
                this.codigoPostalInfo = codigoPostalInfo;
                
                #region Actualizar ids
                // Copies the record's current CodEmpresa onto every delegation, series, file and
                // image, so each child carries the code being saved.
                foreach (Delegacion delegacion in this.empresaBCtl.Delegaciones)
                    delegacion.CodigoEmpresa = this.empresaBCtl.CodEmpresa;

                foreach (Serie serie in this.empresaBCtl.Series)
                    serie.CodEmpresa = this.empresaBCtl.CodEmpresa;

                foreach (ArchivoEmpresa archivoEmpresa in this.empresaBCtl.Archivos)
                    archivoEmpresa.CodEmpresa = this.empresaBCtl.CodEmpresa;

                foreach (ArchivoEmpresa imagenEmpresa in this.empresaBCtl.Imagenes)
                    imagenEmpresa.CodEmpresa = this.empresaBCtl.CodEmpresa;

                // The default image is cleared before the record goes to the service;
                // eliminarEmpresa does the same before a delete.
                this.empresaBCtl.ImagenPorDefecto = null;
                #endregion

                //Comprobamos si el código existe.
                BrickControlService.Begin("ExistsNewCodeEmpresa",
                             new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(existsEmpresaBCtlCallback), null, empresaBCtl.EmpCodM, this.empresaBCtl.CodEmpresa);
                                
                // Set after Begin; because the callback re-enters through UiThread.BeginInvoke,
                // its IsBusy changes are queued behind this line on the UI thread.
                IsBusy = true;
            }
            catch (Exception ex)
            {
                base.InformException = ex;
            }
        }

        /// <summary>
        /// Comprueba si el código de Empresa canmbiado por el usuario ya existe o no.
        /// </summary>
        /// <param name="clientEventArgs"></param>
        private void existsEmpresaBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service results arrive outside the UI thread, so all property changes and event
            // raising are queued onto it.
            base.UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    Boolean exists = (Boolean)(clientEventArgs.ReturnValue);
                    // When the code is free the chain continues to the fiscal-identifier check and
                    // IsBusy stays true.
                    if (!exists)
                    {
                        //Compruebo que no se repita el campo IdFiscal.
                        BrickControlService.Begin("ExistsIdentificadorFiscalEmpresa",
                                                           new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                                                         existsIdFiscalBCtlCallback), null, empresaBCtl);
                    }
                    else
                    {
                        IsBusy = false;
                        if (OnNotifyExistsEmpresa != null)
                        {
                            // The pre-check reports EmpCodM as the conflicting code.
                            CodigoEmpresa = empresaBCtl.EmpCodM;
                            OnNotifyExistsEmpresa(4);
                        }
                    }
                }
                else
                {
                    IsBusy = false;
                    Exception serviceEx = clientEventArgs.ReturnValue as Exception;
                    this.InformException = serviceEx;
                }
            });
        }

        /// <summary>
        /// Second step of the save chain; it runs only after the code check has reported that the
        /// code is free.
        /// </summary>
        private void existsIdFiscalBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    Boolean exists = (Boolean)(clientEventArgs.ReturnValue);
                    if (!exists)
                    {
                        // Defaults and the town name from the saved postal info are applied only
                        // after both uniqueness checks pass, just before writing.
                        this.empresaBCtl.asignarDatosPorDefecto();

                        this.empresaBCtl.NomPoblacionEmpresa = this.codigoPostalInfo.Poblacion;

                        // A new record is written with the current user's code attached; an
                        // existing one is updated.
                        if (this.isEmpresaNueva)
                        {
                            this.empresaBCtl.Usuario = UserInfo.CurrentUser.Codigo;

                            BrickControlService.Begin("WriteEmpresaBCtl",
                                new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                writeEmpresaBCtlCallback), null, this.empresaBCtl);
                        }
                        else
                        {
                            BrickControlService.Begin("UpdateEmpresaBCtl",
                                new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                updateEmpresaBCtlCallback), null, this.empresaBCtl);
                        }
                    }
                    else
                    {
                        // A duplicate fiscal identifier ends the chain here with error type 2.
                        IsBusy = false;
                        if (OnNotifyExistsEmpresa != null)
                            OnNotifyExistsEmpresa(2);
                    }
                }
                else
                {
                    IsBusy = false;
                    Exception serviceEx = clientEventArgs.ReturnValue as Exception;
                    this.InformException = serviceEx;
                }
            });
        }

        /// <summary>
        /// IsBusy is cleared first, so every outcome below leaves the screen usable.
        /// </summary>
        private void writeEmpresaBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                IsBusy = false;

                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                    if (result.IsSuccess)
                    {
                        // The server returns the stored code in result.Other. It is copied back
                        // onto the record and then onto delegations and series only.
                        this.empresaBCtl.CodEmpresa = result.Other as String;

                        foreach (Delegacion delegacion in this.empresaBCtl.Delegaciones)
                            delegacion.CodigoEmpresa = this.empresaBCtl.CodEmpresa;

                        foreach (Serie serie in this.empresaBCtl.Series)
                            serie.CodEmpresa = this.empresaBCtl.CodEmpresa;

                        empresaGuardada();
                    }
                    else
                    {
                        // Scans every business error for the CodigoEmpresaExist field. The break
                        // leaves only the inner loop, so several matching errors raise
                        // OnNotifyExistsEmpresa several times.
                        Boolean exceptionTratada = false;
                        foreach (BusinessError businessError in result.BusinessErrors)
                        {
                            foreach (FieldErrorPair fieldError in businessError.Fields)
                            {
                                if (fieldError.Name == "CodigoEmpresaExist")
                                {
                                    if (OnNotifyExistsEmpresa != null)
                                    {
                                        CodigoEmpresa = fieldError.Error;
                                        OnNotifyExistsEmpresa(4);
                                    }
                                    exceptionTratada = true;
                                    break;
                                }
                            }
                        }
                        // Any other business failure is shown as the combined error message text.
                        if (!exceptionTratada)
                        {
                            IsBusy = false;
                            MsgException = result.getMessageErrors();
                        }
                    }
                }
                else
                {
                    // A rejected business object maps to error type 2, as in the update path.
                    if (clientEventArgs.ReturnValue is FaultException<InvalidBusinessObjectFault>)
                    {
                        if (OnNotifyExistsEmpresa != null)
                            OnNotifyExistsEmpresa(2);
                    }
                    else
                    {
                        this.InformException = clientEventArgs.ReturnValue as Exception;
                    }
                }
            });
        }

        /// <summary>
        /// On success IsBusy is left for empresaGuardada to clear, so the busy state lasts until
        /// the record is marked unchanged.
        /// </summary>
        private void updateEmpresaBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    empresaGuardada();
                }
                else
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is FaultException<InvalidBusinessObjectFault>)
                    {
                        if (OnNotifyExistsEmpresa != null)
                            OnNotifyExistsEmpresa(2);
                    }
                    else
                    {
                        this.InformException = clientEventArgs.ReturnValue as Exception;
                    }
                }
            });
        }

        /// <summary>
        /// Common end of both write and update. Marking all fields unchanged makes
        /// existenDatosSinGuardar return false until the user edits again.
        /// </summary>
        private void empresaGuardada()
        {
            try
            {
                empresaBCtl.setAllUnchanged();
                isEmpresaNueva = false;
                IsBusy = false;
                OnPropertyChanged("Titulo");

                //Retorno la empresa con el nuevo valor de todo.
                if (OnNotifyEmpresaGuardada != null)
                {
                    ViewModelEventArgs viewModelEA = new ViewModelEventArgs(empresaBCtl);
                    OnNotifyEmpresaGuardada(this, viewModelEA);
                }
                // A close requested during the save is reported once the save has finished, and
                // the flag is cleared so later saves do not report it.
                if (this.closing)
                {
                    if (OnNotifyEmpresaSaved != null)
                        OnNotifyEmpresaSaved();
                    this.closing = false;
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// False when no record is loaded, so a reset screen never reports unsaved data.
        /// </summary>
        public Boolean existenDatosSinGuardar()
        {
            return (this.empresaBCtl != null && this.empresaBCtl.hasChanged());
        }

        /// <summary>
        /// Clearing loaded makes a later esperarCarga show the busy state again until a new record
        /// is loaded.
        /// </summary>
        public void reset()
        {
            try
            {
                this.loaded = false;

                this.empresaBCtl = null;
                this.OnPropertyChanged("Titulo");
                if (this.OnSubPantallaVisibleChanged != null)
                {
                    this.OnSubPantallaVisibleChanged(SubPantallas.DatosGenerales);
                }
             }
            catch (Exception ex)
            {
                base.InformException = ex;
            }
        }

        /// <summary>
        /// Only hands a blank EmpresaBCtl to the caller's handler; the view model keeps no
        /// reference to it.
        /// </summary>
        public void nuevaEmpresa(EventHandler<ViewModelEventArgs> OnNotifyEmpresaInfoCompleta)
        {
            try
            {
                this.isEmpresaNueva = true;

                if (OnNotifyEmpresaInfoCompleta != null)
                {
                    ViewModelEventArgs viewModelEA = new ViewModelEventArgs(new EmpresaBCtl());
                    OnNotifyEmpresaInfoCompleta(this, viewModelEA);
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// For a new record nothing is sent, the handler is stored but not invoked, and the busy
        /// state is not set.
        /// </summary>
        public void eliminarEmpresa(EventHandler<ViewModelEventArgs> OnNotifyEmpresaBorrada)
        {
            try
            {
                this.OnNotifyEmpresaBorrada = OnNotifyEmpresaBorrada;

                if (!isEmpresaNueva)
                {
                    this.empresaBCtl.ImagenPorDefecto = null;
                    BrickControlService.Begin("DeleteEmpresaBCtl",
                        new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                        deleteEmpresaBCtlCallback), null, empresaBCtl);
                    IsBusy = true;
                }
            }
            catch (Exception ex)
            {
                base.InformException = ex;
            }
        }


        /// <summary>
        /// Any failure is replaced by a fixed translated message saying the record has associated
        /// objects; the original exception is discarded.
        /// </summary>
        private void deleteEmpresaBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (OnNotifyEmpresaBorrada != null)
                    {
                        ViewModelEventArgs viewModelEA = new ViewModelEventArgs(empresaBCtl);
                        OnNotifyEmpresaBorrada(this, viewModelEA);
                    }
                }
                else
                {
                    MsgException = Utility.Translator.Translate("No se pudo borrar, tiene otros objetos asociados.");
                }
            });
        }

        /// <summary>
        /// Must be called before saveEmpresaBCtl for OnNotifyEmpresaSaved to fire at the end of
        /// that save.
        /// </summary>
        public void isClosing()
        {
            this.closing = true;
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Does nothing without a loaded record; the postal info argument itself is not checked.
        /// </summary>
        public void setDatosPaisAEmpresa(CodigoPostalInfo codigoPostalInfo)
        {
            if (this.empresaBCtl != null)
            {
                this.empresaBCtl.PaisDeEmpresa = codigoPostalInfo.CodPais;
                this.empresaBCtl.NomPaisEmpresa = codigoPostalInfo.NomPais;
            }
        }

        /// <summary>
        /// Reads by the loaded record's current code and reports the result through
        /// OnNotifyReloadEmpresa rather than replacing empresaBCtl.
        /// </summary>
        public void reloadEmpresa()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadEmpresaBCtlConImagenPorDefecto",
                        new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readEmpresaBCtlCallback), null, empresaBCtl.CodEmpresa);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void readEmpresaBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            base.UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    EmpresaBCtl result = clientEventArgs.LoadResult<EmpresaBCtl>();

                    //Retorno la empresa con el nuevo valor de todo.
                    if (OnNotifyReloadEmpresa != null)
                    {
                        ViewModelEventArgs viewModelEA = new ViewModelEventArgs(result);
                        OnNotifyReloadEmpresa(this, viewModelEA);
                    }
                }
                else
                {
                    // On failure the result is loaded as a FaultException and reported through
                    // InformException.
                    FaultException exception = clientEventArgs.LoadResult<FaultException>();
                    this.InformException = exception;
                }
              
            });
        }

        #endregion

        #region Otros

        /// <summary>
        /// Lets other code in the assembly refresh bindings after changing the record's text
        /// directly.
        /// </summary>
        internal void RefrescarTitulo()
        {
            this.OnPropertyChanged("Titulo");
        }

        /// <summary>
        /// The numeric values are explicit; only DatosGenerales is raised by this class.
        /// </summary>
        public enum SubPantallas
        {
            DatosGenerales = 0,
            FacturasVenta = 1,
            Delegaciones = 2,
            Imagenes = 3,
            Archivos = 4
        }
        #endregion
    }
}
