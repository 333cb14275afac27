/*
 * Course catalogue entry with an integer code and a description, tracked as a business object
 * whose identity is the code alone. Setters record a change only when the value differs, and the
 * code setter also raises IsKeyChanged.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
	[DataContractAttribute]
	public class Curso : BusinessObject
	{
		#region Campos

		private int codigo;
		private string descripcion;
		#endregion

		private string _NombreCompuesto = string.Empty;


		public Curso()
		{
			this.codigo = 0;
			this.descripcion = string.Empty;
		}

		public Curso(int codigo, string descripcion)
		{
			this.codigo = codigo;
			this.descripcion = descripcion;
		}

		/// <summary>
		/// Codigo del curso.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
		[DataMemberAttribute]
		public int Codigo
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

		/// <summary>
		/// Descripcion del curso.
		/// </summary>
		[ValidateMaxLength(40, "El largo no puede superar 40 caracteres.")]
		[DataMemberAttribute]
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

		/// <summary>
		/// Rebuilt on each read; for example, Descripcion "Soldadura" with Codigo 12 gives
		/// "Soldadura [12]", so a value assigned through the setter is replaced at the next read.
		/// </summary>
		[DataMemberAttribute]
		public string NombreCompuesto
		{
			get
			{
				this._NombreCompuesto = this.Descripcion + " [" + this.Codigo + "]";
				return this._NombreCompuesto;
			}
			set
			{
				this._NombreCompuesto = value;
			}
		}
		/// <summary>
		/// Equality and the hash both depend only on codigo, the hash through its decimal text, so
		/// equal codes always give equal hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Curso)
				return codigo.Equals(((Curso)obj).Codigo);
			return false;
		}

		public override int GetHashCode()
		{
			return codigo.ToString().GetHashCode();
		}

		public Curso Clone()
		{
			return (Curso)GetClone();
		}

		/// <summary>
		/// objBO must be a Curso. Copying through the setters marks only the values that differ.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			Curso objCopyMe = (Curso)objBO;
			this.Codigo = objCopyMe.Codigo;
			this.Descripcion = objCopyMe.Descripcion;

		}

	}
}
