/*
 * Holds one planning calendar record: an id, a name, a description, a principal flag, and for each
 * of the seven weekdays an enabled flag plus two start/end time pairs, T1 and T2. Every public
 * setter compares the new value with the stored one. Only on a real change does it store the value
 * and report the property name to the inherited ChangePersistenceState as Modified, and the
 * IdCalendario setter also sets IsKeyChanged. Both constructors write the fields directly, so
 * building an object records no changes, while Copy goes through the setters and marks each
 * property that differs. Equality and hashing depend only on IdCalendario.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PlanificacionObra.Gantt
{
	/// <summary>
	/// DataContract serialization writes the contract name PlanningCalendars in namespace Core, not
	/// the class name. Renaming the class therefore leaves the serialized shape as it is, but
	/// changing these strings alters it.
	/// </summary>
	[DataContract(Namespace = "Core", Name = "PlanningCalendars")]
	public class PlanningCalendarios : BusinessObject
	{

		/// <summary>
		/// This is the only field that Equals and GetHashCode read. Changing it through the
		/// property also raises IsKeyChanged.
		/// </summary>
		private long idCalendario;
		private string nombre;
		private string descripcion;
		/// <summary>
		/// The flag is only stored and tracked here; nothing in this class compares it with other
		/// calendars.
		/// </summary>
		private bool principal;

		/// <summary>
		/// Each weekday block has the same shape: a bool saying whether the day is included, then
		/// two intervals, T1 from DesdeT1 to HastaT1 and T2 from DesdeT2 to HastaT2. No code here
		/// checks that a Desde value comes before its Hasta, or that T1 ends before T2 begins.
		/// </summary>
		private bool lunes;
		private TimeSpan lunesDesdeT1;
		private TimeSpan lunesHastaT1;
		private TimeSpan lunesDesdeT2;
		private TimeSpan lunesHastaT2;

		private bool martes;
		private TimeSpan martesDesdeT1;
		private TimeSpan martesHastaT1;
		private TimeSpan martesDesdeT2;
		private TimeSpan martesHastaT2;

		private bool miercoles;
		private TimeSpan miercolesDesdeT1;
		private TimeSpan miercolesHastaT1;
		private TimeSpan miercolesDesdeT2;
		private TimeSpan miercolesHastaT2;

		private bool jueves;
		private TimeSpan juevesDesdeT1;
		private TimeSpan juevesHastaT1;
		private TimeSpan juevesDesdeT2;
		private TimeSpan juevesHastaT2;

		private bool viernes;
		private TimeSpan viernesDesdeT1;
		private TimeSpan viernesHastaT1;
		private TimeSpan viernesDesdeT2;
		private TimeSpan viernesHastaT2;

		private bool sabado;
		private TimeSpan sabadoDesdeT1;
		private TimeSpan sabadoHastaT1;
		private TimeSpan sabadoDesdeT2;
		private TimeSpan sabadoHastaT2;

		private bool domingo;
		private TimeSpan domingoDesdeT1;
		private TimeSpan domingoHastaT1;
		private TimeSpan domingoDesdeT2;
		private TimeSpan domingoHastaT2;

		/// <summary>
		/// Starts with id 0, empty strings, every day disabled and every time set to
		/// DateUtil.TimeMinValue. It assigns fields rather than properties, so
		/// ChangePersistenceState is not called during construction.
		/// </summary>
		public PlanningCalendarios()
		{
			// Two instances that still carry id 0 compare equal through Equals, so unsaved records
			// cannot be told apart by equality or in hash-based collections.
			this.idCalendario = 0;
			this.nombre = String.Empty;
			this.descripcion = String.Empty;
			this.principal = false;

			this.lunes = false;
			this.lunesDesdeT1 = DateUtil.TimeMinValue;
			this.lunesHastaT1 = DateUtil.TimeMinValue;
			this.lunesDesdeT2 = DateUtil.TimeMinValue;
			this.lunesHastaT2 = DateUtil.TimeMinValue;

			this.martes = false;
			this.martesDesdeT1 = DateUtil.TimeMinValue;
			this.martesHastaT1 = DateUtil.TimeMinValue;
			this.martesDesdeT2 = DateUtil.TimeMinValue;
			this.martesHastaT2 = DateUtil.TimeMinValue;

			this.miercoles = false;
			this.miercolesDesdeT1 = DateUtil.TimeMinValue;
			this.miercolesHastaT1 = DateUtil.TimeMinValue;
			this.miercolesDesdeT2 = DateUtil.TimeMinValue;
			this.miercolesHastaT2 = DateUtil.TimeMinValue;

			this.jueves = false;
			this.juevesDesdeT1 = DateUtil.TimeMinValue;
			this.juevesHastaT1 = DateUtil.TimeMinValue;
			this.juevesDesdeT2 = DateUtil.TimeMinValue;
			this.juevesHastaT2 = DateUtil.TimeMinValue;

			this.viernes = false;
			this.viernesDesdeT1 = DateUtil.TimeMinValue;
			this.viernesHastaT1 = DateUtil.TimeMinValue;
			this.viernesDesdeT2 = DateUtil.TimeMinValue;
			this.viernesHastaT2 = DateUtil.TimeMinValue;

			this.sabado = false;
			this.sabadoDesdeT1 = DateUtil.TimeMinValue;
			this.sabadoHastaT1 = DateUtil.TimeMinValue;
			this.sabadoDesdeT2 = DateUtil.TimeMinValue;
			this.sabadoHastaT2 = DateUtil.TimeMinValue;

			this.domingo = false;
			this.domingoDesdeT1 = DateUtil.TimeMinValue;
			this.domingoHastaT1 = DateUtil.TimeMinValue;
			this.domingoDesdeT2 = DateUtil.TimeMinValue;
			this.domingoHastaT2 = DateUtil.TimeMinValue;
		}

		/// <summary>
		/// Fills all 39 fields from 39 positional arguments (4 header values plus 5 per day for 7
		/// days). Values are stored as given with no checks, so nombre and descripcion may end up
		/// null even though the default constructor uses empty strings. Because the setters are
		/// bypassed, this constructor reports no persistence change and does not touch
		/// IsKeyChanged.
		/// </summary>
		public PlanningCalendarios(long idCalendario, string nombre, string descripcion, bool principal,
		 bool lunes, TimeSpan lunesDesdeT1, TimeSpan lunesHastaT1, TimeSpan lunesDesdeT2, TimeSpan lunesHastaT2,
		 bool martes, TimeSpan martesDesdeT1, TimeSpan mastesHastaT1, TimeSpan mastesDesdeT2, TimeSpan mastesHastaT2,
		 bool miercoles, TimeSpan miercolesDesdeT1, TimeSpan miercolesHastaT1, TimeSpan miercolesDesdeT2, TimeSpan miercolesHastaT2,
		 bool jueves, TimeSpan juevesDesdeT1, TimeSpan juevesHastaT1, TimeSpan juevesDesdeT2, TimeSpan juevesHastaT2,
		 bool viernes, TimeSpan viernesDesdeT1, TimeSpan viernesHastaT1, TimeSpan viernesDesdeT2, TimeSpan viernesHastaT2,
		 bool sabado, TimeSpan sabadoDesdeT1, TimeSpan sabadoHastaT1, TimeSpan sabadoDesdeT2, TimeSpan sabadoHastaT2,
		 bool domingo, TimeSpan domingoDesdeT1, TimeSpan domingoHastaT1, TimeSpan domingoDesdeT2, TimeSpan domingoHastaT2)
		{
			this.idCalendario = idCalendario;
			this.nombre = nombre;
			this.descripcion = descripcion;
			this.principal = principal;

			this.lunes = lunes;
			this.lunesDesdeT1 = lunesDesdeT1;
			this.lunesHastaT1 = lunesHastaT1;
			this.lunesDesdeT2 = lunesDesdeT2;
			this.lunesHastaT2 = lunesHastaT2;
			this.martes = martes;
			this.martesDesdeT1 = martesDesdeT1;
			// The mastes parameters feed the martes fields. Arguments are matched only by
			// position, so callers must pass the Tuesday times in this slot order.
			this.martesHastaT1 = mastesHastaT1;
			this.martesDesdeT2 = mastesDesdeT2;
			this.martesHastaT2 = mastesHastaT2;

			this.miercoles = miercoles;
			this.miercolesDesdeT1 = miercolesDesdeT1;
			this.miercolesHastaT1 = miercolesHastaT1;
			this.miercolesDesdeT2 = miercolesDesdeT2;
			this.miercolesHastaT2 = miercolesHastaT2;

			this.jueves = jueves;
			this.juevesDesdeT1 = juevesDesdeT1;
			this.juevesHastaT1 = juevesHastaT1;
			this.juevesDesdeT2 = juevesDesdeT2;
			this.juevesHastaT2 = juevesHastaT2;

			this.viernes = viernes;
			this.viernesDesdeT1 = viernesDesdeT1;
			this.viernesHastaT1 = viernesHastaT1;
			this.viernesDesdeT2 = viernesDesdeT2;
			this.viernesHastaT2 = viernesHastaT2;
			this.sabado = sabado;
			this.sabadoDesdeT1 = sabadoDesdeT1;
			this.sabadoHastaT1 = sabadoHastaT1;
			this.sabadoDesdeT2 = sabadoDesdeT2;
			this.sabadoHastaT2 = sabadoHastaT2;

			this.domingo = domingo;
			this.domingoDesdeT1 = domingoDesdeT1;
			this.domingoHastaT1 = domingoHastaT1;
			this.domingoDesdeT2 = domingoDesdeT2;
			this.domingoHastaT2 = domingoHastaT2;
		}

		#region PUBLIC

		/// <summary>
		/// These attributes only declare rules and their messages. The setter below does not check
		/// them, so any long value is stored.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdCalendario
		{
			get { return idCalendario; }
			set
			{
				// Assigning the current value does nothing. For example, setting id 7 to 7 leaves
				// state untouched, while setting it to 8 stores 8, sets IsKeyChanged and reports
				// "IdCalendario" as Modified.
				if (this.idCalendario != value)
				{
					this.idCalendario = value;
					// Only this setter raises IsKeyChanged; no other property in this class
					// touches it.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdCalendario");
				}
			}
		}


		/// <summary>
		/// The 100-character limit is declared, not enforced in the setter, so a longer string is
		/// stored and tracked like any other.
		/// </summary>
		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string Nombre
		{
			get { return nombre; }
			set
			{
				// String != compares contents ordinally, so assigning an equal string from another
				// instance is ignored. Switching between null and an empty string counts as a
				// change and marks the object Modified.
				if (this.nombre != value)
				{
					this.nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}


		/// <summary>
		/// Follows the same pattern as Nombre, with a declared limit of 1000 characters that the
		/// setter does not check.
		/// </summary>
		[ValidateMaxLength(1000, "El largo no puede superar 1000 caracteres.")]
		[DataMember]
		public string Descripcion
		{
			get { return descripcion; }
			set
			{
				if (this.descripcion != value)
				{
					this.descripcion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}


		[DataMember]
		public bool Principal
		{
			get { return principal; }
			set
			{
				if (this.principal != value)
				{
					this.principal = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Principal");
				}
			}
		}

		/// <summary>
		/// Says whether Monday is part of the calendar. The four Monday times are stored
		/// independently, so turning this flag off does not clear them, and they come back
		/// unchanged if the flag is set again.
		/// </summary>
		[DataMember]
		public bool Lunes
		{
			get { return lunes; }
			set
			{
				if (this.lunes != value)
				{
					this.lunes = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Lunes");
				}
			}
		}

		[DataMember]
		public TimeSpan LunesDesdeT1
		{
			get { return lunesDesdeT1; }
			set
			{
				// TimeSpan comparison is by ticks, so assigning the same time again does not mark
				// the object. Each time property passes its own name to ChangePersistenceState, so
				// the tracker learns exactly which boundary moved.
				if (this.lunesDesdeT1 != value)
				{
					this.lunesDesdeT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "LunesDesdeT1");
				}
			}
		}

		[DataMember]
		public TimeSpan LunesHastaT1
		{
			get { return lunesHastaT1; }
			set
			{
				if (this.lunesHastaT1 != value)
				{
					this.lunesHastaT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "LunesHastaT1");
				}
			}
		}

		[DataMember]
		public TimeSpan LunesDesdeT2
		{
			get { return lunesDesdeT2; }
			set
			{
				if (this.lunesDesdeT2 != value)
				{
					this.lunesDesdeT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "LunesDesdeT2");
				}
			}
		}

		[DataMember]
		public TimeSpan LunesHastaT2
		{
			get { return lunesHastaT2; }
			set
			{
				if (this.lunesHastaT2 != value)
				{
					this.lunesHastaT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "LunesHastaT2");
				}
			}
		}

		[DataMember]
		public bool Martes
		{
			get { return martes; }
			set
			{
				if (this.martes != value)
				{
					this.martes = value;
					// The name passed to ChangePersistenceState is a hand-typed string in every
					// setter. When renaming a property, update that string too, because nothing
					// ties the two together.
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Martes");
				}
			}
		}

		[DataMember]
		public TimeSpan MartesDesdeT1
		{
			get { return martesDesdeT1; }
			set
			{
				if (this.martesDesdeT1 != value)
				{
					this.martesDesdeT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MartesDesdeT1");
				}
			}
		}

		[DataMember]
		public TimeSpan MartesHastaT1
		{
			get { return martesHastaT1; }
			set
			{
				if (this.martesHastaT1 != value)
				{
					this.martesHastaT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MartesHastaT1");
				}
			}
		}

		[DataMember]
		public TimeSpan MartesDesdeT2
		{
			get { return martesDesdeT2; }
			set
			{
				if (this.martesDesdeT2 != value)
				{
					this.martesDesdeT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MartesDesdeT2");
				}
			}
		}

		[DataMember]
		public TimeSpan MartesHastaT2
		{
			get { return martesHastaT2; }
			set
			{
				if (this.martesHastaT2 != value)
				{
					this.martesHastaT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MartesHastaT2");
				}
			}
		}

		[DataMember]
		public bool Miercoles
		{
			get { return miercoles; }
			set
			{
				if (this.miercoles != value)
				{
					this.miercoles = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Miercoles");
				}
			}
		}

		[DataMember]
		public TimeSpan MiercolesDesdeT1
		{
			get { return miercolesDesdeT1; }
			set
			{
				if (this.miercolesDesdeT1 != value)
				{
					this.miercolesDesdeT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MiercolesDesdeT1");
				}
			}
		}

		[DataMember]
		public TimeSpan MiercolesHastaT1
		{
			get { return miercolesHastaT1; }
			set
			{
				if (this.miercolesHastaT1 != value)
				{
					this.miercolesHastaT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MiercolesHastaT1");
				}
			}
		}

		[DataMember]
		public TimeSpan MiercolesDesdeT2
		{
			get { return miercolesDesdeT2; }
			set
			{
				if (this.miercolesDesdeT2 != value)
				{
					this.miercolesDesdeT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MiercolesDesdeT2");
				}
			}
		}

		[DataMember]
		public TimeSpan MiercolesHastaT2
		{
			get { return miercolesHastaT2; }
			set
			{
				if (this.miercolesHastaT2 != value)
				{
					this.miercolesHastaT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MiercolesHastaT2");
				}
			}
		}

		[DataMember]
		public bool Jueves
		{
			get { return jueves; }
			set
			{
				if (this.jueves != value)
				{
					this.jueves = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Jueves");
				}
			}
		}

		[DataMember]
		public TimeSpan JuevesDesdeT1
		{
			get { return juevesDesdeT1; }
			set
			{
				if (this.juevesDesdeT1 != value)
				{
					this.juevesDesdeT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "JuevesDesdeT1");
				}
			}
		}

		[DataMember]
		public TimeSpan JuevesHastaT1
		{
			get { return juevesHastaT1; }
			set
			{
				if (this.juevesHastaT1 != value)
				{
					this.juevesHastaT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "JuevesHastaT1");
				}
			}
		}

		[DataMember]
		public TimeSpan JuevesDesdeT2
		{
			get { return juevesDesdeT2; }
			set
			{
				if (this.juevesDesdeT2 != value)
				{
					this.juevesDesdeT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "JuevesDesdeT2");
				}
			}
		}

		[DataMember]
		public TimeSpan JuevesHastaT2
		{
			get { return juevesHastaT2; }
			set
			{
				if (this.juevesHastaT2 != value)
				{
					this.juevesHastaT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "JuevesHastaT2");
				}
			}
		}

		[DataMember]
		public bool Viernes
		{
			get { return viernes; }
			set
			{
				if (this.viernes != value)
				{
					this.viernes = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Viernes");
				}
			}
		}

		[DataMember]
		public TimeSpan ViernesDesdeT1
		{
			get { return viernesDesdeT1; }
			set
			{
				if (this.viernesDesdeT1 != value)
				{
					this.viernesDesdeT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ViernesDesdeT1");
				}
			}
		}

		[DataMember]
		public TimeSpan ViernesHastaT1
		{
			get { return viernesHastaT1; }
			set
			{
				if (this.viernesHastaT1 != value)
				{
					this.viernesHastaT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ViernesHastaT1");
				}
			}
		}

		[DataMember]
		public TimeSpan ViernesDesdeT2
		{
			get { return viernesDesdeT2; }
			set
			{
				if (this.viernesDesdeT2 != value)
				{
					this.viernesDesdeT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ViernesDesdeT2");
				}
			}
		}

		[DataMember]
		public TimeSpan ViernesHastaT2
		{
			get { return viernesHastaT2; }
			set
			{
				if (this.viernesHastaT2 != value)
				{
					this.viernesHastaT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "ViernesHastaT2");
				}
			}
		}

		/// <summary>
		/// The weekend days use the same flag-plus-two-intervals layout. All days start disabled,
		/// so a calendar with no included day is a valid state for this class.
		/// </summary>
		[DataMember]
		public bool Sabado
		{
			get { return sabado; }
			set
			{
				if (this.sabado != value)
				{
					this.sabado = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Sabado");
				}
			}
		}

		[DataMember]
		public TimeSpan SabadoDesdeT1
		{
			get { return sabadoDesdeT1; }
			set
			{
				if (this.sabadoDesdeT1 != value)
				{
					this.sabadoDesdeT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "SabadoDesdeT1");
				}
			}
		}

		[DataMember]
		public TimeSpan SabadoHastaT1
		{
			get { return sabadoHastaT1; }
			set
			{
				if (this.sabadoHastaT1 != value)
				{
					this.sabadoHastaT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "SabadoHastaT1");
				}
			}
		}

		[DataMember]
		public TimeSpan SabadoDesdeT2
		{
			get { return sabadoDesdeT2; }
			set
			{
				if (this.sabadoDesdeT2 != value)
				{
					this.sabadoDesdeT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "SabadoDesdeT2");
				}
			}
		}

		[DataMember]
		public TimeSpan SabadoHastaT2
		{
			get { return sabadoHastaT2; }
			set
			{
				if (this.sabadoHastaT2 != value)
				{
					this.sabadoHastaT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "SabadoHastaT2");
				}
			}
		}

		[DataMember]
		public bool Domingo
		{
			get { return domingo; }
			set
			{
				if (this.domingo != value)
				{
					this.domingo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Domingo");
				}
			}
		}

		[DataMember]
		public TimeSpan DomingoDesdeT1
		{
			get { return domingoDesdeT1; }
			set
			{
				if (this.domingoDesdeT1 != value)
				{
					this.domingoDesdeT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DomingoDesdeT1");
				}
			}
		}

		[DataMember]
		public TimeSpan DomingoHastaT1
		{
			get { return domingoHastaT1; }
			set
			{
				if (this.domingoHastaT1 != value)
				{
					this.domingoHastaT1 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DomingoHastaT1");
				}
			}
		}

		[DataMember]
		public TimeSpan DomingoDesdeT2
		{
			get { return domingoDesdeT2; }
			set
			{
				if (this.domingoDesdeT2 != value)
				{
					this.domingoDesdeT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DomingoDesdeT2");
				}
			}
		}

		[DataMember]
		public TimeSpan DomingoHastaT2
		{
			get { return domingoHastaT2; }
			set
			{
				if (this.domingoHastaT2 != value)
				{
					this.domingoHastaT2 = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "DomingoHastaT2");
				}
			}
		}

		#endregion PUBLIC
		#region OVERRIDE

		/// <summary>
		/// Matches any PlanningCalendarios, subclasses included, that has the same IdCalendario;
		/// names, descriptions and schedules are ignored. Two calendars with id 5 but different
		/// hours are therefore equal, while null or any other type yields false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is PlanningCalendarios)
				return this.idCalendario.Equals(((PlanningCalendarios)obj).IdCalendario);
			else
				return false;
		}

		public override int GetHashCode()
		{
			// Hashes the id's decimal string rather than the long itself. This stays consistent
			// with Equals because equal ids give the same string. Changing IdCalendario while the
			// object is a key in a hash set or dictionary leaves it filed under the old hash.
			return this.idCalendario.ToString().GetHashCode();
		}
		#endregion OVERRIDE
		private PlanningCalendarios Clone()
		{
			// Returns the inherited GetClone result cast to this type. The cast throws
			// InvalidCastException if GetClone yields any other type.
			return (PlanningCalendarios)this.GetClone();
		}

		/// <summary>
		/// Transfers every value from objBO through the public setters. Each property that differs
		/// is reported as Modified, a different id raises IsKeyChanged, and identical values leave
		/// state untouched. objBO must be a PlanningCalendarios: any other type throws
		/// InvalidCastException at the cast, and null passes the cast but throws
		/// NullReferenceException on the first read.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			PlanningCalendarios objAux = (PlanningCalendarios)objBO;

			// The id is copied first, so after Copy, Equals against objBO returns true even though
			// the two objects remain separate instances.
			this.IdCalendario = objAux.IdCalendario;
			this.Nombre = objAux.Nombre;
			this.Descripcion = objAux.Descripcion;
			this.Principal = objAux.Principal;

			// Day flags and times are copied one by one, so afterwards the schedule matches objBO
			// exactly, including the times stored on disabled days.
			this.Lunes = objAux.Lunes;
			this.LunesDesdeT1 = objAux.LunesDesdeT1;
			this.LunesHastaT1 = objAux.LunesHastaT1;
			this.LunesDesdeT2 = objAux.LunesDesdeT2;
			this.LunesHastaT2 = objAux.LunesHastaT2;

			this.Martes = objAux.Martes;
			this.MartesDesdeT1 = objAux.MartesDesdeT1;
			this.MartesHastaT1 = objAux.MartesHastaT1;
			this.MartesDesdeT2 = objAux.MartesDesdeT2;
			this.MartesHastaT2 = objAux.MartesHastaT2;

			this.Miercoles = objAux.Miercoles;
			this.MiercolesDesdeT1 = objAux.MiercolesDesdeT1;
			this.MiercolesHastaT1 = objAux.MiercolesHastaT1;
			this.MiercolesDesdeT2 = objAux.MiercolesDesdeT2;
			this.MiercolesHastaT2 = objAux.MiercolesHastaT2;

			this.Jueves = objAux.Jueves;
			this.JuevesDesdeT1 = objAux.JuevesDesdeT1;
			this.JuevesHastaT1 = objAux.JuevesHastaT1;
			this.JuevesDesdeT2 = objAux.JuevesDesdeT2;
			this.JuevesHastaT2 = objAux.JuevesHastaT2;

			this.Viernes = objAux.Viernes;
			this.ViernesDesdeT1 = objAux.ViernesDesdeT1;
			this.ViernesHastaT1 = objAux.ViernesHastaT1;
			this.ViernesDesdeT2 = objAux.ViernesDesdeT2;
			this.ViernesHastaT2 = objAux.ViernesHastaT2;

			this.Sabado = objAux.Sabado;
			this.SabadoDesdeT1 = objAux.SabadoDesdeT1;
			this.SabadoHastaT1 = objAux.SabadoHastaT1;
			this.SabadoDesdeT2 = objAux.SabadoDesdeT2;
			this.SabadoHastaT2 = objAux.SabadoHastaT2;

			this.Domingo = objAux.Domingo;
			this.DomingoDesdeT1 = objAux.DomingoDesdeT1;
			this.DomingoHastaT1 = objAux.DomingoHastaT1;
			this.DomingoDesdeT2 = objAux.DomingoDesdeT2;
			this.DomingoHastaT2 = objAux.DomingoHastaT2;
		}
	}
}
