using GALDALOR.Brix.Units;
using System;
using System.Globalization;
using System.IO;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Object containing the whole stiffener profile library
    /// </summary>
    public class ProfileLibrary
    {
        /// <summary>
        /// file name for flat bar library
        /// </summary>
        private const string FlatBarAsciiFileName = @"\Flatbar.tab";

        /// <summary>
        /// file name for bulb bar library
        /// </summary>
        private const string BulbBarAsciiFileName = @"\Bulb.tab";

        /// <summary>
        /// file name for l-profil library
        /// </summary>
        private const string LprofilAsciiFileName = @"\Anglebar.tab";

        /// <summary>
        /// file name for T-profil library
        /// </summary>
        private const string TprofilAsciiFileName = @"\Tbar.tab";

        /// <summary>
        /// Filter for profiles
        /// </summary>
        private ProfileCategory filterForCategory;

        /// <summary>
        /// Filter for profiles
        /// </summary>
        private ProfileType filterForProfType;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ProfileLibrary()
        {
            // Both collections start empty, so SetFilter and callers reading FilteredProfiles
            // before any file is read see an empty set, not null.
            this.AllProfiles = new StiffenerProfiles();
            this.FilteredProfiles = new StiffenerProfiles();
        }

        /// <summary>
        /// Gets or sets all profiles in the library
        /// </summary>
        public StiffenerProfiles AllProfiles { get; set; }
            
        /// <summary>
        /// Gets or sets the filtered profiles based on category
        /// </summary>
        public StiffenerProfiles FilteredProfiles { get; set; }

        /// <summary>
        /// Read profiles from file, store them within profileSet
        /// If the data file does not exist an empty collection is created
        /// </summary>
        /// <param name="profileDirPath">
        /// Path to the profile library data directory containing the *.tab files.
        /// </param>
        public void ReadAllProfiles(string profileDirPath)
        {
            // AllProfiles has a public setter, so a caller may have set it to null; recreate it
            // rather than fail on Clear.
            if (this.AllProfiles == null)
            {
                this.AllProfiles = new StiffenerProfiles();
            }
            
            // Re-init
            this.AllProfiles.Clear();

            // Missing files are skipped silently
            string fileName = profileDirPath + FlatBarAsciiFileName;
            // Each table is optional; a missing file leaves its category empty, and a read failure
            // inside a file only drops the lines it hits.
            if (File.Exists(fileName))
            {
                this.ReadProfileTextFile(
                    fileName,
                    ProfileCategory.FlatBarsCategory,
                    ProfileType.FlatBar);
            }

            // The default type is HpBulb, but a TYPE record in the file switches the type for the
            // records that follow it.
            fileName = profileDirPath + BulbBarAsciiFileName;
            if (File.Exists(fileName))
            {
                this.ReadProfileTextFile(
                    fileName,
                    ProfileCategory.BulbsCategory,
                    ProfileType.HpBulb);
            }

            fileName = profileDirPath + LprofilAsciiFileName;
            if (File.Exists(fileName))
            {
                this.ReadProfileTextFile(
                    fileName,
                    ProfileCategory.LprofilesCategory,
                    ProfileType.RolledAngles);
            }

            // The directory path is joined by plain concatenation with a name that starts with a
            // backslash, so profileDirPath must not end with a separator.
            fileName = profileDirPath + TprofilAsciiFileName;
            if (File.Exists(fileName))
            {
                // WeldedTbar records in this file are added twice, once as WeldedTbar and once as
                // a BuiltUpTbar copy; see the end of ReadProfileTextFile.
                this.ReadProfileTextFile(
                    fileName,
                    ProfileCategory.TprofilesCategory,
                    ProfileType.BuiltUpTbar);
            }

            // add some extrudes 
            AddExtrudedBulbBars(this.AllProfiles);
        }

        /// <summary>
        /// Set filter criteria for profile library
        /// </summary>
        /// <param name="category">
        /// The profile category of the profiles returned to the client.
        /// </param>
        /// <param name="profileTypeCode">
        /// The profile type code of the profiles returned to the client.
        /// </param>
        public void SetFilter(ProfileCategory category, ProfileType profileTypeCode)
        {
            // For the all-profiles category the filtered set is the same instance as AllProfiles,
            // so a later ReadAllProfiles clears and refills what FilteredProfiles shows too.
            if (category == ProfileCategory.AllProfilesCategory)
            {
                this.FilteredProfiles = this.AllProfiles;
            }
            else
            {
                // A type code of 0 means "no type given", so the filter falls back to the whole
                // category; a non-zero type wins over the category.
                if (profileTypeCode == 0)
                {
                    this.FilteredProfiles = this.AllProfiles.FilterByCategory(category);
                }
                else
                {
                    this.FilteredProfiles = this.AllProfiles.FilterByType(profileTypeCode);
                }
            }

            // The criteria are stored after filtering so GetFilter returns exactly what the last
            // SetFilter used, even though the filtered set is not recomputed on reload.
            this.filterForCategory = category;
            this.filterForProfType = profileTypeCode;
        }

        /// <summary>
        /// Get filter criteria for profile library
        /// </summary>
        /// <param name="category">   
        /// The profile category of the profiles returned to the client.
        /// </param>
        /// <param name="profileTypeCode">
        /// The profile type code of the profiles returned to the client.
        /// </param>
        public void GetFilter(out ProfileCategory category, out ProfileType profileTypeCode)
        {
            category = this.filterForCategory;
            profileTypeCode = this.filterForProfType;
        }
        
        /// <summary>
        /// upperBound is the last index of valueArray, so 0 means only one value and the record is
        /// dropped (null). Values are in millimetres; the optional third value is a section modulus
        /// in cm³, zero when absent.
        /// </summary>
        private static IDimensionInterface ConvertFlatBarTextLine(string[] valueArray, int upperBound, IFormatProvider formatProv)
        {
            // We could check lengths before conversion
            // because we -assume- that the data values have no spaces
            // But a format error will be handled properly by the conversion routines
            if (upperBound > 0)
            {
                ////  Typical (&old ASCII-file) format is
                ////    NAVN     dp      tp     ifl   (mm)
                ////    HP 120  120.0    8.5   <- profil in the form of flat bar
                ////
                ////  Old code:
                ////    xpw    =dimprofile(1)
                ////    tpw    =dimprofile(2)
                ////    flange =chrcom(21:21)
                ////    profile(1)=xpw/1000.0
                ////    profile(2)=tpw/1000.0
                ////    if(flange.eq.'Y')profile(1)=xpw/1000.0

                string strSectionModulus = "0";
                
                // Two values are required here; with upperBound at least 1 both indexes exist.
                string strProfileWidth = valueArray[0];
                string strPlateThickness = valueArray[1];

                if (upperBound > 1)
                {
                    strSectionModulus = valueArray[2];
                }

                Length profileWidth = Convert.ToDouble(strProfileWidth, formatProv) * Length.Millimeter;
                Length plateThickness = Convert.ToDouble(strPlateThickness, formatProv) * Length.Millimeter;
                // Example: "120.0 8.5" gives a 120 mm by 8.5 mm flat bar with section modulus 0
                // cm³.
                SectionModulus sectionModulus = Convert.ToDouble(strSectionModulus, formatProv) * SectionModulus.CentimeterCubed;

                return new DimensionsForFlatBar(profileWidth, plateThickness, sectionModulus);
            }

            return null;
        }

        /// <summary>
        /// Fields past the first two default to "0" when the line is short. The values are passed
        /// as plain doubles in file units with no unit conversion, unlike the other converters, and
        /// the angle is given in degrees.
        /// </summary>
        private static IDimensionInterface ConvertBulbBarTextLine(string[] valueArray, int upperBound, double currentAngleInDegrees, IFormatProvider formatProv)
        {
            // We could check lengths before conversion
            // because we -assume- that the data values have no spaces
            // But a format error will be handled properly by the conversion routines
            if (upperBound > 0)
            {
                ////  Format is
                ////    NAVN   DIM(1) DIM(2) DIM(3) DIM(4) DIM(5) DIM(6) DIM(7) DIM(8)
                ////  (HP 120  100.0  9.0 15.0  0.0 15.0  5.0   5.0   0.0 1002.038)
                ////  ix, Rx, Ry, Rpx und Rpy sind nicht in Tabellendatei enthalten
                ////
                ////  Old code:
                ////    read(5,*,end=900) cname, (dimprofile(k),k=1,8)
                ////
                ////    xpw   =dimprofile(1)
                ////    tpw   =dimprofile(2)
                ////    xef   =dimprofile(3)
                ////    xtown =dimprofile(4)
                ////    r1    =dimprofile(5)
                ////    r2    =dimprofile(6)
                ////    r3    =dimprofile(7)
                ////    r4    =dimprofile(8)
                ////    profile(1)=dimprofile(1)/1000.0
                ////    profile(2)=dimprofile(2)/1000.0
                ////    profile(3)=dimprofile(3)/1000.0
                ////    profile(4)=dimprofile(4)/1000.0
                ////    profile(5)=dimprofile(5)/1000.0
                ////    profile(6)=dimprofile(6)/1000.0
                ////    profile(7)=dimprofile(7)/1000.0
                ////    profile(8)=dimprofile(8)/1000.0

                string strBulbWidth = "0";
                string strWebThickness = "0";
                string strFlangeWidth = "0";
                string strFilletRadius1 = "0";
                string strRadiusBulbCurve = "0";
                string strRadiusB = "0";
                string strExtraString = string.Empty;
                
                string strWebHeight = valueArray[0];
                string strFlangeThickness = valueArray[1];

                if (upperBound > 1)
                {
                    strBulbWidth = valueArray[2];
                }

                if (upperBound > 2)
                {
                    strWebThickness = valueArray[3];
                }

                if (upperBound > 3)
                {
                    strFlangeWidth = valueArray[4];
                }

                if (upperBound > 4)
                {
                    strFilletRadius1 = valueArray[5];
                }

                if (upperBound > 5)
                {
                    strRadiusBulbCurve = valueArray[6];
                }

                if (upperBound > 6)
                {
                    strRadiusB = valueArray[7];
                }

                if (upperBound > 7)
                {
                    // The ninth value is read but not used, so a tenth value can still be taken as
                    // the extra string.
                    string discard = valueArray[8];
                }

                if (upperBound > 8)
                {
                    // The tenth value is kept as text and passed through with the dimensions;
                    // ReadProfileTextFile also stores it as the profile's extra info.
                    strExtraString = valueArray[9];
                }

                double webHeight = Convert.ToDouble(strWebHeight, formatProv);
                double flangeThickness = Convert.ToDouble(strFlangeThickness, formatProv);
                double bulbWidth = Convert.ToDouble(strBulbWidth, formatProv);
                double webThickness = Convert.ToDouble(strWebThickness, formatProv);
                double flangeWidth = Convert.ToDouble(strFlangeWidth, formatProv);
                double filletRadius1 = Convert.ToDouble(strFilletRadius1, formatProv);
                double radiusBulbCurve = Convert.ToDouble(strRadiusBulbCurve, formatProv);
                double radiusB = Convert.ToDouble(strRadiusB, formatProv);
  
                return new DimensionsForBulb(webHeight, flangeThickness, bulbWidth, webThickness, flangeWidth, filletRadius1, radiusBulbCurve, radiusB, currentAngleInDegrees, strExtraString);
            }

            return null;
        }
        
        /// <summary>
        /// Up to ten values in millimetres; the tenth is read as a section modulus in cm³ and
        /// defaults to "0", unlike the bulb case where the extra value stays text.
        /// </summary>
        private static IDimensionInterface ConvertLprofileTextLine(string[] valueArray, int upperBound, Angle currentAngle, IFormatProvider formatProv)
        {
            // We could check lengths before conversion
            // because we -assume- that the data values have no spaces
            // But a format error will be handled properly by the conversion routines
            if (upperBound > 0)
            {
                ////    Format is
                ////      NAVN        DIM(1) DIM(2)   DIM(3) DIM(4) DIM(5)  DIM(6)  DIM(7)
                ////                     DIM(8)  DIM(9)
                ////    |1|            2    3       4     5     6      7       8       9   |2|   |3|
                ////    (L 100*12      100  12                       8.5                   3.9  0.00  72.60)
                ////    *****FEHLT noch***************  0.00  447.35  xx,a,yy,b,ix,Rx,Ry,Rpx,Rpy,scb,xsb
                ////
                ////    Flag  1    dimprofile(1)  dimprofile(2)   dimprofile(3)  dimprofile(4)  dimprofile(5) dimprofile(6)  dimprofile(7)  dimprofile(8)
                ////                                                                                                               dimprofile(9)
                ////                      fhsf              fwith          wgurt          wsteg          r1             r2             r4               -                  fex
                ////          2
                ////          3
                ////
                ////    Old code:
                ////
                ////      read(5,*,end=900) cname, (dimprofile(k),k=1,9)
                ////
                ////      fhsf=dimprofile(1)
                ////      fwith=dimprofile(2)
                ////      wgurt=dimprofile(3)
                ////      wsteg=dimprofile(4)
                ////      r1=   dimprofile(5)
                ////      r2=   dimprofile(6)
                ////      r4=   dimprofile(7)
                ////      fex=  dimprofile(9)
                ////      xn=   dimprofile(9)
                ////      profile(5)=fex

                string strFlangeWidth = "0";
                string strFlangeThickness = "0";
                string strWebThickness = "0";
                string strFilletRadius1 = "0";
                string strFilletRadius2 = "0";
                string strFilletRadius3 = "0";
                string strRadiusFlangeToeRH = "0";
                string strExtraString = "0";
                
                string strLProfHeight = valueArray[0];
                string strLProfWidth = valueArray[1];

                if (upperBound > 1)
                {
                    strFlangeWidth = valueArray[2];
                }

                if (upperBound > 2)
                {
                    strFlangeThickness = valueArray[3];
                }

                if (upperBound > 3)
                {
                    strWebThickness = valueArray[4];
                }

                if (upperBound > 4)
                {
                    strFilletRadius1 = valueArray[5];
                }

                if (upperBound > 5)
                {
                    strFilletRadius2 = valueArray[6];
                }

                if (upperBound > 6)
                {
                    strFilletRadius3 = valueArray[7];
                }

                if (upperBound > 7)
                {
                    strRadiusFlangeToeRH = valueArray[8];
                }

                if (upperBound > 8)
                {
                     strExtraString = valueArray[9];
                }

                Length lprofHeight = Convert.ToDouble(strLProfHeight, formatProv) * Length.Millimeter;
                Length lprofWidth = Convert.ToDouble(strLProfWidth, formatProv) * Length.Millimeter;
                Length flangeWidth = Convert.ToDouble(strFlangeWidth, formatProv) * Length.Millimeter;
                Length flangeThickness = Convert.ToDouble(strFlangeThickness, formatProv) * Length.Millimeter;
                Length webThickness = Convert.ToDouble(strWebThickness, formatProv) * Length.Millimeter;
                Length filletRadius1 = Convert.ToDouble(strFilletRadius1, formatProv) * Length.Millimeter;
                Length filletRadius2 = Convert.ToDouble(strFilletRadius2, formatProv) * Length.Millimeter;
                Length filletRadius3 = Convert.ToDouble(strFilletRadius3, formatProv) * Length.Millimeter;
                Length radiusFlangeToeRH = Convert.ToDouble(strRadiusFlangeToeRH, formatProv) * Length.Millimeter;
                SectionModulus deflection = Convert.ToDouble(strExtraString, formatProv) * SectionModulus.CentimeterCubed;

                // This dimension has no column in the table and is always zero for profiles read
                // from file.
                Length addFilletRadiusButtBehindRHolesValue = 0.0 * Length.Millimeter;

                return new DimensionsForLprofile(lprofHeight, lprofWidth, flangeWidth, flangeThickness, webThickness, filletRadius1, filletRadius2, filletRadius3, radiusFlangeToeRH, addFilletRadiusButtBehindRHolesValue, currentAngle, deflection);
            }

            return null;
        }

        /// <summary>
        /// Up to nine values in millimetres, the ninth read as a section modulus in cm³. Column
        /// order differs from the argument order of DimensionsForTprofile, so keep the mapping
        /// below in step with it.
        /// </summary>
        private static IDimensionInterface ConvertTprofileTextLine(string[] valueArray, int upperBound, Angle currentAngle, IFormatProvider formatProv)
        {
            // We could check lengths before conversion
            // because we -assume- that the data values have no spaces
            // But a format error will be handled properly by the conversion routines
            if (upperBound > 0)
            {
                ////  Typical ASCII-file format is
                ////    NAVN     DIM(1) DIM(2) DIM(3) DIM(4) DIM(5) DIM(6) DIM(7) DIM(8)
                ////  RL 75x9   75.000 7.0 0.000 75.000 .000 0.000 8.000 3.000 .000
                ////
                ////  Old code:
                ////  dimension dimprofile(9)
                ////  read(5,*,end=900) cname,(dimprofile(k),k=1,8)
                ////
                ////    hoh   =dimprofile(1)
                ////    tw    =dimprofile(2)
                ////    wotyp =dimprofile(3)
                ////    fwith =dimprofile(4)
                ////    hs    =dimprofile(5)
                ////    ts    =dimprofile(6)
                ////    r1    =dimprofile(7)
                ////    r4    =dimprofile(8)
                ////    r5    =0.0d+0
                ////    r7    =dimprofile(9)
                ////
                ////    profile(1)=hoh/1000.0
                ////    profile(2)=tw/1000.0
                ////    profile(3)=wotyp/1000.0
                ////    profile(4)=fwith/1000.0
                ////    profile(5)=hs/1000.0
                ////    profile(6)=ts/1000.0
                ////    profile(7)=r1/1000.0
                ////    profile(8)=r4/1000.0

                string strWebThickness = "0";
                string strHeadHeight = "0";
                string strFlangeWidth = "0";
                string strHeadHeightAboveSlab = "0";
                string strHeadWebThickness = "0";
                string strFilletRadius1 = "0";
                string strDeflection = "0";
                
                string strProfileHeight = valueArray[0];
                string strPlateThickness = valueArray[1];

                if (upperBound > 1)
                {
                    strWebThickness = valueArray[2];
                }

                if (upperBound > 2)
                {
                    strHeadHeight = valueArray[3];
                }

                if (upperBound > 3)
                {
                    strFlangeWidth = valueArray[4];
                }

                if (upperBound > 4)
                {
                    strHeadHeightAboveSlab = valueArray[5];
                }

                if (upperBound > 5)
                {
                    strHeadWebThickness = valueArray[6];
                }

                if (upperBound > 6)
                {
                    strFilletRadius1 = valueArray[7];
                }

                if (upperBound > 7)
                {
                    strDeflection = valueArray[8];
                }

                Length profileHeight = Convert.ToDouble(strProfileHeight, formatProv) * Length.Millimeter;
                Length plateThickness = Convert.ToDouble(strPlateThickness, formatProv) * Length.Millimeter;
                Length webThickness = Convert.ToDouble(strWebThickness, formatProv) * Length.Millimeter;
                Length headHeight = Convert.ToDouble(strHeadHeight, formatProv) * Length.Millimeter;
                Length flangeWidth = Convert.ToDouble(strFlangeWidth, formatProv) * Length.Millimeter;
                Length headHeightAboveSlab = Convert.ToDouble(strHeadHeightAboveSlab, formatProv) * Length.Millimeter;
                Length headWebThickness = Convert.ToDouble(strHeadWebThickness, formatProv) * Length.Millimeter;
                Length filletRadius1 = Convert.ToDouble(strFilletRadius1, formatProv) * Length.Millimeter;

                // R5 has no column in the table; it is zero here and only set for the Fundia types
                // in ReadProfileTextFile.
                Length leftStraightNoseHeight = new Length(0.0); // == R5
                SectionModulus deflection = Convert.ToDouble(strDeflection, formatProv) * SectionModulus.CentimeterCubed;

                return new DimensionsForTprofile(profileHeight, plateThickness, webThickness, headHeight, flangeWidth, headHeightAboveSlab, leftStraightNoseHeight, headWebThickness, filletRadius1, currentAngle, deflection);
            }

            return null;
        }
        
        /// <summary>
        /// Adds some specified (special) profiles to the existing library
        /// </summary>
        /// <param name="allProfiles">all profiles</param>
        private static void AddExtrudedBulbBars(StiffenerProfiles allProfiles)
        {
            // Just add some special purpose bulb bars
            double bulbWidth = 50;
            double webThickness = 3.5;
            double webHeight = 14.5;
            double flangeWidth = 0.0;
            double filletRadius1 = 9;
            double radiusBulbCurve = 5;
            double radiusB = 5;
            double specSect = 0.0;

            // The angle is 0 degrees and there is no extra text.
            DimensionsForBulb dimBulb = new DimensionsForBulb(bulbWidth, webThickness, webHeight, flangeWidth, filletRadius1, radiusBulbCurve, radiusB, specSect, 0.0, string.Empty);
            StiffenerProfile newBulbType = new StiffenerProfile(ProfileType.ExtrudedHollowBulb, dimBulb, string.Empty);
            allProfiles.AddProfile(newBulbType);

            bulbWidth = 100;
            webThickness = 3.5;
            webHeight = 26.5;
            flangeWidth = 0.0;
            filletRadius1 = 15;
            radiusBulbCurve = 11;
            radiusB = 5;
            specSect = 0.0;
            dimBulb = new DimensionsForBulb(bulbWidth, webThickness, webHeight, flangeWidth, filletRadius1, radiusBulbCurve, radiusB, specSect, 0.0, string.Empty);
            newBulbType = new StiffenerProfile(ProfileType.ExtrudedHollowBulb, dimBulb, string.Empty);
            allProfiles.AddProfile(newBulbType);
        }

        /// <summary>
        /// Read file and collect the profiles.
        /// Data from one profile type is collected here.
        /// Further properties are calculated by a method in the IStiffenerProfile interface.
        /// </summary>
        /// <param name="fileName">path and filename to the file to read the profile library from</param>
        /// <param name="category">profile category</param>
        /// <param name="defaultProfType">the profile library type code</param>
        private void ReadProfileTextFile(string fileName, ProfileCategory category, ProfileType defaultProfType)
        {
            // The type comes from the caller until a TYPE record in the file overrides it, and
            // then stays in force for all later records.
            ProfileType profileTypeCode = defaultProfType; // Type code defining the form of the profile. Not stored in the library data files
            // currentAngle is used by L and T profiles; angleDeg holds the same angle in degrees
            // for bulbs.
            Angle currentAngle = 0.0d * Angle.Degree; // Angle (rotation) of the profile type = 90 degrees for H-profiles (example/ATB type)
            double angleDeg = 0.0; // Angle (rotation) of the profile type = 90 degrees for H-profiles (example/ATB type). Kept temporarily

            // Numbers are parsed with the invariant culture so a decimal point is read the same on
            // every machine locale.
            StreamReader textfileReader = File.OpenText(fileName);
            IFormatProvider formatProv = CultureInfo.InvariantCulture.NumberFormat;

            try
            {
                while (!textfileReader.EndOfStream)
                {
                    // Any exception inside one line, including a short line failing Substring, a
                    // bad number or a failed cast, skips only that line; the loop goes on.
                    try
                    { // next ReadLine tends to fail for some reason
                        
                        string readLine = textfileReader.ReadLine();

                        if (!string.IsNullOrEmpty(readLine))
                        {
                            // Lines starting with '*' are comments.
                            if (readLine.Substring(0, 1) == "*")
                            {
                                continue; // Next while-iteration
                            }

                            // Split readLine by using blank as separator
                            string[] valNames = readLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            int upperBound = valNames.GetUpperBound(0);

                            // Column-header records has no more values than 2 (column 1 + value = 2)
                            // Other records always have more values
                            if (readLine.Substring(0, 4).ToUpper() == "TYPE")
                            {
                                if (upperBound > 0)
                                {
                                    // A TYPE record resets the angle to zero, so an ANGLE record
                                    // has to come after the TYPE it applies to.
                                    profileTypeCode = ProfileTypeEnums.GetProfileTypeEnumFromIntegerValue(Convert.ToInt32(valNames[1], formatProv), profileTypeCode);
                                    currentAngle = new Angle(0.0);
                                }
                            }
                            else if (readLine.Substring(0, 5).ToUpper() == "ANGLE")
                            {
                                if (upperBound > 0)
                                {
                                    // angleDeg is not reset by a TYPE record, so bulbs keep the
                                    // last ANGLE value across type changes, while currentAngle is
                                    // reset.
                                    angleDeg = Convert.ToDouble(valNames[1], formatProv);
                                    currentAngle = angleDeg * Angle.Degree;
                                }
                            }
                            else // Must be a "ordinary" data record
                            {
                                IDimensionInterface dims = null;
                                string extraInfo = string.Empty; // With each profile (and of profile type)...
                                switch (category)
                                {
                                    case ProfileCategory.FlatBarsCategory:
                                        dims = ConvertFlatBarTextLine(valNames, upperBound, formatProv);
                                        break;

                                    case ProfileCategory.BulbsCategory:
                                        dims = ConvertBulbBarTextLine(valNames, upperBound, angleDeg, formatProv); // Angle here already defined

                                        // extraInfo
                                        if (upperBound > 8)
                                        {
                                            // no check needed
                                            extraInfo = valNames[9];
                                        }  

                                        // Copy the dimension characteristic into the wideflange-property
                                        // Kept here because the 'dp"-types comes with different fixes (suffix, why?), but are 
                                        // of the same type.
                                        // (ProfileFlangeToWebConnectionType.RoundBulb)
                                        if (profileTypeCode == ProfileType.Dp2SidedBulb || profileTypeCode == ProfileType.RussianDoubleBulb)
                                        {
                                            // Double bulbs store their bulb width as the flange
                                            // width so code that reads FlangeWidth sees it; a null
                                            // dims from a one-value line throws here and drops the
                                            // line.
                                            dims.FlangeWidth = ((DimensionsForBulb)dims).BulbWidthC;
                                        }

                                        break;

                                    case ProfileCategory.LprofilesCategory:
                                        dims = ConvertLprofileTextLine(valNames, upperBound, currentAngle, formatProv);
                                        // The fixed 12 mm weld overlap goes on the flange side or
                                        // the web side to match the connection type
                                        // GetFlangeConnection gives these two types.
                                        if (profileTypeCode == ProfileType.AngleFlangeOnTop)
                                        {
                                            ((DimensionsForLprofile)dims).WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter = 12.0; // Ref. code
                                        }
                                        else if (profileTypeCode == ProfileType.AngleFlangeOnWeb)
                                        {
                                            ((DimensionsForLprofile)dims).WeldOverlapFlangeToWebOnWebLengthValue.ValueInMillimeter = 12.0; // Ref. code
                                        }
                                        break;

                                    case ProfileCategory.TprofilesCategory:
                                        dims = ConvertTprofileTextLine(valNames, upperBound, currentAngle, formatProv);

                                        // Some "ASYMMETRIC" T  profiles: R5 !# R7
                                        if (profileTypeCode == ProfileType.FundiaAtb125X40 || profileTypeCode == ProfileType.FundiaAtb125X45)
                                        {
                                            // For Fundia T types, columns read as head height
                                            // above slab and head web thickness are taken as the
                                            // left and right straight nose heights, R5 and R7.
                                            DimensionsForTprofile dimsT = (DimensionsForTprofile)dims;
                                            dimsT.LeftStraightNoseHeight = dimsT.HeadHeightAboveSlab;
                                            dimsT.RightStraightNoseHeight = dimsT.HeadWebThickness;
                                            dimsT.WeldOverlapFlangeToWebOnFlangeLengthValue.ValueInMillimeter = 22.5; // Ref. code
                                        }
                                        else if (profileTypeCode == ProfileType.FundiaTb160X40 || 
                                                 profileTypeCode == ProfileType.FundiaTb160X45 || 
                                                 profileTypeCode == ProfileType.FundiaTb200X45 || 
                                                 profileTypeCode == ProfileType.FundiaTb200X50)
                                        {
                                            DimensionsForTprofile dimsT = (DimensionsForTprofile)dims;
                                            dimsT.LeftStraightNoseHeight = dimsT.HeadHeightAboveSlab;
                                            dimsT.RightStraightNoseHeight = dimsT.HeadWebThickness;
                                        }
                                        break;

                                    case ProfileCategory.AllProfilesCategory:
                                        break;

                                    default:
                                        // Only the four file categories and the all category are
                                        // valid here; anything else throws, and the catch above
                                        // turns it into a skipped line.
                                        throw new ArgumentOutOfRangeException(nameof(category));
                                }
                                    
                                if (dims != null)
                                {
                                    StiffenerProfile profile = new StiffenerProfile(profileTypeCode, dims, extraInfo);
                                    this.AllProfiles.AddProfile(profile);

                                    // Each WeldedTbar is also listed as a BuiltUpTbar with a copy
                                    // of its dimensions, so changes to one do not reach the other.
                                    if (profileTypeCode == ProfileType.WeldedTbar)
                                    {
                                        IDimensionInterface dimsIdenticalButBuiltUpT = dims.CopyThis();
                                        profile = new StiffenerProfile(ProfileType.BuiltUpTbar, dimsIdenticalButBuiltUpT, extraInfo);
                                        this.AllProfiles.AddProfile(profile);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                // Closing file is handled in any case
                textfileReader.Close();
            }
        }
    }
}
