/*
 * Produces rolled-angle entries in the XML table and computes their centre of gravity by reusing
 * CBulb.GetLAngleCOG. GetCOG reads H, BF, T and TF as attributes, and GetISCOG reads the same
 * values from Dimensions child elements. Both paths map height, flange width, web thickness and
 * flange thickness onto GetLAngleCOG's h, b, wt and ft in that order.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Xml.XPath;
using ProfLibCore.Bulb;

namespace ProfLibCore.LBar
{
	public class CLBar
	{
			 
		public CLBar()
		{
		}



		/// <summary>
		/// The web height and web thickness go to h and t, and the flange width and thickness go to
		/// bf and tf. The fillet and extra dimensions are written as "0.0".
		/// </summary>
		public static void Add( string strName, XmlElement barNode, XmlElement root, XmlDocument xdTab, string strWebHeight, string strWebT, string strFlangeWidth, string strFlangeT )
		{

			if ( barNode == null ) 
			{
				barNode = xdTab.CreateElement("type");
				root.AppendChild( barNode );
			}

			barNode.SetAttribute( "description", "TYPE 31 R  Angle RolledAngles" );
			barNode.SetAttribute( "code", "31" );
			barNode.SetAttribute( "shapecode", "R" );
			barNode.SetAttribute( "shortname", "Angle" );
			barNode.SetAttribute( "longname", "RolledAngles" );

			// switch to create an angle
			XmlElement profile = xdTab.CreateElement("profile");
			barNode.AppendChild( profile );
			profile.SetAttribute( "name", strName );
			profile.SetAttribute( "h", strWebHeight );
			profile.SetAttribute( "bf", strFlangeWidth );
			profile.SetAttribute( "t", strWebT );
			profile.SetAttribute( "tf", strFlangeT );
			profile.SetAttribute( "r1", "0.0" ); 
			profile.SetAttribute( "r2", "0.0" );
			profile.SetAttribute( "r3", "0.0" );
			profile.SetAttribute( "hh", "0.0" );
			profile.SetAttribute( "th", "0.0" );
			profile.SetAttribute( "Z", "36" );

		}

		public static void GetCOG(XPathNavigator profileNav,out double ycog,out double zcog, NumberFormatInfo ni)
		{
			// Each read moves back to the parent element so the next MoveToAttribute starts from
			// the profile element. All four values are parsed with the caller's ni.
			profileNav.MoveToAttribute("H", profileNav.NamespaceURI);
			string strH = profileNav.Value;
			profileNav.MoveToParent();
			profileNav.MoveToAttribute("BF", profileNav.NamespaceURI);
			string strBf = profileNav.Value;
			profileNav.MoveToParent();
			profileNav.MoveToAttribute("T", profileNav.NamespaceURI);
			string strT = profileNav.Value;
			profileNav.MoveToParent();
			profileNav.MoveToAttribute("TF", profileNav.NamespaceURI);
			string strTf = profileNav.Value;
			profileNav.MoveToParent();
			
			double h  = Convert.ToDouble(strH, ni);
			double bf = Convert.ToDouble(strBf, ni);
			double t  = Convert.ToDouble(strT, ni);
			double tf = Convert.ToDouble(strTf, ni);

			// Because the section is treated as an L, ycog is measured from the web's outer face
			// and zcog from the free end of the web.
			CBulb.GetLAngleCOG(h, bf, t, tf, out ycog, out zcog);
		}

		public static void GetISCOG(XPathNavigator profileNav,out double ycog,out double zcog, NumberFormatInfo ni)
		{
			// A missing Dimensions child makes SelectSingleNode return null, and reading .Value
			// then throws.
			string fHeight = profileNav.SelectSingleNode("Dimensions/Height").Value;
			string fWebThickness = profileNav.SelectSingleNode("Dimensions/WebThickness").Value;
			string fFlangeThickness = profileNav.SelectSingleNode("Dimensions/FlangeThickness").Value;
			string fFlangeWidth = profileNav.SelectSingleNode("Dimensions/FlangeWidth").Value;
			
			double h = Convert.ToDouble(fHeight, ni);
			double bf = Convert.ToDouble(fFlangeWidth, ni);
			double t = Convert.ToDouble(fWebThickness, ni);
			double tf = Convert.ToDouble(fFlangeThickness, ni);
			
			CBulb.GetLAngleCOG(h, bf, t, tf, out ycog, out zcog);
		}

	}
}
