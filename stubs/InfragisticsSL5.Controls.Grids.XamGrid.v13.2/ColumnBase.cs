// Stand-in for Infragistics' XamGrid (outside code): the base of grid columns.
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column of the grid, bound by its <see cref="Key"/> to a property of the row data.</summary>
	public abstract partial class ColumnBase : DependencyObject, INotifyPropertyChanged
	{
		private string _key;
		private Type _dataType;
		private Visibility _visibility = Visibility.Visible;
		private ColumnLayout _columnLayout;
		private bool _isMoving;
		private bool _isSelected;
		private object _headerText;

		public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register("HeaderTemplate",
			typeof(DataTemplate), typeof(ColumnBase), new PropertyMetadata(null));

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>The template of the column header.</summary>
		public DataTemplate HeaderTemplate
		{
			get { return (DataTemplate)this.GetValue(HeaderTemplateProperty); }
			set { this.SetValue(HeaderTemplateProperty, value); }
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = this.PropertyChanged;

			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>The key of the column: the path of the bound property.</summary>
		public string Key
		{
			get { return _key; }
			set
			{
				if (_key != value)
				{
					_key = value;
					this.OnPropertyChanged("Key");
				}
			}
		}

		/// <summary>The type of the data the column shows.</summary>
		public Type DataType
		{
			get { return _dataType; }
			set
			{
				if (_dataType != value)
				{
					_dataType = value;
					this.OnPropertyChanged("DataType");
				}
			}
		}

		public object HeaderText
		{
			get { return _headerText ?? _key; }
			set
			{
				_headerText = value;
				this.OnPropertyChanged("HeaderText");
			}
		}

		public Visibility Visibility
		{
			get { return _visibility; }
			set
			{
				if (_visibility != value)
				{
					_visibility = value;
					this.OnPropertyChanged("Visibility");

					if (_columnLayout != null && _columnLayout.Grid != null)
						_columnLayout.Grid.InvalidateScrollPanel(false);
				}
			}
		}

		/// <summary>Set while the column is moved, to suspend the updates of its cells.</summary>
		public bool IsMoving
		{
			get { return _isMoving; }
			set { _isMoving = value; }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value)
					return;

				_isSelected = value;
				this.OnPropertyChanged("IsSelected");

				XamGrid grid = this.Grid;

				if (grid != null && this is Column)
				{
					var selected = grid.SelectionSettings.SelectedColumns;

					if (value && !selected.Contains((Column)this))
						selected.Add((Column)this);
					else if (!value)
						selected.Remove((Column)this);
				}
			}
		}

		/// <summary>The layout that holds the column.</summary>
		public ColumnLayout ColumnLayout
		{
			get { return _columnLayout; }
			internal set
			{
				if (_columnLayout != value)
				{
					_columnLayout = value;
					this.OnColumnLayoutChanged();
				}
			}
		}

		public XamGrid Grid
		{
			get { return _columnLayout != null ? _columnLayout.Grid : null; }
		}

		protected virtual void OnColumnLayoutChanged()
		{
		}

		/// <summary>Reads the value of this column from the row's data.</summary>
		public virtual object ResolveValue(object data)
		{
			return DataManagerBase.ResolveValue(data, _key);
		}

		public override string ToString()
		{
			return this.GetType().Name + " " + _key;
		}
	}
}
