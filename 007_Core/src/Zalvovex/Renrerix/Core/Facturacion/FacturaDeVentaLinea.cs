/*
 * Holds one line of a sales invoice as a change-tracked business object. Four key fields (company,
 * series, invoice number, line id) identify the line. The other fields carry quantity, price,
 * amounts, tax code, cost center and several project or expense breakdown codes. Each tracked
 * setter acts only when the value differs: it calls ChangePersistenceState with Modified and the
 * property's name, and the four key setters also raise IsKeyChanged. Equals and GetHashCode look
 * only at the key. Copy pushes another line's values through the same setters, so copying is
 * recorded like any edit.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Facturacion
{
	/// <summary>
	/// Under DataContract serialization only members carrying DataMember are written, using the
	/// English Name given there rather than the C# property name. Properties here without it, such
	/// as TipoRetencion, Promocion, Presupuesto or the GtoEstruct codes, live only in memory and
	/// are left out of the serialized form.
	/// </summary>
	[DataContract(Name = "SalesInvoiceLine", Namespace = "Core")]
	public class FacturaDeVentaLinea : BusinessObject
	{
        #region Constantes
        /// <summary>
        /// Two-character cost center codes; both fit the two-character limit declared on
        /// CentroCosto.
        /// </summary>
        public const string CENTROCOSTOSOBRA = "OB";
        public const string CENTROCOSTOSGASTOPERSONALES = "GP";
        #endregion
		#region Atributos

		/// <summary>
		/// Backing fields. empresa, serie, nroFactura and codLinea form the line's key, which
		/// Equals, GetHashCode and the IsKeyChanged flag depend on.
		/// </summary>
		private string empresa;
		private string serie;
		private Int64 nroFactura;
		private Int32 codLinea;
		private string concepto;
		private string tipoRetencion;
		private decimal cantidad;
		private decimal precioVentaMOrigen;
		private string tipoIva;
		private string promocion;
		private string presupuesto;
		private string partida;
		private string subPartida;
		private string obraNivel1;
		private string obraNivel2;
		private string obraNivel3;
		private string obraNivel4;
		private string codInmovilizado;
		private string cuenta;
		private string tipoGastoAlq;
		private Int64 nroAsiento;
		private Int32 nroMovimiento;
		private Int32 compInmov;
		private Int32 codCliente;
		private string centroCosto;
		private string obra;
		private string capitulo;
		private string descompuesto;
		private Int32 contrato;
		private string unitario;
		private string prodEnAlq;
		private string gtoEstruct1;
		private string gtoEstruct2;
		private string gtoEstruct3;
		private string gtoEstruct4;
		private string gtoEstruct5;
		private string gpCategoria;
		private Int32 gpTrabajador;
	    private string descCCosto;
        
        /// <summary>
        /// Base amounts in origin and converted currency. impBIMConver is exposed as
        /// ImpBIMConvertida, and that property name, not the field name, is what its setter reports
        /// to ChangePersistenceState.
        /// </summary>
        private decimal impBIMOrigen;
        private decimal impBIMConver;

        private string codigoImputacion;

        private string referencia;
        /// <summary>
        /// descTipoIva and monedaLegal back plain properties whose setters record no change and
        /// which Copy does not carry over.
        /// </summary>
        private string descTipoIva;
        private string monedaLegal;

		#endregion

		#region Constructores
		/// <summary>
		/// Starts each string field it touches at empty, except tipoIva and centroCosto, and each
		/// number at zero. Fields are assigned directly, so no Modified state is reported and
		/// IsKeyChanged keeps whatever the base class gives it. descTipoIva, monedaLegal and
		/// codigoImputacion are not assigned here and stay null.
		/// </summary>
		public FacturaDeVentaLinea()
		{
			empresa = string.Empty;
			serie = string.Empty;
			nroFactura = 0;
			codLinea = 0;
			concepto = string.Empty;
			tipoRetencion = string.Empty;
			cantidad = 0;
			precioVentaMOrigen = 0;
			// A single space rather than empty, so a new line's TipoIva (and CentroCosto below) is
			// a non-empty string from the start.
			tipoIva = " ";
			promocion = string.Empty;
			presupuesto = string.Empty;
			partida = string.Empty;
			subPartida = string.Empty;
			obraNivel1 = string.Empty;
			obraNivel2 = string.Empty;
			obraNivel3 = string.Empty;
			obraNivel4 = string.Empty;
			codInmovilizado = string.Empty;
			cuenta = string.Empty;
			tipoGastoAlq = string.Empty;
			nroAsiento = 0;
			nroMovimiento = 0;
			compInmov = 0;
			codCliente = 0;
			centroCosto = " ";
			obra = string.Empty;
			capitulo = string.Empty;
			descompuesto = string.Empty;
			contrato = 0;
			unitario = string.Empty;
			prodEnAlq = string.Empty;
			gtoEstruct1 = string.Empty;
			gtoEstruct2 = string.Empty;
			gtoEstruct3 = string.Empty;
			gtoEstruct4 = string.Empty;
			gtoEstruct5 = string.Empty;
			gpCategoria = string.Empty;
			gpTrabajador = 0;
 		    descCCosto = string.Empty;
			impBIMConver = 0;
			impBIMOrigen = 0;
            referencia = string.Empty;
		}


		/// <summary>
		/// Sets only the three key fields, straight into the backing fields, so no Modified state
		/// or key change is recorded. Every other field keeps its language default: strings null
		/// rather than empty, numbers zero. So Concepto returns null on a line built here but an
		/// empty string on one built with the parameterless constructor, and codLinea stays 0 until
		/// CodLinea is set.
		/// </summary>
		public FacturaDeVentaLinea(string empresa, string serie, Int64 numero)
		{
			this.empresa = empresa;
			this.serie = serie;
			this.nroFactura = numero;
		}
		#endregion

		#region Propiedades

		/// <summary>
		/// Key property. The setter acts only when the value differs, then raises IsKeyChanged and
		/// reports Modified with the name "Empresa". Assigning the same value again records
		/// nothing.
		/// </summary>
		[DataMember(Name = "Company", Order = 10)]
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string Empresa
        {
            get { return empresa; }
            set
            {
                if (empresa != value)
                {
                    empresa = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
                }
            }
        }

		/// <summary>
		/// Same pattern as Empresa. String != is an ordinal, case-sensitive comparison, so changing
		/// "a" to "A" counts as a key change.
		/// </summary>
		[DataMember(Name = "Series", Order = 20)]
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
        public string Serie
        {
            get { return serie; }
            set
            {
                if (serie != value)
                {
                    serie = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Serie");
                }
            }
        }

		/// <summary>
		/// Third key part, serialized as InvoiceNumber at Order 30, after Company and Series.
		/// </summary>
		[DataMember(Name = "InvoiceNumber", Order = 30)]
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
        public Int64 NroFactura
        {
            get { return nroFactura; }
            set
            {
                if (nroFactura != value)
                {
                    nroFactura = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
                }
            }
        }

		/// <summary>
		/// Last key part; together with the other three it feeds Equals and the string that
		/// GetHashCode hashes.
		/// </summary>
		[DataMember(Name = "LineId", Order = 40)]
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public Int32 CodLinea
        {
            get { return codLinea; }
            set
            {
                if (codLinea != value)
                {
                    codLinea = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodLinea");
                }
            }
        }

        /// <summary>
        /// Non-key properties from here on report Modified but never touch IsKeyChanged, so editing
        /// them leaves the key flag alone.
        /// </summary>
        [DataMember(Name = "Concept", Order = 50)]
		[ValidateNotBlankString("El concepto no puede quedar vacío.")]
		[ValidateMaxLength(1000, "El largo no puede superar 1000 caracteres.")]

        public string Concepto
        {
            get { return concepto; }
            set
            {
                if (concepto != value)
                {
                    concepto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Concepto");
                }
            }
        }

		/// <summary>
		/// No DataMember, so this value is copied by Copy but never appears in the serialized
		/// contract.
		/// </summary>
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string TipoRetencion
        {
            get { return tipoRetencion; }
            set
            {
                if (tipoRetencion != value)
                {
                    tipoRetencion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoRetencion");
                }
            }
        }

		/// <summary>
		/// Decimal != compares by value, not scale, so changing 1.0 to 1.00 reports no
		/// modification.
		/// </summary>
		[DataMember(Name = "Quantity", Order = 60)]
		[ValidateMaxLength(12, "El largo no puede superar 12 dígitos.")]
        public decimal Cantidad
        {
            get { return cantidad; }
            set
            {
                if (cantidad != value)
                {
                    cantidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Cantidad");
                }
            }
        }

		/// <summary>
		/// Serialized as SalePriceCurrencyOrigin. It is held as decimal, so no binary
		/// floating-point rounding enters the stored price.
		/// </summary>
		[DataMember(Name = "SalePriceCurrencyOrigin", Order = 70)]
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public decimal PrecioVentaMOrigen
        {
            get { return precioVentaMOrigen; }
            set
            {
                if (precioVentaMOrigen != value)
                {
                    precioVentaMOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVentaMOrigen");
                }
            }
        }

		/// <summary>
		/// Serialized as VATCode at Order 80. Its description DescTipoIva uses Order 81, so it
		/// lands right after this member.
		/// </summary>
		[DataMember(Name = "VATCode", Order = 80)]
		[ValidateNotBlankString("Debe seleccionar I.V.A.")]
		[ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string TipoIva
        {
            get { return tipoIva; }
            set
            {
                if (tipoIva != value)
                {
                    tipoIva = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoIva");
                }
            }
        }

		[ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
        public string Promocion
        {
            get { return promocion; }
            set
            {
                if (promocion != value)
                {
                    promocion = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Promocion");
                }
            }
        }
        

		/// <summary>
		/// Presupuesto, Partida and SubPartida follow the tracked-setter pattern and carry no
		/// DataMember.
		/// </summary>
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Presupuesto
        {
            get { return presupuesto; }
            set
            {
                if (presupuesto != value)
                {
                    presupuesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
                }
            }
        }

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Partida
        {
            get { return partida; }
            set
            {
                if (partida != value)
                {
                    partida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Partida");
                }
            }
        }

		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string SubPartida
        {
            get { return subPartida; }
            set
            {
                if (subPartida != value)
                {
                    subPartida = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "SubPartida");
                }
            }
        }

		/// <summary>
		/// The four ObraNivel properties are independent strings with their own limits (5, 10, 15
		/// and 6). Nothing here requires one level to be set before the next.
		/// </summary>
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string ObraNivel1
        {
            get { return obraNivel1; }
            set
            {
                if (obraNivel1 != value)
                {
                    obraNivel1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel1");
                }
            }
        }

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string ObraNivel2
        {
            get { return obraNivel2; }
            set
            {
                if (obraNivel2 != value)
                {
                    obraNivel2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel2");
                }
            }
        }

		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string ObraNivel3
        {
            get { return obraNivel3; }
            set
            {
                if (obraNivel3 != value)
                {
                    obraNivel3 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel3");
                }
            }
        }

		[ValidateMaxLength(6, "El largo no puede superar 6 caracteres.")]
        public string ObraNivel4
        {
            get { return obraNivel4; }
            set
            {
                if (obraNivel4 != value)
                {
                    obraNivel4 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ObraNivel4");
                }
            }
        }

		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string CodInmovilizado
        {
            get { return codInmovilizado; }
            set
            {
                if (codInmovilizado != value)
                {
                    codInmovilizado = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodInmovilizado");
                }
            }
        }

		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string Cuenta
        {
            get { return cuenta; }
            set
            {
                if (cuenta != value)
                {
                    cuenta = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Cuenta");
                }
            }
        }

		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
        public string TipoGastoAlq
        {
            get { return tipoGastoAlq; }
            set
            {
                if (tipoGastoAlq != value)
                {
                    tipoGastoAlq = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "TipoGastoAlq");
                }
            }
        }

		/// <summary>
		/// Int64 like NroFactura, while NroMovimiento and CompInmov are Int32. Both constructors
		/// leave all three at zero.
		/// </summary>
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
        public Int64 NroAsiento
        {
            get { return nroAsiento; }
            set
            {
                if (nroAsiento != value)
                {
                    nroAsiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroAsiento");
                }
            }
        }

		[ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public Int32 NroMovimiento
        {
            get { return nroMovimiento; }
            set
            {
                if (nroMovimiento != value)
                {
                    nroMovimiento = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "NroMovimiento");
                }
            }
        }

		[ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public Int32 CompInmov
        {
            get { return compInmov; }
            set
            {
                if (compInmov != value)
                {
                    compInmov = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CompInmov");
                }
            }
        }

        /// <summary>
        /// Serialized as ClientCode at Order 90; both constructors leave it at zero.
        /// </summary>
        [DataMember(Name = "ClientCode", Order = 90)]
		[ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public Int32 CodCliente
        {
            get { return codCliente; }
            set
            {
                if (codCliente != value)
                {
                    codCliente = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CodCliente");
                }
            }
        }

        /// <summary>
        /// Marked required and limited to two characters, matching the constants at the top of the
        /// class. The parameterless constructor starts it as a single space.
        /// </summary>
        [DataMember(Name = "CostCenterCode", Order = 100)]
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
        public string CentroCosto
        {
            get { return centroCosto; }
            set
            {
                if (centroCosto != value)
                {
                    centroCosto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "CentroCosto");
                }
            }
        }

        /// <summary>
        /// Obra, Capitulo, Descompuesto, Contrato and Unitario are serialized at Orders 110 to 150
        /// as ProjectId, DivisionId, TaskId, ContractNum and ResourceId.
        /// </summary>
        [DataMember(Name = "ProjectId", Order = 110)]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string Obra
        {
            get { return obra; }
            set
            {
                if (obra != value)
                {
                    obra = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
                }
            }
        }

        [DataMember(Name = "DivisionId", Order = 120)]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string Capitulo
        {
            get { return capitulo; }
            set
            {
                if (capitulo != value)
                {
                    capitulo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Capitulo");
                }
            }
        }

        [DataMember(Name = "TaskId", Order = 130)]
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string Descompuesto
        {
            get { return descompuesto; }
            set
            {
                if (descompuesto != value)
                {
                    descompuesto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Descompuesto");
                }
            }
        }

        [DataMember(Name = "ContractNum", Order = 140)]
		[ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public Int32 Contrato
        {
            get { return contrato; }
            set
            {
                if (contrato != value)
                {
                    contrato = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Contrato");
                }
            }
        }

        [DataMember(Name = "ResourceId", Order = 150)]
		[ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
        public string Unitario
        {
            get { return unitario; }
            set
            {
                if (unitario != value)
                {
                    unitario = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Unitario");
                }
            }
        }

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string ProdEnAlq
        {
            get { return prodEnAlq; }
            set
            {
                if (prodEnAlq != value)
                {
                    prodEnAlq = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ProdEnAlq");
                }
            }
        }

		/// <summary>
		/// The five GtoEstruct properties share the tracked-setter pattern, are not serialized, and
		/// are copied by Copy in order 1 to 5.
		/// </summary>
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
        public string GtoEstruct1
        {
            get { return gtoEstruct1; }
            set
            {
                if (gtoEstruct1 != value)
                {
                    gtoEstruct1 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct1");
                }
            }
        }

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct2
        {
            get { return gtoEstruct2; }
            set
            {
                if (gtoEstruct2 != value)
                {
                    gtoEstruct2 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct2");
                }
            }
        }

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct3
        {
            get { return gtoEstruct3; }
            set
            {
                if (gtoEstruct3 != value)
                {
                    gtoEstruct3 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct3");
                }
            }
        }

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct4
        {
            get { return gtoEstruct4; }
            set
            {
                if (gtoEstruct4 != value)
                {
                    gtoEstruct4 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct4");
                }
            }
        }
       
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GtoEstruct5
        {
            get { return gtoEstruct5; }
            set
            {
                if (gtoEstruct5 != value)
                {
                    gtoEstruct5 = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GtoEstruct5");
                }
            }
        }

		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
        public string GPCategoria
        {
            get { return gpCategoria; }
            set
            {
                if (gpCategoria != value)
                {
                    gpCategoria = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GPCategoria");
                }
            }
        }

        /// <summary>
        /// Serialized under the contract name EmplooyeSE exactly as written. Changing that Name
        /// changes the element name readers of the serialized data see.
        /// </summary>
        [DataMember(Name = "EmplooyeSE", Order = 160)]
		[ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
        public Int32 GPTrabajador
        {
            get { return gpTrabajador; }
            set
            {
                if (gpTrabajador != value)
                {
                    gpTrabajador = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "GPTrabajador");
                }
            }
        }

        /// <summary>
        /// Tracked like the other fields, so filling this description marks the line Modified,
        /// unlike DescTipoIva below.
        /// </summary>
        [DataMember(Name = "CostCenterDescription", Order = 170)]
		[ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
        public string DescCCosto
        {
            get { return descCCosto; }
            set
            {
                if (descCCosto != value)
                {
                    descCCosto = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "DescCCosto");
                }
            }
        }

        /// <summary>
        /// Nullable auto-property with no change tracking and no DataMember, and Copy leaves it
        /// alone. Nothing in this class reads or writes it, so it holds whatever callers assign and
        /// is null by default.
        /// </summary>
        public PersistenceStateEnum? PersistenceStateInicial { get; set; }
        
        [DataMember(Name = "AmountBaseCurrencyOrigin", Order = 180)]
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImpBIMOrigen
        {
            get { return impBIMOrigen; }
            set
            {
                if (impBIMOrigen != value)
                {
                    impBIMOrigen = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImpBIMOrigen");
                }
            }
        }

        /// <summary>
        /// Reports the property name "ImpBIMConvertida" to ChangePersistenceState, not the field
        /// name impBIMConver.
        /// </summary>
        [DataMember(Name = "AmountBaseCurrencyConvert", Order = 190)]
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
        public decimal ImpBIMConvertida
        {
            get { return impBIMConver; }
            set
            {
                if (impBIMConver != value)
                {
                    impBIMConver = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "ImpBIMConvertida");
                }
            }
        }

        /// <summary>
        /// Shares Order 200 with MonedaLegal. DataContract serialization sorts members with equal
        /// Order alphabetically by data member name, so LegalCurrency is written before Reference.
        /// </summary>
        [DataMember(Name = "Reference", Order = 200)]
        [ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
        public string Referencia
        {
            get { return referencia; }
            set
            {
                if (referencia != value)
                {
                    referencia = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Referencia");
                }
            }
        }

        /// <summary>
        /// Plain property: the setter records no modification, so loading the description never
        /// marks the line changed. Copy does not carry it.
        /// </summary>
        [DataMember(Name = "readonly_VATDescription", Order = 81)]
        public string DescTipoIva
        {
            get { return descTipoIva; }
            set { descTipoIva = value; }
        }

        /// <summary>
        /// Also untracked and not copied. Setting it never changes the persistence state, and it
        /// starts null under both constructors.
        /// </summary>
        [DataMember(Name = "LegalCurrency", Order = 200)]
        public string MonedaLegal
        {
            get { return monedaLegal; }
            set { monedaLegal = value; }
        }
        
        #endregion

		#region Métodos

		/// <summary>
		/// Two lines are equal when the other object is a FacturaDeVentaLinea with the same four
		/// key values. Amounts, codes and descriptions are ignored, so lines that differ only in
		/// price compare equal. Strings use ordinal, case-sensitive Equals, called on this
		/// instance's empresa and serie, so those two fields must be non-null here for the call to
		/// return.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj is FacturaDeVentaLinea && (empresa.Equals(((FacturaDeVentaLinea)obj).Empresa) && serie.Equals(((FacturaDeVentaLinea)obj).Serie) && nroFactura.Equals(((FacturaDeVentaLinea)obj).NroFactura) && codLinea.Equals(((FacturaDeVentaLinea)obj).CodLinea)));
		}

		/// <summary>
		/// Joins the four key fields into one string with no separator and returns the hash of
		/// getSHA1's result for it. With Empresa "E1", Serie "A", NroFactura 123 and CodLinea 4 the
		/// input is "E1A1234"; Serie "A1" with NroFactura 23 builds the same input, so distinct
		/// keys can share a hash and Equals tells them apart. The key setters are public, so
		/// changing a key after the line is placed in a hashed collection changes its hash.
		/// </summary>
		public override int GetHashCode()
		{
			return getSHA1(empresa + serie + nroFactura.ToString() + codLinea).GetHashCode();
		}
        /// <summary>
        /// Casts the base class's GetClone result to this type.
        /// </summary>
        public  FacturaDeVentaLinea Clone()
        {
            return (FacturaDeVentaLinea)GetClone();
        }
		/// <summary>
		/// Casts the argument to FacturaDeVentaLinea, so another BusinessObject type throws
		/// InvalidCastException and null fails at the first property read. Values go through the
		/// public setters: each differing field is reported as Modified, a differing key field also
		/// sets IsKeyChanged, and equal values record nothing. DescTipoIva, MonedaLegal and
		/// PersistenceStateInicial are not copied.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			FacturaDeVentaLinea pOCL = (FacturaDeVentaLinea)objBO;

			// Key fields are assigned first; once these four are set, this line compares Equal to
			// the source and hashes the same.
			Empresa = pOCL.Empresa;
			Serie = pOCL.Serie;
			NroFactura = pOCL.NroFactura;
			CodLinea = pOCL.CodLinea;
			// Strings are shared by reference. .NET strings are immutable, so later edits to
			// either line cannot affect the other through them.
			Concepto = pOCL.Concepto;
			TipoRetencion = pOCL.TipoRetencion;
			Cantidad = pOCL.Cantidad;
			PrecioVentaMOrigen = pOCL.PrecioVentaMOrigen;
			TipoIva = pOCL.TipoIva;
			Promocion = pOCL.Promocion;
			Presupuesto = pOCL.Presupuesto;
			Partida = pOCL.Partida;
			SubPartida = pOCL.SubPartida;
			ObraNivel1 = pOCL.ObraNivel1;
			ObraNivel2 = pOCL.ObraNivel2;
			ObraNivel3 = pOCL.ObraNivel3;
			ObraNivel4 = pOCL.ObraNivel4;
			CodInmovilizado = pOCL.CodInmovilizado;
			Cuenta = pOCL.Cuenta;
			TipoGastoAlq = pOCL.TipoGastoAlq;
			NroAsiento = pOCL.NroAsiento;
			NroMovimiento = pOCL.NroMovimiento;
			CompInmov = pOCL.CompInmov;
			CodCliente = pOCL.CodCliente;
			CentroCosto = pOCL.CentroCosto;
			Obra = pOCL.Obra;
			Capitulo = pOCL.Capitulo;
			Descompuesto = pOCL.Descompuesto;
			Contrato = pOCL.Contrato;
			Unitario = pOCL.Unitario;
			ProdEnAlq = pOCL.ProdEnAlq;
			GtoEstruct1 = pOCL.GtoEstruct1;
			GtoEstruct2 = pOCL.GtoEstruct2;
			GtoEstruct3 = pOCL.GtoEstruct3;
			GtoEstruct4 = pOCL.GtoEstruct4;
			GtoEstruct5 = pOCL.GtoEstruct5;
			GPCategoria = pOCL.GPCategoria;
			GPTrabajador = pOCL.GPTrabajador;
            DescCCosto = pOCL.DescCCosto;
            ImpBIMOrigen = pOCL.ImpBIMOrigen;
            ImpBIMConvertida = pOCL.ImpBIMConvertida;
            Referencia = pOCL.Referencia;
        }

		#endregion
	}
}
