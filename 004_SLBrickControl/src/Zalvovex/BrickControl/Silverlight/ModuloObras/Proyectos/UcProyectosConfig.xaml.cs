/*
 * View for the project configuration panel, backed by a ProyectosConfigViewModel declared in its
 * XAML resources. It styles its controls on creation, passes the obra it is given to the view
 * model, and turns the check box state into the accumulation-certification setting.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{    
    public partial class UcProyectosConfig : UserControl
    {
        #region Members
        private ProyectosConfigViewModel vm;
        #endregion


        #region Constructor
        public UcProyectosConfig()
        {
            this.InitializeComponent();

            this.vm = (this.Resources["ViewModel"] as ProyectosConfigViewModel);
            this.vm.init(Dispatcher);

            // Any exception while styling the controls is handed to the view model rather than
            // thrown out of the constructor.
            regionalizar();
        }
        #endregion


        #region Methods
        public void regionalizar()
        {
            try
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void loadObraBCtl(ObraBCtl obraBCtl)
        {
            this.vm.loadObraBCtl(obraBCtl);
        }
        #endregion


        #region Events
        /// <summary>
        /// Checking and unchecking write straight to the view model, which stores the value on the
        /// loaded obra.
        /// </summary>
        private void checkBoxActivo_Checked(object sender, RoutedEventArgs e)
        {
            this.vm.CertificacionPorAcumulacion = true;
        }

        private void checkBoxActivo_Unchecked(object sender, RoutedEventArgs e)
        {
            this.vm.CertificacionPorAcumulacion = false;
        }
        #endregion
    }
}
