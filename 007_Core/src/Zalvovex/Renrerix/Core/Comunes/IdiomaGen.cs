/*
 * Stores a language's settings as a serializable business object: its code, a name and
 * description, a date format text, one-character decimal and thousands separators, and an active
 * flag. The Idioma code is the identity: Equals and GetHashCode use it, and changing it sets
 * IsKeyChanged. Every setter calls ChangePersistenceState only when the value actually changes,
 * and Copy goes through those setters.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Zalvovex.Renrerix.Core.Comunes
{
	[DataContract]
	public class IdiomaGen : BusinessObject
	{
		private String	idioma;
		private String nombre;
		private String descripcion;
		private String formatoFecha;
		private String puntoDecimal;
		private String puntoMillar;
		private bool idiomaActivo;


		/// <summary>
		/// Text fields start empty instead of null, so Equals and GetHashCode work on a fresh
		/// object; the language starts inactive.
		/// </summary>
		public IdiomaGen()
		{
			this.idioma = String.Empty;
			this.nombre = String.Empty;
			this.descripcion = String.Empty;
			this.formatoFecha = String.Empty;
			this.puntoDecimal = String.Empty;
			this.puntoMillar = String.Empty;
			this.idiomaActivo = false;
		}
		/// <summary>
		/// Assigns fields directly, so nothing is marked Modified.
		/// </summary>
		public IdiomaGen(String idioma, String nombre, String descripcion, String formatoFecha, String puntoDecimal, String puntoMillar, 
			bool idiomaActivo)
		{
			this.idioma = idioma;
			this.nombre = nombre;
			this.descripcion = descripcion;
			this.formatoFecha = formatoFecha;
			this.puntoDecimal = puntoDecimal;
			this.puntoMillar = puntoMillar;
			this.idiomaActivo = idiomaActivo;
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10,"El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public String Idioma
		{
			get{return this.idioma;}
			set
			{
				if(this.idioma != value)
				{
					this.idioma = value;
					this.IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Idioma");
				}
			}
		}
		
		[ValidateMaxLength(60,"El largo no puede superar 60 caracteres.")]
		[DataMember]
		public String Nombre
		{
			get{return this.nombre;}
			set
			{
				if(this.nombre != value)
				{
					this.nombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}

		[ValidateMaxLength(120,"El largo no puede superar 120 caracteres.")]
		[DataMember]
		public String Descripcion
		{
			get{return this.descripcion;}
			set
			{
				if(this.descripcion != value)
				{
					this.descripcion = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}
		[ValidateMaxLength(60,"El largo no puede superar 60 caracteres.")]
		[DataMember]
		public String FormatoFecha
		{
			get{return this.formatoFecha;}
			set
			{
				if(this.formatoFecha != value)
				{
					this.formatoFecha = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "FormatoFecha");
				}
			}
		}

		/// <summary>
		/// Both separators are limited to a single character, such as "," or ".".
		/// </summary>
		[ValidateMaxLength(1,"El largo no puede superar 1 caracteres.")]
		[DataMember]
		public String PuntoDecimal
		{
			get{return this.puntoDecimal;}
			set
			{
				if(this.puntoDecimal != value)
				{
					this.puntoDecimal = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PuntoDecimal");
				}
			}
		}

		[ValidateMaxLength(1,"El largo no puede superar 1 caracteres.")]
		[DataMember]
		public String PuntoMillar
		{
			get{return this.puntoMillar;}
			set
			{
				if(this.puntoMillar != value)
				{
					this.puntoMillar = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PuntoMillar");
				}
			}
		}

		[DataMember]
		public bool IdiomaActivo
		{
			get{return this.idiomaActivo;}
			set
			{
				if(this.idiomaActivo != value)
				{
					this.idiomaActivo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdiomaActivo");
				}
			}
		}

		public override bool Equals(Object obj)
		{
			// Ordinal, case-sensitive comparison of Idioma, so "es" and "ES" count as different
			// languages; a null idioma on this object throws NullReferenceException.
			return (obj is IdiomaGen && this.idioma.Equals(((IdiomaGen)obj).Idioma));
        }

		public override int GetHashCode() 
		{
			// Hashes the same code that Equals compares, so equal objects always share a hash.
			return this.idioma.GetHashCode();
        }

		public new IdiomaGen Clone()
		{
			return (IdiomaGen)GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			// objBO must be an IdiomaGen or the cast throws; assigning Idioma through its setter
			// sets IsKeyChanged when the code differs.
			IdiomaGen objIdiomaGen = (IdiomaGen)objBO;
			this.Idioma = objIdiomaGen.Idioma;
			this.Nombre = objIdiomaGen.Nombre;
			this.Descripcion = objIdiomaGen.Descripcion;
			this.FormatoFecha = objIdiomaGen.FormatoFecha;
			this.PuntoDecimal = objIdiomaGen.PuntoDecimal;
			this.PuntoMillar = objIdiomaGen.PuntoMillar;
			this.IdiomaActivo = objIdiomaGen.IdiomaActivo;
		}
	}
}
