// Stand-in for Infragistics' shared base library (outside code): resources looked up by id, with overrides.
using System.Windows;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Gives resources by id: from <see cref="ResourceOverrides"/> when it holds one, else from
	/// <see cref="DefaultResources"/> (the high contrast dictionaries are used instead in high contrast mode).
	/// A resource that <see cref="IsResourceValid"/> rejects is not used.
	/// </summary>
	public abstract class ResourceProviderWithOverrides<TKey> : PropertyChangeNotifier
	{
		private ResourceDictionary _defaultResources;
		private ResourceDictionary _defaultResourcesHighContrast;
		private ResourceDictionary _resourceOverrides;
		private ResourceDictionary _resourceOverridesHighContrast;

		public ResourceDictionary DefaultResources
		{
			get { return _defaultResources; }
			set { this.SetField(ref _defaultResources, value, "DefaultResources"); }
		}

		public ResourceDictionary DefaultResourcesHighContrast
		{
			get { return _defaultResourcesHighContrast; }
			set { this.SetField(ref _defaultResourcesHighContrast, value, "DefaultResourcesHighContrast"); }
		}

		public ResourceDictionary ResourceOverrides
		{
			get { return _resourceOverrides; }
			set { this.SetField(ref _resourceOverrides, value, "ResourceOverrides"); }
		}

		public ResourceDictionary ResourceOverridesHighContrast
		{
			get { return _resourceOverridesHighContrast; }
			set { this.SetField(ref _resourceOverridesHighContrast, value, "ResourceOverridesHighContrast"); }
		}

		/// <summary>Whether the system runs in high contrast mode.</summary>
		public bool IsHighContrast
		{
			get { return SystemParameters.HighContrast; }
		}

		/// <summary>Whether this provider has high contrast resources.</summary>
		public virtual bool IsHighContrastSupported
		{
			get { return _defaultResourcesHighContrast != null || _resourceOverridesHighContrast != null; }
		}

		/// <summary>The resource for the id.</summary>
		public object this[TKey id]
		{
			get { return this.GetResource(id); }
		}

		protected virtual object GetResource(TKey id)
		{
			string key = id.ToString();
			bool highContrast = this.IsHighContrast && this.IsHighContrastSupported;

			object resource = Find(highContrast ? _resourceOverridesHighContrast : _resourceOverrides, key);

			if (resource == null || !this.IsResourceValid(id, resource))
				resource = Find(highContrast ? _defaultResourcesHighContrast : _defaultResources, key);

			return resource != null && this.IsResourceValid(id, resource) ? resource : null;
		}

		protected virtual bool IsResourceValid(TKey id, object resource)
		{
			return true;
		}

		private static object Find(ResourceDictionary dictionary, string key)
		{
			return dictionary != null ? dictionary[key] : null;
		}
	}
}
