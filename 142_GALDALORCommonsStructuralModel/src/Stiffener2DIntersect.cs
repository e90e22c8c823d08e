/*
 * Carries one stiffener's position, web and flange directions, and display data in a 2D
 * projection. CreateCopy returns a new instance holding the same property values.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel
{
    public class Stiffener2DIntersect : IStiffener2DIntersect
    {
        public Point2D Position { get; set; }
        public Vector2D WebDirection { get; set; }
        public Vector2D FlangeDirection { get; set; }
        public double WebAnglePlateInDegrees { get; set; }
        public bool HasWebAnglePlate { get; set; }
        public Stiffener Stiffener { get; set; }
        public Stiffener StiffenerNew { get; set; }

        public object MStiffener { get; set; }
        public double Value { get; set; }
        public string Label { get => _label; set => _label = value; }
        public string ToolTip { get => _tooltip; set => _tooltip = value; }
        public IModel2D Model2DGrafic { get; set; }
        public IPoint2D ActualPoint { get; set; }
        public Plate ConnectedPlate { get; set; }
        public double? WebHeightOverride { get; set; }

        /// <summary>
        /// The label starts empty, while the tooltip starts with a default text.
        /// </summary>
        private string _label = string.Empty;

		private string _tooltip = "ToolTip";

		/// <summary>
		/// Assigns each property from this instance except WebHeightOverride, which stays null on
		/// the copy. Members are assigned as they are, with no deep copies made.
		/// </summary>
		public Stiffener2DIntersect CreateCopy()
		{
            return new Stiffener2DIntersect
            {
                Position = this.Position,
                WebDirection = this.WebDirection,
                FlangeDirection = this.FlangeDirection,
                WebAnglePlateInDegrees = this.WebAnglePlateInDegrees,
                HasWebAnglePlate = this.HasWebAnglePlate,
                Stiffener = Stiffener,
                StiffenerNew = StiffenerNew,
                MStiffener = MStiffener,
                Value = Value,
                Label = Label,
                ToolTip = ToolTip,
                Model2DGrafic = Model2DGrafic,
                ActualPoint = ActualPoint,
                ConnectedPlate = ConnectedPlate
            };
		}
	}
}
