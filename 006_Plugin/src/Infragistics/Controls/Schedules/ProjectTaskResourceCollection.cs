/*
 * Holds one ProjectTask's resource assignments. Each change checks that the parent can be modified
 * and runs inside a parent transaction. Duplicate ResourceIds are dropped silently while data is
 * initializing and throw otherwise. Names converts between this list and list-separator text,
 * matching display names to project resources without regard to case. Collection and property
 * changes go to any registered listeners, and every collection change raises ResourcesText on the
 * parent.
 */
using Infragistics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A collection of <see cref="ProjectTaskResource"/> instances.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers" )]
	public class ProjectTaskResourceCollection : ObservableCollection<ProjectTaskResource>, ISupportPropertyChangeNotifications, ITypedSupportPropertyChangeNotifications<Object, string>
	{
		#region Fields

		internal readonly ProjectTask _parent;
		/// <summary>
		/// Created on first use through PropChangeListeners, so collections without listeners
		/// allocate nothing.
		/// </summary>
		private PropertyChangeListenerList _propChangeListeners;

		#endregion // Fields

		#region Constructors

		internal ProjectTaskResourceCollection( ProjectTask parent )
		{
			CoreUtilities.ValidateNotNull( parent );

			_parent = parent;
		}

		#endregion // Constructors

		#region Base class overrides

		protected override void ClearItems()
		{
			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				_parent.VerifyCanModify();

				base.ClearItems();

				t.Commit();
			}
		}

		protected override void InsertItem( int index, ProjectTaskResource item )
		{
			// A false result only occurs during data initialization, where the duplicate is
			// skipped instead of throwing.
			if ( false == this.VerifyCanAddItem( item ) )
				return;

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.InsertItem( index, item );

				t.Commit();
			}
		}

		protected override void OnCollectionChanged( NotifyCollectionChangedEventArgs e )
		{
			base.OnCollectionChanged( e );

			if ( _propChangeListeners != null )
				_propChangeListeners.OnCollectionChanged( this, e );

			// Raised on every change, including the Reset from Names, so the text form stays
			// current.
			_parent.RaisePropertyChanged( "ResourcesText" );
		}

		protected override void OnPropertyChanged( System.ComponentModel.PropertyChangedEventArgs e )
		{
			base.OnPropertyChanged( e );

			if ( _propChangeListeners != null )
				_propChangeListeners.OnPropertyValueChanged( this, e.PropertyName, null );
		}

		protected override void RemoveItem( int index )
		{
			_parent.VerifyCanModify();

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.RemoveItem( index );

				t.Commit();
			}
		}

		protected override void SetItem( int index, ProjectTaskResource item )
		{
			// The entry being replaced is excluded, so replacing an item with one of the same
			// ResourceId is not treated as a duplicate.
			if ( false == this.VerifyCanAddItem( item, this[ index ] ) )
				return;

			using ( ITransaction t = _parent.CreateTransaction( true ) )
			{
				base.SetItem( index, item );

				t.Commit();
			}
		}

		#endregion // Base class overrides

		#region Properties

		#region PropChangeListeners

		internal PropertyChangeListenerList PropChangeListeners
		{
			get
			{
				if ( _propChangeListeners == null )
					_propChangeListeners = new PropertyChangeListenerList();

				return _propChangeListeners;
			}
		}

		#endregion // PropChangeListeners

		#region Names

		internal string Names
		{
			get { return this.ToNameString( CultureInfo.CurrentCulture ); }
			set
			{
				if ( _parent.IsInitializingData || _parent.IsTransactionCancelling )
					throw new InvalidOperationException( Project.GetString( "LE_InvalidPropertySetWhileInitializing", "ResourcesText" ) );

				IList<ProjectTaskResource> newResources = this.FromNameString( value, CultureInfo.CurrentCulture );

				// Null means a missing-resource handler cancelled, so the collection is left
				// unchanged.
				if ( newResources == null )
					return;

				// The cases: empty to empty does nothing, an empty result clears, and a single
				// result replaces or adds one item. For example, "A" over one existing entry
				// replaces it, while "A;B" falls through to a rebuild.
				bool isEmptyList = newResources.Count == 0 && this.Count == 0;

				if ( isEmptyList )
					return;

				if ( newResources.Count == 0 )
				{
					this.Clear();
					return;
				}

				if ( newResources.Count == 1 )
				{
					if ( this.Count == 1 )
					{
						this[ 0 ] = newResources[ 0 ];
						return;
					}
					else if ( this.Count == 0 )
					{
						this.Add( newResources[ 0 ] );
						return;
					}
				}

				// Well, we force a rebuild the entire thing if there are multiple resources.
				this.Items.Clear();

				// The rebuild writes to Items directly, so InsertItem's checks are not run and a
				// single Reset replaces per-item notifications; duplicates were already handled in
				// FromNameString.
				using ( ITransaction t = _parent.CreateTransaction( true ) )
				{
					foreach ( ProjectTaskResource group in newResources )
						this.Items.Add( group );

					t.Commit();
				}

				// reset
				this.OnCollectionChanged( ProjectUtilities.ResetArgs );
			}
		}

		private IList<ProjectTaskResource> FromNameString( string strValue, IFormatProvider formatProvider )
		{
			// Blank text parses to an empty list, which the Names setter treats as a request to
			// clear.
			if ( string.IsNullOrWhiteSpace( strValue ) )
				return new ProjectTaskResource[ 0 ];

			Project project = _parent.Project;
			CultureInfo culture = formatProvider as CultureInfo ?? CultureInfo.CurrentCulture;
            // Splits on the culture's ListSeparator and drops empty pieces, so "A,,B" with a comma
            // separator gives two names.
            var stringSplit = strValue.Split(new string[]{culture.TextInfo.ListSeparator}, StringSplitOptions.RemoveEmptyEntries);
            if (stringSplit == null || 0 == stringSplit.Length)
				return new ProjectTaskResource[ 0 ];

			IList<ProjectTaskResource> newResources = new List<ProjectTaskResource>();

			foreach ( var candidateName in stringSplit )
			{
				ProjectTaskResource taskResource = ProjectTaskResource.Parse( candidateName, culture );

				if ( null != taskResource )
					newResources.Add( taskResource );
			}

			// if the same resource name is specified more than once, use the first match.
			if(newResources.Count > 1)
			{
				// A list instance different from the input signals that duplicates were found.
				var uniqueItems = ProjectUtilities.GetUniqueItems(newResources, IdOnlyComparer.Instance);

				if (uniqueItems != newResources)
				{
					if (_parent.IsInitializingData)
					{
						newResources = uniqueItems;
					}
					else
					{
						throw new InvalidOperationException(Project.GetString("LE_InvalidDuplicateTaskResource")); 
					}
				}
			}

			if ( project != null )
			{

				// Need to resolve the resource name in a case insensitive manner
				for (int i = newResources.Count-1; i >= 0; i--)
				{
					// The reverse loop lets RemoveAt(i) drop an entry without shifting entries not
					// yet visited.
					var group = newResources[i];

					// At this point ResourceId still holds the typed name, which is matched
					// against display names ignoring case.
					var pr = project.ResourceItems.FromName(group.ResourceId, StringComparer.CurrentCultureIgnoreCase);

					if (pr == null)
					{
						if (project.SettingsResolved.AutoAddNewResources)
						{
							// With AutoAddNewResources, an unknown name becomes a new project
							// resource with a fresh GUID id.
							pr = new ProjectResource()
							{
								UniqueId = Guid.NewGuid().ToString(),
								DisplayName = group.ResourceId,
							};
							
							project.ResourceItems.Add(pr);
						}
						else
						{
                            // Otherwise the warning event decides: cancelling aborts the whole
                            // assignment, skipping drops this entry, and supplying no resource
                            // throws.
                            var args = project.FireMissingResourceWarningEvent(_parent, group.ResourceId);

							if (args.IsCancelled )
								return null;

							if(args.ShouldSkipResource)
							{
								newResources.RemoveAt(i);
								continue;
							}

							pr = args.Resource;

                            if (pr == null)
                                throw new ArgumentException(Project.GetString("LE_UnrecognizedResourceName", group.ResourceId));
						}
					}

					// Replaces the name with the matched resource's UniqueId and keeps the parsed
					// Units.
					newResources[i] = new ProjectTaskResource(pr.UniqueId, group.Units);
				}
			}

			return newResources;
		}

		private string GetResourceName( ProjectTaskResource resource )
		{
			Project project = _parent.Project;
			if ( project != null )
			{
				var pr = project.ResourceItems.FromUniqueId( resource.ResourceId );

				if ( pr != null )
					return pr.DisplayName;
			}

			// Without a project or a matching resource, the raw ResourceId is shown.
			return resource.ResourceId;
		}

		private string ToNameString( IFormatProvider formatProvider )
		{
			int count = this.Count;
			// An empty collection yields null rather than an empty string.
			if ( count == 0 )
				return null;

			CultureInfo culture = formatProvider as CultureInfo ?? CultureInfo.CurrentCulture;
			StringBuilder sb = new StringBuilder();

			for ( int i = 0; i < count; i++ )
			{
				if ( i > 0 )
					sb.Append( culture.TextInfo.ListSeparator );

				// Each entry writes itself, using GetResourceName to turn its id into a display
				// name.
				this[ i ].ToString( sb, this.GetResourceName );
			}

			return sb.ToString();
		}

		#endregion // Names

		#endregion // Properties

		#region Methods

		#region IdOnlyComparer class
		/// <summary>
		/// Treats two entries as equal when their ResourceIds match, whatever their Units.
		/// </summary>
		private class IdOnlyComparer : IEqualityComparer<ProjectTaskResource>
		{
			internal static readonly IEqualityComparer<ProjectTaskResource> Instance = new IdOnlyComparer();

			bool IEqualityComparer<ProjectTaskResource>.Equals( ProjectTaskResource x, ProjectTaskResource y )
			{
				if(x == y)
					return true;

				if(x == null || y == null)
					return false;


				return x.ResourceId == y.ResourceId;
			}

			int IEqualityComparer<ProjectTaskResource>.GetHashCode( ProjectTaskResource obj )
			{
				return obj == null ? 0 : obj.ResourceId.GetHashCode();
			}
		}
		#endregion // IdOnlyComparer class

		#region VerifyCanAddItem
		private bool VerifyCanAddItem( ProjectTaskResource item, ProjectTaskResource resourceToSkip = null )
		{
			_parent.VerifyCanModify();

			CoreUtilities.ValidateNotNull( item );

			// Skip resources that are duplicates
			foreach (var existing in this)
			{
				// Compares by ResourceId, so the same resource with different Units still counts
				// as a duplicate.
				if (existing != resourceToSkip && item.ResourceId == existing.ResourceId)
				{
					if (!_parent.IsInitializingData)
						throw new InvalidOperationException(Project.GetString("LE_InvalidDuplicateTaskResource")); 

					return false;
				}

			}
			return true;
		}
		#endregion // VerifyCanAddItem

		#region ISupportPropertyChangeNotifications Members

		void ITypedSupportPropertyChangeNotifications<Object, string>.AddListener( ITypedPropertyChangeListener<Object, string> listener, bool useWeakReference )
		{
			// Registration goes through PropChangeListeners, which creates the list on first use.
			this.PropChangeListeners.Add( listener, useWeakReference );
		}

		void ITypedSupportPropertyChangeNotifications<Object, string>.RemoveListener( ITypedPropertyChangeListener<Object, string> listener )
		{
			this.PropChangeListeners.Remove( listener );
		}

		#endregion // ISupportPropertyChangeNotifications Members

		#endregion // Methods
	}

}
