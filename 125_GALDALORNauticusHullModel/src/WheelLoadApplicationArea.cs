/*
 * Wraps one wheel load application area row and turns its contents into typed values: vertical
 * position and tolerance, the stiffener support flag, the user-specified flag and the horizontal
 * bounds. Every property reads the row again on each access, with no caching, so it reflects the
 * row's current content. A null column gives 0 or false.
 */
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class WheelLoadApplicationArea
    {
        /// <summary>
        /// Set once by the constructor. Every property dereferences it, so a null row makes each
        /// getter throw.
        /// </summary>
        CWheelLoadApplicationAreaRow _csisWheelLoadApplicationArea = null;

        public WheelLoadApplicationArea(CWheelLoadApplicationAreaRow csisWheelLoadApplicationArea)
        {
            _csisWheelLoadApplicationArea = csisWheelLoadApplicationArea;
        }
        
        public double DeckHeight
        {
            get
            {
                double val = 0;
                // DeckHeight comes from the mZPos column, and its tolerance comes from
                // mZTolerance.
                if (!_csisWheelLoadApplicationArea.IsmZPosNull())
                {
                    val = _csisWheelLoadApplicationArea.mZPos;
                }
                return val;
            }
          
        }

        public double DeckHeightTolerance
        {
            get
            {
                double val = 0;
                if (!_csisWheelLoadApplicationArea.IsmZToleranceNull())
                {
                    val = _csisWheelLoadApplicationArea.mZTolerance;
                }
                return val;
            }
          
        }

        public bool StiffenersRigidlySupportedAtGirders
        {
            get 
            {
                bool val = false;
                if (!_csisWheelLoadApplicationArea.IsmRigidlySupportedStiffenersNull())
                {
                    val = _csisWheelLoadApplicationArea.mRigidlySupportedStiffeners;
                }
                return val;
            }
           
        }

        public bool IsHorizontalLoadAreaSpecifiedByUser
        {
            get
            {
                bool val = false;
                // Returns false when the column is null, as the stiffener support flag does.
                if (!_csisWheelLoadApplicationArea.IsmUserSpecifiedLoadAreaNull())
                {
                    val = _csisWheelLoadApplicationArea.mUserSpecifiedLoadArea;
                }
                return val;
            }
          
        }

        /// <summary>
        /// The horizontal bounds map the X minimum to the aft edge and the X maximum to the forward
        /// edge. Likewise, the Y minimum is the Sb side and the Y maximum the Po side.
        /// </summary>
        public double LoadAreaXAft
        {
            get
            {
                double val = 0;
                // A null bound gives 0, the same as a bound stored at zero.
                if (!_csisWheelLoadApplicationArea.IsmXMinNull())
                {
                    val = _csisWheelLoadApplicationArea.mXMin;
                }
                return val;
            }
          
        }

        public double LoadAreaXFwd
        {
            get
            {
                double val = 0;
                if (!_csisWheelLoadApplicationArea.IsmXMaxNull())
                {
                    val = _csisWheelLoadApplicationArea.mXMax;
                }
                return val;
            }
           
        }

        public double LoadAreaYSb
        {
            get 
            {
                double val = 0;
                if (!_csisWheelLoadApplicationArea.IsmYMinNull())
                {
                    val = _csisWheelLoadApplicationArea.mYMin;
                }
                return val;
            }
          
        }

        public double LoadAreaYPo
        {
            get
            {
                double val = 0;
                if (!_csisWheelLoadApplicationArea.IsmYMaxNull())
                {
                    val = _csisWheelLoadApplicationArea.mYMax;
                }
                return val;
            }
           
        }
    }
}
