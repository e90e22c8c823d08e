/*
 * Captures a stiffener span's two end points and the user-chosen attachment types at its start and
 * end connections when it is built. A later snapshot of the same span can then be compared with
 * this one to tell whether its geometry or its attachments have changed.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel
{
    public class ConnectionsPropertiesCache
    {
        private readonly StiffenerSpan _stiffenerSpan;
        private readonly StiffenerAttachmentTypes? _start_AttachmentType;
        private readonly StiffenerAttachmentTypes? _end_AttachmentType;
        private readonly Point3D _startPoint;
        private readonly Point3D _endPoint;

        public ConnectionsPropertiesCache(StiffenerSpan stiffenerSpan)
        {
            _stiffenerSpan = stiffenerSpan;
            _startPoint = _stiffenerSpan.StartPoint;
            _endPoint = _stiffenerSpan.EndPoint;
            // A missing start or end connection stores null, and in Equals two nulls count as
            // equal.
            _start_AttachmentType = stiffenerSpan.Start_StiffenerConnection?.User_StiffenerAttachment;
            _end_AttachmentType = stiffenerSpan.End_StiffenerConnection?.User_StiffenerAttachment;
        }

        /// <summary>
        /// Compares the end points and the attachment types.
        /// </summary>
        public bool Equals(ConnectionsPropertiesCache otherProperties)
        {
            return EqualPoints(otherProperties)
                && _start_AttachmentType == otherProperties._start_AttachmentType
                && _end_AttachmentType == otherProperties._end_AttachmentType;
        }

        /// <summary>
        /// Start is compared with start and end with end, so the same span with its ends swapped
        /// does not match.
        /// </summary>
        public bool EqualPoints(ConnectionsPropertiesCache otherProperties)
        {
            return _startPoint==otherProperties._startPoint && _endPoint == otherProperties._endPoint;
        }
    }
}
