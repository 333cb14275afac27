/*
 * Gathers application-wide literals as const fields of Constantes: resource-key strings for three
 * parallel colour palettes and a shared gray set, image paths, button identifiers, configuration
 * keys and assorted codes. Namespace-level enums for message boxes, buttons, palettes, menus,
 * modes and animations follow it. Because every field is const, the compiler copies each value
 * into calling code, so a changed value only takes effect in assemblies rebuilt against this one.
 * Nothing here holds state or needs a call order; the values matter only where other code compares
 * them or uses them as lookup keys.
 */
namespace Zalvovex.BrickControl.Util.Constantes
{
    /// <summary>
    /// Contiene las constantes que son comunes a toda la aplicacion y 
    /// que debieran ser usadas siempre en lugar de codificar strings o numeros
    /// </summary>
	public class Constantes       
    {
        #region"Colores de fonco-borde para las cajas de texto según tipo de validación"
        /// <summary>
        /// Eight-digit hex strings in #AARRGGBB form, each with alpha FF and so fully opaque.
        /// ColorConverter.ConvertFromString, or a brush converter in XAML, can read them directly.
        /// </summary>
        public const string VALIDACION_ADVERTENCIA = "#FFFBE7A1";
        public const string VALIDACION_ERROR = "#FFFF4E4E";
        public const string VALIDACION_NORMAL = "#FF89DE89";
        #endregion
        #region "Strings que identifican un color de la paleta anaranjada, con el que se arman los controles"
        /// <summary>
        /// Each value here is a resource key, not a colour, and the N_ prefix marks this set. The
        /// orange, green and blue regions define the same keys apart from the prefix letter and,
        /// for the Medio, Claro and Oscuro entries, the colour word. This keeps the three sets
        /// interchangeable entry for entry. Keys are compared as exact strings, case included.
        /// </summary>
        public const string NARANJA_PLENO_01 = "N_Pleno01";
        public const string NARANJA_PLENO_02 = "N_Pleno02";
        public const string NARANJA_PLENO_03 = "N_Pleno03";
        public const string NARANJA_PLENO_04 = "N_Pleno04";
        public const string NARANJA_PLENO_05 = "N_Pleno05";
        public const string NARANJA_PLENO_06 = "N_Pleno06";
        public const string NARANJA_PLENO_07 = "N_Pleno07";
        public const string NARANJA_PLENO_08 = "N_Pleno08";
        public const string NARANJA_PLENO_09 = "N_Pleno09";
        public const string NARANJA_PLENO_10 = "N_Pleno10";
        public const string NARANJA_PLENO_11 = "N_Pleno11";
        public const string NARANJA_PLENO_13 = "N_Pleno13";
        public const string NARANJA_PLENO_14 = "N_Pleno14";
        public const string NARANJA_PLENO_20 = "N_Pleno20";
        public const string NARANJA_PLENO_21 = "N_Pleno21";
        public const string NARANJA_PLENO_22 = "N_Pleno22";
        public const string NARANJA_PLENO_23_FOCUS_50 = "N_Pleno23_OnFocus50";
        public const string NARANJA_00 = "N_00";
        public const string NARANJA_STR_GRD_01 = "N_StrokeGradient01";
        public const string NARANJA_STR_GRD_03 = "N_StrokeGradient03";
        public const string NARANJA_STR_GRD_04 = "N_StrokeGradient04";
        public const string NARANJA_STR_GRD_05 = "N_StrokeGradient05";
        public const string NARANJA_STR_GRD_FOCUS = "N_StrokeGradient_OnFocus";
        public const string NARANJA_FILL_GRD_01 = "N_FillGradient01";
        public const string NARANJA_FILL_GRD_02 = "N_FillGradient02";
        public const string NARANJA_FILL_GRD_BTN_RECT_01 = "N_FillGradient_BtnRectangular01";
        public const string NARANJA_VALID_ERROR = "N_ValidationErrorElement";
        public const string NARANJA_CBO_DECO_GRD = "N_ComboDecoGradient";
        public const string NARANJA_SCROLL_DECO_GRD = "N_ScrollDeco_Gradient";
        public const string NARANJA_SCROLL_DECO_GRD_H = "N_ScrollDecoGradientH";
        public const string NARANJA_DECO_GRD_H = "N_DecoGradientH";
        public const string NARANJA_MEDIO_01 = "N_NaranjaMedio01";
        public const string NARANJA_MEDIO_02 = "N_NaranjaMedio02";
        public const string NARANJA_MEDIO_OPACO_01 = "N_NaranjaMedioOpaco01";
        public const string NARANJA_MEDIO_OPACO_02 = "N_NaranjaMedioOpaco02";
        public const string NARANJA_CLARO_01 = "N_NaranjaClaro01";
        public const string NARANJA_OSCURO_01 = "N_NaranjaOscuro01";
        public const string NARANJA_OSCURO_02 = "N_NaranjaOscuro02";
        #endregion
        #region "Strings que identifican un color de la paleta verde, con el que se arman los controles"

