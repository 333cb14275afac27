/*
 * Holds one tag-value record whose identity is the combination of Entidad, IdTagTipo and
 * IdTagValor, with Nombre as a non-identity field. Each setter acts only when the new value
 * differs, so assigning the current value leaves the persistence state untouched. Equals,
 * GetHashCode and Copy all work from these fields, with Copy going through the setters.
 */
using EvilAttributes;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
	[DataContract]
	public class TagTipoValor : BusinessObject
	{
		private string entidad;		private long idtagtipo;		private long idtagvalor;		private string nombre;
		/// <summary>
		/// Assigns the backing fields directly instead of the properties, so building an object
		/// records no change of persistence state.
		/// </summary>
		public TagTipoValor()
		{
			entidad=string.Empty;
			idtagtipo=0;
			idtagvalor=0;
			nombre=string.Empty;
		}

        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(100, "El largo no puede superar 100 dígitos.")]
		[DataMember]
		public string Entidad
		{
			get { return entidad; }
			set
			{
				if (entidad != value)
				{
					entidad=value;
                    // Changing Entidad alters the record's identity, so the key-changed flag is
                    // raised along with the Modified state.
                    IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
				}
			}
		}

        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdTagTipo
		{
			get { return idtagtipo; }
			set
			{
				if (idtagtipo != value)
				{
					idtagtipo=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
				}
			}
		}

        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdTagValor
		{
			get { return idtagvalor; }
			set
			{
				if (idtagvalor != value)
				{
					idtagvalor=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagValor");
				}
			}
		}

        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(30, "El largo no puede superar 30 caracteres.")]
		[DataMember]
		public string Nombre
		{
			get { return nombre; }
			set
			{
				if (nombre != value)
				{
					nombre=value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}
		
		#region Metodos Publicos
		public override bool Equals(object obj)
		{
			if (!(obj is TagTipoValor)) return false;

			// Nombre is left out, so two records that differ only in Nombre compare as equal.
			return (entidad).Equals(((TagTipoValor)obj).entidad) && (idtagtipo).Equals(((TagTipoValor)obj).idtagtipo) && (idtagvalor).Equals(((TagTipoValor)obj).idtagvalor);
		}

		public override int GetHashCode()
		{
				// Concatenates the three key fields into one string and hashes it: Entidad "X",
				// IdTagTipo 4 and IdTagValor 7 give "X47".
				return (entidad+idtagtipo+idtagvalor).GetHashCode();

		}

		public TagTipoValor Clone()
		{
			return (TagTipoValor)GetClone();
		}
		
		/// <summary>
		/// The cast throws InvalidCastException for any other BusinessObject subtype. Each
		/// assignment goes through its setter, so only the fields whose values differ are marked
		/// Modified.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
            TagTipoValor value = (TagTipoValor)objBO;
			this.Entidad = value.Entidad;
			this.IdTagTipo = value.IdTagTipo;
			this.IdTagValor = value.IdTagValor;
			this.Nombre = value.Nombre;
		}

	    #endregion Metodos Publicos

	}
}
