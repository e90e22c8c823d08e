/*
 * Feeds synthetic mouse, wheel and touch events straight into the gesture recognizers' Handle,
 * which returns whether the event was consumed. Each test then reads the outcome off a TestView or
 * off handlers that record their callbacks. The view is 200 by 100, and its camera starts at
 * (10,0,0) looking at the origin with Z up. Every expected camera position is worked out from that
 * start. xUnit creates a new class instance for each test, so each test starts with a fresh view
 * whose hit lists are empty.
 */
using System.Collections.Generic;
using System.Threading;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.GestureManager;
using OBBEBEX.One.Graphics.Shared.C3DC;
using Xunit;

namespace OBBEBEXOneGraphics.Tests
{
    public class GestureTests
    {
        /// <summary>
        /// Created per test instance, so hits added and camera moves made by one test never reach
        /// another.
        /// </summary>
        private readonly TestView view = new TestView();

        private class RecordingClickHandler : ClickGestureHandler
        {
            /// <summary>
            /// Keeps the Args of every completed click, so a test can check both how many clicks
            /// there were and what each one carried.
            /// </summary>
            public List<Args> Clicks { get; } = new List<Args>();
            public override void Completed(IVisualizationView sender, Args args) { Clicks.Add(args); }
        }

        private class RecordingPinchHandler : PanPinchRotateGestureHandler
        {
            public List<string> Calls { get; } = new List<string>();
            /// <summary>
            /// Span, Orientation and the centroid are formatted into strings, so a whole call
            /// sequence can be compared with one Assert.Equal.
            /// </summary>
            public override void Starting(IVisualizationView sender, Args args) { Calls.Add($"start {args.Span} {args.Orientation}"); }
            public override void Delta(IVisualizationView sender, Args args) { Calls.Add($"delta {args.Span} {args.Orientation} {args.Centroid.X},{args.Centroid.Y}"); }
            /// <summary>
            /// Records only whether Completed received null args.
            /// </summary>
            public override void Completed(IVisualizationView sender, Args args) { Calls.Add("completed " + (args == null)); }
        }

        /// <summary>
        /// Left press, a single move and a release, each of which must be consumed. The modifiers
        /// apply only to the press.
        /// </summary>
        private static void Drag(GestureRecognizer recognizer, IVisualizationView view, Point from, Point to, ModifierKeys modifiers = ModifierKeys.None)
        {
            Assert.True(recognizer.Handle(view, new MouseDownArgs { Button = MouseButton.Left, ModifierKeys = modifiers, Position = from, ClickCount = 1 }));
            Assert.True(recognizer.Handle(view, new MouseMoveArgs { Position = to }));
            Assert.True(recognizer.Handle(view, new MouseUpArgs { Button = MouseButton.Left, Position = to }));
        }

        [Fact]
        public void ClickIsRecognizedOnlyWhenReleasedNearWhereItWentDown()
        {
            var handler = new RecordingClickHandler();
            var recognizer = new MouseClickGestureRecognizer { Handler = handler };

            // The right button is not consumed by this recognizer.
            Assert.False(recognizer.Handle(view, new MouseDownArgs { Button = MouseButton.Right, Position = new Point(10, 10) }));
            Assert.True(recognizer.Handle(view, new MouseDownArgs { Button = MouseButton.Left, Position = new Point(10, 10), ClickCount = 2 }));
            Thread.Sleep(20);
            Assert.True(recognizer.Handle(view, new MouseUpArgs { Button = MouseButton.Left, Position = new Point(12, 11) }));
            Assert.Single(handler.Clicks);
            // The click reports the release position, 12, not the press position, 10.
            Assert.Equal(12, handler.Clicks[0].Position.X);
            // The click count comes from the press, which said 2.
            Assert.Equal(2, handler.Clicks[0].ClickCount);

            // Moved 5 pixels or more: consumed, but no click.
            recognizer.Handle(view, new MouseDownArgs { Button = MouseButton.Left, Position = new Point(10, 10) });
            Thread.Sleep(20);
            Assert.True(recognizer.Handle(view, new MouseUpArgs { Button = MouseButton.Left, Position = new Point(15, 10) }));
            Assert.Single(handler.Clicks);
            // A release with no press in progress is not consumed.
            Assert.False(recognizer.Handle(view, new MouseUpArgs { Button = MouseButton.Left, Position = new Point(10, 10) }));
        }

