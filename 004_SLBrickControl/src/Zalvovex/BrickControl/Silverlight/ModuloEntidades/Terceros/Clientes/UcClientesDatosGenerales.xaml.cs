using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Globales.Tags;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Ingresos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Tesoreria;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes
{
    /// <summary>
    /// Controles de Datos Generales de los clientes
    /// </summary>
    public partial class UcClientesDatosGenerales : UserControl
    {
        #region Atributos

        // Clase VM con la que se enlazará el control
        private ClientesDatosGeneralesViewModel vm;
        // Controlar que no cargue dos veces el "Loaded"
        private bool loaded;

        #endregion

        #region Eventos

        // Evento que notifica si se ha creado un código postal
        public event OnNotifyCPostalSavedHandler OnNotifyCPostalSaved;
        public delegate void OnNotifyCPostalSavedHandler(CodigoPostalInfo codigoPostalInfo);

        /// <summary>
        /// Evento para refrescar el título
        /// </summary>
        public event EventHandler ehRefrescarTitulo;

        #endregion // Eventos

        #region Constructor

        /// <summary>
        /// Constructor principal del control de Datos Generales de los clientes
        /// </summary>
        public UcClientesDatosGenerales()
        {
            // Inicializar
            this.InitializeComponent();
            vm = (ClientesDatosGeneralesViewModel)base.Resources["ViewModel"];
            vm.init(Dispatcher);
            loaded = false;

            // Eventos Controles
            txtCodigoText.LostFocus += new RoutedEventHandler(txtCodigoText_LostFocus);
            txtCIF.LostFocus += new RoutedEventHandler(txtCIF_LostFocus);
            txtEmpresa.LostFocus += new RoutedEventHandler(txtEmpresa_LostFocus);
            txtNombre.LostFocus += new RoutedEventHandler(txtNombre_LostFocus);
            txtApellido1.LostFocus += new RoutedEventHandler(txtApellido1_LostFocus);
            txtApellido2.LostFocus += new RoutedEventHandler(txtApellido2_LostFocus);

            // Eventos del CVM
            vm.ehRefrescarTitulo += new EventHandler(vm_ehRefrescarTitulo);

            if (vm.AccesoAFacturas.Value != null)
            {
                // Render del botón como enlace (hipervínculo)
                textBlockFacturas.TextDecorations = TextDecorations.Underline;
                lineFacturas.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (vm.AccesoACobros.Value != null)
            {
                // Render del botón como enlace (hipervínculo)
                textBlockCobros.TextDecorations = TextDecorations.Underline;
                lineCobros.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (vm.AccesoAProyectos.Value != null)
            {
                // Render del botón como enlace (hipervínculo)
                textBlockProyectos.TextDecorations = TextDecorations.Underline;
                lineProyectos.Visibility = System.Windows.Visibility.Collapsed;
            }

                vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);
                vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);
        }
        #endregion // Constructor

        #region Inicialización

        /// <summary>
        /// Al cargar todos los controles, suscribir eventos y dar el foco inicial
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Controlar que no cargue dos veces el "Loaded"
                if (loaded) return;
                loaded = true;

                // Evento Desplegable de Códigos Postales
                ucCodigosPostales.OnNotifyDataSaved += new Busquedas.UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved);
                
                // Foco inicial en el Código
                txtCodigoText.Focus();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion // Inicialización

        #region Eventos de Controles

        /// <summary>
        /// Perder el foco en el control de Código
        /// </summary>
        private void txtCodigoText_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inicializar la VM
                vm.CodClienteText = txtCodigoText.Text;

                // Refrescar títulos
                ehRefrescarTitulo(ObtenerTitulo(), e);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Perder el foco en el control de Segundo Apellido
        /// </summary>
        void txtApellido2_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refrescar títulos
                ehRefrescarTitulo(ObtenerTitulo(), e);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Perder el foco en el control de Primer Apellido
        /// </summary>
        void txtApellido1_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refrescar títulos
                ehRefrescarTitulo(ObtenerTitulo(), e);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Perder el foco en el control de Nombre
        /// </summary>
        void txtNombre_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inicializar la VM
                vm.Nombre = txtNombre.Text;

                // Refrescar títulos
                ehRefrescarTitulo(ObtenerTitulo(), e);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Perder el foco en el control de Empresa
        /// </summary>
        void txtEmpresa_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inicializar la VM
                vm.Empresa = txtEmpresa.Text;

                // Refrescar títulos
                ehRefrescarTitulo(ObtenerTitulo(), e);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Perder el foco en el control de CIF
        /// </summary>
        private void txtCIF_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inicializar la VM
                vm.CIF = txtCIF.Text;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Devolver los datos del título en cadena de texto 
        /// </summary>
        private string ObtenerTitulo()
        {
            string tmpTitulo = string.Empty;

            try
            {
                // Titulo para Persona Física
                if (rdbPersonaFisica.IsChecked == true)
                {
                    if (!vm.Apellido1.Trim().Equals(string.Empty))
                    {
                        if (!vm.Apellido2.Trim().Equals(string.Empty))
                        {
                            tmpTitulo = vm.Apellido1 + " " + vm.Apellido2 + " " + vm.Nombre + " " + "[" + vm.CodClienteText + "]";
                        }
                        else
                        {
                            tmpTitulo = vm.Apellido1 + " " + vm.Nombre + " " + "[" + vm.CodClienteText + "]";
                        }
                    }
                    else
                    {
                        if (!vm.Apellido2.Trim().Equals(string.Empty))
                        {
                            tmpTitulo = vm.Apellido2 + " " + vm.Nombre + " " + "[" + vm.CodClienteText + "]";
                        }
                        else
                        {
                            tmpTitulo = vm.Nombre + " " + "[" + vm.CodClienteText + "]";
                        }
                    }
                }

                // Titulo para Empresa
                if (rdbEmpresa.IsChecked == true)
                {
                    if (!vm.Empresa.Trim().Equals(""))
                        tmpTitulo = vm.Empresa.TrimEnd() + " " + "[" + vm.CodClienteText + "]";
                    else
                        tmpTitulo = "[" + vm.CodClienteText + "]";
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

            return tmpTitulo;
        }

        #endregion // Eventos de Controles

        #region Eventos del VM

        /// <summary>
        /// Refrescar el título cuando lo solicita la VM
        /// </summary>
        void vm_ehRefrescarTitulo(object sender, EventArgs e)
        {
            try
            {
                // Refrescar títulos
                ehRefrescarTitulo(ObtenerTitulo(), e);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento que se dispara al guardar un nuevo código postal
        /// </summary>
        private void ucCodigosPostales_OnNotifyDataSaved(CodigoPostalInfo codigoPostalInfo)
        {
            try
            {
                // Lanzar Evento
                if (OnNotifyCPostalSaved != null) OnNotifyCPostalSaved(codigoPostalInfo);
                                                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;

            }
        }
        #endregion // Eventos del VM

        #region Métodos Públicos


        /// <summary>
        /// Cargar los datos del Cliente
        /// </summary>
        public void CargarCliente(ClienteTercerosBCtl objClienteTerceroBCtl)
        {
            try
            {
                // Enlazar la información del Cliente
                vm.CargarCliente(objClienteTerceroBCtl);
                
                // Foco
                txtCodigoText.Focus();


                if (objClienteTerceroBCtl.ImagenPorDefecto != null)
                {
                    try
                    {
                        System.Windows.Controls.Image oImage = new System.Windows.Controls.Image();
                        BitmapImage bi = new BitmapImage();
                        MemoryStream ms = new MemoryStream((Byte[])(objClienteTerceroBCtl.ImagenPorDefecto));
                        bi.SetSource(ms);
                        ImagenPorDefecto.Source = bi;
                    }
                    catch
                    {
                        ImagenPorDefecto.Source = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.RelativeOrAbsolute));
                    }
                }
                else
                {
                    BitmapImage imagen = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.RelativeOrAbsolute));
                    ImagenPorDefecto.Source = imagen;
                }  

                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
                 
            }
        }


        /// <summary>
        /// Nuevo Cliente
        /// </summary>
        public void NuevoCliente(ClienteTercerosBCtl objClienteTerceroBCtl)
        {
            try
            {
                BitmapImage imagen = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.RelativeOrAbsolute));
                ImagenPorDefecto.Source = imagen;

                // Iniciar controles que no se pueden enlazar
                ucCodigosPostales.clear();
                ucCodeDescriptionTiposIva.clear();
                ucCodeDescriptionFormaDePago.clear();
                ucCodeDescriptionMonedas.clear();
                                
                // Enlazar la información del Cliente
                vm.NuevoCliente (objClienteTerceroBCtl);

                // Por defecto, se activa el rado button de Empresa
                vm.EmpresaIsChecked = true;

                // Foco
                txtCodigoText.Focus();

                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
                
            }
        }

        /// <summary>
        /// Devolver si hay errores en la pantalla
        /// </summary>
        /// <returns>La lista de errores si los hay</returns>
        public bool ExistenDatosErroneos()
        {
            // Inicializar valor a Falso
            bool bExisten = false;

            try
            {
                // Comprobar errores cuyo enlace a la DB no son directos.
                if (!ucCodigosPostales.isSelectedPais())
                    bExisten = true;

                // Devolver si hay errores enlazados directamente a la DB
                else if (   vm.ExistenDatosErroneos())
                    bExisten = true;

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

            return bExisten;
        }

        internal bool isCodigoPostalNuevo()
        {
            return ucCodigosPostales.isNewCPostal();
        }

        internal void saveCodigoPostalNuevo()
        {
            ucCodigosPostales.saveData();
        }


        #endregion // Métodos Públicos

        #region Métodos Privados

        /// <summary>
        /// Traducir todos los controles
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles(base.Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #region // KeyDown comunes de Datos Generales Comunes
        private void ucCodeDescriptionMonedas_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Tab)
                {
                    e.Handled = true;
                    checkBoxActivo.Focus();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion

        #endregion // Métodos Privados

        private void checkBoxActivo_Checked(object sender, RoutedEventArgs e)
        {
            vm.Activo = true;
        }

        private void checkBoxActivo_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.Activo = false;
        }

        internal void NotificaExisteIdentificadorFiscal()
        {
            vm.NotificaExisteIdentificadorFiscal();

        }

        internal void NotificaExisteCliente(string codigo)
        {
            vm.NotificaExisteCliente(codigo);
        }

        //Se mira que el foco sea el de salir del combo y empieze en el cógigo
        private void buttonNuevaEtiqueta_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Tab)
                {
                    e.Handled = true;

                    // Foco Inicial en el Código
                    txtCodigoText.Focus();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Al hacer click al botón de nueva etiqueta, abrimos la venta modal
        /// </summary>
        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ChildWinTagTipoValores tagTipoValores = new ChildWinTagTipoValores (vm.crearTagTipo(1L, string.Empty, false));
                tagTipoValores.CerrarVentana += new EventHandler(tagTipoValores_CerrarVentana);

                // Regionalizar
                tagTipoValores.regionalizar();

                tagTipoValores.Show();
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Al cerrar la ventana de "Tags3Valores", refrescamos los items de las etiquetas
        /// </summary>
        private void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            if (sender != null)
                vm.cargarItemsTagsValores();
        }

        /// <summary>
        /// Guardar los elementos seleccionados para no perder el foco al recargar las etiquetas.
        /// </summary>
        void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                // Itinerar las etiquetas de la lista seleccionada
                if (vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    // Itinerar todos los items del combo
                    for (int i = 1; i <= comboEtiquetas.Items.Count; i++)
                    {
                        // Valor del item actual
                        KeyValuePair<long, string> actualSelItem = (KeyValuePair<long, string>)comboEtiquetas.Items[i - 1].Data;

                        // Si la clave del item actual esta incluida en el diccionario de tags seleccionadas..
                        if (vm.diccTagsValoresSeleccionados.ContainsKey(actualSelItem.Key))
                            // ...seleccionar el tag en la lista de Ecombo
                            comboEtiquetas.Items[i - 1].IsSelected = true;

                    }
                    // Limpiar la lista temporal
                    vm.diccTagsValoresSeleccionados.Clear();                        // Clear
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Almacenar los items seleccionados en el combo de Tags para no perderlos al recargarlo
        /// </summary>
        void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            try
            {
                // Limpiar la lista temporal
                vm.diccTagsValoresSeleccionados.Clear();

                // Si hay elementos de la lista de combo seleccionados..
                if (comboEtiquetas.SelectedItems.Count > 0)
                {
                    // Recorrer todos los elementos seleccionados y añadirlos a la lista temporal
                    for (int i = 1; i <= comboEtiquetas.SelectedItems.Count; i++)
                    {
                        // Capturar el item seleccionado
                        KeyValuePair<long, string> selTag = (KeyValuePair<long, string>)comboEtiquetas.SelectedItems[i - 1];

                        // Añadirlo a la lista temporal
                        vm.diccTagsValoresSeleccionados.Add(selTag.Key, selTag.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Evento del combo de etiquetas que se ejecuta al "desplegarlo". En este momento, notifica al CVM para que recargue las etiquetas
        /// </summary>
        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                vm.TagsEditados = true;             // Activar la vista de solo lectura para los botones de editar y borrar ValorTag
                vm.etiquetasCambiadas();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

                /// <summary>
        /// Cargar las etiquetas seleccionadas en el objeto cliente
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto()
        {
            vm.cargarTagsSeleccionadasEnObjeto();
        }

        /// <summary>
        /// Limpiar los tags seleccionados en el combo
        /// </summary>
        public void limpiarTagsSeleccionadosEnCombo()
        {
            comboEtiquetas.SelectedItems.Clear();
        }

        /// <summary>
        /// Cargar la pantalla de las facturas relacionadas con el cliente seleccionado
        /// </summary>
        private void FacturasDeVenta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Si está cargado el cliente..
                if (vm.Cliente != null)
                {
                    // ..y el acceso a facturas está permitido para el usuario logeado..
                    if (vm.AccesoAFacturas.Value == true)
                    {
                        // Asignar la pantalla
                        UcInfFacturasDeVenta ucFacturasC = new UcInfFacturasDeVenta();
                        ucFacturasC.ScreenId = vm.AccesoAFacturas.Key;

                        // Cargar desde el control **
                        ucFacturasC.showFacturasDeCliente(vm.Cliente.Codigo, vm.Cliente.NombreCompuesto);

                        // Añadir la pantalla en el contenedor del menú SILVER
                        ContenedorPantallasManager.addPantalla(ucFacturasC, vm.AccesoAFacturas.Key, Translator.Translate("Facturas de Venta"));

                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Cargar la pantalla de los Cobros relacionadas con el cliente seleccionado
        /// </summary>
        private void Cobros_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Si está cargado el cliente..
                if (vm.Cliente != null)
                {
                    // ..y el acceso a cobros está permitido para el usuario logeado..
                    if (vm.AccesoACobros.Value == true)
                    {
                        // Asignar la pantalla
                        UcInfCobros ucCobrosC = new UcInfCobros();
                        ucCobrosC.ScreenId = vm.AccesoACobros.Key;

                        // Cargar desde el control **
                        ucCobrosC.showCobrosDeCliente(vm.Cliente.Codigo, vm.Cliente.NombreCompuesto);

                        // Añadir la pantalla en el contenedor del menú SILVER
                        ContenedorPantallasManager.addPantalla(ucCobrosC, vm.AccesoACobros.Key, Translator.Translate("Cobros"));

                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Cargar la pantalla de los Proyectos relacionadas con el cliente seleccionado
        /// </summary>
        private void Proyectos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Si está cargado el cliente..
                if (vm.Cliente != null)
                {
                    // ..y el acceso a proyectos está permitido para el usuario logeado..
                    if (vm.AccesoAProyectos.Value == true)
                    {
                        // Asignar la pantalla
                        UcInfProyectos ucProyectosC = new UcInfProyectos();
                        ucProyectosC.ScreenId = vm.AccesoAProyectos.Key;

                        // Cargar desde el control **
                        ucProyectosC.showProyectosDeCliente(vm.Cliente.Codigo, vm.Cliente.NombreCompuesto);

                        // Añadir la pantalla en el contenedor del menú SILVER
                        ContenedorPantallasManager.addPantalla(ucProyectosC, vm.AccesoAProyectos.Key, Translator.Translate("Proyectos"));
                    }
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.OK).Show();
            }
        }       
    }
}
