using System;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A helper class providing methods to calculate world rectangle.
	/// </summary>
	internal static class WorldRectangleCalculator
	{
		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <typeparam name="tItem">The type of items.</typeparam>
		/// <param name="currentRect">The initial rectangle to union.</param>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <param name="provideRectangle">The action to perform upon receiving every object to return a rectangle.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate<tItem>(Rect currentRect, IEnumerable<tItem> items, Func<tItem, Rect> provideRectangle)
		{
			// Rect is a struct, so Union grows only this parameter's copy and the caller's
			// rectangle is unchanged. Items are enumerated once, and a null sequence throws at the
			// foreach.
			foreach (tItem item in items)
			{
				// An empty rectangle returned by provideRectangle leaves the union unchanged.
				currentRect.Union(provideRectangle(item));
			}
			return currentRect;
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <typeparam name="tItem">The type of items.</typeparam>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <param name="provideRectangle">The action to perform upon receiving every object to return a rectangle.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate<tItem>(IEnumerable<tItem> items, Func<tItem, Rect> provideRectangle)
		{
			// Rect.Empty is the identity for Union, so an empty sequence returns Rect.Empty;
			// otherwise the result is just the bounds of the items.
			return Calculate<tItem>(Rect.Empty, items, provideRectangle);
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <typeparam name="tItem">The type of items.</typeparam>
		/// <param name="currentRect">The initial rectangle to union.</param>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <param name="providePoint">The action to perform upon receiving every object to return a point.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate<tItem>(Rect currentRect, IEnumerable<tItem> items, Func<tItem, Point> providePoint)
		{
			foreach (tItem item in items)
			{
				// A point unions as a zero-size rectangle. Starting from Rect.Empty, the points
				// (1,2) and (4,6) give X=1, Y=2, Width=3, Height=4, while a single point gives
				// Width and Height of 0.
				currentRect.Union(providePoint(item));
			}
			return currentRect;
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <typeparam name="tItem">The type of items.</typeparam>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <param name="providePoint">The action to perform upon receiving every object to return a point.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate<tItem>(IEnumerable<tItem> items, Func<tItem, Point> providePoint)
		{
			return Calculate<tItem>(Rect.Empty, items, providePoint);
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <param name="currentRect">The initial rectangle to union.</param>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate(Rect currentRect, IEnumerable<MapElement> items)
		{
			return Calculate<MapElement>(currentRect, items, m => m.WorldRect);
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <param name="currentRect">The initial rectangle to union.</param>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate(Rect currentRect, IEnumerable<Point> items)
		{
			// The identity lambda returns Point, so this binds to the point overload, because
			// Point has no conversion to Rect.
			return Calculate<Point>(currentRect, items, p => p);
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <param name="currentRect">The initial rectangle to union.</param>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate(Rect currentRect, IEnumerable<Rect> items)
		{
			// Here the lambda returns Rect, so the rectangle overload is used.
			return Calculate<Rect>(currentRect, items, r => r);
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate(IEnumerable<MapElement> items)
		{
			return Calculate(Rect.Empty, items);
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate(IEnumerable<Point> items)
		{
			return Calculate(Rect.Empty, items);
		}

		/// <summary>
		/// Returns a rectangle representing the union of rectangles that contain all the items provided.
		/// </summary>
		/// <param name="items">The items to calculate the world rect on.</param>
		/// <returns>The rectangle containing all items.</returns>
		public static Rect Calculate(IEnumerable<Rect> items)
		{
			return Calculate(Rect.Empty, items);
		}
	}
}
