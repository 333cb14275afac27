/*
 * Holds shared string codes and display texts: yes/no flags, single-symbol markers, cost type
 * codes with descriptions, workflow labels and codes, menu and edit mode names, formats, search
 * kinds and link colours. Values declared const are copied into calling assemblies at build time,
 * so changing one needs those callers rebuilt. Static fields are read at run time and, lacking
 * readonly, can be reassigned by any code.
 */
namespace Zalvovex.Renrerix.Utils
{
    public class Constants
    {
        /// <summary>
        /// Flag values come in several spellings: TRUE/FALSE words, the single letters S, N and Y,
        /// and the display words NO and SI; STRING_SHOW_YES and STRING_SHOW_SI hold the same text.
        /// </summary>
        public const string STRING_TRUE    = "TRUE";
        public const string STRING_FALSE   = "FALSE";
        public const string STRING_NO      = "N";
        public const string STRING_SI      = "S";
        public const string STRING_YES     = "Y";
        public const string STRING_SHOW_NO = "NO";
        public const string STRING_SHOW_SI = "SI";
        public const string STRING_SHOW_YES= "SI";


        /// <summary>
        /// Mutable static copies of the S/N letters, unlike the const STRING_SI and STRING_NO.
        /// </summary>
        public static string SI = "S";
        public static string NO = "N";

        /// <summary>
        /// Single-symbol markers, each distinct, so a test on one character tells them apart.
        /// </summary>
        public const string ASIENTO_GENERADO        ="%";
        public const string ASIENTO_DE_CIERRE       ="&";
        public const string ASIENTO_DE_APERTURA     ="*";
        public const string ASIENTO_DE_REGULARIZACION="$";
 
        public const string CONCEPTO_ASIENTO_PROVISIONAL    = "Asiento Provisional de Apertura";
        public const string CONCEPTO_ASIENTO_REGULARIZACION = "Asiento de Regularizacion";
        public const string CONCEPTO_ASIENTO_CIERRE         = "Asiento de Cierre";
        public const string CONCEPTO_ASIENTO_APERTURA       = "Asiento de Apertura";

        /// <summary>
        /// Text for 1 January of year 1, the date of DateTime.MinValue; day and month read the same
        /// in either order.
        /// </summary>
        public const string FECHA_NULA_GENEXUS = "01/01/0001";

        /// <summary>
        /// A single space, not an empty string, so checks against string.Empty or IsNullOrEmpty do
        /// not match it.
        /// </summary>
        public const string STRING_NULO = " ";
        public const string PAIS_ESPANA = "ES";

        public const string COD_RESULTADO_ERROR = "ERROR";

        // Constantes para la presentación de fiscal y cartera en movimientos bancarios
        public const string TIPO_CC_OBRA = "OB";
        /// <summary>
        /// Two-letter codes, except TIPO_CC_SIN_IMP_COSTOS, which is a single space like
        /// STRING_NULO.
        /// </summary>
        public const string TIPO_CC_PROMOCION = "PR";
        public const string TIPO_CC_GASTOS_INMOV = "GI";
        public const string TIPO_CC_CENTRO_COSTOS = "CC";
        public const string TIPO_CC_GASTOS_ESTRU = "GE";
        public const string TIPO_CC_GASTOS_PERSONAL = "GP";
        public const string TIPO_CC_SIN_IMP_COSTOS = " ";
        public const string TIPO_CC_TODOS = "TT";
        public const string TIPO_CC_ANTICIPO = "AN";

        /// <summary>
        /// Texts exist for only some of the codes above, and TIPO_CC_EMP_DELEGAC_DESC has no code
        /// constant of its own.
        /// </summary>
        public const string TIPO_CC_OBRA_DESC = "Proyecto";
        public const string TIPO_CC_GASTOS_PERSONAL_DESC = "Personal";
        public const string TIPO_CC_EMP_DELEGAC_DESC = "Empresa/Delegación";
        public const string TIPO_CC_SIN_IMP_COSTOS_DESC = " ";
        public const string TIPO_CC_TODOS_DESC = "Todos";
        public const string TIPO_CC_ANTICIPO_DESC = "Anticipo";

        // WORKFLOWS

