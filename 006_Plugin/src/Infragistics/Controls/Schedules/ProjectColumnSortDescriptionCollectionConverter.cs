/*
 * Converts a ProjectColumnSortDescriptionCollection to and from text. The text is a
 * comma-separated list of entries, each holding a column key optionally followed by ':' and
 * "Descending". Both Convert and ConvertBack choose the direction from the target type only, so
 * each handles string and collection targets alike. Alongside sits an equality comparer for
 * list-typed collections that compares elements and hashes them with XOR.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

using Infragistics;
using Infragistics.Controls.Schedules;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

namespace Infragistics.Controls.Schedules
{
    internal class ProjectColumnSortDescriptionCollectionConverter : System.Windows.Data.IValueConverter
    {
        #region Fields
        private const string ASCENDING = "Ascending";
        private const string DESCENDING = "Descending";
        private const char SEPARATOR = ':';
        private ListParser _listParser;
        private ListParser _itemParser;
        #endregion Fields

        #region Constructor
        public ProjectColumnSortDescriptionCollectionConverter()
        {
            this._listParser = ListParser.CreateDefault(',');
            char[] quotes = new char[] { '\'', '\"' };
            this._itemParser = new ListParser(
                    quotes,
                    new char[] { '\'', '\"' },
                    '\\',
                    SEPARATOR);
        }
        #endregion

        #region Methods

        #region Private
        /// <summary>
        /// Ascending is the default and is left out, so an ascending sort writes only the key. A
        /// descending sort appends "Descending" as a second part joined by ':'.
        /// </summary>
        private string ToString(ProjectColumnSortDescription item)
        {
            List<string> list = new List<string>();
            list.Add(item.ColumnKey ?? String.Empty);
            if (ListSortDirection.Descending == item.Direction)
                list.Add(ProjectColumnSortDescriptionCollectionConverter.DESCENDING);
            return this._itemParser.ConstructList(list.ToArray(), false);
        }
        /// <summary>
        /// The first part is the key. The direction is Descending only when there are exactly two
        /// parts and the second matches "Descending" case-insensitively. One part, three parts, or
        /// any other word gives Ascending.
        /// </summary>
        private ProjectColumnSortDescription ParseItem(string itemStr)
        {
            string colKey = null;
            ListSortDirection direction = ListSortDirection.Ascending;
            IList<string> list = this._itemParser.ParseList(itemStr, true);
            colKey = list[0];
            if (2 == list.Count && StringComparer.InvariantCultureIgnoreCase.Equals(
                ProjectColumnSortDescriptionCollectionConverter.DESCENDING, list[1]))
            {
                direction = ListSortDirection.Descending;
            }

            return new ProjectColumnSortDescription()
            {
                ColumnKey = colKey,
                Direction = direction
            };
        }
        /// <summary>
        /// Each sort description becomes one entry, in collection order, and the entries are joined
        /// by the list parser.
        /// </summary>
        private string ToString(ProjectColumnSortDescriptionCollection coll)
        {
            return this._listParser.ConstructList(
                    from ii in coll
                    select ToString(ii),
                    true
                );
        }

        /// <summary>
        /// Parses the text into entries and each entry into a sort description, keeping their
        /// order.
        /// </summary>
        private ProjectColumnSortDescriptionCollection ParseCollection(string text)
        {
            ProjectColumnSortDescriptionCollection coll = new ProjectColumnSortDescriptionCollection();
            IList<string> list = this._listParser.ParseList(text, true);
            coll.AddRange(
                from ii in list
                let item = new { i = ii, sd = this.ParseItem(ii) }
                where null != item.sd
                select item.sd
                );
            return coll;
        }

        /// <summary>
        /// The direction comes from targetType alone. A string target needs a collection value, or
        /// the result is null. A collection target parses any value's ToString text, and a null
        /// value is parsed as null text. Any other target type yields null.
        /// </summary>
        private object ConvertHelper(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture, bool isConvertingBack)
        {
            if (typeof(string) == targetType)
            {
                ProjectColumnSortDescriptionCollection coll = value as ProjectColumnSortDescriptionCollection;
                if (null != coll)
                    return ToString(coll);
            }
            else if (typeof(ProjectColumnSortDescriptionCollection) == targetType)
            {
                String str = null != value ? value.ToString() : null;
                return ParseCollection(str);
            }

            return null;
        }
        #endregion Private

        #endregion Methods

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ConvertHelper(value, targetType, parameter, culture, false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ConvertHelper(value, targetType, parameter, culture, true);
        }

        #endregion
    }

    /// <summary>
    /// Compares two lists with CoreUtilities.AreEqual and hashes them by XOR of element hashes. XOR
    /// ignores order, so [a,b] and [b,a] hash alike.
    /// </summary>
    internal class CollectionEqualityComparer<TCollection, TElement> :
        IEqualityComparer<TCollection>,
        System.Collections.IEqualityComparer
        where TCollection : IList<TElement>
    {
        public bool Equals(TCollection x, TCollection y)
        {
            return CoreUtilities.AreEqual((IList<TElement>)x, (IList<TElement>)y);
        }

        /// <summary>
        /// With XOR, a list holding the same element twice hashes to 0, the same as an empty or
        /// null list.
        /// </summary>
        public int GetHashCode(TCollection obj)
        {
            if (obj != null)
                return ((IEnumerable<TElement>)obj).
                        Aggregate(0, (h, i) => h ^ i.GetHashCode());

            return 0;
        }

        /// <summary>
        /// The non-generic members cast to TCollection, so objects of another type throw on the
        /// cast.
        /// </summary>
        bool System.Collections.IEqualityComparer.Equals(object x, object y)
        {
            return this.Equals((TCollection)x, (TCollection)y);
        }

        int System.Collections.IEqualityComparer.GetHashCode(object obj)
        {
            return this.GetHashCode((TCollection)obj);
        }
    }
}
