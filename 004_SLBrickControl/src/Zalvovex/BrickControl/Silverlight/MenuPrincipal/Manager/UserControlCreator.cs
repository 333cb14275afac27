/*
 * Maps a menu screen ID to what should open. Most IDs build a new user control implementing
 * IUserControlManager. The help, demo, training and chat IDs, and the subscription ID when the
 * PayPal Silverlight form flag is off, open a browser link instead and return null at once.
 * Matching is an exact string comparison in one switch. Each control that is built gets the key
 * argument as its ScreenId before it is returned, and an ID that matches no case ends in an
 * exception rather than a null result.
 */
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.LoginAplicacion;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.TraspasosDeMateriales;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.FormasPago;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Idiomas;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Integracion;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.ImportarExportar;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.IVAs;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Monedas;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Paises;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.TipoDeCambio;
using Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.UnidadesMedidas;
using Zalvovex.BrickControl.Silverlight.ModuloCRM;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades;
using Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes;
using Zalvovex.BrickControl.Silverlight.ModuloEjemplo;
using Zalvovex.BrickControl.Silverlight.ModuloEntidades;
using Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes;
using Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores;
using Zalvovex.BrickControl.Silverlight.ModuloEntidades.Trabajadores.Categorias;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.ConfiguracionGeneral;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Entidades;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Gastos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Ingresos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Seguridad;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Tesoreria;
using Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl;
using Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl.Configuracion;
using Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl.Facturacion;
using Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Bases_de_Precios;
using Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos;
using Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos;
using Zalvovex.BrickControl.Silverlight.ModuloSeguridad.MiUsuario;
using Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Roles;
using Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Usuarios;
using System;
using System.Windows.Threading;
using SlBrickControl.UserControls;

