/*
 * A view model for editing one CRM activity: it reads an activity by id, writes it as new or
 * updates it, and deletes it, each through an asynchronous BrickControlService call whose callback
 * runs its work on the UI thread. Each method sets IsBusy before the call, and the callbacks clear
 * it. Thrown exceptions go to InformException and business errors go to MsgException. Saving is
 * chained: the write or update callback takes the returned primary key into IdActividad, reads the
 * activity back, and only then raises SavedCRMActividad. All three events pass the activity as
 * sender and null as the event args.
 */
using System;
using Zalvovex.Renrerix.Core.CRM;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.ViewModel;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{
    public class CRMActividadesEditViewModel : ViewModelBase
    {
        public event EventHandler<EventArgs> SavedCRMActividad;
        public event EventHandler<EventArgs> ReadedCRMActividad;
        public event EventHandler<EventArgs> DeletedCRMActividad;

        private string descripcion;
        /// <summary>
        /// A placeholder built from the translated label and used as the starting Descripcion. It
        /// is an instance field, so the translation runs once for each new view model.
        /// </summary>
        public string DESCRIPCION_VACIA = "<" + Utility.Translator.Translate("Descripción") + ">";
        /// <summary>
        /// The setter raises the change notification on every assignment, even when the value is
        /// the same.
        /// </summary>
        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }

        private bool enabledRegresar;
        public bool EnabledRegresar
        {
            get { return enabledRegresar; }
            set
            {
                enabledRegresar = value;
                OnPropertyChanged("EnabledRegresar");
            }
        }

        /// <summary>
        /// Starts true, so the first save takes the write path. Only a successful reload after
        /// saving sets it to false.
        /// </summary>
        public bool IsNuevaActividad { get; set; }
        public string TipoActividad { get; set; }
        public long IdActividad { get; set; }
        /// <summary>
        /// Holds the activity last read from the service. It is the object that gets deleted and
        /// the sender for all three events.
        /// </summary>
        public Zalvovex.Renrerix.Core.CRM.CRMActividad CRMActividadInicial { get; set; }
        public object CRMEntidad { get; set; }
        public string CRMTipoEntidad { get; set; }

        Zalvovex.Renrerix.Core.CRM.CRMActividad cRMActividad;

        public CRMActividadesEditViewModel()
        {
            this.descripcion = DESCRIPCION_VACIA;

            this.enabledRegresar = true;
            this.cRMActividad = null;
            IsNuevaActividad = true;
            TipoActividad = string.Empty;
            IdActividad = 0;
            CRMActividadInicial = null;
        }

        /// <summary>
        /// IdActividad must be set before this is called. If Begin throws right away, busy is
        /// cleared here; otherwise readCRMActividadCallback clears it.
        /// </summary>
        public void loadActividad()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadCRMActividad", readCRMActividadCallback, null, IdActividad);
            }
            catch (Exception t_exception)
            {
                this.IsBusy = false;
                this.InformException = t_exception;
            }
        }

        /// <summary>
        /// A transport failure arrives as an Exception in ReturnValue. It is rethrown so that every
        /// failure ends in the same catch and reaches InformException.
        /// </summary>
        void readCRMActividadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<Zalvovex.Renrerix.Core.CRM.CRMActividad> result = clientEventArgs.LoadResult<BusinessReadResult<Zalvovex.Renrerix.Core.CRM.CRMActividad>>();
                        // A successful result with zero objects also takes the else branch, so an
                        // id that is not found is reported through MsgException.
                        if (result.IsSuccess && result.Count > 0)
                        {
                            CRMActividadInicial = result.Objects[0];
                            // Reading is treated as failed when no handler is subscribed or the
                            // first object is null. In both cases the translated "Error al leer la
                            // actividad." exception goes to InformException.
                            if (ReadedCRMActividad != null && CRMActividadInicial != null)
                            {
                                ReadedCRMActividad(CRMActividadInicial, null);
                            }
                            else
                                throw new Exception(Utility.Translator.Translate("Error al leer la actividad."));
                        }
                        else
                        {
                            this.IsBusy = false;
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception t_exception)
                {
                    this.IsBusy = false;
                    this.InformException = t_exception;
                }
            });
        }


        /// <summary>
        /// Both the write and the update share confirmCRMActividadCallback. Busy stays set until
        /// the reload that follows finishes or a failure is reported.
        /// </summary>
        public void guardarCRMActividad(Zalvovex.Renrerix.Core.CRM.CRMActividad cRMActividad)
        {
            try
            {
                this.IsBusy = true;
                if (IsNuevaActividad)
                {
                    BrickControlService.Begin("WriteCRMActividad", confirmCRMActividadCallback, null, cRMActividad);
                }
                else
                {
                    BrickControlService.Begin("UpdateCRMActividad", confirmCRMActividadCallback, null, cRMActividad);
                }

                this.cRMActividad = cRMActividad;
            }
            catch (Exception t_exception)
            {
                this.IsBusy = false;
                this.InformException = t_exception;
            }
        }

        /// <summary>
        /// On success IsBusy is deliberately left true, because a second service call follows.
        /// reloadCRMActividadCallback clears it.
        /// </summary>
        void confirmCRMActividadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessResult result = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                        if (result.IsSuccess)
                        {
                            // The first primary-key value is converted with Convert.ToInt64, so a
                            // key of 42 (either the number or the string "42") becomes IdActividad
                            // 42 before the reread. A value that cannot be converted throws into
                            // the catch below.
                            IdActividad = Convert.ToInt64(result.PrimaryKey[0].Value);
                            BrickControlService.Begin("ReadCRMActividad", reloadCRMActividadCallback, null, IdActividad);
                        }
                        else
                        {
                            this.IsBusy = false;
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception t_exception)
                {
                    this.IsBusy = false;
                    this.InformException = t_exception;
                }
            });
        }

        /// <summary>
        /// Confirms a save by reading the stored activity back. From then on IsNuevaActividad is
        /// false, so later calls to guardarCRMActividad send an update. Unlike the read callback,
        /// having no SavedCRMActividad subscriber is not an error.
        /// </summary>
        void reloadCRMActividadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<Zalvovex.Renrerix.Core.CRM.CRMActividad> result = clientEventArgs.LoadResult<BusinessReadResult<Zalvovex.Renrerix.Core.CRM.CRMActividad>>();
                        if (result.IsSuccess && result.Count > 0)
                        {
                            IsNuevaActividad = false;
                            CRMActividadInicial = result.Objects[0];
                            if (SavedCRMActividad != null)
                            {
                                SavedCRMActividad(CRMActividadInicial, null);
                            }
                        }
                        else
                        {
                            this.IsBusy = false;
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception t_exception)
                {
                    this.IsBusy = false;
                    this.InformException = t_exception;
                }
            });
        }

        /// <summary>
        /// Does nothing unless an activity has been read, its id is positive and no other call is
        /// in progress. A click while busy is therefore ignored rather than queued.
        /// </summary>
        public void borrarActividadActual()
        {
            try
            {
                if (CRMActividadInicial != null && CRMActividadInicial.IdActividad > 0)
                {
                    if (!this.IsBusy)
                    {
                        this.IsBusy = true;
                        // Only the id is sent to the service. Clearing the image changes the local
                        // object, which is later handed to DeletedCRMActividad.
                        CRMActividadInicial.ImagenPorDefecto = null;
                        BrickControlService.Begin("DeleteCRMActividad", deleteCRMActividadCallback, null, CRMActividadInicial.IdActividad);
                    }
                }
            }
            catch (Exception t_exception)
            {
                this.IsBusy = false;
                this.InformException = t_exception;
            }

        }

        /// <summary>
        /// IsBusy is cleared first, so the catch does not need to clear it again.
        /// CRMActividadInicial is kept after a successful delete and is passed to subscribers as
        /// the sender.
        /// </summary>
        void deleteCRMActividadCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Zalvovex.Renrerix.Utils.BusinessResult result = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                        if (result.IsSuccess)
                        {
                            if (DeletedCRMActividad != null)
                            {
                                DeletedCRMActividad(CRMActividadInicial, null);
                            }
                        }
                        else
                        {
                            this.MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception t_exception)
                {
                    this.InformException = t_exception;
                }
            });
        }
    }
}
