/*
 * Builds a profile library XML document from profile descriptions, turns it into sections with an
 * XSLT stylesheet, and works out profile centres of gravity. It handles two input forms. One is
 * elements that carry Type, H, BF, T and TF attributes, with a numeric type code. The other is
 * elements with Type, Section and Dimensions children, with a text type. Each profile is
 * classified into a ProfileType, given a cleaned name, and handed to the FBar, LBar, TBar or Bulb
 * class, which adds nodes to one shared document; the instance's name list stops a name from being
 * added twice. The finished document goes through the stylesheet set by XSLTPath, and its sections
 * nodes are returned, while progress is logged to a temp-folder file that the Create methods
 * close.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using System.Xml.Xsl;

using ProfLibCore.Utils;

namespace ProfLibCore
{
	/// <summary>
	/// Inside the ProfLibCore namespace an unqualified Convert means this class, so any call to
	/// System.Convert there must be written out in full. Per-instance state is the log writer, the
	/// XSLT path and the added names; classification and naming are static.
	/// </summary>
	public class Convert
	{
		/// <summary>
		/// Profile type enumeration.
		/// </summary>
		public enum ProfileType
		{
			///<summary>Type not specified.</summary>
			Unknown = 0,
			///<summary>Flat bar.</summary>
			FlatBar,
			///<summary>Angle bar.</summary>
			AngleBar,
			///<summary>T-bar.</summary>
			TBar,
			///<summary>Bulb-angle bar.</summary>
			Bulb
		}

        /// <summary>
        /// StreamWriter with a path creates or truncates the file, so each new instance starts the
        /// log afresh. Either Create method closes the writer when it finishes.
        /// </summary>
        private StreamWriter _swTABLog = new StreamWriter( Path.GetTempPath() + "IdTbTab.log" );
		/// <summary>
		/// Stays empty until XSLTPath is set. File.Exists fails on an empty path, so
		/// TransformToGeniE then returns null and no sections come back.
		/// </summary>
		private string _xsltPath = "";
		/// <summary>
		/// Filled by ProfileExist and shared by both Create methods, so a name added in an earlier
		/// call is skipped in a later one on the same instance.
		/// </summary>
		private System.Collections.ArrayList _Profiles = new System.Collections.ArrayList();

		/// <summary>
		/// Static, yet assigned by every constructor call, so the static COG methods hand the
		/// profile classes the format set by the latest instance.
		/// </summary>
		private static NumberFormatInfo ni;

		public string XSLTPath
		{
			set
			{
				_xsltPath = value;
			}
		}

		public Convert()
		{
			// Cloning leaves the installed culture untouched. Only the decimal separator is forced
			// to a point; group separators and other settings are kept.
			ni = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
			ni.NumberDecimalSeparator = ".";
		}

		/// <summary>
		/// Reads the numeric Type attribute and lets the matching profile class compute the centre
		/// of gravity. With no attributes, an unknown code, or any exception (such as a non-numeric
		/// type), both outputs stay 0.0. Example: Type 35 maps to AngleBar and goes to
		/// CLBar.GetCOG.
		/// </summary>
		public static void GetProfileCOG( XPathNavigator profileNav, out double ycog, out double zcog )
		{
			ycog = 0.0;
			zcog = 0.0;

			try
			{
				if( profileNav.HasAttributes )
				{
					// Moves onto the attribute, reads it and steps back, so the navigator given to
					// GetCOG still points at the profile element.
					profileNav.MoveToAttribute( "Type", profileNav.NamespaceURI );
					string type = profileNav.Value;
					profileNav.MoveToParent();

					ProfileType pt = GetProfileType( ConvertX.ToInt32( type ) );

					if( pt == ProfileType.FlatBar )
					{
						ProfLibCore.FBar.CFBar.GetCOG( profileNav, out ycog, out zcog, ni );
					}
					else if( pt == ProfileType.AngleBar )
					{
						ProfLibCore.LBar.CLBar.GetCOG( profileNav, out ycog, out zcog, ni );
					}
					else if( pt == ProfileType.TBar )
					{
                        ProfLibCore.TBar.CTBar.GetCOG( profileNav, out ycog, out zcog, ni );
					}
					else if( pt == ProfileType.Bulb )
					{
						ProfLibCore.Bulb.CBulb.GetCOG( profileNav, out ycog, out zcog, ni );
					}
				}
			}
			catch(Exception e )
			{
				
			}
		}

        /// <summary>
        /// Element-form counterpart of GetProfileCOG, classified from the Type child text. Bulb
        /// texts come back as AngleBar, so CLBar.GetISCOG computes them. A missing Type child
        /// throws inside the try and leaves 0.0, 0.0.
        /// </summary>
        public static void GetISProfileCOG( XPathNavigator profileNav, out double ycog, out double zcog )
        {
            ycog = 0.0;
            zcog = 0.0;

            try
            {
                ProfileType pt = GetISProfileType( profileNav.SelectSingleNode( "Type" ).Value );

                if( pt == ProfileType.AngleBar )
                {
                    ProfLibCore.LBar.CLBar.GetISCOG(profileNav, out ycog, out zcog, ni);
                }
                else if( pt == ProfileType.FlatBar )
                {
                    ProfLibCore.FBar.CFBar.GetISCOG(profileNav, out ycog, out zcog, ni);
                }
                else if( pt == ProfileType.TBar )
                {
                    ProfLibCore.TBar.CTBar.GetISCOG(profileNav, out ycog, out zcog, ni);
                }
            }
            catch(Exception e) {}
        }

		/// <summary>
		/// Writes an XML 1.0 declaration with no encoding or standalone value, then one root
		/// element. That element is handed back through root so callers can append profile nodes to
		/// it.
		/// </summary>
		private XmlDocument NauticusProfileLibrary( out XmlElement root )
		{
            _swTABLog.WriteLine( "Enter NauticusProfileLibrary" );

			XmlDocument xdProfileLibrary = new XmlDocument();
			XmlDeclaration xmldecl;
			xmldecl = xdProfileLibrary.CreateXmlDeclaration( "1.0", null, null );
			xdProfileLibrary.AppendChild( xmldecl );
			root = xdProfileLibrary.CreateElement( "NauticusProfileLibrary" );
			xdProfileLibrary.AppendChild( root );

            _swTABLog.WriteLine( "Leave NauticusProfileLibrary" );

			return xdProfileLibrary;
		}

        /// <summary>
        /// Entry point for the element form. profileUnits reaches the stylesheet as the
        /// ProfileUnits parameter. An exception ends the loop early but keeps what was added so
        /// far, and the transform still runs on that partial document.
        /// </summary>
        public XPathNodeIterator CreateISProfileLibrary( XPathNodeIterator profileIt, int profileUnits )
        {
            // AutoFlush writes each line to the file at once, so the log is complete up to any
            // failure.
            _swTABLog.AutoFlush = true;
            _swTABLog.WriteLine( "Enter CreateISProfielLibrary" );

            XmlDocument xdTab = null;
			
            try
            {
                XmlElement xmlRoot = null;
                _swTABLog.WriteLine( "Create Nauticus profile library xml" );
				xdTab = NauticusProfileLibrary( out xmlRoot );
 
                if( xdTab != null )
                {
                    _swTABLog.WriteLine( xdTab.InnerXml );
                }
                else
                {
                    _swTABLog.WriteLine("Failed to create Nauticus profile library xml document");
                }
 
                XmlElement xelFbar = null;
                XmlElement xelAngle = null;
                XmlElement xelTbar = null;
                XmlElement xelBulb = null;

                while( profileIt.MoveNext() )
                {
                    XPathNavigator profileNav = profileIt.Current;

                    // SelectSingleNode returns null when there is no Type child; reading Value
                    // then throws and ends the loop through the catch below.
                    ProfileType pt = GetISProfileType( profileNav.SelectSingleNode( "Type" ).Value );

                    if( pt == ProfileType.AngleBar )
                    {
                        _swTABLog.WriteLine( "AngleBar" );
                        AddISAngleBar( profileNav, xelAngle, xmlRoot, xdTab );
                    }
                    else if( pt == ProfileType.FlatBar )
                    {
                        _swTABLog.WriteLine( "FlatBar" );
                        AddISFlatBar( profileNav, xelFbar, xmlRoot, xdTab );
                    }
                    else if( pt == ProfileType.TBar )
                    {
                        _swTABLog.WriteLine( "TBar" );
                        AddISTBar( profileNav, xelTbar, xmlRoot, xdTab );
                    }
                    else if( pt == ProfileType.Bulb )
                    {
                        _swTABLog.WriteLine( "Bulb" );
                        AddISBulb( profileNav, xelBulb, xmlRoot, xdTab );
                    }
                }
            }
            catch( Exception e )
            {
                _swTABLog.WriteLine( "Error in CreateISProfilelibrary" );
            }

            _swTABLog.WriteLine( "TransformToGeniE" );
            
            // If the transform fails or the XSLT file is missing, xdGeniE is null and an empty
            // document is used, so no sections are returned.
            XmlDocument xdGeniE = this.TransformToGeniE( xdTab, profileUnits );
            if( xdGeniE == null )
            {
                xdGeniE = new XmlDocument();
            }

            _swTABLog.WriteLine( "Return sections" );

			// Ends the log for this instance; the writer is created only in the field initializer.
			_swTABLog.Close();

            // Selects every element named sections at any depth; on an empty document the iterator
            // yields nothing.
            return xdGeniE.CreateNavigator().Select( "//sections" );
        }

		/// <summary>
		/// Entry point for the attribute form. Profiles without attributes are skipped; the rest
		/// are classified by numeric code and added once by name. The library and the transformed
		/// result are saved as tab_profile.xml and genie_profile.xml in the temp folder.
		/// </summary>
		public XPathNodeIterator CreateProfileLibrary( XPathNodeIterator profileIt, int profileUnits )
		{
            _swTABLog.AutoFlush = true;
			_swTABLog.WriteLine( "Enter CreateProfileLibrary" );

			XmlDocument xdTab = null;
			
			try
			{
				XmlElement xmlRoot;
				xdTab = NauticusProfileLibrary( out xmlRoot );

				XmlElement xelFbar = null;
				XmlElement xelAngle = null;
				XmlElement xelTbar = null;
				XmlElement xelBulb = null;

				while (profileIt.MoveNext())
				{
					XPathNavigator profileNav = profileIt.Current;

					if( profileNav.HasAttributes )
					{
						profileNav.MoveToAttribute( "Position", profileNav.NamespaceURI );
						string pos = profileNav.Value;
						profileNav.MoveToParent();

						profileNav.MoveToAttribute( "RefCode", profileNav.NamespaceURI );
						string refcode = profileNav.Value;
						profileNav.MoveToParent();

						// Each read goes onto an attribute and back to the element, so the next
						// MoveToAttribute and the Add methods start from the element.
						profileNav.MoveToAttribute( "Type", profileNav.NamespaceURI );
						string type = profileNav.Value;
						profileNav.MoveToParent();

						// ConvertX.ToInt32 tries the current culture, then the invariant one. Text
						// that both reject throws and ends the loop through the empty catch.
						ProfileType pt = GetProfileType( ConvertX.ToInt32( type ) );

						if( pt == ProfileType.FlatBar )
						{
							_swTABLog.WriteLine( "AddFlatBar" );
                            this.AddFlatBar( profileNav, xelFbar, xmlRoot, xdTab );
						}
						else if( pt == ProfileType.AngleBar )
						{
							_swTABLog.WriteLine( "AddAngleBar" );
                            this.AddAngleBar( profileNav, xelAngle, xmlRoot, xdTab );
						}
						else if( pt == ProfileType.TBar )
						{
							_swTABLog.WriteLine( "AddTBar" );
                            this.AddTBar( profileNav, xelTbar, xmlRoot, xdTab );
						}
						else if( pt == ProfileType.Bulb )
						{
							_swTABLog.WriteLine( "AddBulb" );
                            this.AddBulb( profileNav, xelBulb, xmlRoot, xdTab );
						}
					}
				}
			}
			catch
			{
			}

            // Saved before the transform, so the file shows exactly the input the stylesheet
            // received.
            xdTab.Save( Path.GetTempPath() + "tab_profile.xml" );

			XmlDocument xdGeniE = TransformToGeniE( xdTab, profileUnits );
			if( xdGeniE != null )
			{
				xdGeniE.Save( Path.GetTempPath() + "genie_profile.xml" );
			}
			else
			{
				xdGeniE = new XmlDocument();
			}

			_swTABLog.WriteLine( "Leave CreateProfileLibrary" );

			_swTABLog.Close();

			return xdGeniE.CreateNavigator().Select( "//sections" );
		}

		/// <summary>
		/// Routes bulbs down the angle path. They are named from the Section text and stored
		/// through CLBar.Add with four dimensions.
		/// </summary>
		private void AddISBulb( XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab )
		{
			this.AddISAngleBar( profileNav, barNode, root, xdTab );
		}

        /// <summary>
        /// The Type code is passed as the last argument to CBulb.Add and also becomes part of the
        /// name built by GetProfileName.
        /// </summary>
        private void AddBulb( XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab )
        {
            profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
            string h = profileNav.Value;
            profileNav.MoveToParent();

            profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
            string tw = profileNav.Value;
            profileNav.MoveToParent();

            profileNav.MoveToAttribute( "Type", profileNav.NamespaceURI );
            string t = profileNav.Value;
            profileNav.MoveToParent();

            string strProfileName = GetProfileName( profileNav );

            if( !this.ProfileExist( strProfileName ) )
            {
                ProfLibCore.Bulb.CBulb.Add( strProfileName, barNode, root, xdTab, h, tw, t );
            }
        }

        /// <summary>
        /// The name comes from the Section text alone, so two profiles with equal section text are
        /// added once even if their dimensions differ. Dimensions are read only for a new name.
        /// </summary>
        private void AddISTBar(XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab)
        {
            string strName = GetISProfileName( profileNav.SelectSingleNode( "Section" ).Value );

            if( !this.ProfileExist( strName ) )
            {
                string h = profileNav.SelectSingleNode( "Dimensions/Height" ).Value;
                string tw = profileNav.SelectSingleNode( "Dimensions/WebThickness" ).Value;
                string tf = profileNav.SelectSingleNode( "Dimensions/FlangeThickness" ).Value;
                string bf = profileNav.SelectSingleNode( "Dimensions/FlangeWidth" ).Value;

                // CTBar.Add takes flange width before web thickness, the reverse of the CLBar.Add
                // call.
                ProfLibCore.TBar.CTBar.Add( strName, barNode, root, xdTab, h, bf, tw, tf );
            }
        }

        private void AddTBar(XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab)
        {
            profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
            string h = profileNav.Value;
            profileNav.MoveToParent();

            profileNav.MoveToAttribute( "BF", profileNav.NamespaceURI );
            string bf = profileNav.Value;
            profileNav.MoveToParent();

            profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
            string tw = profileNav.Value;
            profileNav.MoveToParent();

            profileNav.MoveToAttribute( "TF", profileNav.NamespaceURI );
            string tf = profileNav.Value;
            profileNav.MoveToParent();

            string strProfileName = GetProfileName( profileNav );

            if( !this.ProfileExist( strProfileName ) )
            {
                ProfLibCore.TBar.CTBar.Add( strProfileName, barNode, root, xdTab, h, bf, tw, tf );
            }
        }

        private void AddISAngleBar( XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab )
        {
            string strName = GetISProfileName( profileNav.SelectSingleNode( "Section" ).Value );

            if( !this.ProfileExist( strName ) )
            {
                string h = profileNav.SelectSingleNode( "Dimensions/Height" ).Value;
                string tw = profileNav.SelectSingleNode( "Dimensions/WebThickness" ).Value;
                string tf = profileNav.SelectSingleNode( "Dimensions/FlangeThickness" ).Value;
                string bf = profileNav.SelectSingleNode( "Dimensions/FlangeWidth" ).Value;

                // The order here is height, web thickness, flange width, flange thickness.
                ProfLibCore.LBar.CLBar.Add(strName, barNode, root, xdTab, h, tw, bf, tf);
            }
        }

		/// <summary>
		/// Names are built from rounded dimensions, not from the raw text, so H values 100 and
		/// 100.0 give the same name and the second profile is skipped.
		/// </summary>
		private void AddAngleBar( XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab )
		{
			profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
			string h = profileNav.Value;
			profileNav.MoveToParent();

			profileNav.MoveToAttribute( "BF", profileNav.NamespaceURI );
			string bf = profileNav.Value;
			profileNav.MoveToParent();

			profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
			string tw = profileNav.Value;
			profileNav.MoveToParent();

			profileNav.MoveToAttribute( "TF", profileNav.NamespaceURI );
			string tf = profileNav.Value;
			profileNav.MoveToParent();

			string strProfileName = GetProfileName( profileNav );
			
			if( !this.ProfileExist( strProfileName ) )
			{
                ProfLibCore.LBar.CLBar.Add( strProfileName, barNode, root, xdTab, h, tw, bf, tf );
			}
		}

        private void AddISFlatBar(XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab)
        {
            string strName = GetISProfileName( profileNav.SelectSingleNode( "Section" ).Value );
            
            if( !this.ProfileExist( strName ) )
            {
                string h = profileNav.SelectSingleNode( "Dimensions/Height" ).Value;
                string t = profileNav.SelectSingleNode( "Dimensions/WebThickness" ).Value;

                ProfLibCore.FBar.CFBar.Add(strName, barNode, root, xdTab, h, t );
            }
        }

        private void AddFlatBar(XPathNavigator profileNav, XmlElement barNode, XmlElement root, XmlDocument xdTab)
        {
            profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
            string h = profileNav.Value;
            profileNav.MoveToParent();

            profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
            string t = profileNav.Value;
            profileNav.MoveToParent();

            string strProfileName = GetProfileName( profileNav );

            if( !this.ProfileExist( strProfileName ) )
            {
                ProfLibCore.FBar.CFBar.Add(strProfileName, barNode, root, xdTab, h, t );
            }
        }
		
        /// <summary>
        /// Checks and registers in one call: an unknown name is added and false is returned.
        /// Example: with an empty list, Fbar100x10 gives false, and the next call with it gives
        /// true. The comparison is ordinal and case-sensitive, and the search is linear.
        /// </summary>
        private bool ProfileExist( string strName )
        {
            bool bExist = false;

            for( int i = 0 ; i < this._Profiles.Count ; i++ )
            {
                if( strName == (string)this._Profiles[i] )
                {
                    bExist = true;
                    break;
                }
            }

            if( !bExist )
            {
                this._Profiles.Add( strName );
            }

            return bExist;
        }

		/// <summary>
		/// Returns null when xdTab is null, when the stylesheet file is missing, or when loading,
		/// transforming or reloading throws. Callers replace null with an empty document.
		/// </summary>
		private XmlDocument TransformToGeniE( XmlDocument xdTab, int profileUnits )
		{
            this._swTABLog.WriteLine( "Enter TransformToGeniE" );

			XmlDocument xdGeniE = null;

			if( xdTab != null )
			{
				try
				{
					// Builds a read-only XPath copy of the DOM through a node reader, for the
					// compiled transform to read.
					XPathDocument xpd = new XPathDocument( new XmlNodeReader( xdTab ) );
					XslCompiledTransform xsltr = new XslCompiledTransform();

					this._swTABLog.WriteLine( "Using tab XSLT: " + this._xsltPath );

					if( File.Exists( this._xsltPath ) )
					{
						xsltr.Load( this._xsltPath );

						XsltArgumentList xsla = new XsltArgumentList();

						// Extensions
						CUtils utils = new CUtils();
                        Bulb.CBulb bulb = new Bulb.CBulb();
                        TBar.CTBar tbar = new TBar.CTBar();

						this._swTABLog.WriteLine( "Adding extensions" );

						// Each object is bound to a namespace URI equal to this text, so the
						// stylesheet must declare exactly that URI to call its methods.
						xsla.AddExtensionObject( "ProfLibCore.Utils", utils );
                        xsla.AddExtensionObject( "ProfLibCore.Bulb", bulb );
                        xsla.AddExtensionObject( "ProfLibCore.TBar", tbar );

						// Parameters
						this._swTABLog.WriteLine( "Adding parameters" );

						// Matches an xsl:param named ProfileUnits in no namespace; the value
						// arrives as a string.
						xsla.AddParam( "ProfileUnits", "", System.Convert.ToString( profileUnits ) );

						// File names
						string strSaveFile = Path.GetTempPath() + "GeniESections.xml";
						this._swTABLog.WriteLine( "Temp. xml file: " + strSaveFile );
						// Fixed temp file, overwritten on each run and read back below. A null
						// encoding makes XmlTextWriter write UTF-8.
						XmlWriter xw = new XmlTextWriter( strSaveFile, null );

						XPathNavigator nav = xpd.CreateNavigator();
                        this._swTABLog.WriteLine( "Transform" );
						xsltr.Transform( nav, xsla, xw );
						// Closing before Load ensures the file is complete and no longer held open
						// by the writer.
						xw.Close();

						xdGeniE = new XmlDocument();
                        this._swTABLog.WriteLine( "Load" );
						xdGeniE.Load( strSaveFile );
					}
					else
					{
						this._swTABLog.WriteLine( "Missing XSLT: " + this._xsltPath );
					}
				}
				catch
				{
					this._swTABLog.WriteLine( "Error in TransformToGeniE" );
				}
			}

			this._swTABLog.WriteLine( "Leave TransformToGeniE" );

			return xdGeniE;
		}

        /// <summary>
        ///  Categorize the Hull.IdTb profile types.
        /// </summary>
        public static ProfileType GetISProfileType( string strType )
        {
            // Tests run in order on the upper-cased text, and the first match wins. Example:
            // BUT120 starts with B but is caught first as TBar; FB100x10 gives FlatBar; HP200x10
            // falls through to the last test and gives AngleBar. A null type throws.
            if( strType.ToUpper().StartsWith("BUT") ||
                strType.ToUpper().StartsWith("T") ||
                strType.ToUpper().EndsWith("BUT") ||
                strType.ToUpper().EndsWith("T")
            )
            {
                return ProfileType.TBar;
            }
            else if( strType.ToUpper().StartsWith("FB") || strType.ToUpper().EndsWith("FB"))
            {
                return ProfileType.FlatBar;
            }
            else if(   strType.ToUpper().StartsWith("EA")    || strType.ToUpper().StartsWith("UA")
                    || strType.ToUpper().EndsWith("EA")      || strType.ToUpper().EndsWith("UA"))
            {
                return ProfileType.AngleBar;
            }
            //  Bulb profiles are treated as angle profiles
            else if( strType.ToUpper().StartsWith("B") ||
                     strType.ToUpper().StartsWith("HP") ||
                     strType.ToUpper().EndsWith("B") ||
                     strType.ToUpper().EndsWith("HP"))
            {
                return ProfileType.AngleBar;
            }
            else
            {
                return ProfileType.Unknown;
            }
        }

		public static ProfileType GetProfileType( int code )
		{
			// Ranges: 10–19 flat; 30–39, 130–139, 230–239 angle; 40–49, 140–149, 240–249 T-bar;
			// 20–29, 120–129, 220–229 bulb. Example: 234 gives AngleBar, 125 gives Bulb, and 50 or
			// 110 give Unknown.
			if( code >= 10 && code < 20 )
			{
				return ProfileType.FlatBar;
			}
			else if( ( code >= 30 && code < 40 )    ||
                     ( code >= 130 && code < 140 )  ||
                     ( code >= 230 && code < 240 ) )
			{
				return ProfileType.AngleBar;
			}
			else if( ( code >= 40 && code < 50 )    ||
				     ( code >= 140 && code < 150 )  ||
				     ( code >= 240 && code < 250 ) )
			{
				return ProfileType.TBar;
			}
            else if( ( code >= 20 && code < 30 )    ||
                     ( code >= 120 && code < 130 )  ||
                     ( code >= 220 && code < 230 ) )
            {
                return ProfileType.Bulb;
            }
			else
			{
				return ProfileType.Unknown;
			}
		}

		/// <summary>
		/// Her lages profilenavnene som skal brukes for unikhet i profile library.
		/// </summary>
		public static string GetProfileName( string strType, string[] strProp )
		{
			// The last element is never read, which is why callers append a dummy entry. Each
			// value is parsed and rounded to a whole number, with midpoints going to even (12.5
			// gives 12, 13.5 gives 14). Only values above zero are appended, each followed by x.
			for( int i = 0 ; i < strProp.Length - 1 ; i++ )
			{
				int nProp = ConvertX.ToInt32( ConvertX.ToDouble( strProp[i] ) );

				if( nProp > 0 )
				{
					string strProp_i = ConvertX.ToString( nProp );
					strType +=  strProp_i + 'x';
				}
			}

			// Example: Fbar with 100 and 10 becomes Fbar100x10x, then Fbar100x10 after the trim.
			// With 100 and 0 the zero is skipped, giving Fbar100. GetISProfileName then cleans the
			// result.
			strType = strType.TrimEnd( new char[] { 'x' } );

			strType = GetISProfileName( strType );

			return strType;
		}

		/// <summary>
		/// Picks the attributes that fit the numeric type and builds the name. Angles and T-bars
		/// use H, BF, T and TF. Bulbs put the type code first, so Type 25, H 200 and T 10 give
		/// Bulb25x200x10. An unknown code gives Unknown.
		/// </summary>
		public static string GetProfileName( XPathNavigator profileNav )
		{
			profileNav.MoveToAttribute( "Type", profileNav.NamespaceURI );
			string type = profileNav.Value;
			profileNav.MoveToParent();

			ProfileType pt = GetProfileType( ConvertX.ToInt32( type ) );

			if( pt == ProfileType.FlatBar )
			{
				profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
				string h = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
				string t = profileNav.Value;
				profileNav.MoveToParent();

				return Convert.GetProfileName( "Fbar", new string[] { h, t, "dummy" } );
			}
			else if( pt == ProfileType.AngleBar )
			{
				profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
				string h = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "BF", profileNav.NamespaceURI );
				string bf = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
				string tw = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "TF", profileNav.NamespaceURI );
				string tf = profileNav.Value;
				profileNav.MoveToParent();

				return Convert.GetProfileName( "Angle", new string[] { h, bf, tw, tf, "dummy" } );
			}
			else if( pt == ProfileType.TBar )
			{
				profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
				string h = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "BF", profileNav.NamespaceURI );
				string bf = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
				string tw = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "TF", profileNav.NamespaceURI );
				string tf = profileNav.Value;
				profileNav.MoveToParent();

				return Convert.GetProfileName( "Tbar", new string[] { h, bf, tw, tf, "dummy" } );
			}
			else if( pt == ProfileType.Bulb )
			{
				profileNav.MoveToAttribute( "H", profileNav.NamespaceURI );
				string h = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "T", profileNav.NamespaceURI );
				string tw = profileNav.Value;
				profileNav.MoveToParent();

				profileNav.MoveToAttribute( "Type", profileNav.NamespaceURI );
				string t = profileNav.Value;
				profileNav.MoveToParent();

				return Convert.GetProfileName( "Bulb", new string[] { t, h, tw, "dummy" } );
			}
			else
			{
				return "Unknown";
			}
		}

		/// <summary>
		/// Uses the standard IdTab profile specification method for compiling a profile name suffix.
		/// </summary>
		private static string GetISProfileName( string strName )
		{
			// Dots, commas, hyphens and opening brackets become underscores; spaces, quotes and
			// closing brackets are dropped; the multiplication sign becomes x, so names typed with
			// either sign match. Example: HP 200x10.5 gives HP200x10_5, and T(200) gives T_200.
			strName = strName.Replace( ".", "_" );
			strName = strName.Replace( ",", "_" );
			strName = strName.Replace( "-", "_" );
			strName = strName.Replace( " ", "" );
			strName = strName.Replace( "\u00d7", "x" );  // Important!
			strName = strName.Replace( "\'", "" );
			strName = strName.Replace( "\"", "" );
            strName = strName.Replace( "(", "_" );      
            strName = strName.Replace( ")", "" );       

			return strName;
		}

		// The profile classes sit inside this namespace, so their Convert calls reach these and
		// are handed on to System.Convert.
		public static double ToDouble( string value )
		{
			return System.Convert.ToDouble( value );
		}

		public static double ToDouble( string value, IFormatProvider provider )
		{
			return System.Convert.ToDouble( value, provider );
		}

		public static int ToInt32( string value )
		{
			// System.Convert returns 0 for a null string. Text not in the current culture's format
			// throws, with none of the invariant retry that ConvertX makes.
			return System.Convert.ToInt32( value );
		}

		public static int ToInt32( string value, IFormatProvider provider )
		{
			return System.Convert.ToInt32( value, provider );
		}

		public static string ToString( double value )
		{
			return System.Convert.ToString( value );
		}

		public static string ToString( double value, IFormatProvider provider )
		{
			return System.Convert.ToString( value, provider );
		}
	}
}
