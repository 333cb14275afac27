/*
 * Family-situation catalogue entry with an integer code and a description, kept as a
 * change-tracked business object. Setters act only on a real change; the code setter also raises
 * IsKeyChanged, and the code by itself drives Equals and GetHashCode.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
	[DataContractAttribute]
	public class SituacionFamiliar : BusinessObject
	{
		#region Campos

		private int codigo;
		private string descripcion;

		#endregion

		public SituacionFamiliar()
		{
			this.codigo = 0;
			this.descripcion = string.Empty;
		}

		public SituacionFamiliar(int codigo, string descripcion)
		{
			this.codigo = codigo;
			this.descripcion = descripcion;
		}

		/// <summary>
		/// Codigo de la situacion familiar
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
					// Marks the key as changed so code outside this class can tell a new identity
					// from a plain edit; the description setter never does this.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		/// <summary>
		/// Descripcion de la situacion familiar.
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
		/// Matches on codigo only; null or an object of another type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is SituacionFamiliar)
				return codigo.Equals(((SituacionFamiliar)obj).Codigo);
			return false;
		}

		public override int GetHashCode()
		{
			// Uses the code's decimal text, so code 3 hashes like any other entry with code 3, as
			// Equals requires.
			return codigo.ToString().GetHashCode();
		}

		public SituacionFamiliar Clone()
		{
			return (SituacionFamiliar)GetClone();
		}

		/// <summary>
		/// objBO must be a SituacionFamiliar, or the cast throws. Only differing values end up
		/// marked Modified.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			SituacionFamiliar objCopyMe = (SituacionFamiliar)objBO;
			this.Codigo = objCopyMe.Codigo;
			this.Descripcion = objCopyMe.Descripcion;
		}
	}
}
