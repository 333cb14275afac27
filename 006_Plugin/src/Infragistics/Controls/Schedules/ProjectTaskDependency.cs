using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents a link between two tasks in a <see cref="Project"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A dependency usually implies a logical order between two tasks and can have a <see cref="Lag"/> associated with it.  
	/// </para>
	/// <para>
	/// In addition, a dependency may also describe a relation of the tasks involved.  An example is a <see cref="ProjectTaskLinkType.FinishToStart"/> dependency 
	/// which implies that the <see cref="From"/> task will end before the <see cref="To"/> task begins.  
	/// </para>
	/// <para>
	/// A dependency is associated with two tasks: <see cref="From"/> and <see cref="To"/>.  Every dependency is meant to link one task to another.  
	/// The dependency source (i.e. the <see cref="From"/> property) is the link origin.  Similarly, the dependency target (i.e. the <see cref="To"/> property) is the link destination.  
	/// </para>
	/// <para>
	/// A dependency with the <see cref="ProjectTaskLinkType.StartToFinish"/> link type is sometimes called a "backward" dependency.
	/// </para>
	/// </remarks>
	public class ProjectTaskDependency : IEquatable<ProjectTaskDependency>
	{
		#region Member Variables

		internal const char ID_SEPARATOR = ':';
		private ProjectTaskLinkType _link;
		private ProjectTask _from;
		private ProjectTask _to;
		private ProjectDuration _lag;

		private static readonly Dictionary<ProjectTaskLinkType, string> _linkStrings;
		internal static readonly ListParser g_listParser = ListParser.CreateDefault(ID_SEPARATOR);
		#endregion //Member Variables

		#region Constructor
		static ProjectTaskDependency()
		{
			Dictionary<ProjectTaskLinkType, string> linkStrs = new Dictionary<ProjectTaskLinkType, string>();
			linkStrs[ProjectTaskLinkType.FinishToStart] = "FS";
			linkStrs[ProjectTaskLinkType.FinishToFinish] = "FF";
			linkStrs[ProjectTaskLinkType.StartToStart] = "SS";
			linkStrs[ProjectTaskLinkType.StartToFinish] = "SF";
			_linkStrings = linkStrs;
		}
		/// <summary>
		/// Constructor for a <see cref="ProjectTaskDependency"/> instance with a specific <see cref="Lag"/>.
		/// </summary>
		/// <param name="from">Dependency source <see cref="ProjectTask"/>.</param>
		/// <param name="to">Dependency target <see cref="ProjectTask"/>.</param>
		/// <param name="link">The <see cref="ProjectTaskLinkType"/> for the dependency.</param>
		/// <param name="lag">A <see cref="ProjectDuration"/> instance indicating the delay between the <see cref="From"/> and <see cref="To"/> tasks.</param>
		public ProjectTaskDependency(ProjectTask from, ProjectTask to, ProjectTaskLinkType link, ProjectDuration lag)
			: this(from, to, link)
		{
			_lag = lag;
		}

		/// <summary>
		/// Constructor for a <see cref="ProjectTaskDependency"/> instance.
		/// </summary>
		/// <param name="from">Dependency source <see cref="ProjectTask"/>.</param>
		/// <param name="to">Dependency target <see cref="ProjectTask"/>.</param>
		/// <param name="link">The <see cref="ProjectTaskLinkType"/> for the dependency.</param>
		public ProjectTaskDependency(ProjectTask from, ProjectTask to, ProjectTaskLinkType link)
		{
			CoreUtilities.ValidateNotNull(from);
			CoreUtilities.ValidateNotNull(to);

			_from = from;
			_to = to;
			_link = link;
			_lag = ProjectDuration.Null;
		}
		#endregion //Constructor

		#region Base Class Overrides
		public override bool Equals(object obj)
		{
			return this.Equals(obj as ProjectTaskDependency);
		}

		public override int GetHashCode()
		{
			return _from.GetHashCode() ^ _to.GetHashCode() ^ _link.GetHashCode() ^ _lag.GetHashCode();
		}
		#endregion //Base Class Overrides

		#region Properties

		#region From

		/// <summary>
		/// Returns the dependency source <see cref="ProjectTask"/>.
		/// </summary>
		public ProjectTask From
		{
			get { return _from; }
		}

		#endregion //From

		#region To

		/// <summary>
		/// Returns the dependency target <see cref="ProjectTask"/>.
		/// </summary>
		public ProjectTask To
		{
			get { return _to; }
		}

		#endregion //To

		#region Link

		/// <summary>
		/// The <see cref="ProjectTaskLinkType"/> for this dependency.
		/// </summary>
		public ProjectTaskLinkType Link
		{
			get { return _link; }
		}

		#endregion //Link

		#region Lag

		/// <summary>
		/// A structure providing lag between two <see cref="ProjectTask"/>.
		/// </summary>
		/// <remarks>
		/// <para class="note">
		/// The <see cref="ProjectDuration.Format"/> of the structure is used to provide metadata about 
		/// this value (i.e. lag value could be a fixed amount of time, or a percent).
		/// </para>
		/// </remarks>
		public ProjectDuration Lag
		{
			get { return _lag; }
		} 
		#endregion //Lag

		#endregion //Properties

		#region Methods

		#region Public

		#region Equals

		/// <summary>
		/// Tests for equality.
		/// </summary>
		/// <param name="other">The other instance.</param>
		/// <returns>True if this is equal to <paramref name="other"/>.</returns>
		public bool Equals(ProjectTaskDependency other)
		{
			return null != other 
				&& other._from == _from 
				&& other._to == _to 
				&& other._link == _link 
				&& other._lag == _lag;
		}

		#endregion //Equals

		#endregion //Public

		#region Internal

		internal static ProjectTaskDependency Create(ProjectTask owner, bool isPredecessors, ProjectTask task, ProjectTaskLinkType link, ProjectDuration lag)
		{
			return isPredecessors
				? new ProjectTaskDependency(task, owner, link, lag)
				: new ProjectTaskDependency(owner, task, link, lag);
		}

		internal ProjectDuration GetResolvedLag()
		{
			ProjectDuration lag = this.Lag;

			switch (lag.Format)
			{
				case ProjectDurationFormat.Percent:
				case ProjectDurationFormat.ElapsedPercent:
					{
						ProjectDuration scheduleDuration = this.From.ScheduledDuration;
						ProjectDurationFormat format = scheduleDuration.Format;

						if (lag.Format == ProjectDurationFormat.ElapsedPercent)
							format = format.ToElapsed();

						return new ProjectDuration(ProjectUtilities.GetPercentageOfTime(scheduleDuration.Duration, (decimal)lag.Duration.TotalMinutes * 10),
							format, scheduleDuration.IsEstimated);
					}
				default:
					return lag;
			}
		}

		internal static ProjectTaskDependency Parse(string strDependency, ProjectTask parent, bool isPredecessor, System.Globalization.CultureInfo culture, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days, Func<string, ProjectTask> idToTaskRetriever = null)
		{
			string id, linkType, lagStr;
			lagStr = null;
			linkType = null;
			id = null;

			// id + linkType + optional lag, i.e. 0FS+1D or 0FS
			// try to roughly parse strDependency

			ProjectTaskLinkType link = ProjectTaskLinkType.FinishToStart;
			ProjectDuration lag = ProjectDuration.Null;

			int i;

			if (null != idToTaskRetriever)
			{
				i = strDependency.IndexOf(ProjectTaskDependency.ID_SEPARATOR);
				i = g_listParser.GetNextSeparator(strDependency, 0);
			}
			else
			{
				i = strDependency.IndexOfAny(new char[] { 'F', 'S', 'f', 's' });
			}

			if (i < 0)
			{
				id = strDependency;
			}
			else
			{
				id = strDependency.Substring(0, i);

				// If the strDependency in the strDependency + linkType + optional lag
				// is in the form of taskId:fs+2 then we need to advance by one since 
				// there would be a colon after the task id.
				//
				if (null != idToTaskRetriever)
					i++; 

				linkType = strDependency.Substring(i, Math.Min(2, strDependency.Length - i));

				if (strDependency.Length > i + 2)
				{
					lagStr = strDependency.Substring(i + 2);
				}
			}

			bool invalidLinkType = false;
			bool invalidLag = false;

			// second chance parsing, handle variations on fs
			if (false == string.IsNullOrWhiteSpace(linkType))
			{
				linkType = linkType.Trim().ToUpper(culture);
				switch (linkType)
				{
					case "FF": link = ProjectTaskLinkType.FinishToFinish; break;
					case "FS": link = ProjectTaskLinkType.FinishToStart; break;
					case "SF": link = ProjectTaskLinkType.StartToFinish; break;
					case "SS": link = ProjectTaskLinkType.StartToStart; break;
					default:
						invalidLinkType = true;
						break;
				}
			}

			// maybe it's +x or -x?
			if (false == string.IsNullOrWhiteSpace(lagStr))
			{
				string str = lagStr;

				if (false == ProjectDurationConverter.TryParse(str, culture, out lag, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit, false))
					invalidLag = true;
			}

			IProjectTask task;

			if (null != idToTaskRetriever)
			{
				task = idToTaskRetriever(id);
			}
			else
			{
				int taskId;
				if (int.TryParse(id, out taskId) == false)
				{
					if (invalidLinkType || invalidLag)
						id = strDependency;

					string msg = Project.GetString("LE_InvalidDependencyLinkTaskIdAsInt", id);
					throw new ArgumentException(msg);
				}

				task = parent.TaskFromId(taskId);
			}

			if (true == invalidLinkType)
			{
				string msg = Project.GetString("LE_InvalidDependencyLinkType", linkType);
				throw new ArgumentException(msg);
			}
			else if (true == invalidLag)
			{
				string msg = Project.GetString("LE_InvalidDependencyLinkLag", lagStr);
				throw new ArgumentException(msg);
			}
			else if (task is ProjectTask == false)
			{
				string msg = Project.GetString("LE_InvalidDependencyLinkTaskId", id);
				throw new ArgumentException(msg);
			}

			return Create(parent, isPredecessor, (task as ProjectTask), link, lag);
		}
		internal void ToString(bool isPredecessor, StringBuilder sb, IFormatProvider formatProvider, int minutesPerDay = 480, int minutesPerWeek = 2400, int daysPerMonth = 20, ProjectDurationFormat numericOnlyUnit = ProjectDurationFormat.Days, Func<ProjectTask, string> idProvider = null)
		{
			var t = isPredecessor ? this.From : this.To;

			if (null != idProvider)
			{
				sb.Append(idProvider(t));
			}
			else
			{
				sb.Append(t.Id);
			}

			ProjectDuration pd = this.Lag;
			bool hasLag = pd.Duration != TimeSpan.Zero;

			// every dependency has a link + optional delay (lag)
			if (this.Link != ProjectTaskLinkType.FinishToStart || hasLag)
			{
				if (null != idProvider)
					sb.Append(ProjectTaskDependency.ID_SEPARATOR);

				sb.Append(_linkStrings[this.Link]);
			}

			// may have lag of variable type
			if (hasLag)
			{
				if (pd.Duration > TimeSpan.Zero)
					sb.Append("+");

				sb.Append(ProjectDurationConverter.ToString(pd, "G", formatProvider, minutesPerDay, minutesPerWeek, daysPerMonth, numericOnlyUnit));
			}
		}
		#endregion //Internal

		#endregion //Methods
	}
}
