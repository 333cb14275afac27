/*
 * Holds a line with a unit count and three dimension values (MedAlt, MedLat, MedLon), keyed by six
 * fields: ObrCod, TPreCod, CapCod, ParDesCon, ParDesCod and MedLNum. Cantidad is derived from
 * those values rather than stored. Each setter that feeds it also raises a Cantidad change, so
 * bound views refresh. A MedDes equal to SUBTOTAL_PARCIAL or SUBTOTAL_ACUMULADO turns the line
 * into a subtotal row whose dimensions read as zero. The key setters set IsKeyChanged, and Equals
 * and GetHashCode use the same six key fields.
 */
using System;
using System.Runtime.Serialization;


namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
	[DataContract]
	public class Unidad : BusinessObject
	{
		public Unidad()
		{

			obrCod = string.Empty;
			tPreCod = string.Empty;
			capCod = string.Empty;
			parDesCon = 0;
			parDesCod = string.Empty;
			medLNum = 0;
			medDes = string.Empty;
			medUni = 0;
			medAlt = 0;
			medLat = 0;
			medLon = 0;
		}

		/// <summary>
		/// Fields are assigned directly, bypassing the setters, so construction raises no change
		/// notification and sets neither Modified nor IsKeyChanged.
		/// </summary>
		public Unidad(string obrCod, string tPreCod, string capCod, int parDesCon, string parDesCod, int medLNum, string medDes, decimal medUni, decimal medAlt, decimal medLat, decimal medLon)
		{
			this.obrCod = obrCod;
			this.tPreCod = tPreCod;
			this.capCod = capCod;
			this.parDesCon = parDesCon;
			this.parDesCod = parDesCod;
			this.medLNum = medLNum;
			this.medDes = medDes;
			this.medUni = medUni;
			this.medAlt = medAlt;
			this.medLat = medLat;
			this.medLon = medLon;
		}

		#region Properties
		private string obrCod;
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string ObrCod
		{
			get { return obrCod; }
			set
			{
				if (this.obrCod != value)
				{
					this.obrCod = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
				}
			}
		}

		private string tPreCod;
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string TPreCod
		{
			get { return tPreCod; }
			set
			{
				if (this.tPreCod != value)
				{
					this.tPreCod = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "TPreCod");
				}
			}
		}

		private string capCod;
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string CapCod
		{
			get { return capCod; }
			set
			{
				if (this.capCod != value)
				{
					this.capCod = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CapCod");
				}
			}
		}

		private int parDesCon;
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
		[DataMember]
		public int ParDesCon
		{
			get { return parDesCon; }
			set
			{
				if (this.parDesCon != value)
				{
					this.parDesCon = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCon");
				}
			}
		}

		private string parDesCod;
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string ParDesCod
		{
			get { return parDesCod; }
			set
			{
				if (this.parDesCod != value)
				{
					this.parDesCod = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ParDesCod");
				}
			}
		}

		private int medLNum;
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
		[DataMember]
		public int MedLNum
		{
			get { return medLNum; }
			set
			{
				if (this.medLNum != value)
				{
					this.medLNum = value;
					this.IsKeyChanged = true;
					this.OnPropertyChanged("MedLNum");
				}
			}
		}

		private string medDes;
		[EvilAttributes.ValidateMaxLength(200, "El largo no puede superar 200 caracteres.")]
		[DataMember]
		public string MedDes
		{
			get { return medDes; }
			set
			{
				if (this.medDes != value)
				{
					this.medDes = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MedDes");
				}
			}
		}

		private decimal medUni;
		[EvilAttributes.ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
		[DataMember]
		public decimal MedUni
		{
			get { return medUni; }
			set
			{
				if (this.medUni != value)
				{
					this.medUni = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MedUni");
					// Cantidad has no setter of its own and changes only through these inputs, so
					// its change is announced here as well.
					OnPropertyChanged("Cantidad");
				}
			}
		}

		private decimal medAlt;
		[EvilAttributes.ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
		[DataMember]
		public decimal MedAlt
		{
			get
			{
				// On a subtotal row every dimension reads as 0 whatever is stored. The stored
				// value is kept and shows again once MedDes changes. Cantidad and tieneDimensiones
				// read through these getters and so follow the same rule.
				decimal aux = this.medAlt;
				if (this.medDes == SUBTOTAL_PARCIAL || this.medDes == SUBTOTAL_ACUMULADO)
				{
					aux = 0;
				}
				return aux;
			}
			set
			{
				if (this.medAlt != value)
				{
					this.medAlt = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MedAlt");
					OnPropertyChanged("Cantidad");
				}
			}
		}

		private decimal medLat;
		[EvilAttributes.ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
		[DataMember]
		public decimal MedLat
		{
			get
			{
				decimal aux = this.medLat;
				if (this.medDes == SUBTOTAL_PARCIAL || this.medDes == SUBTOTAL_ACUMULADO)
				{
					aux = 0;
				}
				return aux;
			}
			set
			{
				if (this.medLat != value)
				{
					this.medLat = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MedLat");
					OnPropertyChanged("Cantidad");
				}
			}
		}

		private decimal medLon;
		[EvilAttributes.ValidateMaxLength(11, "El largo no puede superar 11 dígitos.")]
		[DataMember]
		public decimal MedLon
		{
			get
			{
				decimal aux = this.medLon;
				if (this.medDes == SUBTOTAL_PARCIAL || this.medDes == SUBTOTAL_ACUMULADO)
				{
					aux = 0;
				}
				return aux;
			}
			set
			{
				if (this.medLon != value)
				{
					this.medLon = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "MedLon");
					OnPropertyChanged("Cantidad");
				}
			}
		}

		public decimal Cantidad
		{
			get
			{
				// Each dimension starts at 1 and is replaced only when it is non-zero, so an unset
				// dimension does not zero the product. Example: MedUni 2, MedAlt 0, MedLat 3 and
				// MedLon 4.5 give 2 × 1 × 3 × 4.5 = 27. On a subtotal row all dimensions read 0,
				// so Cantidad equals MedUni.
				decimal alt = decimal.One;
				decimal lat = decimal.One;
				decimal lon = decimal.One;
				if (MedAlt != 0) { alt = MedAlt; }
				if (MedLat != 0) { lat = MedLat; }
				if (MedLon != 0) { lon = MedLon; }
				return MedUni * alt * lat * lon;
			}
		}

		/// <summary>
		/// Assigned from outside this class; it is not part of Equals, GetHashCode or Copy, and its
		/// setter raises a property change without touching the persistence state.
		/// </summary>
		private decimal subTotal;
		[DataMember]
		public decimal SubTotal
		{
			get { return subTotal; }
			set 
			{
				if (this.subTotal != value)
				{
					this.subTotal = value;
					OnPropertyChanged("SubTotal");
				}
			}
		}

		#endregion

		public override bool Equals(object obj)
		{
			// A null or differently typed obj fails the is test and gives false. Otherwise only
			// the six key fields are compared; the description, unit count and dimensions play no
			// part.
			if (!(obj is Unidad))
				return false;
			else
				return (
					this.obrCod.Equals(((Unidad)obj).ObrCod) &&
					this.tPreCod.Equals(((Unidad)obj).TPreCod) &&
					this.capCod.Equals(((Unidad)obj).CapCod) &&
					this.parDesCon.Equals(((Unidad)obj).ParDesCon) &&
					this.parDesCod.Equals(((Unidad)obj).ParDesCod) &&
					this.medLNum.Equals(((Unidad)obj).MedLNum));
		}
		public override int GetHashCode()
		{
			// Concatenates the same six key fields as Equals, with the integers written as text,
			// so equal instances hash alike.
			return getSHA1(this.obrCod + this.tPreCod + this.capCod + this.parDesCon.ToString() + this.parDesCod + this.medLNum.ToString()).GetHashCode();
		}

        /// <summary>
        /// Matched exactly against MedDes; "#+" and "#++" are distinct strings, so the getters must
        /// test both.
        /// </summary>
        public const string SUBTOTAL_PARCIAL = "#+";
        public const string SUBTOTAL_ACUMULADO = "#++";

        public override void Copy(BusinessObject objBO)
		{
			// The cast throws InvalidCastException for another BusinessObject type. Copying
			// through the setters marks only the differing fields Modified and sets IsKeyChanged
			// when a key field differs.
			Unidad copy = (Unidad)objBO;
			this.ObrCod = copy.ObrCod;
			this.TPreCod = copy.TPreCod;
			this.CapCod = copy.CapCod;
			this.ParDesCon = copy.ParDesCon;
			this.ParDesCod = copy.ParDesCod;
			this.MedLNum = copy.MedLNum;
			this.MedDes = copy.MedDes;
			this.MedUni = copy.MedUni;
			this.MedAlt = copy.MedAlt;
			this.MedLat = copy.MedLat;
			this.MedLon = copy.MedLon;
		}

        public bool tieneDimensiones()
        {
            // && binds tighter than ||, so the result is true when any one dimension is neither 0
            // nor 1. MedAlt 1, MedLon 0 and MedLat 2.5 give true, while 0, 1, 1 gives false. The
            // values come through the getters, so a subtotal row always yields false.
            return (this.MedAlt != 0 && this.MedAlt != 1 || this.MedLon != 0 && this.MedLon != 1 || this.MedLat != 0 && this.MedLat != 1);
        }
	}
}
