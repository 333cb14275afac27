/*
 * Edits one CRM opportunity on the client. The class holds the current CrmOportunidades record,
 * exposes bindable properties over it, and sends save, version, delete and read requests to
 * BrickControlService asynchronously. Each request sets IsBusy and may store a caller's handler.
 * Its callback switches to the UI thread, replaces objCRMOportunidad with the server's copy on
 * success and raises the stored handler, or else puts a message in MsgException. Saving depends on
 * EstadoFormulario, which CargarOportunidad or NuevaOportunidad sets, and deleting chains into a
 * read of the active version.
 */
using System;
using System.ServiceModel;
using System.Windows.Media;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;
using WCFBrickControlServices;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public class CRMOportunidadesEditViewModel : ViewModelBase
    {
        public enum SubPantallas
        {
            DatosGenerales,
            Cuentas,
            Contactos,
            Garantias,
            Actividades,
            Notas,
            Imagenes,
            Archivos,
            Oportunidades
        }

        /// <summary>
        /// The record being edited. Loading, NuevaOportunidad and each successful save, version or
        /// read-by-callback replace it wholesale, so the object passed to handlers after a save is
        /// the server's copy, not the instance edited before the call.
        /// </summary>
        public CrmOportunidades objCRMOportunidad;
        /// <summary>
        /// Holds "Edicion" or "Creacion". The save paths send an update for the first and a write
        /// for the second. For any other value, including the null it starts with, they send
        /// nothing, so CargarOportunidad or NuevaOportunidad must run before GrabarOportunidad.
        /// </summary>
        public string EstadoFormulario;
        /// <summary>
        /// Raised when the server reports that the associated opportunity is already linked. The
        /// save is abandoned at that point.
        /// </summary>
        public EventHandler ehExisteOportunidadAsociada;

        private long _IdOportunidadVersionBusqueda;
        /// <summary>
        /// Kept in the view model itself rather than on objCRMOportunidad, so its value survives
        /// the record being replaced by a load or save.
        /// </summary>
        public long IdOportunidadVersionBusqueda
        {
            get { return _IdOportunidadVersionBusqueda; }
            set { _IdOportunidadVersionBusqueda = value; OnPropertyChanged("IdOportunidadVersionBusqueda"); }
        }
        /// <summary>
        /// Passes through to objCRMOportunidad. Assigning the field directly fires no notification
        /// for this name, which is why CargarOportunidad raises it by hand.
        /// </summary>
        public long IdOportunidadVersion
        {
            get { return objCRMOportunidad.IdOportunidadVersion; }
            set { objCRMOportunidad.IdOportunidadVersion = value; OnPropertyChanged("IdOportunidadVersion");  }
        }
        public bool IdOportunidadVersionActiva
        {
            get { return objCRMOportunidad.IdOportunidadVersionActiva; }
            set { objCRMOportunidad.IdOportunidadVersionActiva = value; OnPropertyChanged("IdOportunidadVersionActiva"); }
        }
        /// <summary>
        /// Set by GrabarOportunidad and CrearVersion and read in their callbacks. A second call
        /// before the first completes overwrites it, so only the latest caller's handler runs.
        /// </summary>
        private EventHandler ehOportunidadGrabada;
        private EventHandler ehOportunidadEliminada;
        private string _titulo;
        /// <summary>
        /// Runs after ehOportunidadGrabada once a save or new version succeeds, with the server's
        /// record as sender.
        /// </summary>
        public EventHandler ehProcesoDespuesDeGrabar;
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

        public ImageSource OportunidadImageSource
        {
            get
            {
                return oportunidadImageSource;
            }

            set
            {
                oportunidadImageSource = value;
                OnPropertyChanged("OportunidadImageSource");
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
        private bool enabledRegresar = true;
        private ImageSource oportunidadImageSource;
        private Uri _uri;
        /// <summary>
        /// Raised by both read callbacks with the loaded record as sender. This class does not
        /// assign that record to objCRMOportunidad itself.
        /// </summary>
        public EventHandler ehCargarOportunidad;

        /// <summary>
        /// Set together with ErrorTypeNumeroVersion when a requested version is not found. Every
        /// successful save, version or read clears both.
        /// </summary>
        private string _ErrorNumeroVersion;
        public string ErrorNumeroVersion { get { return _ErrorNumeroVersion; } set { _ErrorNumeroVersion = value; OnPropertyChanged("ErrorNumeroVersion"); } }

        private string _ErrorTypeNumeroVersion;
        public string ErrorTypeNumeroVersion { get { return _ErrorTypeNumeroVersion; } set { _ErrorTypeNumeroVersion = value; OnPropertyChanged("ErrorTypeNumeroVersion"); } }

        public event EventHandler ehObjetoNuevoCreado;

        /// <summary>
        /// Starts with an empty record marked Unchanged, so HasDataChanged returns false before
        /// anything is loaded. EstadoFormulario stays null until a load or new record.
        /// </summary>
        public CRMOportunidadesEditViewModel()
        {
            objCRMOportunidad = new CrmOportunidades();
            objCRMOportunidad.PersistenceState = PersistenceStateEnum.Unchanged;
            UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
        }

        public void EsperarCarga()
        {
            IsBusy = true;
        }

        public void CargaTerminada()
        {
            IsBusy = false;
        }

        /// <summary>
        /// The parameter shadows the field, hence this. Raising the two version property names is
        /// needed because the field assignment bypasses their setters.
        /// </summary>
        public void CargarOportunidad(CrmOportunidades objCRMOportunidad)
        {
            this.objCRMOportunidad = objCRMOportunidad;

            Titulo = objCRMOportunidad.Nombre_CodigoNombre;
            EstadoFormulario = "Edicion";

            OnPropertyChanged("IdOportunidadVersion");
            OnPropertyChanged("IdOportunidadVersionActiva");
        }

        /// <summary>
        /// Uses the property setters, so version 1 marked active is both stored on the fresh record
        /// and announced to bindings. Stale version errors from a previous record are cleared as
        /// well.
        /// </summary>
        public void NuevaOportunidad()
        {
            objCRMOportunidad = new CrmOportunidades();
            Titulo = objCRMOportunidad.Nombre;
            EstadoFormulario = "Creacion";
            IdOportunidadVersion = 1;
            IdOportunidadVersionActiva = true;
            ErrorTypeNumeroVersion = "";
            ErrorNumeroVersion = string.Empty;

            // Raised with a null sender and null args.
            if (ehObjetoNuevoCreado != null)
                ehObjetoNuevoCreado(null, null);   
        }

        /// <summary>
        /// Stores the handler, then either checks the association first or sends directly. The
        /// result is handled in existsCrmOportunidadesAsociadasCallback,
        /// updateCrmOportunidadCallback or writeCrmOportunidadCallback.
        /// </summary>
        public void GrabarOportunidad(EventHandler ehOportunidadGrabada)
        {
            try
            {
                IsBusy = true;
                this.ehOportunidadGrabada = ehOportunidadGrabada;
                objCRMOportunidad.Usuario = UserInfo.CurrentUser.Codigo;
                // Only notes not yet persisted get the current user, so existing notes keep their
                // recorded user.
                foreach (CrmOportunidadesNotas nota in objCRMOportunidad.Notas)
                {
                    if (nota.PersistenceState == PersistenceStateEnum.New)
                    {
                        nota.Usuario = UserInfo.CurrentUser.Codigo;
                    }
                }

                // A positive IdOportunidadAsociada sends a server check before saving. Zero or a
                // negative id skips straight to the update or write.
                if (objCRMOportunidad.IdOportunidadAsociada > 0)
                {
                    BrickControlService.Begin("ExistsCrmOportunidadesAsociadas", existsCrmOportunidadesAsociadasCallback, null, objCRMOportunidad.IdOportunidad, objCRMOportunidad.IdOportunidadAsociada);
                }
                else
                {

                    // The default image is cleared on the record before every send in this class:
                    // update, write, delete and CrearVersion.
                    objCRMOportunidad.ImagenPorDefecto = null;
                    if (EstadoFormulario == "Edicion")
                        BrickControlService.Begin("UpdateCrmOportunidad", updateCrmOportunidadCallback, null, objCRMOportunidad);
                    if (EstadoFormulario == "Creacion")
                    {
                        // The record is flagged New right before the write. Until the callback
                        // replaces it, HasDataChanged reports true.
                        objCRMOportunidad.PersistenceState = PersistenceStateEnum.New;
                        BrickControlService.Begin("WriteCrmOportunidad", writeCrmOportunidadCallback, null, objCRMOportunidad);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures while starting the request land here. Service errors arrive later
                // in the callbacks.
                IsBusy = false;
                string error = ex.Message;
                MsgException = Translator.Translate("Error al grabar Oportunidad");
            }
        }

        /// <summary>
        /// If the server answers true, busy is cleared and the save stops with
        /// ehExisteOportunidadAsociada. If it answers false, the same update-or-write branch as in
        /// GrabarOportunidad runs, with IsBusy left true for the save callback to clear. A service
        /// exception is shown in a message box instead of MsgException.
        /// </summary>
        private void existsCrmOportunidadesAsociadasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (clientEventArgs.LoadResult<bool>())
                    {
                        IsBusy = false;
                        ehExisteOportunidadAsociada(sender, (EventArgs)clientEventArgs);
                        return;
                    }

                    objCRMOportunidad.ImagenPorDefecto = null;
                    if (EstadoFormulario == "Edicion")
                        BrickControlService.Begin("UpdateCrmOportunidad", updateCrmOportunidadCallback, null, objCRMOportunidad);
                    if (EstadoFormulario == "Creacion")
                    {
                        objCRMOportunidad.PersistenceState = PersistenceStateEnum.New;
                        BrickControlService.Begin("WriteCrmOportunidad", writeCrmOportunidadCallback, null, objCRMOportunidad);
                    }
                }
                else
                {
                    IsBusy = false;
                    Exception fex = clientEventArgs.ReturnValue as Exception;
                    new ChWinZalvovexMessageBox(Translator.Translate("Error"), fex.Message,
                        Constantes.InformMessageType.Error, Constantes.InformMessageButton.OK).Show();
                }
            });
        }
        /// <summary>
        /// Clears busy first. On success it swaps in businessResult.Other and clears the version
        /// error before raising handlers. A failed BusinessResult puts its messages in
        /// MsgException. A service exception is rethrown so the catch shows its message.
        /// </summary>
        private void updateCrmOportunidadCallback(object sender,
            ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult businessResult = clientEventArgs.LoadResult<BusinessResult>();
                        if (businessResult.IsSuccess)
                        {
                            objCRMOportunidad = businessResult.Other as CrmOportunidades;
                ErrorTypeNumeroVersion = "";
                            ErrorNumeroVersion = string.Empty;
                            if (ehOportunidadGrabada != null)
                                ehOportunidadGrabada(objCRMOportunidad, clientEventArgs);
                            // Any exception from the after-save handler is swallowed here,
                            // including the one raised when no handler is set.
                            try { ehProcesoDespuesDeGrabar(objCRMOportunidad, null); } catch { }
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = businessResult.getMessageErrors();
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
                    MsgException = ex.Message;
                }
            });
        }

        /// <summary>
        /// Same flow as the update callback, but it also refreshes Titulo from Nombre. A failed
        /// BusinessResult is thrown as an exception so its messages reach MsgException through the
        /// same catch as service faults.
        /// </summary>
        private void writeCrmOportunidadCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult businessResult = clientEventArgs.LoadResult<BusinessResult>();
                        if (businessResult.IsSuccess)
                        {
                            objCRMOportunidad = businessResult.Other as CrmOportunidades;
                ErrorTypeNumeroVersion = "";
                            ErrorNumeroVersion = string.Empty;
                            Titulo = objCRMOportunidad.Nombre;
                            ehOportunidadGrabada(objCRMOportunidad, clientEventArgs);
                            if (ehProcesoDespuesDeGrabar != null)
                                ehProcesoDespuesDeGrabar(objCRMOportunidad, clientEventArgs);
                        }
                        else
                        {
                            throw new Exception(businessResult.getMessageErrors());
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
                    MsgException = ex.Message;
                }
            });
        }

        /// <summary>
        /// Sends the whole current record to DeleteCrmOportunidades. The outcome, including the
        /// follow-up read, is handled in deleteCrmOportunidadCallback.
        /// </summary>
        public void EliminarOportunidad(EventHandler ehOportunidadEliminada)
        {
            try
            {
                IsBusy = true;
                this.ehOportunidadEliminada = ehOportunidadEliminada;
                objCRMOportunidad.ImagenPorDefecto = null;
                BrickControlService.Begin("DeleteCrmOportunidades", deleteCrmOportunidadCallback, null, objCRMOportunidad);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al eliminar Oportunidad");
            }
        }
        /// <summary>
        /// A successful delete keeps IsBusy true and asks for the active version of the same
        /// IdOportunidad. Any failure, whether a service fault or a failed result, shows the fixed
        /// "has associated objects" message regardless of its cause.
        /// </summary>
        private void deleteCrmOportunidadCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult businessResult = clientEventArgs.LoadResult<BusinessResult>();
                        if (businessResult.IsSuccess)
                        {
                            IsBusy = true;
                            BrickControlService.Begin("ReadCrmOportunidadesVersionActiva", ReadCrmOportunidadVersionActivaCallback, null, objCRMOportunidad.IdOportunidad);
                        }
                        else
                        {
                            IsBusy = false;
                            throw new Exception(businessResult.getMessageErrors());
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
                    new ChWinZalvovexMessageBox(Translator.Translate("Información"),
                        Translator.Translate("No se pudo borrar, tiene otros objetos asociados."),
                        Constantes.InformMessageType.Information, Constantes.InformMessageButton.OK).Show();
                }
            });
        }
        /// <summary>
        /// A non-null result means a version remains active after the delete. That version goes to
        /// ehCargarOportunidad, and IsBusy stays true on this branch. A null result means nothing
        /// is left, so busy clears and ehOportunidadEliminada receives the deleted record.
        /// </summary>
        private void ReadCrmOportunidadVersionActivaCallback(object sender,
              ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var res = clientEventArgs.LoadResult<CrmOportunidades>();
                        if (res != null)
                        {
                    if (ehCargarOportunidad != null)
                        ehCargarOportunidad(res, new EventArgs());
                        }
                        else
                        {
                            IsBusy = false;
                            ehOportunidadEliminada(objCRMOportunidad, clientEventArgs);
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
                    MsgException = Translator.Translate("Error al cargar Oportunidad");
                }
            });
        }

        /// <summary>
        /// Returns true only for the Modified or New states. It returns false for a null record and
        /// for any other state.
        /// </summary>
        public bool HasDataChanged()
        {
            if (objCRMOportunidad == null)
                return false;
            else if ((objCRMOportunidad.PersistenceState == PersistenceStateEnum.Modified) || (objCRMOportunidad.PersistenceState == PersistenceStateEnum.New))
                return true;

            return false;
        }

        internal void RefrescarTitulo(string titulo)
        {
            Titulo = titulo;
        }

        /// <summary>
        /// Stamps the current user as Usuario, Asignada and Responsable, and on new notes, then
        /// sends the whole record to CrearVersion. Unlike GrabarOportunidad, it skips the
        /// association check and ignores EstadoFormulario.
        /// </summary>
        public void CrearVersion(EventHandler ehOportunidadGrabada)
        {
            try
            {
                IsBusy = true;
                this.ehOportunidadGrabada = ehOportunidadGrabada;
                objCRMOportunidad.Usuario = UserInfo.CurrentUser.Codigo;
                objCRMOportunidad.Asignada = UserInfo.CurrentUser.Codigo;
                objCRMOportunidad.Responsable = UserInfo.CurrentUser.Codigo;

                foreach (CrmOportunidadesNotas nota in objCRMOportunidad.Notas)
                {
                    if (nota.PersistenceState == PersistenceStateEnum.New)
                    {
                        nota.Usuario = UserInfo.CurrentUser.Codigo;

                    }
                }
                objCRMOportunidad.ImagenPorDefecto = null;
                BrickControlService.Begin("CrearVersion", CrearVersionCallback, null, objCRMOportunidad);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                string error = ex.Message;
                MsgException = Translator.Translate("Error al obtener identificador de version");
            }
        }

        /// <summary>
        /// The service returns the record itself here, not a BusinessResult, and it replaces
        /// objCRMOportunidad directly. Both handlers are called without a null check, so a missing
        /// one lands in the catch and shows the save error.
        /// </summary>
        private void CrearVersionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        objCRMOportunidad = clientEventArgs.LoadResult<CrmOportunidades>();
                        ErrorTypeNumeroVersion = "";
                        ErrorNumeroVersion = string.Empty;
                        Titulo = objCRMOportunidad.Nombre;
                        ehOportunidadGrabada(objCRMOportunidad, clientEventArgs);
                       
                        ehProcesoDespuesDeGrabar(objCRMOportunidad, clientEventArgs);
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al grabar Oportunidad");
                }
            });
        }
        /// <summary>
        /// Reads by opportunity id alone and shares ReadCrmOportunidadesCallback with
        /// LeerOportunidad. A null result therefore also shows the version-not-found error here.
        /// </summary>
        public void LeerOportunidadVersionActiva(long idOportunidad)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadCrmOportunidadesVersionActiva", ReadCrmOportunidadesCallback, null, idOportunidad);
            
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Oportunidad");
            }
        }

        /// <summary>
        /// The parameter shadows the property name. The opportunity id comes from the current
        /// record and the version from the argument, so with IdOportunidad 42 and an argument of 3,
        /// it reads version 3 of opportunity 42.
        /// </summary>
        public void LeerOportunidad(long IdOportunidadVersion)
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadCrmOportunidades", ReadCrmOportunidadesCallback, null, objCRMOportunidad.IdOportunidad, IdOportunidadVersion);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar Oportunidad");
            }
        }

        /// <summary>
        /// Clears the version error before reading the result. A record is passed to
        /// ehCargarOportunidad without being stored here. A null result sets the error pair so the
        /// view can flag the version field, and the current record stays unchanged.
        /// </summary>
        private void ReadCrmOportunidadesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                ErrorTypeNumeroVersion = "";
                        ErrorNumeroVersion = string.Empty;
                        var res = clientEventArgs.LoadResult<CrmOportunidades>();
                        if (res != null)
                        {
                            if (ehCargarOportunidad != null)
                                ehCargarOportunidad(res, new EventArgs());

                        }
                        else
                        {
                            ErrorTypeNumeroVersion = "Error";
                            ErrorNumeroVersion = Translator.Translate("En numero de version ingresado no existe");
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
                    MsgException = Translator.Translate("Error al cargar Oportunidad");
                }
            });
        }
    }
}
