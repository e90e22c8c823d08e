using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Effects;
	using System.Xaml;

	/// <summary>
	/// Represents a figure in the drawing.
	/// </summary>
	/// <condition>The derived class has a default constructor.</condition>
	public abstract class FigureDataFlowBase : FigureBaseNH, IDataFlowSource, IDataFlowObject, IDataFlowTarget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FigureDataFlowBase" /> class.
		/// </summary>
		protected FigureDataFlowBase(IDataFlowTarget target)
		{
			// The figure registers itself with the data-flow service only when it has no entry
			// yet, and is then added as a reference of the given target.
			if (DataFlowEntry == null)
				DataFlowService.Service.Register("Geometry", "GeometryView2D", this);

			if (target != null)
				target.AddReference(this);
		}

		/// <summary>
		/// Notifies the next entry about owner or source change.
		/// </summary>
		public void NotifyChanged() => DataFlowEntry?.NotifyChanged(this);

		/// <summary>
		/// Specifies the source of a <see cref="IDataFlowSource"/> object in a data flow pipeline.
		/// </summary>
		/// <remarks>
		/// A source root lets you define an object that the framework will recognize and support as unique.
		/// </remarks>
		public IDataFlowEntry DataFlowEntry { get; set; }

		/// <summary>
		/// Adds the reference.
		/// </summary>
		/// <param name="source">The source.</param>
		public void AddReference(IDataFlowSource source) => DataFlowEntry?.AddReference(source);

		/// <summary>
		/// Perform conversion per frame.
		/// </summary>
		/// <param name="sourceArray">The source array.</param>
		public void PerformAction(IDataFlowSource[] sourceArray) { }

		/// <summary>
		/// Override this to react when the pipeline action fails. The default ignores the failure.
		/// </summary>
		public virtual void PerformActionOnException(IDataFlowSource[] sourceArray) { }
	}
}
