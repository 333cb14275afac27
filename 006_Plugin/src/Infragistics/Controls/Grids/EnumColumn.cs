/*
 * Edits an enum-typed grid column through a content provider chosen from the column's DataType at
 * runtime. A bool column gets a provider over BooleanEnum, with two converters that map true/false
 * to Yes/No and back. Any other type gets EnumColumnContentProvider closed over that type.
 * EditModeDropDownFilterProvider lets callers narrow the drop-down for each cell.
 */
using System;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Grids
{
	internal class EnumColumn : CustomDisplayEditableColumn
	{
		public static readonly DependencyProperty EditModeDropDownFilterProviderProperty = DependencyPropertyUtilities.Register("EditModeDropDownFilterProvider",
			typeof(Func<Cell, Func<object, bool>>),
			typeof(EnumColumn),
			DependencyPropertyUtilities.CreateMetadata(null));

		#region Constructors

		public EnumColumn()
		{
		} 

		#endregion //Constructors

		#region Base Class Overrides

		#region GenerateContentProvider

		internal protected override ColumnContentProviderBase GenerateContentProvider()
		{
			var type = this.DataType;
			if (type == typeof(bool))
			{
				return new EnumColumnContentProvider<BooleanEnum>()
				{
					ConvertFromEnumCallback = EnumToBool,
					ConvertToEnumCallback = BoolToEnum
				};
			}
			else
			{
				// Closes the generic over DataType by reflection. A type that breaks the
				// provider's struct constraint makes MakeGenericType throw, and a non-enum struct
				// trips the provider's static check.
				var contentProviderType = typeof(EnumColumnContentProvider<>).MakeGenericType(type);
				return (ColumnContentProviderBase)Activator.CreateInstance(contentProviderType);
			}
		} 

		#endregion //GenerateContentProvider	
    
		#endregion //Base Class Overrides	

		#region Properties

		#region Public

		public Func<Cell, Func<object, bool>> EditModeDropDownFilterProvider
		{
			get
			{ return (Func<Cell, Func<object, bool>>)this.GetValue(EditModeDropDownFilterProviderProperty); }
			set
			{ this.SetValue(EditModeDropDownFilterProviderProperty, value); }
		} 

		#endregion //Public

		#endregion //Properties

		#region StaticMethods

		/// <summary>
		/// Maps a boxed true to Yes and a boxed false to No; anything else, such as null, passes
		/// through unchanged.
		/// </summary>
		static object BoolToEnum(object boolValue)
		{
			bool trueValue = true;
			if (trueValue.Equals(boolValue))
			{
				return BooleanEnum.Yes;
			}
			else if (false.Equals(boolValue))
				return BooleanEnum.No;
			else
				return boolValue;
		}

		/// <summary>
		/// Inverse of BoolToEnum, handing back the shared boxed booleans.
		/// </summary>
		static object EnumToBool(object enumValue)
		{
			if (BooleanEnum.No.Equals(enumValue))
				return KnownBoxes.FalseBox;

			if (BooleanEnum.Yes.Equals(enumValue))
				return KnownBoxes.TrueBox;

			return enumValue;
		}
		#endregion //StaticMethods
	}
}
