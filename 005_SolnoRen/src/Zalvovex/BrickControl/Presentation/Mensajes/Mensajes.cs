/*
 * Loads localized user messages from an XML resource embedded in the application into a static
 * dictionary keyed by message code, and returns them translated on request. load() must run before
 * get(); until then every lookup yields an empty string. The public constants are the codes
 * callers pass to get(), and each must match a Tag attribute in the XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Resources;
using System.Windows;
using System.Xml.Linq;

namespace Zalvovex.BrickControl.Presentation.Mensajes
{
    public class Mensajes
    {
        #region "Constantes"

        /// <summary>
        /// Shared by get() and load(). It is null until load() runs, and each later call to load()
        /// replaces it with a new dictionary.
        /// </summary>
        private static Dictionary<string, string> _dicErrorMsg;
        /// <summary>
        /// Relative pack URI of the XML file, resolved by Application.GetResourceStream against the
        /// application's resources.
        /// </summary>
        private const string RESOURCE = "/SolnoRen;component/Mensajes/AppMsg.xml";
        private const string FIRST = "Nodos";
        /// <summary>
        /// Element names and attribute names read from the XML: each Error element inside a Modulo
        /// element gives one entry, with Tag as the key and Text as the message.
        /// </summary>
        private const string PARENT = "Modulo";
        private const string CHILD = "Error";
        private const string VALUE1 = "Text";
        private const string VALUE2 = "Tag";

        /// <summary>
        /// Message codes; each value must equal the Tag attribute of an Error element in the XML,
        /// or get() returns the translation of null.
        /// </summary>
        public const string LOGIN_ERR_MAIL_INVALIDO = "B100";
        public const string LOGIN_ERR_PASSW_INVALIDO = "B101";
        public const string LOGIN_ERR_INTERNO = "B102";
        public const string LOGIN_ERR_USU_INACTIVO = "B103";
        public const string LOGIN_ERR_USU_LICENCIA = "B104";
        public const string LOGIN_ERR_USU_LICENCIA_ADMIN = "B105";
        public const string LOGIN_ERR_USU_PERMISOS = "B106";
        public const string LOGIN_ERR_USU_REPETIDO = "B107";
        public const string LOGIN_ERR_USU_INVALIDO = "B108";
        public const string LOGIN_ERR_SUSCRPAGO_FIN = "B109";
        public const string LOGIN_ERR_SUSCR_INVALIDA = "B1010";
        public const string LOGIN_ERR_SUSCR_CANCELADA = "B1011";
        public const string LOGIN_ERR_SUSCR_PAGO = "B1012";
        public const string LOGIN_ERR_SUSCR_PAGO_ACCESO = "B1013";
        public const string LOGIN_ERR_USR = "B1014";
        public const string LOGIN_ERR_PWD = "B1015";
        public const string LOGIN_ERR_SUSCRGRATUITA_FIN = "B1016";
        public const string GENERICO_ERR_BUSCAR = "B090";
        public const string GENERICO_ERR_GUARDAR = "B091";
        public const string GENERICO_ERR_CARGAR = "B092";
        public const string GENERICO_ERR_EDITAR = "B093";
        public const string GENERICO_ERR_CREAR = "B094";
        public const string GENERICO_ERR_ELIMINAR = "B095";
        public const string GENERICO_ERR_SELECCIONAR = "B096";
        public const string GENERICO_LLENAR_CAMPO = "B097";
        public const string GENERICO_CAMPO_OBLIGATORIO = "B098";
        public const string GENERICO_ERR_SELECCION_INVALIDA = "B099";
        public const string GENERICO_ERR_FECHA_MAYOR_365 = "B0910";
        public const string GENERICO_ERR_FECHA_RANGO = "B0911";
        public const string GENERICO_COD_REPETIDO = "B0912";
        public const string GENERICO_GUARDAR_CAMBIOS_PREGUNTA = "B0913";
        public const string GENERICO_ATENCION = "B0914";
        public const string GENERICO_ERR_CIERRE_VENTANA = "B0915";
        public const string GENERICO_ERR_VENTANA = "B0916";
        public const string GENERICO_DESEA_ELIMINAR = "B0917";
        public const string GENERICO_ERR_PAGINAR = "B0918";
        public const string GENERICO_ERR_SELECC_ELIMINAR = "B0919";
        public const string GENERICO_ERR_REPETIDO = "B0920";
        public const string GENERICO_ERR_REFRESCAR = "B0921";
        public const string GENERICO_ERR_ABRIR_VENTANA = "B0922";
        public const string GENERICO_ERROR = "B0923";
        public const string GENERICO_CONFIRMAR = "B0924";
        public const string SEGURIDAD_ERR_PASSW_MISSMATCH = "B020";
        public const string SEGURIDAD_ERR_FORM_ERR = "B021";
        public const string SEGURIDAD_PASSW_NUEVA_OK = "B022";
        public const string SEGURIDAD_PASSW_INGRESO = "B023";
        public const string SEGURIDAD_PASSW_INGRESO_CONFIRM = "B024";
        public const string SEGURIDAD_PANT_ABIERTAS = "B025";
        public const string SEGURIDAD_PERMISOS_TITULO = "B026";
        public const string SEGURIDAD_ACTIVO = "B027";
        public const string SEGURIDAD_INACTIVO = "B028";
        public const string SEGURIDAD_USU_ROLES = "B029";
        public const string SEGURIDAD_USU_EMPRESAS = "B0210";
        public const string SEGURIDAD_USU_OBRAS = "B0211";
        public const string SEGURIDAD_ERR_FORM_INVALIDO = "B0212";
        public const string SEGURIDAD_ERR_SELECCION_VACIA = "B0213";
        public const string FACTURAS_VENTA_ERROR_SERIE = "B060";
        public const string FACTURAS_ERROR_OBTENER_TIPO_CAMBIO = "B061";
        public const string FACTURAS_ERROR_TIPO_CAMBIO_COMPATIBLE = "B062";
        public const string FACTURAS_ERROR_OBTENER_VENCIMIENTOS = "B063";
        public const string FACTURAS_MSG_VENCIMIENTO_PAGO = "B064";
        public const string FACTURAS_MSG_SOBREESCRIBIR = "B065";
        public const string FACTURAS_MSG_MONEDAS_INCOMPATIBLES = "B066";
        public const string FACTURAS_MSG_ELIMINAR_FACTURA_VENTA = "B067";
        public const string FACTURAS_MSG_SALIR_DESCARTAR_ERRORES = "B068";

        #endregion

        #region "Interface"

        /// <summary>
        /// Obtiene el texto correspondiente a la clave dada
        /// </summary>
        /// <param name="key">Clave que identifica el mensaje.</param>
        /// <returns>String con el contenido del mensaje correspondiente a la clave especificada</returns>
        public static string get(string key)
        {
            try
            {
                // Stays empty only when load() has not run. TryGetValue sets it to null when the
                // key is missing, so an unknown code reaches Translate as null, not as an empty
                // string.
                string resultado = string.Empty;

                // A null key makes TryGetValue throw ArgumentNullException, which the catch block
                // rethrows.
                if (_dicErrorMsg != null)
                    _dicErrorMsg.TryGetValue(key, out resultado);

                // The raw XML text is passed through the translator on every call, so the text is
                // never cached in its translated form.
                return Utility.Translator.Translate(resultado);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Carga los mensajes desde el recurso XML de la aplicación.
        /// </summary>
        public static void load()
        {
            try
            {
                // The dictionary is assigned before parsing. If an exception occurs partway
                // through, get() keeps working with the entries already added.
                _dicErrorMsg = new Dictionary<string, string>();

                StreamResourceInfo info = Application.GetResourceStream(
                new Uri(RESOURCE, UriKind.Relative));


                // When no stream is returned, the new dictionary stays empty and get() returns
                // translations of null.
                if (info != null)
                {
                    #region "Reader"

                    XmlReader reader = XmlReader.Create(info.Stream);
                    XDocument doc = XDocument.Load(reader);

                    // Descendants finds Modulo elements at any depth, not only directly under the
                    // root.
                    var nodes = from node in doc.Descendants(PARENT) select node;

                    foreach (var node in nodes)
                    {
                        // Descendants is also used here. If Modulo elements are nested, an Error
                        // element is visited once for each enclosing Modulo, and the second Add of
                        // the same Tag throws.
                        foreach (XElement error in node.Descendants(CHILD))
                        {
                            // If either attribute is missing, Attribute returns null and reading
                            // Value throws NullReferenceException.
                            string value = error.Attribute(VALUE1).Value;
                            string key = error.Attribute(VALUE2).Value;

                            // Add throws ArgumentException on a duplicate Tag, which stops
                            // loading, so every Tag in the file must be unique.
                            _dicErrorMsg.Add(key, value);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
