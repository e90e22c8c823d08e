/*
 * Stores a reaction force as a position and three force components, filled either from six numbers
 * or by copying another IHatchCoverReactionForce.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
	[Serializable]
	public class HatchCoverReactionForce : IHatchCoverReactionForce
	{
		public double xPosition { get; set; }

		public double yPosition { get; set; }

		public double zPosition { get; set; }

		public double xForce { get; set; }

		public double yForce { get; set; }

		public double zForce { get; set; }

		public HatchCoverReactionForce(double xPosition, double yPosition, double zPosition, double xForce, double yForce, double zForce)
		{
			this.xPosition = xPosition;
			this.yPosition = yPosition;
			this.zPosition = zPosition;
			this.xForce = xForce;
			this.yForce = yForce;
			this.zForce = zForce;
		}

		/// <summary>
		/// Copies the six values once, so later changes to force do not show here; a null force
		/// throws NullReferenceException.
		/// </summary>
		public HatchCoverReactionForce(IHatchCoverReactionForce force)
		{
			xPosition = force.xPosition;
			yPosition = force.yPosition;
			zPosition = force.zPosition;
			xForce = force.xForce;
			yForce = force.yForce;
			zForce = force.zForce;
		}
	}
}
