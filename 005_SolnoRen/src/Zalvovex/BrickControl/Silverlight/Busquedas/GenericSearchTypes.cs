/*
 * Maps a search-type key to the set of columns a generic search lists for that kind of record. The
 * string constants are the keys. getCodeDescriptionColumns switches on a key and builds a new list
 * of GenericSearchColumnConfiguration entries. Each entry pairs a label with a property name, a
 * column kind and a width. Several constants are also passed straight in as labels, so one value
 * serves as both key and visible text. The class keeps no state, and each call builds its list
 * from scratch.
 */
using System.Collections.Generic;
using System;
using SolnoRen.CustomControls.Busquedas.Generica;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    /// <summary>
    /// Holds only constants and one static method, so callers use it through the type name and
    /// never need an instance.
    /// </summary>
    public class GenericSearchTypes
    {
        /// <summary>
        /// Each value is matched exactly by the string switch below, so spelling, letter case and
        /// spaces all count. For example, a caller must pass "Forma de Pago" with its spaces to
        /// reach that case. Some of these values, such as TIPO_MONEDA, TIPO_EMPRESA and
        /// TIPO_CLIENTE, are also used as column labels. Changing one of those values therefore
        /// changes both the key callers must pass and the text shown for that column.
        /// </summary>
        public const string TIPO_MONEDA = "Moneda";
        public const string TIPO_EMPRESA = "Empresa";
        public const string TIPO_EMPRESABCTLALL = "EmpresaBCtlAll";
        public const string TIPO_EMPDELEGACION = "EmpDelegacion";
        public const string TIPO_TRABAJADOR = "Trabajador";
        public const string TIPO_PROVEEDOR = "Proveedor";
        public const string TIPO_FORMA_PAGO = "Forma de Pago";
        public const string TIPO_UNIDAD_MEDIDA = "UnidadDeMedida";
        public const string TIPO_IVA = "TipoIva";
        public const string TIPO_OBRA = "ObraBCtl";
        public const string TIPO_OBRA_ALL = "ObraBCtlAll";
        public const string TIPO_DESCOMPUESTO = "Descompuesto";
        public const string TIPO_ACOPIO_NECESIDAD = "AcopiodeNecesidades";
        public const string TIPO_CAPITULO = "Capitulo";
        public const string TIPO_CLIENTE = "Cliente";
        public const string TIPO_PRESUPUESTO = "TipoPresupuesto";
        public const string TIPO_MAESTRO_PRECIOS = "MaestroPrecios";
        public const string TIPO_ROL = "RolBCtl";
        public const string TIPO_CATEGORIA_TRABAJADOR = "CategoriaTrabajador";
        public const string TIPO_CURSOS = "Curso";
        public const string TIPO_DOCUMENTO_CARTERA = "TiposDocumentosCartera";
        public const string TIPO_SERIE_FACTURACION = "Serie";
        public const string TIPO_PLANTILLA = "PlantillaWord";
        public const string TIPO_PAIS = "Pais";
        public const string TIPO_CRMCONTACTOS = "CrmContacto";
        public const string TIPO_CRMCUENTAS = "CrmCuentas";
        public const string TIPO_CRMTIPOCUENTA = "CrmTipoCuenta";
        public const string TIPO_CRMORIGENDATO = "CrmOrigenDato";
        public const string TIPO_CRMCONTACTOCLASE = "CrmContactoClase";
        public const string TIPO_CRMCONTACTOSUBCLASE = "CrmContactoSubClase";
        public const string TIPO_CRMCUENTACLASE1 = "CrmCuentaClase1";
        public const string TIPO_CRMCUENTASUBCLASE1 = "CrmCuentaSubClase1";
        public const string TIPO_CRMCUENTACLASE2 = "CrmCuentaClase2";
        public const string TIPO_CRMCUENTASUBCLASE2 = "CrmCuentaSubClase2";
        /// <summary>
        /// These opportunity class keys are written in upper case, unlike most other values here.
        /// Because matching is case-sensitive, "CrmOportunidadClase1" would not reach their case.
        /// </summary>
        public const string TIPO_CRMOPORTUNIDADCLASE1 = "CRMOPORTUNIDADCLASE1";
        public const string TIPO_CRMOPORTUNIDADCLASE2 = "CRMOPORTUNIDADCLASE2";
        public const string TIPO_CRMOPORTUNIDADCLASE3 = "CRMOPORTUNIDADCLASE3";
        public const string TIPO_CRMOPORTUNIDADCLASE4 = "CRMOPORTUNIDADCLASE4";
        public const string TIPO_CRMOPORTUNIDADCLASE5 = "CRMOPORTUNIDADCLASE5";
        public const string TIPO_CRMOPORTUNIDADSUBCLASE1 = "CRMOPORTUNIDADSUBCLASE1";
        public const string TIPO_CRMOPORTUNIDADSUBCLASE2 = "CRMOPORTUNIDADSUBCLASE2";
        public const string TIPO_CRMOPORTUNIDADSUBCLASE3 = "CRMOPORTUNIDADSUBCLASE3";
        public const string TIPO_CRMOPORTUNIDADSUBCLASE4 = "CRMOPORTUNIDADSUBCLASE4";
        public const string TIPO_CRMOPORTUNIDADSUBCLASE5 = "CRMOPORTUNIDADSUBCLASE5";
        public const string TIPO_CRMOPORTUNIDADESTADO = "CrmOportunidadEstado";
        public const string TIPO_CRMACTIVIDADTIPO = "CrmActividadTipo";
        public const string TIPO_CRMACTIVIDADMOTIVOCOMPLETADO = "CrmActividadMotivoCompletado";
        public const string TIPO_USUARIO = "Usuario";
        public const string TIPO_CRMOPORTUNIDADES = "CrmOportunidades";
        public const string TIPO_CRMACTIVIDADES = "CrmActividades";
        public const string TIPO_ARTICULOSFAMILIAS = "AlmArticuloFamilia";
        public const string TIPO_ARTICULOSCLASE1 = "AlmArticuloClase1";
        public const string TIPO_CLASEGENERAL = "AlmClaseGeneral";
        public const string TIPO_ARTICULOSFAMILIASSUB = "AlmArticuloFamiliaSub";
        public const string TIPO_ARTICULOSCLASE1SUB = "AlmArticuloClase1Sub";
        public const string TIPO_CLASEGENERALSUB = "AlmClaseGeneralSub";
        public const string TIPO_ARTICULO = "AlmArticulo";
        public const string TIPO_ARTICULO_STOCKEABLE = "AlmArticulo_Stockeable";
        public const string TIPO_ARTICULO_CONSTOCKENORIGEN = "AlmArticulo_ConStockEnOrigen";
        public const string TIPO_ARTICULO_CONENTRADAENORIGEN = "AlmArticulo_ConEntradaEnOrigen";
        public const string TIPO_ARTICULO_FUERADEINVENTARIO = "AlmArticulo_FueraDeInventario";
        public const string TIPO_IDIOMAS = "Idiomas";
        public const string TIPO_AJUSTEINVENTARIO = "AjusteInventario";
        public const string TIPO_OBRATIPO = "ObraTipo";
        public const string TIPO_OBRATIPOSUB = "ObraTipoSub";
        public const string TIPO_PEDIDODECOMPRATIPO = "PedidoDeCompraTipo";
        public const string TIPO_PEDIDODECOMPRATIPONORMAL = "PedidoDeCompraTipoNormal";
        public const string TIPO_PEDIDODECOMPRAEMBALAJETIPO = "PedidoDeCompraEmbalajeTipo";
        public const string TIPO_COMPRATIPO = "CompraTipo";
        public const string TIPO_COMPRATIPONORMAL = "CompraTipoNormal";
        public const string TIPO_TRABAJADORNORMAL = "TrabajadorNormal";

        /// <summary>
        /// Returns the columns for typeObject in the order they are added, each built from a label,
        /// a property name, a column kind and a width. The list is created on every call, so a
        /// caller can change the result without affecting any other caller. A key with no case
        /// gives an empty list rather than null.
        /// </summary>
        public static List<GenericSearchColumnConfiguration> getCodeDescriptionColumns(string typeObject)
        {
            // The list is created before the switch, so a key that matches nothing still returns a
            // usable empty list instead of null.
            List<GenericSearchColumnConfiguration> retorno = new List<GenericSearchColumnConfiguration>();
            // A C# switch on a string uses exact, case-sensitive comparison. A null typeObject
            // matches no case and there is no default branch, so it returns the empty list without
            // throwing.
            switch (typeObject)
            {
                // The label is the constant's own value, "Moneda", not a separate literal.
                // Renaming the key would also rename this heading.
                case TIPO_MONEDA:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_MONEDA, "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 220));
                    retorno.Add(new GenericSearchColumnConfiguration("Símbolo", "Simbolo", GenericSearchColumnConfiguration.TipoColumna.Column, 210));
                    break;
                // The percentage column uses the Decimal kind, while the other columns in these
                // cases use plain Column.
                case TIPO_IVA:
                    retorno.Add(new GenericSearchColumnConfiguration("Tipo de IVA", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 220));
                    retorno.Add(new GenericSearchColumnConfiguration("Porcentaje", "Porcentaje", GenericSearchColumnConfiguration.TipoColumna.Decimal, 210));
                    break;
                case TIPO_UNIDAD_MEDIDA:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Codigo", GenericSearchColumnConfiguration.TipoColumna.Column, 220));
                    retorno.Add(new GenericSearchColumnConfiguration("Descripción", "Descripcion", GenericSearchColumnConfiguration.TipoColumna.Column, 210));
                    break;
                // Shares its Moneda and País columns with TIPO_EMPRESABCTLALL below. The two
                // differ only in the first column, which reads EmpresaToString here and
                // NombreCompuesto there.
                case TIPO_EMPRESA:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_EMPRESA, "EmpresaToString", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_MONEDA, "MonedaToString", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("País", "PaisToString", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // Here the code is bound with the Numeric kind at width 100. The Código columns of
                // the other cases use the Column kind.
                case TIPO_EMPDELEGACION:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Codigo", GenericSearchColumnConfiguration.TipoColumna.Numeric, 100));
                    retorno.Add(new GenericSearchColumnConfiguration("Descripción", "Descripcion", GenericSearchColumnConfiguration.TipoColumna.Column, 250));
                    break;
                // The first column reads NombreCompuesto, unlike the EmpresaToString used for
                // TIPO_EMPRESA. The second and third columns match that case exactly.
                case TIPO_EMPRESABCTLALL:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_EMPRESA, "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_MONEDA, "MonedaToString", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("País", "PaisToString", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // Both worker keys fall through to the same three columns. These are the only
                // labels that pass through Utility.Translator.Translate; every other case passes
                // its label text unchanged. At 440 each, the three widths add up to 1320.
                case TIPO_TRABAJADOR:
                case TIPO_TRABAJADORNORMAL:
                    retorno.Add(new GenericSearchColumnConfiguration(Utility.Translator.Translate(TIPO_TRABAJADOR), "TrabajadorToString", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    // The label is the literal "Identificación", which is passed to the
                    // translator. The value shown comes from the DNI property.
                    retorno.Add(new GenericSearchColumnConfiguration(Utility.Translator.Translate("Identificación"), "DNI", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    retorno.Add(new GenericSearchColumnConfiguration(Utility.Translator.Translate("Categoría"), "CategoriaToString", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                // Has the same shape as the TIPO_PROVEEDOR case. Only the first label and property
                // change (ClienteToString instead of ProveedorToString), while NombreComercial and
                // Pais_CodigoPais are shared.
                case TIPO_CLIENTE:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_CLIENTE, "ClienteToString", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre Comercial", "NombreComercial", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("País", "Pais_CodigoPais", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // Mirrors the TIPO_CLIENTE case, so a change to one layout is not carried over to
                // the other.
                case TIPO_PROVEEDOR:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_PROVEEDOR, "ProveedorToString", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre Comercial", "NombreComercial", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("País", "Pais_CodigoPais", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // Both project keys fall through to one layout, so the "All" variant lists exactly
                // the same columns. Only the key differs.
                case TIPO_OBRA:
                case TIPO_OBRA_ALL:
                    retorno.Add(new GenericSearchColumnConfiguration("Proyecto", "DescripcionObra_CodigoObra", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_EMPRESA, "DescripcionEmpresa_CodigoEmpresa", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("País", "Pais_CodigoPais", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // This and the following single-column cases use a width of 440. Their labels come
                // from a constant or a literal, and each reads NombreCompuesto.
                case TIPO_CAPITULO:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_CAPITULO, "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                // The label is the constant's value "Forma de Pago", spaces included. The long
                // description column is twice as wide as the first, at 440 against 220.
                case TIPO_FORMA_PAGO:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_FORMA_PAGO, "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 220));
                    retorno.Add(new GenericSearchColumnConfiguration("Descripción larga", "DescripcionLarga", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                case TIPO_PRESUPUESTO:
                    retorno.Add(new GenericSearchColumnConfiguration("Presupuesto", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                case TIPO_MAESTRO_PRECIOS:
                    retorno.Add(new GenericSearchColumnConfiguration("Base de Datos de Precio", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                case TIPO_ROL:
                    retorno.Add(new GenericSearchColumnConfiguration("Rol", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                case TIPO_CATEGORIA_TRABAJADOR:
                    retorno.Add(new GenericSearchColumnConfiguration("Categoria de Trabajador", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                case TIPO_CURSOS:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_CURSOS, "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 440));
                    break;
                // The label "Código" is bound to TipoFijo, not to a property named Codigo. The
                // label does not show which property supplies the value.
                case TIPO_DOCUMENTO_CARTERA:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "TipoFijo", GenericSearchColumnConfiguration.TipoColumna.Column, 220));
                    retorno.Add(new GenericSearchColumnConfiguration("Descripción", "Descripcion", GenericSearchColumnConfiguration.TipoColumna.Column, 210));
                    break;
                // "Código" reads SerieLibre here, and "Descripción" reads NombreCompuesto instead
                // of a Descripcion property.
                case TIPO_SERIE_FACTURACION:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "SerieLibre", GenericSearchColumnConfiguration.TipoColumna.Column, 220));
                    retorno.Add(new GenericSearchColumnConfiguration("Descripción", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 210));
                    break;
                // "Código" is bound to the Tipo property in this case.
                case TIPO_PLANTILLA:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Tipo", GenericSearchColumnConfiguration.TipoColumna.Column, 220));
                    retorno.Add(new GenericSearchColumnConfiguration("Descripción", "Descripcion", GenericSearchColumnConfiguration.TipoColumna.Column, 210));
                    break;
                // This is one of the few layouts with a narrower code column: 100 for the code and
                // 200 for the name.
                case TIPO_PAIS:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Codigo", GenericSearchColumnConfiguration.TipoColumna.Column, 100));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre", "Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // The only layout with a single narrow column, 150 wide, bound to Asunto.
                case TIPO_CRMACTIVIDADES:
                    retorno.Add(new GenericSearchColumnConfiguration("Asunto", "Asunto", GenericSearchColumnConfiguration.TipoColumna.Column, 150));
                    break;
                // Five columns, with widths adding up to 150 + 110 + 120 + 120 + 100 = 600. The
                // account name comes from NombreCuentaActiva and the language from NombreIdioma.
                case TIPO_CRMCONTACTOS:
                    retorno.Add(new GenericSearchColumnConfiguration("Contacto", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 150));
                    retorno.Add(new GenericSearchColumnConfiguration("Cuenta", "NombreCuentaActiva", GenericSearchColumnConfiguration.TipoColumna.Column, 110));
                    retorno.Add(new GenericSearchColumnConfiguration("Departamento", "Departamento", GenericSearchColumnConfiguration.TipoColumna.Column, 120));
                    retorno.Add(new GenericSearchColumnConfiguration("Cargo", "Cargo", GenericSearchColumnConfiguration.TipoColumna.Column, 120));
                    retorno.Add(new GenericSearchColumnConfiguration("Idioma", "NombreIdioma", GenericSearchColumnConfiguration.TipoColumna.Column, 100));
                    break;
                // Four columns, with widths adding up to 150 + 85 + 100 + 100 = 435. The country
                // reuses the Pais_CodigoPais property also bound by the client, supplier and
                // project cases.
                case TIPO_CRMCUENTAS:
                    retorno.Add(new GenericSearchColumnConfiguration("Cuenta", "Nombre_CodigoNombre", GenericSearchColumnConfiguration.TipoColumna.Column, 150));
                    retorno.Add(new GenericSearchColumnConfiguration("Tipo", "TipoCuenta_Desc", GenericSearchColumnConfiguration.TipoColumna.Column, 85));
                    retorno.Add(new GenericSearchColumnConfiguration("Id. Fiscal", "IdFiscal", GenericSearchColumnConfiguration.TipoColumna.Column, 100));
                    retorno.Add(new GenericSearchColumnConfiguration("País", "Pais_CodigoPais", GenericSearchColumnConfiguration.TipoColumna.Column, 100));
                    break;
                // The code column reads IdCuentaTipo rather than Codigo, unlike the grouped CRM
                // cases below.
                case TIPO_CRMTIPOCUENTA:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "IdCuentaTipo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre", "Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // Seven CRM keys fall through to one layout: Codigo and Nombre, each 200 wide.
                case TIPO_CRMORIGENDATO:
                case TIPO_CRMCONTACTOCLASE:
                case TIPO_CRMCONTACTOSUBCLASE:
                case TIPO_CRMCUENTACLASE1:
                case TIPO_CRMCUENTASUBCLASE1:
                case TIPO_CRMCUENTACLASE2:
                case TIPO_CRMCUENTASUBCLASE2:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Codigo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre", "Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // Ten opportunity class and subclass keys give the same two columns as the group
                // above. Because this is a separate case block, editing one group leaves the other
                // unchanged.
                case TIPO_CRMOPORTUNIDADCLASE1:
                case TIPO_CRMOPORTUNIDADCLASE2:
                case TIPO_CRMOPORTUNIDADCLASE3:
                case TIPO_CRMOPORTUNIDADCLASE4:
                case TIPO_CRMOPORTUNIDADCLASE5:
                case TIPO_CRMOPORTUNIDADSUBCLASE1:
                case TIPO_CRMOPORTUNIDADSUBCLASE2:
                case TIPO_CRMOPORTUNIDADSUBCLASE3:
                case TIPO_CRMOPORTUNIDADSUBCLASE4:
                case TIPO_CRMOPORTUNIDADSUBCLASE5:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Codigo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre", "Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // Activo is shown with the plain Column kind, not a Numeric or Decimal kind.
                case TIPO_CRMOPORTUNIDADESTADO:
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre", "NombreCompuesto", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Activo", "Activo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // The heading is the constant's value "Usuario", but the column reads the Codigo
                // property. "Nombre Completo" reads Nombre.
                case TIPO_USUARIO:
                    retorno.Add(new GenericSearchColumnConfiguration(TIPO_USUARIO, "Codigo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre Completo", "Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 250));
                    break;
                // Five columns, with widths adding up to 150 + 140 + 85 + 70 + 120 = 565.
                // ImagenSituacion is the only column in this method that uses the Image kind.
                case TIPO_CRMOPORTUNIDADES:
                    retorno.Add(new GenericSearchColumnConfiguration("Oportunidad", "Nombre_CodigoNombre", GenericSearchColumnConfiguration.TipoColumna.Column, 150));
                    retorno.Add(new GenericSearchColumnConfiguration("Cuenta", "Cliente_DescCuenta", GenericSearchColumnConfiguration.TipoColumna.Column, 140));
                    retorno.Add(new GenericSearchColumnConfiguration("Estado", "Estado_Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 85));
                    retorno.Add(new GenericSearchColumnConfiguration("Situación", "ImagenSituacion", GenericSearchColumnConfiguration.TipoColumna.Image, 70));
                    retorno.Add(new GenericSearchColumnConfiguration("Asignada a", "Asignada", GenericSearchColumnConfiguration.TipoColumna.Column, 120));
                    break;
                // Twelve item, family, class and project-type keys, including their Sub variants,
                // share the Codigo/Nombre layout with 200 for each column.
                case TIPO_ARTICULO:
                case TIPO_ARTICULO_STOCKEABLE:
                case TIPO_ARTICULO_CONSTOCKENORIGEN:
                case TIPO_ARTICULO_CONENTRADAENORIGEN:
                case TIPO_ARTICULOSFAMILIAS:
                case TIPO_ARTICULOSFAMILIASSUB:
                case TIPO_ARTICULOSCLASE1:
                case TIPO_ARTICULOSCLASE1SUB:
                case TIPO_CLASEGENERAL:
                case TIPO_CLASEGENERALSUB:
                case TIPO_OBRATIPO:
                case TIPO_OBRATIPOSUB:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Codigo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre", "Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
                // These five purchase and order type keys add a third column, Activo, to the usual
                // Codigo/Nombre pair. That gives three columns of 200 each.
                case TIPO_PEDIDODECOMPRATIPO:
                case TIPO_PEDIDODECOMPRAEMBALAJETIPO:
                case TIPO_PEDIDODECOMPRATIPONORMAL:
                case TIPO_COMPRATIPO:
                case TIPO_COMPRATIPONORMAL:
                    retorno.Add(new GenericSearchColumnConfiguration("Código", "Codigo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Nombre", "Nombre", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    retorno.Add(new GenericSearchColumnConfiguration("Activo", "Activo", GenericSearchColumnConfiguration.TipoColumna.Column, 200));
                    break;
            }

            // Holds whatever the matched case added. When no case matched, this is the empty list
            // created at the start.
            return retorno;
        }
    }
}
