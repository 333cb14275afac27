/*
 * Backs the screen that edits a single CRM contact. It holds one CrmContacto and a form-state
 * string, and that string decides whether saving sends an update request or a create request.
 * Callers first load an existing contact with CargarContacto or start a blank one with
 * NuevoContacto. They then call GrabarContacto or EliminarContacto with a handler to run once the
 * service replies. Each request sets IsBusy, goes through BrickControlService.Begin, and is
 * answered by a callback that switches to the UI thread, clears IsBusy, and then either swaps in
 * the server's contact and raises events or reports the error through MsgException or
 * InformException.
 */
using System;
using System.ServiceModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using System.Windows.Media;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMContactosEditViewModel : ViewModelBase
    {
        public enum SubPantallas
        {
            DatosGenerales,
            Cuentas,
            Oportunidades,
            Actividades,
            Notas,
            Imagenes,
            Archivos
        }

        #region Constructor

        /// <summary>
        /// Starts with an empty contact marked New, so HasDataChanged reports true before anything
        /// is loaded. EstadoFormulario stays null until CargarContacto or NuevoContacto sets it,
        /// and until then GrabarContacto sends no request.
        /// </summary>
        public CRMContactosEditViewModel()
        {
            objCRMContacto = new CrmContacto();
            objCRMContacto.PersistenceState = PersistenceStateEnum.New;

            // Relative pack URI to an image resource inside the SolnoRen assembly.
            UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.RelativeOrAbsolute);

        }

        /// <summary>
        /// Shows the busy indicator for loading that the view does itself, and CargaTerminada hides
        /// it again.
        /// </summary>
        public void EsperarCarga()
        {
            IsBusy = true;
        }

        public void CargaTerminada()
        {
            IsBusy = false;
        }
        #endregion

        #region Vars
        /// <summary>
        /// Replaced by the object the server returns after each successful save, so later saves
        /// send the server's copy.
        /// </summary>
        public CrmContacto objCRMContacto;
        /// <summary>
        /// Holds "Edicion" after CargarContacto or "Creacion" after NuevoContacto, and
        /// GrabarContacto reads it to choose the service operation.
        /// </summary>
        public string EstadoFormulario;
        #endregion

        public event System.EventHandler ehObjetoNuevoCreado;
        /// <summary>
        /// Holds the handler passed to the most recent GrabarContacto call, and ehContactoEliminado
        /// does the same for EliminarContacto.
        /// </summary>
        System.EventHandler ehContactoGrabado;
        System.EventHandler ehContactoEliminado;
        /// <summary>
        /// Raised after every successful save, whether it was a create or an update.
        /// </summary>
        public System.EventHandler ehProcesoDespuesDeGrabar;
        /// <summary>
        /// Receives the contact read by RefrescarContacto, which does not store it in
        /// objCRMContacto.
        /// </summary>
        public System.EventHandler ehCargarContacto;

        #region Properties
     
        // Titulo-Nombre del Contacto
        string _titulo;
        public string Titulo
        {
            get
            {
                return _titulo;
            }
            set
            {
                _titulo = value;
                OnPropertyChanged("Titulo");
            }
        }

        // Imagen Miniatura
        private ImageSource contactoImageSource;

        public ImageSource ContactoImageSource
        {
            get
            {
                return contactoImageSource;
            }
            set
            {
                contactoImageSource = value;
                OnPropertyChanged("ContactoImageSource");
            }
        }
        #endregion

        System.Uri _uri;
        public System.Uri UriImg
        {
            get
            {
                return _uri;
            }
            set
            {
                _uri = value;
                OnPropertyChanged("UriImg");
            }
        }

        private bool enabledRegresar = true;
        public bool EnabledRegresar
        {
            get
            {
                return enabledRegresar;
            }
            set
            {
                enabledRegresar = value;
                OnPropertyChanged("EnabledRegresar");
            }
        }

        /// <summary>
        /// The parameter shares the field's name, so the assignment needs this.
        /// </summary>
        public void CargarContacto(CrmContacto objCRMContacto)
        {
            this.objCRMContacto = objCRMContacto;

            Titulo = objCRMContacto.NombreCompuesto;

            EstadoFormulario = "Edicion";
        }

        /// <summary>
        /// Unlike the constructor, this does not set PersistenceState. GrabarContacto marks the
        /// contact New right before the write request.
        /// </summary>
        public void NuevoContacto()
        {
            objCRMContacto = new CrmContacto();

            Titulo = objCRMContacto.NombreCompuesto;

            EstadoFormulario = "Creacion";

            // Raised with a null sender and null args, so handlers must not rely on either.
            if (ehObjetoNuevoCreado != null)
                ehObjetoNuevoCreado(null, null);
        }

        public void GrabarContacto(System.EventHandler ehContactoGrabado)
        {
            try
            {
                IsBusy = true;

                this.ehContactoGrabado = ehContactoGrabado;

                // The default image is cleared before the contact is sent, and EliminarContacto
                // does the same.
                objCRMContacto.ImagenPorDefecto = null;

                objCRMContacto.Usuario = UserInfo.CurrentUser.Codigo;

                // The two states are tested separately, so any other value of EstadoFormulario
                // sends nothing.
                if (EstadoFormulario == "Edicion")
                {
                    BrickControlService.Begin("UpdateCrmContacto", updateCrmContactoCallback, null, objCRMContacto);
                }

                if (EstadoFormulario == "Creacion")
                {
                    objCRMContacto.PersistenceState = PersistenceStateEnum.New;
                    BrickControlService.Begin("WriteCrmContacto", writeCrmContactoCallback, null, objCRMContacto);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;

                InformException = ex;
            }
        }

        void updateCrmContactoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Service replies are handled on the UI thread because the properties set here raise
            // PropertyChanged for bound controls.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            // The server's returned contact replaces the local one before the
                            // handlers see it.
                            objCRMContacto = result.Other as CrmContacto;

                            if (ehContactoGrabado != null)
                                ehContactoGrabado(objCRMContacto, clientEventArgs);

                            ehProcesoDespuesDeGrabar(objCRMContacto, clientEventArgs);
                        }
                        else
                        {
                            IsBusy = false;
                            // On a business failure the server's messages go to MsgException, and
                            // no handler is raised.
                            MsgException = result.getMessageErrors();
                            return;
                        }
                    }
                    else
                    {
                        // A returned exception is rethrown so that the catch below reports it
                        // through InformException.
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                   
                }
                catch (Exception ex)
                {
                    IsBusy = false;

                    InformException = ex;
                }
            });
        }

        void writeCrmContactoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            objCRMContacto = result.Other as CrmContacto;

                            // Only a create refreshes Titulo, because the composed name of a
                            // contact started by NuevoContacto is only known after the server
                            // returns it.
                            Titulo = objCRMContacto.NombreCompuesto;

                            ehContactoGrabado(objCRMContacto, clientEventArgs);

                            ehProcesoDespuesDeGrabar(objCRMContacto, clientEventArgs);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = result.getMessageErrors();
                            return;
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;

                    InformException = ex;
                }
            });
        }


        public void RefrescarContacto()
        {
            try
            {
                IsBusy = true;

                // Asks the service for the contact again by its Codigo, including its default
                // image.
                BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto", readCrmContactoCallback, null, objCRMContacto.Codigo);
            }
            catch (Exception ex)
            {
                IsBusy = false;

                InformException = ex;
            }
        }

        void readCrmContactoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The contact that was read goes to ehCargarContacto and does not replace
                        // objCRMContacto.
                        var Result = clientEventArgs.LoadResult<CrmContacto>();

                        if (ehCargarContacto != null)
                        {
                            ehCargarContacto(Result, clientEventArgs);
                        }

                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;

                    InformException = ex;
                }
            });
        }

        public void EliminarContacto(System.EventHandler ehContactoEliminado)
        {
            try
            {
                IsBusy = true;

                this.ehContactoEliminado = ehContactoEliminado;

                objCRMContacto.ImagenPorDefecto = null;

                BrickControlService.Begin("DeleteCrmContacto", deleteCrmContactoCallback, null, objCRMContacto);
            }
            catch (Exception ex)
            {
                IsBusy = false;

                InformException = ex;
            }
        }

        void deleteCrmContactoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {

                            // The handler receives the local contact, because after a delete only
                            // IsSuccess is read from the result.
                            ehContactoEliminado(objCRMContacto, clientEventArgs);
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = result.getMessageErrors();
                            return;
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch
                {
                    // Any exception in this callback, a service fault included, shows a warning
                    // that the contact has associated objects, instead of setting InformException.
                    IsBusy = false;

                    (new ChWinZalvovexMessageBox(Translator.Translate("Información"),
                                         Translator.Translate("No se pudo borrar, tiene otros objetos asociados."),
                                        Constantes.InformMessageType.Warning,
                                        Constantes.InformMessageButton.Ok)).Show();
                }
            });
        }

        /// <summary>
        /// Returns false with no contact loaded, and true while the contact is New or Modified. For
        /// example, straight after construction the state is New, so this returns true.
        /// </summary>
        public bool HasDataChanged()
        {
            if (objCRMContacto == null) return false;
            else 
                return ((objCRMContacto.PersistenceState == PersistenceStateEnum.Modified || objCRMContacto.PersistenceState == PersistenceStateEnum.New));
        }

        /// <summary>
        /// Lets the view set the title directly when the name is edited before saving.
        /// </summary>
        internal void RefrescarTitulo(string titulo)
        {
            Titulo = titulo;
        }
    }
}
