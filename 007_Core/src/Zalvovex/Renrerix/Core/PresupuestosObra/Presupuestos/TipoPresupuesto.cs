/*
 * TipoPresupuesto is a serializable record identified by a single Codigo, with a description and
 * three boolean flags. Its setters call ChangePersistenceState only when the value differs, and
 * the Codigo setter also sets IsKeyChanged. Equals and GetHashCode rely on Codigo alone.
 */
using System;
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
	/// <summary>
	/// With no Name given, the data contract takes the class name TipoPresupuesto.
	/// </summary>
	[global::System.Runtime.Serialization.DataContractAttribute()]
	public class TipoPresupuesto : BusinessObject
	{
		private string codigo;
		private string descripcion;
		private bool pordefecto;
		private bool controlcosto;
		private bool certificacion;

        private string _NombreCompuesto = string.Empty;

		public TipoPresupuesto()
		{
			codigo = string.Empty;
			descripcion = string.Empty;
			pordefecto = false;
			controlcosto = false;
			certificacion = false;
		}

		/// <summary>
		/// Writes fields directly, bypassing the setters, so no change is reported and IsKeyChanged
		/// is left as it is.
		/// </summary>
		public TipoPresupuesto(string codigo, string descripcion, bool pordefecto, bool controlcosto, bool certificacion)
		{
			this.codigo = codigo;
			this.descripcion = descripcion;
			this.pordefecto = pordefecto;
			this.controlcosto = controlcosto;
			this.certificacion = certificacion;
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		public string Codigo
		{
			get { return codigo; }
			set
			{
				if (codigo != value)
				{
					codigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public bool PorDefecto
		{
			get { return pordefecto; }
			set
			{
				if (pordefecto != value)
				{
					pordefecto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PorDefecto");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public bool ControlCosto
		{
			get { return controlcosto; }
			set
			{
				if (controlcosto != value)
				{
					controlcosto = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ControlCosto");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		public bool Certificacion
		{
			get { return certificacion; }
			set
			{
				if (certificacion != value)
				{
					certificacion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Certificacion");
				}
			}
		}

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NombreCompuesto
        {
            set
            {
                _NombreCompuesto = value;
            }
            get
            {
                // Rebuilt from Descripcion and Codigo on every read, for example "Base [01]", so a
                // value assigned through the setter is replaced on the next read.
                _NombreCompuesto = Descripcion + " [" + Codigo + "]";
                return _NombreCompuesto;
            }
        }

		/// <summary>
		/// Equality and the hash code use only Codigo, compared ordinally and case-sensitively. Two
		/// types with the same code but different descriptions or flags are therefore equal, and
		/// codigo must be non-null on this instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj is TipoPresupuesto
						&& codigo.Equals(((TipoPresupuesto)obj).Codigo)	);
		}

		public override int GetHashCode()
		{
			return codigo.GetHashCode();
		}

		/// <summary>
		/// Returns the result of GetClone cast to TipoPresupuesto.
		/// </summary>
		public TipoPresupuesto Clone()
		{
			return (TipoPresupuesto)GetClone();
		}

		/// <summary>
		/// Copies through the setters, so each differing value reports a modification and a new
		/// Codigo sets IsKeyChanged. An argument that is not a TipoPresupuesto fails the cast.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			TipoPresupuesto c = (TipoPresupuesto)objBO;
			this.Codigo = c.Codigo;
			this.Descripcion = c.Descripcion;
			this.PorDefecto = c.PorDefecto;
			this.ControlCosto = c.ControlCosto;
			this.Certificacion = c.Certificacion;

		}
	}
}
