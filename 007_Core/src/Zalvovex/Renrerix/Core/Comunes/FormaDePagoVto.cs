/*
 * Holds a percentage for one numbered due date under a payment-method code, along with a type
 * letter and a document type id, as a serializable business object. Its identity is the pair of
 * CodigoFPago and Vencimiento, which Equals and GetHashCode combine. A change to either of them,
 * or to IdTipoDocumento, sets IsKeyChanged. Setters record a modification only when the value
 * differs.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zalvovex.Renrerix.Core.Comunes
{
	[DataContract]
	public class FormaDePagoVto : BusinessObject
	{
		private String	codigoFPago;
		private int vencimiento;
		private decimal	porcentaje;
		private String tipo;
		private long idTipoDocumento;

		/// <summary>
		/// tipo is not set here and stays null.
		/// </summary>
		public FormaDePagoVto()
		{
			this.codigoFPago = String.Empty;
			this.vencimiento = 0;
			this.porcentaje = 0;
			this.idTipoDocumento = 0;
		}
		
		/// <summary>
		/// Assigns fields directly without recording changes; tipo stays null.
		/// </summary>
		public FormaDePagoVto(String codigoFPago, int vencimiento, decimal porcentaje, int idTipoDocumento)
		{
			this.codigoFPago = codigoFPago;
			this.vencimiento = vencimiento;
			this.porcentaje = porcentaje;
			this.idTipoDocumento = idTipoDocumento;
		}
		
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5,"El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public String CodigoFPago
		{
			get{return this.codigoFPago;}
			set
			{
				if(this.codigoFPago != value)
				{
					this.codigoFPago = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoFPago");
				}
			}
		}
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(2,"El largo no puede superar 2 dígitos.")]
		[DataMember]
		public int Vencimiento
		{
			get{return this.vencimiento;}
			set
			{
				if(this.vencimiento != value)
				{
					this.vencimiento = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Vencimiento");
				}
			}
		}

		[ValidateMaxLength(6,"El largo no puede superar 5 dígitos.")]
		[DataMember]
		public decimal Porcentaje
		{
			get{return this.porcentaje;}
			set
			{
				if(this.porcentaje != value)
				{
					this.porcentaje = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Porcentaje");
				}
			}
		}

		[ValidateMaxLength(1,"El largo no puede superar 1 caracteres.")]
		[DataMember]
		public String Tipo
		{
			get{return this.tipo;}
			set
			{
				if(this.tipo != value)
				{
					this.tipo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
				}
			}
		}

		[ValidateMaxLength(10,"El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdTipoDocumento
		{
			get{return this.idTipoDocumento;}
			set
			{
				if(this.idTipoDocumento != value)
				{
					this.idTipoDocumento = value;
					// Counts as a key change even though Equals and GetHashCode ignore
					// IdTipoDocumento.
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoDocumento");
				}
			}
		}

		[DataMember]
		public String TipoDocumentoDescr
		{
			get;
			set;
		}

		public override bool Equals(Object obj)
		{
			// The code comparison is ordinal and case-sensitive, and a null codigoFPago on this
			// object throws NullReferenceException.
			return (obj is FormaDePagoVto && (this.codigoFPago.Equals(((FormaDePagoVto)obj).CodigoFPago) && this.vencimiento.Equals(((FormaDePagoVto)obj).Vencimiento)));
        }

		public override int GetHashCode() 
		{
			// Adds the code's hash to the hash of Vencimiento's decimal text, so due number 2 is
			// hashed as "2"; the sum wraps silently in the default unchecked context.
			return this.codigoFPago.GetHashCode() + this.vencimiento.ToString().GetHashCode();
        }

		public new FormaDePagoVto Clone()
		{
			return (FormaDePagoVto)GetClone();
		}
		
		public override void Copy(BusinessObject objBO)
		{
			// Anything but a FormaDePagoVto fails the cast. The key setters run first, so a
			// differing code or due number sets IsKeyChanged.
			FormaDePagoVto objFormaDePagoVto = (FormaDePagoVto)objBO;
			this.CodigoFPago = objFormaDePagoVto.CodigoFPago;
			this.Vencimiento = objFormaDePagoVto.Vencimiento;
			this.Porcentaje = objFormaDePagoVto.Porcentaje;
			this.Tipo = objFormaDePagoVto.Tipo;
			this.IdTipoDocumento = objFormaDePagoVto.IdTipoDocumento;
		}
	}
}
