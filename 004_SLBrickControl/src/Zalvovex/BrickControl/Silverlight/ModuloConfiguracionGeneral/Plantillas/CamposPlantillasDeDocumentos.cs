/*
 * Builds, for a template kind given as a string, the list of placeholder markers of the form
 * <<Name>> that a document template of that kind may contain, each with a group label and a
 * readable description. VerCamposDeLaPlantilla is the only public entry point. It creates an empty
 * container and hands it to one builder per kind, which fills it directly. Builders combine shared
 * blocks, such as the budget header, the certification header and the measurement lines, with
 * fields specific to their kind. Every marker passes through a group helper and then
 * InsertarElemento, which translates the label and description. The class holds no state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Plantillas
{
	/// <summary>
	/// Has no fields. Each call works only on the container passed along, so one instance can serve
	/// many requests, and a fresh instance per request behaves the same.
	/// </summary>
	public class CamposPlantillasDeDocumentos
	{
		/// <summary>
		/// Empty constructor. Nothing needs setting up because every builder receives its container
		/// as an argument.
		/// </summary>
		public CamposPlantillasDeDocumentos()
		{
		}

		/// <summary>
		/// Maps sTipo to its builder or builders and returns the filled container. Matching is
		/// exact and case-sensitive, as with any C# string switch, so "pobasica" or a value with a
		/// trailing space matches nothing. An unknown value, or null, falls through every case and
		/// gives back an empty container rather than an exception. Example: "POHojaFinal" yields 61
		/// entries: the 55 budget header markers, then 4 chapter markers and 2 final-sheet markers.
		/// </summary>
		public BusinessContainer<MarcadorPlantillaWord> VerCamposDeLaPlantilla(string sTipo)
		{
			// A new container is made on each call, so separate calls never share entries. The
			// builders below only add to it.
			BusinessContainer<MarcadorPlantillaWord> marcadores = new BusinessContainer<MarcadorPlantillaWord>();
			// Each case calls exactly one builder, with two exceptions: PCompraControlSubcontrata
			// calls two builders in sequence, and the two reception labels share one builder.
			switch (sTipo)
			{
				//PRESUPUESTOS DE OBRAS DE VENTA
				case "POBasica":
					// Four of the six PO builders start from CamposComunesPlantillaPO. HojaFinal
					// and CuadroDePrecios start from CamposEncabezadoPresupuestos alone, so
					// neither has the group 03 work-unit columns of the others.
					PlantillaBasicaPO(marcadores);
					break;
				case "POConDescripcionesLargas":
					PlantillaConDescripcionesPO(marcadores);
					break;
				case "POConLineasDeMedicion":
					PlantillaConLineasMedicionPO(marcadores);
					break;
				case "POCompleta":
					PlantillaCompletaPO(marcadores);
					break;
				case "POHojaFinal":
					PlantillaHojaFinalPO(marcadores);
					break;
				case "POCuadroDePrecios":
					PlantillaCuadroDePreciosPO(marcadores);
					break;
				//MEDICIONES DE PRODUCCION
				case "MPBasica":
					// The four MP kinds form a nested set on top of CamposComunesPlantillaMP. The
					// basic kind adds nothing, the description and measurement-line kinds each add
					// one block, and Completa adds both. None of them adds final-sheet fields.
					PlantillaBasicaMP(marcadores);
					break;
				case "MPConDescripcionesLargas":
					PlantillaConDescripcionesMP(marcadores);
					break;
				case "MPConLineasDeMedicion":
					PlantillaConLineasMedicionMP(marcadores);
					break;
				case "MPCompleta":
					PlantillaCompletaMP(marcadores);
					break;
				//MEDICIONES DE CERTIFICACIÓN
				case "MCBasica":
					// MC kinds follow the PO pattern, with the certification header in place of
					// the budget header. MCHojaFinal and MCComparativoPresupuesto skip
					// CamposComunesPlantillaMC and build their own chapter lists.
					PlantillaBasicaMC(marcadores);
					break;
				case "MCConDescripcionesLargas":
					PlantillaConDescripcionesMC(marcadores);
					break;
				case "MCConLineasDeMedicion":
					PlantillaConLineasMedicionMC(marcadores);
					break;
				case "MCCompleta":
					PlantillaCompletaMC(marcadores);
					break;
				case "MCHojaFinal":
					PlantillaHojaFinalMC(marcadores);
					break;
				case "MCComparativoPresupuesto":
					PlantillaComparativoPresupuestoMC(marcadores);
					break;
				//CERTIFICACION
				case "Certificacion":
					// PlantillaCertificacion and PlantillaManuales call no shared block. Every
					// header field is listed inline in each of them.
					PlantillaCertificacion(marcadores);
					break;
				//MANUALES
				case "Manuales":
					PlantillaManuales(marcadores);
					break;
				//PEDIDO DE COMPRA
				case "PCompra":
					// Passing true adds the eleven PurchaseOrderProject* header fields inside
					// PlantillaPCompra.
					this.PlantillaPCompra(marcadores, true);
					break;
				case "PCompraControlSubcontrata":
					this.PlantillaPCompra(marcadores, false);
					// Order matters for the resulting list. The purchase-order fields, minus the
					// project block, come first, and the subcontract control fields follow. Both
					// builders add entries labelled with the "Lines" table group: twelve
					// order-line columns from the first call, then twenty control columns from the
					// second.
					this.PlantillaPCompraControlSubcontrata(marcadores);
					break;					
				//RECEPCION
				case "Compra":
				// "Compra" has no body of its own and falls through to the "CompraRecepcion"
				// label, so both strings produce the same reception markers.
				case "CompraRecepcion":
					this.PlantillaRecepciones(marcadores);
					break;
			}
			// Returned even when no case matched, and in that case it holds no entries.
			return marcadores;
		}

		/// <summary>
		/// Budget template with chapters, work units and a final sheet. It adds the 73-entry common
		/// PO block, then the two final-sheet columns and the four columns of the final-sheet
		/// chapter table, giving 79 entries.
		/// </summary>
		private void PlantillaBasicaPO(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaPO(marcadores);
			
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			// The same chapter markers were already added under group 02 by
			// CamposComunesPlantillaPO. Here they go under group 06, so each appears twice with
			// different group labels. Descriptions also differ: <<ChapterAmount>> is "Total venta
			// nivel" in group 02 and "Importe del capítulo" here.
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// Same as the basic budget list plus two long-description columns in the work-unit group,
		/// giving 81 entries.
		/// </summary>
		private void PlantillaConDescripcionesPO(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaPO(marcadores);

			// These two calls are the only additions over PlantillaBasicaPO. They come before the
			// final-sheet calls, so they are added right after the other work-unit entries.
			CrearElementoUnidObra(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalLongDescription>>", "Descripción larga externa");
						
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// Basic budget list plus the seven measurement-line columns from CamposLineasMedicion,
		/// giving 86 entries.
		/// </summary>
		private void PlantillaConLineasMedicionPO(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaPO(marcadores);
			this.CamposLineasMedicion(marcadores);
			
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// Union of the two previous variants: the common block, long descriptions, measurement
		/// lines, then the final sheet, for 88 entries. A column meant for every PO body template
		/// must go into CamposComunesPlantillaPO; otherwise it has to be added to each of the four
		/// variants separately.
		/// </summary>
		private void PlantillaCompletaPO(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaPO(marcadores);

			CrearElementoUnidObra(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalLongDescription>>", "Descripción larga externa");
			this.CamposLineasMedicion(marcadores);
			
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// Final-sheet-only budget template: budget header, four chapter columns in group 02, and
		/// the two final-sheet columns. Unlike the other PO variants it has no work-unit group and
		/// no group 06 chapter table. Its chapter amount is described as "Importe del capítulo"
		/// instead of "Total venta nivel".
		/// </summary>
		private void PlantillaHojaFinalPO(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposEncabezadoPresupuestos(marcadores);
			
			CrearElementoCapitulo(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
		}
		/// <summary>
		/// Price-table budget template. After the budget header it lists work-unit fields and then
		/// three further tables (natures, resources and percentage concepts). Each table is built
		/// through CrearNuevoElemento with its own table name.
		/// </summary>
		private void PlantillaCuadroDePreciosPO(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposEncabezadoPresupuestos(marcadores);
			
			//CAMPOS DE LA TABLA "UNIDADES DE OBRA"
			CrearElementoEncabezado(marcadores, "<<WorkUnitCode>>", "Código de Unidad de Obra");
			// Work-unit fields here go through CrearElementoEncabezado, so they carry the header
			// group label rather than group 03 as in the other PO templates. Besides code,
			// description, unit, cost and price, they include two difference fields: one for
			// rounding in the total cost and one for an inconsistent price.
			CrearElementoEncabezado(marcadores, "<<WorkUnitDescription>>", "Descripción de la Unidad de Obra");
			CrearElementoEncabezado(marcadores, "<<WorkUnitMeasurementUnit>>", "Unidad de medida");
			CrearElementoEncabezado(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga de Unidad de Obra");
			CrearElementoEncabezado(marcadores, "<<WorkUnitCost>>", "Coste unitario de la Unidad de Obra");
			CrearElementoEncabezado(marcadores, "<<WorkUnitCostDifference>>", "Diferencia por redondeo en el coste total");
			CrearElementoEncabezado(marcadores, "<<WorkUnitPrice>>", "Precio de venta de la Unidad de Obra");
			CrearElementoEncabezado(marcadores, "<<WorkUnitPriceDifference>>", "Diferencia por precio inconsistente");
			//CAMPOS DE LA TABLA "NATURALEZAS"
			string sTablaCampos = "Natures";
			// sTablaCampos is reused for each following table. Every CrearNuevoElemento call takes
			// whatever value it holds at that moment, so the reassignment before each group is
			// what moves the following calls into the new table. Example: after the assignment to
			// "Natures", the label is "Sustitución de columnas de la tabla Natures" before
			// translation.
			CrearNuevoElemento(marcadores, "<<NatureOrder>>", "Orden de la Naturaleza", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<NatureCode>>", "Código de la Naturaleza", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<NatureName>>", "Nombre de la Naturaleza", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<NatureCostAmount>>", "Total de la Naturaleza", sTablaCampos);
			//CAMPOS DE LA TABLA "RECURSOS"
			sTablaCampos = "Resources";
			// Seven resource columns under the "Resources" table name, including a long
			// description separate from the short one and both unit and total cost.
			CrearNuevoElemento(marcadores, "<<ResourceCode>>", "Código del Recurso", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ResourceDescription>>", "Descripción del Recurso", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ResourceMeasurementUnit>>", "Unidad de Medida del Recurso", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ResourceQuantity>>", "Cantidad del Recurso", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ResourceUnitCost>>", "Precio Coste del Recurso", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ResourceTotalCost>>", "Total Coste del Recurso", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ResourceLongDescription>>", "Descripción larga del Recurso", sTablaCampos);
			//CAMPOS DE LA TABLA "CONCEPTOS PORCENTUALES"
			sTablaCampos = "PercentageConcepts";
			// Percentage-concept columns. Each concept carries an identifier, a name, a base
			// amount, a percentage, a resulting value and its formula text, all as separate
			// markers.
			CrearNuevoElemento(marcadores, "<<PercentageConceptID>>", "Identificador del concepto", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<PercentageConceptName>>", "Nombre del concepto", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<PercentageConceptBase>>", "Importe base del cálculo", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<PercentageConceptPercentage>>", "Porcentaje", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<PercentageConceptValue>>", "Importe del concepto", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<PercentageConceptFormula>>", "Fórmula del concepto", sTablaCampos);
		}

		/// <summary>
		/// Shared body of the four PO body templates: the 55-field budget header, six chapter
		/// columns and twelve work-unit columns, 73 entries in all. Its chapter and work-unit
		/// columns carry sales, cost and margin figures side by side, which the MP and MC blocks do
		/// not.
		/// </summary>
		private void CamposComunesPlantillaPO(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposEncabezadoPresupuestos(marcadores);
			
			//CAMPOS DE LA TABLA "CAPITULOS"
			CrearElementoCapitulo(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			// Chapter amounts here are described as per-level totals for sale, cost and margin,
			// with a margin percentage. The final-sheet chapter table added by the variants
			// describes its amount differently.
			CrearElementoCapitulo(marcadores, "<<ChapterAmount>>", "Total venta nivel");
			CrearElementoCapitulo(marcadores, "<<ChapterCostAmount>>", "Total coste nivel");
			CrearElementoCapitulo(marcadores, "<<ChapterMarginAmount>>", "Total margen nivel");
			CrearElementoCapitulo(marcadores, "<<ChapterMarginPercentage>>", "Margen nivel (%)");
			//CAMPOS DE LA TABLA "UNIDADES DE OBRAS"
			CrearElementoUnidObra(marcadores, "<<WorkUnitCode>>", "Código de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitDescription>>", "Descripción de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitMeasurementUnit>>", "Unidad de medida");
			CrearElementoUnidObra(marcadores, "<<WorkUnitTotalUnits>>", "Cantidad de unidades");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPrice>>", "Precio venta tarea");
			CrearElementoUnidObra(marcadores, "<<WorkUnitAmount>>", "Importe venta tarea");
			CrearElementoUnidObra(marcadores, "<<WorkUnitCostPrice>>", "Precio coste tarea");
			CrearElementoUnidObra(marcadores, "<<WorkUnitCostAmount>>", "Importe coste tarea");
			CrearElementoUnidObra(marcadores, "<<WorkUnitMarginAmount>>", "Importe margen tarea");
			CrearElementoUnidObra(marcadores, "<<WorkUnitMarginPercentage>>", "Margen tarea (%)");
			// External code and description sit next to the internal ones. The long external
			// description is added only by the description variants.
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalCode>>", "Código externo de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalDescription>>", "Descripción externa de Unidad de Obra");
		}

		/// <summary>
		/// Header block for budget templates, internal so the rest of the assembly can call it. It
		/// adds 55 header fields covering company, client, project, budget dates and totals,
		/// payment method, currency, project address and tax. Within this class it is called by
		/// CamposComunesPlantillaPO, PlantillaHojaFinalPO and PlantillaCuadroDePreciosPO. Unlike
		/// the certification header, it includes client phone and e-mail, project phone and e-mail,
		/// and the budget milestone dates.
		/// </summary>
		internal void CamposEncabezadoPresupuestos(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoEncabezado(marcadores, "<<CompanyCode>>", "Código de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyName>>", "Nombre de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyAddress>>", "Dirección de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyZIPCode>>", "Código Postal de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCity>>", "Población de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyState>>", "Provincia de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCountry>>", "País de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyPhoneNumber>>", "Telefono de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyTaxID>>", "Identificador fiscal");
			
			CrearElementoEncabezado(marcadores, "<<ClientCode>>", "Código del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientName>>", "Nombre del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientID>>", "DNI/CIF del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientAddress>>", "Domicilio del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientZIPCode>>", "Código Postal del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCity>>", "Población del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientState>>", "Provincia del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCountry>>", "Pais del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientPhoneNumber>>", "Teléfono del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientEMail>>", "E-Mail del cliente");
						
			CrearElementoEncabezado(marcadores, "<<ProjectCode>>", "Código del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectDescription>>", "Descripción del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectLongDescription>>", "Descripción larga del proyecto");
						
			CrearElementoEncabezado(marcadores, "<<EstimateCode>>", "Código de presupuesto");
			CrearElementoEncabezado(marcadores, "<<EstimateDescription>>", "Descripción del presupuesto");
			// The seven date fields from presentation through estimated end appear only in this
			// header. The certification and MP headers carry a measurement date field instead.
			CrearElementoEncabezado(marcadores, "<<PresentationDate>>", "Fecha de presentación");
			CrearElementoEncabezado(marcadores, "<<AwardedDate>>", "Fecha de adjudicación");
			CrearElementoEncabezado(marcadores, "<<StartEjecutionDate>>", "Fecha de inicio de ejecución");
			CrearElementoEncabezado(marcadores, "<<EndEjecutionDate>>", "Fecha de fin de ejecución");
			CrearElementoEncabezado(marcadores, "<<EndInvoicingDate>>", "Fecha de fin de facturación");
			CrearElementoEncabezado(marcadores, "<<RejectedDate>>", "Fecha de rechazo");
			CrearElementoEncabezado(marcadores, "<<EstimatedEndDate>>", "Fecha estimada de fin");
			// Overall figures for sale, cost, margin and margin percentage. The tax block below
			// has its own taxable base and a grand total with tax.
			CrearElementoEncabezado(marcadores, "<<OverallTotal>>", "Total venta");
			CrearElementoEncabezado(marcadores, "<<OverallCost>>", "Total coste");
			CrearElementoEncabezado(marcadores, "<<OverallMargin>>", "Total margen");
			CrearElementoEncabezado(marcadores, "<<OverallMarginPercentage>>", "Total margen (%)");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodCode>>", "Código de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodDescription>>", "Descripción de forma de pago");
			
			CrearElementoEncabezado(marcadores, "<<CurrencyCode>>", "Código de moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencySymbol>>", "Símbolo de la moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencyDescription>>", "Descripción de moneda");
			
			CrearElementoEncabezado(marcadores, "<<ProjectAddress>>", "Domicilio del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectZipCode>>", "Código Postal del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCity>>", "Población del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectState>>", "Provincia del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCountry>>", "Pais del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectPhoneNumber>>", "Teléfono del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectEMail>>", "E-Mail del proyecto");

			// Eight tax fields. The certification header has the same markers, except that the
			// last two descriptions differ ("Total I.V.A." against "Importe de I.V.A."), and it
			// ends with <<CertificationTotal>> where this block ends with <<EstimateTotal>>.
			CrearElementoEncabezado(marcadores, "<<TaxableBase>>", "Base imponible");
			CrearElementoEncabezado(marcadores, "<<TaxCode>>", "Código de I.V.A. (%)");
			CrearElementoEncabezado(marcadores, "<<TaxConcept>>", "Concepto de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypeCode>>", "Código Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypeDescription>>", "Descripción Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypePercentage>>", "Porcentaje Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxAmount>>", "Total I.V.A.");
			CrearElementoEncabezado(marcadores, "<<EstimateTotal>>", "Total con I.V.A. incluido");
		}

		/// <summary>
		/// Seven measurement-line columns in group 04: description, units, longitude, latitude,
		/// height, quantity and subtotal. PO, MP and MC variants with measurement lines all call
		/// it, and it is the only place group 04 markers are created.
		/// </summary>
		private void CamposLineasMedicion(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoLinMed(marcadores, "<<MeasurementLineDescription>>", "Descripción de línea de medición");
			CrearElementoLinMed(marcadores, "<<MeasurementLineUnits>>", "Unidades");
			CrearElementoLinMed(marcadores, "<<MeasurementLineLongitude>>", "Longitud");
			CrearElementoLinMed(marcadores, "<<MeasurementLineLatitude>>", "Latitud");
			CrearElementoLinMed(marcadores, "<<MeasurementLineHeight>>", "Altura");
			CrearElementoLinMed(marcadores, "<<MeasurementLineQuantity>>", "Cantidad");
			CrearElementoLinMed(marcadores, "<<MeasurementLineSubtotal>>", "SubTotal");
		}

		/// <summary>
		/// Basic production measurement: only the 57 shared MP entries.
		/// </summary>
		private void PlantillaBasicaMP(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMP(marcadores);
		}

		/// <summary>
		/// Adds the two long-description work-unit columns to the MP block, giving 59 entries.
		/// </summary>
		private void PlantillaConDescripcionesMP(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMP(marcadores);

			CrearElementoUnidObra(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalLongDescription>>", "Descripción larga externa");
		}

		/// <summary>
		/// Adds the seven measurement-line columns to the MP block, giving 64 entries.
		/// </summary>
		private void PlantillaConLineasMedicionMP(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMP(marcadores);
			this.CamposLineasMedicion(marcadores);
		}

		/// <summary>
		/// Adds both long descriptions and measurement lines to the MP block, giving 66 entries.
		/// </summary>
		private void PlantillaCompletaMP(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMP(marcadores);
			
			CrearElementoUnidObra(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalLongDescription>>", "Descripción larga externa");
			this.CamposLineasMedicion(marcadores);
		}

		/// <summary>
		/// MP shared block, internal. It builds a 36-field header, six chapter columns and fifteen
		/// work-unit columns, 57 in all. The header is written out here rather than taken from
		/// CamposEncabezadoCertificacion. It has no measurement code, previous-measurement or tax
		/// fields, so edits to the certification header do not reach MP templates.
		/// </summary>
		internal void CamposComunesPlantillaMP(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoEncabezado(marcadores, "<<CompanyCode>>", "Código de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyName>>", "Nombre de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyAddress>>", "Dirección de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyZIPCode>>", "Código Postal de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCity>>", "Población de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyState>>", "Provincia de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCountry>>", "País de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyPhoneNumber>>", "Telefono de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyTaxID>>", "Identificador fiscal");
						
			CrearElementoEncabezado(marcadores, "<<ProjectCode>>", "Código del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectDescription>>", "Descripción del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectLongDescription>>", "Descripción larga del proyecto");

			CrearElementoEncabezado(marcadores, "<<EstimateCode>>", "Código de presupuesto");
			CrearElementoEncabezado(marcadores, "<<EstimateDescription>>", "Descripción del presupuesto");
			CrearElementoEncabezado(marcadores, "<<CurrencyCode>>", "Código de moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencySymbol>>", "Símbolo de la moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencyDescription>>", "Descripción de moneda");
						
			CrearElementoEncabezado(marcadores, "<<MeasurementDate>>>", "Fecha de la medición");
			// Overall total, previous and partial. The chapter and work-unit groups below repeat
			// this three-way split of amount, previous and partial.
			CrearElementoEncabezado(marcadores, "<<OverallTotal>>", "Total general");
			CrearElementoEncabezado(marcadores, "<<OverallPrevious>>", "Total general (anterior)");
			CrearElementoEncabezado(marcadores, "<<OverallPartial>>", "Total general (parcial)");
			
			CrearElementoEncabezado(marcadores, "<<ClientCode>>", "Código del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientName>>", "Nombre del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientID>>", "DNI/CIF del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientAddress>>", "Domicilio del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientZIPCode>>", "Código Postal del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCity>>", "Población del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientState>>", "Provincia del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCountry>>", "Pais del cliente");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodCode>>", "Código de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodDescription>>", "Descripción de forma de pago");

			CrearElementoEncabezado(marcadores, "<<ProjectAddress>>", "Domicilio del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectZipCode>>", "Código Postal del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCity>>", "Población del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectState>>", "Provincia del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCountry>>", "Pais del proyecto");

			// Chapter columns in group 02, with amount and percentage plus previous and partial
			// amounts matching the header totals.
			CrearElementoCapitulo(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterPercentage>>", "Porcentaje");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountPrevious>>", "Importe del capítulo (anterior)");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountPartial>>", "Importe del capítulo (parcial)");

			// Work units here are identified by <<WorkUnitContractCode>> rather than
			// <<WorkUnitCode>>. Their figures are production measurements and costs (project
			// measurement, pending, total cost, and <<WorkUnitPrice>> described as cost price)
			// instead of sales amounts.
			CrearElementoUnidObra(marcadores, "<<WorkUnitContractCode>>", "Código de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitDescription>>", "Descripción de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitMeasurementUnit>>", "Unidad de medida");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExecutionPercentage>>", "Porcentaje de ejecución");
			CrearElementoUnidObra(marcadores, "<<WorkUnitProduction>>", "Medición Producción");
			CrearElementoUnidObra(marcadores, "<<WorkUnitProject>>", "Medición Proyecto");
			CrearElementoUnidObra(marcadores, "<<PendingWorkUnit>>", "Medicion Pendiente de Ejecutar");
			CrearElementoUnidObra(marcadores, "<<WorkUnitTotalCost>>", "Costo Total");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPrice>>", "Precio de Coste");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPreviousProduction>>", "Medición Producción (anterior)");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPartialProduction>>", "Medición Producción (parcial)");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPreviousTotal>>", "Costo Total (anterior)");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPartialTotal>>", "Costo Total (parcial)");		
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalCode>>", "Código externo de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalDescription>>", "Descripción externa de Unidad de Obra");
		}
		
		/// <summary>
		/// Basic certification measurement: the 68-entry MC block plus the final-sheet and group 06
		/// chapter columns, giving 74 entries. It mirrors PlantillaBasicaPO.
		/// </summary>
		private void PlantillaBasicaMC(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMC(marcadores);
						
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// MC block plus two long-description columns and the final sheet, giving 76 entries.
		/// </summary>
		private void PlantillaConDescripcionesMC(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMC(marcadores);
			
			CrearElementoUnidObra(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalLongDescription>>", "Descripción larga externa");
			
		    CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// MC block plus measurement lines and the final sheet, giving 81 entries.
		/// </summary>
		private void PlantillaConLineasMedicionMC(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMC(marcadores);
			
			this.CamposLineasMedicion(marcadores);
			
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// MC block with long descriptions, measurement lines and the final sheet, giving 83
		/// entries.
		/// </summary>
		private void PlantillaCompletaMC(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposComunesPlantillaMC(marcadores);
			
			CrearElementoUnidObra(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalLongDescription>>", "Descripción larga externa");
			this.CamposLineasMedicion(marcadores);
			
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapituloHojaFinal(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
		}

		/// <summary>
		/// Mirrors PlantillaHojaFinalPO with the certification header: 47 header fields, four group
		/// 02 chapter columns and two final-sheet columns.
		/// </summary>
		private void PlantillaHojaFinalMC(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposEncabezadoCertificacion(marcadores);
			
			CrearElementoCapitulo(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Concepto");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");						
		}

		/// <summary>
		/// Compares certification against budget. It starts from the certification header and adds
		/// ten header fields: budget total, pending amount and percentage, project and period
		/// dates, and contractual, elapsed and pending time. It then adds its own eight chapter
		/// columns and fifteen work-unit columns. It does not call CamposComunesPlantillaMC, so
		/// changes there do not reach this list.
		/// </summary>
		private void PlantillaComparativoPresupuestoMC(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposEncabezadoCertificacion(marcadores);

			//FECHAS Y TIEMPOS			
			CrearElementoEncabezado(marcadores, "<<OverallEstimate>>", "Total del presupuesto");
			// Pending amount and percentage sit next to the budget total. The three time fields
			// are described as counts of days.
			CrearElementoEncabezado(marcadores, "<<OverallPending>>", "Total pendiente de certificar");
			CrearElementoEncabezado(marcadores, "<<OverallPendingPercentage>>", "Pendiente de certificar (%)");
			CrearElementoEncabezado(marcadores, "<<ProjectStartDate>>", "Fecha de inicio del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectFinishDate>>", "Fecha de fin del proyecto");
			CrearElementoEncabezado(marcadores, "<<PeriodStartDate>>", "Fecha de inicio del período");
			CrearElementoEncabezado(marcadores, "<<PeriodFinishDate>>", "Fecha de fin del período");
			CrearElementoEncabezado(marcadores, "<<ContractualTime>>", "Tiempo contractual (días)");
			CrearElementoEncabezado(marcadores, "<<ElapsedTime>>", "Tiempo transcurrido (días)");
			CrearElementoEncabezado(marcadores, "<<PendingTime>>", "Tiempo pendiente (días)");
			//CAPITULOS
			CrearElementoCapitulo(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountEstimate>>", "Importe presupuesto");
			// Here <<ChapterAmount>> is described as the cumulative certified amount and
			// <<ChapterPercentage>> as the pending percentage. The same marker text carries
			// different descriptions in other template kinds.
			CrearElementoCapitulo(marcadores, "<<ChapterAmount>>", "Importe certificación a origen");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountPrevious>>", "Importe certificación anterior");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountPartial>>", "Importe período");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountPending>>", "Importe pendiente");
			CrearElementoCapitulo(marcadores, "<<ChapterPercentage>>", "Pendiente de certificar (%)");
			//UNIDADES DE OBRA
			CrearElementoUnidObra(marcadores, "<<WorkUnitCode>>", "Código de Unidad de Obra");
			// Work-unit columns come in sets for the budget, the current certification, the
			// previous certification, the period and the pending part. Each set pairs units with a
			// total.
			CrearElementoUnidObra(marcadores, "<<WorkUnitDescription>>", "Descripción de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitMeasurementUnit>>", "Unidad de medida");
			CrearElementoUnidObra(marcadores, "<<WorkUnitEstimateUnits>>", "Unidades del presupuesto");
			CrearElementoUnidObra(marcadores, "<<WorkUnitEstimatePrice>>", "Precio de venta del presupuesto");
			CrearElementoUnidObra(marcadores, "<<WorkUnitEstimateTotal>>", "Total del presupuesto");
			CrearElementoUnidObra(marcadores, "<<WorkUnitOriginUnits>>", "Unidades de la certificación actual");
			CrearElementoUnidObra(marcadores, "<<WorkUnitOriginTotal>>", "Total de la certificación actual");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPreviousUnits>>", "Unidades de la certificación anterior");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPreviousTotal>>", "Total de la certificación anterior");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPartialUnits>>", "Unidades del período");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPartialTotal>>", "Total del período");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPendingUnits>>", "Unidades pendientes de certificar");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPentingTotal>>", "Total pendiente de certificar");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPentingPercentage>>", "Pendiente de certificar (%)");
		}

		/// <summary>
		/// Shared MC block: the 47-field certification header, six chapter columns and fifteen
		/// work-unit columns, 68 entries. Only the four MC body variants use it.
		/// </summary>
		private void CamposComunesPlantillaMC(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			this.CamposEncabezadoCertificacion(marcadores);
			
			CrearElementoCapitulo(marcadores, "<<ChapterCode>>", "Código de capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterAmount>>", "Importe del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterPercentage>>", "Porcentaje sobre total venta");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountPrevious>>", "Importe certificación anterior");
			CrearElementoCapitulo(marcadores, "<<ChapterAmountPartial>>", "Importe parcial");

			// As in the MP block, work units are keyed by contract code. Their figures are
			// certification measurements (total, previous and partial) with sales price and
			// totals, plus the project measurement and its total for comparison.
			CrearElementoUnidObra(marcadores, "<<WorkUnitContractCode>>", "Código de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitDescription>>", "Descripción de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitMeasurementUnit>>", "Unidad de medida");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExecutionPercentage>>", "Porcentaje de ejecución");
			CrearElementoUnidObra(marcadores, "<<WorkUnitCertification>>", "Medición Certificación");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPreviousCertification>>", "Medición Certificación anterior");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPartialCertification>>", "Medición Certificación parcial");
			CrearElementoUnidObra(marcadores, "<<WorkUnitSalesPrice>>", "Precio de Venta");
			CrearElementoUnidObra(marcadores, "<<WorkUnitSourceTotal>>", "Total a origen");
			
			CrearElementoUnidObra(marcadores, "<<WorkUnitPreviousTotal>>", "Total anterior");
			CrearElementoUnidObra(marcadores, "<<WorkUnitPartialTotal>>", "Total parcial");
			CrearElementoUnidObra(marcadores, "<<WorkUnitEstimateUnits>>", "Medición Proyecto");
			CrearElementoUnidObra(marcadores, "<<WorkUnitEstimateTotal>>", "Total Medición Proyecto");
			
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalCode>>", "Código externo de Unidad de Obra");
			CrearElementoUnidObra(marcadores, "<<WorkUnitExternalDescription>>", "Descripción externa de Unidad de Obra");
		}

		/// <summary>
		/// Certification header, internal, with 47 fields. PlantillaCertificacion does not call it
		/// and writes a similar list of its own.
		/// </summary>
		internal void CamposEncabezadoCertificacion(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoEncabezado(marcadores, "<<CompanyCode>>", "Código de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyName>>", "Nombre de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyAddress>>", "Dirección de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyZIPCode>>", "Código Postal de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCity>>", "Población de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyState>>", "Provincia de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCountry>>", "País de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyPhoneNumber>>", "Telefono de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyTaxID>>", "Identificador fiscal");
			
			CrearElementoEncabezado(marcadores, "<<ProjectCode>>", "Código del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectDescription>>", "Descripción del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectLongDescription>>", "Descripción larga del proyecto");

			CrearElementoEncabezado(marcadores, "<<EstimateCode>>", "Código de presupuesto");
			CrearElementoEncabezado(marcadores, "<<EstimateDescription>>", "Descripción del presupuesto");
			CrearElementoEncabezado(marcadores, "<<CurrencyCode>>", "Código de moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencySymbol>>", "Símbolo de la moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencyDescription>>", "Descripción de moneda");
			
			// Unlike the MP header, this one has a measurement code. Further down it also adds the
			// previous measurement number and the previous certification total.
			CrearElementoEncabezado(marcadores, "<<MeasurementDate>>", "Fecha de la medición");
			CrearElementoEncabezado(marcadores, "<<MeasurementCode>>", "Código de la medición");
			CrearElementoEncabezado(marcadores, "<<OverallTotal>>", "Total general");
			CrearElementoEncabezado(marcadores, "<<OverallPrevious>>", "Total anterior");
			CrearElementoEncabezado(marcadores, "<<OverallPartial>>", "Total parcial");
			
			CrearElementoEncabezado(marcadores, "<<ClientCode>>", "Código del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientName>>", "Nombre del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientID>>", "DNI/CIF del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientAddress>>", "Domicilio del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientZIPCode>>", "Código Postal del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCity>>", "Población del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientState>>", "Provincia del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCountry>>", "Pais del cliente");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodCode>>", "Código de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodDescription>>", "Descripción de forma de pago");

			CrearElementoEncabezado(marcadores, "<<ProjectAddress>>", "Domicilio del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectZipCode>>", "Código Postal del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCity>>", "Población del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectState>>", "Provincia del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCountry>>", "Pais del proyecto");
			CrearElementoEncabezado(marcadores, "<<PreviousMesurementNumber>>", "Número de medición anterior");
			CrearElementoEncabezado(marcadores, "<<PreviousCertificationTotal>>", "Total de la certificación anterior");

			CrearElementoEncabezado(marcadores, "<<TaxableBase>>", "Base imponible");
			CrearElementoEncabezado(marcadores, "<<TaxCode>>", "Código de I.V.A. (%)");
			CrearElementoEncabezado(marcadores, "<<TaxConcept>>", "Concepto de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypeCode>>", "Código Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypeDescription>>", "Descripción Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypePercentage>>", "Porcentaje Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxAmount>>", "Importe de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<CertificationTotal>>", "Total");
		}

		/// <summary>
		/// Markers for a certification document. It lists company data with fax and e-mail, client,
		/// currency, payment method and project address, then series, number, reference, contract
		/// and invoice date. After that come a chapter table, totals, the final sheet, tax, and an
		/// "Expirations" table. Header and chapter calls are interleaved, but each call sets its
		/// own group, so a marker's group does not depend on where its call sits.
		/// </summary>
		internal void PlantillaCertificacion(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoEncabezado(marcadores, "<<CompanyCode>>", "Código de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyName>>", "Nombre de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyAddress>>", "Dirección de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyZIPCode>>", "Código Postal de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCity>>", "Población de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyState>>", "Provincia de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCountry>>", "País de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyPhoneNumber>>", "Teléfono de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyFax>>", "Fax de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyEmail>>", "Email de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyTaxID>>", "Identificador fiscal");
						
			CrearElementoEncabezado(marcadores, "<<ClientCode>>", "Código del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientName>>", "Nombre del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientID>>", "DNI/CIF del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientAddress>>", "Domicilio del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientZIPCode>>", "Código Postal del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCity>>", "Población del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientState>>", "Provincia del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCountry>>", "Pais del cliente");
			
			CrearElementoEncabezado(marcadores, "<<CurrencyCode>>", "Código de moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencySymbol>>", "Símbolo de la moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencyDescription>>", "Descripción de moneda");

			CrearElementoEncabezado(marcadores, "<<PaymentMethodCode>>", "Código de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodDescription>>", "Descripción de forma de pago");
			
			CrearElementoEncabezado(marcadores, "<<ProjectAddress>>", "Domicilio del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectZipCode>>", "Código Postal del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCity>>", "Población del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectState>>", "Provincia del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectCountry>>", "Pais del proyecto");
			CrearElementoEncabezado(marcadores, "<<Series>>", "Serie");
			CrearElementoEncabezado(marcadores, "<<Number>>", "Número");
			CrearElementoEncabezado(marcadores, "<<Reference>>", "Referencia");
			CrearElementoEncabezado(marcadores, "<<ProjectContract>>", "Contrato");
			// <<PaymentMethodDescription>> is also added a few calls earlier with a different
			// description. InsertarElemento does not look for existing entries, so both are kept.
			CrearElementoEncabezado(marcadores, "<<PaymentMethodDescription>>", "Descripción forma de cobro");
			CrearElementoEncabezado(marcadores, "<<InvoiceDate>>", "Fecha de la factura");
			
			CrearElementoCapitulo(marcadores, "<<ChapterCode>>", "Código del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterDescription>>", "Descripción del capítulo");
			CrearElementoCapitulo(marcadores, "<<ChapterAmount>>", "Total de venta a origen");
			// The overall total and the previous certification total are header fields even though
			// their calls sit among the chapter calls.
			CrearElementoEncabezado(marcadores, "<<OverallTotal>>", "Suma de totales a origen");
			CrearElementoEncabezado(marcadores, "<<PreviousCertificationTotal>>", "Total de la certificación anterior");
			
			// The final sheet here describes <<Concept>> as "Descripción" rather than "Concepto".
			CrearElementoHojaFinal(marcadores, "<<Concept>>", "Descripción");
			CrearElementoHojaFinal(marcadores, "<<Amount>>", "Importe");	
						
			CrearElementoEncabezado(marcadores, "<<PreviousMesurementNumber>>", "Número de medición anterior");
			
			CrearElementoEncabezado(marcadores, "<<TaxableBase>>", "Base imponible");
			CrearElementoEncabezado(marcadores, "<<TaxCode>>", "Código de I.V.A. (%)");
			CrearElementoEncabezado(marcadores, "<<TaxConcept>>", "Concepto de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypeCode>>", "Código Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypeDescription>>", "Descripción Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxTypePercentage>>", "Porcentaje Tipo de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<TaxAmount>>", "Importe de I.V.A.");
			CrearElementoEncabezado(marcadores, "<<CertificationTotal>>", "Total de la factura");
			
			// Expiration rows: line number, due date and amount. <<Number>> and <<Amount>> also
			// exist here as header and final-sheet markers, and only the group label separates
			// them.
			string sTablaCampos = "Expirations";
			CrearNuevoElemento(marcadores, "<<Number>>", "Nro. línea", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ExpirationDate>>", "Vencimiento", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<Amount>>", "Importe", sTablaCampos);
		}

		/// <summary>
		/// Markers for manual invoices. The header resembles the certification document but has no
		/// project or chapter fields. It is followed by three tables: free lines, taxable bases and
		/// expirations. &lt;&lt;InvoiceTotal&gt;&gt; is a header field whose call sits between the
		/// tables.
		/// </summary>
		internal void PlantillaManuales(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoEncabezado(marcadores, "<<CompanyCode>>", "Código de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyName>>", "Nombre de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyAddress>>", "Dirección de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyZIPCode>>", "Código Postal de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCity>>", "Población de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyState>>", "Provincia de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCountry>>", "País de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyPhoneNumber>>", "Teléfono de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyFax>>", "Fax de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyEmail>>", "Correo electrónico");
			CrearElementoEncabezado(marcadores, "<<CompanyTaxID>>", "Identificador fiscal");
						
			CrearElementoEncabezado(marcadores, "<<ClientCode>>", "Código del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientName>>", "Nombre del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientID>>", "DNI/CIF del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientAddress>>", "Domicilio del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientZIPCode>>", "Código Postal del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCity>>", "Población del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientState>>", "Provincia del cliente");
			CrearElementoEncabezado(marcadores, "<<ClientCountry>>", "Pais del cliente");
			
			CrearElementoEncabezado(marcadores, "<<CurrencyCode>>", "Código de moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencySymbol>>", "Símbolo de la moneda");
			CrearElementoEncabezado(marcadores, "<<CurrencyDescription>>", "Descripción de moneda");
			
			CrearElementoEncabezado(marcadores, "<<Series>>", "Serie");
			CrearElementoEncabezado(marcadores, "<<Number>>", "Número");
			CrearElementoEncabezado(marcadores, "<<Reference>>", "Referencia");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodDescription>>", "Descripción forma de cobro");
			CrearElementoEncabezado(marcadores, "<<PaymentMethodLongDescription>>", "Descripción larga forma de cobro");
			CrearElementoEncabezado(marcadores, "<<InvoiceDate>>", "Fecha de la factura");
			
			// Free invoice lines: concept, quantity, unit price and amount.
			string sTablaCampos = "Lines";
			CrearNuevoElemento(marcadores, "<<ConceptLine>>", "Concepto", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<QuantityLine>>", "Cantidad", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<PriceLine>>", "Precio unitario", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<AmountLine>>", "Importe", sTablaCampos);
			
			// Six taxable-base columns. The same six appear with the same descriptions in the
			// purchase-order and reception lists.
			sTablaCampos = "TaxableBase";
			CrearNuevoElemento(marcadores, "<<TaxableBaseDescription>>", "Descripción", sTablaCampos);			
			CrearNuevoElemento(marcadores, "<<TaxableBaseAmount>>", "Importe de BI", sTablaCampos);			
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxType>>", "Tipo de IVA", sTablaCampos);			
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxPercentage>>", "Porcentaje de IVA", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxAmount>>", "Importe IVA", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTotal>>", "Importe Total", sTablaCampos);
			CrearElementoEncabezado(marcadores, "<<InvoiceTotal>>", "Total Factura");
			
			sTablaCampos = "Expirations";
			CrearNuevoElemento(marcadores, "<<Number>>", "Nro. línea", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ExpirationDate>>", "Vencimiento", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<Amount>>", "Importe", sTablaCampos);
		}

		/// <summary>
		/// Purchase-order markers. It adds company data and the supplier with its default tax and
		/// first contact, then order data and the optional project block. Currency, order type,
		/// packing and payment terms, creation data, extension fields and the "ToShow" variants
		/// follow, then the "Lines" and "TaxableBase" tables. That makes 101 entries with
		/// esPedidoCompra true and 90 with false.
		/// </summary>
		private void PlantillaPCompra(BusinessContainer<MarcadorPlantillaWord> marcadores, bool esPedidoCompra)
		{
			CrearElementoEncabezado(marcadores, "<<CompanyCode>>", "Código de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyName>>", "Nombre de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyAddress>>", "Dirección de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyZIPCode>>", "Código Postal de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCity>>", "Población de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyState>>", "Provincia de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCountry>>", "País de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyPhoneNumber>>", "Teléfono de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyFax>>", "Fax de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyEmail>>", "Correo electrónico");
			CrearElementoEncabezado(marcadores, "<<CompanyTaxID>>", "Identificador fiscal");

			CrearElementoEncabezado(marcadores, "<<SupplierCode>>", "Código del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierName>>", "Nombre del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierID>>", "DNI/CIF del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierAddress>>", "Domicilio del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierZIPCode>>", "Código Postal del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierCity>>", "Población del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierState>>", "Provincia del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierCountry>>", "Pais del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierEMail>>", "EMail del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierVATid>>", "Código de IVA por defecto del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierVATDescription>>", "Descripción de IVA por defecto del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierVATPercentage>>", "Porcentaje de IVA por defecto del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierFirstContactName>>", "Nombre del primer contacto del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierFirstContactEMail>>", "EMail del primer contacto del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierFirstContactFax>>", "Fax del primer contacto del proveedor");

			CrearElementoEncabezado(marcadores, "<<PurchaseOrderNumber>>", "Número de pedido");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDate>>", "Fecha del pedido");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryDate>>", "Fecha de entrega");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryAddress>>", "Dirección de entrega");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryZIPCode>>", "Código postal dirección de entrega");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryCity>>", "Población dirección de entrega");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryState>>", "Provincia dirección de entrega");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryCountry>>", "País dirección de entrega");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderTotal>>", "Total del pedido");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderComment>>", "Comentario del pedido");
            // Only the "PCompra" kind passes true. The subcontract control kind passes false and
            // then adds <<ProjectCode>> and <<ProjectDescription>> through
            // PlantillaPCompraControlSubcontrata instead.
            if (esPedidoCompra)
            {
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectCode>>", "Código del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectName>>", "Nombre del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectAddress>>", "Dirección del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectZIPCode>>", "Código Postal del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectCity>>", "Población del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectState>>", "Provincia del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectCountry>>", "País del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectClientName>>", "Nombre del Cliente del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectClientTaxId>>", "DNI/CIF del Cliente del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectFirstContactName>>", "Nombre del Primer Contacto del Proyecto");
                CrearElementoEncabezado(marcadores, "<<PurchaseOrderProjectFirstContactFax>>", "Fax del Primer Contacto del Proyecto");
            }

			CrearElementoEncabezado(marcadores, "<<CurrencyCode>>", "Código de moneda");
            CrearElementoEncabezado(marcadores, "<<CurrencySymbol>>", "Símbolo de la moneda");
            CrearElementoEncabezado(marcadores, "<<CurrencyDescription>>", "Descripción de moneda");
			
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderTypeId>>", "Código de tipo de pedido");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderTypeDescription>>", "Descripción de tipo de pedido");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryFullAddress>>", "Dirección de entrega completa");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderTransportCost>>", "Coste de transporte");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderPackingTypeId>>", "Código de tipo de embalaje");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderPackingTypeDescription>>", "Descripción de tipo de embalaje");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryType>>", "Entrega parcial");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderPaymentMethodId>>", "Código de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderPaymentMethodDescription>>", "Descripción de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderPaymentMethodTypeId>>", "Código de tipo de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderPaymentMethodTypeDescription>>", "Descripción de tipo de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderUpToDays>>", "Descripción manual de forma de pago");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDueDay>>", "Descripción manual de fecha Vencimiento");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderReference1>>", "Referencia 1");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderReference2>>", "Referencia 2");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderCreatedBy>>", "Mail usuario de creación");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderCreatedByName>>", "Nombre usuario de creación");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderCreationDate>>", "Fecha de creación");

            // Extension fields, including one described as covering all extensions. Each order
            // line also carries <<LineExtensionCode>>.
            CrearElementoEncabezado(marcadores, "<<PurchaseOrderAllExtensions>>", "Incluye todas las ampliaciones");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderExtensionCode>>", "Código de ampliación del Pedido de Compra");
            CrearElementoEncabezado(marcadores, "<<PurchaseOrderTotalExtension>>", "Total ampliación del Pedido de Compra");
            CrearElementoEncabezado(marcadores, "<<PurchaseOrderExtensionDate>>", "Fecha de la ampliación");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderExtensionComment>>", "Comentario de la ampliación");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderExtensionCreatedByEMail>>", "Mail usuario de creación");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderExtensionCreatedByName>>", "Nombre usuario de creación");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderExtensionCreationDate>>", "Fecha de creación");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderExtensionDeliveryDate>>", "Fecha de entrega de la ampliación");

			// The "ToShow" fields are markers separate from their plain counterparts above (order
			// date, delivery date, comment, creation date and creator), so a template can use
			// either one.
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDateToShow>>", "Fecha de Pedido para mostrar");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderDeliveryDateToShow>>", "Fecha de entrega para mostrar");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderCommentToShow>>", "Comentario para mostrar");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderCreationDateToShow>>", "Fecha de creación para mostrar");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderCreatedByEMailToShow>>", "Mail usuario de creación para mostrar");
			CrearElementoEncabezado(marcadores, "<<PurchaseOrderCreatedByNameToShow>>", "Nombre usuario de creación para mostrar");

			// Order lines. <<ItemDescription>> and <<ItemLongDescription>> share the description
			// "Descripción del artículo", so in the list only the marker text tells them apart.
			string sTablaCampos = "Lines";
			CrearNuevoElemento(marcadores, "<<ItemLine>>", "Número de línea del pedido", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemDescription>>", "Descripción del artículo", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemLongDescription>>", "Descripción del artículo", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemID>>", "Código del artículo", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemUnitOfMeasure>>", "Unidad de medida", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemQuantity>>", "Cantidad", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemPrice>>", "Precio del artículo", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemDiscountPercentage>>", "Porcentaje de descuento", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemAmount>>", "Importe total", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<LinePartialDeliveries>>", "Entrega parcial", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<LineINCOTERM>>", "Código Incoterm", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<LineExtensionCode>>", "Código de ampliación de la línea", sTablaCampos);

			sTablaCampos = "TaxableBase";
			CrearNuevoElemento(marcadores, "<<TaxableBaseDescription>>", "Descripción", sTablaCampos);			
			CrearNuevoElemento(marcadores, "<<TaxableBaseAmount>>", "Importe de BI", sTablaCampos);			
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxType>>", "Tipo de IVA", sTablaCampos);			
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxPercentage>>", "Porcentaje de IVA", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxAmount>>", "Importe IVA", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTotal>>", "Importe Total", sTablaCampos);
		}

		/// <summary>
		/// Subcontract control additions, called only after PlantillaPCompra(marcadores, false). It
		/// adds 19 header fields: project, budget, control date, contracted, executed and invoiced
		/// amounts, and advance balances. It also adds 20 columns under "Lines" and 7 under
		/// "Advances". That is 46 entries, or 136 together with the purchase-order part.
		/// </summary>
		private void PlantillaPCompraControlSubcontrata(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoEncabezado(marcadores, "<<ProjectCode>>", "Código del proyecto");
			CrearElementoEncabezado(marcadores, "<<ProjectDescription>>", "Nombre del proyecto");
			CrearElementoEncabezado(marcadores, "<<EstimateCode>>", "Código del presupuesto");
			CrearElementoEncabezado(marcadores, "<<EstimateDescription>>", "Nombre de pesupuesto");
			CrearElementoEncabezado(marcadores, "<<MeasurementDate>>", "Fecha de control");
			
			// Amounts contracted, executed, invoiced, to invoice and to execute. The line table
			// repeats this split per line, with units, net price and amount for each.
			CrearElementoEncabezado(marcadores, "<<TotalHired>>", "Importe contratado");
			CrearElementoEncabezado(marcadores, "<<TotalExcecuted>>", "Importe ejecutado");
			CrearElementoEncabezado(marcadores, "<<TotalInvoiced>>", "Importe facturado");
			CrearElementoEncabezado(marcadores, "<<TotalToInvoice>>", "Importe a facturar");
			CrearElementoEncabezado(marcadores, "<<TotalToExecute>>", "Importe a ejecutar");

			// Advance totals: granted, granted over contracted, deducted and balance. The same
			// three follow again including a suggested advance, and then the amount to invoice
			// with advances applied and with taxes.
			CrearElementoEncabezado(marcadores, "<<TotalAdvancedGranted>>", "Importe anticipos concedidos");
			CrearElementoEncabezado(marcadores, "<<TotalAdvancedGrantedOverTotalHired>>", "Porcentaje anticipos concedidos/total subcontratado");
			CrearElementoEncabezado(marcadores, "<<TotalAdvancedDeducted>>", "Importe anticipos deducidos");
			CrearElementoEncabezado(marcadores, "<<AdvancedBalance>>", "Importe saldo anticipos");

			CrearElementoEncabezado(marcadores, "<<TotalAdvancedSuggested>>", "Importe anticipo sugerido");
			CrearElementoEncabezado(marcadores, "<<TotalAdvancedDeductedWithSuggested>>", "Importe anticipos deducidos con sugerido");
			CrearElementoEncabezado(marcadores, "<<AdvancedBalanceWithSuggested>>", "Importe saldo anticipos con sugerido");

			CrearElementoEncabezado(marcadores, "<<TotalToInvoiceWithAdvancedApplied>>", "Importe a facturar con anticipos aplicados");
			CrearElementoEncabezado(marcadores, "<<TotalToInvoiceWithTaxes>>", "Importe a facturar con impuestos");
									
			string sTablaCampos = "Lines";
			CrearNuevoElemento(marcadores, "<<HiredUnitsPrice>>", "Precio neto unidades contratadas", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ExecutedUnits>>", "Unidades ejecutadas", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ExecutedUnitsPrice>>", "Precio neto unidades ejecutadas", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<AmountExcecutedUnits>>", "Importe unidades ejecutadas", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<InvoicedUnits>>", "Unidades facturadas", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<InvoicedUnitsPrice>>", "Precio neto unidades facturadas", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<AmountInvoicedUnits>>", "Importe unidades facturadas", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<DateLastPurchaseDocument>>", "Fecha último documento compra", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<UnitsToInvoice>>", "Unidades a facturar", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<UnitsToInvoicePrice>>", "Precio neto unidades a facturar", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<AmountUnitsToInvoice>>", "Importe unidades a facturar", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<UnitsToExcecute>>", "Unidades a ejecutar", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<UnitsToExcecutePrice>>", "Precio neto unidades a ejecutar", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<AmountUnitsToExecute>>", "Importe unidades a ejecutar", sTablaCampos);

			// Chapter and work-unit fields here are "Lines" columns built through
			// CrearNuevoElemento, not the numbered chapter and work-unit groups, so they carry the
			// "Lines" table label.
			CrearNuevoElemento(marcadores, "<<ChapterCode>>", "Código de nivel", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ChapterDescription>>", "Descripción de nivel", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<WorkUnitCode>>", "Código de tarea", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<WorkUnitDescription>>", "Descripción de tarea", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<WorkUnitLongDescription>>", "Descripción larga de tarea", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<LineErrorState>>", "Indicador de error en línea", sTablaCampos);


			sTablaCampos = "Advances";
			CrearNuevoElemento(marcadores, "<<AdvanceCode>>", "Código de Anticipo", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<AdvanceGranted>>", "Anticipo concedido", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<AdvanceGrantedOverTotalHired>>", "Anticipo concedido/total contratado", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<AdvanceDeducted>>", "Anticipo deducido", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<AdvanceBalance>>", "Saldo del Anticipo", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<AdvanceSuggested>>", "Anticipo a deducir", sTablaCampos);
			// <<LineErrorState>> is added under both "Lines" and "Advances", which gives two
			// entries with the same marker text and different group labels.
			CrearNuevoElemento(marcadores, "<<LineErrorState>>", "Indicador de error en línea", sTablaCampos);
		}
		
		/// <summary>
		/// Reception document markers, shared by the "Compra" and "CompraRecepcion" kinds. It adds
		/// company, supplier and document header fields, currency, and document type, movement,
		/// responsible worker, packages, references and creator. The "Lines" table carries item,
		/// batch, location, family and classification columns and the originating purchase order,
		/// and a "TaxableBase" table follows.
		/// </summary>
		private void PlantillaRecepciones(BusinessContainer<MarcadorPlantillaWord> marcadores)
		{
			CrearElementoEncabezado(marcadores, "<<CompanyCode>>", "Código de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyName>>", "Nombre de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyAddress>>", "Dirección de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyZIPCode>>", "Código Postal de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCity>>", "Población de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyState>>", "Provincia de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyCountry>>", "País de empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyPhoneNumber>>", "Teléfono de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyFax>>", "Fax de la empresa");
			CrearElementoEncabezado(marcadores, "<<CompanyEmail>>", "Correo electrónico");
			CrearElementoEncabezado(marcadores, "<<CompanyTaxID>>", "Identificador fiscal");
			
			CrearElementoEncabezado(marcadores, "<<SupplierCode>>", "Código del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierName>>", "Nombre del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierID>>", "DNI/CIF del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierAddress>>", "Domicilio del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierZIPCode>>", "Código Postal del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierCity>>", "Población del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierState>>", "Provincia del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierCountry>>", "Pais del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierVATid>>", "Código de IVA por defecto del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierVATDescription>>", "Descripción de IVA por defecto del proveedor");
			CrearElementoEncabezado(marcadores, "<<SupplierVATPercentage>>", "Porcentaje de IVA por defecto del proveedor");
			// A single first-contact field, where the purchase order has separate name, e-mail and
			// fax fields.
			CrearElementoEncabezado(marcadores, "<<SupplierFirstContact>>", "Primer contacto del proveedor");

            CrearElementoEncabezado(marcadores, "<<DocumentNumber>>", "Número documento");
			CrearElementoEncabezado(marcadores, "<<DocumentDate>>", "Fecha documento");
            CrearElementoEncabezado(marcadores, "<<DocumentTotal>>", "Total Documento");
			CrearElementoEncabezado(marcadores, "<<DocumentComment>>", "Comentario documento");

            CrearElementoEncabezado(marcadores, "<<CurrencyCode>>", "Código de moneda");
            CrearElementoEncabezado(marcadores, "<<CurrencySymbol>>", "Símbolo de la moneda");
            CrearElementoEncabezado(marcadores, "<<CurrencyDescription>>", "Descripción de moneda");

			CrearElementoEncabezado(marcadores, "<<DocumentTypeId>>", "Id Tipo de Documento");
			CrearElementoEncabezado(marcadores, "<<DocumentTypeDescription>>", "Nombre Tipo de Documento");
			CrearElementoEncabezado(marcadores, "<<DocumentMovementType>>", "Tipo de Movimiento");
            CrearElementoEncabezado(marcadores, "<<DocumentResponsableId>>", "Id del responsable (Trabajador)");
            CrearElementoEncabezado(marcadores, "<<DocumentResponsableCode>>", "Código del responsable (Trabajador)");
            CrearElementoEncabezado(marcadores, "<<DocumentResponsableName>>", "Nombre del responsable (Trabajador)");
            CrearElementoEncabezado(marcadores, "<<DocumentPackages>>", "Bultos");
            CrearElementoEncabezado(marcadores, "<<DocumentReference1>>", "Referencia 1");
            CrearElementoEncabezado(marcadores, "<<DocumentReference2>>", "Referencia 2");
            CrearElementoEncabezado(marcadores, "<<DocumentCreatedByEMail>>", "Mail usuario de creación");
            CrearElementoEncabezado(marcadores, "<<DocumentCreatedByName>>", "Nombre usuario de creación");
            CrearElementoEncabezado(marcadores, "<<DocumentCreationDate>>", "Fecha de creación");

			string sTablaCampos = "Lines";
			CrearNuevoElemento(marcadores, "<<ItemLine>>", "Número de línea", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemDescription>>", "Descripción del artículo", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemLongDescription>>", "Descripción del artículo", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemID>>", "Código del artículo", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemUnitOfMeasure>>", "Unidad de medida", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemQuantity>>", "Cantidad", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemPrice>>", "Precio del artículo", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemDiscountPercentage>>", "Porcentaje de descuento", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<ItemAmount>>", "Importe total", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<LineBatch>>", "Lote", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<LineLocation>>", "Ubicación", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<LineReference1>>", "Referencia 1", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemFamilyId>>", "Id Familia", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemFamilyName>>", "Nombre Familia", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemSubFamilyId>>", "Id Sub Familia", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemSubFamilyName>>", "Nombre Sub Familia", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemGeneralClassId>>", "Id Clase General", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemGeneralClassName>>", "Nombre Clase General", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemGeneralSubClassId>>", "Id Sub Clase General", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemGeneralSubClassName>>", "Nombre Sub Clase General", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemClassification1Id>>", "Id Clasificación 1", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemClassification1Name>>", "Nombre Clasificación 1", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemClassification11Id>>", "Id Clasificación 1.1", sTablaCampos);
            CrearNuevoElemento(marcadores, "<<ItemClassification11Name>>", "Nombre Clasificación 1.1", sTablaCampos);
			// Each reception line can reference its purchase order by number, date and supplier
			// code and name.
			CrearNuevoElemento(marcadores, "<<LinePurchaseOrderNumber>>", "Número Pedido de Compra", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<LinePurchaseOrderDate>>", "Fecha Pedido de Compra", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<LinePurchaseOrderSuppilerCode>>", "Código Proveedor Pedido de Compra", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<LinePurchaseOrderSuppilerName>>", "Nombre Proveedor Pedido de Compra", sTablaCampos);

			sTablaCampos = "TaxableBase";
			CrearNuevoElemento(marcadores, "<<TaxableBaseDescription>>", "Descripción", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseAmount>>", "Importe de BI", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxType>>", "Tipo de IVA", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxPercentage>>", "Porcentaje de IVA", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTaxAmount>>", "Importe IVA", sTablaCampos);
			CrearNuevoElemento(marcadores, "<<TaxableBaseTotal>>", "Importe Total", sTablaCampos);
		}
				
		/// <summary>
		/// Each of the six numbered group helpers wraps InsertarElemento with a fixed label
		/// prefixed "01" to "06", and this one gives the "01" header-text group. The exact label
		/// text, prefix included, is what gets translated and stored as Tipo. Editing it therefore
		/// changes the group of every marker created through the helper.
		/// </summary>
		private static void CrearElementoEncabezado(BusinessContainer<MarcadorPlantillaWord> marcadores, string sCampo, string sDescripcion)
		{
			InsertarElemento(marcadores, "01 Sustitución de texto de encabezado", sCampo, sDescripcion);
		}

		private static void CrearElementoCapitulo(BusinessContainer<MarcadorPlantillaWord> marcadores, string sCampo, string sDescripcion)
		{
			// "02" label, used for the chapter table group.
			InsertarElemento(marcadores, "02 Sustitución de columnas de la tabla capítulos", sCampo, sDescripcion);
		}

		private static void CrearElementoUnidObra(BusinessContainer<MarcadorPlantillaWord> marcadores, string sCampo, string sDescripcion)
		{
			// "03" label, used for the work-unit table group.
			InsertarElemento(marcadores, "03 Sustitución de columnas de la tabla unidades de obra", sCampo, sDescripcion);
		}

		private static void CrearElementoLinMed(BusinessContainer<MarcadorPlantillaWord> marcadores, string sCampo, string sDescripcion)
		{
			// "04" label for measurement-line columns. Only CamposLineasMedicion calls this
			// helper.
			InsertarElemento(marcadores, "04 Sustitución de columnas de la tabla líneas de medición", sCampo, sDescripcion);
		}

		private static void CrearElementoHojaFinal(BusinessContainer<MarcadorPlantillaWord> marcadores, string sCampo, string sDescripcion)
		{
			// "05" label for final-sheet columns, used here only for <<Concept>> and <<Amount>>.
			InsertarElemento(marcadores, "05 Sustituación de columnas de la tabla hoja final", sCampo, sDescripcion);
		}

		private static void CrearElementoCapituloHojaFinal(BusinessContainer<MarcadorPlantillaWord> marcadores, string sCampo, string sDescripcion)
		{
			// "06" label for the final-sheet chapter table, distinct from the "02" chapter group.
			InsertarElemento(marcadores, "06 Sustituación de columnas de la tabla capítulos de la hoja final", sCampo, sDescripcion);
		}

		/// <summary>
		/// Builds the group label for tables that have no numbered helper by appending sNomTabla to
		/// a fixed unnumbered prefix. Example: "Lines" gives "Sustitución de columnas de la tabla
		/// Lines", which is then translated as a whole. All builders that use "Lines" therefore
		/// share that label.
		/// </summary>
		private static void CrearNuevoElemento(BusinessContainer<MarcadorPlantillaWord> marcadores, string sCampo, string sDescripcion, string sNomTabla)
		{
			InsertarElemento(marcadores, "Sustitución de columnas de la tabla " + sNomTabla, sCampo, sDescripcion);
		}

		/// <summary>
		/// Creates one marker and adds it to the container. Nothing checks for an existing entry
		/// with the same field or group, so repeated calls add separate entries.
		/// </summary>
		private static void InsertarElemento(BusinessContainer<MarcadorPlantillaWord> marcadores, string sTipo, string sCampo, string sDescripcion)
		{
			MarcadorPlantillaWord marcador = new MarcadorPlantillaWord();
			// Tipo and Descripcion both go through Translate, so a list of N markers makes 2N
			// translator calls.
			marcador.Tipo = Utility.Translator.Translate(sTipo);
			// Campo is stored exactly as passed, with the angle brackets, and is not translated.
			marcador.Campo = sCampo;
			marcador.Descripcion = Utility.Translator.Translate(sDescripcion);
			// This Add is the only place entries reach the container. Every builder above reaches
			// it through the group helpers.
			marcadores.Add(marcador);
		}
	}
}
