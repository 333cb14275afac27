using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core;
using Infragistics.Controls.Grids;
using Utility;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using System.Windows.Browser;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class UcTrabajadorTelefonos : UserControl
    {
        #region Variables
        TrabajadorTelefonosViewModel vm;
        bool loaded = false;
        #endregion

        #region Constructor

        public UcTrabajadorTelefonos() : base()
        {
            InitializeComponent();
            vm = (TrabajadorTelefonosViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);
            vm.GrdMgr = new Presentation.GridManager.GridManager(xamWebGridTelefonos);
         
            vm.initGridTelefonos();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Traduce todos los controles de la pantalla
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        private void xamWebGridTelefonos_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                //Establece los valores por defecto para los campos de la fila añadida en el Grid
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setValoresPorDefecto(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Establece el trabajador en el que hay que cargar los datos.
        /// </summary>
        /// <param name="objTrabajadorBCtl"></param>
        public void reset(TrabajadorBCtl objTrabajadorBCtl)
        {
            vm.reset(objTrabajadorBCtl);
        }

        /// <summary>
        /// Elimina la selección actual.
        /// </summary>
        public void telefonosClearRowSelector()
        {
            vm.telefonosClearRowSelector();
        }

        /// <summary>
        /// Carga los datos que vienen en el contenedor de teléfonos del objeto que se le pasa por parámetros.
        /// </summary>
        /// <param name="trabajadorBCtl"></param>
        public void loadGridTelefonos(TrabajadorBCtl trabajadorBCtl)
        {
            vm.loadGridTelefonos(trabajadorBCtl);
        }

        /// <summary>
        /// Checkea si los datos introducidos son correctos
        /// </summary>
        /// <returns></returns>
        public bool dataOk()
        {
           return  vm.dataOk();
        }

        /// <summary>
        /// Checkea si los datos hay que guardarse
        /// </summary>
        /// <returns></returns>
        public bool dataChanged()
        {
            return vm.dataChanged();
        }

        #endregion
    }
}
