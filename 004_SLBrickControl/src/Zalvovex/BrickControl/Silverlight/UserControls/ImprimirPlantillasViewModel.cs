/*
 * Holds the state and logic of a print dialog that asks the BrickControl service to produce a
 * document from a template and then opens the link the service returns. A caller first runs one of
 * the init methods, or RecepcionDeMateriales. That stores the keys of the document to print and
 * the PlantillaTipo code, rebuilds the template-type and language combos, and starts an
 * asynchronous load of the active languages. Imprimir then picks a service operation from
 * PlantillaTipo and sends the stored keys, the selected template-type key, Plantilla and the
 * client's culture, and imprimirCallback opens the resulting URL. Purchase orders take an extra
 * round trip first: an extension check or a validation whose result either prints at once or
 * raises an event for the view. IsBusy is set before each service call and cleared when its
 * callback runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SlBrickControl;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows.Controls.Primitives;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Silverlight.UserControls
{
    public class ImprimirPlantillasViewModel : ViewModelBase
    {
        #region Tipos plantillas

        /// <summary>
        /// Codes compared with PlantillaTipo in Imprimir's switch. Each one chooses which service
        /// print operation runs and which stored fields it sends; PLANTILLA_PEDIDO is also compared
        /// with Plantilla.Tipo to tell a plain purchase order from its other layouts.
        /// </summary>
        public const string PLANTILLA_PRESUPUESTO = "PO";
        
        public const string PLANTILLA_AVANCE = "MP";

        public const string PLANTILLA_CERTIFICACION = "MC";

        /// <summary>
        /// PLANTILLA_FACTURACION sends certification data (Obra, Presupuesto, Certificacion, Fecha)
        /// to the certification-invoice operation.
        /// </summary>
        public const string PLANTILLA_FACTURACION = "Certificacion";

        /// <summary>
        /// PLANTILLA_MANUALES prints a sales invoice identified by Empresa, Serie and Numero, as
        /// stored by initFacturaVenta.
        /// </summary>
        public const string PLANTILLA_MANUALES = "Manuales";
         
        /// <summary>
        /// Pedido De Compra, Control De Subcontratas y Compra
        /// </summary>
        public const string PLANTILLA_PEDIDO = "PCompra";

        /// <summary>
        /// PLANTILLA_COMPRA prints a purchase document from the fields copied by
        /// RecepcionDeMateriales.
        /// </summary>
        public const string PLANTILLA_COMPRA = "Compra";
        
        #endregion

        /// <summary>
        /// Backing lists for the two combos; each entry pairs a code (Key) with display text
        /// (Value). setCombos replaces them with new collections rather than clearing them.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboTipos;
        private ObservableCollection<KeyValuePair<string, string>> _itemsComboIdiomas;

        /// <summary>
        /// Current combo selections; their setters copy the key, and for types also the value, into
        /// _tipo, _tipoDescripcion and _idioma.
        /// </summary>
        private KeyValuePair<string, string> _selectionComboTipos;
        private KeyValuePair<string, string> _selectionComboIdiomas;

        /// <summary>
        /// Languages last loaded from the service; readIdiomaByDescCallback replaces the whole
        /// container.
        /// </summary>
        private BusinessContainer<IdiomaGen> bcIdiomas = new BusinessContainer<IdiomaGen>();
        private string _tipo = string.Empty; 
        private string _tipoDescripcion = string.Empty;
        private string _idioma = string.Empty;

        private string id;
        /// <summary>
        /// Raises a change notification, unlike Tipo, TipoDescripcion and Idioma, whose setters
        /// notify nothing.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }

        /// <summary>
        /// Kind of document to print, one of the PLANTILLA_ codes; every init method sets it and
        /// Imprimir switches on it. A code matching no case makes Imprimir send nothing.
        /// </summary>
        public string PlantillaTipo { get; set; }

        public string Obra { get; set; }

        public string Presupuesto { get; set; }

        public int Certificacion { get; set; }

        public DateTime Fecha { get; set; }

        /// <summary>
        /// Extension of a purchase order to print, sent only by imprimirPedido. Imprimir resets it
        /// to -1 on every call, so any other value must be set after Imprimir runs and before
        /// imprimirPedido is called directly.
        /// </summary>
        public int AmpliacionId { get; set; }

        /// <summary>
        /// para identificar la factura de venta
        /// </summary>
        public string Empresa { get; set; }

        /// Codigo de la serie de la factura
        public string Serie { get; set; }
        /// Numero de la factura
        public long Numero { get; set; }

        /// <summary>
        /// para indentificar el documento de compra
        /// </summary>
        public string TipoDocumento { get; set; }      

        /// <summary>
        /// Codigo del proveedor en el pedido de Compra
        /// </summary>
        public int Proveedor { get; set; }

        /// <summary>
        /// Numero de Factura en el pedido de Compra
        /// </summary>
        public string Factura { get; set; }

        /// <summary>
        /// Fecha de Factura en el pedido de Compra
        /// </summary>
        public DateTime FechaFactura { get; set; }
        

        /// <summary>
        /// Holds the template-type key written by SelectionComboTipos; the print calls read
        /// SelectionComboTipos.Key rather than this property.
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        public string TipoDescripcion
        {
            get { return _tipoDescripcion; }
            set { _tipoDescripcion = value; }
        }

        /// <summary>
        /// Language code written by SelectionComboIdiomas; it stays empty until the language list
        /// loads and an entry matches the user's language.
        /// </summary>
        public string Idioma
        {
            get { return _idioma; }
            set { _idioma = value; }
        }

        private PlantillaWord _plantilla;
        /// <summary>
        /// Template sent with every print request. Imprimir also reads its Tipo in the
        /// certification and purchase-order cases, so it must be set before printing those kinds.
        /// </summary>
        public PlantillaWord Plantilla
        {
            get { return _plantilla; }
            set { _plantilla = value; OnPropertyChanged("Plantilla"); }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsComboTipos
        {
            get { return _itemsComboTipos; }
        }
        
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboIdiomas
        {
            get { return _itemsComboIdiomas; }
        }

        /// <summary>
        /// Setting a selection also updates Tipo and TipoDescripcion, but only SelectionComboTipos
        /// raises a change notification. For example, selecting the "PS" entry makes Tipo "PS" and
        /// TipoDescripcion the translated "Personalizada".
        /// </summary>
        public KeyValuePair<string, string> SelectionComboTipos
        {
            get { return _selectionComboTipos; }
            set { _selectionComboTipos = value; _tipo = _selectionComboTipos.Key.ToString(); _tipoDescripcion = _selectionComboTipos.Value.ToString(); OnPropertyChanged("SelectionComboTipos"); }
        }

        /// <summary>
        /// Setting a language copies only its code into Idioma; the description is not kept.
        /// </summary>
        public KeyValuePair<string, string> SelectionComboIdiomas
        {
            get { return _selectionComboIdiomas; }
            set { _selectionComboIdiomas = value; _idioma = _selectionComboIdiomas.Key.ToString(); OnPropertyChanged("SelectionComboIdiomas"); }
        }

        public ImprimirPlantillasViewModel()
        {
   
        }

        /// <summary>
        /// Stores the budget keys used by the PLANTILLA_PRESUPUESTO print and resets the combos.
        /// Fields that only other init methods set keep their earlier values.
        /// </summary>
        public void initPresupuesto(string obra, string presupuesto, string plantillaTipo)
        {
            this.Obra = obra;
            this.Presupuesto = presupuesto;
            this.PlantillaTipo = plantillaTipo;

            setCombos();
        }

        /// <summary>
        /// Also stores the measurement date sent by the PLANTILLA_AVANCE print.
        /// </summary>
        public void initAvance(string obra, string presupuesto, DateTime fecha, string plantillaTipo)
        {
            this.Obra = obra;
            this.Presupuesto = presupuesto;
            this.Fecha = fecha;
            this.PlantillaTipo = plantillaTipo;
            
            setCombos();
        }

        /// <summary>
        /// Supplies the certification number and date used by both certification layouts and by
        /// PLANTILLA_FACTURACION.
        /// </summary>
        public void initCertificacion(string obra, string presupuesto, int certificacion, DateTime fecha, string plantillaTipo)
        {
            this.Obra = obra;
            this.Presupuesto = presupuesto;
            this.Certificacion = certificacion;
            this.Fecha = fecha;
            this.PlantillaTipo = plantillaTipo;

            setCombos();
        }

        /// <summary>
        /// Identifies a sales invoice by company, series and number for the PLANTILLA_MANUALES
        /// print.
        /// </summary>
        public void initFacturaVenta(string empresa, string serie, long numero, string plantillaTipo)
        {
            this.Empresa = empresa;
            this.Serie = serie;
            this.Numero = numero;
            this.PlantillaTipo = plantillaTipo;

            setCombos();
        }

        /// <summary>
        /// Stores the order key used by the extension check, the subcontract validation and both
        /// purchase-order prints; the correlative number goes into Numero.
        /// </summary>
        public void initPedidoDeCompra(string codEmpresa, string tipoDocumento, long nroCorrelativo, string plantillaTipo)
        {
            this.Empresa = codEmpresa;
            this.TipoDocumento = tipoDocumento;
            this.Numero = nroCorrelativo;
            this.PlantillaTipo = plantillaTipo;

            setCombos();
        }

        /// <summary>
        /// Carga los datos de la plantilla Compra de Recepcion de materiales
        /// </summary>
        /// <param name="facturaDeCompra"></param>
        /// <param name="plantillaTipo"></param>
        public void RecepcionDeMateriales(FacturaDeCompra facturaDeCompra, string plantillaTipo)
        {
            // Copies the invoice's identifying fields one by one. facturaDeCompra must not be
            // null, or the first read throws before any state changes.
            this.Empresa = facturaDeCompra.Empresa;
            this.TipoDocumento = facturaDeCompra.TipoDocumento;
            this.Proveedor = facturaDeCompra.CodProveedor;
            this.Factura = facturaDeCompra.NroFactura;
            this.FechaFactura = facturaDeCompra.FechaFactura;
            this.PlantillaTipo = plantillaTipo;

            setCombos();
        }


        /// <summary>
        /// Rebuilds both combos in order. The type list is assigned and announced, then its first
        /// entry ("BC") is selected, so Tipo is never empty after an init. The language list is
        /// swapped for a new empty collection before loadIdiomas fills it, so repeated init calls
        /// don't duplicate languages.
        /// </summary>
        private void setCombos()
        {
            _itemsComboTipos = getItemsTiposPlantillas();
            OnPropertyChanged("ItemsComboTipos");
            // Index 0 always exists because getItemsTiposPlantillas returns two fixed entries.
            SelectionComboTipos = ItemsComboTipos[0];

            // The field is assigned before OnPropertyChanged so that bindings reading
            // ItemsComboIdiomas pick up the new collection.
            _itemsComboIdiomas = new ObservableCollection<KeyValuePair<string, string>>();
            OnPropertyChanged("ItemsComboIdiomas");
            loadIdiomas();
       }

        private ObservableCollection<KeyValuePair<string, string>> getItemsTiposPlantillas()
        {
            // Two fixed choices: "BC" for the standard template and "PS" for a custom one. Only
            // the display text is translated; the key sent to the service is not.
            ObservableCollection<KeyValuePair<string, string>> _itemCbPlantillas = new ObservableCollection<KeyValuePair<string, string>>();

            _itemCbPlantillas.Add(new KeyValuePair<string, string>("BC", Utility.Translator.Translate("BrickControl")));
            _itemCbPlantillas.Add(new KeyValuePair<string, string>("PS", Utility.Translator.Translate("Personalizada")));

            return _itemCbPlantillas;
        }

        /// <summary>
        /// Starts the asynchronous read of active languages and returns at once, with results
        /// arriving in readIdiomaByDescCallback. The catch sees only errors thrown while starting
        /// the call, not server errors.
        /// </summary>
        public void loadIdiomas()
        {            
            try
            {
                IsBusy = true;
                BrickControlService.Begin("LeerIdiomasActivos", readIdiomaByDescCallback);
            }
            catch (Exception e)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), e.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
            }            
        }
       
        private void readIdiomaByDescCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work runs on the UI thread because it changes the bound collection, the
            // selection and IsBusy.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    // A returned Exception means the server call failed; it is rethrown as a
                    // FaultException so the catch below shows its message.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        bcIdiomas = clientEventArgs.LoadResult<BusinessContainer<IdiomaGen>>();

                        // Each language becomes an entry keyed by its code, with its description
                        // as display text, appended to the collection that setCombos created.
                        foreach (var idioma in bcIdiomas)
                        {
                            _itemsComboIdiomas.Add(new KeyValuePair<string, string>(idioma.Idioma, idioma.Descripcion));
                        }

                        // Selects the first entry whose code equals the user's language. For
                        // example, if the third entry matches, index 2 is selected and Idioma
                        // takes that code. With no match, nothing is selected and Idioma keeps its
                        // earlier value.
                        for (int i = 0; i<_itemsComboIdiomas.Count;i++)
                        {
                          if (_itemsComboIdiomas[i].Key == UserInfo.Idioma.Idioma)
                          {
                              SelectionComboIdiomas = ItemsComboIdiomas[i];
                              break;
                          }
                        }
                        
                    }
                    else
                    {
                        ///throw server errors
                        throw (FaultException)(clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception ex)
                {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
                }
            });
        }

        /// <summary>
        /// Sends the print request for the current PlantillaTipo. Only errors raised while building
        /// or starting the call reach this catch, which shows a fixed translated message; server
        /// errors are handled in the callbacks.
        /// </summary>
        public void Imprimir()
        {
            try
            {
                IsBusy = true;
                // Reset so that a plain purchase-order print reached through
                // existeAmpliacionCallback requests no specific extension.
                this.AmpliacionId = -1;

                // Captures the client's current culture and sends it with the request. Under
                // es-ES, for example, this gives code "es-ES", decimal ",", thousands "." and
                // short date "dd/MM/yyyy".
                CulturaInfo infoCultura = new CulturaInfo();
                infoCultura.CodigoCultura = Thread.CurrentThread.CurrentCulture.Name;
                infoCultura.SeparadorDecimales = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                infoCultura.SeparadorMiles = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
                infoCultura.FormatoFecha = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;

                switch (PlantillaTipo)
                {
                    case PLANTILLA_PRESUPUESTO:

                        // Each print call passes the operation name, the callback and a null third
                        // argument. Then come the user name and the selected template-type key,
                        // then the document keys, Plantilla and the culture.
                        BrickControlService.Begin("ImprimirPresupuestoConPreciosBC", imprimirCallback,
                        null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName, 
                        this.SelectionComboTipos.Key,
                        this.Obra, 
                        this.Presupuesto, 
                        this.Plantilla,
                        infoCultura);

                        break;

                    case PLANTILLA_AVANCE:

                        BrickControlService.Begin("ImprimirMedicionProduccionConPreciosBC", imprimirCallback,
                        null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName, 
                        this.SelectionComboTipos.Key,
                        this.Obra, 
                        this.Presupuesto, 
                        this.Fecha,
                        this.Plantilla,
                        infoCultura);

                        break;

                    case PLANTILLA_CERTIFICACION:

                        // The comparative layout goes to its own operation with the same
                        // arguments, and any other certification template uses the priced one.
                        // Plantilla must be non-null here; otherwise reading Tipo throws and the
                        // generic error is shown.
                        if (this.Plantilla.Tipo == "MCComparativoPresupuesto")
                        {
                            BrickControlService.Begin("ImprimirMedicionCertificacionComparativoBC", imprimirCallback,
                            null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName, 
                            this.SelectionComboTipos.Key,
                            this.Obra, 
                            this.Presupuesto,
                            this.Certificacion,
                            this.Fecha,
                            this.Plantilla,
                            infoCultura);
                        }
                        else
                        {
                            BrickControlService.Begin("ImprimirMedicionCertificacionConPreciosBC", imprimirCallback,
                            null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName, 
                            this.SelectionComboTipos.Key,
                            this.Obra, 
                            this.Presupuesto,
                            this.Certificacion,
                            this.Fecha,
                            this.Plantilla,
                            infoCultura);
                        }
                        break;

                    case PLANTILLA_FACTURACION:

                        BrickControlService.Begin("ImprimirFacturaCertificacionBC", imprimirCallback,
                        null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName,
                        this.SelectionComboTipos.Key,
                        this.Obra,
                        this.Presupuesto,
                        this.Certificacion,
                        this.Fecha,
                        this.Plantilla,
                        infoCultura);

                        break;

                    case PLANTILLA_MANUALES:

                        // Sales invoices are keyed by Empresa, Serie and Numero rather than by
                        // project and budget.
                        BrickControlService.Begin("ImprimirFacturaDeVentaBC", imprimirCallback,
                        null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName,
                        this.SelectionComboTipos.Key,
                        this.Empresa,
                        this.Serie,
                        this.Numero,
                        this.Plantilla,
                        infoCultura);

                        break;

                    case PLANTILLA_PEDIDO:

                        // Purchase orders are not printed here directly. A plain order first asks
                        // whether extensions exist, and the subcontract-control layout first runs
                        // the server validation; any other Plantilla.Tipo sends nothing.
                        if (this.Plantilla.Tipo == ImprimirPlantillasViewModel.PLANTILLA_PEDIDO)
                        {
                            //si la plantilla es Pedido de Compra, miramos si el pedido tiene ampliaciones y mostramos un selector de ampliaciones
                            BrickControlService.Begin("ExistsPedidoDeCompraAmpliacion", existeAmpliacionCallback, null,
                                                    this.Empresa, this.TipoDocumento, this.Numero);
                        }
                        else if (this.Plantilla.Tipo == "PCompraControlSubcontrata")
                        {
                            //si la plantilla es Pedido de Compra Control de Subcontratas, miramos si el pedido tenga las validaciones correctas

                            BrickControlService.Begin("ValidacionPedidoControlDeSubcontratas", validaPedidoControlSubontrataCallback, null,
                                                    this.Empresa, this.TipoDocumento, this.Numero);
                        }

                        break;

                    case PLANTILLA_COMPRA:

                        // Sends the supplier, invoice number and invoice date copied by
                        // RecepcionDeMateriales.
                        BrickControlService.Begin("ImprimirCompraBC", imprimirCallback,
                        null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName,
                        this.SelectionComboTipos.Key,
                        this.Empresa,
                        this.TipoDocumento,
                        this.Proveedor,
                        this.Factura,
                        this.FechaFactura,
                        this.Plantilla,
                        infoCultura);

                        break;

                    default:
                        break;
                }

            }
            catch (Exception ex)
            {                
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("No se puedo realizar la impresión"), Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Raised with a null sender when the subcontract-control validation passes; this class
        /// does not itself go on to call imprimirPedidoControlSubcontrata.
        /// </summary>
        public event EventHandler CargarAvancesDeProyecto;

        /// <summary>
        /// Raised with a null sender, instead of printing, when the order has extensions; with no
        /// subscriber nothing further happens.
        /// </summary>
        public event EventHandler CargarAmpliaciones;

        /// <summary>
        /// Handles the result of ExistsPedidoDeCompraAmpliacion. True raises CargarAmpliaciones;
        /// false prints at once through imprimirPedido, with AmpliacionId still -1 from Imprimir.
        /// </summary>
        private void existeAmpliacionCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Boolean existe = clientEventArgs.LoadResult<Boolean>();

                        if (existe)
                        {
                            if (CargarAmpliaciones != null)
                                CargarAmpliaciones(null, new EventArgs());
                        }
                        else
                        {
                            // IsBusy was cleared above and imprimirPedido sets it again for its
                            // own call.
                            imprimirPedido();                         
                        }
                    }
                    else
                    {
                        ///throw server errors
                        throw (FaultException)(clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception ex)
                {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
                }
            });
        }

        /// <summary>
        /// Public so it can also be called after an extension is chosen; it sends whatever
        /// AmpliacionId holds at that moment as the last argument. The culture data is rebuilt the
        /// same way Imprimir builds it.
        /// </summary>
        public void imprimirPedido()
        {
            IsBusy = true;

            CulturaInfo infoCultura = new CulturaInfo();
            infoCultura.CodigoCultura = Thread.CurrentThread.CurrentCulture.Name;
            infoCultura.SeparadorDecimales = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            infoCultura.SeparadorMiles = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
            infoCultura.FormatoFecha = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                     
            BrickControlService.Begin("ImprimirPedidoDeCompraBC", imprimirCallback,
            null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName, 
            this.SelectionComboTipos.Key,
            this.Empresa, 
            this.TipoDocumento, 
            this.Numero,
            this.Plantilla,
            infoCultura,
            this.AmpliacionId);
        }

        /// <summary>
        /// True means the order lines meet the subcontract-control conditions, and
        /// CargarAvancesDeProyecto is raised. False shows a translated notice listing the
        /// conditions (same project, assigned at task level, no repeated task assignment) and
        /// prints nothing.
        /// </summary>
        private void validaPedidoControlSubontrataCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Boolean existe = clientEventArgs.LoadResult<Boolean>();

                        if (existe)
                        {
                            if (CargarAvancesDeProyecto != null)
                                CargarAvancesDeProyecto(null, new EventArgs());
                        }
                        else
                        {
                            new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Para imprimir este informe las líneas del Pedido de Compra deben cumplir las siguentes condiciones:\n -Deben estar asignadas al mismo Proyecto.\n -Deben estar asignadas a nivel de Tarea.\n -No se puede repetir la misma asignación a nivel de Tarea."), Constantes.InformMessageType.INFO, Constantes.InformMessageButton.OK).Show();
                        }
                    }
                    else
                    {
                        ///throw server errors
                        throw (FaultException)(clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception ex)
                {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
                }
            });
        }

        /// <summary>
        /// Sends the order key, Plantilla, Fecha and the culture. Fecha goes as currently stored;
        /// among the init methods only initAvance and initCertificacion assign it.
        /// </summary>
        public void imprimirPedidoControlSubcontrata()
        {
            IsBusy = true;

            CulturaInfo infoCultura = new CulturaInfo();
            infoCultura.CodigoCultura = Thread.CurrentThread.CurrentCulture.Name;
            infoCultura.SeparadorDecimales = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            infoCultura.SeparadorMiles = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberGroupSeparator;
            infoCultura.FormatoFecha = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;

            BrickControlService.Begin("ImprimirPedidoDeCompraControlSubcontratasBC", imprimirCallback,
            null, Zalvovex.BrickControl.Auxiliares.UserInfo.UserName,
            this.SelectionComboTipos.Key,
            this.Empresa,
            this.TipoDocumento,
            this.Numero,
            this.Plantilla,
            this.Fecha,
            infoCultura);
        }


        /// <summary>
        /// Shared completion for every print operation. A non-empty string result is used as a URI
        /// and opened, while an empty one shows a translated download-failed message.
        /// </summary>
        private void imprimirCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        String result = clientEventArgs.LoadResult<String>();

                        if (result != String.Empty)
                        {
                            // Out of browser, a hyperlink button targeting "_blank" is created and
                            // clicked in code. Inside the browser, HtmlPage.Window.Navigate opens
                            // the URI from the host page.
                            if (Application.Current.IsRunningOutOfBrowser)
                            {
                                // new Uri throws for a string that is not an absolute URI, and the
                                // catch below then shows that exception's message.
                                MyHyperlinkButton hyperlinkButton = new MyHyperlinkButton { NavigateUri = new Uri(result), TargetName = "_blank" };

                                hyperlinkButton.ClickMe();
                            }
                            else
                            {                 
                                HtmlPage.Window.Navigate(new Uri(result), "blank");
                            }

                        }
                        else
                        {
                            new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), Utility.Translator.Translate("El fichero no se puede descargar. Por favor intentelo mas tarde"), Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
                        }
                    }
                    else
                    {
                        ///throw server errors
                        throw (FaultException)(clientEventArgs.ReturnValue);
                    }
                }
                catch (Exception ex)
                {
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
                }
            });
        }
    }
}
