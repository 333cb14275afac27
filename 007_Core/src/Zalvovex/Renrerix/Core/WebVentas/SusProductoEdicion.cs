/*
 * Holds one edition of a product: a composite key of product code and edition code, plus name,
 * flags, ordering, trial, grace and deletion day counts and a user cap, all exposed as data
 * members. Each tracked setter compares before assigning and, on a real change, reports the field
 * name to the BusinessObject base; the two code setters also raise IsKeyChanged. ProductoNombre is
 * carried for display only: its setter records nothing and Copy does not transfer it. EdicionKey
 * and EdicionText derive a lookup string and a caption from the stored values.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.WebVentas
{
	[DataContract]
	public class SusProductoEdicion: BusinessObject
	{
		/// <summary>
		/// Together with edicionCodigo, forms the identity used by Equals and GetHashCode.
		/// </summary>
		private string productoCodigo;
		private string edicionCodigo;
		private string edicionNombre;
		private bool edicionActiva;
		private bool edicionDePago;
		private int edicionOrden;
		private bool edicionPorDefecto;
		private int edicionPruebaDias;
		private int edicionPruebaUsuarios;
		private int edicionDiasGracia;
		private int edicionDiasBorrado;
		private int edicionDiasBorradoValidado;
		private bool edicionConDistribuidor;
		private int edicionMaximoUsuarios;
		/// <summary>
		/// Product name kept alongside the edition for EdicionText; it has no constructor parameter
		/// and the default constructor leaves it null.
		/// </summary>
		private string productoNombre;
	
		// Constructors	
		public SusProductoEdicion()
		{
			productoCodigo = string.Empty;
			edicionCodigo = string.Empty;
			edicionNombre = string.Empty;
			// Defaults: active, paid and sold with a distributor are true, while the default flag
			// is false and every count and the order start at zero.
			edicionActiva = true;
			edicionDePago = true;
			edicionOrden = 0;
			edicionPorDefecto = false;
			edicionPruebaDias = 0;
			edicionPruebaUsuarios = 0;
			edicionDiasGracia = 0;
			edicionDiasBorrado = 0;
			edicionDiasBorradoValidado = 0;
			edicionConDistribuidor = true;
			edicionMaximoUsuarios = 0;
		}

		/// <summary>
		/// Takes every tracked field except ProductoNombre and assigns them directly, bypassing
		/// change tracking.
		/// </summary>
		public SusProductoEdicion(string productoCodigo, string edicionCodigo, string edicionNombre, bool edicionActiva, bool edicionDePago, int edicionOrden, bool edicionPorDefecto, int edicionPruebaDias, int edicionPruebaUsuarios, int edicionDiasGracia, int edicionDiasBorrado, int edicionDiasBorradoValidado, bool edicionConDistribuidor, int edicionMaximoUsuarios)
		{
			this.productoCodigo = productoCodigo;
			this.edicionCodigo = edicionCodigo;
			this.edicionNombre = edicionNombre;
			this.edicionActiva = edicionActiva;
			this.edicionDePago = edicionDePago;
			this.edicionOrden = edicionOrden;
			this.edicionPorDefecto = edicionPorDefecto;
			this.edicionPruebaDias = edicionPruebaDias;
			this.edicionPruebaUsuarios = edicionPruebaUsuarios;
			this.edicionDiasGracia = edicionDiasGracia;
			this.edicionDiasBorrado = edicionDiasBorrado;
			this.edicionDiasBorradoValidado = edicionDiasBorradoValidado;
			this.edicionConDistribuidor = edicionConDistribuidor;
			this.edicionMaximoUsuarios = edicionMaximoUsuarios;
		}
		
		// Properties
		
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string ProductoCodigo {
			get { return productoCodigo; }
			set {
				if (productoCodigo != value) {
					productoCodigo = value;
					// A change to either code alters the composite key, so both code setters raise
					// IsKeyChanged.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ProductoCodigo");
				}
			}
		}

		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string EdicionCodigo {
			get { return edicionCodigo; }
			set {
				// The string != operator treats null and empty as different, so going from empty
				// to null still counts as a change.
				if (edicionCodigo != value) {
					edicionCodigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionCodigo");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string EdicionNombre {
			get { return edicionNombre; }
			set {
				if (edicionNombre != value) {
					edicionNombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionNombre");
				}
			}
		}

		[DataMember]
		public bool EdicionActiva {
			get { return edicionActiva; }
			set {
				if (edicionActiva != value) {
					edicionActiva = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionActiva");
				}
			}
		}

		[DataMember]
		public bool EdicionDePago {
			get { return edicionDePago; }
			set {
				if (edicionDePago != value) {
					edicionDePago = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionDePago");
				}
			}
		}

		[DataMember]
		public int EdicionOrden {
			get { return edicionOrden; }
			set {
				if (edicionOrden != value) {
					edicionOrden = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionOrden");
				}
			}
		}

		[DataMember]
		public bool EdicionPorDefecto {
			get { return edicionPorDefecto; }
			set {
				if (edicionPorDefecto != value) {
					edicionPorDefecto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionPorDefecto");
				}
			}
		}

		/// <summary>
		/// Trial length in days; like the other integer counts here, it carries a max-length
		/// attribute whose message speaks of digits rather than characters.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		[DataMember]
		public int EdicionPruebaDias {
			get { return edicionPruebaDias; }
			set {
				if (edicionPruebaDias != value) {
					edicionPruebaDias = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionPruebaDias");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		[DataMember]
		public int EdicionPruebaUsuarios {
			get { return edicionPruebaUsuarios; }
			set {
				if (edicionPruebaUsuarios != value) {
					edicionPruebaUsuarios = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionPruebaUsuarios");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(2, "El largo no puede superar 2 dígitos.")]
		[DataMember]
		public int EdicionDiasGracia {
			get { return edicionDiasGracia; }
			set {
				if (edicionDiasGracia != value) {
					edicionDiasGracia = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionDiasGracia");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		[DataMember]
		public int EdicionDiasBorrado {
			get { return edicionDiasBorrado; }
			set {
				if (edicionDiasBorrado != value) {
					edicionDiasBorrado = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionDiasBorrado");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 dígitos.")]
		[DataMember]
		public int EdicionDiasBorradoValidado {
			get { return edicionDiasBorradoValidado; }
			set {
				if (edicionDiasBorradoValidado != value) {
					edicionDiasBorradoValidado = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionDiasBorradoValidado");
				}
			}
		}

		[DataMember]
		public bool EdicionConDistribuidor {
			get { return edicionConDistribuidor; }
			set {
				if (edicionConDistribuidor != value) {
					edicionConDistribuidor = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionConDistribuidor");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
		[DataMember]
		public int EdicionMaximoUsuarios {
			get { return edicionMaximoUsuarios; }
			set {
				if (edicionMaximoUsuarios != value) {
					edicionMaximoUsuarios = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionMaximoUsuarios");
				}
			}
		}

		[DataMember]
		public string ProductoNombre {
			get { return productoNombre; }
			set {
				if (productoNombre != value) {
					// There is no ChangePersistenceState call here, so assigning a new product
					// name does not mark the edition modified.
					productoNombre = value;
				}
			}
		}

        public string EdicionKey
        {
            get
            {
                // When a product code is present, the key joins both codes with "?".
                // ProductoCodigo "P1" and EdicionCodigo "E2" give "P1?E2", and an empty or null
                // product code yields just "E2".
                if (!string.IsNullOrEmpty(ProductoCodigo) || !string.IsNullOrEmpty(ProductoCodigo))
                {
                    return ProductoCodigo + "?" + EdicionCodigo;
                }
                return EdicionCodigo;
            }
        }

        public string EdicionText
        {
            get
            {
                // If either name is non-empty, the caption is both names separated by a space. A
                // null ProductoNombre with EdicionNombre "Pro" gives " Pro", since concatenation
                // treats null as empty. With both names empty it falls back to the edition code.
                if (!string.IsNullOrEmpty(ProductoNombre) || !string.IsNullOrEmpty(EdicionNombre))
                {
                    return ProductoNombre + " " + EdicionNombre;
                }
                return EdicionCodigo;
            }
        }


		// Extensions
		public override bool Equals(object obj) 
		{
			//Will not equal if obj not the same type or key fields are not equal.
			return obj is SusProductoEdicion && (productoCodigo.Equals(((SusProductoEdicion)obj).ProductoCodigo) && edicionCodigo.Equals(((SusProductoEdicion)obj).EdicionCodigo));
		}		

		public override int GetHashCode() 
		{
			// Sums the two code hashes, consistent with Equals on both codes; swapping the two
			// codes gives the same hash, and the addition wraps on overflow in the default
			// unchecked context.
			return productoCodigo.GetHashCode() + edicionCodigo.GetHashCode();
		}

		public override void Copy(BusinessObject objBO) 
		{
			SusProductoEdicion aux = (SusProductoEdicion)objBO;
			// Copies through the setters so only differing fields are marked; ProductoNombre is
			// not among them, so the target keeps its own display name.
			ProductoCodigo = aux.ProductoCodigo;
			EdicionCodigo = aux.EdicionCodigo;
			EdicionNombre = aux.EdicionNombre;
			EdicionActiva = aux.EdicionActiva;
			EdicionDePago = aux.EdicionDePago;
			EdicionOrden = aux.EdicionOrden;
			EdicionPorDefecto = aux.EdicionPorDefecto;
			EdicionPruebaDias = aux.EdicionPruebaDias;
			EdicionPruebaUsuarios = aux.EdicionPruebaUsuarios;
			EdicionDiasGracia = aux.EdicionDiasGracia;
			EdicionDiasBorrado = aux.EdicionDiasBorrado;
			EdicionDiasBorradoValidado = aux.EdicionDiasBorradoValidado;
			EdicionConDistribuidor = aux.EdicionConDistribuidor;
			EdicionMaximoUsuarios = aux.EdicionMaximoUsuarios;
		}
	}
}