namespace Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager
{
    /// <summary>
    /// Keeps no state. Each call gives back a fresh control, null after a link has been opened, or
    /// an exception.
    /// </summary>
    public static class UserControlCreator
    {
        /// <summary>
        /// screenID picks the branch and key becomes the control's ScreenId; the two can differ,
        /// and only key is left on the returned control.
        /// </summary>
        public static IUserControlManager createControl(string screenID, string key, Dispatcher uiThread)
        {
            // Stays null when no case matches, and the check after the switch turns that into an
            // exception.
            IUserControlManager userControl = null;
            // Case order does not matter because every label is a distinct literal; an ID must
            // match character for character, letter case included.
            switch (screenID)
            {
                #region Entidades

                // B030202 and B030203 build two different category controls and, unlike the
                // Entidades cases below them, carry no inline label.
                case "B030202":
                    userControl = new UcCategorias();
                    break;

                case "B030203":
                    userControl = new UcCategorias2();
                    break;

                case "B030101": // Entidades - Empresas
                    userControl = new UcEmpresas();
                    break;

                case "B030102": // Entidades - Clientes
                    userControl = new UcClientes();
                    break;

                case "B030201": // Entidades - Trabajadores
                    userControl = new UcTrabajadores();
                    break;

                case "B030103": // Entidades - Proveedores
                    userControl = new UcProveedores();
                    break;

                #endregion Entidades

                #region Mi BrickControl

                case "B010101": // Mi BrickControl - Modificación Suscripcion
                    // With the flag on, the subscription screen is an in-app control that follows
                    // the normal path; with it off, no control is built and the method returns
                    // null after opening the external form.
                    if(BrickControl.Auxiliares.UserInfo.UsarFormularioSilverlightSuscripcionPayPal)
                        userControl = new UcModificarMiSuscripcion();
                    else
                    {
                        ZalvovexHyperlinkButton hipLink = new ZalvovexHyperlinkButton();
                        // Idioma is upper-cased before the comparison, so "es" or "Es" picks the
                        // Spanish form and any other language, such as "en" or "fr", picks the
                        // English one; the cast expects CurrentUser to be a Usuario.
                        hipLink.NavigateUri = ((Zalvovex.Renrerix.Core.Seguridad.Usuario) BrickControl.Auxiliares.UserInfo.CurrentUser).Idioma.ToUpper() == "ES" ? 
                            new Uri(BrickControl.Auxiliares.UserInfo.UrlFormularioSuscripcionExternoES):
                            new Uri(BrickControl.Auxiliares.UserInfo.UrlFormularioSuscripcionExternoEN);
                        // "_blank" names a new browser window as the target, leaving the
                        // application page in place.
                        hipLink.TargetName = "_blank";
                        // The button is created only to trigger its navigation through
                        // OnClickPublic and is never placed in the visual tree here.
                        hipLink.OnClickPublic();
                        // Returning here skips both the ScreenId step and the null check, so
                        // callers must accept null from this ID.
                        return null;
                    }
                    // Reached only through the flag-on branch, with a control already built.
                    break;


                case "B010102": // Mi BrickControl - Brick Points
                    userControl = new UcComprarBrickPoints();
                    break;

                case "B010103": // Mi BrickControl - Información del cliente
                    userControl = new UcDatosFacturacion();
                    break;

                case "B010104": // Mi BrickControl - Facturación
                    userControl = new UcFacturasSuscr();
                    break;

                #endregion Mi BrickControl

                #region Contabilidad

                case "B060101": // Contabilidad - Facturas de Compra
                    userControl = new UcFacturasCompra();
                    break;

                case "B060103": // Contabilidad - Recepción Materiales
                    userControl = new UcRecepcion();
                    break;

                case "B060102": // Contabilidad - Partes de Trabajador
                    userControl = new UcPartesDeTrabajador();
                    break;

                case "B060201": // Contabilidad - Facturas de Venta
                    userControl = new UcFacturasVenta();
                    break;

                case "B060202": // Contabilidad - Facturación por Certificación
                    userControl = new UcFacturacionCertificacion();
                    break;

                #endregion Contabilidad

                #region Seguridad

                // Like every other branch that builds a control, these create a new instance on
                // each call; nothing is cached between calls.
                case "B020101": // Seguridad - Mi Usuario
                    userControl = new UcModificarUsuario();
                    break;

                case "B020102": // Seguridad - Usuarios
                    userControl = new UcUsuarios();
                    break;

                case "B020103": // Seguridad - Roles
                    userControl = new UcRoles();
                    break;

                #endregion Seguridad

                #region Obras

                // -- AVANCE DE OBRA
                case "B050103":
                    // The Obras cases are not in numeric order, which makes no difference to a
                    // string switch.
                    userControl = new UcAvanceDeObra();
                    break;
                // -- Certificación
                case "B050106":
                    userControl = new UcCertificacion();
                    break;
                // -- Cálculo de Recursos
                case "B050105":
                    userControl = new UcCalculoDeRecursos();
                    break;
                // -- Proyectos
                case "B050101":
                    userControl = new UcProyectos();
                    break;

                // -- Bases de Precios
                case "B050107":
                    userControl = new UcBasesPrecios();
                    break;

                // -- Presupuestos
                case "B050108":
                    userControl = new UcPresupuestos();
                    break;

                // -- Analisis de Costos
                case "B050109":
                    userControl = new UcAnalisisDeCosto();
                    break;

                // -- Planificación
                case "B050110":
                    userControl = new UcPlanificacion();
                    break;

                #endregion Obras

                #region Configuración General

                case "B040204": // Configuración General - Unidades de medida
                    userControl = new UcUnidadesMedidas();
                    break;

                case "B040205": // Configuración General - Idiomas
                    userControl = new UcIdiomas();
                    break;

                case "B040203": // Configuración General - IVA
                    userControl = new UcIVAs();
                    break;

                case "B040202": // Configuración General - Formas de pago
                    userControl = new UcFormasPago();
                    break;

                case "B040101": // Configuración General - Monedas
                    userControl = new UcMonedas();
                    break;

                case "B040102": // Configuración General - Tipo de cambio
                    userControl = new UcTipoCambio();
                    break;

                case "B040201": // Configuración General - Paises
                    userControl = new UcPaises();
                    break;

                case "B040206": // Configuración General - Plantillas de documentos
                    userControl = new UcPlantillasDeDocumentosEdit();
                    break;

                case "B040207": // Configuración General - Integración
                    userControl = new UcDatosIntegracion();
                    break;
                    
                case "B040208": // Configuración General - Importar/Exportar datos
                    userControl = new UcImportarExportarDatos();
                    break;

                #endregion Configuración General

                #region CRM

                // The CRM entity screens use six-digit IDs under B1101, while the CRM report
                // screens below use seven digits.
                case "B110101": // CRM - Contactos
                    userControl = new UcCRMContactos();
                    break;

                case "B110102": // CRM - Cuentas
                    userControl = new UcCRMCuentas();
                    break;

                case "B110103": // CRM - Oportunidades
                    userControl = new UcCRMOportunidades();
                    break;

                case "B110104": // CRM - Actividades
                    userControl = new UcCRMActividades();
                    break;

                // The report IDs append one more digit to B110105, for example B1101051, so each
                // is its own key; B110105 alone matches no case and would reach the exception.
                case "B1101051":
                    userControl = new UcCRMInformesContactos();
                    break;
                case "B1101052":
                    userControl = new UcCRMInformesCuentas();
                    break;

                case "B1101054":
                    userControl = new UcCRMInformesActividades();
                    break;

                case "B1101053":
                    userControl = new UcCRMInformesOportunidades();
                    break;

                    #endregion CRM

                #region Almacenes

                // These controls take no constructor arguments and get their ScreenId only from
                // key after the switch.
                case "B120101": // Almacenes - Artículos
                    userControl = new UcArticulos();
                    break;

                case "B120102": // Almacenes - Traspasos de Materiales
                    userControl = new UcTraspasoDeMaterial();
                    break;

                case "B120103": // Almacenes - Almacenes
                    userControl = new UcAlmacenes();
                    break;

                case "B120104": // Almacenes - Pedidos de compra
                    userControl = new UcPedidoDeCompra();
                    break;

                #endregion Almacenes

                #region Informes

                case "B080403":
                    // These two report screens, and no other case, receive screenID in their
                    // constructors, so they keep the menu ID even though ScreenId is later set to
                    // key.
                    userControl = new UcReportViewer(screenID);
                    break;
                case "B080404":
                    userControl = new UcValidacionesDatos(screenID);
                    break;

                // -- Moneda y cambio
                case "B070301":
                    userControl = new UcInfTiposDeCambio();
                    break;

                // -- Compañías
                case "B070101":
                    userControl = new UcInfEmpresas();
                    break;

                // -- Clientes
                case "B070102":
                    userControl = new UcInfClientes();
                    break;

                // -- Proveedores
                case "B070103":
                    userControl = new UcInfProveedores();
                    break;

                // -- Trabajadores
                case "B070104":
                    userControl = new UcInfTrabajadores();
                    break;

                // -- Usuarios
                case "B070201":
                    userControl = new UcInfUsuarios();
                    break;

                // -- Rol
                case "B070202":
                    userControl = new UcInfRoles();
                    break;

                // -- Gasto por Trabajador
                case "B07060102":
                    // B07060102, B07060101 and B07060201 are longer than the other Informes IDs,
                    // so they have to be matched as whole strings.
                    userControl = new UcInfPartesDeTrabajo();
                    break;

                // -- Factura Recibida
                case "B07060101":
                    userControl = new UcInfFacturasDeCompra();
                    break;

                // -- Factura Emitida
                case "B07060201":
                    userControl = new UcInfFacturasDeVenta();
                    break;

                // -- Proyectos
                case "B070401":
                    userControl = new UcInfProyectos();
                    break;

                // -- Cuentas por cobrar
                case "B070701":
                    userControl = new UcInfCobros();
                    break;

                // -- Cuentas por pagar
                case "B070702":
                    userControl = new UcInfPagos();
                    break;

                // -- Resultado de Proyecto
                case "B070600":
                    userControl = new UcInfResultadoProyecto();
                    break;

                #endregion Informes

                #region Demos, Ayuda y Soporte
                // Help and support links: each builds a hyperlink, opens it and returns null, so
                // none of them reaches the ScreenId assignment or the exception.
                case "B080101":
                    {
                        ZalvovexHyperlinkButton hipLink = new ZalvovexHyperlinkButton();
                        // The language is chosen as in the subscription case: an upper-cased
                        // Idioma of ES selects the Spanish wiki, and any other value selects the
                        // English one.
                        hipLink.NavigateUri= ((Zalvovex.Renrerix.Core.Seguridad.Usuario) BrickControl.Auxiliares.UserInfo.CurrentUser).Idioma.ToUpper() == "ES"
                            ? new Uri("http://es.wiki.vendor.example")
                            : new Uri("http://en.wiki.vendor.example");
                        hipLink.TargetName = "_blank";
                        hipLink.OnClickPublic();
                    }
                    return null;

                case "B080102":
                    // -- Manual de referencia
                    {
                        ZalvovexHyperlinkButton hipLink = new ZalvovexHyperlinkButton();
                        // The same address is used whatever the user's language.
                        hipLink.NavigateUri = new Uri("http://es.wiki.vendor.example/manual-referencia");
                        hipLink.TargetName = "_blank";
                        hipLink.OnClickPublic();
                    }
                    return null;

                case "B080103":
                    // -- FAQS - Frequently asked question
                    {
                        ZalvovexHyperlinkButton hipLink = new ZalvovexHyperlinkButton();
                        // No language check here either; every user gets the same address.
                        hipLink.NavigateUri = new Uri("http://es.wiki.vendor.example/faqs");
                        hipLink.TargetName = "_blank";
                        hipLink.OnClickPublic();
                    }
                    return null;

                case "B080104":
                    // -- Solicitar una Demo
                    {
                        ZalvovexHyperlinkButton hipLink = new ZalvovexHyperlinkButton();
                        // The demo page follows the same ES test, so any non-ES language gets the
                        // second address.
                        hipLink.NavigateUri = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Idioma.ToUpper() == "ES"
                            ? new Uri("http://www.vendor.example/es/demos")
                            : new Uri("http://www.vendor.example/demos");
                        hipLink.TargetName = "_blank";
                        hipLink.OnClickPublic();
                    }
                    return null;

                case "B080301":
                    // -- Consultar con un Ninja
                    {
                        ZalvovexHyperlinkButton hipLink = new ZalvovexHyperlinkButton();
                        // Same upper-cased ES test; every other language falls to the second chat
                        // address.
                        hipLink.NavigateUri = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)BrickControl.Auxiliares.UserInfo.CurrentUser).Idioma.ToUpper() == "ES"
                             ? new Uri("http://www.vendor.example/es/chat/")
                             : new Uri("http://www.vendor.example/chat/");
                        hipLink.TargetName = "_blank";
                        hipLink.OnClickPublic();
                    }
                    return null;

