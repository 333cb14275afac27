using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Objeto de negocio BuCrmCuentasTipos generado automáticamente por CodeGenerator.
    /// </summary>
    [DataContract]
    public class CrmCuentasTipos : BusinessObject
    {
                #region Atributos internos de CrmCuentasTipos

		private long idcuentatipo;
		private string nombreinterno;
		private string valorinterno;
		private string nombre;
		private bool activo;
				#endregion

        #region Constructor de CrmCuentasTipos

        public CrmCuentasTipos()
        {
			
			idcuentatipo = 0;
			nombreinterno = string.Empty;
			valorinterno = string.Empty;
			nombre = string.Empty;
			// New account types start active.
			activo = true;
		}

        #endregion


		#region Atributos Publicos
		
	
		/// <summary>
		/// IdCuentaTipo is the sole identity for Equals and GetHashCode, and its setter is the only
		/// one that raises IsKeyChanged. With no Name on DataContract or DataMember, the class and
		/// property names are the serialized names, so renaming either changes the contract.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, @"El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdCuentaTipo
		{
			get { return idcuentatipo; }
			set
			{
				if (idcuentatipo != value)
				{
					idcuentatipo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdCuentaTipo");
				}
			}
		}
		
	
		[ValidateMaxLength(100, @"El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string NombreInterno
		{
			get { return nombreinterno; }
			set
			{
				if (nombreinterno != value)
				{
					nombreinterno = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "NombreInterno");
				}
			}
		}
		
	
		/// <summary>
		/// At most 3 characters, against 100 for the two names.
		/// </summary>
		[ValidateMaxLength(3, @"El largo no puede superar 3 caracteres.")]
		[DataMember]
		public string ValorInterno
		{
			get { return valorinterno; }
			set
			{
				if (valorinterno != value)
				{
					valorinterno = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ValorInterno");
				}
			}
		}
		
	
		[ValidateMaxLength(100, @"El largo no puede superar 100 caracteres.")]
		[DataMember]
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
		
	[DataMember]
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
		
        #endregion

        #region Override

		/// <summary>
		/// Devuelve si el objeto es Igual al que se pasa por parámetro
		/// </summary>
		/// <param name="obj">Objeto a comparar</param>
		/// <returns>isEqual</returns>
		public override bool Equals(object obj)
		{
			// Equal whenever IdCuentaTipo matches. Two records with id 4 but a different Nombre or
			// Activo compare equal.
			return (( obj is CrmCuentasTipos ) 
					&& ( idcuentatipo.Equals(((CrmCuentasTipos )obj).IdCuentaTipo))
					);
		}
		
		/// <summary>
		/// Devuelve el hashcode del objeto
		/// </summary>
		/// <returns>hashcode</returns>
		public override int GetHashCode()
		{
			return (idcuentatipo.ToString().GetHashCode()
					);
		}

        /// <summary>
        /// Realiza un clon del objeto actual
        /// </summary>
        /// <returns>CrmCuentasTipos</returns>
		public CrmCuentasTipos Clone()
        {
            return (CrmCuentasTipos) GetClone();
        }

		
	    /// <summary>
        /// Realiza la copia de los datos del objeto pasado como parámetro en el objeto actual
        /// </summary>
        /// <param name="objBO">Objeto a clonar</param>
        public override void Copy(BusinessObject objBO)
        {
			// Copy writes through the setters, so differing values mark this object Modified, and
			// a different IdCuentaTipo also raises IsKeyChanged. A wrong type throws at the cast.
			CrmCuentasTipos c = (CrmCuentasTipos)objBO;
			IdCuentaTipo = c.IdCuentaTipo;
			NombreInterno = c.NombreInterno;
			ValorInterno = c.ValorInterno;
			Nombre = c.Nombre;
			Activo = c.Activo;
        }

	/// <summary>
        /// Valida y Devuelve si el objeto es válido o no
        /// </summary>
        /// <returns>IsValid</returns>
        public override bool IsValid()
        {
            CleanExternalErrors();
            return base.IsValid();
        }

        #endregion
    }
}
