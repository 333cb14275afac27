/*
 * Grandchild record of a worker, holding a name, age and free text. Every setter assignment calls
 * ChangePersistenceState, even when the value is unchanged.
 */
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
	public class NietoTrabajador : BusinessObject
	{

		private string nombre;
		private int edad;
		private string otros;
		public NietoTrabajador()
		{
		}

		public string Nombre
		{
			get
			{
				return nombre;
			}
			set
			{
				nombre = value;
				this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
			}
		}

		public int Edad
		{
			get
			{
				return edad;
			}
			set
			{
				edad = value;
				this.ChangePersistenceState(PersistenceStateEnum.Modified, "Edad");
			}
		}

		public string Otros
		{
			get
			{
				return otros;
			}
			set
			{
				otros = value;
				this.ChangePersistenceState(PersistenceStateEnum.Modified, "Otros");
			}
		}


		/// <summary>
		/// Writes the three fields directly, so copying calls ChangePersistenceState for none of
		/// them.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			NietoTrabajador objCopyMe = (NietoTrabajador)objBO;

			this.nombre = objCopyMe.Nombre;
			this.edad = objCopyMe.Edad;
			this.otros = objCopyMe.Otros;
		}
	}
}
