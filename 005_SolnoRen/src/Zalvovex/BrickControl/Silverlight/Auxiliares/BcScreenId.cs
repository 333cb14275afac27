/*
 * Fixed string codes that identify menu modules and individual screens. A module code is "B" plus
 * two digits. A screen code extends its module's code with two-digit group and item pairs, for
 * example B05 → B0501 → B050102 for OBRAS_PRESUPUESTOS. Because these are const, their values are
 * copied into every assembly that uses them, so changing a code requires rebuilding those callers.
 * No two constants here share a value.
 */
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.ViewModel;
using Infragistics.Controls.Menus;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Silverlight.Auxiliares
{
    /// <summary>
    /// Holds only constants and no state.
    /// </summary>
    public class BcScreenId
    {
        /// <summary>
        /// Module codes run from B01 to B12. The screen codes below start with one of them.
        /// </summary>
        public const string M_MI_BRICKCONTROL = "B01";
        public const string M_SEGURIDAD = "B02";
        public const string M_ENTIDADES = "B03";
        public const string M_CONFIGURACION = "B04";
        public const string M_OBRAS = "B05";
        public const string M_GASTOS_INGRESOS = "B06";
        public const string M_INFORMES = "B07";
        public const string M_AYUDA = "B08";
        public const string M_CRM = "B11";
        public const string M_ALMACENES = "B12";

        /// <summary>
        /// These two are module-level codes numbered in the same range as the menu modules, between
        /// B08 and B11.
        /// </summary>
        public const string M_GENERICO = "B09";
        public const string M_LOGIN = "B10";

        /// <summary>
        /// Screens under module B01, in group 01.
        /// </summary>
        public const string MBC_SUSCRIPCION = "B010101";
        public const string MBC_COMPRAR_BRICKPOINTS = "B010102";
        public const string MBC_DATOS_FACTURACION = "B010103";
        public const string MBC_FACTURAS = "B010104";

        public const string SEG_MODIFICAR_USUARIO = "B020101";
        public const string SEG_USUARIOS = "B020102";
        public const string SEG_ROLES = "B020103";

        /// <summary>
        /// The ENT codes use two groups under B03, items B0301xx and B0302xx.
        /// </summary>
        public const string ENT_EMPRESAS = "B030101";
        public const string ENT_CLIENTES = "B030102";
        public const string ENT_PROVEEDORES = "B030103";
        public const string ENT_TRABAJADORES = "B030201";
        public const string ENT_CATEGORIAS = "B030202";
        public const string ENT_CATEGORIAS_PRUEBA = "B030203";

        public const string CONFIG_MONEDAS = "B040101";
        public const string CONFIG_TIPO_CAMBIO = "B040102";
        public const string CONFIG_PAISES = "B040201";
        public const string CONFIG_FORMAS_PAGO = "B040202";
        public const string CONFIG_IVAS = "B040203";
        public const string CONFIG_UNID_MEDIDA = "B040204";
        public const string CONFIG_IDIOMAS = "B040205";
        public const string CONFIG_PLANTILLAS = "B040206";
        public const string CONFIG_DATOS_INTEG = "B040207";
        public const string CONFIG_IMPORT_EXPORT = "B040208";

        public const string OBRAS_OBRAS = "B050101";
        public const string OBRAS_PRESUPUESTOS = "B050102";
        public const string OBRAS_AVANCE_OBRA = "B050103";
        public const string OBRAS_PROYECTOS = "B050104";
        public const string CALCULO_RECURSOS = "B050105";
        public const string OBRAS_CERTIFICACION = "B050106";
        public const string OBRAS_BDPRECIOS = "B050107";
        public const string OBRAS_PRESUPUESTOS_2 = "B050108";
        /// <summary>
        /// Despite its INF prefix, this code sits in the B05 range with the OBRAS screens, not
        /// under B07.
        /// </summary>
        public const string INF_ANALISIS_COSTOS = "B050109"; 
        public const string OBRAS_PLANIFICACION = "B050110";
        
        public const string GI_FACTURAS_COMPRA = "B060101";
        /// <summary>
        /// Declared out of numeric order. Only the string values matter, not the order of the
        /// fields.
        /// </summary>
        public const string GI_RECEPCION_DE_MATERIALES = "B060103";
        public const string GI_PARTES_TRABAJO = "B060102";

        public const string GI_FACTURAS_VENTA = "B060201";
        public const string GI_CERTIFICACION = "B060202";

        public const string CRM_CONTACTOS = "B110101";
        public const string CRM_CUENTAS = "B110102";
        public const string CRM_OPORTUNIDADES = "B110103";
        public const string CRM_ACTIVIDADES = "B110104";

        /// <summary>
        /// These add a single trailing digit to the B110105 prefix, giving eight characters instead
        /// of the usual seven, so code that assumes fixed-length pairs will misread them.
        /// </summary>
        public const string CRM_INFORMES_CONTACTOS = "B1101051";
        public const string CRM_INFORMES_CUENTAS = "B1101052";
        public const string CRM_INFORMES_OPORTUNIDADES = "B1101053";
        public const string CRM_INFORMES_ACTIVIDADES = "B1101054";

        public const string ALMACENES_ARTICULOS = "B120101";
        public const string ALMACENES_TRASPASOS = "B120102";
        public const string ALMACENES_ALMACENES = "B120103";
        public const string ALMACENES_PEDIDOS = "B120104";
        
        public const string INF_EMPRESAS = "B070101";
        public const string INF_CLIENTES = "B070102";
        public const string INF_PROVEEDORES = "B070103";
        public const string INF_TRABAJADORES = "B070104";

        public const string INF_SEG_USUARIOS = "B070201";
        public const string INF_SEG_ROLES = "B070202";

        public const string INF_TIPOS_DE_CAMBIO = "B070301";
        public const string INF_PROYECTOS = "B070401";
        public const string INF_CERTIFICACION_PENDIENTE = "B070403";
        public const string INF_COMPARATIVO_PRESUPUESTOS = "B070404";

        public const string INF_SALDOS_GESTION = "B070501";
        /// <summary>
        /// A parent code ending in 00. Its children add one more pair, for example B070601 + 01
        /// gives B07060101.
        /// </summary>
        public const string INF_RESULTADO_PROYECTO = "B070600";
        public const string INF_FACTURAS_COMPRA = "B07060101";
        public const string INF_PARTES_TRABAJO = "B07060102";
        public const string INF_DISTRIBUCION_GASTO = "B07060103";

        public const string INF_FACTURAS_VENTA = "B07060201";
        public const string INF_COBROS = "B070701";
        public const string INF_PAGOS = "B070702";
        public const string INF_TESORERIA = "B070703";

        /// <summary>
        /// Screens under module B08. Groups 01 to 04 each carry their own items, and B0804 starts
        /// at item 03.
        /// </summary>
        public const string INF_DOCESP_GUIARAPIDA = "B080101";
        public const string INF_DOCESP_MANUALREFERENCIA = "B080102";
        public const string INF_DOCESP_FAQS = "B080103";
        public const string INF_DOCESP_VIDEODEMOS = "B080104";
        public const string INF_DOCESP_FORMACIONGRATUITA = "B080105";
        public const string INF_ING_INICIO_RAPIDO = "B080201";
        public const string INF_ING_GUIA_USUARIO = "B080202";
        public const string INF_ING_GUIA_PROCESOS = "B080203";
        public const string INF_SOP_CHATONLINE = "B080301";
        public const string INF_EJEMPLOS_PRUEBA_GMD = "B080403";
        public const string INF_EJEMPLOS_VALIDACIONES = "B080404";
        
    }    
}
