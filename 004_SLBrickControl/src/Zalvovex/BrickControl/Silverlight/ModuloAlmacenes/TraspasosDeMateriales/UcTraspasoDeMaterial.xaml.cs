/*
 * Hosts a list screen and an edit screen for material transfers inside one tile, switching between
 * them through a transition control with two slots. On first load it builds the list, puts it in
 * slot 0 with a placeholder object in slot 1, and adds the transition control to the first tile's
 * grid. A request to create or edit, from the list or the editor, builds a fresh editor into slot
 * 1 and shows it, and closing the editor steps back to the list. Save and delete events from the
 * editor update the list, and the view model's header text follows whichever form is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Infragistics.Controls.Layouts;

using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales
{
    public partial class UcTraspasoDeMaterial : UserControl, IUserControlManager
    {
        #region Propiedades

        public String ScreenId { get; set; }

        /// <summary>
        /// Records which of the two forms is showing, updated on each switch.
        /// </summary>
        enum ActiveForm
        {
            List,
            Edit
        }

        private String TITLE_LIST = Utility.Translator.Translate("Listado de Traspasos de Materiales");
        private String TITLE_EDIT = Utility.Translator.Translate("Traspaso de Materiales");
        private String TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private String MESSAGE_CONFITM = Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?");

        ZalvovexTransitionControl transitionControl;

        private TraspasoDeMaterialViewModel vm;
        private UcTraspasoDeMaterialList ucTraspasoDeMaterialList;

        private UcTraspasoDeMaterialEdit ucTraspasoDeMaterialEdit;
        
        private ActiveForm activeForm;

        private Boolean isLoaded;
        private Boolean isClosing = false;
        #endregion

        #region Constructor

        public UcTraspasoDeMaterial()
        {
            InitializeComponent();
            // The view model is the instance declared in the control's XAML resources, so this
            // code and the bindings work on the same object.
            vm = (TraspasoDeMaterialViewModel)Resources["ViewModel"];

            transitionControl = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
            isLoaded = false;
        }
        #endregion

        #region Eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree, and this guard
                // keeps the list from being rebuilt and its handlers from being attached twice.
                if (isLoaded)
                {
                    return;
                }
                isLoaded = true;
                // This runs after isLoaded is set because regionalizar does nothing while the flag
                // is false.
                regionalizar();

                ucTraspasoDeMaterialList = new UcTraspasoDeMaterialList(ScreenId);
                ucTraspasoDeMaterialList.OnCreateNew += ucTraspasoDeMaterialList_OnCreateNew;
                ucTraspasoDeMaterialList.OnEditSelected += ucTraspasoDeMaterialList_OnEditSelected;

                vm.init(Dispatcher, ScreenId);
                activeForm = ActiveForm.List;
                vm.TraspasosHeader = TITLE_LIST;
                transitionControl.addItem(ucTraspasoDeMaterialList);
                // The placeholder reserves slot 1 so that showTraspasoDeMaterialEdit can replace
                // it with setItemAt(1, ...) and the list stays in slot 0.
                transitionControl.addItem(new Object());

                (((xamTileView.Items[0] as XamTile).Content as Grid).Children).Add(transitionControl);
            }
            catch (Exception ex)
            {
                // Any failure during setup goes to the view model instead of propagating out of
                // the event.
                vm.InformException = ex;
            }
        }

        private void ucTraspasoDeMaterialList_OnCreateNew(object sender, EventArgs e)
        {
            showTraspasoDeMaterialEdit(true);
        }

        private void ucTraspasoDeMaterialList_OnEditSelected(object sender, EventArgs e)
        {
            try
            {
                TraspasoDeMaterial traspaso = ucTraspasoDeMaterialList.getTraspasoSelected();
                // With no row selected, the request is ignored and the list stays in view.
                if (traspaso != null)
                {
                    showTraspasoDeMaterialEdit(false);
                    // The editor is opened with editing disabled (false) and then given the
                    // selected transfer to load.
                    ucTraspasoDeMaterialEdit.editTraspasoDeMaterial(traspaso);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void showTraspasoDeMaterialEdit(Boolean isNuevoTraspaso)
        {
            try
            {
                // Each call builds a new editor and puts it in slot 1 in place of the previous
                // one.
                ucTraspasoDeMaterialEdit = new UcTraspasoDeMaterialEdit();
                ucTraspasoDeMaterialEdit.habilitarEdicion(isNuevoTraspaso);
                ucTraspasoDeMaterialEdit.OnSaved += ucTraspasoDeMaterialEdit_OnSaved;
                ucTraspasoDeMaterialEdit.OnCreateNew += ucTraspasoDeMaterialEdit_OnCreateNew;
                ucTraspasoDeMaterialEdit.OnDeleted += ucTraspasoDeMaterialEdit_OnDeleted;
                ucTraspasoDeMaterialEdit.OnClosed += ucTraspasoDeMaterialEdit_OnClosed;
                transitionControl.setItemAt(1, ucTraspasoDeMaterialEdit);
                // The transition settings are read again from ScreenManager, so changes made since
                // construction take effect.
                transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                transitionControl.mostrar(1);
                activeForm = ActiveForm.Edit;
                vm.TraspasosHeader = TITLE_EDIT;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucTraspasoDeMaterialEdit_OnCreateNew(object sender, RoutedEventArgs e)
        {
            showTraspasoDeMaterialEdit(true);
        }

        private void ucTraspasoDeMaterialEdit_OnSaved(object sender, EventArgs e)
        {
            // When isClosing is set, a save closes the screen through the view model instead of
            // refreshing the list.
            if (!isClosing)
            {
                // The sender is cast with as, so a sender that is not a TraspasoDeMaterial reaches
                // the list as null.
                ucTraspasoDeMaterialList.actualizarListado(sender as TraspasoDeMaterial);
            }
            else
            {
                vm.Close();
            }
        }

        private void ucTraspasoDeMaterialEdit_OnDeleted(object sender, EventArgs e)
        {
            ucTraspasoDeMaterialList.eliminarDeListado(sender as TraspasoDeMaterial);
        }

        private void ucTraspasoDeMaterialEdit_OnClosed(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returning through the transition control brings the list back.
                transitionControl.mostrarAnterior();
                activeForm = ActiveForm.List;
                vm.TraspasosHeader = TITLE_LIST;
                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        public Boolean Dispose()
        {
            // Reports success unconditionally, as the control holds nothing that needs releasing
            // here.
            return true;
        }

        private void OnMessageBoxClosed(MessageBoxResult result)
        {
        }

        public String getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Before the first load, the content's controls are left unstyled.
            if (isLoaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        
    }

}
