/*
 * Code-behind for the header section of a materials-reception edit screen, which passes nearly all
 * work to a RecepcionEditCabViewModel taken from the XAML resources. The host screen pushes
 * company, supplier, currency, purchase-type and worker data in through the set methods. It moves
 * a reception record in and out with objectToScreen and screenToObject, and asks the view model
 * about validity and changes. The control's own work is view-only: focus, tab order, picture
 * loading, styling on first load, and opening the linked purchase invoice in a new tab when the
 * user has access to that screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System.Collections.Generic;
using System.Windows.Threading;
using System.IO;
using Zalvovex.BrickControl.Auxiliares;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcRecepcionEditCab : UserControl, IUserControlManager
    {
        #region VARIABLES
        /// <summary>
        /// View model instance declared as the "ViewModel" resource in the XAML; every public
        /// method below forwards to it.
        /// </summary>
        public RecepcionEditCabViewModel vm;
        /// <summary>
        /// Set on the first Loaded event so the Loaded handling runs once, and regionalizar does
        /// nothing until then.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Set by habilitarEdicion when the company code is editable; it only moves focus if it is
        /// set before the first Loaded event.
        /// </summary>
        private bool isEmpresaFocused;
        #endregion

        #region EVENTOS
        /// <summary>
        /// Passed to the view model by getTipoDeCambio.
        /// </summary>
        public event EventHandler<EventArgs> OnGetTipoDeCambio;
        #endregion

        #region PROPIEDADES
        public bool IsRecepcionFacturada
        {
            get { return this.vm.IsRecepcionFacturada; }
        }

        public bool PermitirEdicion { get; set; }
        #endregion
        
        #region CONSTRUCTOR
        public UcRecepcionEditCab()
        {
            // Required to initialize variables
            InitializeComponent();
            
            // The first item has an empty key and a single space as its text, so the movement
            // class can be left unset; "E" and "S" carry translated labels.
            this.comboBoxClaseMovimiento.Items.Add(new KeyValuePair<string, string>(String.Empty, " "));
            this.comboBoxClaseMovimiento.Items.Add(new KeyValuePair<string, string>("E", Translator.Translate("Entrada")));
            this.comboBoxClaseMovimiento.Items.Add(new KeyValuePair<string, string>("S", Translator.Translate("Salida")));

            // The resource dictionary is filled by InitializeComponent, so the view model can only
            // be fetched after that call.
            this.vm = (RecepcionEditCabViewModel)this.Resources["ViewModel"];           
            this.vm.init(this.Dispatcher, this.ScreenId);
            this.isLoaded = false;
            this.isEmpresaFocused = false;
        }
        #endregion

        #region TRATAMIENTO DE Loaded
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // REGIONALIZACION
                if (this.isLoaded) return;
                // The flag is set before regionalizar is called because regionalizar does nothing
                // while isLoaded is false.
                this.isLoaded = true;                
                this.regionalizar();
                if (this.isEmpresaFocused) this.ucCodeDescriptionEmpresas.Focus();
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox ventana = new UcZalvovexMessageBox();
                ventana.showChildWindow(ex.Message);
            }
        }
        #endregion

        #region TRATAMIENTO DE LayoutUpdated
        /// <summary>
        /// Runs on every layout pass, so the header button is found again and kept out of tab order
        /// even after the template is rebuilt.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                // Para poner el boton como no focusable
                if (VisualTreeHelper.GetChildrenCount(this.expander) > 0)
                {
                    FrameworkElement expanderTemplate = VisualTreeHelper.GetChild(this.expander, 0) as FrameworkElement;
                    if (expanderTemplate != null)
                    {
                        // "HeaderButton" is the named part inside the expander's template; if the
                        // template has no such part, nothing changes.
                        Control expanderHeader = expanderTemplate.FindName("HeaderButton") as Control;
                        if (expanderHeader != null) expanderHeader.IsTabStop = false;
                    }
                }
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox ventana = new UcZalvovexMessageBox();
                ventana.showChildWindow(ex.Message);
            }
        }
        #endregion

        #region GETTERS Y SETTERS
        public RecepcionEditCabViewModel getViewModel()
        {
            return this.vm;
        }
        #endregion

        #region ASIGNAR VALORES POR DEFECTO
        public void asignarValoresPorDefecto(string monedaCodigo)
        {
            this.vm.asignarValoresPorDefecto(monedaCodigo);
        }
        #endregion

        #region HABILITAR EDICIÓN
        public void habilitarEdicion(bool isNuevaRecepcion)
        {
            this.vm.habilitarEdicion(isNuevaRecepcion);
            // Records whether the company code field ended up enabled, so the Loaded handler can
            // put the cursor there.
            this.isEmpresaFocused = this.vm.EmpresaCodigoEnabled;
        }
        #endregion

        #region HABILITAR EDICIÓN MONEDA
        public void habilitarEdicionMoneda(bool isRelacionadaConPedidos)
        {
            // The currency is locked when the reception is tied to orders.
            this.vm.MonedaRecepcionEnabled = !isRelacionadaConPedidos;
        }
        #endregion

        #region OBTENER TIPO DE CAMBIO
        public bool getTipoDeCambio(bool isNuevaRecepcion, string monedaSeleccionada, string monedaOriginal)
        {
            // The delegate is passed by value, so handlers added to OnGetTipoDeCambio after this
            // call are not included.
            return this.vm.getTipoDeCambio(isNuevaRecepcion, monedaSeleccionada, monedaOriginal, this.OnGetTipoDeCambio);
        }
        #endregion

        #region GET & SET
        public void setCodigoEmpresaBCtl(string codigoEmpresa)
        {
            this.vm.EmpresaCodigo = codigoEmpresa;
        }

        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
            this.vm.setEmpresaInfo(empresaBCtl);
        }

        public void setEmpresaColor(Color colorEmpresa)
        {
            // Wraps the plain color in a brush so the view model can bind it directly.
            this.vm.EmpresaColor = new SolidColorBrush(colorEmpresa);
        }

        public void setProveedorInfo(ProveedorBCtl proveedorBCtl)
        {
            this.vm.setProveedorInfo(proveedorBCtl);
        }

        public void setMonedaRecepcion(string codMoneda)
        {
            this.vm.MonedaRecepcion = codMoneda;
        }

        public void setMonedaInfo(Moneda moneda)
        {
            this.vm.setMonedaInfo(moneda);
        }

        public void setCompraTipoInfo(Zalvovex.Renrerix.Core.ImputacionCostos.CompraTipo compraTipo)
        {
            this.vm.setCompraTipoInfo(compraTipo);
        }

        public void setTrabajadorRecibeInfo(Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros.TrabajadorBCtl trabajador)
        {
            this.vm.setTrabajadorRecibeÌnfo(trabajador);
        }

        public bool isValidRecepcionDeMaterialesCab()
        {
            // When the view model finds the header invalid, the three lookup controls are told to
            // validate themselves, so each one can show its own error state.
            bool isValid = this.vm.isValidRecepcionDeMaterialesCab();
            if (!isValid)
            {
                this.ucCodeDescriptionEmpresas.validate();
                this.ucCodeDescriptionProveedores.validate();
                this.ucCodeDescripcionMonedas.validate();
            }
            return isValid;
        }

        public bool existenCambiosEnCabezal(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMaterialesIni, bool isNuevaRecepcion)
        {
            return this.vm.existenCambiosEnCabezal(recepcionDeMaterialesIni, isNuevaRecepcion);
        }

        public void setMonedaYTipoCambioInicio(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMateriales)
        {
            this.vm.setMonedaYTipoCambioInicio(recepcionDeMateriales);
            // After the currency and exchange rate are loaded, focus moves to the currency lookup.
            this.ucCodeDescripcionMonedas.Focus();
        }

        public void setTipoCambioInicio(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMateriales)
        {
            this.vm.setTipoCambioInicio(recepcionDeMateriales);
        }
        
        public void setImporteTotal(decimal importe)
        {
            this.vm.ImporteTotal = importe;
        }

        public void setNroRecepcion(string nroRecepcion)
        {
            this.vm.RecepcionNumero = nroRecepcion;
        }
        
        public void objectToScreen(Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMateriales)
        {
            this.vm.objectToScreen(recepcionDeMateriales);
            // Company and branch stay editable when editing is explicitly allowed or when the
            // reception has not been invoiced yet; the currency is editable only while it is not
            // invoiced.
            this.vm.EmpresaDelegacionEnabled = this.PermitirEdicion || !this.vm.IsRecepcionFacturada;
            this.vm.MonedaRecepcionEnabled = !this.vm.IsRecepcionFacturada;
           if (recepcionDeMateriales.ImagenPorDefecto != null)
            {
                // The stored picture bytes are decoded into a bitmap; if decoding throws, or there
                // are no bytes at all, the generic silhouette image from the component resources
                // is shown.
                try
                {
                    Image imgPorDefecto = new Image();
                    BitmapImage bm1 = new BitmapImage();
                    MemoryStream ms1 = new MemoryStream(recepcionDeMateriales.ImagenPorDefecto);
                    bm1.SetSource(ms1);
                    ImagenPorDefecto.Source = bm1;
                }
                catch
                {
                    BitmapImage bmPorDefecto = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    ImagenPorDefecto.Source = bmPorDefecto;
                }
            }
            else
            {
                BitmapImage bmPorDefecto = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                ImagenPorDefecto.Source = bmPorDefecto;
            }
        }

        public void screenToObject(ref Zalvovex.Renrerix.Core.ImputacionCostos.FacturaDeCompra recepcionDeMateriales)
        {
            this.vm.screenToObject(ref recepcionDeMateriales);
        }
        #endregion

        #region Evento del hipervínculo al número de Factura de Recepción de Materiales
        private void NroFacturaRecepcion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the invoice screen only if the user's menu tree holds an active node for
                // "B060101"; when access is denied nothing happens and no message is shown.
                KeyValuePair<string, bool> screen = this.hasAccessToScreen("B060101");
                if (screen.Value)
                {
                    // The new edit screen is built in mode "R", added to the screen container
                    // under the generated key, and then loaded with the invoice identified by
                    // company, type "F", supplier, number and date.
                    FacturasCompra.UcFacturasCompraEdit facturaCompraEdit = new FacturasCompra.UcFacturasCompraEdit("R");
                    facturaCompraEdit.edicionExterna(screen.Key);
                    ContenedorPantallasManager.addPantalla(facturaCompraEdit, screen.Key, Translator.Translate("Factura de Recepción de Materiales"));
                    facturaCompraEdit.editFacturaDeRecepcion(this.vm.EmpresaCodigo, "F", this.vm.ProveedorCodigo, this.vm.FacturaDeRecepcionNro, this.vm.FacturaDeRecepcionFecha);
                }
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox ventana = new UcZalvovexMessageBox();
                ventana.showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Looks up the top-level menu node from the first three characters of the id, so "B060101"
        /// searches under "B06", then searches its children for an active node with that Tag. On a
        /// match the returned key is the id with the node's Count plus one appended; for example,
        /// Count 2 gives "B0601013". With no match it returns the id and false, and with no
        /// top-level node it returns the default pair (null key, false).
        /// </summary>
        private KeyValuePair<string, bool> hasAccessToScreen(string screenId)
        {
            KeyValuePair<string, bool> isAccessible = new KeyValuePair<string, bool>();
            Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl superior;
            if (UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out superior))
            {
                Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoScreenId = null;
                // The loop has an empty body: its increment searches child i and advances, and the
                // condition stops it at the first match or after the last child.
                for (int i = 0; i < superior.Hijos.Count && nodoScreenId == null; nodoScreenId = this.getNodoScreenId(screenId, superior.Hijos[i])
                    , i++) ;
                isAccessible = nodoScreenId != null ? new KeyValuePair<string, bool>(screenId + (nodoScreenId.Count + 1).ToString(), true) : new KeyValuePair<string, bool>(screenId, false);
            }
            return isAccessible;
        }

        /// <summary>
        /// Depth-first search that checks the node itself before its children, in order. A node
        /// whose Tag matches but which is inactive is not returned, and its children are still
        /// searched.
        /// </summary>
        private Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl getNodoScreenId(string screenId, Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoInfoBCtl)
        {
            Zalvovex.Renrerix.Utils.WCF.NodoInfoBCtl nodoScreenId = null;
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
                nodoScreenId = nodoInfoBCtl;
            else
                for (int i = 0; i < nodoInfoBCtl.Hijos.Count && nodoScreenId == null; nodoScreenId = this.getNodoScreenId(screenId, nodoInfoBCtl.Hijos[i])
                    , i++) ;
            return nodoScreenId;
        }
        #endregion

        #region IUserControlManager Members
        /// <summary>
        /// Holds nothing to release and always reports success.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public String getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            if (this.isLoaded)
            {
                // Walks the control tree under Content and applies the shared styling; it is
                // skipped until the control has loaded.
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId { get; set; }
        #endregion
    }
}
