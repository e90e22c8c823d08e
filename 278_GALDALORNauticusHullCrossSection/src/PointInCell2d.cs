using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Holds a point's U and V coordinates, its V range, the cell it lies in and whether that cell
    /// is mirrored.
    /// </summary>
    public class PointInCell2D
    {
        /// <summary>
        /// The fields are float while BoundingBox uses double, so coordinates copied in here lose
        /// precision.
        /// </summary>
        private float _uPosition;
        private float _vPosition;
        private float _vMaxPosition;
        private float _vMinPosition;

        private MCell _cell;
        private bool _mirror;

        /// <num> V-koordinate </num>
        public float VPosition { get => _vPosition; set => _vPosition = value; }

        /// <num> V-max koordinate </num>        
        public float VMaxPosition { get => _vMaxPosition; set => _vMaxPosition = value; }
        /// <num> V-min koordinate </num>        
        public float VMinPosition { get => _vMinPosition; set => _vMinPosition = value; }
        /// <num> U-koordinate </num>
        public float UPosition { get => _uPosition; set => _uPosition = value; }
        /// <num> Som punktet ligger i </num>
        public MCell Cell { get => _cell; set => _cell = value; }
        /// <summary>
        /// Indikator som viser om cellen er mirrored eller ikke.
        /// mirror=true ved z liggende raks
        /// mirror=false ved z liggende gibbs
        /// </summary>
        public bool Mirror { get => _mirror; set => _mirror = value; }
    }
}
