/*
 * Exposes the editable parameters of three cut-out kinds as read-only properties. Each property
 * hands its backing field by reference, together with its own property name, to GetParameter. The
 * backing fields and GetParameter belong to the rest of each partial class. Every boundary is a
 * pair of a length value and an EnumDistRef reference: circular and manhole cut-outs have two
 * boundaries, the large cut-out four.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public sealed partial class CircularCutOut
    {
        /// <summary>
        /// The field is passed by ref, so GetParameter can assign it. Because nameof is used,
        /// renaming a property also changes the name string GetParameter receives.
        /// </summary>
        public LengthParameter Diameter => GetParameter(ref _diameter, nameof(Diameter));
        public LengthParameter BoundaryOneDistValue => GetParameter(ref _boundaryOneDistValue, nameof(BoundaryOneDistValue));
        public LengthParameter BoundaryTwoDistValue => GetParameter(ref _boundaryTwoDistValue, nameof(BoundaryTwoDistValue));
        public EnumParameter<EnumDistRef> BoundaryOneDistRef => GetParameter(ref _boundaryOneDistRef, nameof(BoundaryOneDistRef));
        public EnumParameter<EnumDistRef> BoundaryTwoDistRef => GetParameter(ref _boundaryTwoDistRef, nameof(BoundaryTwoDistRef));
    }

    public sealed partial class ManholeCutOut
    {
        /// <summary>
        /// The manhole has the same two boundary pairs as the circular cut-out. It is sized by
        /// radius, width and height instead of a diameter.
        /// </summary>
        public LengthParameter Radius => GetParameter(ref _radius, nameof(Radius));
        public LengthParameter Width => GetParameter(ref _width, nameof(Width));
        public LengthParameter Height => GetParameter(ref _height, nameof(Height));
        public LengthParameter BoundaryOneDistValue => GetParameter(ref _boundaryOneDistValue, nameof(BoundaryOneDistValue));
        public LengthParameter BoundaryTwoDistValue => GetParameter(ref _boundaryTwoDistValue, nameof(BoundaryTwoDistValue));
        public EnumParameter<EnumDistRef> BoundaryOneDistRef => GetParameter(ref _boundaryOneDistRef, nameof(BoundaryOneDistRef));
        public EnumParameter<EnumDistRef> BoundaryTwoDistRef => GetParameter(ref _boundaryTwoDistRef, nameof(BoundaryTwoDistRef));
        /// <summary>
        /// The field and the passed name differ here: the backing field is _isHorizontal, but the
        /// name given is IsInHorizontalPosition. This is the only bool parameter among the
        /// cut-outs.
        /// </summary>
        public BoolParameter IsInHorizontalPosition => GetParameter(ref _isHorizontal, nameof(IsInHorizontalPosition));
    }

    public sealed partial class LargeCutOut
    {
        /// <summary>
        /// Each of the four radii has its own backing field; the large cut-out sets them
        /// independently.
        /// </summary>
        public LengthParameter Radius1 => GetParameter(ref _radius1, nameof(Radius1));
        public LengthParameter Radius2 => GetParameter(ref _radius2, nameof(Radius2));
        public LengthParameter Radius3 => GetParameter(ref _radius3, nameof(Radius3));
        public LengthParameter Radius4 => GetParameter(ref _radius4, nameof(Radius4));
        public LengthParameter BoundaryOneDistValue => GetParameter(ref _boundaryOneDistValue, nameof(BoundaryOneDistValue));
        public LengthParameter BoundaryTwoDistValue => GetParameter(ref _boundaryTwoDistValue, nameof(BoundaryTwoDistValue));
        /// <summary>
        /// The large cut-out adds a third and a fourth boundary, each again split into a distance
        /// value and a reference.
        /// </summary>
        public LengthParameter BoundaryThreeDistValue => GetParameter(ref _boundaryThreeDistValue, nameof(BoundaryThreeDistValue));
        public LengthParameter BoundaryFourDistValue => GetParameter(ref _boundaryFourDistValue, nameof(BoundaryFourDistValue));
        public EnumParameter<EnumDistRef> BoundaryOneDistRef => GetParameter(ref _boundaryOneDistRef, nameof(BoundaryOneDistRef));
        public EnumParameter<EnumDistRef> BoundaryTwoDistRef => GetParameter(ref _boundaryTwoDistRef, nameof(BoundaryTwoDistRef));
        public EnumParameter<EnumDistRef> BoundaryThreeDistRef => GetParameter(ref _boundaryThreeDistRef, nameof(BoundaryThreeDistRef));
        public EnumParameter<EnumDistRef> BoundaryFourDistRef => GetParameter(ref _boundaryFourDistRef, nameof(BoundaryFourDistRef));
    }
}