        [Fact]
        public void TapIsRecognizedOnlyWhenLiftedNearWhereItWentDown()
        {
            var handler = new RecordingClickHandler();
            var recognizer = new TouchTapGestureRecognizer { Handler = handler };

            // One touch point puts a finger down; an empty Touches array lifts it.
            Assert.True(recognizer.Handle(view, new TouchArgs { Touches = new[] { new Point(10, 10) } }));
            Thread.Sleep(20);
            Assert.True(recognizer.Handle(view, new TouchArgs { Touches = new Point[0] }));
            Assert.Single(handler.Clicks);
            Assert.Equal(10, handler.Clicks[0].Position.X);

            // Moved 20 pixels before lifting: a drag, not a tap.
            recognizer.Handle(view, new TouchArgs { Touches = new[] { new Point(10, 10) } });
            // Moving the finger is not consumed, but the later lift still is, and it records no
            // tap.
            Assert.False(recognizer.Handle(view, new TouchArgs { Touches = new[] { new Point(30, 10) } }));
            Thread.Sleep(20);
            Assert.True(recognizer.Handle(view, new TouchArgs { Touches = new Point[0] }));
            Assert.Single(handler.Clicks);
        }

        [Fact]
        public void RectangleDragSelectsTheDistinctModelsHit()
        {
            var model = new CompositeModel(new IxrivexGraphicsFactory());
            // The same model is hit twice, yet the selection must hold it only once.
            view.RectangleHits.AddRange(new[] { new HitTestResult { Model = model }, new HitTestResult { Model = model } });
            var recognizer = new MouseDragGestureRecognizer { Button = MouseButton.Left, ModifierKeys = ModifierKeys.Control, Handler = new RectangleSelectionHandler() };

            // Without Control the press does not match the recognizer's ModifierKeys and is not
            // consumed.
            Assert.False(recognizer.Handle(view, new MouseDownArgs { Button = MouseButton.Left, Position = new Point(200, 50) }));
            Assert.True(recognizer.Handle(view, new MouseDownArgs { Button = MouseButton.Left, ModifierKeys = ModifierKeys.Control, Position = new Point(200, 50) }));
            Assert.True(recognizer.Handle(view, new MouseMoveArgs { Position = new Point(50, 150) }));
            var shown = view.ShownRectangle.Value;
            // Pressing at (200,50) and moving to (50,150) shows a normalized rectangle: Left 50,
            // Top 50, Right 200, Bottom 150.
            Assert.Equal(new[] { 50.0, 50, 200, 150 }, new[] { shown.Left, shown.Top, shown.Right, shown.Bottom });
            Assert.True(recognizer.Handle(view, new MouseUpArgs { Button = MouseButton.Left, Position = new Point(50, 150) }));

            // Releasing the button hides the rectangle.
            Assert.Null(view.ShownRectangle);
            // Dragged right to left: whatever the rectangle touches.
            Assert.Equal(RectangleHitMode.Partial, view.LastOptions.RectangleHitMode);
            Assert.Equal(new Model[] { model }, view.Selected);
            // Control alone maps to Toggle.
            Assert.Equal(SelectionModifier.Toggle, view.LastModifier);
        }

