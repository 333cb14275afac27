using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Objeto de negocio BuCrmCuentasTagTipoValor generado automáticamente por CodeGenerator.
    /// </summary>
    [DataContract(Name = "CRMAccountValueTagType")]
    public class CrmCuentasTagTipoValor : BusinessObject
    {
                #region Atributos internos de CrmCuentasTagTipoValor

		private long codigo;
		private string entidad;
		private long idtagtipo;
		private long idtagvalor;
				#endregion

        #region Constructor de CrmCuentasTagTipoValor

        public CrmCuentasTagTipoValor()
        {
			
			codigo = 0;
			entidad = string.Empty;
			idtagtipo = 0;
			idtagvalor = 0;
		}

        #endregion


		#region Atributos Publicos
		
	
		/// <summary>
		/// Codigo alone is the identity. Equals and GetHashCode use only this field, and its setter
		/// is the only one that raises IsKeyChanged.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, @"El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long Codigo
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
		
	
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(100, @"El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string Entidad
		{
			get { return entidad; }
			set
			{
				if (entidad != value)
				{
					entidad = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
				}
			}
		}
		
	
		/// <summary>
		/// IdTagTipo and IdTagValor only mark the object Modified. Changing them does not alter
		/// equality.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, @"El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdTagTipo
		{
			get { return idtagtipo; }
			set
			{
				if (idtagtipo != value)
				{
					idtagtipo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
				}
			}
		}
		
	
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, @"El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdTagValor
		{
			get { return idtagvalor; }
			set
			{
				if (idtagvalor != value)
				{
					idtagvalor = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagValor");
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
			// Values with the same Codigo are equal even when Entidad, IdTagTipo or IdTagValor
			// differ. For example, Codigo 3 with IdTagValor 1 equals Codigo 3 with IdTagValor 2.
			return (( obj is CrmCuentasTagTipoValor ) 
					&& ( codigo.Equals(((CrmCuentasTagTipoValor )obj).Codigo))
					);
		}
		
		/// <summary>
		/// Devuelve el hashcode del objeto
		/// </summary>
		/// <returns>hashcode</returns>
		public override int GetHashCode()
		{
			// Hashes the decimal text of Codigo, the same single key Equals compares.
			return (codigo.ToString().GetHashCode()
					);
		}

        /// <summary>
        /// Realiza un clon del objeto actual
        /// </summary>
        /// <returns>CrmCuentasTagTipoValor</returns>
		public CrmCuentasTagTipoValor Clone()
        {
            return (CrmCuentasTagTipoValor) GetClone();
        }

		
	    /// <summary>
        /// Realiza la copia de los datos del objeto pasado como parámetro en el objeto actual
        /// </summary>
        /// <param name="objBO">Objeto a clonar</param>
        public override void Copy(BusinessObject objBO)
        {
			// Throws InvalidCastException for another BusinessObject type, and a null argument
			// fails on the first read. Each field is copied through its setter, so only differing
			// values mark the object Modified.
			CrmCuentasTagTipoValor c = (CrmCuentasTagTipoValor)objBO;
			Codigo = c.Codigo;
			Entidad = c.Entidad;
			IdTagTipo = c.IdTagTipo;
			IdTagValor = c.IdTagValor;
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
