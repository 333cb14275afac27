using Infragistics;

namespace Infragistics.Controls.Schedules
{
    #region ProjectTaskPropertyMapping

    /// <summary>
    /// A class that is used to define custom mapping on a per-property level.
    /// </summary>
    public class ProjectTaskPropertyMapping : PropertyMappingBase<ProjectTaskProperty>
    {
        #region Public Properties

        #region ProjectTaskProperty

        /// <summary>
        /// Accesses the corresponding <see cref="ProjectTaskProperty"/> .
        /// </summary>
        /// <seealso cref="ProjectTaskProperty"/>
        public ProjectTaskProperty TaskProperty
        {
            get { return this.ScheduleProperty; }
            set { this.ScheduleProperty = value; }
        }

        #endregion //ProjectTaskProperty   
     
        #endregion //Public Properties       			
    } 
    #endregion // ProjectTaskPropertyMapping

    /// <summary>
    /// A collection of <see cref="ProjectTaskPropertyMapping"/> objects
    /// </summary>
    public class ProjectTaskPropertyMappingCollection : PropertyMappingCollection<ProjectTaskProperty, ProjectTaskPropertyMapping>
    {
        /// <summary>
        /// Adds a new property mapping
        /// </summary>
        public void Add(ProjectTaskProperty projectTaskProperty, string dataObjectProperty)
        {
            this.Add(this.CreateNew(projectTaskProperty, dataObjectProperty));
        }
    }
}
