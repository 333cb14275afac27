/*
 * Header panel for editing a sales invoice. The hosting screen pushes company, client, currency,
 * series, totals and the invoice itself in through public setters, which mostly forward to the
 * FacturasVentaEditCabViewModel taken from the XAML resources. The host reads back validity,
 * change detection and the edited invoice through screenToObject. The constructor decides, from
 * the database owner client and a special permission under screen B060201, whether the posting
 * date is shown and whether locking is allowed. The lock checkbox handlers stamp or clear the lock
 * date on the view model, in some cases asking for confirmation in a child window and acting only
 * after a Yes. The company is also mirrored into the shared UcCodeDescription.Session so lookup
 * controls can use it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils.WCF;
using Zalvovex.Renrerix.Core;
using System.Windows.Media;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public partial class UcFacturasVentaEditCab : UserControl
    {
        public string ScreenId { get; set; }

        /// <summary>
        /// View model declared as the "ViewModel" resource in the XAML; every public method below
        /// reads or writes it, so it must be fetched right after InitializeComponent.
        /// </summary>
        private FacturasVentaEditCabViewModel vm;
        /// <summary>
        /// Set on the first Loaded event, since Loaded can fire again when the control is re-added
        /// to the visual tree; it also gates regionalizar.
        /// </summary>
        private Boolean loaded;
        /// <summary>
        /// Not raised in this class; getTipoDeCambio hands its subscribers to the view model.
        /// </summary>
        public event EventHandler<EventArgs> OnGetTipoDeCambio;

        public UcFacturasVentaEditCab()
        {
            InitializeComponent();
            // The cast throws if the resource is missing or of another type.
            vm = (FacturasVentaEditCabViewModel)Resources["ViewModel"];
            vm.init(Dispatcher, ScreenId);
            loaded = false;
            
            // Si es CALNELIN, fecha de contabilizacion es visible de inicio (paquete)
            if ( UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                vm.EsVisibleFechaContabilizacion = Visibility.Visible;
            else
                vm.EsVisibleFechaContabilizacion = Visibility.Collapsed;

            NodoInfoBCtl B06;
            // Locking rights come from the user's screen map: screen B06 is looked up, then node
            // B060201 under it, and EstaHabilitadoBloqueo becomes true if any special permission
            // of that node has id 22. If either node is missing, the flag keeps the view model's
            // default.
            if (Zalvovex.BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue("B06", out B06))
            {
                NodoInfoBCtl nodoB060201 = UserInfo.getNodoScreenId("B060201", B06);

                if (nodoB060201 != null)
                {
                    foreach (RolPermisoEspecial permiso in nodoB060201.PermisosEspeciales)
                    {
                        if (Convert.ToInt32(permiso.IdPermiso) == 22)
                        {
                            vm.EstaHabilitadoBloqueo = true;
                        }
                    }
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Styling runs once per control instance; later Loaded events return immediately.
                if (loaded) return;

                loaded = true;
                regionalizar();
            }
            catch (Exception ex)
            {

                // Errors are shown in a message box instead of escaping the event handler.
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                // Runs on every layout pass: once the expander's template exists, its root element
                // is searched for the part named HeaderButton, which is removed from tab order so
                // tabbing through the header fields skips the expander toggle. Each step checks
                // for null because the template may not be applied yet on early passes.
                if (VisualTreeHelper.GetChildrenCount(expander) > 0)
                {
                    FrameworkElement rootElement = VisualTreeHelper.GetChild(expander, 0) as FrameworkElement;
                    if (rootElement != null)
                    {
                        Control headerButton = rootElement.FindName("HeaderButton") as Control;
                        if (headerButton != null)
                        {
                            headerButton.IsTabStop = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        public void asignarValoresPorDefecto(string formaPagoCodigo, string monedaCodigo)
        {
            vm.asignarValoresPorDefecto(formaPagoCodigo, monedaCodigo);
        }

        public void habilitarEdicion(Boolean isNuevaFactura, Boolean existeVencimientoPago)
        {
            vm.habilitarEdicion(isNuevaFactura, existeVencimientoPago);
        }

        public Boolean getTipoDeCambio()
        {
            // Passes the host's OnGetTipoDeCambio subscribers to the view model; the Boolean
            // result comes straight from it.
            return vm.getTipoDeCambio(OnGetTipoDeCambio);
        }

        public void setCodigoEmpresaBCtl(string codigoEmpresa)
        {
            vm.EmpresaCodigo = codigoEmpresa;
        }

        public void setEmpresaInfo(EmpresaBCtl empresaBCtl, Boolean isNuevaFactura)
        {
            // Session is reached through the UcCodeDescription type, so one dictionary is shared
            // by all lookup controls; the company is added on first use and overwritten
            // afterwards, the same pattern objectToScreen repeats.
            if (!UcCodeDescription.Session.ContainsKey("Empresa"))
            {
                UcCodeDescription.Session.Add("Empresa", empresaBCtl);
            }
            else
            {
                UcCodeDescription.Session["Empresa"] = empresaBCtl;
            }

            vm.setEmpresaInfo(empresaBCtl);

            // The series picker is unlocked only for new invoices; for an existing invoice its
            // enabled state is left to the view model.
            if (isNuevaFactura)
            {
                vm.SerieCodigoEnabled = true;
            }
        }

        public void setEmpresaColor(Color colorEmpresa)
        {
            vm.EmpresaColor = new SolidColorBrush(colorEmpresa);
        }

        public void setClienteInfo(ClienteTercerosBCtl clienteTercerosBCtl)
        {
            vm.setClienteInfo(clienteTercerosBCtl);
        }

        public void setFacturaConfirmada(FacturaDeVenta factura)
        {
            vm.setFacturaConfirmada(factura);
        }

        public void setMonedaInfo(Moneda moneda)
        {
            vm.setMonedaInfo(moneda);
        }

        public void setSerieInfo(Serie serie)
        {
            // Only the series' SerieLibre value is copied; the rest of the Serie object is not
            // kept.
            vm.SerieCodigo = serie.SerieLibre;
        }

        public void setTotalFactura(decimal totalFactura)
        {
            vm.setTotalFactura(totalFactura);
        }

        public void setFacturaBloqueada()
        {
            vm.FacturaEstaBloqueada = true;
            // Lock time is recorded in UTC.
            vm.FechaBloqueo = DateTime.UtcNow;
        }
        public Boolean isValidFacturaDeVentaCab()
        {
            Boolean valid = vm.isValidFacturaDeVentaCab();

            // The pickers validate only when the view model reports failure, so their error
            // markers appear just then; the returned result is still the view model's.
            if (!valid)
            {
                ucCodeDescriptionEmpresas.validate();
                ucCodeDescriptionClientes.validate();
                ucCodeDescripcionFormaDePago.validate();
                ucCodeDescripcionMonedas.validate();
                ucCodeDescripcionSerie.validate();
            }

            return valid;
        }

        public void clearFacturaDeVentaEditCab()
        {
            ucCodeDescriptionEmpresas.clear();
            ucCodeDescriptionClientes.clear();
            ucCodeDescripcionFormaDePago.clear();
            ucCodeDescripcionMonedas.clear();
            ucCodeDescripcionSerie.clear();

            // Along with clearing the five pickers, the date and exchange-rate error texts and
            // their error types are reset to empty so no stale message remains.
            vm.ErrorTypeFecha = string.Empty;
            vm.ErrorFecha = string.Empty;
            vm.ErrorTypeTipoCambio = string.Empty;
            vm.ErrorTipoCambio = string.Empty;
        }

        public Boolean existenCambiosEnCabezal(FacturaDeVenta facturaDeVenta, Boolean isNuevaFactura)
        {
            return vm.existenCambiosEnCabezal(facturaDeVenta, isNuevaFactura);
        }

        public void setTipoCambioInicio(FacturaDeVenta facturaDeVenta)
        {
            vm.setTipoCambioInicio(facturaDeVenta);
        }

        public void setFacturaNumero(long facturaNumero)
        {
            vm.FacturaNumero = facturaNumero;
        }

        public void objectToScreen(FacturaDeVenta facturaDeVenta)
        {
            // The company goes into the shared session before the view model loads the invoice so
            // lookup controls resolve against it; a null invoice, or one without a company, skips
            // this step but is still passed to the view model.
            if (facturaDeVenta != null && facturaDeVenta.EmpresaFacVenta != null)
            {
                if (!UcCodeDescription.Session.ContainsKey("Empresa"))
                {
                    UcCodeDescription.Session.Add("Empresa", facturaDeVenta.EmpresaFacVenta);
                }
                else
                {
                    UcCodeDescription.Session["Empresa"] = facturaDeVenta.EmpresaFacVenta;
                }
            }

            vm.objectToScreen(facturaDeVenta);

            // For the database owner client compared here, an invoice that already has a posting
            // date (any value other than DateUtil.NullValueGenexus) cannot be locked from this
            // screen.
            if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN" && 
                vm.FechaContabilizacion != DateUtil.NullValueGenexus)
            {
                vm.EstaHabilitadoBloqueo = false;
            }
        }

        public void screenToObject(ref FacturaDeVenta facturaDeVenta)
        {
            vm.screenToObject(ref facturaDeVenta);
        }

        #region BrickControlAbstract
        /// <summary>
        /// Always reports success; nothing is released here.
        /// </summary>
        public Boolean Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Does nothing before the first Loaded event; UserControl_Loaded calls it again once
            // loaded is set.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        #endregion

        private void ckbBloqueado_Checked(object sender, RoutedEventArgs e)
        {
            // Acts only on a loaded invoice with no lock date yet (DateUtil.NullValueGenexus marks
            // it empty), so re-checking an already locked invoice does not restamp its date.
            // Outside the special client, or when a posting date exists, the lock date is set to
            // now and CambioEnBloqueoPersistir flags it for saving.
            if (vm.FacturaCargada && vm.FechaBloqueo == DateUtil.NullValueGenexus)
            {
                if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                {
                    if(vm.FechaContabilizacion == DateUtil.NullValueGenexus)
                    {
                        DateTime primeraFechaDelMesActual;

                        // First day of the current month in UTC. For example, with today in March,
                        // an invoice dated in February triggers the question, while one dated
                        // March 3 is locked directly.
                        primeraFechaDelMesActual = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);

                        if (vm.FacturaFecha < primeraFechaDelMesActual)
                        {
                            String cadenaPregunta = "¿Desea bloquear la factura actual?";

                            // Here the lock is applied only from OnMessageBoxClosedBloquear after
                            // a Yes, through vm.bloquearFacturaDeVenta rather than the
                            // CambioEnBloqueoPersistir flag used in the other branches.
                            ChWinZalvovexMessageBox childWindow = new ChWinZalvovexMessageBox("Bloqueo de Factura", cadenaPregunta, InformMessageType.Question,
                               InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.NO, false);

                            childWindow.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedBloquear);
                            childWindow.Show();
                        }
                        else
                        {
                            vm.FechaBloqueo = DateTime.UtcNow;
                            vm.CambioEnBloqueoPersistir = true;
                        }
                    }
                    else
                    {
                        vm.FechaBloqueo = DateTime.UtcNow;
                        vm.CambioEnBloqueoPersistir = true;
                    }
                }
                else
                {
                    vm.FechaBloqueo = DateTime.UtcNow;
                    vm.CambioEnBloqueoPersistir = true;
                }
            }
        }

        /// <summary>
        /// Yes stamps the lock date and calls the view model's lock operation; No and any other
        /// result leave the view model unchanged. Since this runs from the child window's close
        /// callback, exceptions go to vm.InformException for the view model to report.
        /// </summary>
        private void OnMessageBoxClosedBloquear(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (result == MessageBoxResult.Yes)
                        {
                            vm.FechaBloqueo = DateTime.UtcNow;
                            vm.bloquearFacturaDeVenta();
                        }

                        break;

                    case MessageBoxResult.No:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ckbBloqueado_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unlocking always needs confirmation and is offered only when the invoice is loaded
            // and has a lock date.
            if (vm.FacturaCargada && vm.FechaBloqueo != DateUtil.NullValueGenexus)
            {
                String cadenaPregunta = "¿Desea desbloquear la factura actual?";

                ChWinZalvovexMessageBox childWindow = new ChWinZalvovexMessageBox("Desbloqueo de Factura", cadenaPregunta, InformMessageType.Question,
               InformMessageButton.YesNo, ChWinZalvovexMessageBox.FocusButton.NO, false);

                childWindow.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosedDesbloquear);
                childWindow.Show();
            }
        }

        /// <summary>
        /// On Yes, the lock date returns to the DateUtil.NullValueGenexus empty marker before
        /// vm.desbloquearFacturaDeVenta runs, so the checked handler treats the invoice as unlocked
        /// again; other answers change nothing, and errors go to vm.InformException.
        /// </summary>
        private void OnMessageBoxClosedDesbloquear(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (result == MessageBoxResult.Yes)
                        {
                            vm.FechaBloqueo = DateUtil.NullValueGenexus;
                            vm.desbloquearFacturaDeVenta();
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
    }
}
