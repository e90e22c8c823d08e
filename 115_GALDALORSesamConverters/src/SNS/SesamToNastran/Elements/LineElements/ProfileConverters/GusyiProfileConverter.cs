/*
 * Converts a GUSYI section to a Nastran PBEAML by copying its six dimensions into a GIORH and
 * passing that to a new GiorhProfileConverter, so both section kinds share one conversion path;
 * the beam orientation is returned unchanged and node order is never reversed.
 */
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Sections;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.LineElements.ProfileConverters
                      
{
    //Kind of work around for GUSYI profile

    public class GusyiProfileConverter :IProfileConverter<GUSYI>
    {
        public Pbeaml ConvertProfile(GUSYI profile, int propertyId, int materialId)
    	{ 
            GIORH gusyi = GusyiToGiorh(profile, propertyId);
    		GiorhProfileConverter converter = new GiorhProfileConverter();
    		Pbeaml pbeaml = converter.ConvertProfile(gusyi, propertyId, materialId);
    		return pbeaml;
    		}
    		
    		/// <summary>
    		/// The GUSYI fields go to the GIORH constructor in the order HZ, TY, BT, TT, BB, TB,
    		/// with propertyId as its first argument; the converted PBEAML depends on this order.
    		/// </summary>
    		private static GIORH GusyiToGiorh(GUSYI profile, int propertyId)
    		{ 
    		double bb=profile.BB;
    		double bt=profile.BT;
    		double hz=profile.HZ;
    		double tb=profile.TB;
    		double tt=profile.TT;
    		double ty=profile.TY;
    		
    		GIORH giorh = new GIORH(propertyId, hz, ty, bt, tt,bb, tb);
    		return giorh;
    		}
        public Vector3D ConvertOrientation(GUSYI profile, Vector3D beamOrientation, Vector3D beamVector)
        {
            return beamOrientation;
        }

        public bool IsOrderOfNodesReversed(GUSYI profile)
        {
            return false;
        }
    }
}
