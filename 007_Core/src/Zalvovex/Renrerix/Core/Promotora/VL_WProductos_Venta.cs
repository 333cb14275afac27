/*
 * Carries one VL_WProductos_Venta record as a data-contract business object whose identity is the
 * Producto string alone. Each of its 26 properties is backed by a private field, and each setter
 * assigns only when the new value differs. The setter then reports a Modified persistence state
 * naming the property, and Producto also raises IsKeyChanged. The constructors fill the fields
 * directly, while Copy routes another instance's 26 values through the setters, so only the fields
 * that actually change are reported. Equals and GetHashCode both read Producto alone, which keeps
 * hashed lookups consistent with equality.
 */
using System;

namespace Zalvovex.Renrerix.Core.Promotora
{
	/// <summary>
	/// DataContractSerializer builds instances without calling a constructor, so members missing
	/// from the data stay null or zero instead of taking the defaults set below.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute()]
	public class VL_WProductos_Venta: BusinessObject
	{
		private  string producto;
		private  string promocion;
		private  string tipo;
		private  int    fotos;
		private  string direccion;
		private  string planta;
		private  int    dormitorios;
		private  decimal    metros;
		private  decimal    precio;
		private  DateTime   disponible;
		private  string estado;
		private  int    banos;
		private  int    garajes;
		private  int    trasteros;
		private  string barrio;
		private  string distrito;
		private  string poblacion;
		private  string cPostal;
		private  string provincia;
		private  string pais;
		private  string muebles;
		private  string aire;
		private  string portero;
		private  string calefaccion;
		private  string ascensor;
		private  string blindada;
				
		//Constructor
		public VL_WProductos_Venta()
		{
			//Valores por defecto
			this.producto    = String.Empty;
			this.promocion   = String.Empty;
			this.tipo        = String.Empty;
			this.fotos       = 0;
			this.direccion   = String.Empty;
			this.planta      = String.Empty;
			this.dormitorios = 0;
			this.metros      = 0;
			this.precio      = 0;
			// The date starts at DateUtil.MinValue, so code that checks whether Disponible was
			// ever set must compare against that value.
			this.disponible  = Zalvovex.Renrerix.Utils.DateUtil.MinValue;
			this.estado      = String.Empty;
			this.banos       = 0;
			this.garajes     = 0;
			this.trasteros   = 0;
			this.barrio      = String.Empty;
			this.distrito    = String.Empty;
			this.poblacion   = String.Empty;
			this.cPostal     = String.Empty;
			this.provincia   = String.Empty;
			this.pais        = String.Empty;
			this.muebles     = String.Empty;
			this.aire        = String.Empty;
			this.portero     = String.Empty;
			this.calefaccion = String.Empty;
			this.ascensor    = String.Empty;
			this.blindada    = String.Empty;
		}

		//Constructor con parámetros
		public VL_WProductos_Venta(string producto, string promocion, string tipo, int fotos, string direccion, string planta, int dormitorios, decimal metros, decimal precio, DateTime disponible, string estado, int banos, int garajes, int trasteros, string barrio, string distrito, string poblacion, string cPostal, string provincia, string pais, string muebles, string aire, string portero, string calefaccion, string ascensor, string blindada)
		{
			// Fields are assigned directly, bypassing the setters, so a newly built instance
			// reports no change and IsKeyChanged is not raised. producto must not be null here,
			// since Equals and GetHashCode call methods on it.
			this.producto = producto;
			this.promocion = promocion;
			this.tipo = tipo;
			this.fotos = fotos;
			this.direccion = direccion;
			this.planta = planta;
			this.dormitorios = dormitorios;
			this.metros = metros;
			this.precio = precio;
			this.disponible = disponible;
			this.estado = estado;
			this.banos = banos;
			this.garajes = garajes;
			this.trasteros = trasteros;
			this.barrio = barrio;
			this.distrito = distrito;
			this.poblacion = poblacion;
			this.cPostal = cPostal;
			this.provincia = provincia;
			this.pais = pais;
			this.muebles = muebles;
			this.aire = aire;
			this.portero = portero;
			this.calefaccion = calefaccion;
			this.ascensor = ascensor;
			this.blindada = blindada;
		}
		
