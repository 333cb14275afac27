/*
 * Holds one tax-zone record as a serializable BusinessObject: a code, a name, an IVA flag, an IVA
 * percentage and a tax-id validation flag. Each property setter writes its field only when the new
 * value differs, and then reports the property name to ChangePersistenceState as Modified.
 * Identity rests on Codigo alone: Equals and GetHashCode both use it, and changing it also sets
 * IsKeyChanged. Copy goes through the setters, so copied values that differ are flagged the same
 * way, while Clone relies on the base GetClone.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    /// <summary>
    /// Business Object class for SUSZONASIMPUESTOS
    /// </summary>
    [DataContract]
    public class SusZonasImpuestos : BusinessObject
    {
		#region Constructors
		
        /// <summary>
        /// BO Default Constructor.
        /// </summary>
        public SusZonasImpuestos()
        {
			// The default constructor assigns the fields directly rather than through the
			// properties, so building an empty object raises no change notification. The strings
			// start empty rather than null, which keeps Codigo.Equals and GetHashCode usable.
			codigo = string.Empty;
			nombre = string.Empty;
			aplicacionIVA = false;
			porcentajeIVA = 0;
			validaIdFiscal = false;
        }

        
        /// <summary>
        /// BO Constructor with all SusZonasImpuestos's properties.
        /// </summary>
		public SusZonasImpuestos(string codigo,string nombre,bool aplicacionIVA,decimal porcentajeIVA,bool validaIdFiscal)
        {
			// Values are stored as given, with no validation or null check. A null codigo here
			// makes Equals and GetHashCode throw a NullReferenceException when they dereference
			// Codigo.
			this.codigo = codigo;
			this.nombre = nombre;
			this.aplicacionIVA = aplicacionIVA;
			this.porcentajeIVA = porcentajeIVA;
			this.validaIdFiscal = validaIdFiscal;
        }
		#endregion
		
		#region Business methods
        /// <summary>
        /// Método Clone propio del BO que devuelve una clase del tipo del BO.
        /// </summary>
        /// <returns>Objeto del tipo del BO</returns>
        public SusZonasImpuestos Clone()
        {
            // Casts whatever GetClone returns to this type, so the call throws
            // InvalidCastException if that object is not a SusZonasImpuestos.
            return (SusZonasImpuestos)this.GetClone();
        }

        /// <summary>
        /// This method copy all properties from objBO to this instance.
        /// </summary>
        /// <param name="objBO"></param>
        public override void Copy(BusinessObject objBO)
        {
			// The cast throws InvalidCastException for any other BusinessObject subtype. Because
			// each value is assigned through its property, every field that actually differs is
			// flagged Modified, and a differing Codigo also sets IsKeyChanged.
			SusZonasImpuestos myParam= (SusZonasImpuestos)objBO;
			this.Codigo = myParam.Codigo;
			this.Nombre = myParam.Nombre;
			this.AplicacionIVA = myParam.AplicacionIVA;
			this.PorcentajeIVA = myParam.PorcentajeIVA;
			this.ValidaIdFiscal = myParam.ValidaIdFiscal;
        }
		#endregion
		
		#region Overridden methods
		
        /// <summary>
        /// This method overrides default Object's Equals method.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two zones are equal when their codes match under ordinal, case-sensitive comparison,
            // so "ab" and "AB" differ. All other fields are ignored.
            return obj is SusZonasImpuestos && this.Codigo.Equals( ((SusZonasImpuestos)obj).Codigo);
        }

        /// <summary>
        /// This method overrides default Object's GetHashCode method.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, so equal objects share a hash code.
            return Codigo.GetHashCode();
        }
		#endregion


	    #region Public Members
		
		private string codigo;
		
		private string nombre;
		
		private bool aplicacionIVA;
		
		private decimal porcentajeIVA;
		
		private bool validaIdFiscal;
		
		#endregion
		
		#region Public Properties
		
        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string Codigo
		{
			get { return this.codigo; }
			set 
			{ 
				// Assigning the current value, such as "A1" over "A1", skips both the key flag and
				// the state change.
				if (this.codigo != value) 
				{ 
					this.codigo = value;
					// Records that the identifying value changed, separately from the Modified
					// state reported next.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Codigo"); 
				} 
			}
		}
		
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember]
		public string Nombre
		{
			get { return this.nombre; }
			set 
			{ 
				if (this.nombre != value) 
				{ 
					this.nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Nombre"); 
				} 
			}
		}
		
		[DataMember]
		public bool AplicacionIVA
		{
			get { return this.aplicacionIVA; }
			set 
			{ 
				if (this.aplicacionIVA != value) 
				{ 
					this.aplicacionIVA = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"AplicacionIVA"); 
				} 
			}
		}
		
		[ValidateMaxLength(4, "El largo no puede superar 4 dígitos.")]
		[DataMember]
		public decimal PorcentajeIVA
		{
			get { return this.porcentajeIVA; }
			set 
			{ 
				if (this.porcentajeIVA != value) 
				{ 
					this.porcentajeIVA = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"PorcentajeIVA"); 
				} 
			}
		}
		
		[DataMember]
		public bool ValidaIdFiscal
		{
			get { return this.validaIdFiscal; }
			set 
			{ 
				if (this.validaIdFiscal != value) 
				{ 
					this.validaIdFiscal = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"ValidaIdFiscal"); 
				} 
			}
		}
		#endregion
    }
}
