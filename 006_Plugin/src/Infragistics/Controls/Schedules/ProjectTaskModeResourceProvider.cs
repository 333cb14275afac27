using System;
using System.Windows;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
	/// A <see cref="ResourceProviderWithOverrides{TResourceType}"/> for <see cref="ProjectTaskModeResource"/> instances.
	/// </summary>
	public class ProjectTaskModeResourceProvider : ResourceProviderWithOverrides<ProjectTaskModeResource>
    {
        private const string ResourceSetUri = "Themes/ResourceSets/ProjectTaskModeResourceSet.xaml";
        private ResourceDictionary _resources; 

		#region Constructor
		/// <summary>
		/// Initializes a new <see cref="ProjectTaskModeResourceProvider"/> instance.
        /// </summary>
        public ProjectTaskModeResourceProvider() : base()
        {
        }
        #endregion //Constructor

        #region Base class overrides - GetResource
		/// <summary>
		/// Returns the resource based on its key.
		/// </summary>
		/// <param name="id">The resource id identifying the corresponding <see cref="ProjectTaskModeResource"/>.</param>
		protected override object GetResource(ProjectTaskModeResource id)
        {
            this.VerifyResources();
            return base.GetResource(id);
        }
        #endregion //Base class overrides - GetResource

        #region Base class overrides - IsResourceValid
        /// <summary>
        /// Verifies that the resource is valid.
        /// </summary>
        /// <param name="id">Key of the associated resource.</param>
        /// <param name="resource">Existing resource value.</param>
        /// <returns>True if the resource is valid, false if it isn't</returns>
        protected override bool IsResourceValid(ProjectTaskModeResource id, object resource)
        {
            return resource is DataTemplate;
        } 
        #endregion // Base class overrides - IsResourceValid

        #region LoadResourceSet
        private static ResourceDictionary LoadResourceSet(string resourceSetName)
        {
            Uri uri = CoreUtilities.BuildEmbeddedResourceUri(typeof(GanttContextMenuProvider).Assembly, ResourceSetUri);

            return new ResourceDictionary() { Source = uri };
        }
        #endregion //LoadResourceSet

		#region VerifyResources
		private void VerifyResources()
        {
            if (this._resources == null)
            {
                this._resources = ProjectTaskModeResourceProvider.LoadResourceSet("Templates");
                this.DefaultResources = this._resources;
            }
        } 
        #endregion //VerifyResources
	}

}
