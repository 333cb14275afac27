 /*
  * Edits one CRM activity whose kind is given by the code "TAR", "LLA" or "EVE". The constructor
  * builds the general-data control for that code, plus a notes control and two attachment
  * controls, and places them as four tabs. On load, the control either asks the view model to read
  * an existing activity or builds a baseline CRMActividad linked to the owning CRM entity. The
  * save, refresh, new, delete and back actions (also keys F5–F8) check validity and pending
  * changes, and may ask Yes/No/Cancel before calling the view model. The view model's saved, read
  * and deleted events come back here to refill the tabs or to raise this control's own events, and
  * three flags set before each save tell the saved handler what to do next.
  */
 #region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using SlBrickControl.Imagenes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.CRM;
using Utility;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades
{   
   public partial class UcCRMActividadesEdit:UserControl,IUserControlManager
   {
      #region Variables

      #region Variables para validar.

      /// <summary>
      /// Dialog titles are translated once, when the control is constructed, and stored per
      /// instance.
      /// </summary>
      private string TITLE_CONFIRM = Translator.Translate("Confirmación");
      private string TITLE_INFO = Translator.Translate("Información");
      private string TITLE_ERROR = Translator.Translate("Error");

      /// <summary>
      /// This one prompt is shared by the refresh, new-activity and back-to-list actions, each with
      /// its own close handler.
      /// </summary>
      private string MESSAGE_CONFITM = Translator.Translate("¿Desea guardar los cambios antes de continuar?");
      private string MESSAGE_SAVE = Translator.Translate("Debe guardar los cambios");
      private string MESSAGE_DELETE = Translator.Translate("¿Desea eliminar la información de la actividad?");
      #endregion


      /// <summary>
      /// Taken from the XAML resource "ViewModel". The activity type, the new/existing flag and the
      /// baseline activity used for change detection all live here.
      /// </summary>
      private CRMActividadesEditViewModel vm;
      /// <summary>
      /// Only the one of these three that matches vm.TipoActividad is created, and the others stay
      /// null. Every later use therefore sits inside a switch on the same three codes.
      /// </summary>
      private UcCRMActividadesEditTareaGeneral ucCRMActividadesEditTareaGeneral;
      private UcCRMActividadesEditLlamadoGeneral ucCRMActividadesEditLlamadoGeneral;
      private UcCRMActividadesEditEventoGeneral ucCRMActividadesEditEventoGeneral;
      private UcCRMActividadesEditNotas ucCRMActividadesEditNotas;
      /// <summary>
      /// Two instances of the same attachment control, told apart by TipoAdjunto ("Imagen" or
      /// "Otros"). They sit at tab indices 2 and 3.
      /// </summary>
      private UcArchivosAdjuntos ucActividadTareaImagenesAdjuntas;
      private UcArchivosAdjuntos ucActividadTareaDocumentosAdjuntos;
            
      /// <summary>
      /// Tab indices follow the order in initTabTransitionControl: 0 general, 1 notes, 2 images, 3
      /// documents. The validation and refresh code relies on these numbers.
      /// </summary>
      private UcTabTransitionControl ucTabTransitionControl;

      /// <summary>
      /// Makes UserControl_Loaded run its setup only once, and lets regionalizar restyle only after
      /// that first load.
      /// </summary>
      private bool loaded;
      /// <summary>
      /// Post-save intent flags, written by the private guardarActividad overload and read by
      /// ViewModel_SavedCRMActividad. isClosing wins over isRestarting, and isReloading matters
      /// only when neither is set.
      /// </summary>
      private bool isClosing;
      private bool isRestarting;
      private bool isReloading;
      /// <summary>
      /// The last item picked in the new-activity menu. Its Name (a type code) is what
      /// NewCRMActividad passes on.
      /// </summary>
      private Infragistics.Controls.Menus.XamMenuItem xamMenuItemSelected;
      #endregion

      #region Eventos.

      /// <summary>
      /// The sender of this event is the saved CRMActividad, not this control. The EventArgs are
      /// always null.
      /// </summary>
      public event EventHandler<EventArgs> SavedCRMActividad;
      /// <summary>
      /// Raised with the chosen type code string as sender, so the host can open a fresh editor of
      /// that kind.
      /// </summary>
      public event EventHandler<RoutedEventArgs> NewCRMActividad;
      /// <summary>
      /// Raised with the deleted CRMActividad as sender, just before ClosedCRMActividad.
      /// </summary>
      public event EventHandler<EventArgs> DeletedCRMActividad;
      /// <summary>
      /// Raised with this control as sender. Closing the screen is left to whoever handles it.
      /// </summary>
      public event EventHandler<RoutedEventArgs> ClosedCRMActividad;

      #endregion

      # region Constructores

      public UcCRMActividadesEdit (bool isNuevaActividad,string tipoActividad,long idActividad,string crmTipoEntidad,object crmEntidad)
      {
         InitializeComponent();

         // The view model must be set up before any handler runs, because every handler reports
         // exceptions through vm.InformException.
         vm = (CRMActividadesEditViewModel) Resources["ViewModel"];
         vm.init(Dispatcher,ScreenId);
         vm.IsNuevaActividad = isNuevaActividad;
         vm.TipoActividad = tipoActividad;
         vm.IdActividad = idActividad;
         vm.CRMEntidad = crmEntidad;
         vm.CRMTipoEntidad = crmTipoEntidad;
         // These subscriptions must exist before Loaded calls vm.loadActividad, or the read result
         // would never reach the tabs.
         vm.SavedCRMActividad += ViewModel_SavedCRMActividad;
         vm.ReadedCRMActividad += ViewModel_ReadedCRMActividad;
         vm.DeletedCRMActividad +=  ViewModel_DeletedCRMActividad;

         // Builds the general-data control for the type code. Each one receives the entity object
         // in IdCrmEntidad and the entity type string in CrmEntidad. Its ChangedDescription event
         // updates the header description.
         switch (vm.TipoActividad)
         {
            case "TAR":
               ucCRMActividadesEditTareaGeneral = new UcCRMActividadesEditTareaGeneral();
               ucCRMActividadesEditTareaGeneral.regionalizar();
               ucCRMActividadesEditTareaGeneral.ChangedDescription += ucCRMActividadesEditGeneral_ChangedDescription;
               ucCRMActividadesEditTareaGeneral.IdCrmEntidad = crmEntidad;
               ucCRMActividadesEditTareaGeneral.CrmEntidad = crmTipoEntidad;

               break;

            case "LLA":
               ucCRMActividadesEditLlamadoGeneral = new UcCRMActividadesEditLlamadoGeneral();
               ucCRMActividadesEditLlamadoGeneral.regionalizar();
               ucCRMActividadesEditLlamadoGeneral.ChangedDescription += ucCRMActividadesEditGeneral_ChangedDescription;
               ucCRMActividadesEditLlamadoGeneral.IdCrmEntidad = crmEntidad;
               ucCRMActividadesEditLlamadoGeneral.CrmEntidad = crmTipoEntidad;

               break;

            case "EVE":
               ucCRMActividadesEditEventoGeneral = new UcCRMActividadesEditEventoGeneral();
               ucCRMActividadesEditEventoGeneral.regionalizar();
               ucCRMActividadesEditEventoGeneral.ChangedDescription += ucCRMActividadesEditGeneral_ChangedDescription;
               ucCRMActividadesEditEventoGeneral.IdCrmEntidad = crmEntidad;
               ucCRMActividadesEditEventoGeneral.CrmEntidad = crmTipoEntidad;

               break;
         }

         // Notes and both attachment controls are created for every type. Both attachment controls
         // share the wait handlers, which toggle vm.IsBusy.
         ucCRMActividadesEditNotas = new UcCRMActividadesEditNotas();
         ucCRMActividadesEditNotas.regionalizar();
         ucActividadTareaImagenesAdjuntas = new UcArchivosAdjuntos("CRMACTIVIDAD");
         ucActividadTareaImagenesAdjuntas.EmpezarAnimacionEspera += ucArchivoAdjunto_EmpezarAnimacionEspera;
         ucActividadTareaImagenesAdjuntas.TerminarAnimacionEspera += ucArchivoAdjunto_TerminarAnimacionEspera;
         ucActividadTareaImagenesAdjuntas.TipoAdjunto = "Imagen";
         ucActividadTareaDocumentosAdjuntos =new UcArchivosAdjuntos("CRMACTIVIDAD");
         ucActividadTareaDocumentosAdjuntos.EmpezarAnimacionEspera += ucArchivoAdjunto_EmpezarAnimacionEspera;
         ucActividadTareaDocumentosAdjuntos.TerminarAnimacionEspera += ucArchivoAdjunto_TerminarAnimacionEspera;
         ucActividadTareaDocumentosAdjuntos.TipoAdjunto = "Otros";
         
         // Must run after the child controls exist, because it adds them as tab contents.
         initTabTransitionControl();

         loaded = false;
         isClosing = false;
         isRestarting = false;
         isReloading = false;
      }

      #endregion

      # region Manejadores de eventos

      private void UserControl_Loaded (object sender,RoutedEventArgs e)
      {
         try
         {
            // Loaded can be raised again when the control re-enters the visual tree. Without this
            // guard the menu would be rebuilt and a new baseline would overwrite the user's one.
            if(loaded)
               return;

            loaded = true;
            // Called after loaded is set, because regionalizar does nothing while loaded is false.
            regionalizar();

            if(!vm.IsNuevaActividad)
            {
               // The read result arrives later through ViewModel_ReadedCRMActividad, which fills
               // the tabs.
               vm.loadActividad();
            }
            else
            {
               // For a new activity this object is the baseline that existenCambiosPorConfirmar
               // compares against. It is assigned to the current user's Codigo.
               vm.CRMActividadInicial = new CRMActividad()
               {
                  Asignada = ((Zalvovex.Renrerix.Core.Seguridad.Usuario) BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo,
               };

               // Links the baseline to the owning entity. For CUENTA and OPORTUNIDAD, the first
               // contact flagged as principal becomes IdContacto; if none is flagged, IdContacto
               // is left unset. Any other entity type string adds no link.
               switch(vm.CRMTipoEntidad)
               {
                  case "CONTACTO":
                     vm.CRMActividadInicial.IdContacto = ((CrmContacto) vm.CRMEntidad).Codigo;
                     break;

                  case "CUENTA":
                     vm.CRMActividadInicial.IdCuenta = ((CrmCuentas) vm.CRMEntidad).Codigo;
                     foreach(var item in ((CrmCuentas) vm.CRMEntidad).Contactos)
                     {
                        if(item.PrincipalContacto)
                        {
                           vm.CRMActividadInicial.IdContacto = item.IdContacto;
                           break;
                        }
                     }
                     break;

                  case "OPORTUNIDAD":
                     vm.CRMActividadInicial.IdOportunidad = ((CrmOportunidades) vm.CRMEntidad).IdOportunidad;
                     foreach(var item in ((CrmOportunidades) vm.CRMEntidad).Contactos)
                     {
                        if(item.Principal)
                        {
                           vm.CRMActividadInicial.IdContacto = item.IdContacto;
                           break;
                        }
                     }
                     break;

               }

               // Only the event editor has a participant list. For a new activity it is loaded
               // with null.
               if(vm.TipoActividad == "EVE")
                  ucCRMActividadesEditEventoGeneral.loadParticipantes(null);

               // A new activity has no stored notes or attachments, so the grids start empty
               // instead of being loaded from an activity.
               ucCRMActividadesEditNotas.loadEmptyGrid();
               ucActividadTareaImagenesAdjuntas.ResetGrid(null);
               ucActividadTareaDocumentosAdjuntos.ResetGrid(null);
            }

            // Attaches the left-click menu to buttonNueva. The loaded guard above means this
            // happens once.
            crearMenuContextualNuevaActividad();
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      public void initTabTransitionControl ()
      {
         try
         {
            // Animation type, duration and on/off come from the ScreenManager singleton.
            ucTabTransitionControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,ScreenManager.Instance.AnimacionEdicionTabsTiempo,ScreenManager.Instance.AnimacionesHabilitadas);

            // The general tab is added first, so it gets index 0.
            switch(vm.TipoActividad)
            {
               case "TAR":
                  ucTabTransitionControl.addTab(Translator.Translate("Datos Generales"),"datosGenerales.png",ucCRMActividadesEditTareaGeneral);
                  break;

               case "LLA":
                  ucTabTransitionControl.addTab(Translator.Translate("Datos Generales"),"datosGenerales.png",ucCRMActividadesEditLlamadoGeneral);
                  break;

               case "EVE":
                  ucTabTransitionControl.addTab(Translator.Translate("Datos Generales"),"datosGenerales.png",ucCRMActividadesEditEventoGeneral);
                  break;
            }

            ucTabTransitionControl.addTab(Translator.Translate("Notas"),"presupuestos.png",ucCRMActividadesEditNotas);
            ucTabTransitionControl.addTab(Translator.Translate("Imágenes"),"imagenesAdjuntas.png",ucActividadTareaImagenesAdjuntas);
            ucTabTransitionControl.addTab(Translator.Translate("Documentos"),"documentosAdjuntos.png",ucActividadTareaDocumentosAdjuntos);

            // Shows the general tab and calls apagarTab on images and documents. The saved and
            // read handlers later call prenderTab on the same indices 2 and 3.
            ucTabTransitionControl.mostrarTab(0);
            ucTabTransitionControl.apagarTab(2);
            ucTabTransitionControl.apagarTab(3);

            LayoutContent.Children.Add(ucTabTransitionControl);
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void UserControl_KeyUp (object sender,KeyEventArgs e)
      {
         try
         {
            // Shortcut keys: F5 refresh, F6 save, F7 delete, F8 back to list. The handlers are
            // called with null sender and arguments, which they do not read.
            switch(e.Key)
            {
               case Key.F5:
                  buttonRefresh_Click(null,null);
                  break;

               case Key.F6:
                  buttonSave_Click(null,null);
                  break;

               case Key.F7:
                  buttonEliminar_Click(null,null);
                  break;

               case Key.F8:

                  buttonListado_Click(null,null);
                  break;

              
            }
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      # endregion

      # region Guardado y Modificación

      private void buttonSave_Click (object sender,RoutedEventArgs e)
      {
         guardarActividad();
      }

      /// <summary>
      /// Validates first, and saves only when something differs from the baseline, so saving an
      /// unchanged activity does nothing. On failure, isValidActividad has already shown and marked
      /// the failing tab.
      /// </summary>
      public void guardarActividad ()
      {
         try
         {
            string errorEventoMessage;
            if(isValidActividad(out errorEventoMessage))
            {
               if(existenCambiosPorConfirmar())
               {
                  guardarActividad(false,false,false);
               }
            }
            else
            {
               // Only an event adds a message box. Example: an event with no participants that
               // fails validation gets the tab 0 error and also the "at least one participant"
               // dialog.
               if(vm.TipoActividad =="EVE" && !String.IsNullOrWhiteSpace(errorEventoMessage))
               {
                  new ChWinZalvovexMessageBox(TITLE_ERROR,errorEventoMessage,InformMessageType.Error).Show();
               }
            }

         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void guardarActividad (bool isClosing,bool isRestarting, bool isReloading)
      {
         // These flags stay set until the next save call, so every save path must pass all three
         // explicitly.
         this.isClosing = isClosing;
         this.isRestarting = isRestarting;
         this.isReloading = isReloading;

         // The result arrives through ViewModel_SavedCRMActividad.
         vm.guardarCRMActividad(screenToObject());
      }

      private void ViewModel_SavedCRMActividad (object sender,EventArgs e)
      {
         try
         {
            // The view model sends the saved activity as the sender.
            CRMActividad actividad = sender as CRMActividad;

            // Raised before closing or restarting, so listeners see the save even when this editor
            // is about to go away.
            if(SavedCRMActividad != null)
            {
               SavedCRMActividad(actividad,null);
            }

            if(isClosing)
            {
               closeActividadEdit();
            }
            else if(isRestarting)
            {
               restartActividadesEdit();
            }
            else
            {
               // When staying open, the header becomes the saved Asunto, and notes and attachments
               // are reloaded from the saved copy.
               vm.Descripcion = actividad.Asunto;

               ucCRMActividadesEditNotas.objectToScreen(actividad);
               ucActividadTareaImagenesAdjuntas.LoadGrid(actividad);
               ucActividadTareaDocumentosAdjuntos.LoadGrid(actividad);

               // Once the activity has been saved, the images and documents tabs get prenderTab.
               ucTabTransitionControl.prenderTab(2);
               ucTabTransitionControl.prenderTab(3);

               switch(vm.TipoActividad)
               {
                  case "TAR":
                     ucCRMActividadesEditTareaGeneral.setImagenPorDefecto(actividad.ImagenPorDefecto);
                     break;

                  case "LLA":
                     ucCRMActividadesEditLlamadoGeneral.setImagenPorDefecto(actividad.ImagenPorDefecto);
                     break;

                  case "EVE":
                     ucCRMActividadesEditEventoGeneral.setImagenPorDefecto(actividad.ImagenPorDefecto);
                     ucCRMActividadesEditEventoGeneral.loadParticipantes(actividad.Contactos);
                     break;
               }

               // Set only by the refresh prompt's Yes path, so after such a save the user is
               // returned to the general tab.
               if(isReloading)
               {
                  ucTabTransitionControl.mostrarTab(0);
               }
            }

            // Cleared on every successful path, including close and restart.
            vm.IsBusy = false;
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }


      }

      /// <summary>
      /// Debe chequear si el screen es valido.
      /// </summary>
      /// <returns>true si el screen es valido.</returns>
      private bool isValidActividad (out string errorEvento)
      {
         // Earlier marks are cleared so that only the first failing tab of this run is marked. The
         // checks run in order: general, notes, images, documents.
         ucTabTransitionControl.ClearTabErrors();
         errorEvento = string.Empty;
         bool valid = false;
         int tabNro = 0;
         string tabError = string.Empty;

         // errorEvento is filled only for an event whose general data is invalid and has zero
         // participants. In every other case it stays empty.
         switch(vm.TipoActividad)
         {
            case "TAR":
               valid = ucCRMActividadesEditTareaGeneral.isValid();
               break;

            case "LLA":
               valid = ucCRMActividadesEditLlamadoGeneral.isValid();
               break;

            case "EVE":
               valid = ucCRMActividadesEditEventoGeneral.isValid();

               // Verificar si hay algún participante para notificar de ser necesario fuera de la tab.
               if(!valid && ucCRMActividadesEditEventoGeneral.getCantidadParticipantes() == 0)
               {
                  errorEvento = Translator.Translate("El evento debe tener al menos un participante.");
               }

               break;
         }

         // Each else-if both tests and assigns valid, so checking stops at the first failure.
         // Example: if the notes are invalid and the images also have errors, tab 1 is shown with
         // "Error en Notas" and the images are never checked.
         if(!valid)
         {
            tabNro = 0;
            tabError = Translator.Translate("Existen campos obligatorios sin completar");
         }
         else if(!(valid = ucCRMActividadesEditNotas.isValidNotasAsociadas()))
         {
            tabNro = 1;
            tabError = Translator.Translate("Error en Notas");
         }
         else if(!(valid = !ucActividadTareaImagenesAdjuntas.HasDataError()))
         {
            tabNro = 2;
            tabError = Translator.Translate("Error en Imágenes");
         }
         else if(!(valid = !ucActividadTareaDocumentosAdjuntos.HasDataError()))
         {
            tabNro = 3;
            tabError = Translator.Translate("Error en Documentos");
         }

         if(!valid)
         {
            // Brings the failing tab into view before marking it, so the user sees why nothing was
            // saved.
            ucTabTransitionControl.mostrarTab(tabNro);
            ucTabTransitionControl.SetTabError(tabNro,tabError);
         }

         return valid;
      }

      /// <summary>
      /// Debe chequear si hay cambios por confirmar en el documento.
      /// </summary>
      /// <returns>true si hay cambios por confirmar.</returns>
      public bool existenCambiosPorConfirmar ()
      {
         // With no baseline, for example before an existing activity has been read, this reports
         // no changes, so close, new and refresh act without asking.
         if(vm.CRMActividadInicial != null)
         {
            // Starts as true, so a type code matched by no case counts as modified.
            bool thereAreModifications = true;

            switch(vm.TipoActividad)
            {
               case "TAR":
                  thereAreModifications = ucCRMActividadesEditTareaGeneral.existenCambiosPorConfirmar(vm.CRMActividadInicial,vm.IsNuevaActividad);
                  break;

               case "LLA":
                  thereAreModifications = ucCRMActividadesEditLlamadoGeneral.existenCambiosPorConfirmar(vm.CRMActividadInicial,vm.IsNuevaActividad);
                  break;

               case "EVE":
                  thereAreModifications = ucCRMActividadesEditEventoGeneral.existenCambiosPorConfirmar(vm.CRMActividadInicial,vm.IsNuevaActividad);
                  break;
            }
            // Short-circuit OR: once one part reports a change, the remaining controls are not
            // asked.
            return	  thereAreModifications ||
                     ucCRMActividadesEditNotas.existenCambiosPorConfirmar() ||
                     ucActividadTareaImagenesAdjuntas.HasDataChanged() ||
                     ucActividadTareaDocumentosAdjuntos.HasDataChanged();
         }

         return false;
      }


      private CRMActividad screenToObject ()
      {
         // A fresh object is built on every save. Only an existing activity gets its id from the
         // baseline, so a new one keeps the default id.
         CRMActividad actividad = new CRMActividad();

         if(!vm.IsNuevaActividad)
         {
            actividad.IdActividad = vm.CRMActividadInicial.IdActividad;
         }

         switch(vm.TipoActividad)
         {
            case "TAR":
               ucCRMActividadesEditTareaGeneral.screenToObject(actividad);
               break;
            case "LLA":
               ucCRMActividadesEditLlamadoGeneral.screenToObject(actividad);
               break;
            case "EVE":
               ucCRMActividadesEditEventoGeneral.screenToObject(actividad);
               break;
         }

         ucCRMActividadesEditNotas.screenToObject(actividad);
         // The attachment lists come from the grids' DataSource. The as cast yields null if the
         // source is not a BusinessContainer<CRMActividadArchivo>.
         actividad.Imagenes = ucActividadTareaImagenesAdjuntas.DataSource as Zalvovex.Renrerix.Core.BusinessContainer<CRMActividadArchivo>;
         actividad.Archivos = ucActividadTareaDocumentosAdjuntos.DataSource as Zalvovex.Renrerix.Core.BusinessContainer<CRMActividadArchivo>;

         return actividad;
      }

      #endregion

      # region Refresh

      private void buttonRefresh_Click (object sender,RoutedEventArgs e)
      {
         try
         {
            // Refresh does nothing for a new activity, since there is nothing stored to reread.
            if(!vm.IsNuevaActividad)
            {
               if(!existenCambiosPorConfirmar())
               {
                  vm.loadActividad();
               }
               else
               {
                  // Edits that fail validation are discarded by reloading without a prompt. Only
                  // valid edits trigger the Yes/No/Cancel prompt, with the second button focused.
                  string errorEventoMessage;
                  if(isValidActividad(out errorEventoMessage))
                  {
                     var ms = new ChWinZalvovexMessageBox(TITLE_CONFIRM,MESSAGE_CONFITM,InformMessageType.QUESTION,InformMessageButton.YESNOCANCEL,ChWinZalvovexMessageBox.FocusButton.SECOND);
                     ms.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedRefresh;
                     ms.Show();
                  }
                  else
                     vm.loadActividad();
               }
            }
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void OnMessageBoxClosedRefresh (MessageBoxResult result)
      {
         try
         {
            switch(result)
            {
               case MessageBoxResult.Yes:
                  // Saves with isReloading, so the saved handler goes back to tab 0 instead of
                  // rereading.
                  guardarActividad(false,false,true);
                  break;
               case MessageBoxResult.No:
                  // No discards the edits and rereads the activity from the view model.
                  vm.loadActividad();
                  break;
               case MessageBoxResult.Cancel:
                  this.Focus();
                  break;
            }
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void ViewModel_ReadedCRMActividad (object sender,EventArgs e)
      {
         // The sender is the loaded activity. A null sender leaves the screen unchanged.
         CRMActividad actividad = sender as CRMActividad;
         if(actividad != null)
         {
            switch(vm.TipoActividad)
            {
               case "TAR":
                  ucCRMActividadesEditTareaGeneral.objectToScreen(actividad);
                  break;

               case "LLA":
                  ucCRMActividadesEditLlamadoGeneral.objectToScreen(actividad);
                  break;

               case "EVE":
                  ucCRMActividadesEditEventoGeneral.objectToScreen(actividad);
                  break;
            }

            // The notes and attachment grids are filled for every type, after the general tab.
            ucCRMActividadesEditNotas.objectToScreen(actividad);
            ucActividadTareaImagenesAdjuntas.LoadGrid(actividad); 
            ucActividadTareaDocumentosAdjuntos.LoadGrid(actividad);

            // Returns to the general tab, clears validation marks from the previous state and
            // calls prenderTab on tabs 2 and 3, the same as after a save.
            ucTabTransitionControl.mostrarTab(0);
            ucTabTransitionControl.ClearTabErrors();
            ucTabTransitionControl.prenderTab(2);
            ucTabTransitionControl.prenderTab(3);

            switch(vm.TipoActividad)
            {
               case "TAR":
                  ucCRMActividadesEditTareaGeneral.setImagenPorDefecto(actividad.ImagenPorDefecto);
                  break;

               case "LLA":
                  ucCRMActividadesEditLlamadoGeneral.setImagenPorDefecto(actividad.ImagenPorDefecto);
                  break;

               case "EVE":
                  ucCRMActividadesEditEventoGeneral.setImagenPorDefecto(actividad.ImagenPorDefecto);
                  break;
            }
         }
      }

      #endregion
      # region Nueva actividad

      /// <summary>
      /// Builds the left-click menu on the new-activity button. Each item's Name is a type code,
      /// and all items share one click handler.
      /// </summary>
      private void crearMenuContextualNuevaActividad ()
      {
         ContextMenuManager manager = new ContextMenuManager()
         {
            OpenMode = OpenMode.LeftClick,
            ModifierKeys = System.Windows.Input.ModifierKeys.None
         };

         ContextMenuService.SetManager(buttonNueva,manager);

         var cm = new XamContextMenu();

         manager.ContextMenu = cm;
         XamMenuItem xamMenuItem;

         xamMenuItem = new XamMenuItem()
         {
            Name = "TAR",
            Header = Translator.Translate("Tarea"),
            Icon = ImageManager.Instance.crearImagen(@"CRM/Actividades/Task.png"),
         };
         xamMenuItem.Click += xamMenuItem_Click;
         cm.Items.Add(xamMenuItem);

         xamMenuItem = new XamMenuItem()
         {
            Name = "LLA",
            Header = Translator.Translate("Llamado"),
            Icon = ImageManager.Instance.crearImagen(@"CRM/Actividades/Call.png"),
         };
         xamMenuItem.Click += xamMenuItem_Click;
         cm.Items.Add(xamMenuItem);

         xamMenuItem = new XamMenuItem()
         {
            Name = "EVE",
            Header = Translator.Translate("Evento"),
            Icon = ImageManager.Instance.crearImagen(@"CRM/Actividades/Event.png"),
         };
         xamMenuItem.Click += xamMenuItem_Click;
         cm.Items.Add(xamMenuItem);
      }

      void xamMenuItem_Click (object sender,EventArgs e)
      {
         // Stored first, because the save-then-restart path reads it later, from the saved
         // handler.
         this.xamMenuItemSelected = sender as XamMenuItem;

         // With no pending changes, the host is asked for a new editor immediately. Otherwise the
         // user must choose.
         if(!existenCambiosPorConfirmar())
         {
            restartActividadesEdit();
         }
         else
         {
            var ms = new ChWinZalvovexMessageBox(TITLE_CONFIRM,MESSAGE_CONFITM,InformMessageType.QUESTION,InformMessageButton.YESNOCANCEL,ChWinZalvovexMessageBox.FocusButton.SECOND);
            ms.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedNueva;
            ms.Show();
         }
      }

      private void OnMessageBoxClosedNueva (MessageBoxResult result)
      {
         try
         {
            switch(result)
            {
               case MessageBoxResult.Yes:
                  string errorEventoMessage;
                  // Yes saves with isRestarting, so the new editor is requested only after the
                  // save succeeds. If validation fails, the user stays on this activity with the
                  // errors shown.
                  if(isValidActividad(out errorEventoMessage))
                  {
                     guardarActividad(false,true,false);
                  }
                  else
                  {
                     if(vm.TipoActividad =="EVE" && !String.IsNullOrWhiteSpace(errorEventoMessage))
                     {
                        new ChWinZalvovexMessageBox(TITLE_ERROR,errorEventoMessage,InformMessageType.Error).Show();
                     }
                  }
                  break;
               case MessageBoxResult.No:
                  // No discards the edits and requests the new editor.
                  restartActividadesEdit();
                  break;
               case MessageBoxResult.Cancel:
                  this.Focus();
                  break;
            }
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void restartActividadesEdit ()
      {
         // This control does not rebuild itself. It raises NewCRMActividad with the chosen item's
         // Name and leaves the rest to the host.
         if(xamMenuItemSelected != null)
         {
            if(NewCRMActividad != null)
            {
               NewCRMActividad(this.xamMenuItemSelected.Name, null);
            }
         }
      }

      # endregion

      # region Eliminar

      private void buttonEliminar_Click (object sender,RoutedEventArgs e)
      {
         try
         {
            // A new activity with no changes is simply closed. Every other case goes through a
            // Yes/No confirmation with no default button.
            if(vm.IsNuevaActividad && !existenCambiosPorConfirmar())
            {
               closeActividadEdit();
            }
            else
            {
               var ms = new ChWinZalvovexMessageBox(TITLE_CONFIRM,MESSAGE_DELETE,InformMessageType.QUESTION,InformMessageButton.YESNO,ChWinZalvovexMessageBox.FocusButton.NONE);
               ms.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedEliminar;
               ms.Show();
            }
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }

      }

      private void OnMessageBoxClosedEliminar (MessageBoxResult result)
      {
         try
         {
            switch(result)
            {
               case MessageBoxResult.Yes:
                  // For a new activity, Yes only closes, since nothing is stored. For an existing
                  // one, the result comes back through ViewModel_DeletedCRMActividad.
                  if(vm.IsNuevaActividad)
                  {
                     closeActividadEdit();
                  }
                  else
                  {
                     vm.borrarActividadActual();
                  }
                  break;

               case MessageBoxResult.No:
                  this.Focus();
                  break;
            }
            // Focus is restored after any answer, including after the Yes path.
            this.Focus();
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void ViewModel_DeletedCRMActividad (object sender,EventArgs e)
      {
         try
         {
            if(DeletedCRMActividad != null)
            {
               // Listeners are told about the deletion before the editor asks to be closed.
               DeletedCRMActividad(sender as CRMActividad,null);
            }

            closeActividadEdit();
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      # endregion

      # region Cerrar

      private void buttonListado_Click (object sender,RoutedEventArgs e)
      {
         try
         {
            // Back to the list. With no pending changes the editor closes at once; otherwise it
            // asks Yes/No/Cancel.
            if(!existenCambiosPorConfirmar())
            {
               closeActividadEdit();
            }
            else
            {
               var ms = new ChWinZalvovexMessageBox(TITLE_CONFIRM,MESSAGE_CONFITM,InformMessageType.QUESTION,InformMessageButton.YESNOCANCEL,ChWinZalvovexMessageBox.FocusButton.SECOND);
               ms.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosedVolver;
               ms.Show();
            }
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void OnMessageBoxClosedVolver (MessageBoxResult result)
      {
         try
         {
            switch(result)
            {
               case MessageBoxResult.Yes:
                  string errorEventoMessage;
                  if(isValidActividad(out errorEventoMessage))
                  {
                     // Yes saves with isClosing, so the close happens in the saved handler and
                     // only if the save completes.
                     guardarActividad(true,false,false);
                  }
                  else
                  {
                     if(vm.TipoActividad =="EVE" && !String.IsNullOrWhiteSpace(errorEventoMessage))
                     {
                        new ChWinZalvovexMessageBox(TITLE_ERROR,errorEventoMessage,InformMessageType.Error).Show();
                     }
                  }
                  break;
               case MessageBoxResult.No:
                  // No closes and drops the edits.
                  closeActividadEdit();
                  break;
               case MessageBoxResult.Cancel:
                  this.Focus();
                  break;
            }
         }
         catch(Exception ex)
         {
            vm.InformException = ex;
         }
      }

      private void closeActividadEdit ()
      {
         if(ClosedCRMActividad != null)
         {
            // Closing means raising this event. The host must remove the control.
            ClosedCRMActividad(this,null);
         }
      }

      public void setDesactivarRegresar ()
      {
         // Only sets vm.EnabledRegresar to false.
         vm.EnabledRegresar = false;
      }

      #endregion

      # region Métodos para datos generales
      private void ucCRMActividadesEditGeneral_ChangedDescription (object sender,EventArgs e)
      {
         // The sender is the new description text. Blank or null text falls back to
         // vm.DESCRIPCION_VACIA.
         var strDescription = !string.IsNullOrWhiteSpace(sender as string) ? sender as string : vm.DESCRIPCION_VACIA;
         // Existing activities with a positive id get the id appended. Example: "Reunión" with
         // IdActividad 42 becomes "Reunión [42]". A new activity shows the text alone.
         vm.Descripcion = (!vm.IsNuevaActividad && vm.IdActividad > 0) ? strDescription + " [" + vm.IdActividad.ToString() + "]" : strDescription;
         
      }

      # endregion

      #region Manejadores de eventos de Archivos Adjuntos
      /// <summary>
      /// Shared by both attachment controls. It marks the view model busy while an attachment
      /// operation runs.
      /// </summary>
      private void ucArchivoAdjunto_EmpezarAnimacionEspera (object sender,EventArgs e)
      {
         vm.IsBusy = true;
      }
      private void ucArchivoAdjunto_TerminarAnimacionEspera (object sender,EventArgs e)
      {
         vm.IsBusy = false;
      }

      #endregion
      
		/// <summary>
		/// Releases nothing and reports success to the IUserControlManager caller.
		/// </summary>
		public bool Dispose()
		{
			return true;
		}

		#region IUserControlManager Members

		public string getName()
		{
			return Name;
		}

      public void regionalizar()
      {
         // Before the first load this does nothing. UserControl_Loaded calls it again once loaded
         // is true.
         if(loaded)
            EstilizarPantalla();
      }

      public void EstilizarPantalla()
      {
         // Restyles every control reachable from this control's Content.
         Estilizar.recorrerControles(Content);
      }

		#endregion



      /// <summary>
      /// Read once, in the constructor, when it is passed to vm.init.
      /// </summary>
      public string ScreenId
      {
         get;
         set;
      }
   }
}
