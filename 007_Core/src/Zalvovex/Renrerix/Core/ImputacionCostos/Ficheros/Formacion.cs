/*
 * Training catalogue entry with an integer code and a description of up to 100 characters, stored
 * as a change-tracked business object. Setters write only on a real change; the code setter also
 * raises IsKeyChanged, and the code alone defines equality and the hash.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
	[DataContractAttribute]
	public class Formacion : BusinessObject
	{
		#region Campos

		private int codigo;
		private string descripcion;

		#endregion

		/// <summary>
		/// Starts with code 0 and an empty description, before any change is recorded.
		/// </summary>
		public Formacion()
		{
			this.codigo = 0;
			this.descripcion = string.Empty;
		}

		public Formacion(int codigo, string descripcion)
		{
			this.codigo = codigo;
			this.descripcion = descripcion;
		}

		/// <summary>
		/// Codigo de la formacion.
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
		/// Descripcion de la formacion.
		/// </summary>
		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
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
		/// Any other field is ignored; null or a non-Formacion argument gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Formacion)
				return codigo.Equals(((Formacion)obj).Codigo);
			return false;
		}

		public override int GetHashCode()
		{
			// Hashes the decimal text of the code, so Formacion objects with equal codes hash
			// alike, consistent with Equals.
			return codigo.ToString().GetHashCode();
		}

		public Formacion Clone()
		{
			return (Formacion)GetClone();
		}

		/// <summary>
		/// objBO must be a Formacion. Assigning through the setters marks only the values that
		/// differ, and a new code sets IsKeyChanged.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			Formacion objCopyMe = (Formacion)objBO;
			this.Codigo = objCopyMe.Codigo;
			this.Descripcion = objCopyMe.Descripcion;
		}
	}
}