        /// <summary>
        /// Green set with the prefix V_; each entry mirrors the orange entry with the same suffix.
        /// Adding a key to one palette without the other two breaks that one-to-one match.
        /// </summary>
        public const string VERDE_PLENO_01 = "V_Pleno01";
        public const string VERDE_PLENO_02 = "V_Pleno02";
        public const string VERDE_PLENO_03 = "V_Pleno03";
        public const string VERDE_PLENO_04 = "V_Pleno04";
        public const string VERDE_PLENO_05 = "V_Pleno05";
        public const string VERDE_PLENO_06 = "V_Pleno06";
        public const string VERDE_PLENO_07 = "V_Pleno07";
        public const string VERDE_PLENO_08 = "V_Pleno08";
        public const string VERDE_PLENO_09 = "V_Pleno09";
        public const string VERDE_PLENO_10 = "V_Pleno10";
        public const string VERDE_PLENO_11 = "V_Pleno11";
        public const string VERDE_PLENO_13 = "V_Pleno13";
        public const string VERDE_PLENO_14 = "V_Pleno14";
        public const string VERDE_PLENO_20 = "V_Pleno20";
        public const string VERDE_PLENO_21 = "V_Pleno21";
        public const string VERDE_PLENO_22 = "V_Pleno22";
        public const string VERDE_PLENO_23_FOCUS_50 = "V_Pleno23_OnFocus50";
        public const string VERDE_STR_GRD_01 = "V_StrokeGradient01";
        public const string VERDE_STR_GRD_03 = "V_StrokeGradient03";
        public const string VERDE_STR_GRD_04 = "V_StrokeGradient04";
        public const string VERDE_STR_GRD_05 = "V_StrokeGradient05";
        public const string VERDE_STR_GRD_FOCUS = "V_StrokeGradient_OnFocus";
        public const string VERDE_FILL_GRD_01 = "V_FillGradient01";
        public const string VERDE_FILL_GRD_02 = "V_FillGradient02";
        public const string VERDE_FILL_GRD_BTN_RECT_01 = "V_FillGradient_BtnRectangular01";
        public const string VERDE_VALID_ERROR = "V_ValidationErrorElement";
        public const string VERDE_CBO_DECO_GRD = "V_ComboDecoGradient";
        public const string VERDE_SCROLL_DECO_GRD = "V_ScrollDeco_Gradient";
        public const string VERDE_SCROLL_DECO_GRD_H = "V_ScrollDecoGradientH";
        public const string VERDE_DECO_GRD_H = "V_DecoGradientH";
        public const string VERDE_00 = "V_00";
        public const string VERDE_MEDIO_01 = "V_VerdeMedio01";
        public const string VERDE_MEDIO_02 = "V_VerdeMedio02";
        public const string VERDE_MEDIO_OPACO_01 = "V_VerdeMedioOpaco01";
        public const string VERDE_MEDIO_OPACO_02 = "V_VerdeMedioOpaco02";
        public const string VERDE_CLARO_01 = "V_VerdeClaro01";
        public const string VERDE_OSCURO_01 = "V_VerdeOscuro01";
        public const string VERDE_OSCURO_02 = "V_VerdeOscuro02";
        #endregion
        #region "Strings que identifican un color de la paleta gris, con el que se arman los controles"
        /// <summary>
        /// Gray keys with the prefix G_ have no counterpart in the coloured sets, so no PaletaColor
        /// member offers an alternative for them.
        /// </summary>
        public const string GRIS_PLENO_01 = "G_Pleno01";
        public const string GRIS_PLENO_02 = "G_Pleno02";
        public const string GRIS_PLENO_03 = "G_Pleno03";
        public const string GRIS_PLENO_04 = "G_Pleno04";
        public const string GRIS_PLENO_05 = "G_Pleno05";
        public const string GRIS_PLENO_06 = "G_Pleno06";
        public const string GRIS_BLANCO = "G_Blanco";
        public const string GRIS_NEGRO = "G_Negro";
        public const string GRIS_STR_GRD_02 = "G_Bt_StrokeGradient02";
        public const string GRIS_FLECHA_GRD = "G_BtFlechaGradient";
        public const string GRIS_SHAD_GRD_01 = "G_TBox_GradientShadow01";
        public const string GRIS_SHAD_GRD_02 = "G_TBox_GradientShadow02";
        /// <summary>
        /// GRIS_FILL_GRD_BTN_REDONDO and GRIS_FILL_GRD_01 hold the same key, "G_FillGradient01", so
        /// both resolve to one resource; changing either value separates them.
        /// </summary>
        public const string GRIS_FILL_GRD_BTN_REDONDO = "G_FillGradient01";
        public const string GRIS_SCROLL_FILL_GRD_01 = "G_ScrollBar_FillGradient01";
        public const string GRIS_FILL_GRD_01 = "G_FillGradient01";
        public const string GRIS_FILL_GRD_02 = "G_FillGradient02";
        public const string GRIS_FILL_GRD_06 = "G_FillGradient06";
        public const string GRIS_FILL_GRD_07 = "G_FillGradient07";
        public const string GRIS_FILL_GRD_LIGHT_01 = "G_FillGradientHiLight_01";
        public const string GRIS_FILL_GRD_LIGHT_02 = "G_FillGradientHiLight_02";
        /// <summary>
        /// GRIS_GRD holds the same key as GRIS_FLECHA_GRD, so the two names refer to one resource.
        /// </summary>
        public const string GRIS_GRD = "G_BtFlechaGradient";
        public const string GRIS_FILL_GRD_BTN_CUADRADO = "G_FillGradientBtnCuadrado";
        public const string GRIS_FILL_GRD_07B = "G_FillGradient07b";
        public const string GRIS_FILL_GRD_09 = "G_FillGradient09";
		public const string GRIS_FILL_GRD_11 = "G_FillGradient11";
		public const string GRIS_FILL_GRD_12 = "G_FillGradient12";
        public const string GRIS_SHAD_VERT_01 = "G_SombraVertical01";
        public const string GRIS_SHAD_VERT_02 = "G_SombraVertical02";
        public const string GRIS_SHAD_HORIZ_01 = "G_Sombrahorizontal01";
        #endregion
        #region "Strings que identifican un color de la paleta azul, con el que se arman los controles"
        /// <summary>
        /// Blue set with the prefix A_, the third of the parallel palettes; its suffixes match the
        /// orange and green sets entry for entry.
        /// </summary>
        public const string AZUL_PLENO_01 = "A_Pleno01";
        public const string AZUL_PLENO_02 = "A_Pleno02";
        public const string AZUL_PLENO_03 = "A_Pleno03";
        public const string AZUL_PLENO_04 = "A_Pleno04";
        public const string AZUL_PLENO_05 = "A_Pleno05";
        public const string AZUL_PLENO_06 = "A_Pleno06";
        public const string AZUL_PLENO_07 = "A_Pleno07";
        public const string AZUL_PLENO_08 = "A_Pleno08";
        public const string AZUL_PLENO_09 = "A_Pleno09";
        public const string AZUL_PLENO_10 = "A_Pleno10";
        public const string AZUL_PLENO_11 = "A_Pleno11";
        public const string AZUL_PLENO_13 = "A_Pleno13";
        public const string AZUL_PLENO_14 = "A_Pleno14";
        public const string AZUL_PLENO_20 = "A_Pleno20";
        public const string AZUL_PLENO_21 = "A_Pleno21";
        public const string AZUL_PLENO_22 = "A_Pleno22";
        public const string AZUL_PLENO_23_FOCUS_50 = "A_Pleno23_OnFocus50";
        public const string AZUL_STR_GRD_01 = "A_StrokeGradient01";
        public const string AZUL_STR_GRD_03 = "A_StrokeGradient03";
        public const string AZUL_STR_GRD_04 = "A_StrokeGradient04";
        public const string AZUL_STR_GRD_05 = "A_StrokeGradient05";
        public const string AZUL_STR_GRD_FOCUS = "A_StrokeGradient_OnFocus";
        public const string AZUL_FILL_GRD_01 = "A_FillGradient01";
        public const string AZUL_FILL_GRD_02 = "A_FillGradient02";
        public const string AZUL_FILL_GRD_BTN_RECT_01 = "A_FillGradient_BtnRectangular01";
        public const string AZUL_VALID_ERROR = "A_ValidationErrorElement";
        public const string AZUL_CBO_DECO_GRD = "A_ComboDecoGradient";
        public const string AZUL_SCROLL_DECO_GRD = "A_ScrollDeco_Gradient";
        public const string AZUL_SCROLL_DECO_GRD_H = "A_ScrollDecoGradientH";
        public const string AZUL_DECO_GRD_H = "A_DecoGradientH";
        public const string AZUL_00 = "A_00";
        public const string AZUL_MEDIO_01 = "A_AzulMedio01";
        public const string AZUL_MEDIO_02 = "A_AzulMedio02";
        public const string AZUL_MEDIO_OPACO_01 = "A_AzulMedioOpaco01";
        public const string AZUL_MEDIO_OPACO_02 = "A_AzulMedioOpaco02";
        public const string AZUL_CLARO_01 = "A_AzulClaro01";
        public const string AZUL_OSCURO_01 = "A_AzulOscuro01";
        public const string AZUL_OSCURO_02 = "A_AzulOscuro02";

