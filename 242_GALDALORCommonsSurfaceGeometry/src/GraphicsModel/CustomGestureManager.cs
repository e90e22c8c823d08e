/*
 * Lets callers add gesture recognizers on top of the default ones and later swap or remove them.
 * The custom list is tracked separately so that SetCustomGestures can remove exactly those
 * recognizers from Recognizers before adding the new set.
 */
using System.Collections.Generic;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
public class CustomGestureManager : DefaultGestureManager
	{
        private IList<GestureRecognizer> customGestureRecognizers;

		public CustomGestureManager(bool enableSelection) : base(enableSelection)
		{}

		public void SetCustomGestures(IList<GestureRecognizer> custom)
		{
			if(customGestureRecognizers != null){
				foreach (var gesture in customGestureRecognizers)
				{
					Recognizers.Remove(gesture);
				}
				customGestureRecognizers = null;
			}
			
			// The caller's list itself is kept, so AddCustomGesture and RemoveCustomGesture also
			// change it; both need a prior SetCustomGestures call with a non-null list. Passing
			// null only removes the previous set.
			customGestureRecognizers = custom;
			if (customGestureRecognizers != null)
			{
				foreach (var gesture in customGestureRecognizers) Recognizers.Add(gesture);
			}
		}
		
		public void AddCustomGesture(GestureRecognizer gestureRecognizer)
		{
			customGestureRecognizers.Add(gestureRecognizer);
			Recognizers.Add(gestureRecognizer);
		}
		
		public void RemoveCustomGesture(GestureRecognizer gestureRecognizer)
		{
			customGestureRecognizers.Remove(gestureRecognizer);
			Recognizers.Remove(gestureRecognizer);
		}
	}
}
