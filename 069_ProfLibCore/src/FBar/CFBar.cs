/*
 * Produces flat-bar entries in the XML table and gives the centre of gravity of a plain rectangle.
 * GetISCOG reads child Dimensions elements, GetCOG reads attributes, and both return half the
 * thickness and half the height.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;

namespace ProfLibCore.FBar
{
	public class CFBar
	{
			 
		public CFBar()
		{
		}

		/// <summary>
		/// As in the other bar classes, a null barNode is replaced by a new "type" element appended
		/// under root. The caller's own reference is not updated.
		/// </summary>
		public static void Add( string strName, XmlElement barNode, XmlElement root, XmlDocument xdTab, string strH, string strT )
		{

			if ( barNode == null ) 
			{
				barNode = xdTab.CreateElement("type");
				root.AppendChild( barNode );
			}

			barNode.SetAttribute( "description", "TYPE 10 xx Fbar Flatbar" );
			barNode.SetAttribute( "code", "10" );
			barNode.SetAttribute( "shapecode", "xx" );
			barNode.SetAttribute( "shortname", "Fbar" );
			barNode.SetAttribute( "longname", "Flatbar" );
			// switch to create a flatbar
			XmlElement profile = xdTab.CreateElement("profile");
			barNode.AppendChild( profile );
			profile.SetAttribute( "name", strName );
			profile.SetAttribute( "h", strH );
			profile.SetAttribute( "t", strT );
			profile.SetAttribute( "Z", "36" );
		}


		public static void GetISCOG(XPathNavigator profileNav,out double ycog,out double zcog, NumberFormatInfo ni)
		{
			// SelectSingleNode returns null for a missing path, so an absent Height or
			// WebThickness ends in a NullReferenceException on .Value.
			string fHeight = profileNav.SelectSingleNode("Dimensions/Height").Value;
			string fWebThickness = profileNav.SelectSingleNode("Dimensions/WebThickness").Value;
			
			ycog = Convert.ToDouble(fWebThickness, ni)/2;
			zcog = Convert.ToDouble(fHeight, ni)/2;
		}



		public static void GetCOG(XPathNavigator profileNav,out double ycog,out double zcog, NumberFormatInfo ni)
		{

			profileNav.MoveToAttribute("H", profileNav.NamespaceURI);
			string strH = profileNav.Value;
			profileNav.MoveToParent();
			profileNav.MoveToAttribute("T", profileNav.NamespaceURI);
			string strT = profileNav.Value;
			profileNav.MoveToParent();
			
			// For example, H=100 and T=10 give ycog=5 and zcog=50.
			ycog = Convert.ToDouble(strT, ni)/2;
			zcog = Convert.ToDouble(strH, ni)/2;
		}

	}
}
