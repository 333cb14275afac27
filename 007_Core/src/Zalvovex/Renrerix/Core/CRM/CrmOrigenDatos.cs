/*
 * Holds a record with a numeric key Codigo, a name and an active flag, serialised by data contract
 * and tracked through its BusinessObject base. Setters act only when the value changes and report
 * the property name to ChangePersistenceState. Codigo also raises IsKeyChanged.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
	[DataContract]
	public class CrmOrigenDatos : BusinessObject
	{
		private long		codigo;
		private string		nombre;
		private Boolean		activo;
		 
		public CrmOrigenDatos() : base()
		{
			codigo = 0;
			nombre = string.Empty;
			// New records start with key 0, an empty name and active; these field assignments
			// bypass the setters and report nothing.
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
			return obj is CrmOrigenDatos && this.codigo.Equals(((CrmOrigenDatos)obj).Codigo);
		}

		public override int GetHashCode()
		{
			return this.codigo.ToString().GetHashCode();
		}

		public CrmOrigenDatos Clone()
		{
			return (CrmOrigenDatos)GetClone();
		}
		public override void Copy(BusinessObject objBO)
		{
			CrmOrigenDatos objClone = (CrmOrigenDatos)objBO;
			this.Codigo = objClone.Codigo;
			this.Nombre = objClone.Nombre;
			this.Activo = objClone.Activo;
		}
		
		/// <summary>
		/// External errors are cleared before the base check runs, so the result is whatever
		/// base.IsValid reports afterwards.
		/// </summary>
		public override bool IsValid()
		{
			CleanExternalErrors();
			return base.IsValid();
		}
	}
}
