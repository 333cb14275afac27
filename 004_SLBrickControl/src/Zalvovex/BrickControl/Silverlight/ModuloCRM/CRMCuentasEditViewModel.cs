/*
 * Edits one CRM account (CrmCuentas) and drives its save, reload and delete through asynchronous
 * BrickControlService calls, exposing a title, image Uri and busy flag for binding. CargarCuenta
 * or NuevaCuenta sets the current account and EstadoFormulario, and that state later decides
 * whether a save sends UpdateCrmCuentas or WriteCrmCuentas. Saving is a chain: GrabarCuenta first
 * asks ExisteCodigoCuenta, and its callback then starts the update or write, whose callback
 * replaces the account with the server's copy and raises the saved events. Every callback moves
 * its work onto the UI thread with UiThread.BeginInvoke, clears IsBusy, and reports failures
 * through MsgException or a message box. Results reach the view only through the event handler
 * fields, some passed per call and some assigned by the caller.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    using System;
    using System.ServiceModel;
    using System.Windows.Controls;
    using System.Windows.Media;
    using Zalvovex.BrickControl.Auxiliares;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Util;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using Zalvovex.Renrerix.Core.CRM;
    using SolnoRen;
    using WCFClientCommons;

    /// <summary>
    /// IsBusy, MsgException and OnPropertyChanged come from ViewModelBase; this class sets IsBusy
    /// to true when it starts a service call and back to false in that call's callback or catch
    /// block.
    /// </summary>
    public class CRMCuentasEditViewModel : ViewModel.ViewModelBase
    {
        #region Enumeraciones

            public enum SubPantallas
            {
                DatosGenerales,
                Contactos,
                Oportunidades,
                Actividades,
                Notas,
                Imagenes,
                Archivos,
                Asociadas
            }

        #endregion

        #region Atributos Publicos

            /// <summary>
            /// The account being edited. It is replaced by CargarCuenta, NuevaCuenta and the server
            /// copy returned by a successful update or write, so handlers should read it after
            /// those events rather than keep an older reference.
            /// </summary>
            public CrmCuentas objCRMCuenta;
            /// <summary>
            /// Holds the literal "Edicion" or "Creacion". existeCodigoCallback compares against
            /// exactly these strings. With any other value a free code starts neither an update nor
            /// a write.
            /// </summary>
            public String EstadoFormulario;

            /// <summary>
            /// Raised by NuevaCuenta with null sender and null args, after the new account and the
            /// "Creacion" state are already in place.
            /// </summary>
            public event EventHandler ehObjetoNuevoCreado;
            /// <summary>
            /// Set on each GrabarCuenta call, so a second save replaces the handler of the first
            /// before its callbacks run.
            /// </summary>
            private EventHandler ehCuentaGrabado;
            /// <summary>
            /// Set on each EliminarCuenta call and raised only after the service reports a
            /// successful delete.
            /// </summary>
            private EventHandler ehCuentaEliminado;
            /// <summary>
            /// Raised after ehCuentaGrabado on both update and write success, with the server's
            /// copy of the account as sender.
            /// </summary>
            public EventHandler ehProcesoDespuesDeGrabar;
            /// <summary>
            /// Raised in two cases: the pre-check finds the code already taken (sender is the
            /// service sender), or the write returns an AccountCodeExist field error (sender is
            /// that field's error).
            /// </summary>
            public EventHandler ehExisteCodigo;
            /// <summary>
            /// Receives the account read by RefrescarCuenta; the view model itself keeps its
            /// current account.
            /// </summary>
            public EventHandler ehCargarCuenta;

        #endregion

        #region Atributos Privados

            private String _titulo;
            private ImageSource cuentaImageSource;
            private Uri _uri;
            /// <summary>
            /// Starts as true; this class exposes it for binding but never changes it itself.
            /// </summary>
            private bool enabledRegresar = true;

        #endregion

        #region Propiedades Publicas

            public String Titulo 
            {
                get { return _titulo; }
                set
                {
                    _titulo = value;
                    OnPropertyChanged("Titulo");
                } 
            }

            public ImageSource CuentaImageSource
            {
                get
                {
                    return cuentaImageSource;
                }
                set
                {
                    cuentaImageSource = value;
                    OnPropertyChanged("CuentaImageSource");
                }
            }

            /// <summary>
            /// Uri de la imagen
            /// </summary>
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

            public bool EnabledRegresar
            {
                get { return enabledRegresar; }
                set
                {
                    enabledRegresar = value;
                    OnPropertyChanged("EnabledRegresar");
                }
            }

        #endregion

        #region Constructor

            /// <summary>
            /// Marks the initial empty account Unchanged, so HasDataChanged returns false until
            /// something alters it or another account is loaded.
            /// </summary>
            public CRMCuentasEditViewModel()
            {
                objCRMCuenta = new CrmCuentas();
                objCRMCuenta.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;


                // fondo
                UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
            }

        #endregion

        #region Metodos publicos

            /// <summary>
            /// Lets callers show the busy state around their own loading work; CargaTerminada turns
            /// it off.
            /// </summary>
            public void EsperarCarga()
            {
                this.IsBusy = true;
            }

            public void CargaTerminada()
            {
                this.IsBusy = false;
            }

            /// <summary>
            /// Keeps the caller's instance itself, so edits made through bindings change that same
            /// object. The "Edicion" state sends a later save to UpdateCrmCuentas.
            /// </summary>
            public void CargarCuenta(CrmCuentas objCRMCuenta)
            {
                this.objCRMCuenta = objCRMCuenta;

                Titulo = objCRMCuenta.Nombre_CodigoNombre;

                EstadoFormulario = "Edicion";
            }

            /// <summary>
            /// The "Creacion" state makes the next save mark the account New and send
            /// WriteCrmCuentas. The title comes from the fresh, still empty account.
            /// </summary>
            public void NuevaCuenta()
            {
                objCRMCuenta = new CrmCuentas();

                Titulo = objCRMCuenta.Nombre_CodigoNombre;


                EstadoFormulario = "Creacion";

                if(ehObjetoNuevoCreado!=null)
                    ehObjetoNuevoCreado(null,null);
                
            }

            /// <summary>
            /// IsBusy stays true across the whole chain until the last callback or a catch block
            /// clears it. The handler passed in is kept for the update or write callback.
            /// </summary>
            public void GrabarCuenta(EventHandler ehCuentaGrabado)
            {
                try
                {
                    this.IsBusy = true;

                    this.ehCuentaGrabado = ehCuentaGrabado;

                    /* Los softkeys que estén como not null deben tener una referencia válida. Para evitar errores
                     * y teniendo en cuenta que la imagen se trata por Zalvovex.BrickControl.Presentation.Controls.ImagenCuenta
                     * indicamos que estén a null. */
                    
                    objCRMCuenta.ImagenPorDefecto = null;


                    // Seteamos el usuario de modificación.
                    objCRMCuenta.Usuario = Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.Codigo;




                    // Comprobar si ya existe la cuenta
                    BrickControlService.Begin("ExisteCodigoCuenta",
                                               existeCodigoCallback,
                                               null,
                                               objCRMCuenta.CodigoUsuario,
                                               objCRMCuenta.Codigo);

                }
                catch (Exception exc)
                {
                    this.IsBusy = false;
                    string msg = exc.Message;

                    // Only errors thrown while starting the call land here; service-side errors
                    // arrive later in existeCodigoCallback.
                    this.MsgException = Utility.Translator.Translate("Error al grabar Cuenta");
                }
            }



            /// <summary>
            /// ReturnValue is either an Exception or a bool telling whether the user code and
            /// account code are already taken; false lets the save go on.
            /// </summary>
            private void existeCodigoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                // Runs on the UI thread because it sets bound properties and may start further
                // calls that raise UI events.
                UiThread.BeginInvoke(() =>
                    {
                        try
                        {
                            if (!(clientEventArgs.ReturnValue is Exception))
                            {
                                // Si no existe el código guardamos los datos
                                if (!(bool)clientEventArgs.ReturnValue)
                                {
                                    // IsBusy is not cleared on this path; updateCrmCuentaCallback
                                    // clears it when the update returns.
                                    if (EstadoFormulario == "Edicion")
                                        BrickControlService.Begin("UpdateCrmCuentas",
                                                               updateCrmCuentaCallback,
                                                               null,
                                                               objCRMCuenta);

                                    if (EstadoFormulario == "Creacion")
                                    {                                       
                                        // The write service receives the account flagged New only
                                        // now, just before sending; NuevaCuenta does not set this
                                        // flag.
                                        objCRMCuenta.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.New;

                                        BrickControlService.Begin("WriteCrmCuentas",
                                                               writeCrmCuentaCallback,
                                                               null,
                                                               objCRMCuenta);
                                    }
                                }
                                //Si existe el codigo del cliente
                                else
                                {
                                    // The busy state is cleared before raising the event, because
                                    // no further call follows on this path.
                                    this.IsBusy = false;
                                    ehExisteCodigo(sender, clientEventArgs);
                                }
                                    


                                
                            }
                            else
                            {
                                // The service error is thrown into the catch below, which shows
                                // the translated exception message.
                                throw clientEventArgs.ReturnValue as FaultException;
                            }

                        }
                        catch (Exception exc)
                        {
                            this.IsBusy = false;

                            this.MsgException = Utility.Translator.Translate(exc.Message);
                        }
                    }
                );
            }


            /// <summary>
            /// On success the local account becomes the server's returned copy and both saved
            /// events fire. Unlike the write path, the title is not recomputed here.
            /// </summary>
            private void updateCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                UiThread.BeginInvoke(() =>
                    {
                        try
                        {
                            this.IsBusy = false;

                            if (!(clientEventArgs.ReturnValue is Exception))
                            {
                                // LoadResult reads the service reply as a BusinessResult.
                                // IsSuccess selects the path, and Other carries the saved account.
                                Zalvovex.Renrerix.Utils.BusinessResult resultado = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();

                                if (resultado.IsSuccess)
                                {
                                    // If Other is not a CrmCuentas, objCRMCuenta becomes null, and
                                    // handlers and HasDataChanged see that null.
                                    objCRMCuenta = resultado.Other as CrmCuentas;

                                    /* Evento que indica que ya está grabado el objeto. */
                                    if (ehCuentaGrabado != null)
                                        ehCuentaGrabado(objCRMCuenta, clientEventArgs);

                                    /* Evento que indica que hay que realizar un proceso que depende de que esté grabado el objeto. */
                                    if (ehProcesoDespuesDeGrabar != null)
                                        ehProcesoDespuesDeGrabar(objCRMCuenta, clientEventArgs);
                                }
                                else
                                {
                                    this.IsBusy = false;
                                    // Business errors are shown as the service wrote them, without
                                    // passing through the translator.
                                    this.MsgException = resultado.getMessageErrors();
                                }
                            }
                            else
                            {
                                throw clientEventArgs.ReturnValue as FaultException;
                            }
                        }
                        catch (Exception exc)
                        {
                            this.IsBusy = false;

                            this.MsgException = Utility.Translator.Translate(exc.Message);
                        }
                    }
                );
            }


            /// <summary>
            /// Same flow as the update callback, but it refreshes the title from the returned
            /// account and checks a failed write for a duplicate-code field error.
            /// </summary>
            private void writeCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                UiThread.BeginInvoke(() =>
                    {
                        try
                        {
                            this.IsBusy = false;

                            if (!(clientEventArgs.ReturnValue is Exception))
                            {
                                Zalvovex.Renrerix.Utils.BusinessResult resultado = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                                if (resultado.IsSuccess)
                                {
                                    objCRMCuenta = resultado.Other as CrmCuentas;

                                    // The title is recomputed because the saved account, not the
                                    // empty one from NuevaCuenta, now supplies
                                    // Nombre_CodigoNombre.
                                    Titulo = objCRMCuenta.Nombre_CodigoNombre;

                                    

                                    /* Evento que indica que ya está grabado el objeto. */
                                    if (ehCuentaGrabado != null)
                                        ehCuentaGrabado(objCRMCuenta, clientEventArgs);


                                    /* Evento que indica que hay que realizar un proceso que depende de que esté grabado el objeto. */
                                    if (ehProcesoDespuesDeGrabar != null)
                                        ehProcesoDespuesDeGrabar(objCRMCuenta, clientEventArgs);
                                }
                                else
                                {
                                    // Set to true once an AccountCodeExist field is found. The
                                    // break leaves only the inner loop, so each later business
                                    // error that also has that field raises ehExisteCodigo again.
                                    bool encontrado = false;

                                    foreach (var businessError in resultado.BusinessErrors)
                                        foreach (var fieldError in businessError.Fields)
                                            if (fieldError.Name == "AccountCodeExist")
                                            {
                                                ehExisteCodigo(fieldError.Error, clientEventArgs);
                                                encontrado = true;

                                                break;
                                            }


                                    // Any other business failure becomes an exception, and the
                                    // catch below replaces its text with the generic save message.
                                    if (!encontrado)
                                        throw new Exception(resultado.getMessageErrors());
                                }
                            }
                            else
                            {
                                throw clientEventArgs.ReturnValue as FaultException;
                            }
                        }
                        catch (Exception exc)
                        {
                            this.IsBusy = false;
                            // The shown message is the same generic save error whatever the cause,
                            // including faults from the service.
                            this.MsgException = Utility.Translator.Translate("Error al grabar Cuenta");
                        }
                    }
                );
            }


            /// <summary>
            /// Reads by the current account's Codigo through ReadCrmCuentasConImagenPorDefecto.
            /// Nothing is stored locally; subscribers of ehCargarCuenta decide what to do with the
            /// result.
            /// </summary>
            public void RefrescarCuenta()
            {
                try
                {
                    this.IsBusy = true;

                    BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto",
                                              readCrmCuentaCallback,
                                              null,
                                              objCRMCuenta.Codigo);

                }
                catch (Exception exc)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            }


            /// <summary>
            /// Passes the read account to ehCargarCuenta. Faults and errors from the handler both
            /// end with the generic read message.
            /// </summary>
            private void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                UiThread.BeginInvoke(() =>
                    {
                        try
                        {
                            this.IsBusy = false;

                            if (!(clientEventArgs.ReturnValue is Exception))
                            {
                                CrmCuentas obj = clientEventArgs.LoadResult<CrmCuentas>();

                                if(ehCargarCuenta!=null)
                                    ehCargarCuenta(obj, clientEventArgs);

                            }
                            else
                            {
                                throw clientEventArgs.ReturnValue as FaultException;
                            }
                        }
                        catch (Exception exc)
                        {
                            this.IsBusy = false;
                            this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                        }
                    }
                );
            }


            /// <summary>
            /// Clears ImagenPorDefecto before sending, as GrabarCuenta does, and keeps the handler
            /// to raise when the delete succeeds.
            /// </summary>
            public void EliminarCuenta(EventHandler ehCuentaEliminado)
            {
                try
                {
                    this.IsBusy = true;

                    this.ehCuentaEliminado = ehCuentaEliminado;

                    /* Los softkeys que estén como not null deben tener una referencia válida. Para evitar errores
                     * y teniendo en cuenta que la imagen se trata por Zalvovex.BrickControl.Presentation.Controls.ImagenCuenta
                     * indicamos que estén a null. */
                    objCRMCuenta.ImagenPorDefecto = null;

                    BrickControlService.Begin("DeleteCrmCuentas",
                                              deleteCrmCuentaCallback,
                                              null,
                                              objCRMCuenta);

                }
                catch (Exception exc)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al eliminar Cuenta");
                }
            }


            /// <summary>
            /// Every failure here, whether a service fault, business errors or an exception from
            /// the deleted handler, shows the same message box about associated objects. The
            /// original error text is discarded.
            /// </summary>
            private void deleteCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                UiThread.BeginInvoke(() =>
                    {
                        try
                        {
                            this.IsBusy = false;

                            if (!(clientEventArgs.ReturnValue is Exception))
                            {
                                Zalvovex.Renrerix.Utils.BusinessResult resultado = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();
                                if (resultado.IsSuccess)
                                {

                                    /* Evento que indica que ya está eliminado el objeto. */
                                    this.ehCuentaEliminado(objCRMCuenta, clientEventArgs);
                                }
                                else
                                {
                                    throw new Exception(resultado.getMessageErrors());
                                }
                            }
                            else
                            {
                                throw clientEventArgs.ReturnValue as FaultException;
                            }
                        }
                        catch (Exception exc)
                        {
                            this.IsBusy = false;

                            ChildWindow nu = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"),
                                                                      Utility.Translator.Translate("No se pudo borrar, tiene otros objetos asociados."),
                                                                      Constantes.InformMessageType.Information,
                                                                      Constantes.InformMessageButton.OK);


                            nu.Show();
                        }
                    }
                );
            }


            /// <summary>
            /// Returns true only when the account is Modified or New. A null account or any other
            /// state gives false; after the constructor, for example, the state is Unchanged, so
            /// the result is false.
            /// </summary>
            public bool HasDataChanged()
            {
                if (objCRMCuenta != null)
                {
                    if (objCRMCuenta.PersistenceState == Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified
                        || objCRMCuenta.PersistenceState == Zalvovex.Renrerix.Core.PersistenceStateEnum.New)
                        return true;
                    else
                        return false;
                }

                return false;

            }

        #endregion

            /// <summary>
            /// Lets other code in the assembly set the title, so bound views are notified in the
            /// same way as for any other title change.
            /// </summary>
            internal void RefrescarTitulo(string titulo)
            {
                this.Titulo = titulo;
            }
    }
}
