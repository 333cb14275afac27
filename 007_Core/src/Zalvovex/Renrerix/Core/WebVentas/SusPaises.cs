/*
 * Holds a country record with code, name, tax zone, currency and prefix strings as a data
 * contract. Each setter compares before assigning and reports real changes to the BusinessObject
 * base. Only Codigo is the key: it alone sets IsKeyChanged and defines Equals and GetHashCode.
 * Copy pulls all five values through the setters, and CodigoPrefijo builds a display string from
 * two of them.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebVentas
{
	[DataContract]
	public class SusPaises: BusinessObject
	{
		private string codigo;
		private string nombre;
		private string zonaImpuestos;
		private string moneda;
		private string prefijo;
	
		// Constructors	
		public SusPaises()
		{
			// All strings start empty rather than null, so Equals and GetHashCode can call methods
			// on codigo for an object built with this constructor.
			codigo = string.Empty;
			nombre = string.Empty;
			zonaImpuestos = string.Empty;
			moneda = string.Empty;
			prefijo = string.Empty;
		}

        /// <summary>
        /// Stores the arguments as given, without change tracking or the attribute checks.
        /// </summary>
        public SusPaises(string codigo, string nombre, string zonaImpuestos, string moneda, string prefijo)
		{
			this.codigo = codigo;
			this.nombre = nombre;
			this.zonaImpuestos = zonaImpuestos;
			this.moneda = moneda;
			this.prefijo = prefijo;
		}
		
		// Properties
		
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string Codigo {
			get { return codigo; }
			set {
				if (codigo != value) {
					codigo = value;
					// Codigo is the only field here that raises IsKeyChanged, matching its role as
					// the sole field compared in Equals.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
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

		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[DataMember]
		public string ZonaImpuestos {
			get { return zonaImpuestos; }
			set {
				if (zonaImpuestos != value) {
					zonaImpuestos = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ZonaImpuestos");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 3 caracteres.")]
		[DataMember]
		public string Moneda {
			get { return moneda; }
			set {
				if (moneda != value) {
					moneda = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(20, "El largo no puede superar 20 caracteres.")]
		[DataMember]
		public string Prefijo {
			get { return prefijo; }
			set {
				if (prefijo != value) {
					prefijo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Prefijo");
				}
			}
		}

        public string CodigoPrefijo
        {
            // Joins code and prefix with one space; Codigo "AR" and Prefijo "+54" give "AR +54",
            // and an empty prefix leaves a trailing space.
            get { return Codigo + " " + Prefijo ; }
        }

		
		// Extensions
		public override bool Equals(object obj) 
		{
			//Will not equal if obj not the same type or key fields are not equal.
			return obj is SusPaises && codigo.Equals(((SusPaises)obj).Codigo);
		}		

		public override int GetHashCode() 
		{
			return codigo.GetHashCode();
		}

		public SusPaises Clone()
		{
			return (SusPaises)GetClone();
		}

		public override void Copy(BusinessObject objBO) 
		{
			SusPaises aux = (SusPaises)objBO;
			// Each assignment goes through its setter, so only values that differ from this
			// object's own are marked modified.
			Codigo = aux.Codigo;
			Nombre = aux.Nombre;
			ZonaImpuestos = aux.ZonaImpuestos;
			Moneda = aux.Moneda;
			Prefijo = aux.Prefijo;
		}
	}
}
