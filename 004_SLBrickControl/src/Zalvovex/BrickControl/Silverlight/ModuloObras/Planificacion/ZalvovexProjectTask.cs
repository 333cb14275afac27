using System;
using Infragistics.Controls.Schedules;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
	/// <summary>
	/// A task of the planning of a works budget: a project (PRO), a chapter (CAP) or a work unit (UOB) of the budget, with the
	/// budget codes and units it stands for.
	/// </summary>
	public class ZalvovexProjectTask : ProjectTask
	{
		private string _taskType;
		private string _capCode;
		private string _uobCode;
		private long _contractCode;
		private string _edtCode;
		private decimal _units;

		/// <summary>The kind of task: "PRO" (the project), "CAP" (a chapter) or "UOB" (a work unit).</summary>
		public string TaskType
		{
			get { return _taskType; }
			set { this.SetField(ref _taskType, value, "TaskType"); }
		}

		/// <summary>The code of the budget chapter.</summary>
		public string CAPCode
		{
			get { return _capCode; }
			set { this.SetField(ref _capCode, value, "CAPCode"); }
		}

		/// <summary>The code of the work unit.</summary>
		public string UOBCode
		{
			get { return _uobCode; }
			set { this.SetField(ref _uobCode, value, "UOBCode"); }
		}

		/// <summary>The contract of the work unit.</summary>
		public long ContractCode
		{
			get { return _contractCode; }
			set { this.SetField(ref _contractCode, value, "ContractCode"); }
		}

		/// <summary>The code of the task in the work breakdown structure.</summary>
		public string EDTCode
		{
			get { return _edtCode; }
			set { this.SetField(ref _edtCode, value, "EDTCode"); }
		}

		/// <summary>The units of the work unit.</summary>
		public decimal Units
		{
			get { return _units; }
			set { this.SetField(ref _units, value, "Units"); }
		}

		/// <summary>The working time of the task (the time of its scheduled duration, kept in its unit).</summary>
		public TimeSpan Duration
		{
			get { return this.ScheduledDuration.Duration; }
			set { this.ScheduledDuration = this.ScheduledDuration.UpdateDuration(value); }
		}
	}
}

