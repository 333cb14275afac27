// Stand-in for Infragistics' shared base library (outside code): a base class raising PropertyChanged.
using System.ComponentModel;

namespace Infragistics
{
	/// <summary>An object that raises <see cref="PropertyChanged"/> when one of its properties changes.</summary>
	public abstract class PropertyChangeNotifier : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.RaisePropertyChangedEvent(propertyName);
		}

		protected void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;

			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>Sets the field when the value differs and raises the change. Returns true when it changed.</summary>
		protected virtual bool SetField<T>(ref T member, T value, string propertyName)
		{
			if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(member, value))
				return false;

			member = value;
			this.OnPropertyChanged(propertyName);
			return true;
		}

		internal bool HasPropertyChangedSubscribers
		{
			get { return this.PropertyChanged != null; }
		}
	}
}
