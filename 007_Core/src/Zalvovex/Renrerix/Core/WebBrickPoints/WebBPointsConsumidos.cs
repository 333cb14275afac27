/*
 * Holds one points consumption record with identifiers, request and completion dates, the points
 * used, a user and a state. Each setter writes its field only when the value changes and then
 * reports the property name to the BusinessObject base as Modified. The RegId, SusId, ConsumoId
 * and Codigo setters also raise IsKeyChanged. Those four values alone define Equals and
 * GetHashCode, and Copy moves every field across through the setters so the change tracking sees
 * each difference.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebBrickPoints
{
	using EvilAttributes;

	[DataContract]
	public class WebBPointsConsumidos : BusinessObject
	{
		/// <summary>
		/// regId, susId, consumoId and codigo are the identity fields; the remaining fields never
		/// affect equality.
		/// </summary>
		private Int64 regId;
		private Int64 susId;
		private Int64 consumoId;
		private String codigo;
		/// <summary>
		/// Both dates start at DateUtil.MinValue in the default constructor. No display property
		/// converts that value here, so callers see it as it is.
		/// </summary>
		private DateTime consumoFechaSolicitud;
		private DateTime consumoFechaFinalizacion;
		private Int64 consumoPuntos;
		private String consumoUsuario;
		private String consumoEstado;

		public WebBPointsConsumidos()
		{
			regId = 0;
			susId = 0;
			consumoId = 0;
			codigo = string.Empty;
			consumoFechaSolicitud = DateUtil.MinValue;
			consumoFechaFinalizacion = DateUtil.MinValue;
			consumoPuntos = 0;
			consumoUsuario = string.Empty;
			consumoEstado = string.Empty;
		}
							
		/// <summary>
		/// Assigns the fields directly without the setters, so the record is not reported as
		/// Modified and IsKeyChanged is not raised. A null codigo makes Equals and GetHashCode
		/// throw.
		/// </summary>
		public WebBPointsConsumidos(Int64 regId, Int64 susId, Int64 consumoId, String codigo, DateTime consumoFechaSolicitud, DateTime consumoFechaFinalizacion, Int64 consumoPuntos, String consumoUsuario, String consumoEstado)
		{
			this.regId = regId;
			this.susId = susId;
			this.consumoId = consumoId;
			this.codigo = codigo;
			this.consumoFechaSolicitud = consumoFechaSolicitud;
			this.consumoFechaFinalizacion = consumoFechaFinalizacion;
			this.consumoPuntos = consumoPuntos;
			this.consumoUsuario = consumoUsuario;
			this.consumoEstado = consumoEstado;
		}


		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 RegId
		{
			get{ return this.regId; }
			set
			{ 
				// Setting the value already held is a no-op. A new value updates the field, raises
				// IsKeyChanged and reports "RegId" as Modified.
				if(this.regId != value)
				{
					this.regId = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "RegId");
				}
			}
		}
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 SusId
		{
			get{ return this.susId; }
			set
			{ 
				if(this.susId != value)
				{
					this.susId = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "SusId");
				}
			}
		}
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 ConsumoId
		{
			get{ return this.consumoId; }
			set
			{ 
				if(this.consumoId != value)
				{
					this.consumoId = value;
					this.IsKeyChanged = true;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "ConsumoId");
				}
			}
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

		[DataMember]
		public DateTime ConsumoFechaSolicitud
		{
			get{ return this.consumoFechaSolicitud; }
			set
			{ 
				// Non-key setters use the same compare-first rule but leave IsKeyChanged
				// untouched. DateTime comparison looks only at ticks, so the same instant with a
				// different Kind counts as unchanged.
				if(this.consumoFechaSolicitud != value)
				{
					this.consumoFechaSolicitud = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "ConsumoFechaSolicitud");
				}
			}
		}

		[DataMember]
		public DateTime ConsumoFechaFinalizacion
		{
			get{ return this.consumoFechaFinalizacion; }
			set
			{ 
				if(this.consumoFechaFinalizacion != value)
				{
					this.consumoFechaFinalizacion = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "ConsumoFechaFinalizacion");
				}
			}
		}
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public Int64 ConsumoPuntos
		{
			get{ return this.consumoPuntos; }
			set
			{ 
				if(this.consumoPuntos != value)
				{
					this.consumoPuntos = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "ConsumoPuntos");
				}
			}
		}
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public String ConsumoUsuario
		{
			get{ return this.consumoUsuario; }
			set
			{ 
				if(this.consumoUsuario != value)
				{
					this.consumoUsuario = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "ConsumoUsuario");
				}
			}
		}
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[DataMember]
		public String ConsumoEstado
		{
			get{ return this.consumoEstado; }
			set
			{ 
				if(this.consumoEstado != value)
				{
					this.consumoEstado = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "ConsumoEstado");
				}
			}
		}

		// Método Equals
		public override bool Equals(object obj)
		{
			// Returns true only for another WebBPointsConsumidos with equal RegId, SusId,
			// ConsumoId and Codigo. A null or differently typed obj returns false before the cast.
			return ((obj is WebBPointsConsumidos)
				&&(this.regId.Equals(((WebBPointsConsumidos)obj).RegId))
				&&(this.susId.Equals(((WebBPointsConsumidos)obj).SusId))
				&&(this.consumoId.Equals(((WebBPointsConsumidos)obj).ConsumoId))
				&&(this.codigo.Equals(((WebBPointsConsumidos)obj).Codigo)));
		}

		// Método GetHashCode
		public override int GetHashCode()
		{
			// Sums the hash codes of the ids' text and of codigo, so objects that Equals matches
			// always hash alike.
			return this.regId.ToString().GetHashCode() +
				this.susId.ToString().GetHashCode() +
				this.consumoId.ToString().GetHashCode() +
				this.codigo.GetHashCode();
		}

		/// <summary>
		/// Throws InvalidCastException for another BusinessObject type. Because each value passes
		/// through its setter, only the fields that actually differ are reported as Modified.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			WebBPointsConsumidos objTmp;
			objTmp = (WebBPointsConsumidos)objBO;
			this.RegId = objTmp.RegId;
			this.SusId = objTmp.SusId;
			this.ConsumoId = objTmp.ConsumoId;
			this.Codigo = objTmp.Codigo;
			this.ConsumoFechaSolicitud = objTmp.ConsumoFechaSolicitud;
			this.ConsumoFechaFinalizacion = objTmp.ConsumoFechaFinalizacion;
			this.ConsumoPuntos = objTmp.ConsumoPuntos;
			this.ConsumoUsuario = objTmp.ConsumoUsuario;
			this.ConsumoEstado = objTmp.ConsumoEstado;
		}
	}
}
