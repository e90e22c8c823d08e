using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics
{
    /// <summary>
    /// Defines a <see cref="DragGestureHandler"/> that selects models by rectangle.
    /// </summary>
    public class RectangleSelectionHandler : DragGestureHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleSelectionHandler"/> class.
        /// </summary>
        public RectangleSelectionHandler()
        {
            this.SelectionMode = RectangleSelectionMode.Automatic;
        }

        /// <summary>
        /// Gets or sets the selection mode.
        /// </summary>
        /// <value>The selection mode.</value>
        public RectangleSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets the selection rectangle.
        /// </summary>
        /// <value>The selection rectangle.</value>
        protected Rectangle SelectionRectangle { get; set; }

        /// <summary>
        /// Gets or sets the start point.
        /// </summary>
        /// <value>The start point.</value>
        protected Point Start { get; set; }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>The end point.</value>
        protected Point End { get; set; }

        /// <summary>
        /// Gets the selection modifier.
        /// </summary>
        /// <param name="modifiers">The modifier keys.</param>
        /// <returns></returns>
        public static SelectionModifier GetModifier(ModifierKeys modifiers)
        {
            // Modifiers are compared for equality, not as flags, so a combination such as
            // Control+Shift matches none of these and falls through to Set.
            if (modifiers == ModifierKeys.Alt)
            {
                return SelectionModifier.Subtract;
            }

            if (modifiers == ModifierKeys.Control)
            {
                return SelectionModifier.Toggle;
            }

            if (modifiers == ModifierKeys.Shift)
            {
                return SelectionModifier.Add;
            }

            return SelectionModifier.Set;
        }

        /// <summary>
        /// Handles hits on the specified view using the specified modifier.
        /// </summary>
        /// <param name="sender">The sender view.</param>
        /// <param name="hits">The hits.</param>
        /// <param name="modifier">The modifier.</param>
        public static void HandleHits(IVisualizationView sender, IEnumerable<HitTestResult> hits, SelectionModifier modifier)
        {
            // Several hits can land on the same model, so duplicates are removed before selecting;
            // an empty hit list still reaches the selection manager, which with the Set modifier
            // may clear the current selection.
            var hitArray = hits.Select(hit => hit.Model).Distinct().ToArray();
            sender.SelectionManager.Select(hitArray, modifier);
        }

        /// <summary>
        /// Starts the gesture of the current handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Starting(IVisualizationView sender, Args args)
        {
            base.Starting(sender, args);
            this.Start = args.Position;
            this.SelectionRectangle = RectangleFromPoints(args.Position, args.Position);
        }

        /// <summary>
        /// Updates the current drag gesture with a delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Delta(IVisualizationView sender, Args args)
        {
            base.Delta(sender, args);
            this.End = args.Position;
            this.SelectionRectangle = RectangleFromPoints(this.StartPosition, args.Position);
            sender.ShowRectangle(this.SelectionRectangle);
        }

        /// <summary>
        /// Completes the drag gesture with the last delta value.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DragGestureHandler.Args"/> instance containing the event data.</param>
        public override void Completed(IVisualizationView sender, Args args)
        {
            base.Completed(sender, args);
            sender.HideRectangle();
            // A click without movement, or a purely horizontal or vertical drag, gives a
            // zero-sized rectangle and selects nothing; the rectangle is still hidden first.
            if (this.SelectionRectangle.Width == 0 || this.SelectionRectangle.Height == 0)
            {
                return;
            }

            var modifier = GetModifier(args.Modifiers);
            // End is only assigned in Delta, so it keeps the value from the previous gesture if
            // this one had no moves; the rectangle check above returns before that can matter.
            var options = new HitTestOptions { RectangleHitMode = GetHitMode(this.SelectionMode, this.Start, this.End) };
            var hits = sender.HitTest(this.SelectionRectangle, options).ToArray();
            HandleHits(sender, hits, modifier);
        }

        /// <summary>
        /// Gets the hit mode depending on selected mode.
        /// </summary>
        /// <param name="mode">The selection mode.</param>
        /// <param name="start">The start point.</param>
        /// <param name="end">The end point.</param>
        /// <returns></returns>
        protected static RectangleHitMode GetHitMode(RectangleSelectionMode mode, Point start, Point end)
        {
            switch (mode)
            {
                case RectangleSelectionMode.Partial:
                    return RectangleHitMode.Partial;
                case RectangleSelectionMode.Enclosed:
                    return RectangleHitMode.Enclosed;
                case RectangleSelectionMode.Automatic:
                    // In Automatic mode a right-to-left drag selects anything the rectangle
                    // touches, and a left-to-right drag only what it fully encloses. For example
                    // start X 200 and end X 50 gives Partial.
                    if (start.X > end.X)
                    {
                        return RectangleHitMode.Partial;
                    }

                    return RectangleHitMode.Enclosed;
                default:
                    // Reached only for an enum value outside the three known modes.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Creates a new <see cref="Rectangle"/> from two points.
        /// </summary>
        /// <param name="p1">The first point.</param>
        /// <param name="p2">The second point.</param>
        /// <returns>A new rectangle.</returns>
        private static Rectangle RectangleFromPoints(Point p1, Point p2)
        {
            // Normalizes the corners so the drag can go in any direction; points (30, 80) and (10,
            // 20) give left 10, top 20, right 30, bottom 80.
            return new Rectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
        }
    }
}
