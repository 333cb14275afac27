/*
 * Base class for objects that supply a layer's content for a control of type TControl and expose
 * measure, arrange and unload hooks that each subclass must implement. The control and its
 * ElementLayerInfo are fixed at construction. The ElementLayerPanel<TControl> is attached later
 * through InitializePanel, and until it is attached the two invalidation helpers do nothing.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;



using System.Runtime.CompilerServices; 

#endregion // Using directives

namespace Infragistics.Controls.Primitives
{
	internal abstract class LayerContentGenerator<TControl> 
		where TControl : class

	{
		#region Fields

		private ElementLayerPanel<TControl> _panel;
		private TControl _control;
		private ElementLayerInfo _layerInfo;

		#endregion // Fields

		#region Constructor

		/// <summary>
		/// Both arguments go through CoreUtilities.ValidateNotNull before they are stored, and
		/// neither field is assigned anywhere else, so Control and Identifier read the same values
		/// for the generator's whole life.
		/// </summary>
		protected LayerContentGenerator(TControl control, ElementLayerInfo layerInfo)
		{
			CoreUtilities.ValidateNotNull(control, "control");
			CoreUtilities.ValidateNotNull(layerInfo, "layerInfo");

			_control = control;
			_layerInfo = layerInfo;
		}

		#endregion // Constructor

		#region Base class overrides

			#region ArrangeOverride

		/// <summary>
		/// This returns a Rect, not the Size that a framework ArrangeOverride returns, so callers
		/// get a position as well as a size.
		/// </summary>
		protected internal abstract Rect ArrangeOverride(Size finalSize);

			#endregion // ArrangeOverride

			#region MeasureOverride

		protected internal abstract Size MeasureOverride(Size availableSize);

			#endregion // MeasureOverride

			#region OnUnloaded

		protected internal abstract void OnUnloaded();

			#endregion // OnUnloaded

		#endregion // Base class overrides

		#region Properties

			#region Public Properties

				#region Control

		public TControl Control
		{
			get { return _control; }
		}

				#endregion // Control

				#region Identifier

		public string Identifier
		{
			get { return _layerInfo.Identifier; }
		}

				#endregion // Identifier

			#endregion // Public Properties

			#region Internal Properties

				#region LayerInfo

		internal ElementLayerInfo LayerInfo
		{
			get { return _layerInfo; }
		} 

				#endregion // LayerInfo

			#endregion // Internal Properties

		#endregion // Properties

		#region Methods

			#region Internal Methods

				#region InitializePanel

		/// <summary>
		/// This throws only when a panel is already attached and another non-null panel is passed,
		/// even if it is the same panel. Passing null always detaches, so attaching A, then null,
		/// then B succeeds, while attaching A and then B throws.
		/// </summary>
		internal void InitializePanel(ElementLayerPanel<TControl> panel)
		{
			if (_panel != null && panel != null)
				throw new InvalidOperationException();

			_panel = panel;
		}

				#endregion // InitializePanel

			#endregion // Internal Methods

			#region Protected/Internal Methods

				#region InvalidateArrange

		/// <summary>
		/// This does nothing while no panel is attached, so subclasses can call it at any time,
		/// including before InitializePanel.
		/// </summary>
		protected internal void InvalidateArrange()
		{
			if (this.Panel != null)
				this.Panel.InvalidateArrange();
		}

				#endregion // InvalidateArrange

				#region InvalidateMeasure

		protected internal void InvalidateMeasure()
		{
			if (this.Panel != null)
				this.Panel.InvalidateMeasure();
		}

				#endregion // InvalidateMeasure

				#region Panel

		/// <summary>
		/// The generic panel is returned as a plain Panel, which compiles only because
		/// ElementLayerPanel&lt;TControl&gt; derives from Panel.
		/// </summary>
		protected internal Panel Panel
		{
			get { return _panel; }
		}

				#endregion // Panel

			#endregion // Protected/Internal Methods

		#endregion // Methods
	}
}
