// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Windows;

namespace Infragistics.Collections
{
	/// <summary>A recyclable item shown by an element of type <typeparamref name="T"/>.</summary>
	public abstract class RecyclingContainer<T> : ISupportRecycling where T : FrameworkElement
	{
		public FrameworkElement AttachedElement { get; set; }

		public bool IsDirty { get; set; }

		protected virtual Type RecyclingElementType
		{
			get { return typeof(T); }
		}

		protected abstract T CreateInstanceOfRecyclingElement();

		protected virtual void OnElementAttached(T element)
		{
		}

		protected virtual bool OnElementReleasing(T element)
		{
			return true;
		}

		protected virtual void OnElementReleased(T element)
		{
		}

		Type ISupportRecycling.RecyclingElementType
		{
			get { return this.RecyclingElementType; }
		}

		FrameworkElement ISupportRecycling.CreateInstanceOfRecyclingElement()
		{
			return this.CreateInstanceOfRecyclingElement();
		}

		void ISupportRecycling.OnElementAttached(FrameworkElement element)
		{
			this.OnElementAttached((T)element);
		}

		bool ISupportRecycling.OnElementReleasing(FrameworkElement element)
		{
			return this.OnElementReleasing((T)element);
		}

		void ISupportRecycling.OnElementReleased(FrameworkElement element)
		{
			this.OnElementReleased((T)element);
		}
	}
}