        [Fact]
        public void SelectionModifierAndHitModeFollowKeysAndDragDirection()
        {
            Assert.Equal(SelectionModifier.Add, RectangleSelectionHandler.GetModifier(ModifierKeys.Shift));
            Assert.Equal(SelectionModifier.Subtract, RectangleSelectionHandler.GetModifier(ModifierKeys.Alt));
            // With Control and Shift held together, the result is Set, not Toggle or Add.
            Assert.Equal(SelectionModifier.Set, RectangleSelectionHandler.GetModifier(ModifierKeys.Control | ModifierKeys.Shift));

            var recognizer = new MouseDragGestureRecognizer { Button = MouseButton.Left, Handler = new RectangleSelectionHandler() };
            // A left-to-right drag from (10,10) to (60,40) with no keys asks for enclosed hits and
            // Set.
            Drag(recognizer, view, new Point(10, 10), new Point(60, 40));
            Assert.Equal(RectangleHitMode.Enclosed, view.LastOptions.RectangleHitMode);
            Assert.Equal(SelectionModifier.Set, view.LastModifier);

            // A drag along one axis only selects nothing.
            view.Select(new Model[0], SelectionModifier.Add);
            Drag(recognizer, view, new Point(10, 10), new Point(60, 10));
            // LastModifier is still Add, so the zero-height drag from (10,10) to (60,10) made no
            // Select call.
            Assert.Equal(SelectionModifier.Add, view.LastModifier);
        }

        [Fact]
        public void DragRotatesTheCameraAboutThePointHit()
        {
            view.PointHits.Add(new PointHitTestResult { Position = new Point3D(0, 0, 0) });

            // Turntable about Z: 180 pixels to the right turn the camera 90 degrees the other way.
            var turntable = new MouseDragGestureRecognizer { Button = MouseButton.Left, Handler = new RotateGestureHandler { RotationAxis = new Vector3D(0, 0, 1) } };
            Drag(turntable, view, new Point(10, 50), new Point(190, 50));
            // The camera moves from (10,0,0) to (0,-10,0), a quarter turn about the hit point at
            // the same distance of 10.
            AssertPoint(new Point3D(0, -10, 0), view.Camera.Position);
            // Position plus LookDirection lands on the origin, so the camera still looks at the
            // hit point.
            AssertPoint(new Point3D(0, 0, 0), view.Camera.Position + view.Camera.LookDirection);

            // Trackball: from the middle of the view to the edge of the ball is the same quarter turn.
            var other = new TestView();
            other.PointHits.Add(new PointHitTestResult { Position = new Point3D(0, 0, 0) });
            var trackball = new MouseDragGestureRecognizer { Button = MouseButton.Left, Handler = new RotateGestureHandler() };
            // (150,50) is 50 pixels from the centre (100,50) of the 200 by 100 view, which is half
            // the view's height.
            Drag(trackball, other, new Point(100, 50), new Point(150, 50));
            AssertPoint(new Point3D(0, -10, 0), other.Camera.Position);
            // The trackball turn about the vertical leaves UpDirection's Z component at 1.
            Assert.Equal(1, other.Camera.UpDirection.Z, 9);
        }

        [Fact]
        public void WheelZoomsTowardsThePointUnderThePointer()
        {
            view.PointHits.Add(new PointHitTestResult { Position = new Point3D(0, 0, 0) });
            var recognizer = new MouseWheelGestureRecognizer { Handler = new ZoomWheelGestureHandler() };

            // With Shift held the wheel event is not consumed and the camera does not move.
            Assert.False(recognizer.Handle(view, new MouseWheelArgs { ModifierKeys = ModifierKeys.Shift, Delta = 120 }));
            Assert.True(recognizer.Handle(view, new MouseWheelArgs { Position = new Point(100, 50), Delta = 120 }));
            // One notch of 120 scales the distance from the point by exp(-0.3): 10 becomes about
            // 7.408.
            Assert.Equal(10 * System.Math.Exp(-0.3), view.Camera.Position.X, 9);
            AssertPoint(new Point3D(0, 0, 0), view.Camera.Position + view.Camera.LookDirection);

            // With inertia the same notch is spread over the following frames.
            var other = new TestView();
            var inertial = new MouseWheelGestureRecognizer { Handler = new ZoomWheelGestureHandler { IsInertiaEnabled = true } };
            inertial.Handle(other, new MouseWheelArgs { Delta = 120 });
            // With inertia the notch itself leaves the camera at 10; the motion happens only in
            // OnFrame.
            Assert.Equal(10, other.Camera.Position.X, 9);
            double previous = 10;
            for (int frame = 0; frame < 10; frame++)
            {
                inertial.OnFrame(other);
                // Every one of the ten frames must bring the camera strictly closer.
                Assert.True(other.Camera.Position.X < previous);
                previous = other.Camera.Position.X;
            }
        }

