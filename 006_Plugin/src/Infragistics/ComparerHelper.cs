using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace Infragistics
{
	/// <summary>
	/// Creates comparisons based on the value of a property.
	/// </summary>
	internal static class ComparerHelper
	{
		#region CreateComparison

		/// <summary>
		/// Creates a comparison that compares two objects by the value of the specified property.
		/// </summary>
		/// <typeparam name="TOwner">The type that declares the property.</typeparam>
		/// <param name="propertyName">The name of the property whose values are compared.</param>
		/// <param name="propertyComparer">An optional IComparer&lt;T&gt; for the property type or IComparer used to compare the values.</param>
		/// <returns>The comparison or null if the property could not be found.</returns>
		internal static Func<TOwner, TOwner, int> CreateComparison<TOwner>(string propertyName, object propertyComparer = null)
		{
			Type ownerType = typeof(TOwner);
			PropertyInfo property = null;

			// walk up the hierarchy looking for a public and then a non-public instance property
			for (; ownerType != null && property == null; ownerType = ownerType.BaseType)
			{
				// Type.EmptyTypes skips indexers. At each level a public property wins over a
				// non-public one, and a derived type is searched before its base.
				property = ownerType.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public, null, null, Type.EmptyTypes, null);

				if (property == null)
					property = ownerType.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.NonPublic, null, null, Type.EmptyTypes, null);
			}

			if (property == null)
				return null;

			ParameterExpression x = Expression.Parameter(typeof(TOwner), "x");
			ParameterExpression y = Expression.Parameter(typeof(TOwner), "y");
			Expression xValue = Expression.Property(x, property);
			Expression yValue = Expression.Property(y, property);

			Type propertyType = property.PropertyType;
			Type genericComparerType = typeof(IComparer<>).MakeGenericType(propertyType);
			MethodInfo compareMethod = genericComparerType.GetMethod("Compare");
			Type comparerType = genericComparerType;

			if (propertyComparer == null)
			{
				Type defaultComparerType = typeof(Comparer<>).MakeGenericType(propertyType);
				// With no comparer given, Comparer<T>.Default for the property type is used, so
				// the type must be comparable or Compare throws when the delegate runs.
				propertyComparer = defaultComparerType.GetProperty("Default").GetValue(null, null);
			}
			else
			{
				Type actualComparerType = propertyComparer.GetType();

				// The generic interface is checked first, so a comparer implementing both
				// interfaces is called through IComparer<T>.
				if (genericComparerType.IsAssignableFrom(actualComparerType))
				{
					compareMethod = genericComparerType.GetMethod("Compare");
				}
				else if (typeof(IComparer).IsAssignableFrom(actualComparerType))
				{
					comparerType = typeof(IComparer);
					compareMethod = comparerType.GetMethod("Compare");

					// the non-generic comparer takes objects so value types have to be boxed
					if (propertyType.IsValueType)
					{
						xValue = Expression.Convert(xValue, typeof(object));
						yValue = Expression.Convert(yValue, typeof(object));
					}
				}
				else
				{
					// A comparer of the wrong type throws here, whereas a missing property returns
					// null.
					throw new ArgumentException("'propertyComparer' must be an IComparer<T> for the property type or IComparer");
				}
			}

			// The constant is typed as the interface so the call binds to the interface method;
			// the comparer instance is captured in the compiled delegate.
			MethodCallExpression compareCall = Expression.Call(Expression.Constant(propertyComparer, comparerType), compareMethod, xValue, yValue);

			return Expression.Lambda<Func<TOwner, TOwner, int>>(compareCall, x, y).Compile();
		}

		#endregion // CreateComparison
	}
}
