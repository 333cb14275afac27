/*
 * Drives the edit screen for one material transfer by calling the BrickControl service
 * asynchronously and reporting each outcome to the view through events. A save sends a write or an
 * update depending on IsNuevoTraspaso. It then stores the returned key on TraspasoDeMaterialIni
 * and reads the transfer again, and the private isSaving flag makes the shared read callback raise
 * OnSaved instead of OnReaded. Each callback runs its body on UiThread and rethrows an Exception
 * return value, so a single catch reports it through InformException. TraspasoDeMaterialIni holds
 * the current transfer for deletes and for the read that follows a save.
 */
using System;
using System.Linq;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    public class TraspasoDeMaterialEditViewModel : ViewModel.ViewModelBase
    {
        #region RISE_EVENTS
        /// <summary>
        /// Each event passes its payload as the sender with null EventArgs: the transfer for saved,
        /// read and deleted, the Objects collection for recent transfers, and the failed
        /// BusinessResult for invalid transfers.
        /// </summary>
        public event EventHandler<EventArgs> OnSaved;
        public event EventHandler<EventArgs> OnReaded;
        public event EventHandler<EventArgs> OnReadedRecientes;
        public event EventHandler<EventArgs> OnDeleted;
        public event EventHandler<EventArgs> OnInvalidTransfer;
        #endregion

        private String _descripcion;
        /// <summary>
        /// Each set raises a change notification; the constructor writes the backing field
        /// directly, so the initial placeholder raises none.
        /// </summary>
        public String Descripcion
        {
            get
            {
                return _descripcion;
            }

            set
            {
                _descripcion = value;
                this.OnPropertyChanged("Descripcion");
            }
        }

        #region MEMBERS
        /// <summary>
        /// Flag que indica que es un nuevo traspaso
        /// </summary>
        public Boolean IsNuevoTraspaso
        {
            get;
            set;
        }

        /// <summary>
        /// Estado inicial del traspaso
        /// </summary>
        public TraspasoDeMaterial TraspasoDeMaterialIni
        {
            get;
            set;
        }
        #endregion MEMBERS
        /// <summary>
        /// Built from the translator for each instance, so a translation of T gives "&lt;T&gt;";
        /// field initializers run before the constructor body, so the value is ready when the
        /// constructor copies it.
        /// </summary>
        public String DESCRIPCION_VACIA = "<" + Utility.Translator.Translate("Nro. Traspaso") + ">";
        /// <summary>
        /// True only between a successful save and the read that follows it; the read callback
        /// checks it and clears it.
        /// </summary>
        private Boolean isSaving;

        public TraspasoDeMaterialEditViewModel()
        {
            this._descripcion = DESCRIPCION_VACIA;

            this.IsNuevoTraspaso = false;
            this.TraspasoDeMaterialIni = null;

            this.isSaving = false;
        }

        #region WRITE
        /// <summary>
        /// Escribe un traspaso dependiendo de si es nuevo o no el traspaso y lanza el evento OnSaved.
        /// </summary>
        /// <param name="traspasoDeMaterial">Traspaso de Material a escribir o actualizar</param>
        public void guardarTraspasoDeMaterial(TraspasoDeMaterial traspasoDeMaterial)
        {
            try
            {

                // On a successful save IsBusy stays true through the follow-up read, and the read
                // callback is where it is cleared.
                this.IsBusy = true;
                if (this.IsNuevoTraspaso)
                {
                    // Write and update share one callback; only the operation name differs.
                    ServiceAccess.BrickControlService.Begin("WriteTraspasoDeMaterial", confirmTraspasoDeMaterialCallback, null, traspasoDeMaterial);
                }
                else
                {
                    ServiceAccess.BrickControlService.Begin("UpdateTraspasoDeMaterial", confirmTraspasoDeMaterialCallback, null, traspasoDeMaterial);
                }
            }
            catch (Exception ex)
            {
                // Only a synchronous failure from Begin lands here; service errors come back
                // through the callback instead.
                this.IsBusy = false;
                this.InformException = ex;
            }
        }
        private void confirmTraspasoDeMaterialCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The callback body runs on UiThread, where bound properties are changed and view
            // events are raised.
            this.UiThread.BeginInvoke((Action)(() =>
            {
                try
                {
                    // The client returns a failure as an Exception in ReturnValue; rethrowing it
                    // sends it to the catch below.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        //Se convierte el resultado a formato BusinessResult
                        BusinessResult businessResult = clientEventArgs.LoadResult<BusinessResult>();
                        //Ha ido correctamente
                        if (businessResult.IsSuccess)
                        {
                            //Se asigna la clave del traspaso
                            this.TraspasoDeMaterialIni.IdTraspaso = Convert.ToInt64(businessResult.PrimaryKey[0].Value);

                            // The key is taken from the first PrimaryKey entry and converted to
                            // Int64, and TraspasoDeMaterialIni must already be set for that step;
                            // setting this flag before the read makes the read callback raise
                            // OnSaved.
                            this.isSaving = true;

                            //Leemos el traspaso para mostrarlo en la vista
                            this.editTraspasoDeMaterial(this.TraspasoDeMaterialIni.IdTraspaso);
                        }
                        else
                        {
                            // Busy ends here because no follow-up read takes place, and the
                            // BusinessResult itself goes to OnInvalidTransfer so the view can show
                            // its errors.
                            this.IsBusy = false;
                            //Se envian los errrores a la vista
                            if (this.OnInvalidTransfer != null)
                            {
                                this.OnInvalidTransfer(businessResult, null);
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;
                }
            }));


        }
        #endregion WRITE

        #region READ
        /// <summary>
        /// Reads a transfer by id; it serves both to open an existing transfer and to reload one
        /// after a save.
        /// </summary>
        public void editTraspasoDeMaterial(Int64 idTraspaso)
        {
            this.IsBusy = true;
            ServiceAccess.BrickControlService.Begin("ReadTraspasoDeMaterial", readTraspasoDeMaterialCallback, null, idTraspaso);
        }

        /// <summary>
        /// Envía el contenedor de traspasos a la vista
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readTraspasoDeMaterialCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)(() =>
            {
                try
                {
                    // Busy ends as soon as the reply arrives, whatever the outcome.
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        //Se convierte el resultado a formato BusinessResult
                        BusinessReadResult<TraspasoDeMaterial> businessReadResult = clientEventArgs.LoadResult<BusinessReadResult<TraspasoDeMaterial>>();
                        //Ha ido correctamente
                        if (businessReadResult.IsSuccess)
                        {
                            // A successful read with no objects raises no event and leaves
                            // TraspasoDeMaterialIni and both flags as they were.
                            if (businessReadResult.Count > 0)
                            {
                                // Only the first returned object is used; once it is read, the
                                // transfer counts as existing, so the next save sends an update.
                                this.TraspasoDeMaterialIni = businessReadResult.Objects.ElementAt(0);
                                this.IsNuevoTraspaso = false;

                                if (!this.isSaving)
                                {
                                    //Se envía a la vista el objeto obtenido
                                    if (this.OnReaded != null && this.TraspasoDeMaterialIni != null)
                                    {
                                        this.OnReaded(this.TraspasoDeMaterialIni, null);
                                    }
                                }
                                else
                                {
                                    // Cleared before raising OnSaved so that later plain reads
                                    // raise OnReaded again.
                                    this.isSaving = false;
                                    //Se envía a la vista el objeto obtenido
                                    if (this.OnSaved != null && this.TraspasoDeMaterialIni != null)
                                    {
                                        this.OnSaved(this.TraspasoDeMaterialIni, null);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Business errors are shown through MsgException, not through an
                            // event.
                            this.MsgException = businessReadResult.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Lanza la lectura de los traspasos de material más recientes.
        /// </summary>
        public void loadTraspasosRecientes()
        {
            // Requests transfers for the current user's Codigo with the extra arguments 0 and 50;
            // unlike the other calls, this one does not set IsBusy.
            ServiceAccess.BrickControlService.Begin("ReadTraspasoDeMaterialByUsuario", readTraspasoDeMaterialByUsuarioCallback, null,
                ((Usuario)UserInfo.CurrentUser).Codigo, 0, 50);
        }

        /// <summary>
        /// Se envía la lista de los traspasos más recientes a la vista.
        /// </summary>
        /// <param name="sender">Objecto emisor</param>
        /// <param name="clientEventArgs">Argumentos</param>
        private void readTraspasoDeMaterialByUsuarioCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        //Se convierte el resultado a formato BusinessResult
                        BusinessReadResult<TraspasoDeMaterial> businessReadResult = clientEventArgs.LoadResult<BusinessReadResult<TraspasoDeMaterial>>();
                        //Ha ido correctamente
                        if (businessReadResult.IsSuccess)
                        {
                            if (this.OnReadedRecientes != null)
                            {
                                // The Objects collection is passed to the view as returned, with
                                // no filtering or copying here.
                                this.OnReadedRecientes(businessReadResult.Objects, null);
                            }
                        }
                        else
                        {
                            this.MsgException = businessReadResult.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            }));
        }
        #endregion READ

        #region DELETE
        public void eliminarTraspasoDeMaterial()
        {
            try
            {
                // Needs TraspasoDeMaterialIni to be set; Begin runs before IsBusy is raised, so a
                // synchronous failure leaves IsBusy unchanged and is reported through
                // InformException.
                ServiceAccess.BrickControlService.Begin("DeleteTraspasoDeMaterial", deleteTraspasoDeMaterialCallback, null, this.TraspasoDeMaterialIni.IdTraspaso);
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                this.InformException = ex;
            }
        }

        private void deleteTraspasoDeMaterialCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Any reply that is not an exception counts as a deletion without the
                        // returned value being checked, and OnDeleted receives the transfer held
                        // before the call.
                        if (this.OnDeleted != null)
                        {
                            this.OnDeleted(this.TraspasoDeMaterialIni, null);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            }));
        }
        #endregion DELETE
    }
}
