/*
 * Child record of a worker, with a name, age, studies, monthly amount and a list of grandchildren.
 * It carries no data contract and no identity override.
 */
using System.Collections.Generic;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros
{
	public class HijoTrabajador : BusinessObject
	{
		private string nombre;
		private int edad;
		private string estudios;
		private decimal mensualidad;

		public List<NietoTrabajador> Nietos { get; set; }

		public HijoTrabajador()
		{
		}

		public string Nombre
		{
			get
			{
				return nombre;
			}
			// Unlike the catalogue classes, these setters record Modified on every assignment,
			// even when the value is unchanged.
			set
			{
                nombre = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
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
                ChangePersistenceState(PersistenceStateEnum.Modified, "Edad");
			}
		}

		public string Estudios
		{
			get
			{
				return estudios;
			}
			set
			{
                estudios = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Estudios");
			}
		}

		public decimal Mensualidad
		{
			get
			{
				return mensualidad;
			}
			set
			{
                mensualidad = value;
                ChangePersistenceState(PersistenceStateEnum.Modified, "Mensualidad");
			}
		}

		/// <summary>
		/// Name, age and monthly amount are written to the fields directly, so only Estudios, which
		/// goes through its setter, calls ChangePersistenceState.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			HijoTrabajador objCopyMe = (HijoTrabajador)objBO;

			this.nombre = objCopyMe.Nombre;
			this.edad = objCopyMe.Edad;
			this.Estudios = objCopyMe.Estudios;
			this.mensualidad = objCopyMe.Mensualidad;
		}
	}
}
