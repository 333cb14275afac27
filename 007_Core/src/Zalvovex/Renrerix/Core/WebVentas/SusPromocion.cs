/*
 * Holds a promotion record with code, name, one-character type, active flag and a conditions text
 * as a data contract. Each setter compares before assigning and reports real changes to the
 * BusinessObject base, and the code setter also raises IsKeyChanged. The code alone drives Equals
 * and GetHashCode. Clone duplicates the record through the base's GetClone, and Copy does so
 * through the setters.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebVentas
{
	[DataContract]
	public class SusPromocion: BusinessObject
	{
		private string codigo;
		private string nombre;
		private string tipo;
		private bool activa;
		private string condiciones;
	
		// Constructors	
		public SusPromocion()
		{
			codigo = string.Empty;
			nombre = string.Empty;
			tipo = string.Empty;
			// A new promotion starts inactive with all strings empty.
			activa = false;
			condiciones = string.Empty;
		}

		/// <summary>
		/// Fields are set directly, bypassing change tracking and the attribute checks.
		/// </summary>
		public SusPromocion(string codigo, string nombre, string tipo, bool activa, string condiciones)
		{
			this.codigo = codigo;
			this.nombre = nombre;
			this.tipo = tipo;
			this.activa = activa;
			this.condiciones = condiciones;
		}
		
		// Properties
		
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string Codigo {
			get { return codigo; }
			set {
				// Only a real change marks the key as changed; reassigning the same code leaves
				// the state alone.
				if (codigo != value) {
					codigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string Nombre {
			get { return nombre; }
			set {
				if (nombre != value) {
					nombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[DataMember]
		public string Tipo {
			get { return tipo; }
			set {
				if (tipo != value) {
					tipo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
				}
			}
		}

		[DataMember]
		public bool Activa {
			get { return activa; }
			set {
				if (activa != value) {
					activa = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Activa");
				}
			}
		}

		/// <summary>
		/// Conditions are free text with a declared limit of 255 characters, the widest limit among
		/// these records.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string Condiciones {
			get { return condiciones; }
			set {
				if (condiciones != value) {
					condiciones = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Condiciones");
				}
			}
		}

		// Extensions
		public override bool Equals(object obj) 
		{
			//Will not equal if obj not the same type or key fields are not equal.
			return obj is SusPromocion && codigo.Equals(((SusPromocion)obj).Codigo);
		}		

		public override int GetHashCode() 
		{
			return codigo.GetHashCode();
		}

		public SusPromocion Clone()
		{
			// Returns the base class's GetClone result cast to this type.
			return (SusPromocion)GetClone();
		}

		public override void Copy(BusinessObject objBO) 
		{
			SusPromocion aux = (SusPromocion)objBO;
			Codigo = aux.Codigo;
			Nombre = aux.Nombre;
			Tipo = aux.Tipo;
			Activa = aux.Activa;
			Condiciones = aux.Condiciones;
		}
	}
}