                case "B080105":
                    // -- Entrenamiento Online
                    {
                        ZalvovexHyperlinkButton hipLink = new ZalvovexHyperlinkButton();
                        // A fixed address, used for every language.
                        hipLink.NavigateUri = new Uri("http://www.vendor.example/es/live-training");
                        hipLink.TargetName = "_blank";
                        hipLink.OnClickPublic();
                    }
                    return null;


                #endregion

                #region Ejemplo

                // These example screens are the only cases that set ScreenId inside the switch.
                case "B080401":
                    userControl = new UcHolaMundo();
                    // This value does not last: after the switch, ScreenId is set to key, so the
                    // returned control carries key and not B080401.
                    userControl.ScreenId = "B080401";
                    break;

                case "B080402":
                    userControl = new UcAvanzado();
                    userControl.ScreenId = "B080402";
                    break;

                    #endregion Ejemplo

            }

            #region Seteando el vaor del atributo ScreenId y Key

            // Only a null userControl reaches the throw, which means screenID matched no case,
            // since the link branches have already returned.
            if (userControl != null)
            {
                // Replaces any ScreenId set inside a case, the example cases included, with the
                // caller's key.
                userControl.ScreenId = key;
            }
            else
                throw new Exception("El Control que desea instanciar no deriva de IUserControlManager");
            #endregion
            // Always non-null when execution gets here.
            return userControl;

        }
    }
}
