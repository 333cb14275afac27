using Infragistics;

namespace Infragistics.Controls.Schedules
{
    #region ProjectCalendarPropertyMapping

    /// <summary>
    /// A class that is used to define custom mapping on a per-property level.
    /// </summary>
    public class ProjectCalendarPropertyMapping : PropertyMappingBase<ProjectCalendarProperty>
    {
        #region Public Properties

        #region ProjectCalendarProperty

        /// <summary>
        /// Accesses the corresponding <see cref="ProjectCalendarProperty"/> .
        /// </summary>
        /// <seealso cref="ProjectCalendarProperty"/>
        public ProjectCalendarProperty CalendarProperty
        {
            // CalendarProperty is another name for the base ScheduleProperty, so setting either
            // one changes the same value.
            get { return this.ScheduleProperty; }
            set { this.ScheduleProperty = value; }
        }

        #endregion //ProjectCalendarProperty   
     
        #endregion //Public Properties       			
    } 
    #endregion // ProjectCalendarPropertyMapping

    /// <summary>
    /// A collection of <see cref="ProjectCalendarPropertyMapping"/> objects
    /// </summary>
    public class ProjectCalendarPropertyMappingCollection : PropertyMappingCollection<ProjectCalendarProperty, ProjectCalendarPropertyMapping>
    {
        /// <summary>
        /// Adds a new property mapping
        /// </summary>
        public void Add(ProjectCalendarProperty projectCalendarProperty, string dataObjectProperty)
        {
            // The base CreateNew builds the mapping and the base Add stores it, so this overload
            // only pairs a calendar property with a data object property name.
            this.Add(this.CreateNew(projectCalendarProperty, dataObjectProperty));
        }
    }
}
