/*
 * Holds a price database record made of a code, a description and a currency, serialized under the
 * contract name PriceDatabase. Each setter does nothing when the value is unchanged; otherwise it
 * stores the value and reports the object as Modified through the base class, and a change of code
 * also sets IsKeyChanged. Equality, hashing and Copy all turn on the code, and NombreCompuesto
 * builds a display label from the description and the code.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Precios
{
	[DataContract(Name = "PriceDatabase", Namespace = "Core")]
	public class MaestroPrecios : BusinessObject
	{
		public MaestroPrecios()
		{

			idBaseDatos = string.Empty;
			descripcion = string.Empty;
			moneda = string.Empty;
		}

		/// <summary>
		/// Assigns the fields directly instead of through the setters, so building an instance this
		/// way neither reports Modified nor sets IsKeyChanged.
		/// </summary>
		public MaestroPrecios(string idBaseDatos, string descripcion, string moneda)
		{
			this.idBaseDatos = idBaseDatos;
			this.descripcion = descripcion;
			this.moneda = moneda;
		}

		private string idBaseDatos;
		[DataMember(Order = 10, Name="PriceDbId")]
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(15, "El largo no puede superar 15 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		public string IdBaseDatos
		{
			get { return idBaseDatos; }
			set
			{
				if (idBaseDatos != value)
				{
					idBaseDatos = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdBaseDatos");
				}
			}
		}

		private string descripcion;
		[DataMember(Order = 20, Name="PriceDbDescription")]
		[EvilAttributes.ValidateMaxLength(60, "El largo no puede superar 60 caracteres.")]
		public string Descripcion
		{
			get { return descripcion; }
			set
			{
				if (descripcion != value)
				{
					descripcion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}

		private string moneda;
		[DataMember(Order = 30, Name="PriceDbCurrency")]
		[EvilAttributes.ValidateMaxLengthOrNull(5, Int32.MinValue, "El largo no puede superar 5 caracteres.")]
		public string Moneda
		{
			get { return moneda; }
			set
			{
				if (moneda != value)
				{
					moneda = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Moneda");
				}
			}
		}


		#region "PROPIEDADES COMPUESTAS"
		private string _NombreCompuesto = string.Empty;
		[DataMember(Order = 40, Name="readonly_PriceDbFullDescription")]
		public string NombreCompuesto
		{
			get
			{
				// Recomputed on every read, so a value given to the setter lasts only until the
				// next get; with Descripcion "Cemento" and code "B01" the result is "Cemento
				// [B01]".
				_NombreCompuesto = this.Descripcion + " [" + idBaseDatos + "]";
				return _NombreCompuesto;
			}
			set { _NombreCompuesto = value; }
		}

		#endregion

		public override bool Equals(object obj)
		{
			if (!(obj is MaestroPrecios))
				return false;
			else
				return (this.idBaseDatos.Equals(((MaestroPrecios)obj).IdBaseDatos));
		}

		public override int GetHashCode()
		{
			// Hashes only the field that Equals compares, so equal instances get equal hash codes.
			return getSHA1(this.idBaseDatos).GetHashCode();
		}

		public new MaestroPrecios Clone()
		{
			return (MaestroPrecios)GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			// The cast throws InvalidCastException for any other BusinessObject type; going
			// through the setters means only the fields that differ mark this object Modified.
			MaestroPrecios copy = (MaestroPrecios)objBO;
			this.IdBaseDatos = copy.IdBaseDatos;
			this.Descripcion = copy.Descripcion;
			this.Moneda = copy.Moneda;
		}
	}
}
