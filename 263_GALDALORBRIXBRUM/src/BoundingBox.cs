using System;
using System.Globalization;

namespace GALDALOR.BRIX.BRUM
{
	public class BoundingBox 
	{

        #region Instance Variables
        /// <summary>
        /// A fixed culture gives a '.' decimal separator in ToString regardless of the machine's
        /// locale.
        /// </summary>
        private static IFormatProvider formatProvider = new CultureInfo( "en-GB", false );

        /// Hobbacked variable. 2 indicies, index 0 is the 'start' end of the space, and
        /// index 1 is the 'end' end of the space.
        private double[] minX = new double[2];
        private double[] maxX = new double[2];
		private double      minY = 0;
		private double      maxY = 0;
		private double      minZ = 0;
		private double      maxZ = 0;
        #endregion

		public BoundingBox()
		{
			minY = 0;
			maxY = 0;
			minZ = 0;
			maxZ = 0;
		}

		public BoundingBox(string boundingBox) : this()
		{
			// Expects six ';' fields: minX, maxX, minY, maxY, minZ, maxZ; X fields may hold "a/b"
			// for two longitudinal ends. With two to five fields, indexing the missing ones
			// throws.
			string[]    bits = boundingBox.Split(";".ToCharArray(),6);
			
			if (bits.Length > 1)
			{
				//Space may have two longitudinal bounding boxes, as in aft/fore partcol
				string[]    bitsMinX = bits[ 0 ].Split( "/".ToCharArray(), 2 );
				string[]    bitsMaxX = bits[ 1 ].Split( "/".ToCharArray(), 2 );

				minX[0] = GetValue( bitsMinX[ 0 ] );
				if ( bitsMinX.Length > 1 ) minX[1] = GetValue( bitsMinX[ 1 ] );

				maxX[0] = GetValue( bitsMaxX[ 0 ] );
				if ( bitsMaxX.Length > 1 ) maxX[1] = GetValue( bitsMaxX[ 1 ] );

				minY = GetValue(bits[2]);
				maxY = GetValue(bits[3]);
				minZ = GetValue(bits[4]);
				maxZ = GetValue(bits[5]);
			}
		}
		
		/// <summary>
		/// Values are tried in the current culture first, then en-GB; both results are rounded to 2
		/// places, for example 3.14159 becomes 3.14. A string that fails both gives 0.
		/// </summary>
		private double GetValue( string s )
		{
			try 
			{	
				double	x = 0;
				if ( double.TryParse( s, out x ) ) return Math.Round( x, 2 );
				if ( double.TryParse( s, NumberStyles.AllowDecimalPoint, 
					formatProvider, out x ) ) return Math.Round(x, 2);
				return x;
			}
			catch { return 0; }
		}


		public double MinX
		{
            get {return minX[ 0 ]; }
			set{minX[ 0 ] = value;}
		}
		
		public double MaxX
		{
            get{return maxX[ 0 ];}
			set{maxX[ 0 ] = value;}
		}
		
        public double MinX2
        {
            get { return minX[ 1 ]; }
            set { minX[ 1 ] = value; }
        }

        public double MaxX2
        {
            get { return maxX[ 1 ]; }
            set { maxX[ 1 ] = value; }
        }
        
		public double MinY
		{
			get{return minY;}
			set{minY = value;}
		}

		public double MaxY
		{
			get{return maxY;}
			set{maxY = value;}
		}

		public double MinZ
		{
			get{return minZ;}
			set{minZ = value;}
		}

		public double MaxZ
		{
			get{return maxZ;}
			set{maxZ = value;}
		}

		public override string ToString()
		{
			// The sentinel MaxValue gives an empty string rather than a box text.
			if(minX[ 0 ] == Double.MaxValue) return "";

			// The output always writes both X ends joined by '/', so the constructor can read it
			// back.
			return 
				MinX.ToString(formatProvider)+"/"+minX[ 1 ].ToString(formatProvider)+";"+
				MaxX.ToString(formatProvider)+"/"+maxX[ 1 ].ToString(formatProvider)+";"+
				MinY.ToString(formatProvider)+";"+
				MaxY.ToString(formatProvider)+";"+
				MinZ.ToString(formatProvider)+";"+
				MaxZ.ToString(formatProvider);
		}

       /// <summary>
       /// These Are mean values, useful when working how long or wide the space is.
       /// </summary>
        public double Xmean
        {
            // This uses the first X pair, MinX/MaxX.
            get { return (MaxX + MinX)/2; }
        }

        public double Ymean
        {
            get { return (MaxY + MinY) / 2; }
        }

        public double Zmean
        {
            get { return (MaxZ + MinZ) / 2; }
        }
        /// <summary>
        /// This is a simple helper which tell you if the space is to port or starboard by testing the Y extent.
        /// </summary>
        public bool IsStarboard
        {
            get
            {
                bool isStarboard = false;
                // A centre Y above 5 counts as starboard; for example, with Y from 4 to 8 the
                // centre is 6.
                if((((MaxY + MinY) / 2.0)) > 5.0)
                    isStarboard = true;

                return isStarboard;
             }
        }

        public bool IsCentreLine
        {
            get
            {
                // This compares the sum, not the mean, so the centre must be within 500 of zero.
                return (Math.Abs(MaxY + MinY) < 1000.0);
            }
        }
    }
}
