/*
 * Holds the parsed parts of a position string such as "#12+350": frame number, distance and
 * direction, each read once through FrameUtils and never changed afterwards.
 */
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Utils
{
    public class FrameInfo
    {
        private readonly double _distance;
        private readonly int _frameNo;
        private readonly bool _isForward;

        public FrameInfo()
        {
            _frameNo = 0;
            _distance = 0.0;
            _isForward = true;
        }

        /// <summary>
        /// For an invalid string each FrameUtils call returns its fallback, so the result is frame
        /// 0, distance 0.0 and forward true, the same as the parameterless constructor.
        /// </summary>
        public FrameInfo(string xPosition) : this()
        {
            _frameNo = FrameUtils.GetFrameNo(xPosition);
            _distance = FrameUtils.GetDistance(xPosition);
            _isForward = FrameUtils.IsForward(xPosition);
        }

        [XmlIgnore] public int FrameNo => _frameNo;

        [XmlIgnore] public double Distance => _distance;

        public bool IsForward => _isForward;
    }
}
