/*
 * Carries one AcopiodeNecesidades record as a data-contract business object whose identity is
 * ObrCod, AnCont, AnCapCod, AnDesCod and AnUniCod taken together. The ten properties that Copy
 * transfers, plus PrecioUnitario, assign only when the new value differs. They then report a
 * Modified persistence state naming the property, and ObrCod and AnCont also raise IsKeyChanged.
 * Equals and GetHashCode read the same five key values, so instances that share a key match in
 * hashed collections whatever their other values. Total and NombreCompuesto are rebuilt from other
 * properties on every read.
 */
using System;

namespace Zalvovex.Renrerix.Core.PresupuestosObra
{
	/// <summary>
	/// DataContractSerializer creates instances without running a constructor or field
	/// initializers, so after deserialization any field not carried in the data is null or zero
	/// rather than String.Empty.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	public class AcopiodeNecesidades: BusinessObject
	{
		private string obrCod;
        private string sPresupuesto;
		private long anCont;
        private String sDescripcionUnitario = String.Empty;
		private string anCapCod;
		private string anDesCod;
		private int anDesCon;
		private string anUniCod;
		private decimal anUnidad;
		private string anTipUni;
		private string anEmpCod;
        private string anArtCod;
        private decimal dPrecioUnitario=0;
        private string unidadMedida=String.Empty;
        private int decimalesPrecio;
        private int decimalesConsumo;
        private int decimalesTotal;
        private decimal unidadesPedidas;
        private decimal unidadesRecibidas;

        private string _NombreCompuesto=String.Empty;      
        /// <summary>
        /// Neither constructor sets idUniPar or tipoUniPar, so both stay null until assigned.
        /// </summary>
        private string idUniPar;
        private decimal consumoPend;
        private string tipoUniPar;
        
        /// <summary>
        /// Three-letter codes that fit the 3-character limit declared on AnTipUni; TIPOUNIPAR holds
        /// the same string as TIPO_PARTIDA, so a comparison against either matches the same value.
        /// </summary>
        public const string TIPO_MAQUINARIA = "MAQ";
        public const string TIPO_MANO_DE_OBRA = "MAO";
        public const string TIPO_MATERIALES = "MAT";
        public const string TIPO_GASTOS_GENERALES = "GGE";
        public const string TIPO_PARTIDA = "PAR";
        public const string TIPO_SUBCONTRATA = "SUB";        
        public const string TIPOUNIPAR = "PAR";
				
		//Constructor
		public AcopiodeNecesidades()
		{
			//Valores por defecto
			this.obrCod    = String.Empty;
            // Strings start empty rather than null so that Equals can call methods on the key
            // fields of a newly built instance.
            this.sPresupuesto = String.Empty;
			this.anCont    = 0;
			this.anCapCod  = String.Empty;
			this.anDesCod  = String.Empty;
			this.anDesCon  = 0;
			this.anUniCod  = String.Empty;
			this.anUnidad  = 0;
			this.anTipUni  = String.Empty;
			this.anEmpCod  = String.Empty;
			this.anArtCod  = String.Empty;
		}
		
		//Constructor con parámetros
		public AcopiodeNecesidades(string obrCod, string sPresupuesto, long anCont, string anCapCod, string anDesCod, int anDesCon, string anUniCod, decimal anUnidad, string anTipUni, string anEmpCod, string anArtCod)
		{
			// Fields are assigned directly instead of through the properties, so building an
			// instance reports no persistence state change and does not set IsKeyChanged.
			this.obrCod    = obrCod;
            this.sPresupuesto = sPresupuesto;
			this.anCont    = anCont;
			this.anCapCod  = anCapCod;
			this.anDesCod  = anDesCod;
			this.anDesCon  = anDesCon;
			this.anUniCod  = anUniCod;
			this.anUnidad  = anUnidad;
			this.anTipUni  = anTipUni;
			this.anEmpCod  = anEmpCod;
            this.anArtCod  = anArtCod;
		}
		
		/// <summary>
		/// These rules are only declared for whatever validator reads the attributes; the setter
		/// below accepts any string.
		/// </summary>
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string ObrCod
		{
			get { return obrCod; }			
			set
			{
				// String != compares content, so assigning an equal string does nothing, while
				// null and String.Empty count as different values and do trigger a change.
				if (this.obrCod != value )
				{
					this.obrCod = value;
					// ObrCod is part of the identity used by Equals and GetHashCode, so the
					// key-changed flag is raised together with the state change.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ObrCod");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Presupuesto
		{
			get { return sPresupuesto; }			
			set
			{
				if (this.sPresupuesto != value )
				{
					this.sPresupuesto = value;					
				}
			}
		}
		
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public long AnCont
		{
			get { return anCont; }			
			set
			{
				if (this.anCont != value )
				{
					this.anCont = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnCont");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AnCapCod
		{
			get { return anCapCod; }			
			set
			{
				if (this.anCapCod != value )
				{
					this.anCapCod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnCapCod");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AnDesCod
		{
			get { return anDesCod; }			
			set
			{
				if (this.anDesCod != value )
				{
					this.anDesCod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCod");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int AnDesCon
		{
			get { return anDesCon; }			
			set
			{
				if (this.anDesCon != value )
				{
					this.anDesCon = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnDesCon");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AnUniCod
		{
			get { return anUniCod; }			
			set
			{
				if (this.anUniCod != value )
				{
					this.anUniCod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnUniCod");
				}
			}
		}
				
		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AnTipUni
		{
			get { return anTipUni; }			
			set
			{
				if (this.anTipUni != value )
				{
					this.anTipUni = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnTipUni");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AnEmpCod
		{
			get { return anEmpCod; }			
			set
			{
				if (this.anEmpCod != value )
				{
					this.anEmpCod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnEmpCod");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string AnArtCod
		{
			get { return anArtCod; }			
			set
			{
				if (this.anArtCod != value )
				{
					this.anArtCod = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnArtCod");
				}
			}
		}
        
        [EvilAttributes.ValidateMaxLength(27, "El largo no puede superar 15 dígitos.")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal AnUnidad
        {
            get { return anUnidad; }
            set
            {
                // Decimal equality ignores scale, so writing 1.00 over a stored 1.0 counts as no
                // change and the stored 1.0 is kept.
                if (this.anUnidad != value)
                {
                    this.anUnidad = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "AnUnidad");
                }
            }
        }
        
        /// <summary>
        /// Not change-tracked; it supplies the text part of NombreCompuesto.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public string DescripcionUnitario{
            get { return sDescripcionUnitario; }
            set {sDescripcionUnitario=value;}
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public decimal PrecioUnitario{
            get { return dPrecioUnitario; }
            set {
                if (this.dPrecioUnitario != value)
                {
                    this.dPrecioUnitario = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioUnitario");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public decimal Total{
            // Recomputed on each read, so it can't drift from its inputs: PrecioUnitario 2.50
            // times AnUnidad 4 gives 10.00. A value written to it, including during
            // deserialization, is discarded.
            get { return this.dPrecioUnitario * this.AnUnidad; }
            set { }
        }
        /// <summary>
        /// From here to Imagen, properties store whatever they are given without comparing it or
        /// reporting a persistence state change.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public int DecimalesPrecio
        {
            get { return decimalesPrecio; }
            set { decimalesPrecio = value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DecimalesConsumo
        {
            get { return decimalesConsumo; }
            set { decimalesConsumo = value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DecimalesTotal
        {
            get { return decimalesTotal; }
            set { decimalesTotal = value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public decimal UnidadesPedidas{
            get { return unidadesPedidas; }
            set { unidadesPedidas = value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public decimal UnidadesRecibidas{
            get { return unidadesRecibidas; }
            set { unidadesRecibidas = value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public string UnidadMedida{
            get { return unidadMedida; }
            set { unidadMedida = value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public string IdUniPar{
            get { return idUniPar; }
            set { idUniPar=value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]        
        public decimal ConsumoPend{
            get { return consumoPend; }
            set { consumoPend=value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public string TipoUniPar{
            get { return tipoUniPar; }
            set { tipoUniPar=value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Imagen { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]        
        public string NombreCompuesto{
            get { 
                // Rebuilt on each read from DescripcionUnitario and AnUniCod. For example, "Abc"
                // and "U01" give "Abc [U01]". A null part concatenates as empty text, and any
                // value set earlier is overwritten.
                _NombreCompuesto = DescripcionUnitario + " [" + AnUniCod + "]";
                return _NombreCompuesto; 
            }
            set { _NombreCompuesto=value; }
        }	
		
        ///<summary>
		/// Determine if both objects share similar primary key values.
		///</summary>
		public override bool Equals(object obj) 
		{
			// Only the five key fields are compared, so rows that differ just in AnDesCon,
			// AnUnidad or price are equal. The key fields on this instance must be non-null, which
			// the default constructor ensures by setting them to empty strings.
			return ((obj is AcopiodeNecesidades) && ((this.obrCod.Equals(((AcopiodeNecesidades)obj).ObrCod)) && (this.anCont.Equals(((AcopiodeNecesidades)obj).AnCont)) && (this.anCapCod.Equals(((AcopiodeNecesidades)obj).AnCapCod)) && (this.anDesCod.Equals(((AcopiodeNecesidades)obj).AnDesCod)) && (this.anUniCod.Equals(((AcopiodeNecesidades)obj).AnUniCod))));
		}
        
		///<summary>
		/// Find the hash code for this object.
		///</summary>
		public override int GetHashCode( ) 
		{
			// The same five key values are joined with no separator before hashing. So ObrCod "A"
			// with AnCont 12 and ObrCod "A1" with AnCont 2 give getSHA1 the same text "A12";
			// Equals still tells them apart.
			return (getSHA1(obrCod + this.anCont.ToString() + anCapCod + anDesCod  + anUniCod).GetHashCode());
		}
		
		public new AcopiodeNecesidades Clone()
		{
			// Hides the base Clone with a typed result; the cast succeeds only when GetClone
			// returns an AcopiodeNecesidades.
			return (AcopiodeNecesidades)this.GetClone();
		}
		
		///<summary>
		/// Copy the values of another object of the same type.
		///</summary>
		public override void Copy(BusinessObject objBO) 
		{
			// A BusinessObject of any other type makes this cast throw InvalidCastException.
			AcopiodeNecesidades cp = (AcopiodeNecesidades)objBO;
			
			// Values go through the properties, so each differing value reports its own change,
			// and a differing ObrCod or AnCont also sets IsKeyChanged. Presupuesto, PrecioUnitario
			// and the untracked properties are left as they were.
			ObrCod = cp.ObrCod;
			AnCont = cp.AnCont;
			AnCapCod = cp.AnCapCod;
			AnDesCod = cp.AnDesCod;
			AnDesCon = cp.AnDesCon;
			AnUniCod = cp.AnUniCod;
			AnUnidad = cp.AnUnidad;
			AnTipUni = cp.AnTipUni;
			AnEmpCod = cp.AnEmpCod;
            AnArtCod = cp.AnArtCod;
		}

	}
}
