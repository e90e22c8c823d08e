namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	/// <summary>
	/// Definerer et lokalt koordinatsystem;
	/// en sirkel har origo i v0/pt1,
	/// har normalvektor vZ/(pt2 - pt1). 
	/// X-aksen er parallell med vektoren (pt2 - pt1)
	/// og Y-aksen står vinkelrett på både X- og Z-aksen
	/// </summary>
	public class LocalSystem
	{
		/// <summary>
		/// Unit axes and origin. Callers receive copies, so these fields stay owned by this
		/// instance.
		/// </summary>
		private Vector _vX;
		private Vector _vY;
		private Vector _vZ;
		private Vector _vO;

		/// <summary>
		/// Definerer et lokalt koordinatsystem med origo i pt1. X-aksen 
		/// er parallell  med vektoren pt2 - pt1 og pt3 ligger i planet 
		/// som Z-aksen er normalvektor for. (Y-aksen er resultatet av 
		/// kryssproduktet mellom Z- og X-aksen)
		/// </summary>
		/// <param name="pt1"></param>
		/// <param name="pt2"></param>
		/// <param name="pt3"></param>
		public LocalSystem(Vector pt1, Vector pt2, Vector pt3)
		{
			// initialize the fields
			_vX = new Vector(0,0,0);
			_vY = new Vector(0,0,0);
			_vZ = new Vector(0,0,0);
			_vO = new Vector(0,0,0);

			// If the three points are collinear, the cross product is zero and the axes are not
			// normalizable.
			Vector vX = Vector.sub(pt2,pt1);
			Vector v12 = Vector.sub(pt3,pt1);

			_vX.copy(vX);
			_vX.unit();

			_vZ = Vector.cross(vX,v12); 		
			_vZ.unit();
		
			// Z cross X keeps the right-handed set, which makes Y orthogonal even when pt3 is not
			// at a right angle.
			_vY = Vector.cross(_vZ,_vX);
			_vY.unit();

			_vO.copy(pt1);
		}

		/// <summary>
		/// Definerer et lokalt koordinatsystem med origo i pt1. Z-aksen 
		/// er parallell med vektoren pt2 - pt1.
		/// </summary>
		/// <param name="pt1"></param>
		/// <param name="pt2"></param>
		public LocalSystem(Vector pt1, Vector pt2)
		{
			// initialize the fields
			_vX = new Vector(0,0,0);
			_vY = new Vector(0,0,0);
			_vZ = new Vector(0,0,0);
			_vO = new Vector(0,0,0);

			Vector vZ = Vector.sub(pt2,pt1);

			_vZ.copy(vZ);
			_vZ.unit();

			Vector vY = new Vector();
			// Picks the global axis whose component of vZ is smallest in size. That axis is least
			// parallel to vZ, so the cross product with it is non-zero.
			double lb = 9.999E+100;			// meget langt borte 

			// finner x,y el z-aksen som peker
			// i samme retning og som minste
			// Y
			
			if(System.Math.Abs(_vZ.x) < lb)
			{
				lb = System.Math.Abs(_vZ.x);
				vY.init(1,0,0);
			}

			if(System.Math.Abs(_vZ.y) < lb)
			{
				lb = System.Math.Abs(_vZ.y);
				vY.init(0,1,0);
			}

			if(System.Math.Abs(_vZ.z) < lb)
			{
				lb = System.Math.Abs(_vZ.z);
				vY.init(0,0,1);
			}

			_vX = Vector.cross(_vZ,vY);
			_vX.unit();

			_vY = Vector.cross(_vZ,_vX);
			_vY.unit();
			_vO.copy(pt1);
		}

		/// <summary>
		/// Definerer et lokalt koordinatsystem
		/// med de angitte x,y,z-aksene og origo
		/// plasert i v0
		/// </summary>
		/// <param name="vX"></param>
		/// <param name="vY"></param>
		/// <param name="vZ"></param>
		/// <param name="v0"></param>
		public LocalSystem(Vector vX, Vector vY, Vector vZ, Vector v0)
		{
			// The axes are copied as given, with no normalization or orthogonality check. The
			// mapping methods assume orthonormal axes.
			_vX = new Vector(vX);
			_vY = new Vector(vY);
			_vZ = new Vector(vZ);
			_vO = new Vector(v0);
		}


		/// <summary>
		/// store and access the vector origo
		/// </summary>
		public Vector vO
		{
			get{return new Vector(_vO);}
			set{_vO.copy(value);}
		}


		/// <summary>
		/// Maps a point in the global coordinatesystem
		/// to an equal point in the local coordinatesystem
		/// </summary>
		/// <param name="pGlobal"></param>
		/// <param name="pLocal"></param>
		public void PointGlobalToLocal(Vector pGlobal,Vector pLocal)
		{
			if(pGlobal == null || pLocal == null)
				return;

			// A projection onto each axis; it equals the inverse mapping only for orthonormal
			// axes.
			pLocal.x = _vX.x * (pGlobal.x - _vO.x) + _vX.y * (pGlobal.y - _vO.y) + _vX.z * (pGlobal.z - _vO.z);
			pLocal.y = _vY.x * (pGlobal.x - _vO.x) + _vY.y * (pGlobal.y - _vO.y) + _vY.z * (pGlobal.z - _vO.z);
			pLocal.z = _vZ.x * (pGlobal.x - _vO.x) + _vZ.y * (pGlobal.y - _vO.y) + _vZ.z * (pGlobal.z - _vO.z);
		}


		/// <summary>
		/// Maps a point in the local coordinatesystem
		/// to an equal point in the global coordinatesystem
		/// </summary>
		/// <param name="pLocal"></param>
		/// <param name="pGlobal"></param>
		public void PointLocalToGlobal(Vector pLocal,Vector pGlobal)
		{
			if(pLocal == null || pGlobal == null)
				return;

			pGlobal.x = _vX.x * pLocal.x + _vY.x * pLocal.y + _vZ.x * pLocal.z + _vO.x;
			pGlobal.y = _vX.y * pLocal.x + _vY.y * pLocal.y + _vZ.y * pLocal.z + _vO.y;
			pGlobal.z = _vX.z * pLocal.x + _vY.z * pLocal.y + _vZ.z * pLocal.z + _vO.z;
		}


		/// <summary>
		/// Maps a vector defined in the global coordinatesystem
		/// to an equal vector defined in the local coordinatesystem
		/// </summary>
		/// <param name="vGlobal"></param>
		/// <param name="vLocal"></param>
		public void VectorGlobalToLocal(Vector vGlobal,Vector vLocal)
		{
			// Null arguments return silently and leave the output unchanged.
			if(vGlobal == null || vLocal == null)
				return;

			Vector v1 = new Vector();
			Vector v2 = new Vector(vGlobal.x,vGlobal.y,vGlobal.z);
			Vector v1n = new Vector();
			Vector v2n = new Vector();
			
			// Mapping the origin and the tip, then subtracting, cancels the translation, so only
			// rotation applies.
			PointGlobalToLocal(v1,v1n);
			PointGlobalToLocal(v2,v2n);

			vLocal.copy(Vector.sub(v2n,v1n));
		}

		/// <summary>
		/// Maps a vector defined in the local coordinatesystem
		/// to an equal vector defined in the global coordinatesystem
		/// </summary>
		/// <param name="vLocal"></param>
		/// <param name="vGlobal"></param>
		public void VectorLocalToGlobal(Vector vLocal,Vector vGlobal)
		{
			if(vLocal == null || vGlobal == null)
				return;

			Vector v1 = new Vector();
			Vector v2 = new Vector(vLocal.x,vLocal.y,vLocal.z);
			Vector v1n = new Vector();
			Vector v2n = new Vector();
			
			PointLocalToGlobal(v1,v1n);
			PointLocalToGlobal(v2,v2n);

			vGlobal.copy(Vector.sub(v2n,v1n));
		}
	}
}
