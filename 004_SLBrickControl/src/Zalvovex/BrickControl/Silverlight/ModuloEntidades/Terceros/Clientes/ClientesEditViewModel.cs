/*
 * Drives the client edit form around one ClienteTercerosBCtl and the string EstadoFormulario,
 * which decides whether saving updates or creates. Saving is a chain of asynchronous service
 * calls: ExistsNewCodeCliente, then existsIdentificadorFiscalCliente, then
 * updateClienteTercerosBCtl or writeClienteTercerosBCtl. Each callback moves to the UI thread
 * through UiThread.BeginInvoke before touching state. IsBusy is set at the start of the chain and
 * cleared at whichever step ends it; failures surface through MsgException or InformException
 * rather than as thrown exceptions. The view receives results through EventHandler fields.
 * New-client, refresh and delete each follow the same Begin-then-callback pattern.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.Windows.Media;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    public class ClientesEditViewModel:ViewModelBase
    {
        /// <summary>
        /// The client being edited. CargarCliente and NuevoCliente replace it, and so does the copy
        /// the server returns after a successful save.
        /// </summary>
        public Zalvovex.Renrerix.Core.Terceros.ClienteTercerosBCtl objClienteTerceroBCtl;
        /// <summary>
        /// CargarCliente sets this to "Edicion" and NuevoCliente sets it to "Creacion". The last
        /// save step compares against these exact strings, so with any other value, including null
        /// after construction, no save request is sent.
        /// </summary>
        public string EstadoFormulario;

        /// <summary>
        /// The two private handlers are stored per call by GrabarCliente and EliminarCliente. The
        /// public ones are assigned by the view, and ehExisteCodigo, ehExisteIdentificadorFiscal
        /// and ehProcesoDespuesDeGrabar are invoked without a null check, so they must be set
        /// before saving.
        /// </summary>
        private EventHandler ehClienteGrabado;
        private EventHandler ehClienteEliminado;
        public EventHandler ehProcesoDespuesDeGrabar;
        public EventHandler ehCargarCliente;
        public EventHandler ehExisteIdentificadorFiscal;
        /// <summary>
        /// Raised only after the ExistsClienteGenerico reply arrives without error, with null
        /// sender and arguments.
        /// </summary>
        public event EventHandler ehObjetoNuevoCreado;
        public EventHandler ehExisteCodigo;

        public enum SubPantallas { DatosGenerales, Contactos, Delegaciones, Imagenes, Archivos}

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

        ImageSource clienteImageSource;
        public ImageSource ClienteImageSource
        {
            get
            {
                return clienteImageSource;
            }
            set
            {
                clienteImageSource = value;
                OnPropertyChanged("ClienteImageSource");
            }
        }

        Uri _uri;
        public Uri UriImg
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


        /// <summary>
        /// The client starts as Unchanged, so HasDataChanged reports false until the object is
        /// modified.
        /// </summary>
        public ClientesEditViewModel()
        {
            objClienteTerceroBCtl = new ClienteTercerosBCtl();
            objClienteTerceroBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
            UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);            
        }

        #region Gestion Loading o working

        public void EsperarCarga()
        {
            IsBusy = true;
        }

        public void CargaTerminada()
        {
            IsBusy = false;
        }
        #endregion

        #region CargarCliente

        /// <summary>
        /// Takes the given client as is and switches the form to edit mode; the title comes from
        /// the client's ClienteToString.
        /// </summary>
        public void CargarCliente(ClienteTercerosBCtl objClienteTerceroBCtl)
        {
            this.objClienteTerceroBCtl = objClienteTerceroBCtl;
            this.Titulo = objClienteTerceroBCtl.ClienteToString;
            EstadoFormulario = "Edicion";
        }

        #endregion

        #region Nuevo Cliente

        /// <summary>
        /// Creates a blank client in create mode, then asks the service whether a generic client
        /// exists; the answer is applied asynchronously in ExistsClienteGenericoCallback.
        /// </summary>
        public void NuevoCliente()
        {
            objClienteTerceroBCtl = new ClienteTercerosBCtl();
            this.Titulo = objClienteTerceroBCtl.ClienteToString;
            EstadoFormulario = "Creacion";
            // Leemos la configuración para ver si el cliente va a salir genérico.
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ExistsClienteGenerico", ExistsClienteGenericoCallback, null);
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al crear cliente");                    
            }
        }

        /// <summary>
        /// The service returns whether a generic client exists, and GenericoEditable is its
        /// negation: a reply of true gives GenericoEditable = false, so the new client cannot be
        /// edited as generic.
        /// </summary>
        private void ExistsClienteGenericoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
             {
                 try
                 {
                     this.IsBusy = false;
                     if (!(clientEventArgs.ReturnValue is  Exception))
                     {
                         objClienteTerceroBCtl.GenericoEditable =!clientEventArgs.LoadResult<bool>();
                         if (this.ehObjetoNuevoCreado != null)
                             this.ehObjetoNuevoCreado(null, null);
                     }
                     else {
                         // When ReturnValue is an Exception that is not a FaultException, the cast
                         // gives null and throwing null raises a NullReferenceException; the catch
                         // below handles both cases.
                         throw ( clientEventArgs.ReturnValue as  System.ServiceModel.FaultException);
                     }
                 }
                 catch
                 {
                     this.IsBusy = false;
                     this.MsgException = Utility.Translator.Translate("Error al crear cliente");                    
                 }
                 
             });
        }

        #endregion

        #region Grabar Cliente

        /// <summary>
        /// CltCodM and DNI are trimmed before the uniqueness checks so that surrounding spaces
        /// neither create nor hide a duplicate; both must be non-null. The caller's handler is kept
        /// for the final save callback, and IsBusy stays true across the intermediate steps.
        /// </summary>
        public void GrabarCliente(EventHandler ehClienteGrabado)
        {
            try
            {
                IsBusy = true;
                objClienteTerceroBCtl.CltCodM = objClienteTerceroBCtl.CltCodM.Trim();
                objClienteTerceroBCtl.DNI = objClienteTerceroBCtl.DNI.Trim();
                this.ehClienteGrabado = ehClienteGrabado;
                // ExistsNewCodeCliente
                BrickControlService.Begin("ExistsNewCodeCliente", existsClienteBCtlCallback, null, objClienteTerceroBCtl.CltCodM, objClienteTerceroBCtl.Codigo);
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al grabar Cliente");                    
            }
        }

        /// <summary>
        /// The reply is cast straight to bool. False means the code is free, so the tax-identifier
        /// check follows; true stops the chain, clears IsBusy and passes the code to
        /// ehExisteCodigo.
        /// </summary>
        private void existsClienteBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (!((bool)clientEventArgs.ReturnValue))
                    {
                        BrickControlService.Begin("existsIdentificadorFiscalCliente", existsIdentificadorFiscalClienteCallback, null, objClienteTerceroBCtl.DNI, objClienteTerceroBCtl.Codigo);
                    }
                    else
                    {
                        //No continuamos porque ya existe un cliente con ese código
                        this.IsBusy = false;
                        ehExisteCodigo(objClienteTerceroBCtl.CltCodM, clientEventArgs);
                        
                    }
                }
                else
                {
                    //El Procedimiento falla
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al grabar Cliente");
                    return;
                }
            });
        }

        /// <summary>
        /// A true reply means another client already has this tax identifier, so the chain stops
        /// and ehExisteIdentificadorFiscal is raised. Otherwise IVA, CodFP and MonedaLegal are
        /// cleaned first: a value such as "  " or "" trims to empty and becomes null, while null
        /// stays null. Newlines are then stripped from Direccion, which must be non-null. Only
        /// after that is the update or write request sent.
        /// </summary>
        private void existsIdentificadorFiscalClienteCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)        
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (clientEventArgs.LoadResult<bool>())
                        {
                            this.IsBusy = false;
                            ehExisteIdentificadorFiscal(sender, clientEventArgs);
                        }
                        else
                        {
                            if (this.objClienteTerceroBCtl.IVA != null && this.objClienteTerceroBCtl.IVA.Trim() == string.Empty)
                            {
                                this.objClienteTerceroBCtl.IVA = null;
                            }
                            if (this.objClienteTerceroBCtl.CodFP != null && this.objClienteTerceroBCtl.CodFP.Trim() == string.Empty)
                            {
                                this.objClienteTerceroBCtl.CodFP = null;
                            }                            
                            if (this.objClienteTerceroBCtl.MonedaLegal != null && this.objClienteTerceroBCtl.MonedaLegal.Trim() == string.Empty)
                            {
                                this.objClienteTerceroBCtl.MonedaLegal = null;
                            }
                            
                            this.objClienteTerceroBCtl.Direccion = this.objClienteTerceroBCtl.Direccion.Replace("\n", "");

                            //----------- Eliminamos la imagen de defecto en objClienteTerceroBCtl porque tarda mucho en serializarse
                            objClienteTerceroBCtl.ImagenPorDefecto = null;


                            // Edit mode sends the object as it stands. Create mode marks it New
                            // first, so the server receives it as an insert.
                            if (EstadoFormulario == "Edicion")
                            {
                                BrickControlService.Begin("updateClienteTercerosBCtl", updateClienteTercerosBCtlCallback, null, this.objClienteTerceroBCtl);
                            }
                            if (EstadoFormulario == "Creacion")
                            {
                                this.objClienteTerceroBCtl.PersistenceState = PersistenceStateEnum.New;
                                BrickControlService.Begin("writeClienteTercerosBCtl", 
                                    writeClienteTercerosBCtlCallback, null, this.objClienteTerceroBCtl);
                            }
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as System.ServiceModel.FaultException);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al grabar Cliente");                   
                }

            });
        }

        /// <summary>
        /// The server's copy replaces the local object, and ehClienteGrabado then
        /// ehProcesoDespuesDeGrabar are raised in that order, both with the new object as sender.
        /// </summary>
        private void updateClienteTercerosBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        objClienteTerceroBCtl = clientEventArgs.LoadResult<ClienteTercerosBCtl>();
                        ehClienteGrabado(objClienteTerceroBCtl, clientEventArgs);
                        ehProcesoDespuesDeGrabar(objClienteTerceroBCtl, clientEventArgs);
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as System.ServiceModel.FaultException);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al grabar Cliente");                   
                }

            });
        }

        /// <summary>
        /// The write returns a BusinessResult. On success the saved client comes from result.Other.
        /// On failure the errors are scanned for a field named "ClientCodeExist": on a match
        /// ehExisteCodigo receives that field's error text, and break leaves only the inner loop,
        /// so each business error with such a field raises it once. Without any match the combined
        /// messages from getMessageErrors go to MsgException.
        /// </summary>
        private void writeClienteTercerosBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            objClienteTerceroBCtl = result.Other as ClienteTercerosBCtl;
                            ehClienteGrabado(objClienteTerceroBCtl, clientEventArgs);
                            ehProcesoDespuesDeGrabar(objClienteTerceroBCtl, clientEventArgs);
                        }
                        else
                        {
                            bool clientCodeExists = false;
                            foreach (BusinessError businessError in result.BusinessErrors)
                            {
                                foreach (FieldErrorPair field in businessError.Fields)
                                {
                                    if (field.Name == "ClientCodeExist")
                                    {
                                        ehExisteCodigo(field.Error, clientEventArgs);
                                        clientCodeExists = true;
                                        break;
                                    }
                                }
                            }
                            if (!clientCodeExists)
                            {
                                IsBusy = false;
                                MsgException = result.getMessageErrors();
                            }
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as System.ServiceModel.FaultException);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al grabar Cliente");
                }

            });
        }

        #endregion

        #region Refrescar cliente

        /// <summary>
        /// Reads the client again by its Codigo, including its default image, and passes the result
        /// to ehCargarCliente. The current object is not replaced here; that is left to the
        /// handler.
        /// </summary>
        public void RefrescarCliente()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadClienteTercerosBCtlConImagenPorDefecto", readClienteTercerosBCtlCallback, null, objClienteTerceroBCtl.Codigo);
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cliente");                   
            }
        }

        private void readClienteTercerosBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        ClienteTercerosBCtl clienteTercero = clientEventArgs.LoadResult<ClienteTercerosBCtl>();
                        if (ehCargarCliente != null)
                        {
                            ehCargarCliente(clienteTercero, clientEventArgs);
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as System.ServiceModel.FaultException);
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cliente");                   
                }

            });
        }

        #endregion

        #region Eliminar Cliente

        /// <summary>
        /// The default image is cleared before the delete request is sent. Errors are reported as
        /// the exception object through InformException, not as a translated message.
        /// </summary>
        public void EliminarCliente(EventHandler ehClienteEliminado)
        {
            try
            {
                this.ehClienteEliminado = ehClienteEliminado;

                //----------- Eliminamos la imagen de defecto en objClienteTerceroBCtl porque tarda mucho en serializarse
                objClienteTerceroBCtl.ImagenPorDefecto = null;

                BrickControlService.Begin("DeleteClienteTercerosBCtl", deleteClienteTercerosBCtlCallback, null, objClienteTerceroBCtl); 
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.InformException = ex;                   
            }
        }

        /// <summary>
        /// On success the handler receives the current client as sender. When the server refuses,
        /// the sender is instead an Exception carrying the translated message, so the handler must
        /// check the sender's type.
        /// </summary>
        private void deleteClienteTercerosBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (clientEventArgs.LoadResult<BusinessResult>().IsSuccess)
                        {
                            this.ehClienteEliminado(this.objClienteTerceroBCtl, null);
                        }
                        else
                        {
                            this.ehClienteEliminado(new Exception(Utility.Translator.Translate("No se pudo borrar, tiene objetos asociados.")), null);
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as System.ServiceModel.FaultException);
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.InformException = ex;                        
                }
            });
        }

        #endregion

        /// <summary>
        /// True only for Modified or New states, and false when no client is held.
        /// </summary>
        public bool  HasDataChanged()
        {
            return objClienteTerceroBCtl != null &&
                (objClienteTerceroBCtl.PersistenceState == PersistenceStateEnum.Modified ||
                objClienteTerceroBCtl.PersistenceState == PersistenceStateEnum.New);
        }

        /// <summary>
        /// Changes only the displayed title; the client object is left untouched.
        /// </summary>
        internal void RefrescarTitulo(string titulo)
        {
            this.Titulo = titulo;
        }
    }
}