        [Fact]
        public void ZoomRectangleFillsTheViewAndIgnoresSmallRectangles()
        {
            var handler = new ZoomRectangleGestureHandler();
            int completed = 0;
            handler.GestureCompleted += (s, e) => completed++;
            var recognizer = new MouseDragGestureRecognizer { Button = MouseButton.Left, Handler = handler };

            // A 5 by 30 rectangle is ignored: no GestureCompleted event, and the camera stays at
            // 10.
            Drag(recognizer, view, new Point(100, 50), new Point(105, 80));
            Assert.Equal(0, completed);
            Assert.Equal(10, view.Camera.Position.X, 9);

            // A quarter of the view's width: four times closer to the point looked at.
            Drag(recognizer, view, new Point(75, 40), new Point(125, 60));
            Assert.Equal(1, completed);
            // The 50-pixel width is a quarter of 200, so the distance falls from 10 to 10 / 4 =
            // 2.5.
            AssertPoint(new Point3D(2.5, 0, 0), view.Camera.Position);
        }

        [Fact]
        public void PinchReportsSpanAndOrientationUntilTheTouchesLeaveItsRange()
        {
            var handler = new RecordingPinchHandler();
            var recognizer = new TouchPinchRotateGestureRecognizer { Handler = handler };

            // A single touch is not a pinch and is not consumed.
            Assert.False(recognizer.Handle(view, new TouchArgs { Touches = new[] { new Point(0, 0) } }));
            recognizer.Handle(view, new TouchArgs { Touches = new[] { new Point(0, 0), new Point(10, 0) } });
            recognizer.Handle(view, new TouchArgs { Touches = new[] { new Point(0, 0), new Point(0, 20) } });
            Assert.True(recognizer.Handle(view, new TouchArgs { Touches = new[] { new Point(0, 0) } }));

            // Touches at (0,0) and (10,0) start the gesture with span 10 and angle 0. Moving to
            // (0,0) and (0,20) gives span 20, angle 90 and centroid (0,10). Dropping back to one
            // touch completes it with null args.
            Assert.Equal(new[] { "start 10 0", "delta 20 90 0,10", "completed True" }, handler.Calls);
        }

        [Fact]
        public void InertiaKeepsMovingWithFallingSpeedUntilItStops()
        {
            // Damping 0.01, as the limit below shows, is the fraction of speed left per unit of
            // time.
            var inertia = new InertiaManager { Damping = 0.01 };
            // Activate(0, 100) starts at 0 with speed 100, so the first step of 0.1 reaches 100 ×
            // 0.1 = 10.
            inertia.Activate(0, 100);
            double first = inertia.GetValue(0.1);
            double second = inertia.GetValue(0.1);
            Assert.Equal(10, first, 9);
            // The second step covers less than the first, so the speed is falling.
            Assert.True(second - first < first);
            while (inertia.IsActive)
            {
                inertia.GetValue(0.1);
            }

            // The distance run approaches speed / ln(1 / damping) as the step gets small.
            Assert.InRange(inertia.GetValue(0), 20, 30);
        }

        /// <summary>
        /// Compares points by distance with a tolerance of 1e-9, and puts both points in the
        /// failure message.
        /// </summary>
        private static void AssertPoint(Point3D expected, Point3D actual)
        {
            Assert.True(expected.DistanceTo(actual) < 1e-9, $"expected {expected}, got {actual}");
        }
    }
}
