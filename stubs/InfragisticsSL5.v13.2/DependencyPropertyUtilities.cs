// Stand-in for Infragistics' shared base library (outside code): registers dependency properties with WPF.
using System;
using System.Windows;

namespace Infragistics
{
	/// <summary>Registers dependency properties and builds their metadata.</summary>
	public static class DependencyPropertyUtilities
	{
		[Flags]
		public enum MetadataOptionFlags
		{
			None = 0,
			BindsTwoWayByDefault = 1,
			AffectsMeasure = 2,
			AffectsArrange = 4,
			AffectsRender = 8,
			Inherits = 16,
		}

		public static PropertyMetadata CreateMetadata(object defaultValue)
		{
			return new PropertyMetadata(defaultValue);
		}

		public static PropertyMetadata CreateMetadata(object defaultValue, PropertyChangedCallback changedCallback)
		{
			return new PropertyMetadata(defaultValue, changedCallback);
		}

		public static PropertyMetadata CreateMetadata(object defaultValue, PropertyChangedCallback changedCallback, MetadataOptionFlags flags)
		{
			FrameworkPropertyMetadataOptions options = FrameworkPropertyMetadataOptions.None;

			if ((flags & MetadataOptionFlags.BindsTwoWayByDefault) != 0)
				options |= FrameworkPropertyMetadataOptions.BindsTwoWayByDefault;
			if ((flags & MetadataOptionFlags.AffectsMeasure) != 0)
				options |= FrameworkPropertyMetadataOptions.AffectsMeasure;
			if ((flags & MetadataOptionFlags.AffectsArrange) != 0)
				options |= FrameworkPropertyMetadataOptions.AffectsArrange;
			if ((flags & MetadataOptionFlags.AffectsRender) != 0)
				options |= FrameworkPropertyMetadataOptions.AffectsRender;
			if ((flags & MetadataOptionFlags.Inherits) != 0)
				options |= FrameworkPropertyMetadataOptions.Inherits;

			return new FrameworkPropertyMetadata(defaultValue, options, changedCallback);
		}

		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
		{
			return DependencyProperty.Register(name, propertyType, ownerType, FixMetadata(metadata, propertyType));
		}

		public static DependencyProperty Register(string name, Type propertyType, Type ownerType, object defaultValue, PropertyChangedCallback changedCallback)
		{
			return Register(name, propertyType, ownerType, new PropertyMetadata(defaultValue, changedCallback));
		}

		public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
		{
			return DependencyProperty.RegisterReadOnly(name, propertyType, ownerType, FixMetadata(metadata, propertyType));
		}

		public static DependencyPropertyKey RegisterReadOnly(string name, Type propertyType, Type ownerType, object defaultValue, PropertyChangedCallback changedCallback)
		{
			return RegisterReadOnly(name, propertyType, ownerType, new PropertyMetadata(defaultValue, changedCallback));
		}

		public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
		{
			return DependencyProperty.RegisterAttached(name, propertyType, ownerType, FixMetadata(metadata, propertyType));
		}

		public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, object defaultValue, PropertyChangedCallback changedCallback)
		{
			return RegisterAttached(name, propertyType, ownerType, new PropertyMetadata(defaultValue, changedCallback));
		}

		public static DependencyPropertyKey RegisterAttachedReadOnly(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
		{
			return DependencyProperty.RegisterAttachedReadOnly(name, propertyType, ownerType, FixMetadata(metadata, propertyType));
		}

		public static DependencyPropertyKey RegisterAttachedReadOnly(string name, Type propertyType, Type ownerType, object defaultValue, PropertyChangedCallback changedCallback)
		{
			return RegisterAttachedReadOnly(name, propertyType, ownerType, new PropertyMetadata(defaultValue, changedCallback));
		}

		public static string GetName(DependencyProperty property)
		{
			return property == null ? null : property.Name;
		}

		// Silverlight accepted a null default for value-type properties; WPF needs a value of the property's type.
		private static PropertyMetadata FixMetadata(PropertyMetadata metadata, Type propertyType)
		{
			if (metadata == null)
				return null;

			object defaultValue = metadata.DefaultValue;

			if (defaultValue == DependencyProperty.UnsetValue || defaultValue == null)
			{
				if (!propertyType.IsValueType || Nullable.GetUnderlyingType(propertyType) != null)
					return metadata;

				defaultValue = Activator.CreateInstance(propertyType);
			}
			else if (defaultValue.GetType() == propertyType || propertyType.IsInstanceOfType(defaultValue))
				return metadata;
			else if (propertyType.IsEnum || propertyType.IsPrimitive)
				defaultValue = propertyType.IsEnum ? Enum.ToObject(propertyType, defaultValue) : Convert.ChangeType(defaultValue, propertyType, System.Globalization.CultureInfo.InvariantCulture);
			else
				return metadata;

			FrameworkPropertyMetadata fpm = metadata as FrameworkPropertyMetadata;

			if (fpm != null)
			{
				var copy = new FrameworkPropertyMetadata(defaultValue, fpm.PropertyChangedCallback, fpm.CoerceValueCallback);
				copy.BindsTwoWayByDefault = fpm.BindsTwoWayByDefault;
				copy.AffectsMeasure = fpm.AffectsMeasure;
				copy.AffectsArrange = fpm.AffectsArrange;
				copy.AffectsRender = fpm.AffectsRender;
				copy.Inherits = fpm.Inherits;
				return copy;
			}

			return new PropertyMetadata(defaultValue, metadata.PropertyChangedCallback, metadata.CoerceValueCallback);
		}
	}
}
