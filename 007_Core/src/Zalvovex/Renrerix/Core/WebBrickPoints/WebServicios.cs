/*
 * Holds a service entry identified only by its code, with a description and a state. Changing
 * Codigo raises IsKeyChanged, and Codigo alone drives Equals and GetHashCode. Descripcion and
 * Estado only report Modified to the BusinessObject base when their value changes.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebBrickPoints
{
	using EvilAttributes;

	[DataContract]
	public class WebServicios : BusinessObject
	{
		private String codigo;
		private String descripcion;
		private String estado;

		public WebServicios()
		{
			codigo = string.Empty;
			descripcion = string.Empty;
			estado = string.Empty;
		}
							
		/// <summary>
		/// Assigns the fields without change tracking; a null codigo makes Equals and GetHashCode
		/// throw.
		/// </summary>
		public WebServicios(String codigo, String descripcion, String estado)
		{
			this.codigo = codigo;
			this.descripcion = descripcion;
			this.estado = estado;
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
		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public String Descripcion
		{
			get{ return this.descripcion; }
			set
			{ 
				if(this.descripcion != value)
				{
					this.descripcion = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[DataMember]
		public String Estado
		{
			get{ return this.estado; }
			set
			{ 
				if(this.estado != value)
				{
					this.estado = value;
					base.ChangePersistenceState(PersistenceStateEnum.Modified, "Estado");
				}
			}
		}

		// Método Equals
		public override bool Equals(object obj)
		{
			// Two services with the same code are equal whatever their description or state.
			return ((obj is WebServicios)
				&&(this.codigo.Equals(((WebServicios)obj).Codigo)));
		}

		// Método GetHashCode
		public override int GetHashCode()
		{
			return this.codigo.GetHashCode();
		}

		/// <summary>
		/// Copies through the setters so each differing value is reported. Any other BusinessObject
		/// type throws InvalidCastException.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			WebServicios objTmp;
			objTmp = (WebServicios)objBO;
			this.Codigo = objTmp.Codigo;
			this.Descripcion = objTmp.Descripcion;
			this.Estado = objTmp.Estado;
		}
	}
}
