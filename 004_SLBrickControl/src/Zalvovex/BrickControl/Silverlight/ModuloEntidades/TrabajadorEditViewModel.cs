/*
 * Edits a single worker record for a view and saves it through a chain of asynchronous service
 * calls, each answered on the UI thread. GrabarTrabajador trims the code and DNI, then checks the
 * code, the fiscal identifier and the social security number in turn. Each callback starts the
 * next call only when its check returns false. The last step sends an update or a write, chosen by
 * EstadoFormulario. Refresh and delete follow the same begin-and-callback pattern, and all of
 * these flows share the trabajadorBCtl field and report through handler fields that the view
 * assigns.
 */
using System.Windows;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using WCFBrickControlServices;
using System.Windows.Media;
using System;
using System.Windows.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using ClientEventArgs = Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.BrickControl.Presentation.Controls;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
   public class TrabajadorEditViewModel : ViewModelBase
   {
      #region MEMBERS

      /// <summary>
      /// The record being edited. CargarTrabajador and NuevoTrabajador replace it, and the write
      /// and update callbacks replace it with the copy the server returns.
      /// </summary>
      public TrabajadorBCtl trabajadorBCtl;
      /// <summary>
      /// Holds "Edicion" (set by CargarTrabajador) or "Creacion" (set by NuevoTrabajador), which
      /// selects the update or the write call at the end of the save chain. Any other value,
      /// including the null left by the constructor, starts no save call.
      /// </summary>
      public string EstadoFormulario;
      /// <summary>
      /// Stored by GrabarTrabajador so the write and update callbacks can call it later.
      /// </summary>
      private EventHandler ehTrabajadorGrabado;
      /// <summary>
      /// Stored by EliminarTrabajador for deleteTrabajadorBCtlCallback.
      /// </summary>
      private EventHandler ehTrabajadorEliminado;
      /// <summary>
      /// These handlers must be assigned before GrabarTrabajador runs, because the callbacks invoke
      /// them directly. ehCargarTrabajador is the only one checked for null.
      /// </summary>
      public EventHandler ehProcesoDespuesDeGrabar;
      public EventHandler ehCargarTrabajador;
      public EventHandler ehExisteIdentificadorFiscal;
      public EventHandler ehExisteNumeroSeguroSocial;
      public EventHandler ehExisteCodigo;
      private System.Windows.Media.ImageSource trabajadorImageSource;
      private Uri _uri;

      public enum SubPantallas { DatosGenerales, Telefonos, Observaciones, ImputacionCostos, ReconocimientMedico, Cursos, Listados, Imagenes, Archivos };
      #endregion MEMBERS

      #region PROPERTIES

      /// <summary>
      /// The getter returns an empty string if reading TrabajadorToString throws, for example when
      /// trabajadorBCtl is null. The setter writes trabajadorBCtl.Titulo, and the notification
      /// makes bindings re-read the getter.
      /// </summary>
      public string Titulo
      {
         get
         {
            try
            {
               return trabajadorBCtl.TrabajadorToString;
            }
            catch
            {
               return "";
            }
         }
         set
         {
            trabajadorBCtl.Titulo = value;
            OnPropertyChanged("Titulo");
         }
      }
      public System.Windows.Media.ImageSource TrabajadorImageSource
      {
         get
         {
            return trabajadorImageSource;
         }
         set
         {
            trabajadorImageSource = value;
            OnPropertyChanged("TrabajadorImageSource");
         }
      }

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
      #endregion PROPERTIES

      #region CONSTRUCTORS

      /// <summary>
      /// Generador de un objeto del tipo TrabajadorEditViewModel
      /// </summary>
      public TrabajadorEditViewModel()
      {
         // The record starts in the New state, so ExistenDatosSinGuardar returns true before
         // anything is loaded.
         trabajadorBCtl = new TrabajadorBCtl { PersistenceState = PersistenceStateEnum.New };
         UriImg = new Uri("/SolnoRen;component/Imagenes/General/info.png", UriKind.Relative);
      }
      #endregion CONSTRUCTORS

      #region METODOS

      public void EsperarCarga()
      {
         this.IsBusy = true;
      }

      public void CargaTerminada()
      {
         this.IsBusy = false;
      }


      #region PERSISTENCIA

      #region CREAR/ACTUALIZAR
      /// <summary>
      /// Sets the form to "Edicion", so a later save ends in UpdateTrabajadorBCtl. Raising Titulo
      /// refreshes the bound title for the new record.
      /// </summary>
      public void CargarTrabajador(TrabajadorBCtl trabajadorBCtl)
      {
         this.trabajadorBCtl = trabajadorBCtl;
         OnPropertyChanged("Titulo");

         // cargar trabajador en TrabajadorEditViewModel
         EstadoFormulario = "Edicion";
      }

      /// <summary>
      /// Sets the form to "Creacion", so a later save ends in WriteTrabajadorBCtl. Unlike the
      /// constructor, it does not set PersistenceState itself.
      /// </summary>
      public void NuevoTrabajador()
      {
         trabajadorBCtl = new TrabajadorBCtl();
         OnPropertyChanged("Titulo");
         EstadoFormulario = "Creacion";
      }

      /// <summary>
      /// First step of the save chain; the rest runs in callbacks after each server reply.
      /// </summary>
      public void GrabarTrabajador(EventHandler ehTrabajadorGrabado)
      {
         try
         {
            IsBusy = true;
            // Trim throws if the code or DNI is null. The catch then shows the message in an error
            // box, and no service call is made.
            this.trabajadorBCtl.TraOrdenM = trabajadorBCtl.TraOrdenM.Trim();
            this.trabajadorBCtl.DNI = trabajadorBCtl.DNI.Trim();
            this.ehTrabajadorGrabado = ehTrabajadorGrabado;
            // The reply goes to existsTrabajadorBCtlCallback. The record's Orden is sent along
            // with the code.
            BrickControlService.Begin("ExistsNewCodeTrabajador", existsTrabajadorBCtlCallback, null, trabajadorBCtl.TraOrdenM, trabajadorBCtl.Orden);
         }
         catch (Exception e1)
         {

            new ChWinZalvovexMessageBox(Translator.Translate("Error"), e1.Message,
                                   InformMessageType.Error,
                                   InformMessageButton.Ok).Show();
         }
      }

      /// <summary>
      /// A false reply means the code is free, so it moves on to the fiscal-identifier check. A
      /// true reply stops the chain and passes the code to ehExisteCodigo as the sender. A failed
      /// call sets MsgException instead of showing a box.
      /// </summary>
      void existsTrabajadorBCtlCallback(object sender, ClientEventArgs clientEventArgs)
      {
         UiThread.BeginInvoke(() =>
         {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
               if (!(bool)clientEventArgs.ReturnValue)
               {

                  BrickControlService.Begin("existsIdFiscalTrabajador", existsIdFiscalTrabajadorCallback, null, this.trabajadorBCtl.DNI, this.trabajadorBCtl.Orden);
               }
               else
               {
                  IsBusy = false;
                  ehExisteCodigo(this.trabajadorBCtl.TraOrdenM, clientEventArgs);
               }
            }
            else
            {
               IsBusy = false;
               MsgException = Translator.Translate("Error al grabar Proveedor");
            }
         });
      }

      /// <summary>
      /// Second step of the chain. A false reply moves on to the social security check; a true
      /// reply stops the chain through ehExisteIdentificadorFiscal.
      /// </summary>
      void existsIdFiscalTrabajadorCallback(object sender, ClientEventArgs clientEventArgs)
      {
       UiThread.BeginInvoke(() =>
         {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
               if (clientEventArgs.LoadResult<bool>() == false)
               {
                  // Trimming here, before the check, means both the value checked and the value
                  // saved are the trimmed one.
                  this.trabajadorBCtl.NroSeguridadSocial = trabajadorBCtl.NroSeguridadSocial.Trim();
                  BrickControlService.Begin("existsNroSeguridadSocial", existsNroSeguridadSocialCallback, null, this.trabajadorBCtl.NroSeguridadSocial, this.trabajadorBCtl.Orden);
               }
               else
               {
                  IsBusy = false;
                  ehExisteIdentificadorFiscal(sender, clientEventArgs);
               }
            }
            else
            {
               IsBusy = false;
               Exception error = clientEventArgs.ReturnValue as Exception;
               new ChWinZalvovexMessageBox(Translator.Translate("Error"), error.Message,
                                      InformMessageType.Error,
                                      InformMessageButton.Ok).Show();
            }
         });
      }

      /// <summary>
      /// Last check before saving. On a false reply it prepares the record and sends it; on a true
      /// reply it stops the chain through ehExisteNumeroSeguroSocial.
      /// </summary>
      void existsNroSeguridadSocialCallback(object sender, ClientEventArgs clientEventArgs)
      {
         UiThread.BeginInvoke(() =>
         {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
               if (clientEventArgs.LoadResult<bool>() == false)
               {
                  // Only a zero SituacionFamiliar or Formacion is replaced by Int32.MinValue;
                  // other values are sent unchanged.
                  if (trabajadorBCtl.SituacionFamiliar == 0) trabajadorBCtl.SituacionFamiliar = Int32.MinValue;
                  if (trabajadorBCtl.Formacion == 0) trabajadorBCtl.Formacion = Int32.MinValue;
                  // Only "\n" is removed, so "Calle 1\nPiso 2" becomes "Calle 1Piso 2", and any
                  // "\r" stays.
                  trabajadorBCtl.Domicilio = trabajadorBCtl.Domicilio.Replace("\n", "");
                  // The image is cleared on the local record too. RefrescarTrabajador later reads
                  // the record back through the call that includes its default image.
                  trabajadorBCtl.ImagenPorDefecto = null;
                  if (this.EstadoFormulario == "Edicion")
                     BrickControlService.Begin("UpdateTrabajadorBCtl", updateTrabajadorBCtlCallback, null, trabajadorBCtl);
                  if (this.EstadoFormulario == "Creacion")
                     BrickControlService.Begin("WriteTrabajadorBCtl", writeTrabajadorBCtlCallback, null, trabajadorBCtl);
               }
               else
               {
                  IsBusy = false;
                  ehExisteNumeroSeguroSocial(sender, clientEventArgs);
               }

            }
            else
            {
               IsBusy = false;
               Exception error = clientEventArgs.ReturnValue as Exception;
               new ChWinZalvovexMessageBox(Translator.Translate("Error"), error.Message,
                                      InformMessageType.Error,
                                      InformMessageButton.Ok).Show();
            }
         });
      }

      /// <summary>
      /// IsBusy is cleared first, so every outcome ends the busy state. On success, the server's
      /// BusinessResult.Other replaces the local record and both after-save handlers run, in order.
      /// </summary>
      void writeTrabajadorBCtlCallback(object sender, ClientEventArgs clientEventArgs)
      {
         UiThread.BeginInvoke(() =>
         {
            IsBusy = false;
            if (!(clientEventArgs.ReturnValue is Exception))
            {

               BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
               if (result.IsSuccess)
               {
                  // The "as" cast gives null if Other is not a TrabajadorBCtl, and the handlers
                  // then receive null.
                  trabajadorBCtl = result.Other as TrabajadorBCtl;
                  ehTrabajadorGrabado(trabajadorBCtl, clientEventArgs);
                  ehProcesoDespuesDeGrabar(trabajadorBCtl, clientEventArgs);
               }
               else
               {
                  // Looks for a field named "CodigoTrabajadorExist" in the business errors.
                  // Finding one reports it through ehExisteCodigo; otherwise all error messages go
                  // to MsgException.
                  bool existError = false;
                  foreach (BusinessError be in result.BusinessErrors)
                  {
                     foreach (FieldErrorPair fieldError in be.Fields)
                     {
                        if (fieldError.Name == "CodigoTrabajadorExist")
                        {
                           ehExisteCodigo(fieldError.Error, clientEventArgs);
                           existError = true;
                           // This break leaves only the inner loop, so ehExisteCodigo can fire
                           // once for each BusinessError that holds such a field.
                           break;
                        }
                     }
                  }
                  if (!existError)
                  {
                     IsBusy = false;
                     MsgException = result.getMessageErrors();
                  }
               }
            }
            else
            {
               Exception error = clientEventArgs.ReturnValue as Exception;
               new ChWinZalvovexMessageBox(Translator.Translate("Error"), error.Message,
                                      InformMessageType.Error,
                                      InformMessageButton.Ok).Show();
            }
         });
      }

      /// <summary>
      /// The update call returns the record itself rather than a BusinessResult, so no
      /// business-error scan is done here.
      /// </summary>
      void updateTrabajadorBCtlCallback(object sender, ClientEventArgs clientEventArgs)
      {
         UiThread.BeginInvoke(() =>
         {
            IsBusy = false;
            if (!(clientEventArgs.ReturnValue is Exception))
            {
               trabajadorBCtl = clientEventArgs.LoadResult<TrabajadorBCtl>();
               ehTrabajadorGrabado(trabajadorBCtl, clientEventArgs);
               ehProcesoDespuesDeGrabar(trabajadorBCtl, clientEventArgs);
            }
            else
            {
               Exception error = clientEventArgs.ReturnValue as Exception;
               new ChWinZalvovexMessageBox(Translator.Translate("Error"), error.Message,
                                      InformMessageType.Error,
                                      InformMessageButton.Ok).Show();
            }
         });
      }

      #endregion CREAR/ACTUALIZAR

      /// <summary>
      /// Rereads the record by its Orden. The result does not replace trabajadorBCtl here; it
      /// reaches the view only through ehCargarTrabajador.
      /// </summary>
      public void RefrescarTrabajador()
      {
         try
         {
            IsBusy = true;
            BrickControlService.Begin("ReadTrabajadorBCtlConImagenPorDefecto", readTrabajadorBCtlCallback, null, this.trabajadorBCtl.Orden);

         }
         catch (Exception e1)
         {

            new ChWinZalvovexMessageBox(Translator.Translate("Error"), e1.Message,
                                   InformMessageType.Error,
                                   InformMessageButton.Ok).Show();
         }
      }

      void readTrabajadorBCtlCallback(object sender, ClientEventArgs clientEventArgs)
      {
         UiThread.BeginInvoke(() =>
         {
            IsBusy = false;
            if (!(clientEventArgs.ReturnValue is Exception))
            {
               var trabajadorBCtl = clientEventArgs.LoadResult<TrabajadorBCtl>();

               if (ehCargarTrabajador != null)
                  ehCargarTrabajador(trabajadorBCtl, clientEventArgs);
            }
            else
            {
               // The error is read through LoadResult as a FaultException, not cast from
               // ReturnValue as in the save callbacks.
               FaultException error = clientEventArgs.LoadResult<FaultException>();
               new ChWinZalvovexMessageBox(Translator.Translate("Error"), error.Message,
                                      InformMessageType.Error,
                                      InformMessageButton.Ok).Show();
            }
         });
      }

      /// <summary>
      /// IsBusy is not set here, though the callback clears it. The image is cleared before the
      /// record is sent, as in the save chain.
      /// </summary>
      public void EliminarTrabajador(EventHandler ehTrabajadorEliminado)
      {
         try
         {
            this.ehTrabajadorEliminado = ehTrabajadorEliminado;
            this.trabajadorBCtl.ImagenPorDefecto = null;
            BrickControlService.Begin("DeleteTrabajadorBCtl", deleteTrabajadorBCtlCallback, null, trabajadorBCtl);

         }
         catch (Exception e1)
         {

            new ChWinZalvovexMessageBox(Translator.Translate("Error"), e1.Message,
                                   InformMessageType.Error,
                                   InformMessageButton.Ok).Show();
         }
      }

      void deleteTrabajadorBCtlCallback(object sender, ClientEventArgs clientEventArgs)
      {
         UiThread.BeginInvoke(() =>
         {
            IsBusy = false;
            if (!(clientEventArgs.ReturnValue is Exception))
            {
               ehTrabajadorEliminado(this.trabajadorBCtl, clientEventArgs);
            }
            else
            {
               // Any failed delete shows the fixed message about associated objects, whatever the
               // actual error was.
               new ChWinZalvovexMessageBox(Translator.Translate("Error"), Translator.Translate("No se pudo borrar, tiene otros objetos asociados."),
                                      InformMessageType.Error,
                                      InformMessageButton.Ok).Show();
            }
         });
      }

      #endregion PERSISTENCIA

      /// <summary>
      /// Returns true only for a record in the Modified or New state; a null record returns false.
      /// </summary>
      public bool ExistenDatosSinGuardar()
      {
         if (trabajadorBCtl != null
            && (trabajadorBCtl.PersistenceState == PersistenceStateEnum.Modified
            || trabajadorBCtl.PersistenceState == PersistenceStateEnum.New))
            return true;
         else
            return false;
      }

      /// <summary>
      /// Lets callers refresh the bound title after changing the record's fields directly, since
      /// those changes raise no Titulo notification here.
      /// </summary>
      internal void RefrescarTitulo()
      {
         OnPropertyChanged("Titulo");
      }
      #endregion METODOS
   }
}
