/*
 * Builds bulb-profile entries in an XML table and works out bulb dimensions and centres of
 * gravity. It does this by calling the native _bulbGeometry routine, which fills a fixed set of
 * out parameters from a type code, height and thickness. Add writes the native results into a
 * "type"/"profile" element pair. GetCOG approximates the bulb as an L angle and hands the numbers
 * to GetLAngleCOG, which CLBar also uses. The string methods parse their input with the static _ni
 * field, or with the invariant culture while it is null. The constructor sets _ni and GetCOG
 * overwrites it, so the call order decides which format is used.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using System.Globalization;

namespace ProfLibCore.Bulb
{
	public class CBulb
	{
		#region Bulb geometry

		/// <summary>
		/// The values 1 and 2 are used directly as multipliers through (int) casts in the
		/// flange-thickness formula.
		/// </summary>
		private enum Sides {Single=1, Double=2}
		private enum BulbShape {Square=0, Round=1}

		/// <summary>
		/// Each wrapper here calls this with all fourteen arguments but reads only a few of the
		/// outputs. A failed load or a missing entry point surfaces as a managed exception, which
		/// the try blocks below absorb.
		/// </summary>
		[DllImport("MELVENIXProf32.dll")]
		static extern int _bulbGeometry(int type, out char russCode, double h, double t, out int nSides, 
										out int form,out double cBulb, out double rNose, out double rWeb,
										out double rTop, out double rBase, 
										out double bulbSlope, out double hbRoot, out double tMeanBulb);


		/// <summary>
		/// A_90 multiplies fR1 squared for the square-bulb corner term in the private
		/// GetMeanFlangeT.
		/// </summary>
		const double A_90 = 0.2146018366;
		const double C_90 = 0.2233679389;
		
		#endregion Bulb geometry
		
		/// <summary>
		/// Static, so it is shared by every instance and by the static methods. It stays null until
		/// a constructor runs or GetCOG assigns it, and the string methods use the invariant
		/// culture while it is null.
		/// </summary>
		private static NumberFormatInfo _ni;
		/// <summary>
		/// Overwritten on each call of the private GetMeanFlangeT, so its value reflects the last
		/// profile computed by this instance.
		/// </summary>
		private BulbShape bulbShape = BulbShape.Round;
		  
		public CBulb()
		{
			// Clone gives a writable copy, so forcing "." as the decimal separator does not touch
			// the culture's own format object.
			_ni = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
			_ni.NumberDecimalSeparator  = ".";
		}


		/// <summary>
		/// Writes one bulb entry. If barNode is null, a new "type" element is appended to root.
		/// Because the parameter is reassigned locally, the caller's reference does not change and
		/// the caller must find the new node under root. Nothing is written when the native call
		/// throws.
		/// </summary>
		public static void Add( string strName, XmlElement barNode, XmlElement root, XmlDocument xdTab, string strH, string strT, string strType )
		{
			bool bError = false;
			int nType = Convert.ToInt32(strType);
			char cRussCode = '0';
			// Parsed with the invariant culture, unlike GetCOG, which uses the format passed in.
			double fH = Convert.ToDouble(strH, CultureInfo.InvariantCulture);
			double fT = Convert.ToDouble(strT, CultureInfo.InvariantCulture);

			int nSides = 0, nForm = 0;
			double cBulb = 0.0, rNose = 0.0, rWeb = 0.0, rTop = 0.0, rBase = 0.0, bulbSlope = 0.0, hbRoot = 0.0, tMeanBulb = 0.0;

			// Any exception from the native call, such as the library not being found, is recorded
			// only in bError. The integer return value is not inspected.
			try
			{
				// take for granted that the _bulbGeometry function doesn't crash for any parameters
				//
				int nRetValue = _bulbGeometry(nType, out cRussCode, fH, fT, 
										out nSides, out nForm, out cBulb, out rNose, out rWeb, 
										out rTop, out rBase, out bulbSlope, out hbRoot, out tMeanBulb);
			}
			catch (Exception e)
			{
				bError = true;
				string msg = e.Message;
			}

			if (!bError)
			{
				if (barNode == null) 
				{
					barNode = xdTab.CreateElement("type");
					root.AppendChild( barNode );
				}

				barNode.SetAttribute( "description", "TYPE 20 Ro HPbulb HPBulb" );
				barNode.SetAttribute( "code", strType);
				barNode.SetAttribute( "shapecode", "Ro" );
				barNode.SetAttribute( "shortname", "HPbulb" );
				barNode.SetAttribute( "longname", "HPBulb" );
				barNode.SetAttribute( "angle", "30" );
				// switch to make a bulb
				XmlElement profile = xdTab.CreateElement("profile");
				barNode.AppendChild( profile );
				profile.SetAttribute( "name", strName );
				profile.SetAttribute( "h", strH );
				profile.SetAttribute( "t", strT );
				profile.SetAttribute( "c", Convert.ToString(cBulb, CultureInfo.InvariantCulture));
				profile.SetAttribute( "a", "0.0" ); 
				profile.SetAttribute( "r1", Convert.ToString(rNose, CultureInfo.InvariantCulture) );
				profile.SetAttribute( "r2", Convert.ToString(rWeb, CultureInfo.InvariantCulture) );
				profile.SetAttribute( "r3", Convert.ToString(rTop, CultureInfo.InvariantCulture) );
				profile.SetAttribute( "r4", "0.0" );
				profile.SetAttribute( "Z", "13" );
			}
		}


		// module function
		public static void GetCOG( XPathNavigator profileNav, out double ycog, out double zcog, NumberFormatInfo ni )
		{
			// Replaces the shared _ni, so later string calls on any CBulb instance parse with this
			// format.
			_ni = ni;
			// Each read steps onto the attribute and back to its element, so the next
			// MoveToAttribute starts from the profile element again.
			profileNav.MoveToAttribute("H", profileNav.NamespaceURI); string strTfhw = profileNav.Value; profileNav.MoveToParent();
			profileNav.MoveToAttribute("T", profileNav.NamespaceURI); string strTf = profileNav.Value; profileNav.MoveToParent();
			profileNav.MoveToAttribute("Type", profileNav.NamespaceURI); string strShape = profileNav.Value; profileNav.MoveToParent();

			int type = Convert.ToInt32(strShape,ni);
			char cRussCode = '0';
			double fH = Convert.ToDouble(strTfhw,ni);
			double fT = Convert.ToDouble(strTf,ni);

			int nSides = 0, nForm = 0;
			double cBulb = 0.0, rNose = 0.0, rWeb = 0.0, rTop = 0.0, rBase = 0.0, bulbSlope = 0.0, hbRoot = 0.0, tMeanBulb = 0.0;

			// If the native call throws, every output stays 0.0, giving b = fT and a zero flange
			// thickness below.
			try
			{
				// take for granted that the _bulbGeometry function doesn't crash for any parameters
				//
				int nRetValue = _bulbGeometry(type, out cRussCode, fH, fT, 
										out nSides, out nForm, out cBulb, out rNose, out rWeb, 
										out rTop, out rBase, out bulbSlope, out hbRoot, out tMeanBulb);
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}

			
			// The bulb is treated as an L angle whose flange width is cBulb + T + rNose, whose
			// flange thickness is the mean bulb thickness and whose web thickness is T.
			double b = cBulb + fT + rNose;
			double wt = fT;
			double ft = tMeanBulb;

			GetLAngleCOG(fH,b,wt,ft,out ycog, out zcog);
		}


		/// <summary>
		/// Splits the section into a flange b wide and ft thick, and a web wt thick filling the
		/// remaining height h - ft. Example: h=100, b=50, wt=10, ft=10 gives area 500 + 900 = 1400.
		/// The z moment is 90*10*55 + 50*10*10/2 = 52000, so the flange-side centroid is 37.14 and
		/// zcog = 62.86. The y moment is 12500 + 4500 = 17000, so ycog = 12.14.
		/// </summary>
		public static void GetLAngleCOG(double h, double b, double wt, double ft, out double ycog,out double zcog)
		{
			// area and height of cog
			double widthweb = h - ft;
			double area = b*ft+widthweb*wt;
			if(area > 0)
			{
				// To web cog is total height minus widthweb x widthweb*0.5+ft
				double widthweb23 = h - ft;
				// The web spans z from ft to h, so its centroid sits at ft + widthweb/2 measured
				// from the flange's outer face, and the flange centroid sits at ft/2.
				double momzweb	= widthweb23 * wt * (ft + 0.5 * widthweb23);
				double momzflange	= b*ft*ft*0.5;
				zcog = momzweb + momzflange; 
				zcog = zcog / area;
				// Converts the distance from the flange face into a distance from the opposite end
				// of the web.
				zcog = h - zcog;

				// y cog, flange area times b/2 + web area times wt*0.5
				double momy = b*b*ft*0.5 + wt*widthweb23*(0.5*wt);
				ycog = momy / area;
			}
			else
			{
				// A zero or negative area reports both coordinates as zero instead of dividing.
				zcog=0;
				ycog=0;
			}
		}



		/// <summary>
		/// Parses with _ni when it has been set and otherwise with the invariant culture. Only
		/// type, h and t reach the calculation. The result is formatted with ToString(), which uses
		/// the current culture, not _ni.
		/// </summary>
		public string GetMeanFlangeT( string type, string h, string t, string angle, string C, string R1, string R2, string A, string code )
		{
			if (_ni == null)
			{
				// use InvariantCulture info instead
				double fH = Convert.ToDouble(h,CultureInfo.InvariantCulture);  
				double fT = Convert.ToDouble(t,CultureInfo.InvariantCulture);  
				Convert.ToDouble(angle,CultureInfo.InvariantCulture);  
				Convert.ToDouble(C,CultureInfo.InvariantCulture);  
				Convert.ToDouble(R1,CultureInfo.InvariantCulture);  
				Convert.ToDouble(R2,CultureInfo.InvariantCulture);  
				Convert.ToDouble(A,CultureInfo.InvariantCulture);  
				int nType = Convert.ToInt32(type,CultureInfo.InvariantCulture);   	
				double nFlangeT = GetMeanFlangeT(nType, fH, fT);
				return nFlangeT.ToString();
			}

			double fFlangeT = Convert.ToDouble(h,_ni);  
			double fFlangeH = Convert.ToDouble(t,_ni); 
			Convert.ToDouble(angle,_ni);  
			Convert.ToDouble(C,_ni);  
			Convert.ToDouble(R1,_ni);  
			Convert.ToDouble(R2,_ni);  
			Convert.ToDouble(A,_ni);  
			int ntype = Convert.ToInt32(type,_ni);
			double nmeanFlangeT = GetMeanFlangeT(ntype, fFlangeT, fFlangeH);
			return nmeanFlangeT.ToString();
		}




		// public function
		public string GetFlangeB( string type, string H, string T, string C, string R1 )
		{
			// Follows the same parsing rule as the string GetMeanFlangeT, and returns the native
			// cBulb + T formatted with the current culture.
			if (_ni == null)
			{
				// use InvariantCulture info instead
				int nType		= Convert.ToInt32(type,CultureInfo.InvariantCulture);
				double fH		= Convert.ToDouble(H,CultureInfo.InvariantCulture);
				double fT		= Convert.ToDouble(T,CultureInfo.InvariantCulture);
				Convert.ToDouble(C,CultureInfo.InvariantCulture);
				Convert.ToDouble(R1,CultureInfo.InvariantCulture);
				double nFlangeB		= GetFlangeB(nType, fH, fT);
				return nFlangeB.ToString();
			}
			int ntype		= Convert.ToInt32(type,_ni);
			double fHeight	= Convert.ToDouble(H,_ni);
			double fThick	= Convert.ToDouble(T,_ni);
			Convert.ToDouble(C,_ni);
			Convert.ToDouble(R1,_ni);
			double nflangeB	= GetFlangeB(ntype, fHeight, fThick);
			return nflangeB.ToString();
		}


		// private function to do the calculations
		private double GetFlangeB( double fC, double fT, double fR1)
		{	
			// This is the same c + t + r1 sum that GetCOG uses as the equivalent flange width.
			double fflangeB = fC + fT + fR1;
			return fflangeB;
		}


		// private function to do the calculations
		private double GetFlangeB( int type, double h, double t)
		{	
			// long List of params to function we don't need
			char cRussCode = '0';
			int nSides = 0, nForm = 0;
			double cBulb = 0.0, rNose = 0.0, rWeb = 0.0, rTop = 0.0, rBase = 0.0, bulbSlope = 0.0, hbRoot = 0.0, tMeanBulb = 0.0;
			try
			{
				// take for granted that the _bulbGeometry function doesn't crash for any parameters
				//
				int nRetValue = _bulbGeometry(type, out cRussCode, h, t, 
					out nSides, out nForm, out cBulb, out rNose, out rWeb, 
					out rTop, out rBase, out bulbSlope, out hbRoot, out tMeanBulb);
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}

			double flangeB = cBulb + t; 
			return flangeB;
		}


		// private function to do the calculations
		private double GetMeanFlangeT(int type, double h, double t)
		{
			// long List of params to function we don't need
			char cRussCode = '0';
			int nSides = 0, nForm = 0;
			double cBulb = 0.0, rNose = 0.0, rWeb = 0.0, rTop = 0.0, rBase = 0.0, bulbSlope = 0.0, hbRoot = 0.0, tMeanBulb = 0.0;
			try
			{
				// take for granted that the _bulbGeometry function doesn't crash for any parameters
				//
				int nRetValue = _bulbGeometry(type, out cRussCode, h, t, 
					out nSides, out nForm, out cBulb, out rNose, out rWeb, 
					out rTop, out rBase, out bulbSlope, out hbRoot, out tMeanBulb);
			}
			catch (Exception e)
			{
				string msg = e.Message;
			}

			return tMeanBulb; 
		}


		// Calculated flange thickness
		//
		private double GetMeanFlangeT( double fAngle, double fC, double fR1, double fR2, double fA, string A, string code)
		{
			double nflangeT, nC1, a1, a2,a3;
			double angle = fAngle * Math.PI/180.0;  // radians
			// beta is the complementary half angle (45° - angle/2), which is used for the fillet
			// terms.
			double beta  = (45.0 - fAngle*0.5) * Math.PI/180.0;  // radians
			double ca	 = Math.Cos(angle);
			double sa	 = Math.Sin(angle);
			double cb	 = Math.Cos(beta);
			double sb	 = Math.Sin(beta);

			Sides nsides = GetSides(code);
			// A positive A selects the square shape and anything else selects round. The A string
			// decides the shape, while fA feeds only the square branch.
			bulbShape = GetBulbShape(A);

			if(bulbShape == BulbShape.Round)
			{
				// For a round bulb, the straight part of the flange ends where the nose radius
				// begins, so its length is C - R1.
				nC1 = fC-fR1;
				a2  = nC1 * sa/ca;
				a1 = fR1 * (1.0 + 1.0 / ca);
				a3 = (int)nsides * Math.PI * fR1 * fR1 / 2;
				nflangeT = (int)nsides * fR1* fR1 * (sa/ca - angle) / 2;
			}
			else
			{
				nC1 = fC;
				a2  = nC1 * sa/ca;
				// For a square bulb, the full C is used, and the first area term is what remains
				// of A after the sloped part a2 = C * tan(angle).
				a1 = fA - a2;  // square bulb
				a3 = -((int)nsides * A_90 * fR1 * fR1);
				nflangeT = -((int)nsides * fR1 * fR1 * (sb/cb - beta));
			}

			double a11 = (int)nsides * a1 * nC1;
			double a22 = (int)nsides * nC1 * a2/2;
			// The web-side fillet of radius R2 is added for both shapes, once per side.
			double a33 = (int)nsides * fR2 * fR2 * (sb/cb - beta);
			nflangeT = (a11+a22+a3+a33+nflangeT)/((int)nsides * nC1);
			return nflangeT;
		}

		/// <summary>
		/// For example, code "Ro" or "Xq" gives Single, and any other ending gives Double. A null
		/// code throws NullReferenceException.
		/// </summary>
		private Sides GetSides( string code )
		{
			Sides nsides = Sides.Single;
			if (code.EndsWith("o") || code.EndsWith("q")) 
			{
				nsides = Sides.Single;
			}  
			else  
			{
				nsides = Sides.Double;
			}  
			return nsides;
		}

		/// <summary>
		/// An unparsable A prints a message and leaves nA at 0, which selects Round, as zero or
		/// negative values also do.
		/// </summary>
		private BulbShape GetBulbShape(string A)
		{
			double nA = 0.0;
			try
			{
				if (_ni == null)
				{
					// use InvariantCulture info instead
					nA = Convert.ToDouble(A,CultureInfo.InvariantCulture);   
				}
				else
				{
					nA = Convert.ToDouble(A,_ni);   
				}
			}
			catch	
			{
				Console.WriteLine("Error in data format");
			}

			BulbShape bulbShape = BulbShape.Round;
			if (nA > 0.0) bulbShape = BulbShape.Square;
			return bulbShape;
		}
	}
}
