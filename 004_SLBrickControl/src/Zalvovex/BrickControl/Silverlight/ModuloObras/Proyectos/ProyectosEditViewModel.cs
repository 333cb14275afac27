/*
 * Edits one construction project record held in objObraBCtl: it loads, creates, saves, refreshes
 * and deletes it through asynchronous BrickControl service calls, and each call is completed by a
 * callback marshalled onto the UI thread. Saving is a chain of calls. GrabarProyecto asks whether
 * the code is already taken, readMaestroPreciosCallback compares the price master's currency with
 * the company currency, and ContinuarProcesoGrabado cleans fields and sends an update or a write
 * depending on EstadoFormulario. The result callbacks then raise handlers supplied by the view.
 * IsBusy is raised while a call is pending, and failures surface as message boxes or through
 * MsgException.
 */
using System;
using System.Windows.Controls;
using System.ServiceModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Browser;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Precios;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Core.PresupuestosObra;

using Zalvovex.Renrerix.Utils;


using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using ServiceAccess = Zalvovex.BrickControl.WCFClient.ServiceAccess;


namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    public class ProyectosEditViewModel : ViewModelBase
    {

        #region Delegados

        /// <summary>
        /// Raised once a new project is ready; NuevoProyecto(false) invokes it without a null
        /// check, so a subscriber must be attached before that call.
        /// </summary>
        public event EventHandler ehObjetoNuevoCreado;

        #endregion                

        #region Variables globales
        /// <summary>
        /// The project being edited; CargarProyecto, NuevoProyecto and the successful save
        /// callbacks replace it with a different instance rather than copying into it.
        /// </summary>
        public ObraBCtl objObraBCtl;
        
        // Estados posibles en los que puede estar el formulario
        public string EstadoFormulario;


        //Metodo y manejador para capturar un eveto de que se ha grabado un Proyecto

        private EventHandler ehProyectoGrabado;

        /// <summary>
        /// Kept from EliminarProyecto for deleteObraBCtlCallback to invoke after a successful
        /// delete.
        /// </summary>
        private EventHandler ehProyectoEliminado;

        /// <summary>
        /// Raised right after ehProyectoGrabado on every successful update or write, with the saved
        /// object as sender.
        /// </summary>
        public EventHandler ehProcesoDespuesDeGrabar;

        /// <summary>
        /// Raised by readObraBCtlCallback with the freshly read project as sender; it is the only
        /// way a refresh result reaches the view.
        /// </summary>
        public EventHandler ehCargarProyecto;

        /// <summary>
        /// Signals a duplicate code. The sender is the trimmed ObrCodM when the existence check
        /// fails, or the field's error text when a write is rejected for the same reason.
        /// </summary>
        public EventHandler ehExisteCodigo;

        /// <summary>
        /// Raised when the price master uses a different currency from the company; the save stops
        /// there with IsBusy cleared.
        /// </summary>
        public EventHandler ehMonedaBasePreciosDiferente;

        #endregion


        #region ENUMERADOS

        public enum SubPantallas
        {
            DatosGenerales,
            Contactos,
            Presupuestos,
            Imagenes,
            Archivos
        }

        #endregion

        #region Propiedades


        /// <summary>
        /// The getter returns "" when reading the title throws, for example while objObraBCtl is
        /// null, so bindings never see an exception.
        /// </summary>
        public string Titulo
        {
            get { try { return this.objObraBCtl.Titulo; } catch {return ""; } }
            set
            {
                this.objObraBCtl.Titulo = value;
                OnPropertyChanged("Titulo");
            }
        }

        private ImageSource proyectoImageSource;

        public ImageSource ProyectoImageSource
        {
            get { return proyectoImageSource; }
            set
            {
                proyectoImageSource = value;
                this.OnPropertyChanged("ProyectoImageSource");
            }
        }


        private Uri _uri;

        /// <summary>
        /// The constructor points this at an image resource inside the application package through
        /// a relative URI.
        /// </summary>
        public Uri UriImg
        {
            get { return _uri; }
            set
            {
                _uri = value;
                OnPropertyChanged("UriImg");
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts with an empty project marked Unchanged, so HasDataChanged reports false until the
        /// user edits something.
        /// </summary>
        public ProyectosEditViewModel()
        {
            this.objObraBCtl = new ObraBCtl();

            this.objObraBCtl.PersistenceState = PersistenceStateEnum.Unchanged;

            this.UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
        }

        #endregion

        /// <summary>
        /// EsperarCarga and CargaTerminada let the view show and hide the busy state around loading
        /// it does itself.
        /// </summary>
        public void EsperarCarga()
        {
            this.IsBusy = true;
        }
        public void CargaTerminada()
        {
            this.IsBusy = false;
        }

        //Carga Detalles Proyecto
        public void CargarProyecto(ObraBCtl objObraBCtl)
        {
            // Setting the form state to "Edicion" makes a later save go through updateObraBCtl
            // instead of writeObraBCtl.
            this.objObraBCtl = objObraBCtl;
            OnPropertyChanged("Titulo");
            EstadoFormulario = "Edicion";
        }

        //Nuevo Proyecto
        public void NuevoProyecto(Boolean crearpresupuestospordefecto)
        {
            this.objObraBCtl = new ObraBCtl();
            OnPropertyChanged("Titulo");
            EstadoFormulario = "Creacion";

            // When defaults are requested, ehObjetoNuevoCreado is deferred until
            // ReadTiposPresupuestoPorDefectoCallback has added the default budgets to the new
            // object.
            if (crearpresupuestospordefecto)
            {
                try
                {
                    IsBusy = true;

                    ServiceAccess.BrickControlService.Begin("ReadTiposPresupuestoPorDefecto"
                        , ReadTiposPresupuestoPorDefectoCallback);
                }
                catch (Exception ex)
                {
                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                    msgbox.Show();
                }
            }
            else
            {
                this.ehObjetoNuevoCreado(null, null);
            }
        }
        //Graba el proyecto
        public void GrabarProyecto(EventHandler ehProyectoGrabado)
        {
            try
            {
                // With no project loaded, nothing is sent and the handler is not stored, so the
                // caller gets no callback at all.
                if(this.objObraBCtl != null)
                {
                    this.IsBusy = true;

                    // Trimming happens before both the existence check and the save, so " P01 " is
                    // checked and stored as "P01".
                    this.objObraBCtl.ObrCodM = this.objObraBCtl.ObrCodM.Trim();

                    this.ehProyectoGrabado = ehProyectoGrabado;

                    // Starts the save chain: ObrCodM and Codigo go to ExistsNewCodeObra, and the
                    // result arrives in existsObraBCtlCallback.
                    ServiceAccess.BrickControlService.Begin("ExistsNewCodeObra", existsObraBCtlCallback, null, this.objObraBCtl.ObrCodM, this.objObraBCtl.Codigo);
                }
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("Error al grabar proyecto"), InformMessageType.Error, InformMessageButton.Ok);
                msgbox.Show();
            }
        }

        /// <summary>
        /// A false ReturnValue means the code is free, so the chain moves on to read the price
        /// master for the project's CodigoBD. A true value stops the save and raises
        /// ehExisteCodigo. An exception stops it with an error text.
        /// </summary>
        private void existsObraBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if(!(Boolean)clientEventArgs.ReturnValue)
                    {
                        ServiceAccess.BrickControlService.Begin("ReadMaestroPrecios", readMaestroPreciosCallback, null, this.objObraBCtl.CodigoBD);
                    }
                    else
                    {
                        this.IsBusy = false;
                        this.ehExisteCodigo(this.objObraBCtl.ObrCodM, clientEventArgs);
                    }
                }
                else
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al grabar Cliente");
                }
            });
        }
        
        /// <summary>
        /// Only a price master whose Moneda differs from CodigoMonedaEmpresa blocks the save. A
        /// null result, meaning there is no price master, and a matching currency both continue to
        /// ContinuarProcesoGrabado.
        /// </summary>
        void readMaestroPreciosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        MaestroPrecios MPrecios = clientEventArgs.LoadResult<MaestroPrecios>();

                        if(MPrecios != null)
                        {
                            if(MPrecios.Moneda != this.objObraBCtl.CodigoMonedaEmpresa)
                            {
                                this.IsBusy = false;
                                this.ehMonedaBasePreciosDiferente(null, null);
                            }
                            else
                            {
                                ContinuarProcesoGrabado();
                            }
                        }
                        else
                        {
                            ContinuarProcesoGrabado();
                        }
                    }
                    else
                    {
                        this.IsBusy = false;
                        ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("Error al grabar proyecto"), InformMessageType.Error, InformMessageButton.Ok);
                        msgbox.Show();
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("Error al grabar proyecto"), InformMessageType.Error, InformMessageButton.Ok);
                    msgbox.Show();
                }
            });
        }

        /// <summary>
        /// The final step of the save chain, reached only after the code check and the currency
        /// check have passed.
        /// </summary>
        private void ContinuarProcesoGrabado()
        {
            try
            {
                // En caso de que el código de forma de pago no se haya seteado
                if (this.objObraBCtl.CodigoFormaPago != null && this.objObraBCtl.CodigoFormaPago.Trim() == string.Empty)
                {
                    this.objObraBCtl.CodigoFormaPago = null;
                }

                if (this.objObraBCtl.FormaPagoRetencion != null && this.objObraBCtl.FormaPagoRetencion.Trim() == string.Empty)
                {
                    this.objObraBCtl.FormaPagoRetencion = null;
                }

                //Quitamos los saltos de linea de la dirección
                this.objObraBCtl.Direccion = this.objObraBCtl.Direccion.Replace("\n", "");

                // Limpiamos la imagen en el caso en el que se haya quedado en memoria
                this.objObraBCtl.ImagenPorDefecto = null;

                // Set again because this step can also be reached from readMaestroPreciosCallback
                // after the code check.
                this.IsBusy = true;

                // The two checks are separate ifs; when EstadoFormulario holds neither value, no
                // request is sent and IsBusy stays set.
                if (EstadoFormulario == "Edicion")
                {
                    ServiceAccess.BrickControlService.Begin("updateObraBCtl", updateObraBCtlCallback, null, this.objObraBCtl);
                }
                if (EstadoFormulario == "Creacion")
                {
                    // The current user's code is stamped only on creation; updates keep whatever
                    // the record already holds.
                    this.objObraBCtl.Usuario = UserInfo.CurrentUser.Codigo;
                    ServiceAccess.BrickControlService.Begin("writeObraBCtl", writeObraBCtlCallback, null, this.objObraBCtl);
                }
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("Error al grabar proyecto"), InformMessageType.Error, InformMessageButton.Ok);
                msgbox.Show();
            }
        }

        /// <summary>
        /// On success the project is replaced with the server's returned copy before
        /// ehProyectoGrabado and then ehProcesoDespuesDeGrabar are raised, so both receive the
        /// saved state.
        /// </summary>
        private void updateObraBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;

                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    //Actualizar la clase de la otra Clase
                    this.objObraBCtl = clientEventArgs.LoadResult<ObraBCtl>();
                    this.ehProyectoGrabado(this.objObraBCtl, clientEventArgs);
                    this.ehProcesoDespuesDeGrabar(this.objObraBCtl, clientEventArgs);
                }
                else
                {
                    Exception ps = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ps.Message, InformMessageType.Error, InformMessageButton.Ok);
                    msgbox.Show();
                }
            });
        }

        /// <summary>
        /// A write returns a BusinessResult rather than the object itself. On success the new
        /// project is taken from br.Other. On failure the errors are scanned for a duplicate-code
        /// field before any generic message is shown.
        /// </summary>
        private void writeObraBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;

                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    BusinessResult br = clientEventArgs.LoadResult<BusinessResult>();

                    if (br.IsSuccess)
                    {
                        this.objObraBCtl = br.Other as ObraBCtl;
                        this.ehProyectoGrabado(this.objObraBCtl, clientEventArgs);
                        this.ehProcesoDespuesDeGrabar(this.objObraBCtl, clientEventArgs);
                    }
                    else
                    {
                        Boolean SeHaMostradoMensaje = false;

                        // The break leaves only the inner loop, so each BusinessError that carries
                        // a "CodigoObraExist" field raises ehExisteCodigo once.
                        foreach (BusinessError be in br.BusinessErrors)
                        {
                            foreach (FieldErrorPair item in be.Fields)
                            {
                                if (item.Name == "CodigoObraExist")
                                {
                                    this.ehExisteCodigo(item.Error, clientEventArgs);
                                    SeHaMostradoMensaje = true;
                                    break;
                                }
                            }
                        }

                        // Errors other than the duplicate code are joined by getMessageErrors into
                        // MsgException for the view to display.
                        if (!SeHaMostradoMensaje)
                        {
                            this.MsgException = br.getMessageErrors();
                        }
                    }
                }
                else
                {
                    Exception ps = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ps.Message, InformMessageType.Error, InformMessageButton.Ok);
                    msgbox.Show();
                }
            });
        }

        //Refresca el proyecto desde la aplicacion.
        public void RefrescarProyecto()
        {
            // Reads the project again by Codigo, including its default image. The result is handed
            // to ehCargarProyecto and is not written into objObraBCtl here.
            try
            {
                this.IsBusy = true;

                ServiceAccess.BrickControlService.Begin("ReadObraBCtlConImagenPorDefecto", readObraBCtlCallback, null, this.objObraBCtl.Codigo);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                msgbox.Show();
            }
        }

        /// <summary>
        /// The read object is passed on only when ehCargarProyecto has a subscriber; otherwise it
        /// is discarded and objObraBCtl stays unchanged.
        /// </summary>
        private void readObraBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;

                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    ObraBCtl LObraBCtl = clientEventArgs.LoadResult<ObraBCtl>();

                    if (this.ehCargarProyecto != null)
                        this.ehCargarProyecto(LObraBCtl, clientEventArgs);
                }
                else
                {
                    Exception ps = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ps.Message, InformMessageType.Error, InformMessageButton.Ok);
                    msgbox.Show();
                }

            });
        }
        
        //Elimina un proyecto
        public void EliminarProyecto(EventHandler ehProyectoEliminado)
        {
            // IsBusy is not raised before the delete, although deleteObraBCtlCallback clears it.
            try
            {
                this.ehProyectoEliminado = ehProyectoEliminado;

                // Limpiamos la imagen en el caso en el que se haya quedado en memoria
                this.objObraBCtl.ImagenPorDefecto = null;

                ServiceAccess.BrickControlService.Begin("deleteObraBCtl", deleteObraBCtlCallback, null, this.objObraBCtl);

            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                msgbox.Show();
            }
        }

        /// <summary>
        /// Any failed delete shows the same fixed message about associated objects, whatever the
        /// actual fault was; the FaultException cast result is not used.
        /// </summary>
        private void deleteObraBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                this.IsBusy = false;

                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    //Se eliminó correctamente.
                    this.ehProyectoEliminado(this.objObraBCtl, clientEventArgs);
                }
                else
                {
                    FaultException ps = clientEventArgs.ReturnValue as FaultException;
                    ChWinZalvovexMessageBox msgbox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("No se pudo borrar, tiene otros objetos asociados."), InformMessageType.Error, InformMessageButton.Ok);
                    msgbox.Show();
                }
            });
        }

        /// <summary>
        /// Only the Modified and New states count as unsaved changes; a null project, Unchanged, or
        /// any other state returns false.
        /// </summary>
        public Boolean HasDataChanged()
        {
            if(this.objObraBCtl != null)
            {
                if (this.objObraBCtl.PersistenceState == PersistenceStateEnum.Modified ||
                    this.objObraBCtl.PersistenceState == PersistenceStateEnum.New)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lets other code refresh the bound title after changing objObraBCtl.Titulo directly,
        /// which raises no notification itself.
        /// </summary>
        internal void RefrescarTitulo()
        {
            this.OnPropertyChanged("Titulo");
        }

        /// <summary>
        /// Adds one new budget to the project for each default budget type the service returns.
        /// Each one has ObrCod "0", copies the type's code, description and the certification and
        /// cost-control flags, and fixes ObrCanDec at 3 and the other four decimal settings at 2.
        /// </summary>
        private void ReadTiposPresupuestoPorDefectoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            try
            {
                // The try/catch around BeginInvoke only catches errors in scheduling the work;
                // exceptions thrown inside the lambda are not caught by it.
                UiThread.BeginInvoke(() =>
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessContainer<TipoPresupuesto> lBContainerTipoPresupuesto =
                            clientEventArgs.LoadResult<BusinessContainer<TipoPresupuesto>>();

                        foreach (TipoPresupuesto tP in lBContainerTipoPresupuesto)
                        {
                            Presupuesto lPresupuesto = new Presupuesto();
                            lPresupuesto.ObrCod = "0";
                            lPresupuesto.TPreCod = tP.Codigo;
                            lPresupuesto.TPreDes = tP.Descripcion;
                            lPresupuesto.ObrTPreCer = tP.Certificacion;
                            lPresupuesto.ObrTPreCos = tP.ControlCosto;
                            lPresupuesto.ObrCanDec = 3;
                            lPresupuesto.ObrPCosDe = 2;
                            lPresupuesto.ObrCosDec = 2;
                            lPresupuesto.ObrPVenDe = 2;
                            lPresupuesto.ObrCerDec = 2;
                            // Marked New so the budgets are inserted together with the project
                            // when it is first written.
                            lPresupuesto.PersistenceState = PersistenceStateEnum.New;

                            this.objObraBCtl.Presupuestos.Add(lPresupuesto);
                        }
                        
                        // Raised only after all defaults are added, so subscribers see the
                        // complete list of budgets.
                        if (this.ehObjetoNuevoCreado != null)
                        {
                            this.ehObjetoNuevoCreado(null, null);
                        }
                    }
                    else
                    {
                        this.MsgException = Utility.Translator.Translate("Error en la carga de presupuestos por defecto");
                    }
                });

            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error en la carga de presupuestos por defecto");
            }
        }
    }
}
