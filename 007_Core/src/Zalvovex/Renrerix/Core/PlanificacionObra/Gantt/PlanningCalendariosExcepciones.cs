/*
 * Holds one exception date of a planning calendar, keyed by a calendar id plus the date, with a
 * free-text reason. Each property setter acts only when the value actually changes, and then
 * reports the property name to the base class as Modified; the two key setters also raise
 * IsKeyChanged. Equals and GetHashCode use just those two key fields, so two instances with
 * different reasons still compare equal.
 */
using System;
using Zalvovex.Renrerix.Utils;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PlanificacionObra.Gantt
{
	[DataContract(Namespace = "Core", Name = "PlanningCalendarsExceptions")]
	public class PlanningCalendariosExcepciones : BusinessObject
	{
		#region VARIABLES
		private decimal idCalendario;
		private DateTime fechaExcepcion;
		private string motivo;
		#endregion VARIABLES
		#region CTOR
		public PlanningCalendariosExcepciones()
		{
			this.idCalendario = 0;
			this.fechaExcepcion = DateUtil.MinValue;
			this.motivo = String.Empty;
		}

		/// <summary>
		/// Writes the fields directly and bypasses the setters, so construction records no change
		/// of state.
		/// </summary>
		public PlanningCalendariosExcepciones(decimal idCalendario, DateTime fechaExcepcion, string motivo)
		{
			this.idCalendario = idCalendario;
			this.fechaExcepcion = fechaExcepcion;
			this.motivo = motivo;
		}

		#endregion CTOR
		#region PUBLIC

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public decimal IdCalendario
		{
			get { return idCalendario; }
			set
			{
				if (this.idCalendario != value)
				{
					this.idCalendario = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdCalendario");
				}
			}
		}

		[DataMember]
		public DateTime FechaExcepcion
		{
			get { return fechaExcepcion; }
			set
			{
				if (this.fechaExcepcion != value)
				{
					this.fechaExcepcion = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaExcepcion");
				}
			}
		}

		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember]
		public string Motivo
		{
			get { return motivo; }
			set
			{
				if (this.motivo != value)
				{
					this.motivo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Motivo");
				}
			}
		}

		#endregion PUBLIC
		#region OVERRIDE

		public override bool Equals(object obj)
		{
			if (obj is PlanningCalendariosExcepciones)
				return this.idCalendario.Equals(((PlanningCalendariosExcepciones)obj).IdCalendario) && this.fechaExcepcion.Equals(((PlanningCalendariosExcepciones)obj).FechaExcepcion);
			else
				return false;
		}

		public override int GetHashCode()
		{
			// Equal keys give identical strings and so the same sum; Motivo is left out to match
			// Equals.
			return this.idCalendario.ToString().GetHashCode() + this.fechaExcepcion.ToString().GetHashCode();
		}
		#endregion OVERRIDE
		private PlanningCalendariosExcepciones Clone()
		{
			return (PlanningCalendariosExcepciones)this.GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			// The cast throws InvalidCastException if objBO is a different BusinessObject type.
			PlanningCalendariosExcepciones objAux = (PlanningCalendariosExcepciones)objBO;

			// Copying goes through the setters, so a differing key or reason marks this object
			// Modified, while identical values leave its state untouched.
			this.IdCalendario = objAux.IdCalendario;
			this.FechaExcepcion = objAux.FechaExcepcion;
			this.Motivo = objAux.Motivo;
		}

	}
}
