/*
 * Holds a product record with a code, a name and an active flag as a data contract, reporting each
 * real setter change to the BusinessObject base. The code alone is the key, driving IsKeyChanged,
 * Equals and GetHashCode. Copy transfers all three values through the setters.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebVentas
{
	[DataContract]
	public class SusProducto: BusinessObject
	{
		private string productoCodigo;
		private string productoNombre;
		private bool productoActivo;
	
		// Constructors	
		public SusProducto()
		{
			productoCodigo = string.Empty;
			productoNombre = string.Empty;
			// A product built with this constructor starts active, whereas the currency and
			// promotion records start inactive.
			productoActivo = true;
		}

		/// <summary>
		/// Direct field assignment, so no persistence-state change is recorded.
		/// </summary>
		public SusProducto(string productoCodigo, string productoNombre, bool productoActivo)
		{
			this.productoCodigo = productoCodigo;
			this.productoNombre = productoNombre;
			this.productoActivo = productoActivo;
		}
		
		// Properties
		
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string ProductoCodigo {
			get { return productoCodigo; }
			set {
				// Only a different value marks the object modified and flags the key as changed.
				if (productoCodigo != value) {
					productoCodigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ProductoCodigo");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string ProductoNombre {
			get { return productoNombre; }
			set {
				if (productoNombre != value) {
					productoNombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ProductoNombre");
				}
			}
		}

		[DataMember]
		public bool ProductoActivo {
			get { return productoActivo; }
			set {
				if (productoActivo != value) {
					productoActivo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ProductoActivo");
				}
			}
		}

		// Extensions
		public override bool Equals(object obj) 
		{
			//Will not equal if obj not the same type or key fields are not equal.
			return obj is SusProducto && productoCodigo.Equals(((SusProducto)obj).ProductoCodigo);
		}		

		public override int GetHashCode() 
		{
			// Matches Equals, which compares only the code, so equal products share a hash.
			return productoCodigo.GetHashCode();
		}

		public override void Copy(BusinessObject objBO) 
		{
			SusProducto aux = (SusProducto)objBO;
			ProductoCodigo = aux.ProductoCodigo;
			ProductoNombre = aux.ProductoNombre;
			ProductoActivo = aux.ProductoActivo;
		}
	}
}