		/// <summary>
		/// Required, 10-character and not-blank rules are only declared for whatever validator
		/// reads these attributes; the setter accepts any string, including null.
		/// </summary>
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Producto
		{
			get { return producto; }			
			set
			{
				// String != compares content ordinally, so re-assigning the same text is ignored,
				// while replacing String.Empty with null counts as a change.
				if (this.producto != value )
				{
					this.producto = value;
					// Producto is the whole identity of the object, so changing it raises
					// IsKeyChanged alongside the state change.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Producto");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(4, "El largo no puede superar 4 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Promocion
		{
			get { return promocion; }			
			set
			{
				if (this.promocion != value )
				{
					this.promocion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Promocion");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Tipo
		{
			get { return tipo; }			
			set
			{
				if (this.tipo != value )
				{
					this.tipo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Fotos
		{
			get { return fotos; }			
			set
			{
				if (this.fotos != value )
				{
					this.fotos = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fotos");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(36, "El largo no puede superar 36 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Direccion
		{
			get { return direccion; }			
			set
			{
				if (this.direccion != value )
				{
					this.direccion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Planta
		{
			get { return planta; }			
			set
			{
				if (this.planta != value )
				{
					this.planta = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Planta");
				}
			}
		}
		
		/// <summary>
		/// The count properties Dormitorios, Banos, Garajes and Trasteros accept any int, negatives
		/// included; the digit limit exists only in the attribute.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Dormitorios
		{
			get { return dormitorios; }			
			set
			{
				if (this.dormitorios != value )
				{
					this.dormitorios = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Dormitorios");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public decimal Metros
		{
			get { return metros; }			
			set
			{
				// Decimal != ignores trailing zeros, so writing 85.50 over a stored 85.5 keeps
				// 85.5 and reports nothing; the same holds for Precio.
				if (this.metros != value )
				{
					this.metros = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Metros");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public decimal Precio
		{
			get { return precio; }			
			set
			{
				if (this.precio != value )
				{
					this.precio = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Precio");
				}
			}
		}
		
		[System.Runtime.Serialization.DataMemberAttribute()]
		public DateTime Disponible
		{
			get { return disponible; }			
			set
			{
				// DateTime != compares ticks only. A value that differs solely in Kind, such as
				// the same clock reading marked Local instead of Utc, is treated as unchanged, and
				// the old Kind is kept.
				if (this.disponible != value )
				{
					this.disponible = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Disponible");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Estado
		{
			get { return estado; }			
			set
			{
				if (this.estado != value )
				{
					this.estado = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Estado");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Banos
		{
			get { return banos; }			
			set
			{
				if (this.banos != value )
				{
					this.banos = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Banos");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Garajes
		{
			get { return garajes; }			
			set
			{
				if (this.garajes != value )
				{
					this.garajes = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Garajes");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public int Trasteros
		{
			get { return trasteros; }			
			set
			{
				if (this.trasteros != value )
				{
					this.trasteros = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Trasteros");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Barrio
		{
			get { return barrio; }			
			set
			{
				if (this.barrio != value )
				{
					this.barrio = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Barrio");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Distrito
		{
			get { return distrito; }			
			set
			{
				if (this.distrito != value )
				{
					this.distrito = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Distrito");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Poblacion
		{
			get { return poblacion; }			
			set
			{
				if (this.poblacion != value )
				{
					this.poblacion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Poblacion");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string CPostal
		{
			get { return cPostal; }			
			set
			{
				if (this.cPostal != value )
				{
					this.cPostal = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CPostal");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Provincia
		{
			get { return provincia; }			
			set
			{
				if (this.provincia != value )
				{
					this.provincia = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Provincia");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Pais
		{
			get { return pais; }			
			set
			{
				if (this.pais != value )
				{
					this.pais = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Pais");
				}
			}
		}
		
		/// <summary>
		/// This and the five properties after it hold one-character values by their declared limit,
		/// but the setter stores longer strings as well and leaves the check to the validator.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Muebles
		{
			get { return muebles; }			
			set
			{
				if (this.muebles != value )
				{
					this.muebles = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Muebles");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Aire
		{
			get { return aire; }			
			set
			{
				if (this.aire != value )
				{
					this.aire = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Aire");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Portero
		{
			get { return portero; }			
			set
			{
				if (this.portero != value )
				{
					this.portero = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Portero");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Calefaccion
		{
			get { return calefaccion; }			
			set
			{
				if (this.calefaccion != value )
				{
					this.calefaccion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Calefaccion");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Ascensor
		{
			get { return ascensor; }			
			set
			{
				if (this.ascensor != value )
				{
					this.ascensor = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Ascensor");
				}
			}
		}
		
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Blindada
		{
			get { return blindada; }			
			set
			{
				if (this.blindada != value )
				{
					this.blindada = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Blindada");
				}
			}
		}

		///<summary>
		/// Determine if both objects share similar primary key values.
		///</summary>
		public override bool Equals(object obj) 
		{
			// Only Producto decides equality, so two instances with the same Producto but
			// different price or address are equal. string.Equals is ordinal and case-sensitive,
			// so "a1" and "A1" differ.
			return ((obj is VL_WProductos_Venta) && ((this.producto.Equals(((VL_WProductos_Venta)obj).Producto))));
		}
        
		///<summary>
		/// Find the hash code for this object.
		///</summary>
		public override int GetHashCode( ) 
		{
			// Hashing only Producto keeps equal instances in the same bucket. Changing Producto on
			// an instance already held in a hashed set or dictionary leaves it filed under its old
			// hash.
			return (producto.GetHashCode());
		}
		
		public new VL_WProductos_Venta Clone()
		{
			// Hides the base Clone with a typed result; the cast requires GetClone to return a
			// VL_WProductos_Venta.
			return (VL_WProductos_Venta)this.GetClone();
		}
		
		///<summary>
		/// Copy the values of another object of the same type.
		///</summary>
		public override void Copy(BusinessObject objBO) 
		{
			// Passing any other BusinessObject type makes this cast throw InvalidCastException
			// before any field is touched.
			VL_WProductos_Venta cp = (VL_WProductos_Venta)objBO;
			
			// Values are assigned in declaration order through the setters. Each differing field
			// reports its own Modified change, a different Producto also sets IsKeyChanged, and
			// fields that are already equal report nothing.
			Producto    = cp.Producto;
			Promocion   = cp.Promocion;
			Tipo        = cp.Tipo;
			Fotos       = cp.Fotos;
			Direccion   = cp.Direccion;
			Planta      = cp.Planta;
			Dormitorios = cp.Dormitorios;
			Metros      = cp.Metros;
			Precio      = cp.Precio;
			Disponible  = cp.Disponible;
			Estado      = cp.Estado;
			Banos       = cp.Banos;
			Garajes     = cp.Garajes;
			Trasteros   = cp.Trasteros;
			Barrio      = cp.Barrio;
			Distrito    = cp.Distrito;
			Poblacion   = cp.Poblacion;
			CPostal     = cp.CPostal;
			Provincia   = cp.Provincia;
			Pais        = cp.Pais;
			Muebles     = cp.Muebles;
			Aire        = cp.Aire;
			Portero     = cp.Portero;
			Calefaccion = cp.Calefaccion;
			Ascensor    = cp.Ascensor;
			Blindada    = cp.Blindada;
			
		}

	}
}