        #endregion
        #region "Strings que identifican la dirección de las animaciones"
        /// <summary>
        /// Held as text, not numbers. int.Parse yields -1 and 1, opposite signs, so a parsed value
        /// multiplied by a distance of 100 gives -100 or 100.
        /// </summary>
        public const string IZQUIERDA = "-1";
        public const string DERECHA = "1";
        #endregion
       #region "Imagenes"

        /// <summary>
        /// These are paths relative to the image folder, not full URIs. Prefixing RUTA_IMG to
        /// IMAGEN_AGREGAR gives "/SolnoRen;component/Imagenes/ToolBar/agregar.png". Every entry
        /// sits under ToolBar except IMAGEN_EXCEL, which sits under Menu.
        /// </summary>
        public const string IMAGEN_AGREGAR = "ToolBar/agregar.png";
        public const string IMAGEN_EDITAR = "ToolBar/editar.png";
        public const string IMAGEN_GUARDAR = "ToolBar/guardar.png";
        public const string IMAGEN_BUSCAR = "ToolBar/lupa.png";
        public const string IMAGEN_BUSCAR_CHICA = "ToolBar/lupa_s.png";
        public const string IMAGEN_NUEVO = "ToolBar/nuevo.png";
        public const string IMAGEN_ASOCIAR = "ToolBar/asociar.png";
        public const string IMAGEN_ABRIR = "ToolBar/abrir.png";
        public const string IMAGEN_IMPRIMIR = "ToolBar/imprimir.png";
        public const string IMAGEN_EXPORTAR = "ToolBar/exportar.png";
        public const string IMAGEN_HOJAFINAL = "ToolBar/hojaFinal.png";
        public const string IMAGEN_IMPORTAR = "ToolBar/importar.png";
        public const string IMAGEN_RECALCULAR = "ToolBar/recalcular.png";
        public const string IMAGEN_ACEPTAR = "ToolBar/aceptar.png";
        public const string IMAGEN_CANCELAR = "ToolBar/cancelar.png";
        public const string IMAGEN_ACTUALIZAR = "ToolBar/actualizar.png";
        public const string IMAGEN_CONFIGURAR = "ToolBar/configurar.png";
        public const string IMAGEN_ELIMINAR = "ToolBar/eliminar.png";
        public const string IMAGEN_CERRAR = "ToolBar/cerrar.png";
        public const string IMAGEN_DATOS = "ToolBar/datosGenerales.png";
        public const string IMAGEN_DELEGACIONES = "ToolBar/delegaciones.png";
        public const string IMAGEN_FACTURAS = "ToolBar/facturasDeVentas.png";
        public const string IMAGEN_COMPRAR_BC = "ToolBar/comprar.png";
        public const string IMAGEN_SUSCRIP_AVANZADA = "ToolBar/suscripcionAvanzada.png";
        public const string IMAGEN_SUSCRIP_FIN = "ToolBar/finalizarSuscripcion.png";
        public const string IMAGEN_SINCRO = "ToolBar/sincronizar.png";
        public const string IMAGEN_PROCESO = "ToolBar/proceso.png";
        public const string IMAGEN_AYUDA = "ToolBar/videoAyuda.png";
        public const string IMAGEN_OPCIONES = "ToolBar/opciones.png";

