// Stand-in for Infragistics' XamComboEditor (outside code): a drop-down of the items of ItemsSource, with one or (with
// AllowMultipleSelection) several selected items, kept in SelectedItems; SelectedItem is the first of them.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Controls.Editors.Primitives;

namespace Infragistics.Controls.Editors
{
	/// <summary>A combo editor whose <see cref="Items"/> wrap the data items of <see cref="ItemsSource"/>.</summary>
	public class XamComboEditor : Control
	{
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(XamComboEditor),
			new PropertyMetadata(null, (d, e) => ((XamComboEditor)d).OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

		public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(XamComboEditor),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((XamComboEditor)d).OnIsDropDownOpenChanged()));

		public static readonly DependencyProperty SelectionTextProperty = DependencyProperty.Register("SelectionText", typeof(string), typeof(XamComboEditor));

		public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(XamComboEditor),
			new PropertyMetadata(null, (d, e) => ((XamComboEditor)d).OnSelectedItemChanged(e.NewValue)));

		private bool syncing, settingItem;
		private Panel itemsPanel;

		static XamComboEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamComboEditor), new FrameworkPropertyMetadata(typeof(XamComboEditor)));
		}

		public XamComboEditor()
		{
			Items = new ObservableCollection<ComboEditorItem>();
			SelectedItems = new ObservableCollection<object>();
			SelectedItems.CollectionChanged += OnSelectedItemsChanged;
			CheckBoxVisibility = Visibility.Collapsed;
		}

		/// <summary>Raised when the drop-down opens.</summary>
		public event EventHandler DropDownOpened;

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		/// <summary>Gets the items, one per data item of the source.</summary>
		public ObservableCollection<ComboEditorItem> Items { get; private set; }

		/// <summary>Gets the selected data items.</summary>
		public ObservableCollection<object> SelectedItems { get; private set; }

		/// <summary>Gets or sets the selected data item (the first one, when several are selected).</summary>
		public object SelectedItem
		{
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public bool AllowMultipleSelection { get; set; }
		public string DisplayMemberPath { get; set; }
		public Visibility CheckBoxVisibility { get; set; }

		public bool IsDropDownOpen
		{
			get { return (bool)GetValue(IsDropDownOpenProperty); }
			set { SetValue(IsDropDownOpenProperty, value); }
		}

		/// <summary>Gets the text of the selected items, shown in the editor.</summary>
		public string SelectionText
		{
			get { return (string)GetValue(SelectionTextProperty); }
			private set { SetValue(SelectionTextProperty, value); }
		}

		internal string Text(object data)
		{
			if (data == null || string.IsNullOrEmpty(DisplayMemberPath))
				return Convert.ToString(data, CultureInfo.CurrentCulture);
			System.Reflection.PropertyInfo property = data.GetType().GetProperty(DisplayMemberPath);
			return Convert.ToString(property != null ? property.GetValue(data, null) : data, CultureInfo.CurrentCulture);
		}

		private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
		{
			if (oldSource is INotifyCollectionChanged)
				((INotifyCollectionChanged)oldSource).CollectionChanged -= OnSourceCollectionChanged;
			if (newSource is INotifyCollectionChanged)
				((INotifyCollectionChanged)newSource).CollectionChanged += OnSourceCollectionChanged;
			Rebuild();
		}

		private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Rebuild();
		}

		private void Rebuild()
		{
			Items.Clear();
			if (ItemsSource != null)
				foreach (object data in ItemsSource)
				{
					ComboEditorItem item = new ComboEditorItem(this, data);
					Items.Add(item);
					if (SelectedItems.Contains(data))
						item.IsSelected = true;
				}
			syncing = true;
			try
			{
				foreach (object gone in SelectedItems.Where(s => !Items.Any(i => Equals(i.Data, s))).ToList())
					SelectedItems.Remove(gone);
			}
			finally { syncing = false; }
			FillPanel();
			UpdateText();
		}

		internal void OnItemSelectionChanged(ComboEditorItem item)
		{
			if (syncing)
				return;
			syncing = true;
			try
			{
				if (item.IsSelected)
				{
					if (!AllowMultipleSelection)
					{
						foreach (ComboEditorItem other in Items.Where(i => i != item && i.IsSelected))
							other.IsSelected = false;
						SelectedItems.Clear();
						IsDropDownOpen = false;
					}
					if (!SelectedItems.Contains(item.Data))
						SelectedItems.Add(item.Data);
				}
				else
					SelectedItems.Remove(item.Data);
			}
			finally { syncing = false; }
			UpdateText();
		}

		private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (syncing)
				return;
			syncing = true;
			try
			{
				foreach (ComboEditorItem item in Items)
					item.IsSelected = SelectedItems.Contains(item.Data);
			}
			finally { syncing = false; }
			UpdateText();
		}

		private void OnSelectedItemChanged(object data)
		{
			if (settingItem || Equals(SelectedItems.FirstOrDefault(), data))
				return;
			settingItem = true;
			try
			{
				SelectedItems.Clear();
				if (data != null)
					SelectedItems.Add(data);
			}
			finally { settingItem = false; }
		}

		private void UpdateText()
		{
			SelectionText = string.Join(", ", SelectedItems.Select(Text));
			// as the numeric input sets its value: a control's own value, so a binding on it stays
			if (!settingItem)
				SetCurrentValue(SelectedItemProperty, SelectedItems.FirstOrDefault());
		}

		private void OnIsDropDownOpenChanged()
		{
			if (IsDropDownOpen && DropDownOpened != null)
				DropDownOpened(this, EventArgs.Empty);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			itemsPanel = GetTemplateChild("ItemsPanel") as Panel;
			FillPanel();
		}

		private void FillPanel()
		{
			if (itemsPanel == null)
				return;
			itemsPanel.Children.Clear();
			foreach (ComboEditorItem item in Items)
				itemsPanel.Children.Add(new ComboEditorItemControl(item, Text(item.Data), AllowMultipleSelection || CheckBoxVisibility == Visibility.Visible));
		}
	}
}
