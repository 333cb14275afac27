/*
 * Represents a dated text note written by a user on an activity, identified by the activity id and
 * note id. Setters record a modification only when the value changes, and the two id setters also
 * raise IsKeyChanged. Equals compares both ids. GetHashCode hashes a base-class SHA1 of the ids
 * joined as text. The user's display name travels with the note but is not part of Copy.
 */
#region using
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using System.Security.Cryptography;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;
#endregion

namespace Zalvovex.Renrerix.Core.CRM
{
	#region Clase CRMActividadNota
	[DataContract(Name= "CRMActivityNote")]
	public class CRMActividadNota : BusinessObject
	{

		#region Constructores
		public CRMActividadNota() 
		{
			this.idActividad= 0L;
			this.idNota= 0L;
			// Today's local calendar date at 00:00 is only relabelled as UTC; SpecifyKind does no
			// time zone conversion.
			this.fecha= DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
			this.usuario= string.Empty;
			this.nota= string.Empty;
			this.usuarioNombre= string.Empty;
		}
		
		/// <summary>
		/// Fills five fields directly without touching the persistence state; usuarioNombre stays
		/// null here, unlike the empty string set by the default constructor.
		/// </summary>
		public CRMActividadNota(long idActividad, long idNota, DateTime fecha, string usuario, string nota) 
		{
			this.idActividad= idActividad;
			this.idNota= idNota;
			this.fecha= fecha;
			this.usuario= usuario;
			this.nota = nota;
		}
		#endregion
		#region Atributos Privados 
		private long idActividad; 
		private long idNota; 
		private DateTime fecha; 
		private string usuario; 
		private string nota; 
		private string usuarioNombre; 

		#endregion
		#region Atributos Públicos 
		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")] 
		[DataMember (Name= "ActivityId", Order= 10)]
		public long IdActividad 
		{ 
			get { 
				return this.idActividad; 
			}
			set {
				if(this.idActividad != value) {
					this.idActividad = value;
					this.IsKeyChanged = true; 
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdActividad");
				}
			}
		}	

		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")] 
		[DataMember (Name= "NoteId", Order= 20)]
		public long IdNota 
		{ 
			get { 
				return this.idNota; 
			}
			set {
				if(this.idNota != value) {
					this.idNota = value;
					this.IsKeyChanged = true; 
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdNota");
				}
			}
		}	

		[DataMember (Name= "Date", Order= 30)]
		public DateTime Fecha
		{ 
			get { 
				return this.fecha; 
			}
			set {
				if(this.fecha != value) {
					this.fecha = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
				}
			}
		}	

		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")] 
		[DataMember (Name= "User", Order= 40)]
		public string Usuario 
		{ 
			get { 
				return this.usuario; 
			}
			set {
				if(this.usuario != value) {
					this.usuario = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
				}
			}
		}	

		/// <summary>
		/// The note text is required and may hold up to 30000 characters, far above the other text
		/// limits in these classes.
		/// </summary>
		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(30000, "El largo no puede superar 30000 caracteres.")] 
		[DataMember (Name= "Note", Order= 50)]
		public string Nota
		{ 
			get { 
				return this.nota; 
			}
			set {
				if(this.nota != value) {
					this.nota = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nota");
				}
			}
		}	

		/// <summary>
		/// Is not set by the constructors with arguments and is not transferred by Copy.
		/// </summary>
		[DataMember (Name= "UserName", Order= 60)]
		public string UsuarioNombre
		{ 
			get { 
				return this.usuarioNombre; 
			}
			set {
				if(this.usuarioNombre != value) {
					this.usuarioNombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioNombre");
				}
			}
		}

		#endregion

		#region Otros
		#region Equals
		public override bool Equals(object obj)
		{
			// Two notes are equal when both the activity id and the note id match; date, author
			// and text are ignored.
			return ( obj is CRMActividadNota && this.idActividad.Equals(((CRMActividadNota)obj).IdActividad) && this.idNota.Equals(((CRMActividadNota)obj).IdNota));
		}
		#endregion

		#region GetHashCode
		public override int GetHashCode()
		{
			// Joining the ids without a separator makes (1, 23) and (12, 3) hash the same string
			// "123".
			return this.getSHA1(this.idActividad.ToString() + this.idNota.ToString()).GetHashCode();
		}
		#endregion

		#region Clone

		public new CRMActividadNota Clone()
		{
			return (CRMActividadNota)this.GetClone();
		}

		#endregion

		#region Copy
		public override void Copy(BusinessObject objBO)
		{
			// UsuarioNombre is not copied, so the target keeps its previous display name.
			CRMActividadNota c = (CRMActividadNota) objBO;
			this.IdActividad = c.IdActividad;
			this.IdNota = c.IdNota;
			this.Fecha = c.Fecha;
			this.Usuario = c.Usuario;
			this.Nota = c.Nota;
		}
		#endregion


		#endregion
	}
	#endregion
}
