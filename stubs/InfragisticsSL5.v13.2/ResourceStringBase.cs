// Stand-in for Infragistics' shared base library (outside code).
using System.ComponentModel;

namespace Infragistics.Controls.Primitives
{
	/// <summary>A localized string, usable from XAML: <see cref="Value"/> is the string named by <see cref="ResourceName"/>.</summary>
	public abstract class ResourceStringBase : INotifyPropertyChanged
	{
		private string _resourceName;

		public event PropertyChangedEventHandler PropertyChanged;

		public string ResourceName
		{
			get { return _resourceName; }
			set
			{
				_resourceName = value;

				var handler = this.PropertyChanged;

				if (handler != null)
				{
					handler(this, new PropertyChangedEventArgs("ResourceName"));
					handler(this, new PropertyChangedEventArgs("Value"));
				}
			}
		}

		public string Value
		{
			get { return string.IsNullOrEmpty(_resourceName) ? null : this.LoadResourceString(); }
		}

		/// <summary>Reads the string named by <see cref="ResourceName"/>.</summary>
		internal abstract string LoadResourceString();

		public override string ToString()
		{
			return this.Value;
		}
	}
}
