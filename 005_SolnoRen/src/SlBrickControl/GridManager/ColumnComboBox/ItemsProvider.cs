/*
 * Maps between stored codes and displayed text for combo-box grid columns. ItemComboBoxConverter
 * receives its lookup list through the binding's converter parameter. That list is either an
 * ItemsProvider of ItemComboBox value/text pairs or an ObservableCollection of
 * KeyValuePair<object, object>. Convert turns a stored value into its text, and ConvertBack turns
 * a selected item or typed text back into its value. Both return an empty string when nothing
 * matches or the parameter is of another type.
 */
using System.Collections.Generic;
using System;

using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SlBrickControl.GridManager.ColumnComboBox
{
    /// <summary>
    /// One combo entry: Value is what gets stored and Text is what the user sees.
    /// </summary>
    public class ItemComboBox
    {

        public ItemComboBox(string Value, string Text)
        {
            this.Value = Value;
            this.Text = Text;
        }
        public string Value
        {
            set;
            get;
        }
        public string Text
        {
            set;
            get;
        }
    }
    public class ItemComboBoxConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Looks up the display text for a stored value, and the first matching entry wins when
        /// there are duplicates. ItemsProvider entries are compared as strings, so value 5 matches
        /// an item whose Value is "5". Key/value entries use Key.Equals(value), so an int key 5
        /// does not match the string "5". A null or empty value returns an empty string without
        /// searching.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string val = (value == null) ? string.Empty : value.ToString();
            if (!string.IsNullOrEmpty(val))
            {
                if (parameter is ItemsProvider)
                {
                    foreach (ItemComboBox item in parameter as ItemsProvider)
                    {
                        if (item.Value == value.ToString())
                        {
                            return item.Text;
                        }
                    }
                }
                else if (parameter is ObservableCollection<KeyValuePair<object, object>>)
                {
                    foreach (var item in (parameter as ObservableCollection<KeyValuePair<object, object>>))
                    {
                        if (item.Key.Equals(value))
                        {
                            return item.Value;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// A selected ItemComboBox or KeyValuePair returns its own value or key directly, without
        /// the lookup list. Any other value is treated as display text and searched for in the
        /// parameter list.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            if(value is ItemComboBox)
            {
                ItemComboBox itemcombo = (ItemComboBox)value;
                // An item whose Value is empty falls through to the final empty-string result.
                if (itemcombo != null && !string.IsNullOrEmpty(itemcombo.Value))
                {
                    return itemcombo.Value;
                }
            }
            else if (value is KeyValuePair<object, object>)
            {
                KeyValuePair<object, object> key = (KeyValuePair<object, object>)value;
                // A key whose text is empty also ends in the empty-string result.
                if (!string.IsNullOrEmpty(key.Key.ToString()))
                {
                    return key.Key;
                }
            }

            else
            {
                string val = (value == null) ? string.Empty : value.ToString();
                if (!string.IsNullOrEmpty(val))
                {
                    if (parameter is ItemsProvider)
                    {
                        foreach (ItemComboBox item in parameter as ItemsProvider)
                        {
                            // Matching is by exact, case-sensitive text, so "abc" will not find an
                            // item shown as "ABC".
                            if (item.Text == value.ToString())
                            {
                                return item.Value;
                            }
                        }
                    }
                    else if (parameter is ObservableCollection<KeyValuePair<object, object>>)
                    {
                        foreach (var item in (parameter as ObservableCollection<KeyValuePair<object, object>>))
                        {
                            // Uses object equality against the pair's Value, so the typed value
                            // must match its type as well as its content.
                            if (item.Value.Equals(value))
                            {
                                return item.Key;
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        #endregion
    }
    /// <summary>
    /// A plain list of combo entries that is passed as the converter parameter. AddItem is the same
    /// as List.Add, so duplicates are kept.
    /// </summary>
    public class ItemsProvider : List<ItemComboBox>
    {

        public ItemsProvider()
        {

        }
        public void AddItem(ItemComboBox obj)
        {
            this.Add(obj);
        }
    }
}
