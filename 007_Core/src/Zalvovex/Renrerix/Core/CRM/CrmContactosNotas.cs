/*
 * Holds a note record keyed by IdContacto and IdNota, with a date, a user, the note text and a
 * user display name. Setters skip equal values. Otherwise they store the value and report the
 * property to ChangePersistenceState, and the two key setters also raise IsKeyChanged. Equality
 * and hashing use both key parts.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
	[DataContract]
	public class CrmContactosNotas : BusinessObject
	{
		private long		idContacto;
		private long		idNota;
		private DateTime	fecha;
		private string		usuario;
		private string		nota;
		private string		usuarioNombre;
		 
		public CrmContactosNotas() : base()
		{
			idContacto = 0;
			idNota = 0;
			// DateTime.Today is the local calendar date at midnight; SpecifyKind only relabels it
			// as UTC, without shifting the clock value.
			fecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
			usuario = string.Empty;
			nota = string.Empty;
		    usuarioNombre = string.Empty;
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdContacto
		{
	    	get { return this.idContacto; }
	    	set
	    	{ 
				if (this.idContacto != value) 
				{
	        		this.idContacto = value;
	        		IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdContacto");
				}
	    	}
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdNota
		{
	    	get { return this.idNota; }
	    	set
	    	{ 
				if (this.idNota != value) 
				{
	        		this.idNota = value;
	        		IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdNota");
				}
	    	}
		}

		[DataMember]
		public DateTime Fecha
		{
	    	get { return this.fecha; }
	    	set
	    	{ 
				// DateTime inequality compares ticks and ignores Kind, so assigning the same
				// instant with another Kind neither stores it nor marks the object Modified.
				if (this.fecha != value) 
				{
	        		this.fecha = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
				}
	    	}
		}

		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string Usuario
		{
	    	get { return this.usuario; }
	    	set
	    	{ 
				if (this.usuario != value) 
				{
	        		this.usuario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
				}
	    	}
		}

		/// <summary>
		/// Nota is the only required text field here, capped at 30000 characters by the attribute.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(30000, "El largo no puede superar 30000 caracteres.")]
		[DataMember]
		public string Nota
		{
	    	get { return this.nota; }
	    	set
	    	{ 
				if (this.nota != value) 
				{
	        		this.nota = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Nota");
				}
	    	}
		}

		[DataMember]
		public string UsuarioNombre
		{
			get { return this.usuarioNombre; }
			set
			{
				if (this.usuarioNombre != value) 
				{
					this.usuarioNombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioNombre");
				}
			}
		}

		public override bool Equals(object obj)
		{
			return obj is CrmContactosNotas && this.idContacto.Equals(((CrmContactosNotas)obj).IdContacto) && this.idNota.Equals(((CrmContactosNotas)obj).IdNota);
		}

		public override int GetHashCode()
		{
			// Adds the hashes of both keys' decimal strings; equal pairs give equal sums,
			// consistent with Equals.
			return this.idContacto.ToString().GetHashCode() + this.idNota.ToString().GetHashCode();
		}

		public CrmContactosNotas Clone()
		{
			return (CrmContactosNotas)GetClone();
		}
		/// <summary>
		/// Copies through the setters, so each field that differs from the source is reported as
		/// Modified; a source of another type fails at the cast.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			CrmContactosNotas objClone = (CrmContactosNotas)objBO;
			this.IdContacto = objClone.IdContacto;
			this.IdNota = objClone.IdNota;
			this.Fecha = objClone.Fecha;
			this.Usuario = objClone.Usuario;
			this.Nota = objClone.Nota;
		}
		
		public override bool IsValid()
		{
			CleanExternalErrors();
			return base.IsValid();
		}
	}
}
