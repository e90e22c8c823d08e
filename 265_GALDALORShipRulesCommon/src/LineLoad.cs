/*
 * Models a straight line load as a start point, an end point and an intensity vector, each held in
 * its own Vector owned by the instance. Constructors fill these fields component by component from
 * the given vectors. Getters hand out a new Vector rather than the stored field, so callers never
 * hold a reference to internal state. Setters and AddIntensity ignore null vectors.
 * hasSameEndPoints compares segments in either direction within a tolerance, and GetLenght gives
 * the distance between the two points.
 */
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{
　public class LineLoad
  {
    //Constructors
    public LineLoad()
    {
      // Each field gets its own Vector here because the setters write into the existing field
      // through copy or init and need an object to work on.
      _sp = new Vector();
      _ep = new Vector();
      _intensity = new Vector();
    }
    public LineLoad( Vector sp, Vector ep )
    {
      _sp        = new Vector();
      // Coordinates are assigned one by one into a fresh Vector, so later changes to the caller's
      // sp do not reach this load.
      _sp.x = sp.x;
      _sp.y = sp.y;
      _sp.z = sp.z;

      _ep = new Vector();
      _ep.x = ep.x;
      _ep.y = ep.y;
      _ep.z = ep.z;
      _intensity = new Vector();
    }
    public LineLoad( Vector sp, Vector ep, Vector intensity )
    {
      _sp = new Vector();
      _sp.x = sp.x;
      _sp.y = sp.y;
      _sp.z = sp.z;

      _ep = new Vector();
      _ep.x = ep.x;
      _ep.y = ep.y;
      _ep.z = ep.z;
      _intensity = new Vector();
      _intensity.x = intensity.x;
      _intensity.y = intensity.y;
      _intensity.z = intensity.z;
    }
    //
    // sp methods
    //
    public void SetSP( Vector sp )
    {
      // A null argument is ignored, and the stored start point keeps its previous value.
      if ( sp == null )return;
      _sp.copy(sp);
    }
    public void SetSP( double x, double y, double z )
    {
      _sp.init(x, y, z);
    }
    public Vector GetSP()
    {
      // Returns a separate Vector filled from the field, never _sp itself.
      Vector sp = new Vector();
      sp.copy(_sp);
      return sp;
    }
    public void GetSP( ref double x, ref double y, ref double z )
    {
      x = _sp.x;
      y = _sp.y;
      z = _sp.z;
    }
    //
    // ep methods
    //
    public void SetEP( Vector ep )
    {
      if ( ep == null ) return;
      _ep.copy( ep );
    }
    public void SetEP( double x, double y, double z )
    {
      _ep.init( x, y, z );
    }
    public Vector GetEP()
    {
      Vector ep = new Vector();
      ep.copy( _ep );
      return ep;
    }
    public void GetEP( ref double x, ref double y, ref double z )
    {
      x = _ep.x;
      y = _ep.y;
      z = _ep.z;
    }
    //
    // intensity methods
    //
    public void SetIntensity( Vector intensity )
    {
      if ( intensity == null ) return;
      _intensity.copy( intensity );
    }
    public void SetIntensity( double px, double py, double pz )
    {
      _intensity.init( px, py, pz );
    }
    public Vector GetIntensity()
    {
      Vector intensity = new Vector();
      intensity.copy( _intensity );
      return intensity;
    }
    public void GetIntensity( ref double px, ref double py, ref double pz )
    {
      px = _intensity.x;
      py = _intensity.y;
      pz = _intensity.z;
    }
    public void AddIntensity( Vector addIntensity )
    {
      if ( addIntensity == null ) return;
      // Unlike SetIntensity, this builds on the stored value through add instead of replacing it.
      _intensity.add( addIntensity );
    }
    public void AddIntensity( double px, double py, double pz )
    {
      _intensity.add( px, py, pz );
    }
    public bool hasSameEndPoints( LineLoad lineLoad, double tolerance )
    {
      if ( lineLoad == null) return false;
      // Matches in either orientation, using a strict less-than against the tolerance. For
      // example, stored (0,0,0)-(1,0,0) against (1,0,0)-(0,0,0) with tolerance 0.01 fails the
      // first pairing and passes the second.
      return ( GetSP().distance( lineLoad.GetSP() ) < tolerance && GetEP().distance( lineLoad.GetEP() ) < tolerance )
      || ( GetSP().distance( lineLoad.GetEP() ) < tolerance && GetEP().distance( lineLoad.GetSP() ) < tolerance );
    }
    public bool hasSameEndPoints( Vector sp, Vector ep, double tolerance )
    {
      if ( sp == null ) return false;
      if ( ep == null ) return false;
      return ( GetSP().distance( sp ) < tolerance && GetEP().distance( ep ) < tolerance )
      || ( GetSP().distance( ep ) < tolerance && GetEP().distance( sp ) < tolerance );
    }
    public bool hasSameEndPoints( double spx, double spy, double spz, double epx, double epy, double epz, double tolerance )
    {
      Vector sp = new Vector( spx, spy, spz );
      Vector ep = new Vector( epx, epy, epz );
      return hasSameEndPoints( sp, ep, tolerance );
    }
    public double GetLenght()
    {
      if ( _sp == null || _ep == null ) return 0.0;
      return _sp.distance( _ep );
    }

    //
    // fields
    //
    private Vector _sp;
    private Vector _ep;
    private Vector _intensity;
  }
}
