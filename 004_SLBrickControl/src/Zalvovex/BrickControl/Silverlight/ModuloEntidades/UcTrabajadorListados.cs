#pragma warning disable 1591

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Grids.Primitives;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Silverlight.Estilos;
    using Zalvovex.BrickControl.Silverlight.Exceptions;

    /// <summary>
    /// Control de usuario para los listados de los trabajadores
    /// </summary>
    public partial class UcTrabajadorListados : UserControl
    {
        #region Private Variables

        /// <summary>
        /// Variable para el ViewModel del control
        /// </summary>
        private TrabajadorListadosViewModel vm;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor de la clase UcTrabajadorListados
        /// </summary>
        public UcTrabajadorListados()
        {
            // Obligatorio
            this.InitializeComponent();

            // Cargamos el ViewModel
            this.vm = (TrabajadorListadosViewModel)this.Resources["ViewModel"];
            // Resources["ViewModel"] exists only after InitializeComponent, so the lookup and init
            // must follow it. init receives this control's Dispatcher.
            this.vm.init(this.Dispatcher);

            // Iniciamos el Mediador de Grid (si es necesario especificar para cada control, sino, en el constructor se crea un GridManager estandar
            this.vm.GrdMgr = new GridManager(this.xamWebGridListados);

            // GrdMgr must be assigned before initGridListados, which clears and adds columns
            // through it.
            this.vm.initGridListados();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Método para aplicar estilo y regionalización
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Styling walks the whole content tree. Any failure is shown in a message box and
                // not rethrown.
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox chWinZalvovexMessageBox =
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);

                chWinZalvovexMessageBox.Show();
            }
        }

        /// <summary>
        /// Evento lanzado cuando editamos una línea del grid de listados
        /// </summary>
        /// <param name="sender">Objeto fuente del evento</param>
        /// <param name="e">Parámetros del evento RowEnteringEditMode</param>
        private void xamWebGridListados_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
        }

        /// <summary>
        /// Método que sirve para resetear los datos de la pantalla
        /// </summary>
        /// <param name="objTrabajadorBCtl">Instancia de TrabajadorBCtl con los datos cargados</param>
        public void reset(Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros.TrabajadorBCtl objTrabajadorBCtl)
        {
            // Reloading the grid from the given worker is the whole reset for this tab. A null
            // worker leaves an empty grid.
            this.vm.reset(objTrabajadorBCtl);
        }

        /// <summary>
        /// Método para resetear los indicadores de grid de la pestaña de listados
        /// </summary>
        public void listadosClearRowSelector()
        {
            this.vm.listadosClearRowSelector();
        }

        /// <summary>
        /// Método para cargar el grid de listados
        /// </summary>
        /// <param name="trabajadorBCtl">Instancia de TrabajadorBCtl con los datos cargados</param>
        public void loadGridListados(Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros.TrabajadorBCtl trabajadorBCtl)
        {
            this.vm.loadGridListados(trabajadorBCtl);
        }

        /// <summary>
        /// Método para comprobar si los datos son válidos
        /// </summary>
        /// <returns>Las pestalas datos son true cuando es valido y tiene datos</returns>
        public bool dataOk()
        {
            // This also returns true while the view model has no grid manager.
            return this.vm.dataOk();
        }

        #endregion
    }
}
