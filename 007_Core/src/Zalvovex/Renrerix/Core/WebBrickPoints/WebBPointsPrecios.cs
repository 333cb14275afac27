/*
 * Holds a price entry keyed by code, start date and currency, along with an end date and the
 * price. Setters act only on real changes. Those for Codigo, FechaDesde and Moneda raise
 * IsKeyChanged before reporting Modified to the BusinessObject base, matching the three fields
 * that Equals and GetHashCode use.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebBrickPoints
{
	using EvilAttributes;

	[DataContract]
	public class WebBPointsPrecios : BusinessObject
	{
		private String codigo;
		private DateTime fechaDesde;
		private String moneda;
		private DateTime fechaHasta;
		private Decimal precio;

		public WebBPointsPrecios()
		{
			codigo = string.Empty;
			fechaDesde = DateUtil.MinValue;
			moneda = string.Empty;
			fechaHasta = DateUtil.MinValue;
			precio = 0;
		}
							
		/// <summary>
		/// Direct assignment, so nothing is reported to the change tracking. A null codigo or
		/// moneda makes Equals and GetHashCode throw.
		/// </summary>
		public WebBPointsPrecios(String codigo, DateTime fechaDesde, String moneda, DateTime fechaHasta, Decimal precio)
		{
			this.codigo = codigo;
			this.fechaDesde = fechaDesde;
			this.moneda = moneda;
			this.fechaHasta = fechaHasta;
			this.precio = precio;
		}


		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public String Codigo
		{
			get{ return this.codigo; }
			set
			{ 
				if(this.codigo != value)
				{
					this.codigo = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[ValidateRequired("Campo obligatorio.")]
		[DataMember]
		public DateTime FechaDesde
		{
			get{ return this.fechaDesde; }
			set
			{ 
				// FechaDesde is part of the key, so moving the start date raises IsKeyChanged;
				// moving FechaHasta does not.
				if(this.fechaDesde != value)
				{
					this.fechaDesde = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaDesde");
				}
			}
		}
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public String Moneda
		{
			get{ return this.moneda; }
			set
			{ 
				if(this.moneda != value)
				{
					this.moneda = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda");
				}
			}
		}

		[DataMember]
		public DateTime FechaHasta
		{
			get{ return this.fechaHasta; }
			set
			{ 
				if(this.fechaHasta != value)
				{
					this.fechaHasta = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaHasta");
				}
			}
		}
		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public Decimal Precio
		{
			get{ return this.precio; }
			set
			{ 
				if(this.precio != value)
				{
					this.precio = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "Precio");
				}
			}
		}

		// Método Equals
		public override bool Equals(object obj)
		{
			// Entries are equal when code, start date and currency all match, and fechaHasta and
			// precio are ignored. Two entries for the same code and currency with different start
			// dates are therefore distinct.
			return ((obj is WebBPointsPrecios)
				&&(this.codigo.Equals(((WebBPointsPrecios)obj).Codigo))
				&&(this.fechaDesde.Equals(((WebBPointsPrecios)obj).FechaDesde))
				&&(this.moneda.Equals(((WebBPointsPrecios)obj).Moneda)));
		}

		// Método GetHashCode
		public override int GetHashCode()
		{
			// Hashes the culture-dependent text of fechaDesde. Equal dates still produce equal
			// text, so the result stays consistent with Equals.
			return this.codigo.GetHashCode() +
				this.fechaDesde.ToString().GetHashCode() +
				this.moneda.GetHashCode();
		}

		/// <summary>
		/// Copies through the setters, so a changed key field raises IsKeyChanged. An argument of
		/// another type throws InvalidCastException.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			WebBPointsPrecios objTmp;
			objTmp = (WebBPointsPrecios)objBO;
			this.Codigo = objTmp.Codigo;
			this.FechaDesde = objTmp.FechaDesde;
			this.Moneda = objTmp.Moneda;
			this.FechaHasta = objTmp.FechaHasta;
			this.Precio = objTmp.Precio;
		}
	}
}
