namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// A class containing mappings for a <see cref="ProjectColumn"/> with a data object.
    /// </summary>
    public class ProjectColumnPropertyMapping : PropertyMappingBase<ProjectColumnProperty>
    {
        /// <summary>
        /// Gets or sets the project column property.
        /// </summary>
        /// <value>
        /// The project column property.
        /// </value>
        public ProjectColumnProperty ColumnProperty
        {
            get
            {
                // ColumnProperty is another name for the base ScheduleProperty. Setting either one
                // changes both.
                return this.ScheduleProperty;
            }
            set
            {
                this.ScheduleProperty = value;
            }
        }
    }

    /// <summary>
    /// A collection class containing <see cref="ProjectColumnPropertyMapping"/> objects.
    /// </summary>
    public class ProjectColumnPropertyMappingCollection : PropertyMappingCollection<ProjectColumnProperty, ProjectColumnPropertyMapping>
    {
        /// <summary>
        /// Adds a new mapping of given properties.
        /// </summary>
        /// <param name="columnProperty">The project column property.</param>
        /// <param name="dataObjectProperty">A string specifying the name of the property bound to the <see cref="ProjectColumn"/>.</param>
        public void Add(ProjectColumnProperty columnProperty, string dataObjectProperty)
        {
            // Builds the mapping through CreateNew and adds it with the collection's own Add.
            // Whatever checks that Add applies also apply to this overload.
            this.Add(this.CreateNew(columnProperty, dataObjectProperty));
        }
    }

    /// <summary>
    /// A class containing mappings for a <see cref="ProjectTable"/> with a data object.
    /// </summary>
    public class ProjectTablePropertyMapping : PropertyMappingBase<ProjectTableProperty>
    {
        /// <summary>
        /// Gets or sets the project table property.
        /// </summary>
        /// <value>
        /// The project table property.
        /// </value>
        public ProjectTableProperty TableProperty
        {
            get
            {
                // TableProperty reads and writes the same ScheduleProperty value, so the two can
                // never differ.
                return this.ScheduleProperty;
            }
            set
            {
                this.ScheduleProperty = value;
            }
        }
    }

    /// <summary>
    /// A collection object containing <see cref="ProjectTablePropertyMapping"/> objects.
    /// </summary>
    public class ProjectTablePropertyMappingCollection : PropertyMappingCollection<ProjectTableProperty, ProjectTablePropertyMapping>
    {
        /// <summary>
        /// Adds a new mapping of given properties.
        /// </summary>
        /// <param name="tableProperty">The project table property.</param>
        /// <param name="dataObjectProperty">A string specifying the name of the property bound to the <see cref="ProjectTable"/>.</param>
        public void Add(ProjectTableProperty tableProperty, string dataObjectProperty)
        {
            // Same as adding a mapping built by CreateNew from these two arguments.
            this.Add(this.CreateNew(tableProperty, dataObjectProperty));
        }
    }

    /// <summary>
    /// A class containing mappings for a <see cref="ProjectView"/> with a data object.
    /// </summary>
    public class ProjectViewPropertyMapping : PropertyMappingBase<ProjectViewProperty>
    {
        /// <summary>
        /// Gets or sets the project view property.
        /// </summary>
        /// <value>
        /// The project view property.
        /// </value>
        public ProjectViewProperty ViewProperty
        {
            get
            {
                // ViewProperty is an alias for ScheduleProperty, kept in the mapping's own terms.
                return this.ScheduleProperty;
            }
            set
            {
                this.ScheduleProperty = value;
            }
        }
    }

    /// <summary>
    /// A collection object containing <see cref="ProjectViewPropertyMapping"/> objects.
    /// </summary>
    public class ProjectViewPropertyMappingCollection : PropertyMappingCollection<ProjectViewProperty, ProjectViewPropertyMapping>
    {
        /// <summary>
        /// Adds a new mapping of given properties.
        /// </summary>
        /// <param name="viewProperty">The project view property.</param>
        /// <param name="dataObjectProperty">A string specifying the name of the property bound to the <see cref="ProjectView"/>.</param>
        public void Add(ProjectViewProperty viewProperty, string dataObjectProperty)
        {
            // Convenience overload. The mapping is created by CreateNew and goes through the
            // collection's Add.
            this.Add(this.CreateNew(viewProperty, dataObjectProperty));
        }
    }


}
