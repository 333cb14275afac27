/*
 * Holds one purchase-order type (id, name, active flag) as a BusinessObject that reports changed
 * properties, and marks an id change separately through IsKeyChanged.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
namespace Zalvovex.Renrerix.Core.Almacenes
{
    public class PedidoDeCompraTipo : BusinessObject
    {
        private Int32 idPedidoTipo;
        private string nombre;
        private Boolean activo;

		/// <summary>
		/// Defaults: id 0, empty name, active.
		/// </summary>
		public PedidoDeCompraTipo() : this (0, string.Empty, true)
		{ }

		public PedidoDeCompraTipo(Int32 idPedidoTipo, string nombre, bool activo)
		{
			this.idPedidoTipo = idPedidoTipo;
			this.nombre = nombre;
			this.activo = activo;
		}

		[DataMember(Name="id", Order=10)]
		public Int32 Codigo
		{
			get { return idPedidoTipo; }
			set
			{
				if (idPedidoTipo != value)
				{
					idPedidoTipo = value;
					// Only the id setter raises IsKeyChanged, marking that the identity changed as
					// well as a value.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[DataMember(Name="name", Order=20)]
		public string Nombre
		{
			get { return nombre; }
			set
			{
				if (nombre != value)
				{
					nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Nombre");
				}
			}
		}

		[DataMember(Name="active", Order=30)]
		public Boolean Activo
		{
			get { return activo; }
			set
			{
				if (activo != value)
				{
					activo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"Activo");
				}
			}
		}
		/// <summary>
		/// Uses a direct cast, so another type throws InvalidCastException and null throws at the
		/// first field read; fields are written directly, so neither ChangePersistenceState nor
		/// IsKeyChanged is touched.
		/// </summary>
		public override void Copy(Renrerix.Core.BusinessObject objBO)
		{
			PedidoDeCompraTipo p = (PedidoDeCompraTipo)objBO;
			idPedidoTipo = p.idPedidoTipo;
			nombre = p.nombre;
			activo = p.activo;
		}

	}
}
