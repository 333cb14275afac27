/*
 * Runs a Silverlight dialog where the user picks projects from a multi-select combo and confirms
 * the choice. The view model comes from the control's resources and is initialised with the
 * dispatcher. Opening the dropdown asks the view model to load projects, and its completion event
 * hooks the first combo item so that checking or unchecking it does the same to every other item.
 * The run button hands the selection to the view model and either warns the user or raises Aceptar
 * and closes the parent ChildWindow. Exceptions are passed to the view model's InformException.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using Infragistics.Controls.Editors;
using System.Windows.Threading;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Collections.ObjectModel;
using Infragistics.Collections;
using System.ComponentModel;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public partial class UcAbriAnalisisDeCosto : UserControl
    {
        public event EventHandler Aceptar;

        AbrirAnalisisDeCostoViewModel vm;
        /// <summary>
        /// Set on the first Loaded event; before that, estilizar does nothing, so styling only
        /// walks the content once the control has loaded.
        /// </summary>
        bool loaded;
        public UcAbriAnalisisDeCosto()
        {
            InitializeComponent();
            vm = (AbrirAnalisisDeCostoViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);

        }

        public void estilizar()
        {
            if (loaded)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(Content);
            }
        }

        void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                if (comboProyectos != null)
                {
                    comboProyectos.UpdateLayout();

                    if (comboProyectos.Items != null && comboProyectos.Items.Count > 0)
                    {
                        // Removing before adding keeps a single subscription on the item, even
                        // when the completion event fires many times.
                        comboProyectos.Items[0].PropertyChanged -= ComboEditorItem_PropertyChanged;
                        comboProyectos.Items[0].PropertyChanged += ComboEditorItem_PropertyChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (loaded)
                return;

            loaded = true;

            estilizar();
        }

        private void buttonEjecutar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.addProyectos((ObservableCollection<object>)comboProyectos.SelectedItems);

                // When the view model reports no valid selection, the user is told to pick at
                // least one project and the dialog stays open.
                if(!vm.Ok)
                {
                    ChWinZalvovexMessageBox mensaje = new ChWinZalvovexMessageBox("Información",
                                                                        (Translator.Translate("Debe seleccionar al menos un Proyecto")),
                                                                        Zalvovex.BrickControl.Util.Constantes.InformMessageType.Information,
                                                                        Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Retry);

                    mensaje.Show();

                    return;
                }

                vm.aceptar(Aceptar);

                ((ChildWindow)this.Parent).DialogResult = true;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void comboProyectos_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                // Each dropdown opening adds another handler, so vm_OnNotifyComplete may run
                // several times per load; its remove-then-add keeps the item hook single.
                vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);

                vm.loadProyectos();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void ComboEditorItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var prop = sender as ComboEditorItem;

            // Only changes to IsSelected on the first item matter, because that item acts as a
            // select-all toggle.
            if (e.PropertyName != "IsSelected")
                return;

            if (prop.IsSelected)
            {
                Action ejecutar = () =>
                {
                    // Starts at index 1 to skip the toggle item itself, and skips items already in
                    // SelectedItems.
                    for (int i = 1; i < comboProyectos.Items.Count; i++)
                    {
                        if (!((ObservableCollection<object>)comboProyectos.SelectedItems).Contains(comboProyectos.Items[i]))
                            comboProyectos.Items[i].IsSelected = true;
                    }
                };

                // Deferred through the dispatcher so the other items change only after the combo
                // has finished handling the toggle's own selection change.
                comboProyectos.Dispatcher.BeginInvoke(ejecutar);
            }
            else
            {
                //todos desmarcados
                Action ejecutar = () =>
                {
                    for (int i = 1; i < comboProyectos.Items.Count; i++)
                    {
                        comboProyectos.Items[i].IsSelected = false;
                    }
                };

                comboProyectos.Dispatcher.BeginInvoke(ejecutar);
            }
        }
    }
}