        public const string IMAGEN_EXCEL = "Menu/excel.png";
       #endregion

        #region Margenes
        /// <summary>
        /// Int margins by button size and shape: large round 10, small round 5, large square 1,
        /// small square 0. The shape words match the Estilo members and the size words match
        /// BOTON_GRANDE and BOTON_CHICO.
        /// </summary>
        public const int MARGIN_BOTON_GRANDE_REDONDO = 10;
        public const int MARGIN_BOTON_CHICO_REDONDO = 5;
        public const int MARGIN_BOTON_GRANDE_CUADRADO = 1;
        public const int MARGIN_BOTON_CHICO_CUADRADO = 0;

        #endregion
      
        #region "Constantes Globales"
        /// <summary>
        /// Uses the WPF pack-URI short form "/AssemblyName;component/path", so the images resolve
        /// only as resources compiled into the named assembly. The path ends in "/", so appending
        /// "General/error.png" needs no separator; the IMG_ constants below spell out that result
        /// in full.
        /// </summary>
        public const string RUTA_IMG = "/SolnoRen;component/Imagenes/";
        public const string TILEPANE_GRAFICO = "GRAFICO";
        public const int DEF_WIDTH = 210;
        public const int DEF_MINWIDTH = 40;

        /// <summary>
        /// Four distinct ints, 0 through 3, in declaration order. As consts they can serve as
        /// switch labels; reusing a number for a new entry would make two names indistinguishable.
        /// </summary>
        public const int SUSCRIPCION_CANT_PROD = 0;
        public const int SUSCRIPCION_SUS_ID = 1;
        public const int SUSCRIPCION_SUS_COMENTARIO = 2;
        public const int SUSCRIPCION_PROD_DESCRIPCION = 3;

