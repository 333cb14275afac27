/*
 * Holds the editable general fields of a warehouse article and copies them to and from an
 * AlmArticulo. objectToScreen fills the fields from a loaded article and publishes its family,
 * class 1 and general class ids into UcCodeDescription.Session. screenToObject writes the fields
 * back before a save. Most setters raise change notifications, and the code and name setters also
 * fill paired error text and error type properties. isValid and existenCambiosPorConfirmar read
 * the current values, the latter comparing them with the article as loaded, to decide whether a
 * save may proceed and whether edits are pending.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    using Zalvovex.BrickControl.Presentation;
    using Zalvovex.BrickControl.Silverlight.Auxiliares;
    using Zalvovex.BrickControl.Silverlight.Busquedas;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.BrickControl.Auxiliares;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using Zalvovex.Renrerix.Core.Almacenes;
    using Zalvovex.Renrerix.Core.Seguridad;
    using Zalvovex.Renrerix.Core;
    using Zalvovex.Renrerix.Utils;
   
    /// <summary>
    /// Every notifying setter here calls ViewModelBase.OnPropertyChanged with the property name as
    /// a literal string, so renaming a property means changing that string too.
    /// </summary>
    public class ArticulosDatosGeneralesViewModel : ViewModelBase
    {
        #region Propiedades
        public Zalvovex.Renrerix.Core.Almacenes.AlmArticulo objAlmArticulo;
        public string Codigo
        {
            get { return codigo; }
            // The code is stored and announced first, then both error properties are cleared, so
            // every assignment re-runs the check from scratch. An empty or null code only gets the
            // "Warning" type, and isValid does not look at the code at all.
            set
            {
                codigo = value;
                this.OnPropertyChanged("Codigo");
                ErrorTypeCodigo = string.Empty;
                ErrorCodigo = string.Empty;
                //validación de error
                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeCodigo = "Warning";
                    ErrorCodigo = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        public string Nombre
        {
            get { return nombre; }
            // The incoming value is trimmed before it is checked and stored, so "  Tornillo  " is
            // kept as "Tornillo" and a name of only spaces counts as empty, getting the "Error"
            // type and the required-field message. The value must not be null because Trim is
            // called on it first.
            set
            {
                value = value.Trim();

                ErrorTypeNombre = "";
                ErrorNombre = string.Empty;
                //validación de error
                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                }
                else
                {
                    ErrorNombre = string.Empty;
                }
                nombre = value;
                this.OnPropertyChanged("Nombre");
            }
        }

        public string IdUnidadMedida
        {
            get { return idUnidadMedida; }
            set
            {
                idUnidadMedida = value;
                this.OnPropertyChanged("IdUnidadMedida");
            }
        }

        public string IdTipoIva
        {
            get { return idTipoIva; }
            set
            {
                idTipoIva = value;
                this.OnPropertyChanged("IdTipoIva");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TipoArticulo
        {
            get { return tipoArticulo; }
            set
            {
                tipoArticulo = value;
                this.OnPropertyChanged("TipoArticulo");
            }
        }

        /// <summary>
        /// Should hold one of the two pairs in TipoArticulo. screenToObject only tests whether its
        /// Key is "S", so any other key saves the article as not stockable.
        /// </summary>
        public KeyValuePair<string, string> TipoArticuloSel
        {
            get { return tipoArticuloSel; }
            set
            {
                tipoArticuloSel = value;
                this.OnPropertyChanged("TipoArticuloSel");
            }
        }

        public bool ControlarStockNegativo
        {
            get { return controlarStockNegativo; }
            set
            {
                controlarStockNegativo = value;
                this.OnPropertyChanged("ControlarStockNegativo");
            }
        }

        /// <summary>
        /// Returns the text of the moment this view model was built. The setter ignores its value,
        /// and screenToObject does not copy this field to the article.
        /// </summary>
        public string FechaAlta
        {
            get { return fechaAlta; }
            set
            {
            }
        }

        public string Usuario
        {
            get { return usuario; }
            set
            {
                usuario = value;
                this.OnPropertyChanged("Usuario");
            }
        }

        public string UsuarioNombre
        {
            get { return usuarioNombre; }
            set
            {
                usuarioNombre = value;
                this.OnPropertyChanged("UsuarioNombre");
            }
        }

        public string Descripcion
        {
            get { return descripcion; }
            set
            {
                descripcion = value;
                this.OnPropertyChanged("Descripcion");
            }
        }

        public bool Activo
        {
            get { return activo; }
            set
            {
                activo = value;
                this.OnPropertyChanged("Activo");
            }
        }

        public string IdArticuloFamilia
        {
            get { return idArticuloFamilia; }
            set
            {
                // Only a real change of family stores the new id and clears the subfamily, so
                // assigning the same family again keeps the current subfamily. For example, family
                // "A" with sub "A1" set to "B" leaves the sub empty. The value must not be null
                // because Equals is called on it.
                if (!value.Equals(idArticuloFamilia))
                {
                    idArticuloFamilia = value;
                    this.IdArticuloFamiliaSub = string.Empty;
                    this.OnPropertyChanged("IdArticuloFamilia");
                }
            }
        }

        public string IdArticuloFamiliaSub
        {
            get { return idArticuloFamiliaSub; }
            set
            {
                idArticuloFamiliaSub = value;
                this.OnPropertyChanged("IdArticuloFamiliaSub");
            }
        }

        public string IdArticuloClase1
        {
            get { return idArticuloClase1; }
            set
            {
                // Same rule as the family: a different class 1 empties IdArticuloClase1Sub, and
                // the same value changes nothing.
                if (!value.Equals(idArticuloClase1))
                {
                    idArticuloClase1 = value;
                    this.IdArticuloClase1Sub = string.Empty;
                    this.OnPropertyChanged("IdArticuloClase1");
                }
            }
        }

        public string IdArticuloClase1Sub
        {
            get { return idArticuloClase1Sub; }
            set
            {
                idArticuloClase1Sub = value;
                this.OnPropertyChanged("IdArticuloClase1Sub");
            }
        }

        public string IdClaseGeneral
        {
            get { return idClaseGeneral; }
            set
            {
                // Same rule again: a new general class clears IdClaseGeneralSub.
                if (!value.Equals(idClaseGeneral))
                {
                    idClaseGeneral = value;
                    this.IdClaseGeneralSub = string.Empty;
                    this.OnPropertyChanged("IdClaseGeneral");
                }
            }
        }

        public string IdClaseGeneralSub
        {
            get { return idClaseGeneralSub; }
            set
            {
                idClaseGeneralSub = value;
                this.OnPropertyChanged("IdClaseGeneralSub");
            }
        }

        public string NombreCompuesto
        {
            get
            {
                // Joins the trimmed name and code, so name "Tornillo" and code " T01 " give
                // "Tornillo [T01]".
                return this.Nombre.Trim() + " [" + this.Codigo.Trim() + "]";
            }
        }

        //Gestion de los mensajes de error y el tipo de mensaje del mismo
        string ERROR_TYPE = "Error";
        /// <summary>
        /// Translated once per instance when the view model is built. isValid pairs it with
        /// ERROR_TYPE for the name error.
        /// </summary>
        string ERROR_REQUIRED = Utility.Translator.Translate("Campo Obligatorio");

        private string _ErrorCodigo;
        private string _ErrorTypeCodigo;
        private string _ErrorNombre;
        private string _ErrorTypeNombre;

        public string ErrorCodigo
        {
            get { return _ErrorCodigo; }
            set
            {
                _ErrorCodigo = value;
                OnPropertyChanged("ErrorCodigo");
            }
        }

        public string ErrorTypeCodigo
        {
            get { return _ErrorTypeCodigo; }
            set
            {
                _ErrorTypeCodigo = value;
                OnPropertyChanged("ErrorTypeCodigo");
            }
        }

        public string ErrorNombre
        {
            get { return _ErrorNombre; }
            set
            {
                _ErrorNombre = value;
                OnPropertyChanged("ErrorNombre");
            }
        }

        public string ErrorTypeNombre
        {
            get { return _ErrorTypeNombre; }
            set
            {
                _ErrorTypeNombre = value;
                OnPropertyChanged("ErrorTypeNombre");
            }
        }

        #endregion

        #region Variables locales
        private string codigo = string.Empty;
        private string nombre = string.Empty;
        private string idUnidadMedida;
        private string idTipoIva;
        private ObservableCollection<KeyValuePair<string, string>> tipoArticulo;
        private KeyValuePair<string, string> tipoArticuloSel;
        private bool controlarStockNegativo;
        private string fechaAlta;
        private string usuario;
        private string usuarioNombre;
        private string descripcion;
        private bool activo;
        private string idArticuloFamilia;
        private string idArticuloFamiliaSub;
        private string idArticuloClase1;
        private string idArticuloClase1Sub;
        private string idClaseGeneral;
        private string idClaseGeneralSub;
        #endregion

        #region Constructor ViewModel
        /// <summary>
        /// Builds the type choices with product ("S") at index 0 and service ("N") at index 1.
        /// objectToScreen picks by these indexes, so their order must be kept. Fields are set
        /// directly rather than through properties, so no notification or validation runs and no
        /// error text shows at start.
        /// </summary>
        public ArticulosDatosGeneralesViewModel()
        {
            this.tipoArticulo = new ObservableCollection<KeyValuePair<string, string>>();
            this.tipoArticulo.Add(new KeyValuePair<string, string>("S", Utility.Translator.Translate("Producto")));
            this.tipoArticulo.Add(new KeyValuePair<string, string>("N", Utility.Translator.Translate("Servicio")));
            this.codigo = string.Empty;
            this.nombre = string.Empty;
            this.idUnidadMedida = string.Empty;
            this.idTipoIva = string.Empty;
            // A new article defaults to product, which screenToObject saves as stockable.
            this.tipoArticuloSel = this.tipoArticulo[0];
            this.controlarStockNegativo = false;
            // Creation date text is the local current time, formatted with the current culture.
            this.fechaAlta = System.DateTime.Now.ToString();
            // The current user must be a Usuario or the cast throws. Its code and name become the
            // author fields.
            this.usuario = ((Usuario)UserInfo.CurrentUser).Codigo;
            this.usuarioNombre = ((Usuario)UserInfo.CurrentUser).Nombre;
            this.descripcion = string.Empty;
            this.activo = true;
            this.idArticuloFamilia = string.Empty;
            this.idArticuloFamiliaSub = string.Empty;
            this.idArticuloClase1 = string.Empty;
            this.idArticuloClase1Sub = string.Empty;
            this.idClaseGeneral = string.Empty;
            this.idClaseGeneralSub = string.Empty;
        }
        #endregion

        #region metodos

        /// <summary>
        /// Copies each general field except FechaAlta into the given article, which must not be
        /// null. Stockeable comes from the selected type: key "S" gives true and "N" gives false.
        /// </summary>
        public void screenToObject(AlmArticulo articulo)
        {
            articulo.Codigo = this.Codigo;
            articulo.Nombre = this.Nombre;
            articulo.UmCod = this.IdUnidadMedida;
            articulo.IvasCod = this.IdTipoIva;
            articulo.Stockeable = TipoArticuloSel.Key == "S";
            articulo.ControlaStock = this.ControlarStockNegativo;
            articulo.Usuario = this.Usuario;
            articulo.UsuarioNombre = this.UsuarioNombre;
            articulo.Descripcion = this.Descripcion;
            articulo.Activo = this.Activo;
            articulo.IdArticuloFamilia = this.IdArticuloFamilia;
            articulo.IdArticuloFamiliaSub = this.IdArticuloFamiliaSub;
            articulo.IdArticuloClase1 = this.IdArticuloClase1;
            articulo.IdArticuloClase1Sub = this.IdArticuloClase1Sub;
            articulo.IdClaseGeneral = this.IdClaseGeneral;
            articulo.IdClaseGeneralSub = this.IdClaseGeneralSub;
        }

        /// <summary>
        /// Loads a read article into the fields. The three session entries are added when missing
        /// and overwritten otherwise, so they hold this article's ids. Each assignment then goes
        /// through the setters, so notifications fire and the code and name checks run. An article
        /// with an empty name shows the required-field error at once.
        /// </summary>
        public void objectToScreen(AlmArticulo articulo)
        {
            if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
            {
                UcCodeDescription.Session.Add("AlmArticuloFamilia", articulo.IdArticuloFamilia.ToString());
            }
            else
            {
                UcCodeDescription.Session["AlmArticuloFamilia"] = articulo.IdArticuloFamilia.ToString();
            }
            if (!UcCodeDescription.Session.ContainsKey("AlmArticuloClase1"))
            {
                UcCodeDescription.Session.Add("AlmArticuloClase1", articulo.IdArticuloClase1.ToString());
            }
            else
            {
                UcCodeDescription.Session["AlmArticuloClase1"] = articulo.IdArticuloClase1.ToString();
            }
            if (!UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
            {
                UcCodeDescription.Session.Add("AlmClaseGeneral", articulo.IdClaseGeneral.ToString());
            }
            else
            {
                UcCodeDescription.Session["AlmClaseGeneral"] = articulo.IdClaseGeneral.ToString();
            }

            this.Codigo = articulo.Codigo;
            this.Nombre = articulo.Nombre;
            this.IdUnidadMedida = articulo.UmCod;
            this.IdTipoIva = articulo.IvasCod;
            // Stockable articles select index 0 (product) and the rest index 1 (service), matching
            // the order built in the constructor.
            TipoArticuloSel = (articulo.Stockeable) ? this.tipoArticulo[0] : this.tipoArticulo[1];
            this.ControlarStockNegativo = articulo.ControlaStock;
            this.Usuario = articulo.Usuario;
            this.UsuarioNombre = articulo.UsuarioNombre;
            this.Descripcion = articulo.Descripcion;
            this.Activo = articulo.Activo;
            // Each parent id is assigned before its sub id because changing a parent clears its
            // sub. In the reverse order, a loaded subfamily would be wiped whenever the family
            // differs from the one on screen.
            this.IdArticuloFamilia = articulo.IdArticuloFamilia;
            this.IdArticuloFamiliaSub = articulo.IdArticuloFamiliaSub;
            this.IdArticuloClase1 = articulo.IdArticuloClase1;
            this.IdArticuloClase1Sub = articulo.IdArticuloClase1Sub;
            this.IdClaseGeneral = articulo.IdClaseGeneral;
            this.IdClaseGeneralSub = articulo.IdClaseGeneralSub;
        }

        /// <summary>
        /// Requires a non-blank name and unit of measure, where whitespace counts as blank. Only
        /// the name gets error text here: with the name "Mesa" and no unit, the result is false but
        /// no error property changes.
        /// </summary>
        public bool isValid()
        {
            bool valid = (! string.IsNullOrWhiteSpace(this.Nombre))
                && (! string.IsNullOrWhiteSpace(this.IdUnidadMedida));

            if (!valid)
            {
                this.ErrorTypeNombre = (string.IsNullOrWhiteSpace(this.Nombre)) ? ERROR_TYPE : string.Empty;
                this.ErrorNombre = (string.IsNullOrWhiteSpace(this.Nombre)) ? ERROR_REQUIRED : string.Empty;
            }

            return valid;
        }

        /// <summary>
        /// Makes no check itself; it marks the code as a duplicate with the "Error" type. The next
        /// assignment to Codigo clears these messages again.
        /// </summary>
        internal void isExistArticulo()
        {
            this.ErrorTypeCodigo = string.Empty;
            this.ErrorCodigo = string.Empty;
            this.ErrorTypeCodigo = "Error";
            this.ErrorCodigo = Utility.Translator.Translate("Código de artículo ya existe");

        }

        /// <summary>
        /// For a new article, any non-blank name counts as a pending change and other fields are
        /// ignored. For an existing one, each field is compared with the given article, with the
        /// stockable flag read through the selected key: a stockable article with "N" selected
        /// counts as changed. Usuario, UsuarioNombre and FechaAlta are not compared. The article
        /// must not be null when isNuevaActividad is false.
        /// </summary>
        public bool existenCambiosPorConfirmar(AlmArticulo almArticulo, bool isNuevaActividad)
        {
            return (isNuevaActividad) ? 
            ((! string.IsNullOrWhiteSpace(this.Nombre)))
                : ((almArticulo.Codigo != this.Codigo)
                || (almArticulo.Nombre != this.Nombre)
                || (almArticulo.UmCod != this.IdUnidadMedida)
                || (almArticulo.IvasCod != this.IdTipoIva)
                || (almArticulo.Stockeable && TipoArticuloSel.Key == "N")
                || (!almArticulo.Stockeable && TipoArticuloSel.Key == "S")
                || (almArticulo.ControlaStock != this.ControlarStockNegativo)
                || (almArticulo.Descripcion != this.Descripcion)
                || (almArticulo.Activo != this.Activo)
                || (almArticulo.IdArticuloFamilia != this.IdArticuloFamilia)
                || (almArticulo.IdArticuloFamiliaSub != this.IdArticuloFamiliaSub)
                || (almArticulo.IdArticuloClase1 != this.IdArticuloClase1)
                || (almArticulo.IdArticuloClase1Sub != this.IdArticuloClase1Sub)
                || (almArticulo.IdClaseGeneral != this.IdClaseGeneral)
                || (almArticulo.IdClaseGeneralSub != this.IdClaseGeneralSub));
        }
        #endregion
        
    }
}
