using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public partial class UcPlanificacionNuevaVersion : UserControl
    {
        /// <summary>
        /// ViewModel del UserControl
        /// </summary>
        private PlanificacionNuevaVersionViewModel vm;

        //Si no se hace este booleano, la pagina se cargará dos veces, una cuando carga el tile view y otra cuando el sistema lo muestra
        private Boolean loaded;

        public event EventHandler EndCreateVersion;

        public event EventHandler EndCreateVersionAbrir;

        public event EventHandler EndCancelar;

        public UcPlanificacionNuevaVersion(List<object> parametros)
        {
            this.InitializeComponent();
            this.vm = (PlanificacionNuevaVersionViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);
            Estilizar.recorrerControles(Content);
            this.vm.EndCreateVersion += new EventHandler(vm_EndCreateVersion);
            this.vm.EndCreateVersionAbrir += new EventHandler(vm_EndCreateVersionAbrir);
            this.Loaded += new RoutedEventHandler(UserControl_Loaded);
            this.Unloaded += new RoutedEventHandler(UcPlanificacionNuevaVersion_Unloaded);

            vm.loadPlanificacionSeleccionada(parametros);
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;

                this.regionalizar();
                this.vm.XamGanttNuevo = this.xamganttNuevo;
                this.vm.initXamGantt();

                this.rbdCopiaExistente.Checked += new RoutedEventHandler(rbdCopiaExistente_Checked);
                this.rbdCopiaNueva.Checked += new RoutedEventHandler(rbdCopiaNueva_Checked);

                this.checkActiva.Checked += new RoutedEventHandler(checkActiva_Checked);
                this.checkActiva.Unchecked += new RoutedEventHandler(checkActiva_Unchecked);
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        private void UcPlanificacionNuevaVersion_Unloaded(object sender, RoutedEventArgs e)
        {
            //si falla la carga del UserControl, también se tiene que devolver el evento
            ((ChildWindow)this.Parent).DialogResult = true;
            EndCancelar(sender, null);
        }

        /// <summary>
        /// Cuando se deselecciona el ToggleSwitch de la versión activa
        /// </summary>
        private void checkActiva_Unchecked(object sender, RoutedEventArgs e)
        {
            this.vm.Activa = (bool)this.checkActiva.IsChecked;
        }

        /// <summary>
        /// Cuando se activa el ToggleSwitch de la versión activa
        /// </summary>
        private void checkActiva_Checked(object sender, RoutedEventArgs e)
        {
            this.vm.Activa = (bool)this.checkActiva.IsChecked;
        }

        /// <summary>
        /// Cuando seleccionamos la opción de generar planificación existente
        /// </summary>
        private void rbdCopiaExistente_Checked(object sender, RoutedEventArgs e)
        {
            this.rbdCopiaNueva.IsChecked = false;
            this.dtFechaFin.IsEnabled = false;
            this.cmbVersion.IsEnabled = true;
            vm.Existente = true;
            vm.Nueva = false;
            vm.Fecha = null;
        }

        /// <summary>
        /// Cuando seleccionamos la opción de generar nueva planificación
        /// </summary>
        private void rbdCopiaNueva_Checked(object sender, RoutedEventArgs e)
        {
            this.rbdCopiaExistente.IsChecked = false;
            this.cmbVersion.IsEnabled = false;
            this.dtFechaFin.IsEnabled = true;
            vm.Existente = false;
            vm.Nueva = true;
            vm.Fecha = DateTime.Today;
        }

        private void buttonCrearAbrir_Click(object sender, RoutedEventArgs e)
        {
            vm.Abrir = true;
            //Si se seleccionó la opción COPIAR LA PLANIFICACION
            if (this.rbdCopiaExistente.IsChecked.Value)
            {
                vm.crearCopiaVersionExistente();
            }
            else if (this.rbdCopiaNueva.IsChecked.Value && vm.isValid())   //opción GENERAR NUEVA PLANIFICACION, validar formulario
            {
                vm.crearCopiaVersionNueva();
            }

        }

        private void buttonCrear_Click(object sender, RoutedEventArgs e)
        {
            vm.Abrir = false;
            //Si se seleccionó la opción COPIAR LA PLANIFICACION
            if (this.rbdCopiaExistente.IsChecked.Value)
            {
                vm.crearCopiaVersionExistente();
            }
            else if (this.rbdCopiaNueva.IsChecked.Value && vm.isValid())   //opción GENERAR NUEVA PLANIFICACION, validar formulario
            {
                vm.crearCopiaVersionNueva();
            }
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            //si falla la carga del UserControl, también se tiene que devolver el evento
            ((ChildWindow)this.Parent).DialogResult = true;
            EndCancelar(sender, null);
        }

        private void vm_EndCreateVersion(object sender, EventArgs e)
        {
            ((ChildWindow)this.Parent).DialogResult = true;
            if (this.EndCreateVersion != null)
            {
                EndCreateVersion(sender, null);
            }
        }

        private void vm_EndCreateVersionAbrir(object sender, EventArgs e)
        {
            ((ChildWindow)this.Parent).DialogResult = true;
            if (this.EndCreateVersionAbrir != null)
            {
                EndCreateVersionAbrir(sender, null);
            }
        }

        #region Función para regionalizar
        public void regionalizar()
        {
            if (loaded)
            {
                try
                {
                    //Comprueba todos los controles heredados de "ContentControl" y modifica su "Resource" traduciéndola
                    Estilizar.recorrerControles(this.Content);
                }
                catch (Exception exception)
                {
                    throw;
                }
            }
        }
        #endregion
    }
}
