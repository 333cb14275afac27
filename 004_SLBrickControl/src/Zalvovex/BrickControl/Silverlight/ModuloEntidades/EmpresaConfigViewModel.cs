using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    #region Clase EmpresaConfigViewModel

    /// <summary>
    /// Clase ViewModel de Configuraciones adicionales de la empresa
    /// </summary>
    public class EmpresaConfigViewModel : ViewModelBase
    {
        private EmpresaBCtl empresaBCtl;

        #region Constructora

        public EmpresaConfigViewModel()
        {
            this.header = Translator.Translate("Configuraciones adicionales");
            this.tituloAplicarTipoCambio = Translator.Translate("Tipo de Cambio a aplicar en las Facturas de Recepción de Materiales y en las Recepciones de Materiales");
            this.opcionesAplicarTipoCambio = new List<KeyValuePair<string, string>>();
            this.opcionesAplicarTipoCambio.Add(new KeyValuePair<string, string>("P", Translator.Translate("Aplicar en la Factura el Tipo de Cambio promedio de las Recepciones de Materiales relacionadas")));
            this.opcionesAplicarTipoCambio.Add(new KeyValuePair<string, string>("F", Translator.Translate("Aplicar en las Recepciones de Materiales relacionadas el Tipo de Cambio de la Factura")));
            this.opcionTipoCambio = "P";
            this.tituloIVAIncluido = Translator.Translate("Los precios de compra se registran");
            this.opcionesIVAIncluido = new List<KeyValuePair<bool, string>>();
            this.opcionesIVAIncluido.Add(new KeyValuePair<bool, string>(false, Translator.Translate("sin I.V.A. incluido")));
            this.opcionesIVAIncluido.Add(new KeyValuePair<bool, string>(true, Translator.Translate("con I.V.A. incluido")));
            this.tituloIVAEsCoste = Translator.Translate("El I.V.A. de las compras");
            this.opcionesIVAEsCoste = new List<KeyValuePair<bool, string>>();
            this.opcionesIVAEsCoste.Add(new KeyValuePair<bool, string>(false, Translator.Translate("NO es coste")));
            this.opcionesIVAEsCoste.Add(new KeyValuePair<bool, string>(true, Translator.Translate("es coste")));
            // para líneas de pedido y de recepción de materiales
            this.tituloMostrarColumnaLineaPedidoParcial = Translator.Translate("Ver \"Entregas Parciales\" en Líneas de Pedido");
            this.tituloMostrarColumnaLineaPedidoIncoterm = Translator.Translate("Ver \"INCOTERM\" en Líneas de Pedido");
            this.tituloMostrarColumnaLineaCompraLote = Translator.Translate("Ver \"Lote\" en Líneas");
            this.tituloMostrarColumnaLineaCompraUbicacion = Translator.Translate("Ver \"Ubicación\" en Líneas");
            this.tituloMostrarColumnaLineaCompraReferencia1 = Translator.Translate("Ver \"Referencia 1\" en Líneas");
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Uri de la imagen que se mostrará en el RadPane.
        /// </summary>
        private Uri imageUri;
        public Uri ImageUri
        {
            get { return this.imageUri; }
            set
            {
                this.imageUri = value;
                this.OnPropertyChanged("ImageUri");
            }
        }

        /// <summary>
        /// Título a mostrar en el Item del RadPane.
        /// </summary>
        private string header;
        public string Header
        {
            get { return this.header; }
            set
            {
                this.header = value;
                this.OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// Título de la opción de "Ajustar T.C. en Facturas"
        /// </summary>
        private string tituloAplicarTipoCambio;
        public string TituloAplicarTipoCambio
        {
            get { return this.tituloAplicarTipoCambio; }
            set
            {
                this.tituloAplicarTipoCambio = value;
                this.OnPropertyChanged("TituloAplicarTipoCambio");
            }
        }

        /// <summary>
        /// Lista con la opciones disponibles para aplicar el tipo de cambio.
        /// </summary>
        private List<KeyValuePair<string, string>> opcionesAplicarTipoCambio;
        public List<KeyValuePair<string, string>> OpcionesAplicarTipoCambio
        {
            get { return this.opcionesAplicarTipoCambio; }
            set
            {
                this.opcionesAplicarTipoCambio = value;
                this.OnPropertyChanged("OpcionesAplicarTipoCambio");
            }
        }

        private string opcionTipoCambio;
        public string OpcionTipoCambio
        {
            get { return this.empresaBCtl.OpcionTipoCambio; }
            set
            {
                this.empresaBCtl.OpcionTipoCambio = value;
                this.OnPropertyChanged("OpcionTipoCambio");
            }
        }

        /// <summary>
        /// Título de la opción que indica si las Facturas se registran con Iva incluido o no.
        /// </summary>
        private string tituloIVAIncluido;
        public string TituloIVAIncluido
        {
            get { return this.tituloIVAIncluido; }
            set
            {
                this.tituloIVAIncluido = value;
                this.OnPropertyChanged("TituloIVAIncluido");
            }
        }

        /// <summary>
        /// Variable que indica si el Iva está incluido o no.
        /// </summary>
        public bool OpcionIVAIncluido
        {
            get { return this.empresaBCtl.PreciosCompraConIVAIncluido; }
            set
            {
                this.empresaBCtl.PreciosCompraConIVAIncluido = value;
                this.OnPropertyChanged("OpcionIVAIncluido");
            }
        }

        /// <summary>
        /// Lista con la opciones disponibles para ver el Iva incluido o no.
        /// </summary>
        private List<KeyValuePair<bool, string>> opcionesIVAIncluido;
        public List<KeyValuePair<bool, string>> OpcionesIVAIncluido
        {
            get { return this.opcionesIVAIncluido; }
            set
            {
                this.opcionesIVAIncluido = value;
                this.OnPropertyChanged("OpcionesIVAIncluido");
            }
        }

        /// <summary>
        /// Título de la opción que indica si el IVA en compras es coste.
        /// </summary>
        private string tituloIVAEsCoste;
        public string TituloIVAEsCoste
        {
            get { return this.tituloIVAEsCoste; }
            set
            {
                this.tituloIVAEsCoste = value;
                this.OnPropertyChanged("TituloIVAEsCoste");
            }
        }

        /// <summary>
        /// Variable que indica si el IVA en compras es coste.
        /// </summary>
        public bool OpcionIVAEsCoste
        {
            get { return this.empresaBCtl.IVAEnComprasEsCoste; }
            set
            {
                this.empresaBCtl.IVAEnComprasEsCoste = value;
                this.OnPropertyChanged("OpcionIVAEsCoste");
            }
        }

        /// <summary>
        /// Lista con las opciones disponibles para ver si el IVA en compras es coste.
        /// </summary>
        private List<KeyValuePair<bool, string>> opcionesIVAEsCoste;
        public List<KeyValuePair<bool, string>> OpcionesIVAEsCoste
        {
            get { return this.opcionesIVAEsCoste; }
            set
            {
                this.opcionesIVAEsCoste = value;
                this.OnPropertyChanged("OpcionesIVAEsCoste");
            }
        }

        /// <summary>
        /// Variable que indica si la opción asociada a si el IVA es coste o no, está habilitada.
        /// </summary>
        private bool opcionIVAEsCosteEnabled;
        public bool OpcionIVAEsCosteEnabled
        {
            get { return this.opcionIVAEsCosteEnabled; }
            set
            {
                this.opcionIVAEsCosteEnabled = value;
                this.OnPropertyChanged("OpcionIVAEsCosteEnabled");
            }
        }

        /// <summary>
        /// Variable que informa de si se va a producir una acción al activar la opción seleccionada.
        /// </summary>
        private string textoAccion;
        public string TextoAccion
        {
            get { return this.textoAccion; }
            set
            {
                this.textoAccion = value;
                this.OnPropertyChanged("TextoAccion");
            }
        }

        #region Opciones a mostrar en las líneas de los pedidos o de las recepciones de materiales
        /// <summary>
        /// Título de la opción que indica si se muestra la columna "Pedido Parcial" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        private string tituloMostrarColumnaLineaPedidoParcial;
        public string TituloMostrarColumnaLineaPedidoParcial
        {
            get { return this.tituloMostrarColumnaLineaPedidoParcial; }
            set
            {
                this.tituloMostrarColumnaLineaPedidoParcial = value;
                this.OnPropertyChanged("TituloMostrarColumnaLineaPedidoParcial");
            }
        }

        /// <summary>
        /// Variable que indica si se muestra la columna "Pedido Parcial" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        public bool MostrarColumnaLineaPedidoParcial
        {
            get { return this.empresaBCtl != null && this.empresaBCtl.MostrarColumnaLineaPedidoParcial; }
            set
            {
                if (this.empresaBCtl != null) this.empresaBCtl.MostrarColumnaLineaPedidoParcial = value;
                this.OnPropertyChanged("MostrarColumnaLineaPedidoParcial");
            }
        }

        /// <summary>
        /// Título de la opción que indica si se muestra la columna "Incoterm" en las líneas de pedido 
        /// y de recepción de materiales.
        /// </summary>
        private string tituloMostrarColumnaLineaPedidoIncoterm;
        public string TituloMostrarColumnaLineaPedidoIncoterm
        {
            get { return this.tituloMostrarColumnaLineaPedidoIncoterm; }
            set
            {
                this.tituloMostrarColumnaLineaPedidoIncoterm = value;
                this.OnPropertyChanged("TituloMostrarColumnaLineaPedidoIncoterm");
            }
        }

        /// <summary>
        /// Variable que indica si se muestra la columna "Incoterm" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        public bool MostrarColumnaLineaIncoterm
        {
            get { return this.empresaBCtl != null && this.empresaBCtl.MostrarColumnaLineaPedidoIncoterm; }
            set
            {
                if (this.empresaBCtl != null) this.empresaBCtl.MostrarColumnaLineaPedidoIncoterm = value;
                this.OnPropertyChanged("MostrarColumnaLineaIncoterm");
            }
        }

        /// <summary>
        /// Variable que indica si se muestra la columna "Lote" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        public bool MostrarColumnaLineaCompraLote
        {
            get { return this.empresaBCtl != null && this.empresaBCtl.MostrarColumnaLineaCompraLote; }
            set
            {
                if (this.empresaBCtl != null) this.empresaBCtl.MostrarColumnaLineaCompraLote = value;
                this.OnPropertyChanged("MostrarColumnaLineaCompraLote");
            }
        }

        /// <summary>
        /// Variable que indica si se muestra la columna "Ubicación" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        public bool MostrarColumnaLineaCompraUbicacion
        {
            get { return this.empresaBCtl != null && this.empresaBCtl.MostrarColumnaLineaCompraUbicacion; }
            set
            {
                if (this.empresaBCtl != null) this.empresaBCtl.MostrarColumnaLineaCompraUbicacion = value;
                this.OnPropertyChanged("MostrarColumnaLineaCompraUbicacion");
            }
        }

        /// <summary>
        /// Variable que indica si se muestra la columna "Referencia 1" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        public bool MostrarColumnaLineaCompraReferencia1
        {
            get { return this.empresaBCtl != null && this.empresaBCtl.MostrarColumnaLineaCompraReferencia1; }
            set
            {
                if (this.empresaBCtl != null) this.empresaBCtl.MostrarColumnaLineaCompraReferencia1 = value;
                this.OnPropertyChanged("MostrarColumnaLineaCompraReferencia1");
            }
        }

        /// <summary>
        /// Título de la opción de "Lote" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        private string tituloMostrarColumnaLineaCompraLote;
        public string TituloMostrarColumnaLineaCompraLote
        {
            get { return this.tituloMostrarColumnaLineaCompraLote; }
            set
            {
                this.tituloMostrarColumnaLineaCompraLote = value;
                this.OnPropertyChanged("TituloMostrarColumnaLineaCompraLote");
            }
        }

        /// <summary>
        /// Título de la opción de "Ubicación" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        private string tituloMostrarColumnaLineaCompraUbicacion;
        public string TituloMostrarColumnaLineaCompraUbicacion
        {
            get { return this.tituloMostrarColumnaLineaCompraUbicacion; }
            set
            {
                this.tituloMostrarColumnaLineaCompraUbicacion = value;
                this.OnPropertyChanged("TituloMostrarColumnaLineaCompraUbicacion");
            }
        }

        /// <summary>
        /// Título de la opción de "Referencia 1" en las líneas de pedido y de recepción de materiales.
        /// </summary>
        private string tituloMostrarColumnaLineaCompraReferencia1;
        public string TituloMostrarColumnaLineaCompraReferencia1
        {
            get { return this.tituloMostrarColumnaLineaCompraReferencia1; }
            set
            {
                this.tituloMostrarColumnaLineaCompraReferencia1 = value;
                this.OnPropertyChanged("TituloMostrarColumnaLineaCompraReferencia1");
            }
        }
        #endregion

        #endregion

        #region Métodos

        /// <summary>
        /// Carga los parámetros de la empresa.
        /// </summary>
        public void loadEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            this.empresaBCtl = empresaBCtl;
            if (this.empresaBCtl != null)
            {
                if (String.IsNullOrWhiteSpace(this.empresaBCtl.OpcionTipoCambio))
                {
                    this.empresaBCtl.OpcionTipoCambio = "P";
                }
                this.OnPropertyChanged("OpcionTipoCambio");

                this.MostrarColumnaLineaIncoterm = this.empresaBCtl.MostrarColumnaLineaPedidoIncoterm;
                this.MostrarColumnaLineaPedidoParcial = this.empresaBCtl.MostrarColumnaLineaPedidoParcial;
                this.MostrarColumnaLineaCompraLote = this.empresaBCtl.MostrarColumnaLineaCompraLote;
                this.MostrarColumnaLineaCompraUbicacion = this.empresaBCtl.MostrarColumnaLineaCompraUbicacion;
                this.MostrarColumnaLineaCompraReferencia1 = this.empresaBCtl.MostrarColumnaLineaCompraReferencia1;
            }
            else
            {
                this.MostrarColumnaLineaIncoterm = false;
                this.MostrarColumnaLineaPedidoParcial = false;
                this.MostrarColumnaLineaCompraLote = false;
                this.MostrarColumnaLineaCompraUbicacion = false;
                this.MostrarColumnaLineaCompraReferencia1 = false;
            }
        }

        /// <summary>
        /// Habilita o deshabilita la opción de IVA coste en función del Iva incluido o no.
        /// </summary>
        public void bloquearIVACosto(bool seleccionIVAIncluido)
        {
            if (!seleccionIVAIncluido)
            {
                this.OpcionIVAEsCoste = false;
                this.OpcionIVAEsCosteEnabled = false;
            }
            else
            {
                this.OpcionIVAEsCosteEnabled = true;
            }
        }

        /// <summary>
        /// Actualiza el texto de acción si se modifica la opción de Iva incluido.
        /// </summary>
        public void actualizarTextoAccionCambiaIVAIncluido(bool conIvaIncluido)
        {
            if (conIvaIncluido && !this.OpcionIVAEsCoste)
            {
                this.TextoAccion = mensajeAccion("DES1");
            }
            else
            {
                this.TextoAccion = string.Empty;
            }
        }

        /// <summary>
        /// Actualiza el texto de acción si se modifica la opción de Iva es coste.
        /// </summary>
        public void actualizarTextoAccionCambiaIVAEsCosto(bool ivaEsCosto)
        {
            if (this.OpcionIVAIncluido && !ivaEsCosto)
            {
                this.TextoAccion = mensajeAccion("DES1");
            }
            else
            {
                this.TextoAccion = string.Empty;
            }
        }

        /// <summary>
        /// Monta el mensaje de acción que realiza el sistema.
        /// </summary>
        /// <param name="codigoAccion"></param>
        /// <returns></returns>
        private string mensajeAccion(string codigoAccion)
        {
            string sMensajeAccion = string.Empty;
            if (codigoAccion == "DES1")
            {
                sMensajeAccion = "Se desglosará automáticamente el I.V.A. al introducir las líneas.";
            }
            return " > " + Translator.Translate(sMensajeAccion);
        }
        #endregion
    }
    #endregion
}