        public const string CTE_ENCRYPT = "*";
        /// <summary>
        /// Single-letter status and yes/no codes. String == is ordinal and case-sensitive, so "a"
        /// or "s" matches neither ESTADO_ACTIVO nor SI, and neither does a value padded with
        /// spaces.
        /// </summary>
        public const string ESTADO_ACTIVO = "A";
        public const string ESTADO_INACTIVO = "I";
        public const string SI = "S";
        public const string NO = "N";

        public const string NOMBRE_UCMODIF_USER = "Modificar mi Usuario";
        public const string TAG_PRESUPUESTO = "tilePane_presupuesto";
        public const string CONTROL_PAGINADOR = "PAGINADOR";
        /// <summary>
        /// SEPARADOR_PUNTO and SEPARADOR_COMA are strings, while SEPARADOR_GUION and
        /// SEPARADOR_BARRA below are chars. The chars fit String.Split(char) or IndexOf(char)
        /// directly, and the strings need the string overloads.
        /// </summary>
        public const string SEPARADOR_PUNTO = ".";
        public const string SEPARADOR_COMA = ",";
        /// <summary>
        /// Three orderings of day, month and year, each ten characters long and using "/" as
        /// separator, the same character SEPARADOR_BARRA holds.
        /// </summary>
        public const string FORMATO_FECHA_DMY = "DD/MM/YYYY";
        public const string FORMATO_FECHA_MDY = "MM/DD/YYYY";
        public const string FORMATO_FECHA_YMD = "YYYY/MM/DD";
        public const char SEPARADOR_GUION = '-';
        public const char SEPARADOR_BARRA = '/';


        /// <summary>
        /// Twenty-two counts stored as text: 10, 20, then every 50 from 50 to 1000. Comparing them
        /// by size needs int.Parse first, because ordinal string order puts "1000" before "150".
        /// </summary>
        public const string CANTIDAD_10 = "10";
        public const string CANTIDAD_20 = "20";
        public const string CANTIDAD_50 = "50";
        public const string CANTIDAD_100 = "100";
        public const string CANTIDAD_150 = "150";
        public const string CANTIDAD_200 = "200";
        public const string CANTIDAD_250 = "250";
        public const string CANTIDAD_300 = "300";
        public const string CANTIDAD_350 = "350";
        public const string CANTIDAD_400 = "400";
        public const string CANTIDAD_450 = "450";
        public const string CANTIDAD_500 = "500";
        public const string CANTIDAD_550 = "550";
        public const string CANTIDAD_600 = "600";
        public const string CANTIDAD_650 = "650";
        public const string CANTIDAD_700 = "700";
        public const string CANTIDAD_750 = "750";
        public const string CANTIDAD_800 = "800";
        public const string CANTIDAD_850 = "850";
        public const string CANTIDAD_900 = "900";
        public const string CANTIDAD_950 = "950";
        public const string CANTIDAD_1000 = "1000";

