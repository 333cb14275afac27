/*
 * Holds a currency record (code, name, active flag, sort order) as a data contract. Its setters
 * report each actual change to the BusinessObject base through ChangePersistenceState. The code is
 * the identity: it drives Equals and GetHashCode, and changing it also raises IsKeyChanged. Copy
 * routes values through the setters, so only fields that differ get marked modified.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebVentas
{
	[DataContract]
	public class SusMonedas: BusinessObject
	{
		private string codigo;
		private string nombre;
		private bool activa;
		private int orden;
	
		// Constructors	
		public SusMonedas()
		{
			codigo = string.Empty;
			nombre = string.Empty;
			activa = false;
			orden = 0;
		}

		/// <summary>
		/// Assigns the fields directly, so building an object this way records no modification or
		/// key change.
		/// </summary>
		public SusMonedas(string codigo, string nombre, bool activa, int orden)
		{
			this.codigo = codigo;
			this.nombre = nombre;
			this.activa = activa;
			this.orden = orden;
		}
		
		// Properties
		
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string Codigo {
			get { return codigo; }
			set {
				// The inequality guard keeps a same-value assignment from marking the object
				// modified or flagging a key change.
				if (codigo != value) {
					codigo = value;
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

		[DataMember]
		public int Orden {
			get { return orden; }
			set {
				if (orden != value) {
					orden = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Orden");
				}
			}
		}

        public string Descripcion
        {
            // Combines name and code for display; Nombre "Peso" with Codigo "ARS" gives "Peso
            // [ARS]".
            get { return Nombre + " [" + Codigo + "]"; }
        }

		// Extensions
		public override bool Equals(object obj) 
		{
			//Will not equal if obj not the same type or key fields are not equal.
			return obj is SusMonedas && codigo.Equals(((SusMonedas)obj).Codigo);
		}		

		public override int GetHashCode() 
		{
			return codigo.GetHashCode();
		}

		public SusMonedas Clone()
		{
			// Casts the base class's GetClone result back to this type.
			return (SusMonedas)GetClone();
		}

		public override void Copy(BusinessObject objBO) 
		{
			SusMonedas aux = (SusMonedas)objBO;
			Codigo = aux.Codigo;
			Nombre = aux.Nombre;
			Activa = aux.Activa;
			Orden = aux.Orden;
		}
	}
}
