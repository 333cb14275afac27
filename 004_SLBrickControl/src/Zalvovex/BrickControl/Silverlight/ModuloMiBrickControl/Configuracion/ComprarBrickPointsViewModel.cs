/*
 * Runs the purchase of point cards against the user's active subscriptions and sends the chosen
 * purchase to PayPal. loadSuscripcionesYTarjetas fills the fixed currency and payment lists. It
 * then chains two asynchronous service reads: subscriptions first, then point cards. The second
 * callback returns to the UI dispatcher to build the combo items and the total. Each combo item
 * keeps a '?'-joined key in its Tag, which calcularImporteTotal and comprarTarjetasDePuntos split
 * to find the matching price in the cached card container. The purchase reply is posted through a
 * hidden HTML form, and init must supply the dispatcher before any load starts.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using System.Collections;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.Renrerix.Core.Seguridad;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows.Threading;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl.Configuracion
{
    public class ComprarBrickPointsViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Dispatcher the service callbacks use to get back onto the UI thread. It stays null until
        /// init is called, so a callback reaching BeginInvoke before that would throw.
        /// </summary>
        private System.Windows.Threading.Dispatcher uiThread; 

        public ComprarBrickPointsViewModel()
        {
            // -1 means "nothing selected" in the bound combos until their lists arrive.
            this.SuscripcionesSelectedIndex = -1;
            this.TarjetasSelectedIndex = -1;
            this.MonedasSelectedIndex = -1;
            this.MedioPagoSelectedIndex = -1;
        }

        /// <summary>
        /// Must run before loadSuscripcionesYTarjetas, because both chained callbacks and the
        /// purchase callback depend on this dispatcher.
        /// </summary>
        public void init(Dispatcher uiThread)
        {
            this.uiThread = uiThread;
        }

        private IEnumerable suscripcionesItemsSource;

        /// <summary>
        /// Like every setter here, this raises the change notification on each assignment, even
        /// when the value is unchanged.
        /// </summary>
        public IEnumerable SuscripcionesItemsSource
        {
            get { return this.suscripcionesItemsSource; }
            set
            {
                this.suscripcionesItemsSource = value;
                this.OnPropertyChanged("SuscripcionesItemsSource");
            }
        }

        private int suscripcionesSelectedIndex;

        public int SuscripcionesSelectedIndex
        {
            get { return this.suscripcionesSelectedIndex; }
            set
            {
                this.suscripcionesSelectedIndex = value;
                this.OnPropertyChanged("SuscripcionesSelectedIndex");
            }
        }

        private object suscripcionesSelectedItem;

        /// <summary>
        /// Holds a ComboBoxItem whose Tag is "suscripcionId?pagadorId"; comprarTarjetasDePuntos
        /// casts it and splits that Tag.
        /// </summary>
        public object SuscripcionesSelectedItem
        {
            get { return this.suscripcionesSelectedItem; }
            set
            {
                this.suscripcionesSelectedItem = value;
                this.OnPropertyChanged("SuscripcionesSelectedItem");
            }
        }

        private IEnumerable monedasItemsSource;

        public IEnumerable MonedasItemsSource
        {
            get { return this.monedasItemsSource; }
            set
            {
                this.monedasItemsSource = value;
                this.OnPropertyChanged("MonedasItemsSource");
            }
        }

        private int monedasSelectedIndex;

        public int MonedasSelectedIndex
        {
            get { return this.monedasSelectedIndex; }
            set
            {
                this.monedasSelectedIndex = value;
                this.OnPropertyChanged("MonedasSelectedIndex");
            }
        }

        private object monedasSelectedItem;

        /// <summary>
        /// Holds one of the currency code strings from loadMonedasDisponibles; its ToString() is
        /// compared with each price's Moneda.
        /// </summary>
        public object MonedasSelectedItem
        {
            get { return this.monedasSelectedItem; }
            set
            {
                this.monedasSelectedItem = value;
                this.OnPropertyChanged("MonedasSelectedItem");
            }
        }

        private IEnumerable tarjetasItemsSource;

        public IEnumerable TarjetasItemsSource
        {
            get { return this.tarjetasItemsSource; }
            set
            {
                this.tarjetasItemsSource = value;
                this.OnPropertyChanged("TarjetasItemsSource");
            }
        }

        private int tarjetasSelectedIndex;

        public int TarjetasSelectedIndex
        {
            get { return this.tarjetasSelectedIndex; }
            set
            {
                this.tarjetasSelectedIndex = value;
                this.OnPropertyChanged("TarjetasSelectedIndex");
            }
        }

        private object tarjetasSelectedItem;

        /// <summary>
        /// Holds a ComboBoxItem whose Tag is "codigo?fechaDesde?moneda", built in
        /// loadTarjetasDePuntos and parsed back when the total is computed and when buying.
        /// </summary>
        public object TarjetasSelectedItem
        {
            get { return this.tarjetasSelectedItem; }
            set
            {
                this.tarjetasSelectedItem = value;
                this.OnPropertyChanged("TarjetasSelectedItem");
            }
        }

        private object cantidad;

        /// <summary>
        /// Typed as object. It is set to the int 1 on load, converted with Convert.ToInt32 for the
        /// total, and sent unchanged to the purchase service.
        /// </summary>
        public object Cantidad
        {
            get { return this.cantidad; }
            set
            {
                this.cantidad = value;
                this.OnPropertyChanged("Cantidad");
            }
        }

        private string importeTotal;

        /// <summary>
        /// Always set as a "0.00"-formatted string; it becomes "0.00" when no matching price is
        /// found.
        /// </summary>
        public string ImporteTotal
        {
            get { return this.importeTotal; }
            set
            {
                this.importeTotal = value;
                this.OnPropertyChanged("ImporteTotal");
            }
        }

        private string monedaSelected;

        /// <summary>
        /// Starts as "EUR" and is replaced by the currency taken from the selected card's Tag each
        /// time a total is computed.
        /// </summary>
        public string MonedaSelected
        {
            get { return this.monedaSelected; }
            set
            {
                this.monedaSelected = value;
                this.OnPropertyChanged("MonedaSelected");
            }
        }

        private IEnumerable medioPagoItemsSource;

        public IEnumerable MedioPagoItemsSource
        {
            get { return this.medioPagoItemsSource; }
            set
            {
                this.medioPagoItemsSource = value;
                this.OnPropertyChanged("MedioPagoItemsSource");
            }
        }

        private int medioPagoSelectedIndex;

        public int MedioPagoSelectedIndex
        {
            get { return this.medioPagoSelectedIndex; }
            set
            {
                this.medioPagoSelectedIndex = value;
                this.OnPropertyChanged("MedioPagoSelectedIndex");
            }
        }

        private object medioPagoSelectedItem;

        public object MedioPagoSelectedItem
        {
            get { return this.medioPagoSelectedItem; }
            set
            {
                this.medioPagoSelectedItem = value;
                this.OnPropertyChanged("MedioPagoSelectedItem");
            }
        }

        /// <summary>
        /// Cached service results. Both are null until their callbacks store them, so anything
        /// built from them must run after readWebBPointsCallback.
        /// </summary>
        private Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.WebVentas.WebSuscripciones> webSuscripcionesContainer;
        private Zalvovex.Renrerix.Core.BusinessContainer<Zalvovex.Renrerix.Core.WebBrickPoints.WebBPoints> webBPointsContainer;

        /// <summary>
        /// Entry point called when the view loads. The local lists are set synchronously, while
        /// subscriptions and cards arrive later through the callback chain below.
        /// </summary>
        public void loadSuscripcionesYTarjetas()
        {
            loadMonedasDisponibles();
            loadMediosDePago();
            this.Cantidad = 1;

            // Starts the chain: this call's callback issues the card read, so the two reads run
            // one after the other, never in parallel.
            BrickControlService.Begin("ReadWebSuscripcionesByRegId", readWebSuscripcionesByRegIdCallback, null, UserInfo.RegID, String.Empty, 0);
        }

        /// <summary>
        /// On success, stores the subscriptions and only then requests the cards. On an exception
        /// result, it throws the FaultException loaded from the event args.
        /// </summary>
        private void readWebSuscripcionesByRegIdCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                webSuscripcionesContainer = clientEventArgs.LoadResult<BusinessContainer<WebSuscripciones>>();

                BrickControlService.Begin("ReadWebBPoints", readWebBPointsCallback, null, string.Empty, 0);                
            }
            else
            {
                throw clientEventArgs.LoadResult<FaultException>();
            }
        }

        private void readWebBPointsCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            if (!(clientEventArgs.ReturnValue is Exception))
            {
                webBPointsContainer = clientEventArgs.LoadResult<BusinessContainer<Zalvovex.Renrerix.Core.WebBrickPoints.WebBPoints>>();

                // Combo items must be created on the UI thread. The order matters: subscriptions
                // first, then cards, which need MonedasSelectedItem, then the total, which needs
                // TarjetasSelectedItem. Both selected items come from the view's bindings once the
                // indexes are set.
                uiThread.BeginInvoke(delegate()
                    {
                        loadSuscripcionesActivas();
                        loadTarjetasDePuntos();
                        this.calcularImporteTotal(Convert.ToInt32(this.Cantidad));
                    });
            }
            else
            {
                throw clientEventArgs.LoadResult<FaultException>();
            }
        }

        /// <summary>
        /// Builds one combo item per subscription that has a current history entry (SusHisActual
        /// &gt; -1) and whose entry is NoFinalizada. For example, SusHisActual = 2 reads
        /// SusHistoricos[2]. Subscriptions without a current entry are skipped.
        /// </summary>
        private void loadSuscripcionesActivas()
        {
            if (this.webSuscripcionesContainer != null)
            {
                List<ComboBoxItem> items = new List<ComboBoxItem>();

                foreach (Zalvovex.Renrerix.Core.WebVentas.WebSuscripciones webSuscripcion in webSuscripcionesContainer)
                {
                    if (webSuscripcion.SusHisActual > -1)
                    {
                        Zalvovex.Renrerix.Core.WebVentas.WebSuscripcionesHistorico webSuscripcionHistorico = webSuscripcion.SusHistoricos[webSuscripcion.SusHisActual];

                        if (webSuscripcionHistorico.NoFinalizada)
                        {
                            ComboBoxItem item = new ComboBoxItem();
                            // The '?' separator is what comprarTarjetasDePuntos splits on to get
                            // the subscription id and the payer id.
                            item.Tag = webSuscripcion.SusSuscripcionId + "?" + webSuscripcion.SusPagadorId;
                            item.Content = webSuscripcion.SusId.ToString() + " - " +
                                       webSuscripcionHistorico.SusProductoDescripcion + ": " +
                                       webSuscripcion.SusComentario;
                            items.Add(item);
                        }
                    }
                }

                this.SuscripcionesItemsSource = items;

                // The first subscription is selected automatically. If the list is empty, the
                // index keeps its previous value.
                if (items.Count > 0)
                {
                    this.SuscripcionesSelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Public so the view can rebuild the list when the currency changes. It adds one item per
        /// price entry in the selected currency, so a card priced in EUR and USD appears once under
        /// each currency. It does nothing until both the card container and a selected currency
        /// exist.
        /// </summary>
        public void loadTarjetasDePuntos()
        {
            if (this.webBPointsContainer != null && this.MonedasSelectedItem != null)
            {
                List<ComboBoxItem> items = new List<ComboBoxItem>();

                foreach (Zalvovex.Renrerix.Core.WebBrickPoints.WebBPoints webBPoint in webBPointsContainer)
                {
                    foreach (Zalvovex.Renrerix.Core.WebBrickPoints.WebBPointsPrecios webBPointPrecio in webBPoint.WebBPointsPrecios)
                    {
                        if (webBPointPrecio.Moneda == this.MonedasSelectedItem.ToString())
                        {
                            ComboBoxItem item = new ComboBoxItem();
                            // The date is written with the default DateTime-to-string conversion.
                            // calcularImporteTotal reads it back with DateTime.Parse and compares
                            // it for equality, so both steps rely on the same culture format.
                            item.Tag = webBPointPrecio.Codigo + "?" + webBPointPrecio.FechaDesde + "?" + webBPointPrecio.Moneda;
                            // Shows the description, the translated "Puntos" label with the
                            // points, and the price with its symbol and two decimals. For example:
                            // "X , Puntos: 100, Precio: €9.50".
                            item.Content = webBPoint.Descripcion + " , " + Utility.Translator.Translate("Puntos") + ": " + webBPoint.Puntos + ", " + Utility.Translator.Translate("Precio") + ": " + this.getCurrencySymbol(webBPointPrecio.Moneda) + webBPointPrecio.Precio.ToString("0.00");
                            items.Add(item);
                        }
                    }
                }

                this.TarjetasItemsSource = items;

                // Selects the first card when there is one. With no cards in that currency, the
                // list is emptied but the index is not reset.
                if (items.Count > 0)
                {
                    this.TarjetasSelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// A fixed list of six currency codes. Index 0 and MonedaSelected both start at EUR.
        /// </summary>
        private void loadMonedasDisponibles()
        {
            List<String> items = new List<string>();
            items.Add("EUR");
            items.Add("USD");
            items.Add("GBP");
            items.Add("JPY");
            items.Add("AUD");
            items.Add("CAD");
            this.MonedasItemsSource = items;

            this.MonedasSelectedIndex = 0;
            this.MonedaSelected = "EUR";
        }

        /// <summary>
        /// Paypal is the only payment method. comprarTarjetasDePuntos checks for this exact string
        /// before buying.
        /// </summary>
        private void loadMediosDePago()
        {
            List<String> items = new List<String>();
            items.Add("Paypal");
            this.MedioPagoItemsSource = items;
            this.MedioPagoSelectedIndex = 0;
        }

        /// <summary>
        /// Splits the selected card's Tag into code, start date and currency. It then scans all
        /// cards for a price with the same card code, currency and start date, and multiplies that
        /// price by cantidad. For example, cantidad 3 with Precio 9.50 gives "28.50". With no match
        /// the total is "0.00".
        /// </summary>
        public void calcularImporteTotal(int cantidad)
        {
            if (this.TarjetasSelectedItem != null && this.MonedasSelectedItem != null)
            {
                String moneda = this.MonedasSelectedItem.ToString();
                String cod_fechadesde_moneda = ((ComboBoxItem)this.TarjetasSelectedItem).Tag.ToString();

                String[] aux = cod_fechadesde_moneda.Split('?');
                String codigoWebBpoints = aux[0];
                DateTime fechaDesde = DateTime.Parse(aux[1]);
                String monedaWebBpoints = aux[2];

                String descripcionTarjetaPuntos = String.Empty;
                Zalvovex.Renrerix.Core.WebBrickPoints.WebBPointsPrecios webBPointPrecio = null;
                foreach (Zalvovex.Renrerix.Core.WebBrickPoints.WebBPoints webBPoints in this.webBPointsContainer)
                {
                    foreach (Zalvovex.Renrerix.Core.WebBrickPoints.WebBPointsPrecios webBPointsPrecios in webBPoints.WebBPointsPrecios)
                    {
                        if (webBPoints.Codigo == codigoWebBpoints &&
                            webBPointsPrecios.Moneda == monedaWebBpoints &&
                            webBPointsPrecios.FechaDesde == fechaDesde)
                        {
                            webBPointPrecio = webBPointsPrecios;
                            descripcionTarjetaPuntos = webBPoints.Descripcion;
                            // The break only leaves the inner price loop. The outer loop keeps
                            // scanning the remaining cards, so a later match would replace this
                            // one.
                            break;
                        }
                    }
                }
                
                decimal importeTotal = 0;
                if (webBPointPrecio != null)
                {
                    importeTotal = cantidad * webBPointPrecio.Precio;
                }
                this.ImporteTotal = importeTotal.ToString("0.00");
                this.MonedaSelected = monedaWebBpoints;
            }
        }

        /// <summary>
        /// Maps the six supported codes to display symbols. USD, AUD and CAD all map to "$", and
        /// any other code gives an empty string.
        /// </summary>
        private String getCurrencySymbol(String currency)
        {
            String simbolo = String.Empty;
            switch (currency)
            {
                case "USD":
                    simbolo = "$";
                    break;
                case "EUR":
                    simbolo = "€";
                    break;
                case "GBP":
                    simbolo = "£";
                    break;
                case "JPY":
                    simbolo = "¥";
                    break;
                case "AUD":
                    simbolo = "$";
                    break;
                case "CAD":
                    simbolo = "$";
                    break;
            }

            return simbolo;
        }

        /// <summary>
        /// Repeats the price lookup from calcularImporteTotal. It calls the service only when a
        /// price is found and the payment method is "Paypal"; otherwise it returns silently.
        /// </summary>
        public void comprarTarjetasDePuntos()
        {
            if (this.TarjetasSelectedItem != null && this.MonedasSelectedItem != null)
            {
                String moneda = this.MonedasSelectedItem.ToString();
                String cod_fechadesde_moneda = ((ComboBoxItem)this.TarjetasSelectedItem).Tag.ToString();

                String[] aux = cod_fechadesde_moneda.Split('?');
                String codigoWebBpoints = aux[0];
                DateTime fechaDesde = DateTime.Parse(aux[1]);
                String monedaWebBpoints = aux[2];

                String descripcionTarjetaPuntos = String.Empty;
                Zalvovex.Renrerix.Core.WebBrickPoints.WebBPointsPrecios webBPointPrecio = null;
                foreach (Zalvovex.Renrerix.Core.WebBrickPoints.WebBPoints webBPoints in this.webBPointsContainer)
                {
                    foreach (Zalvovex.Renrerix.Core.WebBrickPoints.WebBPointsPrecios webBPointsPrecios in webBPoints.WebBPointsPrecios)
                    {
                        if (webBPoints.Codigo == codigoWebBpoints && 
                            webBPointsPrecios.Moneda == monedaWebBpoints && 
                            webBPointsPrecios.FechaDesde == fechaDesde)
                        {
                            webBPointPrecio = webBPointsPrecios;
                            descripcionTarjetaPuntos = webBPoints.Descripcion;
                            break;
                        }
                    }
                }

                if (webBPointPrecio != null && this.MedioPagoSelectedItem.ToString() == "Paypal")
                {
                    // Needs a selected subscription: the selected item is cast to ComboBoxItem and
                    // its Tag is split into subscription id (aux2[0]) and payer id (aux2[1]).
                    String cod_subscripcion_subscripciondid = ((ComboBoxItem)this.SuscripcionesSelectedItem).Tag.ToString();
                    String[] aux2 = cod_subscripcion_subscripciondid.Split('?');
                    // Sends the ids, the full price object, the card description, the raw
                    // quantity, the user's language and the current user's code. The reply comes
                    // to comprarTarjetaDePuntosEnPaypalCallback.
                    BrickControlService.Begin("ComprarTarjetaDePuntosEnPaypal", comprarTarjetaDePuntosEnPaypalCallback, null,
                        aux2[0],
                        aux2[1],
                        webBPointPrecio,
                        descripcionTarjetaPuntos,
                        this.Cantidad,
                        UserInfo.Idioma.Idioma,
                        ((Usuario)UserInfo.CurrentUser).Codigo);
                }
            }
        }

        /// <summary>
        /// Expects a string array of at least two entries: [0] is the form action URL and [1] is
        /// the encrypted payload. Exception results are rethrown as FaultException.
        /// </summary>
        private void comprarTarjetaDePuntosEnPaypalCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            Object returned = clientEventArgs.ReturnValue;
            if (returned is Exception)
            {
                FaultException exc = clientEventArgs.LoadResult<FaultException>();
                throw exc;
            }

            string[] result = clientEventArgs.LoadResult<string[]>();
            // HtmlPage is touched only on the UI thread, so the form post is dispatched there.
            uiThread.BeginInvoke(delegate()
            {
                this.gotoPaypal(result[0], result[1]);
            });
        }

        /// <summary>
        /// Builds a POST form with hidden "cmd" = "_s-xclick" and "encrypted" fields, targeting a
        /// new window. It appends the form to the page body before submitting, and returns false if
        /// the submit invoke throws. Each call adds another form to the body.
        /// </summary>
        private bool gotoPaypal(String paypalBaseUrl, String encrypted)
        {
            HtmlElement form = HtmlPage.Document.CreateElement("form");
            form.SetAttribute("id", "subscription");
            form.SetAttribute("action", paypalBaseUrl);
            form.SetAttribute("method", "post");
            form.SetAttribute("name", "subscription");
            form.SetAttribute("target", "_blank");
            HtmlElement cmd = HtmlPage.Document.CreateElement("input");
            cmd.SetAttribute("id", "cmd");
            cmd.SetAttribute("type", "hidden");
            cmd.SetAttribute("name", "cmd");
            cmd.SetAttribute("value", "_s-xclick");

            HtmlElement e1 = HtmlPage.Document.CreateElement("input");
            e1.SetAttribute("id", "encrypted");
            e1.SetAttribute("type", "hidden");
            e1.SetAttribute("name", "encrypted");
            e1.SetAttribute("value", encrypted);

            form.AppendChild(cmd);
            form.AppendChild(e1);

            HtmlPage.Document.Body.AppendChild(form);
            bool retorno = true;
            try
            {
                form.Invoke("submit");
            }
            catch
            {
                retorno = false;
            }

            return retorno;
        }
    }
}
