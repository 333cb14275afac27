/*
 * Models a payment method as a serializable business object: a code and description, a count of
 * due dates with days to the first and between the rest, three decimal amounts, a one-letter type,
 * an equal-receipts flag and a document type id. Identity rests on Codigo alone: Equals and
 * GetHashCode use it, and changing it sets IsKeyChanged. Setters mark the object Modified only on
 * a real change, and the Tipo setter also derives the readable DescripcionTipo, whose own setter
 * ignores input. Copy goes through the setters, so copying into an existing object marks each
 * differing field as modified.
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
	[DataContract(Name="PaymentMethod", Namespace="Core")]
	public class FormaDePago : BusinessObject
	{
		private String	codigo;
		private String	descripcion;
		private int nroVencimientos;
		private int diasPrimerVto;
		private int	diasEntreVto;
		private decimal ptjeRecApla;
		private decimal ptjeDescuentoPP;
		private decimal ptjeGtosFinancieros;
		private String tipo;
		private String descripcionTipo;
		private String recibosIguales;
		private String descripcionLarga;
		private long idTipoDocumento;
        /// <summary>
        /// Cache for NombreCompuesto, overwritten on every read of that property.
        /// </summary>
        private String _NombreCompuesto = string.Empty;
		/// <summary>
		/// Both day counts default to 30. NroVencimientos starts at 0 and must be raised to at
		/// least 1 to pass its minimum-value check, and descripcionLarga is left null.
		/// </summary>
		public FormaDePago()
		{
			this.codigo	= String.Empty;
			this.descripcion = String.Empty;
			this.nroVencimientos = 0;
			this.diasPrimerVto = 30;
			this.diasEntreVto = 30;
			this.ptjeRecApla = 0;
			this.ptjeDescuentoPP = 0;
			this.ptjeGtosFinancieros = 0;
			this.tipo = String.Empty;
			this.descripcionTipo = String.Empty;
			this.recibosIguales = String.Empty;
			this.idTipoDocumento = 0;
		}
		/// <summary>
		/// Assigns fields directly, so no change is recorded and DescripcionTipo keeps descTipo as
		/// given instead of being derived from tipo; the int idTipoDocumento widens to the long
		/// field.
		/// </summary>
		public FormaDePago(String codigo, String descripcion, int nroVencimientos, int diasPrimerVto, int diasEntreVto,
			decimal ptjeRecApla, decimal ptjeDescuentoPP, decimal ptjeGtosFinancieros, String tipo, String descTipo,
			String recibosIguales, int idTipoDocumento)
		{
			this.codigo	= codigo;
			this.descripcion = descripcion;
			this.nroVencimientos = nroVencimientos;
			this.diasPrimerVto = diasPrimerVto;
			this.diasEntreVto = diasEntreVto;
			this.ptjeRecApla = ptjeRecApla;
			this.ptjeDescuentoPP = ptjeDescuentoPP;
			this.ptjeGtosFinancieros = ptjeGtosFinancieros;
			this.tipo = tipo;
			this.descripcionTipo = descTipo;
			this.recibosIguales = recibosIguales;
			this.idTipoDocumento = idTipoDocumento;
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember(Name = "PaymentMethodId", Order = 10)]
		public String Codigo
		{
			get{return this.codigo;}
			set
			{
				// A differing value also sets IsKeyChanged, since Equals and GetHashCode depend on
				// Codigo.
				if(this.codigo != value)
				{
					this.codigo = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[ValidateNotBlankString("Ingrese descripción.")]
		[DataMember(Name = "PaymentMethodDescription", Order = 20)]
		public String Descripcion
		{
			get{return this.descripcion;}
			set
			{
				if(this.descripcion != value)
				{
					this.descripcion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}

		/// <summary>
		/// The declared minimum of 1 means a payment method needs at least one due date to
		/// validate.
		/// </summary>
		[ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
		[ValidateMinValue((double)1, "El numero de vencimientos debe ser mayor a 0.")]
		[DataMember(Name = "DueDates", Order = 30)]
		public int NroVencimientos
		{
			get{return this.nroVencimientos;}
			set
			{
				if(this.nroVencimientos != value)
				{
					this.nroVencimientos = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "NroVencimientos");
				}
			}
		}

		[ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		[DataMember(Name = "DaysBetweenPayments", Order = 40)]
		public int DiasPrimerVto
		{
			get{return this.diasPrimerVto;}
			set
			{
				if(this.diasPrimerVto != value)
				{
					this.diasPrimerVto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "DiasPrimerVto");
				}
			}
		}

		[ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		[DataMember(Name = "DaysUntilFirstPayment", Order = 50)]
		public int DiasEntreVto
		{
			get{return this.diasEntreVto;}
			set
			{
				if(this.diasEntreVto != value)
				{
					this.diasEntreVto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "DiasEntreVto");
				}
			}
		}

		/// <summary>
		/// The three decimal properties have no DataMember, so they are not part of the
		/// PaymentMethod contract and are left out when the object is serialized.
		/// </summary>
		[ValidateMaxLength(6, "El largo no puede superar 5 dígitos.")]
		public decimal PtjeRecApla
		{
			get{return this.ptjeRecApla;}
			set
			{
				if(this.ptjeRecApla != value)
				{
					this.ptjeRecApla = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PtjeRecApla");
				}
			}
		}

		[ValidateMaxLength(6, "El largo no puede superar 5 dígitos.")]
		public decimal PtjeDescuentoPP
		{
			get{return this.ptjeDescuentoPP;}
			set
			{
				if(this.ptjeDescuentoPP != value)
				{
					this.ptjeDescuentoPP = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PtjeDescuentoPP");
				}
			}
		}

		[ValidateMaxLength(6, "El largo no puede superar 5 dígitos.")]
		public decimal PtjeGtosFinancieros
		{
			get{return this.ptjeGtosFinancieros;}
			set
			{
				if(this.ptjeGtosFinancieros != value)
				{
					this.ptjeGtosFinancieros = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PtjeGtosFinancieros");
				}
			}
		}

		/// <summary>
		/// The empty setter discards every assignment, including deserialized values, so this text
		/// changes only through the Tipo setter.
		/// </summary>
		[ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember(Name = "readonly_TypeDescription", Order = 61)]
		public String DescripcionTipo
		{
			get{return this.descripcionTipo;}
			set{}
		}

		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[DataMember(Name = "Type", Order = 60)]
		public String Tipo
		{
			get{return this.tipo;}
			set
			{
				if(this.tipo != value)
				{
					this.tipo = value;
					// Each known letter maps to its description; for example "T" gives
					// "Transferencia". An unknown letter keeps the previous description, and a
					// null value throws NullReferenceException here after tipo has already been
					// assigned.
					if (this.tipo.Equals("E")){
						this.descripcionTipo = "Efectivo";
					}
					if (this.tipo.Equals("C")){
						this.descripcionTipo = "Cheque/Talón";
					}
					if (this.tipo.Equals("T")){
						this.descripcionTipo = "Transferencia";
					}
					if (this.tipo.Equals("P")){
						this.descripcionTipo = "Pagaré";
					}
					if (this.tipo.Equals("R")){
						this.descripcionTipo = "Letra/Recibo";
					}
					if (this.tipo.Equals("D")){
						this.descripcionTipo = "Cuaderno68";
					}
					if (this.tipo.Equals("G")){
						this.descripcionTipo = "Confirming";
					}
					// Both names are reported because one assignment changes the stored type and
					// its derived description.
					ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionTipo");
					ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
				}
			}
		}

		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		public String RecibosIguales
		{
			get{return this.recibosIguales;}
			set
			{
				if(this.recibosIguales != value)
				{
					this.recibosIguales = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "RecibosIguales");
				}
			}
		}

		/// <summary>
		/// Boolean view of RecibosIguales: only "S" reads as true and anything else as false; a
		/// null stored value throws on read.
		/// </summary>
		public bool IsRecibosIguales
		{
			get
			{
				if (this.recibosIguales.Equals("S"))
				{
					return true;
				}
				return false;
			}
			set
			{
				// Writes the field directly, bypassing the RecibosIguales setter, so
				// IsRecibosIguales is marked Modified even when the stored letter was already the
				// same.
				if (value)
				{
					this.recibosIguales = "S";
				}
				else
				{
					this.recibosIguales = "N";
				}
				ChangePersistenceState(PersistenceStateEnum.Modified, "IsRecibosIguales");
			}
		}

		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember(Name = "LongDescription", Order = 70)]
		public String DescripcionLarga
		{
			get{return this.descripcionLarga;}
			set
			{
				if(this.descripcionLarga != value)
				{
					this.descripcionLarga = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "DescripcionLarga");
				}
			}
		}

		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember(Name = "DocumentTypeId", Order = 80)]
		public long IdTipoDocumento
		{
			get{return this.idTipoDocumento;}
			set
			{
				if(this.idTipoDocumento != value)
				{
					this.idTipoDocumento = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoDocumento");
				}
			}
		}

        [DataMember(Name = "DocumentTypeDescription", Order = 90)]
		public String TipoDocumentoDescr
        {
             get;
             set;
        }

        [DataMember(Name = "readonly_FullNameAndId", Order = 100)]
		public String NombreCompuesto
		{
			// Rebuilt from Descripcion and Codigo on every read; for example "Contado" and "CT"
			// give "Contado [CT]". A value assigned through the setter is lost at the next read.
			get
			{
				this._NombreCompuesto = this.Descripcion + " [" + this.Codigo + "]";
				return this._NombreCompuesto;
			}
			set
			{
				this._NombreCompuesto = value;
			}
		}

		public override bool Equals(Object obj)
		{
			// Compares Codigo with the ordinal, case-sensitive string Equals; a null codigo on
			// this object throws NullReferenceException.
			return (obj is FormaDePago && this.codigo.Equals(((FormaDePago)obj).Codigo));
		}
		public override int GetHashCode() 
		{
			return this.codigo.GetHashCode();
		}
		public new FormaDePago Clone()
		{
			return (FormaDePago)GetClone();
		}
		public override void Copy(BusinessObject objBO)
		{
			// objBO must be a FormaDePago or the cast throws. Assigning Tipo through its setter
			// regenerates DescripcionTipo instead of copying it, and a differing Codigo sets
			// IsKeyChanged.
			FormaDePago objFormaDePago = (FormaDePago)objBO;
			this.Codigo	= objFormaDePago.Codigo;
			this.Descripcion = objFormaDePago.Descripcion;
			this.NroVencimientos = objFormaDePago.NroVencimientos;
			this.DiasPrimerVto = objFormaDePago.DiasPrimerVto;
			this.DiasEntreVto = objFormaDePago.DiasEntreVto;
			this.PtjeRecApla = objFormaDePago.PtjeRecApla;
			this.PtjeDescuentoPP = objFormaDePago.PtjeDescuentoPP;
			this.PtjeGtosFinancieros = objFormaDePago.PtjeGtosFinancieros;
			this.Tipo = objFormaDePago.Tipo;
			this.RecibosIguales = objFormaDePago.RecibosIguales;
			this.IdTipoDocumento = objFormaDePago.IdTipoDocumento;
		}
	}
}
