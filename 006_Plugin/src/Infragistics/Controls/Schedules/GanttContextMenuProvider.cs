using System;
using System.Collections.Generic;
using Infragistics.Controls.Primitives;
using System.Windows;
using Infragistics;


namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Provides the data for the resources used by each task area in a <see cref="XamGantt"/>.
	/// </summary>
	public sealed class GanttContextMenuProvider : ResourceProviderWithOverrides<GanttContextMenuArea>
	{
		#region Private/Internal Constants

		private const string ResourceSetUri = "Themes/ResourceSets/GanttContextMenuResourceSet.xaml";

		#endregion Private/Internal Constants

		#region Private/Internal Members

		private ResourceDictionary _resources;

		private Dictionary<ResourceDictionary, List<KeyValuePair<string, object>>>[] _removedResourceLocations = new Dictionary<ResourceDictionary, List<KeyValuePair<string, object>>>[4];

		#endregion Private/Internal Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GanttContextMenuProvider"/> class.
		/// </summary>
		public GanttContextMenuProvider()
		{
		}

		#endregion Constructor

		#region Base Class Overrides

		#region GetResource

		/// <summary>
		/// Overridden: Gets the resource for the specified area.
		/// </summary>
		/// <param name="id">The specified <see cref="GanttContextMenuArea"/> value.</param>
		/// <returns>
		/// Returns the resource for the specified <see cref="GanttContextMenuArea"/> or null if one is not available.
		/// The external resource is checked before falling back to the internal and use the 
		/// standard high contrast resources if the <see cref="IsHighContrast"/> property is set.
		/// </returns>
		protected override object GetResource(GanttContextMenuArea id)
		{
			VerifyResources();

			// Since we can only reuse the menu item in a single menu instance and we don't really 
			// want a singleton for the entire lifetime of the app we will remove the current 
			// resource if it was retrieved from the internal external provider and return it 
			// directly so the next request for the same resource will either get a new menu
			// instance from the app or if there is no app resource it will go to the internal
			// resource provider to get a newly created syle based on the colors
			object resource = base.GetResource(id);

			if (null != resource)
				this.RemoveResource(id, resource);

			return resource;
		}
		#endregion // GetResource

		#region IsResourceValid
		/// <summary>
		/// Determines if the resource for the specified area can be used.
		/// </summary>
		/// <param name="id">The area for which the resource is returned.</param>
		/// <param name="resource">The resource that was retrieved.</param>
		/// <returns>Returns true if it can be used</returns>
		protected override bool IsResourceValid(GanttContextMenuArea id, object resource)
		{
			return null == resource || resource is Menus.XamContextMenu;
		} 
		#endregion // IsResourceValid

		#region OnPropertyChanged
		/// <summary>
		/// Invoked when a property is changed.
		/// </summary>
		/// <param name="propertyName"></param>
		protected override void OnPropertyChanged(string propertyName)
		{
			switch (propertyName)
			{
				case "Item[]":
					RestoreRemovedResources();
					break;
				case "ResourceOverrides":
					this.RestoreRemovedResources(ResourceDictionaryProperty.ResourceOverrides);
					break;
				case "ResourceOverridesHighContrast":
					this.RestoreRemovedResources(ResourceDictionaryProperty.ResourceOverridesHighContrast);
					break;
				case "DefaultResources":
					this.RestoreRemovedResources(ResourceDictionaryProperty.DefaultResources);
					break;
				case "DefaultResourcesHighContrast":
					this.RestoreRemovedResources(ResourceDictionaryProperty.DefaultResourcesHighContrast);
					break;
			}

			base.OnPropertyChanged(propertyName);
		}
		#endregion // OnPropertyChanged

		#endregion Base Class Overrides

		#region Methods

		#region Private Methods

		#region GetDictionaryWithResource
		private ResourceDictionary GetDictionaryWithResource(string id, ResourceDictionary source)
		{
			// need to remove it first since it will (or at least could) have been 
			// cached within the owning dictionary
			int count = source.Count;
			source.Remove(id);

			bool hasResource = source.Count != count;

			// We aren't retrieving the dictionary based on the key from the resource provider, but rather
			// from the MergedDictionaries so we shouldn't be falling back to the theme manager 
			// which the resource provider does when the key is not found.
			//
			if (hasResource)
				return source;

			// Don't use a foreach since that will cause an exception with the enumerator.
			for (int i = source.MergedDictionaries.Count - 1; i >= 0; i--)
			{
				ResourceDictionary dictionary = source.MergedDictionaries[i];
				ResourceDictionary rd = GetDictionaryWithResource(id, dictionary);
				if (null != rd)
					return rd;
			}

			return null;
		}
		#endregion // GetDictionaryWithResource

		#region LoadResourceSet
		private static ResourceDictionary LoadResourceSet(string resourceSetName)
		{
			System.Uri uri = Infragistics.CoreUtilities.BuildEmbeddedResourceUri(typeof(GanttContextMenuProvider).Assembly, ResourceSetUri);

			return new ResourceDictionary() { Source = uri };
		}
		#endregion // LoadResourceSet

		#region RemoveResource
		private void RemoveResource(GanttContextMenuArea id, object resource)
		{
			// we'll remove the resource were it considered the first and only dictionary
			// containing the resource for the specified id
			string key = id.ToString();

			// for high contrast we would have returned one from the user or factory provider
			// so we know that we have the resource only in one of the 2 collections
			if (this.IsHighContrast && this.IsHighContrastSupported && this.RemoveResource(key, resource, ResourceDictionaryProperty.ResourceOverridesHighContrast))
				return;

			if (this.IsHighContrast && this.IsHighContrastSupported && this.RemoveResource(key, resource, ResourceDictionaryProperty.DefaultResourcesHighContrast))
				return;

			if (false == (this.IsHighContrast && this.IsHighContrastSupported) && this.RemoveResource(key, resource, ResourceDictionaryProperty.ResourceOverrides))
				return;

			this.RemoveResource(key, resource, ResourceDictionaryProperty.DefaultResources);
		}
		#endregion // RemoveResource

		#region RemoveResource
		private bool RemoveResource(string id, object resource, ResourceDictionaryProperty property)
		{
			Dictionary<ResourceDictionary, List<KeyValuePair<string, object>>> dictionaries;

			// first we want to get the dictionary that is being checked
			ResourceDictionary setDictionary;
			switch (property)
			{
				case ResourceDictionaryProperty.DefaultResources:
					setDictionary = this.DefaultResources;
					break;
				case ResourceDictionaryProperty.DefaultResourcesHighContrast:
					setDictionary = this.DefaultResourcesHighContrast;
					break;
				case ResourceDictionaryProperty.ResourceOverrides:
					setDictionary = this.ResourceOverrides;
					break;
				case ResourceDictionaryProperty.ResourceOverridesHighContrast:
					setDictionary = this.ResourceOverridesHighContrast;
					break;
				default:
					return false;
			}

			if (null == setDictionary)
				return false;

			// next we want to get the current resource from that dictionary's resource
			// and see if its the same instance that was retrieved from this provider
			if (setDictionary[id] != resource)
				return false;

			// now that we've verified the resource we want to get the dictionary within
			// that set which returns the resource which may be the root dictionary the 
			// root dictionary itself
			ResourceDictionary dictionaryWithResource = this.GetDictionaryWithResource(id, setDictionary);

			// this shouldn't happen if the first check was right, but let's check it
			if (null == dictionaryWithResource)
				return false;

			// if this is the first of these removed we'll need to cache the collection
			dictionaries = _removedResourceLocations[(int)property];
			if (null == dictionaries)
				_removedResourceLocations[(int)property] = dictionaries = new Dictionary<ResourceDictionary, List<KeyValuePair<string, object>>>();

			// get the specific collection for the specified dictionary
			List<KeyValuePair<string, object>> resourceNames;
			if (false == dictionaries.TryGetValue(dictionaryWithResource, out resourceNames))
				dictionaries[dictionaryWithResource] = resourceNames = new List<KeyValuePair<string, object>>();

			// and finally add the item to the list of removed resource names for that dictionary
			resourceNames.Add(new KeyValuePair<string, object>(id, resource));

			return true;
		} 
		#endregion // RemoveResource

		#region RestoreRemovedResources
		private void RestoreRemovedResources()
		{
			this.RestoreRemovedResources(ResourceDictionaryProperty.DefaultResources);
			this.RestoreRemovedResources(ResourceDictionaryProperty.DefaultResourcesHighContrast);
			this.RestoreRemovedResources(ResourceDictionaryProperty.ResourceOverrides);
			this.RestoreRemovedResources(ResourceDictionaryProperty.ResourceOverridesHighContrast);
		}

		private void RestoreRemovedResources(ResourceDictionaryProperty property)
		{
			// first clear the cached entries for the property before putting the
			// resources back into their dictionaries
			Dictionary<ResourceDictionary, List<KeyValuePair<string, object>>> resourcesToRestore = _removedResourceLocations[(int)property];
			_removedResourceLocations[(int)property] = null;

			if (null == resourcesToRestore)
				return;

			foreach (KeyValuePair<ResourceDictionary, List<KeyValuePair<string, object>>> resourceToRestoreEntry in resourcesToRestore)
			{
				ResourceDictionary dictionary = resourceToRestoreEntry.Key;

				foreach (var resourcesEnty in resourceToRestoreEntry.Value)
				{
					dictionary[resourcesEnty.Key] = resourcesEnty.Value;
				}
			}
		}
		#endregion // RestoreRemovedResources

		#region VerifyResources
		private void VerifyResources()
		{
			if (null == _resources)
			{
				_resources = LoadResourceSet("ContextMenu");
				this.DefaultResources = _resources;
			}
		}
		#endregion //VerifyResources

		#endregion Private Methods

		#endregion //Methods

		#region ResourceDictionaryProperty enum
		private enum ResourceDictionaryProperty
		{
			DefaultResources,
			DefaultResourcesHighContrast,
			ResourceOverrides,
			ResourceOverridesHighContrast
		}
		#endregion // ResourceDictionaryProperty enum
	}
}
