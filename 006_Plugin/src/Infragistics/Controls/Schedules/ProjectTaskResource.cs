using System;
using System.Linq;
using System.Text;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents a resource associated with a <see cref="ProjectTask"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A task in <see cref="Project"/> can have multiple resources associated with it using the <see cref="ProjectTask.Resources"/> property.
	/// To associate a task with a resource, the resource must be defined in the <see cref="Project.Resources"/> collection.
	/// </para>
	/// <para class="body">
	/// A task resource associates some amount of work to the project task it is associated with.  
	/// For example, if a task has a deadline of 2 days, it isn't very reasonable to assign two resources with 100% units 
	/// since that could imply they both work 16 hours per day to meet the project task deadline.
	/// </para>
	/// </remarks>
	public class ProjectTaskResource
	{
		#region Member Variables

		private static decimal MinUnits = 0M;
		private static decimal MaxUnits = 1000000000M;

		string _resourceId;
		decimal _units = 1M;
		#endregion //Member Variables

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resourceId">Unique identifier for the resource which is unique within a <see cref="Project.Resources"/> collection.</param>
		/// <param name="units">Indicates the percentage of resource availability assigned to a <see cref="ProjectTask"/>.</param>
		public ProjectTaskResource(string resourceId, decimal units = 1M)
		{
			if (string.IsNullOrEmpty(resourceId))
				throw new ArgumentException();

			// Negative units are rejected here, so the clamp below only ever caps large values;
			// anything above 1,000,000,000 is stored as that maximum instead of throwing.
			if (units < ProjectTaskResource.MinUnits)
				throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnitValue", units, ProjectTaskResource.MinUnits, ProjectTaskResource.MaxUnits));

			_units = Math.Max(Math.Min(units, ProjectTaskResource.MaxUnits), ProjectTaskResource.MinUnits);
			_resourceId = resourceId;
		}
		#endregion //Constructor

		#region Properties

		#region ResourceID

		/// <summary>
		/// Returns the unique identifier for the resource.
		/// </summary>
		public string ResourceId
		{
			get { return _resourceId; }
		}
		#endregion //ResourceID

		#region Units

		/// <summary>
		/// Returns the percentage of units that the <see cref="ProjectTask"/> is consuming.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The default value is 1 which equates to 100%.
		/// </para>
		/// <para>
		/// Note that this value does not indicate a direct connection to availability, 
		/// instead it is a value that the resource and the task agree that the task is consuming.  
		/// </para>
		/// </remarks>
		public decimal Units
		{
			get { return _units; }
		}

		#endregion //Units

		#endregion //Properties

		#region Methods

		#region Internal

		/// <summary>
		/// Parses "Name" or "Name[units%]". For example, "Bob[50%]" gives name "Bob" and units 0.5.
		/// A bare "Bob" gets units 1 (100%).
		/// </summary>
		internal static ProjectTaskResource Parse(string strResource, System.Globalization.CultureInfo culture)
		{
			// Blank or null input yields null rather than an exception, so callers must handle a
			// null result.
			if (string.IsNullOrWhiteSpace(strResource))
				return null;

			string name;
			decimal units = 1M;

			// is the name followed by the units in []? parse that out
			int start = strResource.IndexOf('[');
			// The first '[' and the last ']' are used, so everything between them is treated as
			// the units text.
			int end = strResource.LastIndexOf(']');

			if (start < 0)
			{
				// A ']' with no '[' before it makes the whole string an invalid name.
				if (end >= 0)
					throw new ArgumentException(Project.GetString("LE_InvalidProjectResourceName"));

				name = strResource;
			}
			else
			{
				name = strResource.Substring(0, start);

				if (end < 0)
					throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnitClosing"));

				// "Name[]" has no units text to parse, so it is rejected.
				if (end == start + 1)
					throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnits", string.Empty));

				string strUnits = strResource.Substring(start + 1, end - (start + 1));

				// remove the % sign since our decimals are stored without the % sign so when we 
				// are parsing with a percent parser, a % would indicate 100x
				strUnits = strUnits.Replace(culture.NumberFormat.PercentSymbol, string.Empty);

				// The value is read as a plain number in the given culture; the division by 100
				// afterwards turns "50" into 0.5.
				if (decimal.TryParse(strUnits, System.Globalization.NumberStyles.Number, culture, out units) == false)
					throw new ArgumentException(Project.GetString("LE_InvalidTaskResourceUnits", strUnits));

				// convert from % to units
				units /= 100M;
			}

			name = name.Trim();

			if (string.IsNullOrEmpty(name))
				throw new ArgumentException(Project.GetString("LE_InvalidProjectResourceName"));

			// The constructor throws for negative units such as "[-5%]".
			return new ProjectTaskResource(name, units);
		}

		internal void ToString(StringBuilder sb, Func<ProjectTaskResource, string> getName)
		{
			sb.Append(getName(this));

			// Units of 1 are left out, matching the default that Parse applies when no brackets
			// are present.
			if (this.Units != 1)
			{
				// P0 multiplies by 100 and rounds to a whole percent, so 0.5 is written as a
				// bracketed 50 percent.
				sb.AppendFormat("[{0:P0}]", this.Units);
			}
		}
		#endregion //Internal

		#endregion //Methods
	}
}