        #endregion
        #region "Constantes BOTONES"
        /// <summary>
        /// Identifiers as lower-case strings, matched by exact text. Several values differ from
        /// their constant names: BOTON_HOJA is "hfinal" and BOTON_SUSCRIP_AVANZADA is
        /// "suscripavanzada". Search for uses by value as well as by name.
        /// </summary>
        public const string BOTON_IMPRIMIR="imprimir";
        public const string BOTON_BUSCAR="buscar";
        public const string BOTON_CONFIGURAR="configurar";
        public const string BOTON_EDITAR = "editar";
        public const string BOTON_ACEPTAR = "aceptar";
        public const string BOTON_CANCELAR = "cancelar";
        public const string BOTON_ELIMINAR = "eliminar";
        public const string BOTON_ACTUALIZAR = "actualizar";
        /// <summary>
        /// BOTON_CONFIRMAR holds "guardar", the same word as the file stem of IMAGEN_GUARDAR, not
        /// "confirmar".
        /// </summary>
        public const string BOTON_CONFIRMAR = "guardar";
        public const string BOTON_ASOCIACION = "asociacion";
        
        
        public const string BOTON_NUEVO= "nuevo";
        public const string BOTON_ABRIR= "abrir";
        public const string BOTON_AGREGAR = "agregar";
        public const string BOTON_EXPORTAR = "exportar";
        public const string BOTON_HOJA="hfinal";
        public const string BOTON_EXCELPREVIEW="excelpreview";
        public const string BOTON_IMPORTAR = "importar";
        public const string BOTON_RECALCULAR = "recalcular";
        public const string BOTON_CERRAR = "cerrar";
        public const string BOTON_DATOS="datos";
        public const string BOTON_FACTURAS="facturas";
        public const string BOTON_DELEGACIONES="delegaciones";
        public const string BOTON_SINCRO="sincronizar";
        public const string BOTON_CALCULAR = "calcular";
        public const string BOTON_AYUDA = "ayuda";
        public const string BOTON_OPCIONES = "opciones";
        
        public const string BOTON_COMPRAR_BC = "comprar";
        public const string BOTON_SUSCRIP_AVANZADA = "suscripavanzada";
        public const string BOTON_SUSCRIP_FIN = "suscripfin";
        public const string BOTON_GRANDE = "grande";
        public const string BOTON_CHICO = "chico";
        #endregion

		#region "Constantes de los fondos del MDI"
        /// <summary>
        /// Five keys numbered 000 to 004 after one shared FONDO_ prefix. The number is always three
        /// digits, so "FONDO_1" does not equal TIPO_FONDO_001.
        /// </summary>
        public const string TIPO_FONDO_000 = "FONDO_000";
        public const string TIPO_FONDO_001 = "FONDO_001";
        public const string TIPO_FONDO_002 = "FONDO_002";
        public const string TIPO_FONDO_003 = "FONDO_003";
        public const string TIPO_FONDO_004 = "FONDO_004";
		#endregion
        #region "Otros"

        public const string TAB_ITEM_EDICION = "tabitemEdicion";
        public const string TAB_EDICION = "tabEdicion";
        public const string MENU_BOTON = "MENU_BOTON";
        #endregion
        #region "Configuración General"
        /// <summary>
        /// Full pack-URI paths, equal to RUTA_IMG followed by General/ and a file name, so they
        /// need no concatenation. Changing RUTA_IMG does not change them.
        /// </summary>
        public const string IMG_ERROR = "/SolnoRen;component/Imagenes/General/error.png";
        public const string IMG_PREGUNTA ="/SolnoRen;component/Imagenes/General/question.png";
        public const string IMG_ALERTA="/SolnoRen;component/Imagenes/General/warning.png";
        public const string IMG_INFO = "/SolnoRen;component/Imagenes/General/info.png";
		
        public const string GM_IMG_SEARCH = "/SolnoRen;component/Imagenes/General/lupaNegro.png";
		/// <summary>
		/// Names the same file as RUTA_IMG + IMAGEN_EDITAR, written out in full.
		/// </summary>
		public const string GM_IMG_EDIT = "/SolnoRen;component/Imagenes/ToolBar/editar.png";
		
        /// <summary>
        /// Each value is its constant's name in mixed case, for example TIPO_PLANTILLA is
        /// "TipoPlantilla". An exact comparison against these keys must use that casing.
        /// </summary>
        public const string EMPRESA = "Empresa";
		public const string IDIOMA = "Idioma";
		public const string TIPO_PLANTILLA = "TipoPlantilla";
		public const string ORIGEN_PLANTILLA = "OrigenPlantilla";

