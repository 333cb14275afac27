/*
 * Holds one note attached to an account as a serializable business object. Each property setter
 * records a change with ChangePersistenceState only when the new value differs from the stored
 * one. Setters for the two identifier properties also raise IsKeyChanged. Equality and hashing
 * rest only on that identifier pair. Copy and IsValid plug into the shared BusinessObject
 * workflow.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Objeto de negocio BuCrmCuentasNotas generado automáticamente por CodeGenerator.
    /// </summary>
    [DataContract(Name = "CRMAccountNote", Namespace = "Core")]
    public class CrmCuentasNotas : BusinessObject
    {
                #region Atributos internos de CrmCuentasNotas

		/// <summary>
		/// Together with idnota, this forms the identity that Equals and GetHashCode compare.
		/// </summary>
		private long idcuenta;
		private long idnota;
		private DateTime fecha;
		private string usuario;
		private string nota;
				
		/// <summary>
		/// Serialized as UserName but not transferred by Copy, so a copied note keeps its own
		/// value.
		/// </summary>
		private string usuarioNombre;
				#endregion

        #region Constructor de CrmCuentasNotas

        public CrmCuentasNotas()
        {
			
			idcuenta = 0;
			idnota = 0;
			// DateTime.Today is local midnight, and SpecifyKind only relabels it as UTC without
			// shifting the clock. For example, local midnight of the current day becomes 00:00 of
			// that day marked UTC.
			fecha = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
			usuario = string.Empty;
			nota = string.Empty;
			usuarioNombre = string.Empty;
		}

        #endregion


		#region Atributos Publicos
		
	
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, @"El largo no puede superar 10 dígitos.")]
		[DataMember(Name = "AccountCode", Order = 10)]
		public long IdCuenta
		{
			get { return idcuenta; }
			set
			{
				// Assigning an equal value leaves the object untouched, so repeated or copied
				// assignments do not mark it Modified.
				if (idcuenta != value)
				{
					idcuenta = value;
					// Marks a change to part of the identity pair, on top of the ordinary Modified
					// state.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuenta");
				}
			}
		}
		
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, @"El largo no puede superar 10 dígitos.")]
		[DataMember(Name = "NoteCode", Order = 20)]
		public long IdNota
		{
			get { return idnota; }
			set
			{
				if (idnota != value)
				{
					idnota = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdNota");
				}
			}
		}
		
	
		[DataMember(Name = "Date", Order = 30)]
		public DateTime Fecha
		{
			get { return fecha; }
			set
			{
				if (fecha != value)
				{
					fecha = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Fecha");
				}
			}
		}
		
	
		[ValidateMaxLength(255, @"El largo no puede superar 255 caracteres.")]
		[DataMember(Name = "User", Order = 40)]
		public string Usuario
		{
			get { return usuario; }
			set
			{
				if (usuario != value)
				{
					usuario = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
				}
			}
		}
		
		/// <summary>
		/// Order 25 places Note between NoteCode (20) and Date (30) in the serialized contract,
		/// ahead of User.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(30000, @"El largo no puede superar 30000 caracteres.")]
		[DataMember(Name = "Note", Order = 25)]
		public string Nota
		{
			get { return nota; }
			set
			{
				if (nota != value)
				{
					nota = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Nota");
				}
			}
		}
		
	        [DataMember(Name = "UserName", Order = 50)]
		public string UsuarioNombre
		{
			get { return usuarioNombre; }
			set
			{
				if (usuarioNombre != value)
				{
					usuarioNombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "UsuarioNombre");
				}
			}
		}
        #endregion

        #region Override

		/// <summary>
		/// Devuelve si el objeto es Igual al que se pasa por parámetro
		/// </summary>
		/// <param name="obj">Objeto a comparar</param>
		/// <returns>isEqual</returns>
		public override bool Equals(object obj)
		{
			// Two notes with the same account and note ids compare equal even when their text,
			// date or user differ.
			return (( obj is CrmCuentasNotas ) 
					&& ( idcuenta.Equals(((CrmCuentasNotas )obj).IdCuenta))
					&& ( idnota.Equals(((CrmCuentasNotas )obj).IdNota))
					);
		}
		
		/// <summary>
		/// Devuelve el hashcode del objeto
		/// </summary>
		/// <returns>hashcode</returns>
		public override int GetHashCode()
		{
			// Adds the string hashes of both ids, matching Equals: equal id pairs always give
			// equal hashes.
			return (idcuenta.ToString().GetHashCode()
					+ idnota.ToString().GetHashCode()
					);
		}

        /// <summary>
        /// Realiza un clon del objeto actual
        /// </summary>
        /// <returns>CrmCuentasNotas</returns>
		public CrmCuentasNotas Clone()
        {
            return (CrmCuentasNotas) GetClone();
        }

		
	    /// <summary>
        /// Realiza la copia de los datos del objeto pasado como parámetro en el objeto actual
        /// </summary>
        /// <param name="objBO">Objeto a clonar</param>
        public override void Copy(BusinessObject objBO)
        {
			// A cast that throws if objBO is another BusinessObject type; the assignments below
			// then run through the setters, so only differing values mark this object Modified.
			CrmCuentasNotas c = (CrmCuentasNotas)objBO;
			IdCuenta = c.IdCuenta;
			IdNota = c.IdNota;
			Fecha = c.Fecha;
			Usuario = c.Usuario;
			Nota = c.Nota;
        }

	/// <summary>
        /// Valida y Devuelve si el objeto es válido o no
        /// </summary>
        /// <returns>IsValid</returns>
        public override bool IsValid()
        {
            // Clears errors added from outside before the attribute-based checks run, so the
            // result reflects only the current validation.
            CleanExternalErrors();
            return base.IsValid();
        }

        #endregion
    }
}
