/*
 * Holds a record with a numeric key Codigo, a name and an active flag; it is serialised by data
 * contract and tracked for persistence through its BusinessObject base. Each setter acts only when
 * the new value differs. It then stores the value and passes the property name to
 * ChangePersistenceState, and Codigo also raises IsKeyChanged. Equality and hashing rest on Codigo
 * alone.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
	[DataContract]
	public class CrmContactosClase1 : BusinessObject
	{
		private long		codigo;
		private string		nombre;
		private Boolean		activo;
		 
		/// <summary>
		/// New instances start with key 0, an empty name and Activo true; these are field
		/// assignments, so construction reports no change.
		/// </summary>
		public CrmContactosClase1() : base()
		{
			codigo = 0;
			nombre = string.Empty;
			activo = true;
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long Codigo
		{
	    	get { return this.codigo; }
	    	set
	    	{ 
				if (this.codigo != value) 
				{
	        		this.codigo = value;
	        		IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
	    	}
		}

		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string Nombre
		{
	    	get { return this.nombre; }
	    	set
	    	{ 
				if (this.nombre != value) 
				{
	        		this.nombre = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
	    	}
		}

		[DataMember]
		public Boolean Activo
		{
	    	get { return this.activo; }
	    	set
	    	{ 
				if (this.activo != value) 
				{
	        		this.activo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
				}
	    	}
		}

		public override bool Equals(object obj)
		{
			return obj is CrmContactosClase1 && this.codigo.Equals(((CrmContactosClase1)obj).Codigo);
		}

		public override int GetHashCode()
		{
			// Hashing the decimal string of codigo gives equal keys equal hashes, matching Equals;
			// for example, 42 hashes as "42".
			return this.codigo.ToString().GetHashCode();
		}

		public CrmContactosClase1 Clone()
		{
			return (CrmContactosClase1)GetClone();
		}
		/// <summary>
		/// Assigns through the public setters, so any field that differs marks this object Modified
		/// and a new Codigo sets IsKeyChanged; a source of another type fails at the cast.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			CrmContactosClase1 objClone = (CrmContactosClase1)objBO;
			this.Codigo = objClone.Codigo;
			this.Nombre = objClone.Nombre;
			this.Activo = objClone.Activo;
		}
		
		public override bool IsValid()
		{
			CleanExternalErrors();
			return base.IsValid();
		}
	}
}
