using Infragistics;

namespace Infragistics.Controls.Schedules
{
    #region ProjectResourcePropertyMapping

    /// <summary>
    /// A class that is used to define custom mapping on a per-property level.
    /// </summary>
    public class ProjectResourcePropertyMapping : PropertyMappingBase<ProjectResourceProperty>
    {
        #region Public Properties

        #region ProjectResourceProperty

        /// <summary>
        /// Accesses the corresponding <see cref="ProjectResourceProperty"/> .
        /// </summary>
        /// <seealso cref="ProjectResourceProperty"/>
        public ProjectResourceProperty ResourceProperty
        {
            get { return this.ScheduleProperty; }
            set { this.ScheduleProperty = value; }
        }

        #endregion //ProjectResourceProperty   
     
        #endregion //Public Properties       			
    } 
    #endregion // ProjectResourcePropertyMapping

    /// <summary>
    /// A collection of <see cref="ProjectResourcePropertyMapping"/> objects
    /// </summary>
    public class ProjectResourcePropertyMappingCollection : PropertyMappingCollection<ProjectResourceProperty, ProjectResourcePropertyMapping>
    {
        /// <summary>
        /// Adds a new property mapping
        /// </summary>
        public void Add(ProjectResourceProperty projectResourceProperty, string dataObjectProperty)
        {
            this.Add(this.CreateNew(projectResourceProperty, dataObjectProperty));
        }
    }
}