        /// <summary>
        /// Crm class keys: one Contacto class, two Cuenta classes and five Opo classes, each paired
        /// below with a Desc key of the same number. Desc follows Crm in the Contacto and Cuenta
        /// keys but follows Opo in the Opo keys, so no single rule builds a pair's name from the
        /// other.
        /// </summary>
        public const string CRMCONTACTOCLASE1 = "CrmContactoClase1";
        public const string CRMCUENTACLASE1 = "CrmCuentaClase1";
        public const string CRMCUENTACLASE2 = "CrmCuentaClase2";
        public const string CRMOPOCLASE1 = "CrmOpoClase1";
        public const string CRMOPOCLASE2 = "CrmOpoClase2";
        public const string CRMOPOCLASE3 = "CrmOpoClase3";
        public const string CRMOPOCLASE4 = "CrmOpoClase4";
        public const string CRMOPOCLASE5 = "CrmOpoClase5";

        public const string CRMDESCCONTACTOCLASE1 = "CrmDescContactoClase1";
        public const string CRMDESCCUENTACLASE1 = "CrmDescCuentaClase1";
        public const string CRMDESCCUENTACLASE2 = "CrmDescCuentaClase2";
        public const string CRMOPODESCCLASE1 = "CrmOpoDescClase1";
        public const string CRMOPODESCCLASE2 = "CrmOpoDescClase2";
        public const string CRMOPODESCCLASE3 = "CrmOpoDescClase3";
        public const string CRMOPODESCCLASE4 = "CrmOpoDescClase4";
        public const string CRMOPODESCCLASE5 = "CrmOpoDescClase5";

        /// <summary>
        /// Alm keys come in pairs of a code key and a Desc key, with Desc placed right after Alm.
        /// ObraTipo below puts Desc at the end instead.
        /// </summary>
        public const string ALMARTICULOFAMILIA = "AlmArticuloFamilia";
        public const string ALMDESCARTICULOFAMILIA = "AlmDescArticuloFamilia";
        public const string ALMARTICULOCLASE1 = "AlmArticuloClase1";
        public const string ALMDESCARTICULOCLASE1 = "AlmDescArticuloClase1";
        public const string ALMCLASEGENERAL = "AlmClaseGeneral";
        public const string ALMDESCCLASEGENERAL = "AlmDescClaseGeneral";

        public const string OBRATIPO = "ObraTipo";
        public const string OBRATIPODESC = "ObraTipoDesc";        

        #endregion

        #region ConstantesGridManager

        /// <summary>
        /// Six named text values. ColumnDefinition.HyperLinkType is a plain string and accepts any
        /// text, and comparison against these is by exact text, so "mail" differs from
        /// HYPERLINK_MAIL.
        /// </summary>
        public const string HYPERLINK_MAIL = "Mail";
        public const string HYPERLINK_URL = "Url";
        public const string HYPERLINK_ENTIDAD = "Entidad";
        public const string HYPERLINK_TEXT = "Text";
        public const string HYPERLINK_NUMBER = "Number";
        public const string HYPERLINK_TEXT_RIGHT = "Text_Right";

        #endregion


    }

        #region CONSTANTES CONTROLES
        /// <summary>
        /// Declared in the namespace, outside the Constantes class, like every enum below, so code
        /// refers to Estilo.Redondo with no Constantes prefix. Redondo is 0 and Cuadrado is 1.
        /// </summary>
        public enum Estilo
        {
            Redondo, Cuadrado
        };

