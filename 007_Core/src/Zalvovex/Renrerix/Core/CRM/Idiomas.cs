/*
 * Represents a language record with id, code, name and an active flag as a serializable business
 * object. Setters record a Modified state only when the value changes, and the id setter also
 * raises IsKeyChanged. A computed display name joins name and code. Equality pairs the id with the
 * name.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Objeto de negocio Idiomas generado automáticamente por CodeGenerator.
    /// </summary>
    [DataContract]
    public class Idiomas : BusinessObject
    {
                #region Atributos internos de Idiomas

		private long idIdioma;
		private string codigo;
		private string nombre;
		private bool activo;
				
		private string _NombreCompuesto;
				#endregion

        #region Constructor de Idiomas

        public Idiomas()
        {
			
			idIdioma = 0;
			codigo = string.Empty;
			nombre = string.Empty;
			// New languages start active. The other fields start at zero or empty strings.
			activo = true;
		}

        /// <summary>
        /// Writes the fields directly, bypassing the setters, so building an object this way
        /// records no Modified state and leaves IsKeyChanged unset.
        /// </summary>
        public Idiomas(long idIdioma,string codigo,string nombre,bool activo)
        {
			this.idIdioma = idIdioma;
			this.codigo = codigo;
			this.nombre = nombre;
			this.activo = activo;
		}
        #endregion


		#region Atributos Publicos
		
	
		[ValidateRequired("El campo IdIdioma es obligatorio.")]
		[ValidateMaxLength(10, @"El largo del campo IdIdioma no puede superar 10 dígitos.")]
		[DataMember(Name = "LangueId", Order = 10)]
		public long IdIdioma
		{
			get { return idIdioma; }
			set
			{
				if (idIdioma != value)
				{
					idIdioma = value;
					// The id is the key part of this object, so changing it flags a key change as
					// well as Modified.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdIdioma");
				}
			}
		}
		
	
		[ValidateMaxLength(10, @"El largo del campo Codigo no puede superar 10 caracteres.")]
		[DataMember(Name = "Code", Order = 20)]
		public string Codigo
		{
			get { return codigo; }
			set
			{
				if (codigo != value)
				{
					codigo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}
		
	
		[ValidateRequired("El campo Nombre es obligatorio.")]
		[ValidateMaxLength(100, @"El largo del campo Nombre no puede superar 100 caracteres.")]
		[ValidateNotBlankString("El Nombre no puede quedar en blanco.")]
		[DataMember(Name = "Name", Order = 30)]
		public string Nombre
		{
			get { return nombre; }
			set
			{
				if (nombre != value)
				{
					nombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}
		
	
		[DataMember(Name = "Active", Order = 40)]
		public bool Activo
		{
			get { return activo; }
			set
			{
				if (activo != value)
				{
					activo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
				}
			}
		}
		
	        [DataMember]
		public string NombreCompuesto
		{
			// Recomputed on every read from Nombre and Codigo. For example, Nombre "Español" with
			// Codigo "es" yields "Español [es]". A value stored through the setter is therefore
			// replaced at the next read.
			get { _NombreCompuesto = Nombre + " [" + Codigo + "]" ;
				return _NombreCompuesto; }
			set { _NombreCompuesto = value; }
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
			// Compares the id and the name, the name with case-sensitive ordinal string equality.
			// Two records with the same id but differently cased names are unequal.
			return (( obj is Idiomas ) 
					&& ( idIdioma.Equals(((Idiomas )obj).IdIdioma))
					&& ( nombre.Equals(((Idiomas )obj).Nombre))
					);
		}
		
		/// <summary>
		/// Devuelve el hashcode del objeto
		/// </summary>
		/// <returns>hashcode</returns>
		public override int GetHashCode()
		{
			// Sums the id's string hash and the name's hash, consistent with Equals using both.
			return (idIdioma.ToString().GetHashCode()
					+ nombre.GetHashCode()
					);
		}

        /// <summary>
        /// Realiza un clon del objeto actual
        /// </summary>
        /// <returns>Idiomas</returns>
		public Idiomas Clone()
        {
            return (Idiomas) GetClone();
        }

		
	    /// <summary>
        /// Realiza la copia de los datos del objeto pasado como parámetro en el objeto actual
        /// </summary>
        /// <param name="objBO">Objeto a clonar</param>
        public override void Copy(BusinessObject objBO)
        {
			// Copies the four stored fields through their setters. NombreCompuesto is left out
			// because its getter rebuilds it from Nombre and Codigo.
			Idiomas c = (Idiomas)objBO;
			IdIdioma = c.IdIdioma;
			Codigo = c.Codigo;
			Nombre = c.Nombre;
			Activo = c.Activo;
        }

	
        #endregion
    }
}
