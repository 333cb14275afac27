/*
 * Holds a record keyed by the pair CodigoClase and Codigo, with a name and an active flag,
 * serialised by data contract and tracked through its BusinessObject base. Setters act only on a
 * real change and report the property name to ChangePersistenceState. Both key setters also raise
 * IsKeyChanged. Equals and GetHashCode both use the two key parts.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
	[DataContract]
	public class CrmContactosClase1Sub : BusinessObject
	{
		private long		codigoClase;
		private long		codigo;
		private string		nombre;
		private Boolean		activo;
		 
		public CrmContactosClase1Sub() : base()
		{
			codigoClase = 0;
			codigo = 0;
			nombre = string.Empty;
			activo = true;
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long CodigoClase
		{
	    	get { return this.codigoClase; }
	    	set
	    	{ 
				if (this.codigoClase != value) 
				{
	        		this.codigoClase = value;
	        		IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodigoClase");
				}
	    	}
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
			// Both key parts must match; a null or other-typed obj fails the is test and returns
			// false.
			return obj is CrmContactosClase1Sub && this.codigo.Equals(((CrmContactosClase1Sub)obj).Codigo) && this.codigoClase.Equals(((CrmContactosClase1Sub)obj).CodigoClase);
		}

		public override int GetHashCode()
		{
			// Sums the string hashes of the two keys, so swapped pairs such as (1, 2) and (2, 1)
			// share a hash while Equals still tells them apart.
			return this.codigo.ToString().GetHashCode() + this.codigoClase.ToString().GetHashCode();
		}

		public CrmContactosClase1Sub Clone()
		{
			return (CrmContactosClase1Sub)GetClone();
		}
		/// <summary>
		/// Copies the key parts first and then the data, each through its setter, so changes are
		/// tracked as if they were set by hand.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			CrmContactosClase1Sub objClone = (CrmContactosClase1Sub)objBO;
			this.CodigoClase = objClone.CodigoClase;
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
