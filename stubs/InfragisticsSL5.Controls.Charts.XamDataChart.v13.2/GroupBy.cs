// Stand-in for Infragistics' XamDataChart (outside code): groups data items into rows, one column per key.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Charts
{
	/// <summary>Groups the items by <see cref="GroupMemberPath"/> into rows: each row has its group as "Key" and,
	/// for each distinct value k of <see cref="KeyMemberPath"/>, the sum of <see cref="ValueMemberPath"/> as "k_Value".</summary>
	public class GroupBy : IEnumerable
	{
		public IEnumerable ItemsSource { get; set; }
		public string KeyMemberPath { get; set; }
		public string GroupMemberPath { get; set; }
		public string ValueMemberPath { get; set; }

		/// <summary>The value columns ("k_Value"), in the order their keys first appear.</summary>
		internal IList<string> ValueColumns
		{
			get
			{
				return Items().Select(i => Column(MemberPath.Read(i, KeyMemberPath))).Distinct().ToList();
			}
		}

		private IEnumerable<object> Items()
		{
			return ItemsSource == null ? Enumerable.Empty<object>() : ItemsSource.Cast<object>().Where(i => i != null);
		}

		private static string Column(object key)
		{
			return key + "_Value";
		}

		public IEnumerator GetEnumerator()
		{
			IList<string> columns = ValueColumns;
			foreach (IGrouping<object, object> group in Items().GroupBy(i => MemberPath.Read(i, GroupMemberPath)))
			{
				Dictionary<string, object> row = new Dictionary<string, object>();
				row["Key"] = group.Key;
				foreach (string column in columns)
					row[column] = null;
				foreach (object item in group)
				{
					string column = Column(MemberPath.Read(item, KeyMemberPath));
					double sum = (row[column] == null ? 0 : (double)row[column]) + (MemberPath.Number(item, ValueMemberPath) ?? 0);
					row[column] = sum;
				}
				yield return row;
			}
		}
	}
}
