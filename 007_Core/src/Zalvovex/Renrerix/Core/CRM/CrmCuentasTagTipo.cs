using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
    /// <summary>
    /// Objeto de negocio BuCrmCuentasTagTipo generado automáticamente por CodeGenerator.
    /// </summary>
    [DataContract(Name = "CRMAccountTagType")]
    public class CrmCuentasTagTipo : BusinessObject
    {
                #region Atributos internos de CrmCuentasTagTipo

		private long codigo;
		private string entidad;
		private long idtagtipo;
		private BusinessContainer<CrmCuentasTagTipoValor> tags;
				#endregion

        #region Constructor de CrmCuentasTagTipo

        public CrmCuentasTagTipo()
        {
			
			codigo = 0;
			entidad = string.Empty;
			idtagtipo = 0;
			// Tags starts as an empty container, not null.
			tags = new BusinessContainer<CrmCuentasTagTipoValor>();
		}

        #endregion


		#region Atributos Publicos
		
	
		/// <summary>
		/// Codigo is the only identity field. It alone drives Equals and GetHashCode, and its
		/// setter is the only one that raises IsKeyChanged. With no DataMember Name, the property
		/// name is the serialized name, so renaming a property changes the contract.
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
		
	/// <summary>
	/// The setter stores the given container as is, null included, and never changes the
	/// persistence state.
	/// </summary>
	[DataMember]
		public BusinessContainer<CrmCuentasTagTipoValor> Tags
		{
			get { return tags; }
			set
			{
				tags = value;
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
			return (( obj is CrmCuentasTagTipo ) 
					&& ( codigo.Equals(((CrmCuentasTagTipo )obj).Codigo))
					);
		}
		
		/// <summary>
		/// Devuelve el hashcode del objeto
		/// </summary>
		/// <returns>hashcode</returns>
		public override int GetHashCode()
		{
			return (codigo.ToString().GetHashCode()
					);
		}

        /// <summary>
        /// Realiza un clon del objeto actual
        /// </summary>
        /// <returns>CrmCuentasTagTipo</returns>
		public CrmCuentasTagTipo Clone()
        {
            return (CrmCuentasTagTipo) GetClone();
        }

		
	    /// <summary>
        /// Realiza la copia de los datos del objeto pasado como parámetro en el objeto actual
        /// </summary>
        /// <param name="objBO">Objeto a clonar</param>
        public override void Copy(BusinessObject objBO)
        {
			CrmCuentasTagTipo c = (CrmCuentasTagTipo)objBO;
			Codigo = c.Codigo;
			Entidad = c.Entidad;
			IdTagTipo = c.IdTagTipo;
			// Tags bypasses change tracking, so a copy where only the container differs leaves the
			// object's state as it was.
			Tags = c.Tags;
        }

	/// <summary>
        /// Valida y Devuelve si el objeto es válido o no
        /// </summary>
        /// <returns>IsValid</returns>
        public override bool IsValid()
        {
            // Runs CleanExternalErrors on every call, before the base check.
            CleanExternalErrors();
            return base.IsValid();
        }

        #endregion
    }
}