        //Constantes de labels
        public static string SHOW_MANDAR_MAIL              = "Mandar Mail";
        /// <summary>
        /// Display labels; each SHOW_ name matches a code constant below with the prefix dropped.
        /// SUBJECT_RESPONDER_RESPONSABLE and SUBJECT_MANDAR_MAIL hold the same text, so a subject
        /// alone cannot tell the two apart.
        /// </summary>
        public static string SHOW_RESPONDER_RESPONSABLE    = "Responder al Responsable";
        public static string SHOW_EJECUTAR_ACCION          = "Ejecutar una accion";        
        public static string SHOW_RESULTADO_TAREA          = "Tarea";
        public static string SHOW_RESULTADO_OTRA           = "Otra";
        public static string SUBJECT_RESPONDER_RESPONSABLE = "Respuesta a tarea asiganda";
        public static string SUBJECT_MANDAR_MAIL           = "Respuesta a tarea asiganda";
        public static string SUBJECT_ASIGNAR_TAREA         = "Se ha asignado una tarea";
        public static string SHOW_ESTADO_FINAL             = "Estado Final";
        public static string SHOW_ESTADO_INICIAL           = "Estado Inicial";
        public static string SHOW_ESTADO_INTERMEDIO        = "Estado Intermedio";
        public static string WF_COMPLETO                   = "Completo";
        public static string WF_EJECUTANDO                 = "Ejecutando";
        public static string TAREA_ASIGNADA_EJECUTAR       = "Ejecutar";
        public static string TAREA_ASIGNADA_PENDIENTE      = "Pendiente";
        public static string TAREA_ASIGNADA_FINALIZADA     = "Finalizada";

        //Constantes de código
        public static string MANDAR_MAIL                   = "MMR";
        public static string RESPONDER_RESPONSABLE         = "RRM";
        public static string EJECUTAR_ACCION               = "EA";
        public static string RESULTADO_TAREA               = "RT";
        public static string RESULTADO_OTRA                = "O";        
        
        /// <summary>
        /// ESTADO_INICIAL "EI" is a prefix of ESTADO_INTERMEDIO "EIN", and ESTADO_ACTIVO "A" is a
        /// prefix of "A1", so these codes must be compared whole, not with StartsWith.
        /// </summary>
        public static string ESTADO_FINAL                  = "EF";
        public static string ESTADO_INICIAL                = "EI";
        public static string ESTADO_INTERMEDIO             = "EIN";
        public static string ESTADO_CORRIENDO              = "RUN";
        public static string ESTADO_ACTIVO                 = "A";
        public static string ESTADO_INACTIVO               = "I";
        public static string ESTADO_ACTIVO_PRUEBA          = "A1";

        

        public static string ROL_ADMIN = "sa";

        /// <summary>
        /// One-letter menu positions: left, top, or both.
        /// </summary>
        public const string POSICION_MENU_LEFT = "L";
        public const string POSICION_MENU_TOP = "T";
        public const string POSICION_MENU_BOTH = "B";
        
        public static string UC_NEW_MODE = "New";
        public static string UC_EDIT_MODE = "Edit";
        public static string UC_COLLAPSED_MODE = "Collapsed";
        
        /// <summary>
        /// Static copies of the const words, read at run time.
        /// </summary>
        public static string TRUE = STRING_TRUE;
        public static string FALSE = STRING_FALSE;
        
        //Constantes de formato de datos
        public static string FORMATO_FECHA = "DD/MM/YYYY";
        public static string FORMATO_NUMERICO =".,";
        //Constantes de configuración sistema
        public static string IDIOMA_DEFAULT = "en";

        //Constantes de integración con el videotutorial
        public static string VIDEOTUTORIAL_DISPONIBLE = "Ver videotutorial de la pantalla";
        /// <summary>
        /// Same text as the line above plus a note in parentheses.
        /// </summary>
        public static string VIDEOTUTORIAL_NO_DISPONIBLE = "Ver videotutorial de la pantalla (disponible en breve)";
        //Constantes para navegación
        public static string BUSQUEDA_NORMAL = "";
        /// <summary>
        /// Search kinds as display words; BUSQUEDA_NORMAL above is empty, so the normal search is a
        /// test for empty text.
        /// </summary>
        public static string BUSQUEDA_PROVEEDOR = "Proveedor";
        public static string BUSQUEDA_CLIENTE = "Cliente";
        public static string BUSQUEDA_EMPRESA = "Empresa";
        public static string BUSQUEDA_TRABAJADOR = "Trabajador";
        public static string BUSQUEDA_PROYECTO = "Proyecto";

        /// <summary>
        /// Colours as #AARRGGBB hex; the leading FF makes both fully opaque.
        /// </summary>
        public static string COLOR_LINK_ENABLED = "#FF73A9D8";
        public static string COLOR_LINK_DISABLED = "#FFAAAAAA";
    }
}
