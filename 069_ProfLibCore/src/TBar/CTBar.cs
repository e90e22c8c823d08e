/*
 * Produces T-bar entries in the XML table and computes their centre of gravity through a general
 * three-plate model in GetUSICOG. GetCOG and GetISCOG read the raw dimensions, and the string
 * helpers turn them into plates: the flange, a web lengthened by tf, and a 0.001-thick bottom
 * plate just wider than the web. The helpers parse and format with the static ni field, which only
 * the constructor sets. Their results are parsed back with the ni argument, so both formats should
 * agree on the decimal separator.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using ProfLibCore.Bulb;
using System.Globalization;

namespace ProfLibCore.TBar
{
	public class CTBar
	{
		/// <summary>
		/// Static and null until a CTBar is constructed. With null, Convert falls back to the
		/// current culture.
		/// </summary>
		static NumberFormatInfo ni;
		public CTBar()
		{
			ni = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
			ni.NumberDecimalSeparator  = ".";
		}

		public static void Add( string strName, XmlElement barNode, XmlElement root, XmlDocument xdTab, string strH, string strBf, string strT, string strTf )
		{
			if ( barNode == null ) 
			{
				barNode = xdTab.CreateElement("type");
				root.AppendChild( barNode );
			}

			barNode.SetAttribute( "description", "TYPE 42 CF Tbar T-headOnSlab" );
			barNode.SetAttribute( "code", "42" );
			barNode.SetAttribute( "shapecode", "CF" );
			barNode.SetAttribute( "shortname", "Tbar" );
			barNode.SetAttribute( "longname", "T-headOnSlab" );
			barNode.SetAttribute( "angle", "3" );
			// switch to create a TBar
			XmlElement profile = xdTab.CreateElement("profile");
			barNode.AppendChild( profile );
			profile.SetAttribute( "name", strName );
			profile.SetAttribute( "h", strH );
			profile.SetAttribute( "bf", strBf );
			profile.SetAttribute( "t", strT );
			profile.SetAttribute( "tf", strTf );
			profile.SetAttribute( "r1", "0.0" ); 
			profile.SetAttribute( "r2", "0.0" );
			profile.SetAttribute( "hh", "0.0" );
			profile.SetAttribute( "th", "0.0" );
			// Unlike the bulb and angle classes, the profile also carries the fixed bar attribute
			// angle="3".
			profile.SetAttribute( "Z", "1317" );
	
		}

		public static void GetISCOG(XPathNavigator profileNav,out double ycog,out double zcog, NumberFormatInfo ni)
		{
			string fHeight = profileNav.SelectSingleNode("Dimensions/Height").Value;
			string fWebThickness = profileNav.SelectSingleNode("Dimensions/WebThickness").Value;
			string fFlangeThickness = profileNav.SelectSingleNode("Dimensions/FlangeThickness").Value;
			string fFlangeWidth = profileNav.SelectSingleNode("Dimensions/FlangeWidth").Value;
			
			// The model height is h + tf, because the web height excludes the flange.
			double height = Convert.ToDouble(GetH( fHeight, fFlangeThickness ),ni);
			double tTop = Convert.ToDouble(GetTftop( fFlangeThickness ),ni);
			double tBottom = Convert.ToDouble(GetTfbot( fFlangeThickness ),ni);
			double wTop = Convert.ToDouble(GetBftop(fFlangeWidth),ni);
			double wBottom = Convert.ToDouble(GetBfbot(fWebThickness),ni);
			double wTop1 = Convert.ToDouble(GetBftop1(fFlangeWidth),ni);
			double wBottom1 = Convert.ToDouble(GetBfbot1(fWebThickness),ni);
			double tWeb = Convert.ToDouble(fWebThickness,ni);
			
			// The flange values land in GetUSICOG's bottom-plate slots and the thin plate in its
			// top-plate slots, because the parameter order there differs from these argument
			// names.
			GetUSICOG( height, tTop, tBottom, wTop, wTop1, wBottom, wBottom1, tWeb, out ycog, out zcog );
		}

		public static void GetCOG( XPathNavigator profileNav, out double ycog, out double zcog, NumberFormatInfo ni )
		{
			profileNav.MoveToAttribute("H", profileNav.NamespaceURI); string strH = profileNav.Value; profileNav.MoveToParent();
			profileNav.MoveToAttribute("BF", profileNav.NamespaceURI); string strW = profileNav.Value; profileNav.MoveToParent();
			profileNav.MoveToAttribute("T", profileNav.NamespaceURI); string strT = profileNav.Value; profileNav.MoveToParent();
			profileNav.MoveToAttribute("TF", profileNav.NamespaceURI); string strTf = profileNav.Value; profileNav.MoveToParent();

			double height		= Convert.ToDouble(CTBar.GetH( strH, strTf ),ni);
			double tTop			= Convert.ToDouble(CTBar.GetTftop( strTf ),ni);
			double tBottom		= Convert.ToDouble(CTBar.GetTfbot( strTf ),ni);
			double wTop			= Convert.ToDouble(CTBar.GetBftop( strW ),ni);
			double wBottom		= Convert.ToDouble(CTBar.GetBfbot( strT ),ni);
			double wTop1		= Convert.ToDouble(CTBar.GetBftop1( strW ),ni);
			double wBottom1		= Convert.ToDouble(CTBar.GetBfbot1( strT ),ni);
			double tWeb			= Convert.ToDouble( strT, ni );

			GetUSICOG( height, tTop, tBottom, wTop, wTop1, wBottom, wBottom1, tWeb, out ycog, out zcog );
		}

		/// <summary>
		/// Stacks three plates along z: the first is tbottom thick from z=0, then the web, then
		/// ttop up to height. Each plate is centred at y on an axis located widthX1 in from its
		/// edge. Example: h=100, bf=50, t=10, tf=10 gives height 110 and area ≈ 1500. The z
		/// centroid is ≈ 41.67 from the flange, so zcog ≈ 68.33, and ycog = 0 because both plates
		/// are symmetric about the web.
		/// </summary>
		private static void GetUSICOG( double height, double tbottom, double ttop, double widthbottom, double widthbottom1, double widthtop, double widthtop1, double tweb, out double ycog, out double zcog)
		{
			// area
			double area = GetArea(height, ttop, tbottom, widthtop, widthbottom, tweb);
			if(area > 0)
			{
				// z.position
				double web = height - tbottom - ttop;
				zcog = 0;
				zcog += (tbottom * widthbottom * tbottom * 0.5);
				zcog += (web * tweb * (web * 0.5 + tbottom));
				zcog += (ttop * widthtop * (height - ttop*0.5));
				zcog /= area;
				// Re-expresses z as a distance from the far end of the stack, as GetLAngleCOG
				// does.
				zcog = height - zcog;
				// y position top is zero
				double width = -GetWidth(widthtop, widthbottom, widthtop1, widthbottom1);
				// This is the offset of each outer plate's own centroid from the shared axis,
				// which is 0 when widthX1 is half the width.
				double tebottom1 = -widthbottom * 0.5 + widthbottom1;
				double tetop1 = -widthtop * 0.5 + widthtop1;
				ycog = 0;
				ycog += ( (widthbottom*tbottom*(width + tebottom1) )
							+ (tweb*web*width)
							+ (widthtop*ttop*(width + tetop1)) );
				ycog /= area;
				// Removing the shift by width makes ycog relative to the alignment axis.
				ycog = ycog - width;
			}
			else
			{
				zcog = 0;
				ycog = 0;
			}
		}

		// cross sectional area
		private static double GetArea( double height, double ttop, double tbottom, double widthtop, double widthbottom, double tweb )
		{
			double area = 0;
			area += (height - ttop - tbottom) * tweb;
			area += widthtop * ttop;
			area += widthbottom * tbottom;
			return area;
		}

		// width to last width in the list
		private static double GetWidth( double widthtop, double widthbottom, double widthtop1, double widthbottom1 )
		{
			// The total extent is the largest part left of the axis plus the largest part right of
			// it.
			double b = widthtop1 > widthbottom1 ? widthtop1 : widthbottom1;
			double w = widthtop-widthtop1 > widthbottom - widthbottom1 ? widthtop-widthtop1 : widthbottom - widthbottom1;
			return b + w;
		}

		public static string GetBfbot( string t )
		{
			// The bottom plate is made 0.001 wider than the web thickness t.
			string s =  Convert.ToString(0.001 + Convert.ToDouble( t, ni ), ni);
			return s;
		}

		public static string GetBfbot1( string t )
		{
			string s =  Convert.ToString((0.001 + Convert.ToDouble( t, ni ))/ 2, ni);
			return s;
		}

		public static string GetTfbot( string tf )
		{
			// Always returns 0.001, ignoring tf, so the bottom plate contributes almost no area.
			return Convert.ToString(0.001,ni);
		}
		public static string GetTftop( string tf )
		{
			return Convert.ToString( Convert.ToDouble(tf, ni),ni);
		}
		public static string GetBftop( string bf )
		{
			return Convert.ToString( Convert.ToDouble(bf, ni),ni);
		}
		public static string GetBftop1( string bf )
		{
			// Half the flange width places the flange symmetrically about the axis.
			return Convert.ToString( Convert.ToDouble(bf, ni)/2,ni);
		}

		public static string GetH( string h, string tf )
		{
			return Convert.ToString( Convert.ToDouble(h, ni) + Convert.ToDouble( tf, ni ), ni );
		}
	}

}
