/*
 * Models a record serialized under the contract name Resource, keyed by Obra, Presupuesto and
 * Codigo, that carries descriptions, prices, quantities, factors and adjustment fields. Every
 * tracked setter follows one pattern: it does nothing when the value is unchanged, and otherwise
 * stores the value and reports the object as Modified through the base class. Obra, Presupuesto,
 * Codigo and DescompuestoPadre also set IsKeyChanged. A deserialization hook restores IsMovable,
 * which would otherwise be missed because the serializer runs no constructor. IsPorcentual
 * classifies the record by its code, and isNaturalezaEq compares Naturaleza with a code that may
 * come in an alternate three-letter form.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
	[DataContractAttribute(Name = "Resource", Namespace = "Core")]
	public class Unitario : BusinessObject
	{
		/// <summary>
		/// Numbers start at 0, except producido, factorDepreciacion and factorAjuste, which start
		/// at 1. The key strings start empty rather than null, so Equals and GetHashCode can call
		/// into them directly.
		/// </summary>
		public Unitario()
		{
			obrCod = string.Empty;
			tpreCod = string.Empty;
			parUniCod = string.Empty;
			parDesCod = string.Empty;
			parUniDes = string.Empty;
			parUniPc = 0;
			parUniPv = 0;
			parUniTip = string.Empty;
			parUniNumL = 0;
			famUniCod = string.Empty;
			famSUniCod = string.Empty;
			parDUniUni = 0;
			descripcion = string.Empty;
			idBaseDatos = string.Empty;
			parUniTipUni = string.Empty;
			orden = 0;
			cantidad = 0;
			desperdicio = 0;
			producido = 1;
			precioBase = 0;
			factorDepreciacion = 1;
			factorAjuste = 1;
			IsMovable = true;
			this.parUniCodAjusteBase = string.Empty;
			this.ajusteId = 0;
			this.medFechaAjuste = DateUtil.NullValueGenexus;
		}

		/// <summary>
		/// Fields not passed here keep their type defaults: 0 for orden, cantidad, desperdicio,
		/// producido, precioBase and both factors, and null for idBaseDatos. Values are assigned
		/// directly, so no Modified state or IsKeyChanged results.
		/// </summary>
		public Unitario(string obrCod,
			string tpreCod,
			string parUniCod,
			string parDesCod,
			string parUniDes,
			decimal parUniPc,
			decimal parUniPv,
			string parUniTip,
			int parUniNumL,
			string famUniCod,
			string famSUniCod,
			decimal parDUniUni,
			string descripcion,
			string parUniTipUni,
			string parUniCodAjusteBase,
			int ajusteId,
			DateTime medFechaAjuste)
		{
			this.obrCod = obrCod;
			this.tpreCod = tpreCod;
			this.parUniCod = parUniCod;
			this.parDesCod = parDesCod;
			this.parUniDes = parUniDes;
			this.parUniPc = parUniPc;
			this.parUniPv = parUniPv;
			this.parUniTip = parUniTip;
			this.parUniNumL = parUniNumL;
			this.famUniCod = famUniCod;
			this.famSUniCod = famSUniCod;
			this.parDUniUni = parDUniUni;
			this.descripcion = descripcion;
			this.parUniTipUni = parUniTipUni;
			this.parUniCodAjusteBase = parUniCodAjusteBase;
			this.ajusteId = ajusteId;
			this.medFechaAjuste = medFechaAjuste;
		}

		/// <summary>
		/// DataContractSerializer builds the object without running a constructor, so IsMovable is
		/// set here after the members are read. Other constructor defaults, such as producido = 1,
		/// are not reapplied for members missing from the payload.
		/// </summary>
		[OnDeserialized]
		internal void setDeserialized(StreamingContext c)
		{
			IsMovable = true;
		}

		private string obrCod;
		/// <summary>
		/// Order values, not source position, fix the serialized element sequence: NumeroLinea (35)
		/// is written between ResourceId (30) and ParentId (40), and Naturaleza (115) after
		/// UnidadMedida (110).
		/// </summary>
		[DataMember(Order = 10, Name="ProjectId")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		public string Obra
		{
			get { return obrCod; }
			set
			{
				if (this.obrCod != value)
				{
					this.obrCod = value;
					// A change of any of the four key-like properties sets IsKeyChanged; the
					// remaining setters only report Modified.
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Obra");
				}
			}
		}

		private string tpreCod;
		[DataMember(Order = 20, Name="EstimateId")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		public string Presupuesto
		{
			get { return tpreCod; }
			set
			{
				if (this.tpreCod != value)
				{
					this.tpreCod = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Presupuesto");
				}
			}
		}

		private string parUniCod;
		[DataMember(Order = 30, Name="ResourceId")]
		[EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		public string Codigo
		{
			get { return parUniCod; }
			set
			{
				if (this.parUniCod != value)
				{
					this.parUniCod = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ParUniCod");
				}
			}
		}

		private string parDesCod;
		[DataMember(Order = 40, Name="ParentId")]
		[EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		public string DescompuestoPadre
		{
			get { return parDesCod; }
			set
			{
				if (this.parDesCod != value)
				{
					this.parDesCod = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "DescompuestoPadre");
				}
			}
		}

		private string parUniDes;
		[DataMember(Order = 50, Name="Description")]
		[EvilAttributes.ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
		public string Descripcion
		{
			get { return parUniDes; }
			set
			{
				if (this.parUniDes != value)
				{
					this.parUniDes = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}

		private decimal parUniPc;
		[DataMember(Order = 120, Name="PurchasePrice")]
		public decimal PrecioCompra
		{
			get { return parUniPc; }
			set
			{
				if (this.parUniPc != value)
				{
					this.parUniPc = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioCompra");
				}
			}
		}

		private decimal parUniPv;
		[DataMember(Order = 130, Name="SalePrice")]
		public decimal PrecioVenta
		{
			get { return parUniPv; }
			set
			{
				if (this.parUniPv != value)
				{
					this.parUniPv = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioVenta");
				}
			}
		}

		private string parUniTip;
		[DataMember(Order = 115, Name="UnitType")]
		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
		public string Naturaleza
		{
			get { return parUniTip; }
			set
			{
				if (this.parUniTip != value)
				{
					this.parUniTip = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Naturaleza");
				}
			}
		}

		private int parUniNumL;
		[DataMember(Order = 35, Name="LineNumber")]
		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		public int NumeroLinea
		{
			get { return parUniNumL; }
			set
			{
				if (this.parUniNumL != value)
				{
					this.parUniNumL = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "NumeroLinea");
				}
			}
		}

		private string famUniCod;
		[DataMember(Order = 70, Name="Family")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		public string Familia
		{
			get { return famUniCod; }
			set
			{
				if (this.famUniCod != value)
				{
					this.famUniCod = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Familia");
				}
			}
		}

		private string famSUniCod;
		[DataMember(Order = 80, Name="SubFamily")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		public string SubFamilia
		{
			get { return famSUniCod; }
			set
			{
				if (this.famSUniCod != value)
				{
					this.famSUniCod = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "SubFamilia");
				}
			}
		}

		private decimal parDUniUni;
		[DataMember(Order = 100, Name="Quantity")]
		[EvilAttributes.ValidateMaxLength(14, "El largo no puede superar 14 dígitos.")]
		public decimal Unidades
		{
			get { return parDUniUni; }
			set
			{
				if (this.parDUniUni != value)
				{
					this.parDUniUni = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Unidades");
				}
			}
		}

		private string descripcion;
		[DataMember(Order = 60, Name="LargeDescription")]
		[EvilAttributes.ValidateMaxLength(4000, "El largo no puede superar 4000 caracteres.")]
		public string DescripcionLarga
		{
			get { return descripcion; }
			set
			{
				if (this.descripcion != value)
				{
					this.descripcion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionLarga");
				}
			}
		}

		private string parUniTipUni;
		[DataMember(Order = 110, Name="UnitOfMeasure")]
		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
		public string UnidadMedida
		{
			get { return parUniTipUni; }
			set
			{
				if (this.parUniTipUni != value)
				{
					this.parUniTipUni = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "UnidadMedida");
				}
			}
		}

		private string idBaseDatos;
		[DataMember(Order = 90, Name="DbPriceId")]
		[EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		public string IdBaseDatos
		{
			get { return idBaseDatos; }
			set
			{
				if (this.idBaseDatos != value)
				{
					this.idBaseDatos = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdBaseDatos");
				}
			}
		}

		/// <summary>
		/// An auto-property with no comparison or state change, so assigning it never marks the
		/// object Modified; Copy does not carry it over.
		/// </summary>
		[DataMember(Order = 200, Name="Image")]
		public string Imagen
		{
			get;
			set;
		}

		private int orden;
		/// <summary>
		/// Having no Order, this member is written by DataContractSerializer ahead of every ordered
		/// member, under its property name.
		/// </summary>
		[DataMember]
		[EvilAttributes.ValidateMaxLength(135, "El largo no puede superar 10 dígitos.")]
		public int Orden
		{
			get { return orden; }
			set
			{
				if (this.orden != value)
				{
					this.orden = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Orden");
				}
			}
		}

		private decimal cantidad;
		[DataMember(Order = 140, Name="PerformanceQty")]
		[EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		public decimal Cantidad
		{
			get { return cantidad; }
			set
			{
				if (this.cantidad != value)
				{
					this.cantidad = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Cantidad");
				}
			}
		}

		private decimal desperdicio;
		[DataMember(Order = 150, Name="PerformanceWaste")]
		[EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
		public decimal Desperdicio
		{
			get { return desperdicio; }
			set
			{
				if (this.desperdicio != value)
				{
					this.desperdicio = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Desperdicio");
				}
			}
		}

		private decimal producido;
		[DataMember(Order = 160, Name="PerformanceProduced")]
		[EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		public decimal Producido
		{
			get { return producido; }
			set
			{
				if (this.producido != value)
				{
					this.producido = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Producido");
				}
			}
		}

		private decimal precioBase;
		[DataMember(Order = 170, Name="BasePrice")]
		[EvilAttributes.ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		public decimal PrecioBase
		{
			get { return precioBase; }
			set
			{
				if (this.precioBase != value)
				{
					this.precioBase = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioBase");
				}
			}
		}

		private decimal factorDepreciacion;
		[DataMember(Order = 180, Name="FactorDepreciation")]
		[EvilAttributes.ValidateMaxLength(7, "El largo no puede superar 7 dígitos.")]
		public decimal FactorDepreciacion
		{
			get { return factorDepreciacion; }
			set
			{
				if (this.factorDepreciacion != value)
				{
					this.factorDepreciacion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "FactorDepreciacion");
				}
			}
		}

		private decimal factorAjuste;
		[DataMember(Order = 190, Name="FactorAdjustment")]
		[EvilAttributes.ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
		public decimal FactorAjuste
		{
			get { return factorAjuste; }
			set
			{
				if (this.factorAjuste != value)
				{
					this.factorAjuste = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "FactorAjuste");
				}
			}
		}

		private string parUniCodAjusteBase;
		[DataMember(Order = 500, Name="baseAdjustmentResourceId")]
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		public string ParUniCodAjusteBase
		{
			get { return parUniCodAjusteBase; }
			set
			{
				if (parUniCodAjusteBase != value)
				{
					parUniCodAjusteBase = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ParUniCodAjusteBase");
				}
			}
		}

		private int ajusteId;
		[DataMember(Order = 510, Name="costAdjustmentId")]
		public int AjusteId
		{
			get { return ajusteId; }
			set
			{
				if (ajusteId != value)
				{
					ajusteId = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "AjusteId");
				}
			}
		}

		private DateTime medFechaAjuste;
		[DataMember(Order = 520, Name="costAdjustmentControlDate")]
		public DateTime MedFechaAjuste
		{
			get { return medFechaAjuste; }
			set
			{
				if (this.medFechaAjuste != value)
				{
					this.medFechaAjuste = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MedFechaAjuste");
				}
			}
		}

		public bool IsPorcentual
		{
			// True when the code contains a percent sign anywhere, as in "MO%" or "%GG"; a null
			// code yields false instead of throwing. It has no DataMember, so it is never
			// serialized.
			get { return Codigo != null && Codigo.Contains("%"); }
		}

		public override bool Equals(object obj)
		{
			// A null or differently typed obj is rejected by the is test. Only the three key
			// fields are compared, so records with the same Obra, Presupuesto and Codigo are equal
			// even when DescompuestoPadre differs.
			if (!(obj is Unitario))
				return false;
			else
				return (
					this.obrCod.Equals(((Unitario)obj).Obra) &&
					this.tpreCod.Equals(((Unitario)obj).Presupuesto) &&
					this.parUniCod.Equals(((Unitario)obj).Codigo));
		}

		public override int GetHashCode()
		{
			// Concatenates exactly the three fields that Equals compares, so equal records hash
			// alike.
			return getSHA1(this.obrCod + this.tpreCod + this.parUniCod).GetHashCode();
		}

		public override void Copy(BusinessObject objBO)
		{
			// Each value goes through its setter, so only the differing fields report Modified and
			// a differing key field sets IsKeyChanged. Imagen and Orden are not copied. The cast
			// throws InvalidCastException for another BusinessObject type.
			Unitario copy = (Unitario)objBO;
			this.Obra = copy.Obra;
			this.Presupuesto = copy.Presupuesto;
			this.Codigo = copy.Codigo;
			this.DescompuestoPadre = copy.DescompuestoPadre;
			this.Descripcion = copy.Descripcion;
			this.PrecioCompra = copy.PrecioCompra;
			this.PrecioVenta = copy.PrecioVenta;
			this.Naturaleza = copy.Naturaleza;
			this.NumeroLinea = copy.NumeroLinea;
			this.Familia = copy.Familia;
			this.SubFamilia = copy.SubFamilia;
			this.Unidades = copy.Unidades;
			this.DescripcionLarga = copy.DescripcionLarga;
			this.UnidadMedida = copy.UnidadMedida;
			this.Cantidad = copy.Cantidad;
			this.Desperdicio = copy.Desperdicio;
			this.Producido = copy.Producido;
			this.PrecioBase = copy.PrecioBase;
			this.FactorDepreciacion = copy.FactorDepreciacion;
			this.FactorAjuste = copy.FactorAjuste;
			this.ParUniCodAjusteBase = copy.ParUniCodAjusteBase;
			this.AjusteId = copy.AjusteId;
			this.MedFechaAjuste = copy.MedFechaAjuste;
		}

		public bool isNaturalezaEq(string naturaleza)
		{
			// LAB, MAC and EXP are translated to TIPO_MANO_OBRA, TIPO_MAQUINARIA and TIPO_GASTOS
			// before the comparison. Any other argument, including the internal codes themselves
			// and null, is compared unchanged. With Naturaleza "MAO", both "LAB" and "MAO" return
			// true and "MAC" returns false.
			switch (naturaleza)
			{
				case "LAB":
					naturaleza = TIPO_MANO_OBRA;
					break;
				case "MAC":
					naturaleza = TIPO_MAQUINARIA;
					break;
				case "EXP":
					naturaleza = TIPO_GASTOS;
					break;
			}
			// String == is an ordinal, case-sensitive comparison, so "mao" or "lab" does not
			// match.
			return this.Naturaleza == naturaleza;
		}

		/// <summary>
		/// These are the codes compared against Naturaleza, each three characters long to fit its
		/// length limit; only three of them have an alternate form in isNaturalezaEq.
		/// </summary>
		public const string TIPO_MAQUINARIA = "MAQ";
		public const string TIPO_MANO_OBRA = "MAO";
		public const string TIPO_GASTOS = "GGE";
		public const string TIPO_MATERIAL = "MAT";
		public const string TIPO_PARTIDA = "PAR";
		public const string TIPO_SUBCONTRATA = "SUB";
	}
}
