/*
 * Drives the supplier edit form: loading, creating, saving, refreshing and deleting a
 * ProveedorBCtl through asynchronous BrickControlService calls. Each callback moves onto the UI
 * thread through UiThread.BeginInvoke before it touches bound properties. Saving is a chain: a
 * code check, then a tax-id check, then either an update or a write, chosen by EstadoFormulario,
 * then the handlers the owner supplied. EstadoFormulario is set by CargarProveedor or
 * NuevoProveedor, so one of these must run before GrabarProveedor. Results reach the view through
 * the public EventHandler fields, MsgException and message boxes. IsBusy is raised when a call
 * starts and cleared as the chain ends.
 */
using System;
using FirstFloor.Documents;
using Zalvovex.Renrerix.Core.Terceros;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.Windows;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using System.Windows.Media;
using Zalvovex.Renrerix.Core;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public class ProveedoresEditViewModel : ViewModelBase
    {
        #region Miembross
        /// <summary>
        /// The supplier being edited. CargarProveedor and NuevoProveedor replace it, and after a
        /// successful update or write it is swapped for the object the server returns.
        /// </summary>
        public ProveedorBCtl objProveedorBCtl;
        /// <summary>
        /// Holds "Edicion" or "Creacion". The tax-id callback compares it to choose between the
        /// update and the write, and any other value sends neither.
        /// </summary>
        public String EstadoFormulario;
        /// <summary>
        /// Stored from the method arguments so that the asynchronous callbacks can call them later.
        /// </summary>
        EventHandler ehProveedorGrabado;
        EventHandler ehProveedorEliminado;
        #endregion

        #region Event manager
        /// <summary>
        /// Assigned by the owner. ehProcesoDespuesDeGrabar runs right after ehProveedorGrabado on
        /// every successful save. Of these fields, only ehCargarProveedor is checked for null
        /// before it is called.
        /// </summary>
        public EventHandler ehProcesoDespuesDeGrabar;
        public EventHandler ehCargarProveedor;
        public EventHandler ehExisteIdentificadorFiscal;
        public EventHandler ehExisteCodigo;
        #endregion

        #region Atributos
        string _titulo;
        ImageSource proveedorImageSource;
        Uri _uri;
        #endregion

        #region Properties
        public String Titulo
        {
            get { return _titulo; }
            set
            {
                _titulo = value;
                OnPropertyChanged("Titulo");
            }
        }
        public ImageSource ProveedorImageSource
        {
            get { return proveedorImageSource; }
            set
            {
                proveedorImageSource = value;
                OnPropertyChanged("ProveedorImageSource");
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
        #endregion

        #region Events
        /// <summary>
        /// Raised with null sender and args once the generic-supplier check of NuevoProveedor
        /// succeeds.
        /// </summary>
        public event EventHandler ehObjetoNuevoCreado;
        #endregion

        #region Enums
        public enum SubPantallas
        {
            DatosGenerales,
            Contactos,
            Delegaciones,
            Imagenes,
            Documentos
        }
        #endregion

        #region Constructora
        /// <summary>
        /// The initial object is marked Unchanged, so HasDataChanged returns false until something
        /// changes its state.
        /// </summary>
        public ProveedoresEditViewModel()
        {
            objProveedorBCtl = new ProveedorBCtl();
            objProveedorBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
            UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
        }
        #endregion

        #region Metodos
       /// <summary>
       /// Lets the owner show the busy state around work it runs itself; CargaTerminada clears it.
       /// </summary>
       public void EsperarCarga()
        {
            IsBusy = true;
        }
       public void CargaTerminada()
       {
           IsBusy = false;
       }
        
        /// <summary>
        /// Holds the caller's instance itself, so edits made through the form change the object the
        /// caller passed. No service call is made.
        /// </summary>
        public void CargarProveedor(ProveedorBCtl objProveedorBCtl)
        {
            this.objProveedorBCtl = objProveedorBCtl;
            this.Titulo = objProveedorBCtl.ProveedorToString;
            this.EstadoFormulario = "Edicion";
        }
        /// <summary>
        /// Starts a blank supplier in creation mode, then asks the service whether a generic
        /// supplier already exists. The catch covers only a failure to start that call; a failed
        /// reply is handled in the callback.
        /// </summary>
        public void NuevoProveedor()
        {
            this.objProveedorBCtl = new ProveedorBCtl();
            this.Titulo = objProveedorBCtl.ProveedorToString;
            this.EstadoFormulario = "Creacion";
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ExistsProveedorGenerico",
                new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(ExistsProveedorGenericoCallback));

            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al crear proveedor");
            }
        }
        private void ExistsProveedorGenericoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            try
            {
                // The service reply may arrive off the UI thread, so all property changes are
                // marshalled through BeginInvoke.
                UiThread.BeginInvoke(
                () =>
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The reply is inverted: if the service reports true, GenericoEditable
                        // becomes false, and a false reply makes it editable.
                        objProveedorBCtl.GenericoEditable = !clientEventArgs.LoadResult<bool>();
                        if (ehObjetoNuevoCreado != null)
                        {
                            ehObjetoNuevoCreado(null, null);
                            return;
                        }

                    }
                    else
                    {
                        MsgException = Translator.Translate("Error al crear proveedor");
                    }
                });
            }
            catch
            {
                // Only exceptions thrown while scheduling the invoke reach here, because the
                // lambda runs later on the UI thread.
                IsBusy = false;
                MsgException = Translator.Translate("Error al crear proveedor");
            }
        }
        /// <summary>
        /// First step of the save chain. PrrCodM and Dni are trimmed before the checks, so a value
        /// like " A12 " is compared as "A12". If either is null, the exception is caught and shown
        /// in the message box. The handler is kept for the final callback.
        /// </summary>
        public void GrabarProveedor(EventHandler ehProveedorGrabado)
        {
            try
            {
                IsBusy = true;
                //Si han entrado espacios en blanco, los puedo quitar desde aquí.
                this.objProveedorBCtl.PrrCodM = objProveedorBCtl.PrrCodM.Trim();
                this.objProveedorBCtl.Dni = this.objProveedorBCtl.Dni.Trim();
                this.ehProveedorGrabado = ehProveedorGrabado;
                BrickControlService.Begin("ExistsNewCodeProveedor",
                    new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(existsProveedorBCtlCallback),
                    null, objProveedorBCtl.PrrCodM, objProveedorBCtl.Codigo);
            }
            catch (Exception e)
            {
                IsBusy = false;
                var connectionException = new ChWinZalvovexMessageBox(Translator.Translate("Error"), e.Message,
                InformMessageType.Error);

                connectionException.Show();
            }
        }
        /// <summary>
        /// A false reply means the code is free, so the chain goes on to the tax-id check with Dni
        /// and Codigo. A true reply ends the save: busy is cleared and ehExisteCodigo receives the
        /// duplicate code.
        /// </summary>
        private void existsProveedorBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (!(Boolean)clientEventArgs.ReturnValue)
                    {
                        BrickControlService.Begin("existsIdentificadorFiscalProveedor",
                                new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(existsIdentificadorFiscalProveedorCallback),
                                null,
                                this.objProveedorBCtl.Dni,
                                this.objProveedorBCtl.Codigo);
                    }
                    else
                    {
                        IsBusy = false;
                        ehExisteCodigo(this.objProveedorBCtl.PrrCodM, clientEventArgs);

                    }
                }
                else
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al grabar Proveedor");
                }
            }
            );
        }
        /// <summary>
        /// A true reply means the tax id is already used: the save stops and
        /// ehExisteIdentificadorFiscal is raised. Otherwise the object is normalised and sent to
        /// the update or the write.
        /// </summary>
        private void existsIdentificadorFiscalProveedorCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    if (clientEventArgs.LoadResult<Boolean>())
                    {
                        IsBusy = false;
                        ehExisteIdentificadorFiscal(sender, clientEventArgs);
                    }
                    else
                    {
                        // Blank-only values become null. For example, "  " and "" both become
                        // null, a null value stays null, and "21" is kept unchanged.
                        if (objProveedorBCtl.IvaDefecto != null && objProveedorBCtl.IvaDefecto.Trim() == string.Empty)
                            objProveedorBCtl.IvaDefecto = null;

                        if (objProveedorBCtl.FpDefecto != null && objProveedorBCtl.FpDefecto.Trim() == string.Empty)
                            objProveedorBCtl.FpDefecto = null;

                        if (objProveedorBCtl.MonedaLegal != null && objProveedorBCtl.MonedaLegal.Trim() == string.Empty)
                            objProveedorBCtl.MonedaLegal = null;

                        // Newlines are removed without a replacement, so "Calle 1\nBajo" becomes
                        // "Calle 1Bajo". Direccion must be non-null at this point.
                        objProveedorBCtl.Direccion = objProveedorBCtl.Direccion.Replace("\n", "");
                        // The object sent to the service carries no default image.
                        objProveedorBCtl.ImagenPorDefecto = null;

                        if (EstadoFormulario == "Edicion")
                             
                            BrickControlService.Begin("updateProveedorBCtl",
                                new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(updateProveedorBCtlCallback),
                                null,
                                this.objProveedorBCtl);

                        if (EstadoFormulario == "Creacion")
                        {
                            // A new supplier is marked New just before the write.
                            this.objProveedorBCtl.PersistenceState = PersistenceStateEnum.New;
                            BrickControlService.Begin("writeProveedorBCtl",
                            new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(writeProveedorBCtlCallback),
                                null,
                                this.objProveedorBCtl);
                        }

                    }
                }
                else
                {
                    IsBusy = false;
                    // The exception's own message is shown in the error box.
                    Exception pagException = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), pagException.Message, InformMessageType.Error, InformMessageButton.Ok);
                    messageBox.Show();
                }
            }
            );


        }
        /// <summary>
        /// Final step for an edit. The local supplier is replaced by the one the server returns,
        /// then ehProveedorGrabado and ehProcesoDespuesDeGrabar are called in that order, so both
        /// must be assigned.
        /// </summary>
        private void updateProveedorBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    this.objProveedorBCtl = clientEventArgs.LoadResult<ProveedorBCtl>();
                    ehProveedorGrabado(objProveedorBCtl, clientEventArgs);
                    ehProcesoDespuesDeGrabar(objProveedorBCtl, clientEventArgs);

                }
                else
                {
                    Exception pagException = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), pagException.Message, InformMessageType.Error, InformMessageButton.Ok);
                    messageBox.Show();
                }
            }
            );
        }
        /// <summary>
        /// Final step for a creation. A successful BusinessResult carries the saved supplier in
        /// Other. On failure, each error's fields are scanned for the name "ProviderCodeExist",
        /// which is reported through ehExisteCodigo. Otherwise, the combined error text goes to
        /// MsgException.
        /// </summary>
        private void writeProveedorBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    Zalvovex.Renrerix.Utils.BusinessResult businessResult = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>();

                    if (businessResult.IsSuccess)
                    {
                        this.objProveedorBCtl = businessResult.Other as ProveedorBCtl;
                        ehProveedorGrabado(objProveedorBCtl, clientEventArgs);
                        ehProcesoDespuesDeGrabar(objProveedorBCtl, clientEventArgs);
                     }
                    else
                    {
                        Boolean existe = false;
                        foreach (Zalvovex.Renrerix.Utils.BusinessError businessError in businessResult.BusinessErrors)
                        {
                            foreach (Zalvovex.Renrerix.Utils.FieldErrorPair fieldErrorPair in businessError.Fields)
                            {
                                if (fieldErrorPair.Name == "ProviderCodeExist")
                                {
                                    ehExisteCodigo(fieldErrorPair.Error, clientEventArgs);
                                    existe = true;
                                    // The break ends only the inner loop, so each business error
                                    // that holds the field raises ehExisteCodigo once.
                                    break;
                                }
                            }
                        }
                        if (!existe)
                        {
                            IsBusy = false;
                            MsgException = businessResult.getMessageErrors();
                        }
                        
                    }

                }
                else
                {
                    Exception pagException = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), pagException.Message, InformMessageType.Error, InformMessageButton.Ok);
                    messageBox.Show();
                }
            }
            );
        }

        /// <summary>
        /// Re-reads the supplier by Codigo, including its default image. The result is passed to
        /// ehCargarProveedor and is not stored in objProveedorBCtl.
        /// </summary>
        public void RefrescarProveedor()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin("ReadProveedorBCtlConImagenPorDefecto",
                    new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readProveedorBCtlCallback),
                    null, objProveedorBCtl.Codigo);
            }
            catch (Exception e)
            {
                IsBusy = false;
                var connectionException = new ChWinZalvovexMessageBox(Translator.Translate("Error"), e.Message,
                       InformMessageType.Error);
                connectionException.Show();
            }
        }
        private void readProveedorBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    
                    ProveedorBCtl objProveedor = clientEventArgs.LoadResult<ProveedorBCtl>();
                    if (ehCargarProveedor!=null)
                        ehCargarProveedor(objProveedor, clientEventArgs);
                }
                else
                {
                    Exception pagException = clientEventArgs.ReturnValue as Exception;
                    ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), pagException.Message, InformMessageType.Error, InformMessageButton.Ok);
                    messageBox.Show();
                }
            }
            );
        }
        /// <summary>
        /// Deletes the current supplier after clearing its default image. The result goes to the
        /// handler stored here.
        /// </summary>
        public void EliminarProveedor(EventHandler ehProveedorEliminado)
        {
            try
            {
                this.ehProveedorEliminado = ehProveedorEliminado;

                this.objProveedorBCtl.ImagenPorDefecto = null;
                
                BrickControlService.Begin("deleteProveedorBCtl",
                    new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(deleteProveedorBCtlCallback),
                    null, objProveedorBCtl);
            }
            catch (Exception e)
            {
                var connectionException = new ChWinZalvovexMessageBox(Translator.Translate("Error"), e.Message,
                       InformMessageType.Error);

                connectionException.Show();
            }
        }
        private void deleteProveedorBCtlCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(
            () =>
            {
                IsBusy = false;
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    ehProveedorEliminado(this.objProveedorBCtl, clientEventArgs);
                }
                else
                {
                    // Every failure reply is reported as the supplier having associated objects;
                    // the exception text is not shown.
                    ChWinZalvovexMessageBox connectionException = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("No se pudo borrar, tiene otros objetos asociados."), InformMessageType.Information);
                    connectionException.Show();
                }
            }
            );
        }
        /// <summary>
        /// Only the Updated and New states count as changes. A null supplier, the Unchanged state
        /// set by the constructor, or any other state returns false.
        /// </summary>
        public Boolean HasDataChanged()
        {
            return objProveedorBCtl != null && 
                (objProveedorBCtl.PersistenceState == PersistenceStateEnum.Updated || objProveedorBCtl.PersistenceState == PersistenceStateEnum.New);
        }
        /// <summary>
        /// Lets the owner set the title directly, without reloading the supplier.
        /// </summary>
        internal void RefrescarTitulo(string titulo)
        {
            Titulo = titulo;
        }
        #endregion
    }
}