        /// <summary>
        /// Five distinct values, 0 to 4; every other member is an alias for one of them. Enum.Parse
        /// accepts any alias, but Enum.ToString on a value with several names may return any of
        /// them. A switch cannot hold case labels for two names with the same value, such as Info
        /// and Information, because that fails to compile.
        /// </summary>
        public enum InformMessageType
        {
            Question, //0
            Information, //1
            Error, //2
            None, //3
            Warning, //4
            // the same kinds under the names the screens use
            QUESTION = Question, question = Question, Pregunta = Question, Confirm = Question, Confirmation = Question, CONFIRM_MESSAGE = Question, Interrogation = Question,
            Info = Information, INFO = Information, info = Information, INF = Information, INFORMATION = Information, Informacion = Information, INFORMATIVO = Information,
            InformationMessage = Information, INFORMATION_MESSAGE = Information, MESSAGE_INFORMATION = Information, INFORM_MESSAGE = Information, Configuration = Information,
            /// <summary>
            /// Configuration on the line above, and Succes and MESSAGE_SUCCESS here, all equal
            /// Information (1), so such a message cannot be told apart from an informational one by
            /// value.
            /// </summary>
            Succes = Information, MESSAGE_SUCCESS = Information,
            /// <summary>
            /// Every name on this line, Exception and Fatal included, equals Error (2).
            /// </summary>
            ERROR = Error, error = Error, ERROR_MESSAGE = Error, INFORM_Error = Error, danger = Error, DangerMessage = Error, Stop = Error, Exception = Error, Fatal = Error,
            /// <summary>
            /// DEFAULT is 3, an alias of None, not 0. default(InformMessageType) is Question, the
            /// member with value 0.
            /// </summary>
            DEFAULT = None,
            /// <summary>
            /// All Warning aliases equal 4. Alert and alert differ only in case, which C# treats as
            /// two separate names with the same value.
            /// </summary>
            WARNING = Warning, Advertencia = Warning, Alert = Warning, alert = Warning, Alerta = Warning, INFORM_Alerta = Warning, Exclamation = Warning
        };
        /// <summary>
        /// Four distinct values, 0 to 3, with aliases as in InformMessageType. Close and Retry are
        /// both 0, like Ok, so passing Retry gives exactly the value of Ok; this enum has no
        /// separate retry choice.
        /// </summary>
        public enum InformMessageButton
        {
            Ok, //0
            Ok_Cancel, //1
            Yes_No, //2
            Yes_No_Cancel, //3
            // the same buttons under the names the screens use
            OK = Ok, Aceptar = Ok, Accept = Ok, accept = Ok, Close = Ok, Retry = Ok, BtnOk = Ok, MB_OK = Ok, INFORM_OK = Ok, MESSAGE_BUTON_OK = Ok,
            OKCancel = Ok_Cancel, OkCancel = Ok_Cancel, ConfirmOk = Ok_Cancel,
            YesNo = Yes_No, YESNO = Yes_No, SiNo = Yes_No, MESSAGE_BUTON_YESNO = Yes_No,
            /// <summary>
            /// OK_NO_CANCEL and OKNoCancel equal Yes_No_Cancel (3) rather than forming a distinct
            /// value.
            /// </summary>
            YesNoCancel = Yes_No_Cancel, YESNOCANCEL = Yes_No_Cancel, SiNoCancelar = Yes_No_Cancel, OK_NO_CANCEL = Yes_No_Cancel, OKNoCancel = Yes_No_Cancel, INFORM_YES_NO_CANCEL = Yes_No_Cancel
        };

        public enum TOOLBAR_NAV_TIPO_BOTON
        {
            navegacion, // = item normal
            fijo // = botón centrado y fijo
        };

        /// <summary>
        /// Anaranjada is 0, Azul 1 and Verde 2, one member for each of the N_, A_ and V_ key sets
        /// in Constantes; the gray G_ set has no member here.
        /// </summary>
        public enum PaletaColor { Anaranjada, Azul, Verde };

        /// <summary>
        /// XamOutlook is 0, XamMenu 1, Ribbon explicitly 2, and XamOutlookBar equals XamOutlook
        /// (0), so there are only three distinct values.
        /// </summary>
        public enum eTipoMenu { XamOutlook, XamMenu, Ribbon = 2, XamOutlookBar = XamOutlook };

        /// <summary>
        /// Only two distinct values: Desarrollo and MODE_DESARROLLO are 0, while Hosting,
        /// MODE_HOSTING and Desktop are 1, so Desktop and Hosting cannot be told apart.
        /// </summary>
        public enum MODE_BC { Desarrollo, Hosting, MODE_DESARROLLO = Desarrollo, MODE_HOSTING = Hosting, Desktop = Hosting };
        
        #endregion
		
		#region "Animaciones"

        /// <summary>
        /// rotacionX is 0 and deslizX is 1, so an unset value means rotacionX.
        /// </summary>
        public enum TIPO_ANIMACION { rotacionX, deslizX }
        /// <summary>
        /// principal is 0, then atras, atrasx2 and siguiente, with siguientex2 at 4.
        /// </summary>
        public enum TIPO_BOTON_PAGINADOR { principal, atras, atrasx2, siguiente, siguientex2 }

        /// <summary>
        /// No is the last member in both enums, 2 here and 8 in AnimacionTView. So
        /// default(AnimacionEdicion) is ListaEdicion and default(AnimacionTView) is Back, not No:
        /// an unset field means an animation, not none.
        /// </summary>
        public enum AnimacionEdicion { ListaEdicion, TabEdicion, No };
        public enum AnimacionTView { Back, Bounce, Circle, Elastic, Exponential, Quadratic, Sine, Rotation, No };
        #endregion
		
        #region "Regionalización"
        public enum TIPO_REGIONALIZACION { todo, solo_idioma};
        #endregion
}
