using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.UserControls;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    /// <summary>
    /// Edición de un proveedor: sus datos generales, contactos, delegaciones, configuración, imágenes y documentos.
    /// </summary>
    public partial class UcProveedoresEdit : UserControl, IUserControlManager
    {
        ProveedoresEditViewModel vm;

        public string ScreenId { get; set; }

        public string ProcesoDespuesDeGrabar = "";

        UcProveedoresDatosGenerales ucProveedoresDatosGenerales;
        UcProveedoresContactos ucProveedoresContactos;
        UcProveedoresDelegaciones ucProveedoresDelegaciones;
        UcProveedoresConfig ucProveedoresConfig;
        UcArchivosAdjuntos ucProveedoresImagenes;
        UcArchivosAdjuntos ucProveedoresArchivosAdjuntos;
        UcTabTransitionControl _tabControl;

        bool loaded;

        public event EventHandler ButtonCerrarClickEvent;
        public event EventHandler CerrarVentana;
        public event EventHandler ehProveedorGrabado;
        public event EventHandler ehProveedorEliminado;

        public UcProveedoresEdit()
        {
            InitializeComponent();

            vm = (ProveedoresEditViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);

            ucProveedoresDatosGenerales = new UcProveedoresDatosGenerales();
            ucProveedoresDatosGenerales.regionalizar();
            ucProveedoresDatosGenerales.OnNotifyCPostalSaved += ucProveedoresDatosGenerales_OnNotifyCPostalSaved;
            ucProveedoresDatosGenerales.ehRefrescarTitulo += ucProveedoresDatosGenerales_ehRefrescarTitulo;

            ucProveedoresContactos = new UcProveedoresContactos();
            ucProveedoresDelegaciones = new UcProveedoresDelegaciones();
            ucProveedoresConfig = new UcProveedoresConfig();

            ucProveedoresImagenes = new UcArchivosAdjuntos("PROVEEDOR");
            ucProveedoresImagenes.EmpezarAnimacionEspera += (s, e) => vm.IsBusy = true;
            ucProveedoresImagenes.TerminarAnimacionEspera += (s, e) => vm.IsBusy = false;
            ucProveedoresImagenes.TipoAdjunto = "Imagen";

            ucProveedoresArchivosAdjuntos = new UcArchivosAdjuntos("PROVEEDOR");
            ucProveedoresArchivosAdjuntos.EmpezarAnimacionEspera += (s, e) => vm.IsBusy = true;
            ucProveedoresArchivosAdjuntos.TerminarAnimacionEspera += (s, e) => vm.IsBusy = false;
            ucProveedoresArchivosAdjuntos.TipoAdjunto = "Otros";

            vm.ehProcesoDespuesDeGrabar += vm_ehProcesoDespuesDeGrabar;
            vm.ehCargarProveedor += vm_ehCargarProveedor;
            vm.ehExisteCodigo += vm_ehExisteCodigo;
            vm.ehExisteIdentificadorFiscal += vm_ehExisteIdentificadorFiscal;
            vm.ehObjetoNuevoCreado += vm_ehObjetoNuevoCreado;

            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (loaded)
                return;
            loaded = true;
            KeyUp += UcProveedoresEdit_KeyUp;
            regionalizar();
        }

        void UcProveedoresEdit_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F4: buttonNueva_Click(null, null); break;
                case Key.F5: buttonRefresh_Click(null, null); break;
                case Key.F6: buttonSave_Click(null, null); break;
                case Key.F7: buttonEliminar_Click(null, null); break;
                case Key.F8: buttonCerrar_Click(null, null); break;
            }
        }

        #region Avisos del modelo

        void vm_ehExisteCodigo(object sender, EventArgs e)
        {
            ucProveedoresDatosGenerales.NotificaExisteProveedor(sender as string);
            setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.DatosGenerales);
            _tabControl.SetTabError(0);
        }

        void vm_ehExisteIdentificadorFiscal(object sender, EventArgs e)
        {
            ucProveedoresDatosGenerales.NotificaExisteIdentificadorFiscal();
            setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.DatosGenerales);
            _tabControl.SetTabError(0);
        }

        void ucProveedoresDatosGenerales_ehRefrescarTitulo(object sender, EventArgs e)
        {
            vm.RefrescarTitulo((string)sender);
        }

        void ucProveedoresDatosGenerales_OnNotifyCPostalSaved(CodigoPostalInfo codigoPostalInfo)
        {
            // guardado el código postal nuevo, sigue el guardado del proveedor
            GrabarProveedor();
        }

        void vm_ehProcesoDespuesDeGrabar(object sender, EventArgs e)
        {
            switch (ProcesoDespuesDeGrabar)
            {
                case "Nuevo": NuevoProveedor(); break;
                case "Refrescar": vm.RefrescarProveedor(); break;
                case "Regresar":
                    if (ButtonCerrarClickEvent != null)
                        ButtonCerrarClickEvent(sender, e);
                    break;
                case "Cargar": CargarProveedor((ProveedorBCtl)sender); break;
                case "Cerrar":
                    if (CerrarVentana != null)
                        CerrarVentana(null, null);
                    break;
            }
        }

        void vm_ehCargarProveedor(object sender, EventArgs e)
        {
            CargarProveedor((ProveedorBCtl)sender);
        }

        void vm_ehObjetoNuevoCreado(object sender, EventArgs e)
        {
            ucProveedoresDatosGenerales.NuevoProveedor(vm.objProveedorBCtl);
            ucProveedoresContactos.ResetGridContactos(vm.objProveedorBCtl);
            ucProveedoresDelegaciones.ResetGridDelegaciones(vm.objProveedorBCtl);
            ucProveedoresConfig.loadProveedorBCtl(vm.objProveedorBCtl);
            ucProveedoresImagenes.ResetGrid(vm.objProveedorBCtl);
            ucProveedoresArchivosAdjuntos.ResetGrid(vm.objProveedorBCtl);
            CargaTerminada();
        }

        #endregion

        #region Botones

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            preguntarGuardar("Nuevo", NuevoProveedor);
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (!hayProveedor())
                return;
            preguntarGuardar("Refrescar", () =>
            {
                _tabControl.ClearTabErrors();
                vm.RefrescarProveedor();
            });
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (!hayProveedor())
                return;
            ChWinZalvovexMessageBox confirmar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("Desea eliminar los datos del proveedor seleccionado?"), InformMessageType.Confirm, InformMessageButton.YesNo);
            confirmar.Closed += (s, ev) =>
            {
                if (confirmar.Result == MessageBoxResult.Yes)
                {
                    vm.IsBusy = true;
                    vm.EliminarProveedor(ehProveedorEliminado);
                }
            };
            confirmar.Show();
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            ProcesoDespuesDeGrabar = "Cargar";
            guardar();
        }

        public void buttonCerrar_Click(object sender, RoutedEventArgs e)
        {
            preguntarGuardar("Regresar", () =>
            {
                if (ButtonCerrarClickEvent != null)
                    ButtonCerrarClickEvent(sender, e);
            });
        }

        /// <summary>
        /// Guarda el proveedor y cierra la pantalla.
        /// </summary>
        public void SaveAndClose()
        {
            ProcesoDespuesDeGrabar = "Cerrar";
            guardar();
        }

        /// <summary>
        /// Sin cambios hace lo pedido; con cambios pregunta si guardarlos antes (sí: guarda y luego lo hace; no: lo hace).
        /// </summary>
        private void preguntarGuardar(string proceso, Action accion)
        {
            if (!HasDataChanged())
            {
                accion();
                return;
            }
            ChWinZalvovexMessageBox pregunta = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"), InformMessageType.Confirm, InformMessageButton.YesNoCancel);
            pregunta.Closed += (s, e) =>
            {
                if (pregunta.Result == MessageBoxResult.Yes)
                {
                    ProcesoDespuesDeGrabar = proceso;
                    guardar();
                }
                else if (pregunta.Result == MessageBoxResult.No)
                {
                    accion();
                }
            };
            pregunta.Show();
        }

        private bool hayProveedor()
        {
            if (vm.EstadoFormulario == "Edicion")
                return true;
            new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No hay un proveedor seleccionado."), InformMessageType.Information).Show();
            return false;
        }

        private void guardar()
        {
            // primero el código postal nuevo, si lo hay: su aviso de guardado sigue con el proveedor
            if (ucProveedoresDatosGenerales.isCodigoPostalNuevo())
                ucProveedoresDatosGenerales.saveCodigoPostalNuevo();
            else
                GrabarProveedor();
        }

        private void GrabarProveedor()
        {
            createUcTabControl();
            _tabControl.ClearTabErrors();
            ucProveedoresDatosGenerales.cargarTagsSeleccionadasEnObjeto();

            bool hayErrores = false;
            if (ucProveedoresDatosGenerales.ExistenDatosErroneos())
            {
                setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.DatosGenerales);
                _tabControl.SetTabError(0, Utility.Translator.Translate("Debe rellenar los campos que estan marcados con fondo rojo"));
                hayErrores = true;
            }
            if (ucProveedoresContactos.HasDataError())
            {
                setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.Contactos);
                _tabControl.SetTabError(1);
                hayErrores = true;
            }
            if (ucProveedoresDelegaciones.HasDataError())
            {
                setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.Delegaciones);
                _tabControl.SetTabError(2);
                hayErrores = true;
            }
            if (ucProveedoresImagenes.HasDataError())
            {
                setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.Imagenes);
                _tabControl.SetTabError(4);
                hayErrores = true;
            }
            if (ucProveedoresArchivosAdjuntos.HasDataError())
            {
                setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.Documentos);
                _tabControl.SetTabError(5);
                hayErrores = true;
            }

            if (!hayErrores)
                vm.GrabarProveedor(ehProveedorGrabado);
        }

        #endregion

        #region Interfaz con la pantalla

        public bool HasDataChanged()
        {
            return vm.HasDataChanged() || ucProveedoresContactos.HasDataChanged() || ucProveedoresDelegaciones.HasDataChanged()
                || ucProveedoresImagenes.HasDataChanged() || ucProveedoresArchivosAdjuntos.HasDataChanged();
        }

        public void CargarProveedor(ProveedorBCtl objProveedorBCtl)
        {
            vm.EsperarCarga();
            createUcTabControl();
            _tabControl.prenderTab(4);
            _tabControl.prenderTab(5);
            _tabControl.ClearTabErrors();

            vm.CargarProveedor(objProveedorBCtl);
            ucProveedoresDatosGenerales.CargarProveedor(objProveedorBCtl);
            ucProveedoresContactos.LoadGridContactos(objProveedorBCtl);
            ucProveedoresDelegaciones.LoadGridDelegaciones(objProveedorBCtl);
            ucProveedoresConfig.loadProveedorBCtl(objProveedorBCtl);
            ucProveedoresImagenes.LoadGrid(objProveedorBCtl);
            ucProveedoresArchivosAdjuntos.LoadGrid(objProveedorBCtl);

            vm.CargaTerminada();
        }

        public void NuevoProveedor()
        {
            vm.EsperarCarga();
            setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas.DatosGenerales);
            ucProveedoresDatosGenerales.limpiarTagsSeleccionadosEnCombo();
            // imágenes y documentos, hasta que el proveedor exista
            _tabControl.apagarTab(4);
            _tabControl.apagarTab(5);
            _tabControl.ClearTabErrors();

            vm.NuevoProveedor();
        }

        public void EsperarCarga()
        {
            vm.EsperarCarga();
        }

        public void CargaTerminada()
        {
            vm.CargaTerminada();
        }

        private void setSubPantallaVisible(ProveedoresEditViewModel.SubPantallas subp)
        {
            createUcTabControl();
            switch (subp)
            {
                case ProveedoresEditViewModel.SubPantallas.DatosGenerales: _tabControl.mostrarTab(0); break;
                case ProveedoresEditViewModel.SubPantallas.Contactos: _tabControl.mostrarTab(1); break;
                case ProveedoresEditViewModel.SubPantallas.Delegaciones: _tabControl.mostrarTab(2); break;
                case ProveedoresEditViewModel.SubPantallas.Imagenes: _tabControl.mostrarTab(4); break;
                case ProveedoresEditViewModel.SubPantallas.Documentos: _tabControl.mostrarTab(5); break;
            }
        }

        public void createUcTabControl()
        {
            if (_tabControl != null)
            {
                _tabControl.setTransition(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                          ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                          ScreenManager.Instance.AnimacionesHabilitadas);
                return;
            }
            _tabControl = new UcTabTransitionControl(ScreenManager.Instance.AnimacionEdicionTabsTipo,
                                                     ScreenManager.Instance.AnimacionEdicionTabsTiempo,
                                                     ScreenManager.Instance.AnimacionesHabilitadas);
            _tabControl.addTab(Utility.Translator.Translate("Datos Generales"), "datosGenerales.png", ucProveedoresDatosGenerales);
            _tabControl.addTab(Utility.Translator.Translate("Contactos"), "contactos.png", ucProveedoresContactos);
            _tabControl.addTab(Utility.Translator.Translate("Delegaciones"), "delegaciones.png", ucProveedoresDelegaciones);
            _tabControl.addTab(Utility.Translator.Translate("Configuraciones adicionales"), "configurar.png", ucProveedoresConfig);
            _tabControl.addTab(Utility.Translator.Translate("Imágenes"), "imagenesAdjuntas.png", ucProveedoresImagenes);
            _tabControl.addTab(Utility.Translator.Translate("Documentos"), "documentosAdjuntos.png", ucProveedoresArchivosAdjuntos);
            Contenido.Children.Add(_tabControl);
        }

        #endregion

        #region IUserControlManager

        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        public void regionalizar()
        {
            if (!loaded)
                return;
            Estilizar.recorrerControles(Content);
        }

        public void cambiarAnimacionTileView()
        {
        }

        #endregion
    }
}
