/*
 * Builds stiffener profile libraries and answers profile requests from a cached one.
 * CreateLibraryFromFiles loads a non-empty vessel-specific XML file if it can, and otherwise reads
 * the profile folder. GetProfile fills the static cache on first use and keeps it until Clear is
 * called. GetProfile returns the library entry when the id matches, or else a profile built from
 * neighbouring entries and resized to the request, and resets plate, corrosion and angle values on
 * every result. Profile type descriptions come from a text file in the same folder, plus one entry
 * the code adds itself.
 */
using GALDALOR.Brix.Units;
using System;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using log4net;


namespace GALDALOR.Nauticus.Hull.ProfileLibrary
{

    public static class Library
    {
        /// <summary>
        /// Appended directly to GetLibraryFolderPath() by string concatenation, so the leading
        /// backslash serves as the path separator.
        /// </summary>
        public const string NauticusProfileDescrListFileName = @"\ProfList.txt";
        /// <summary>
        /// Cache used by GetProfile; it is filled lazily on first call and dropped by Clear.
        /// CreateLibraryFromFiles declares a local with the same name, so it never fills this field
        /// itself.
        /// </summary>
        static ObjectModel.ProfileLibrary profLib;

        /// <summary>
        /// Returns a new library on each call. The XML file wins only if it exists, is not empty
        /// and deserializes to at least one profile; in every other case the profiles are read from
        /// the library folder.
        /// </summary>
        public static ObjectModel.ProfileLibrary CreateLibraryFromFiles(string optionalVesselSpecificProfileFile = null, bool onlyUseSelectedProfiles = true)
        {
            ObjectModel.ProfileLibrary profLib = new ObjectModel.ProfileLibrary();

            if (!string.IsNullOrEmpty(optionalVesselSpecificProfileFile) && File.Exists(optionalVesselSpecificProfileFile))
            {
                object result = null;
                XmlSerializer ser = new XmlSerializer(typeof(StiffenerProfiles));
                using (StreamReader reader = new StreamReader(optionalVesselSpecificProfileFile))
                {
                    // An empty file skips deserialization, leaving result null so the folder
                    // fallback runs.
                    if (!reader.EndOfStream)
                    {
                        result = ser.Deserialize(reader);
                    }
                }

                // The 'as' cast yields null if the XML root is some other type, which also leads
                // to the folder fallback.
                profLib.AllProfiles = result as StiffenerProfiles;
                if ((profLib.AllProfiles != null) && (profLib.AllProfiles.Count > 0))
                {
                    // The selected-only flag is applied only on the XML path; the folder path
                    // leaves it unchanged.
                    profLib.AllProfiles.ShowSelectedOnly = onlyUseSelectedProfiles;
                    return profLib;
                }
            }

            string libraryDir = GetLibraryFolderPath();
            profLib.ReadAllProfiles(libraryDir);
            return profLib;
        }

        /// <summary>
        /// Search order: exact id match; then same type, height, flange width and flange thickness
        /// with the nearest web thickness, thicker preferred; then the shortest taller profile with
        /// otherwise equal sizes; then the nearest keys on each side of the request; last, a new
        /// empty profile. Every result is a new instance.
        /// </summary>
        public static StiffenerProfile GetProfile(IdentificationData profileId)
        {
            StiffenerProfile profileToReturn;
            if (profLib == null)
                profLib = CreateLibraryFromFiles(null);

            profileToReturn = profLib.AllProfiles.Item(profileId);
            if (profileToReturn == null)
            {
                // Profile is not found in profile library
                // First try to find profile with thickness equal to web or flange thickness
                StiffenerProfile lowerWidth = null;
                StiffenerProfile higherWidth = null;
                foreach (StiffenerProfile aProfile in profLib.AllProfiles)
                {
                    if ((aProfile.ProfileType == profileId.ProfileType) &&
                         IsEqualDimension(aProfile.Dimension.FlangeWidth, profileId.FlangeWidth) &&
                         IsEqualDimension(aProfile.Dimension.ProfileHeight, profileId.ProfileHeight) &&
                         IsEqualDimension(aProfile.Dimension.FlangeThickness, profileId.FlangeThickness))
                    {
                        if (aProfile.Dimension.WebThickness > profileId.WebThickness)
                        {
                            if (higherWidth != null)
                            {
                                if (aProfile.Dimension.WebThickness < higherWidth.Dimension.WebThickness)
                                {
                                    higherWidth = aProfile;
                                }
                            }
                            else
                            {
                                higherWidth = aProfile;
                            }
                        }
                        else
                        {
                            if (lowerWidth != null)
                            {
                                if (aProfile.Dimension.WebThickness > lowerWidth.Dimension.WebThickness)
                                {
                                    lowerWidth = aProfile;
                                }
                            }
                            else
                            {
                                lowerWidth = aProfile;
                            }
                        }
                    }
                }
                // The thicker neighbour is tried first, so the thinner one is used only when no
                // thicker one exists.
                if (higherWidth != null)
                {
                    profileToReturn = new StiffenerProfile(profileId);
                    profileToReturn.CopyFrom(higherWidth);
                    // Section data stay those of the neighbour; only the web thickness is set to
                    // the requested value.
                    profileToReturn.Dimension.WebThickness = profileId.WebThickness;
                    profileToReturn.WarningComment = "Not in library. Interpolated from similar profile with tw = " + higherWidth.Dimension.WebThicknessInMillimeter + " mm.";
                    // The name is cleared because the result is no longer a library entry.
                    profileToReturn.ProfileName = string.Empty;
                    return profileToReturn;
                }
                if (lowerWidth != null)
                {
                    profileToReturn = new StiffenerProfile(profileId);
                    profileToReturn.CopyFrom(lowerWidth);
                    profileToReturn.Dimension.WebThickness = profileId.WebThickness;
                    profileToReturn.WarningComment = "Not in library. Interpolated from similar profile with tw = " + lowerWidth.Dimension.WebThicknessInMillimeter + " mm.";
                    profileToReturn.ProfileName = string.Empty;
                    return profileToReturn;
                }

                // still nothing. try to browse for higher profile

                foreach (StiffenerProfile aProfile in profLib.AllProfiles)
                {
                    // This second pass reuses higherWidth, which is null here because a non-null
                    // value returned above. It keeps the shortest profile taller than requested
                    // whose flange width, web thickness and flange thickness all match.
                    if ((aProfile.ProfileType == profileId.ProfileType) &&
                        aProfile.Dimension.ProfileHeight > profileId.ProfileHeight &&
                        IsEqualDimension(aProfile.Dimension.FlangeWidth, profileId.FlangeWidth) &&
                        IsEqualDimension(aProfile.Dimension.WebThickness, profileId.WebThickness) &&
                        IsEqualDimension(aProfile.Dimension.FlangeThickness, profileId.FlangeThickness))
                    {
                        if (higherWidth != null)
                        {
                            if (aProfile.Dimension.ProfileHeight < higherWidth.Dimension.ProfileHeight)
                            {
                                higherWidth = aProfile;
                            }
                        }
                        else
                        {
                            higherWidth = aProfile;
                        }
                    }
                }

                // The branches below fill this instance; only the final else replaces it.
                profileToReturn = new StiffenerProfile(profileId);
                // found in before-last iteration
                if (higherWidth != null)
                {
                    profileToReturn.CopyFrom(higherWidth);
                    // Only the height differs from the matched taller profile, so only the height
                    // is reset.
                    profileToReturn.Dimension.ProfileHeight = profileId.ProfileHeight;
                    profileToReturn.WarningComment = "Not in library. Interpolated from larger profile " + higherWidth.ProfileName;
                    profileToReturn.ProfileName = string.Empty;
                    return profileToReturn;
                }

                // So now we know that the profile is not in library
                // Find closest profiles
                IdentificationData smallestProfileIdKey = null;
                // smallestProfileIdKey ends as the greatest key not above the request, and
                // largestProfileIdKey as the smallest key above it, both limited to the requested
                // profile type.
                IdentificationData largestProfileIdKey = null;
                foreach (StiffenerProfile aProfile in profLib.AllProfiles)
                {
                    if (aProfile.ProfileType == profileId.ProfileType)
                    {
                        // Only a CompareTo result of exactly 1 puts a profile on the upper side;
                        // any other result sends it to the lower side.
                        if (aProfile.IdKey.CompareTo(profileId) == 1)
                        {
                            if (largestProfileIdKey == null)
                                largestProfileIdKey = aProfile.IdKey;

                            if (aProfile.IdKey.CompareTo(largestProfileIdKey) < 0)
                                largestProfileIdKey = aProfile.IdKey;
                        }
                        else
                        {
                            if (smallestProfileIdKey == null)
                                smallestProfileIdKey = aProfile.IdKey;

                            if (aProfile.IdKey.CompareTo(smallestProfileIdKey) > 0)
                                smallestProfileIdKey = aProfile.IdKey;
                        }
                    }
                }

                StiffenerProfile smallestProfile = profLib.AllProfiles.Item(smallestProfileIdKey);
                StiffenerProfile largestProfile = profLib.AllProfiles.Item(largestProfileIdKey);
                if (largestProfile != null && smallestProfile != null && largestProfile.ProfileType == profileId.ProfileType &&
                         smallestProfile.ProfileType == profileId.ProfileType)
                {
                    profileToReturn.CopyFrom(largestProfile);
                    // Height, web and flange sizes of this averaged dimension are overwritten just
                    // below, so only its other dimension data remain.
                    profileToReturn.Dimension = smallestProfile.Dimension.GetAverageBetweenThisAnd(largestProfile.Dimension, 0.5);
                    profileToReturn.WarningComment = "Not in library. Interpolated from profiles " + smallestProfile.ProfileName2 + " and " + largestProfile.ProfileName2;
                }
                else if (largestProfile != null && largestProfile.ProfileType == profileId.ProfileType)
                {
                    profileToReturn.CopyFrom(largestProfile);
                    profileToReturn.WarningComment = "Not in library. Interpolated from profile " + largestProfile.ProfileName2;
                }
                else if (smallestProfile != null && smallestProfile.ProfileType == profileId.ProfileType)
                {
                    profileToReturn.CopyFrom(smallestProfile);
                    profileToReturn.WarningComment = "Not in library. Interpolated from profile " + smallestProfile.ProfileName2;
                }
                else
                {
                    //Profile types are different , so interpolate profiles will not work below
                    // Create a new profile in this case too.
                    profileToReturn = new StiffenerProfile(profileId);
                    profileToReturn.WarningComment = "Profile is not found in library. New profile created. ";
                }

                // The four requested sizes are forced onto whichever source was chosen, so the
                // result always has the requested size.
                profileToReturn.Dimension.ProfileHeight = profileId.ProfileHeight;
                profileToReturn.Dimension.WebThickness = profileId.WebThickness;
                profileToReturn.Dimension.FlangeWidth = profileId.FlangeWidth;
                profileToReturn.Dimension.FlangeThickness = profileId.FlangeThickness;
                profileToReturn.ProfileName = string.Empty;
            }
            else
            {
                // An exact match is copied into a new instance, so the assignments below are made
                // on that instance rather than on the library entry.
                StiffenerProfile sp = new StiffenerProfile(profileId);
                sp.CopyFrom(profileToReturn);
                profileToReturn = sp;
            }

            //Set corrosion additions to zero
            Length lv = new Length(0);

            // Plate widths, plate brutto thickness and corrosion additions are zeroed on every
            // returned profile, whether found or built.
            profileToReturn.PlateEffectiveWidthLengthValue.ValueInMeter = 0;
            profileToReturn.PlateTotalWidthLengthValue.ValueInMeter = 0;
            // The same zero Length instance is assigned to all four properties.
            profileToReturn.PlateBruttoThickness = lv;
            profileToReturn.CorrosionAdditionFlange = lv;
            profileToReturn.CorrosionAdditionWeb = lv;
            profileToReturn.CorrosionAdditionPlate = lv;
            Angle angle = new Angle(0);

            // The plate is set level, and web and flange are set at right angles.
            profileToReturn.PlateSlopeAngle = angle;
            profileToReturn.WebSlopeAngle = 90 * Angle.Degree;
            profileToReturn.FlangeToWebAngle = 90 * Angle.Degree;

            return profileToReturn;
        }




        /// <summary>
        /// An HpBulb profile is built only from height, web thickness and RussianCode, so its
        /// flange sizes keep their defaults. Other types take the full id through the id
        /// constructor. The name is cleared in both cases.
        /// </summary>
        public static StiffenerProfile CreateNewSimplifiedProfile(IdentificationData profileId)
        {
            StiffenerProfile ret;
            if (profileId.ProfileType == ProfileType.HpBulb)
            {
                var bd = new BasicDimensions();
                bd.ProfileHeightInMillimeter = profileId.ProfileHeightInMillimeter;
                bd.WebThicknessInMillimeter = profileId.WebThicknessInMillimeter;
                var russ = profileId.RussianCode;
                ret = new StiffenerProfile(profileId.ProfileType, bd, russ);
            }
            else
            {
                ret = new StiffenerProfile(profileId);
            }
            ret.ProfileName = string.Empty;

            return ret;
        }

        /// <summary>
        /// If ProfList.txt is missing, the result holds only the extruded hollow bulb entry, which
        /// is added after the file in every case.
        /// </summary>
        public static ProfileTypeDescriptions GetProfileTypeDescriptions()
        {
            ProfileTypeDescriptions profDescriptions = new ProfileTypeDescriptions();
            string fileName = GetLibraryFolderPath()
                + NauticusProfileDescrListFileName;
            if (File.Exists(fileName))
                ReadProfileTextFile(fileName, ref profDescriptions);


            profDescriptions.AddDescription(ProfileType.ExtrudedHollowBulb, ProfileCategory.BulbsCategory, "ExtrudBulb", "Extruded Hollow Bulb");

            return profDescriptions;
        }
        /// <summary>
        /// The presence of the description list file is the only test of whether the library path
        /// holds the profile files.
        /// </summary>
        public static bool FilesAreFoundInLibraryPath()
        {
            if (File.Exists(GetLibraryFolderPath() + NauticusProfileDescrListFileName))
                return true;
            return false;
        }

        public static string GetLibraryFolderPath()
        {
            return HullPath.ProfileDir();
        }

        /// <summary>
        /// Compares the raw Amount values with an absolute tolerance of 1e-6. For example,
        /// 0.0100000 and 0.0100005 differ by 5e-7 and count as equal.
        /// </summary>
        private static bool IsEqualDimension(Length dim1, Length dim2)
        {
            if (Math.Abs(dim1.Amount - dim2.Amount) <= 0.000001)
                return true;
            return false;
        }

        /// <summary>
        /// Parses one description per line. Empty lines and lines starting with '*' are skipped,
        /// and lines with fewer than four words are ignored. Any exception on a line, such as a
        /// non-numeric group number, is swallowed, so that line is skipped and reading continues.
        /// </summary>
        private static void ReadProfileTextFile(string fileName, ref ProfileTypeDescriptions profDescriptions)
        {
            StreamReader reader = File.OpenText(fileName);
            try
            {
                while (!reader.EndOfStream)
                {
                    try
                    {
                        string line = reader.ReadLine();
                        if (!string.IsNullOrEmpty(line))
                        {
                            if (line.Substring(0, 1) == "*")
                                continue;
                            // A null separator array splits on whitespace, and empty entries from
                            // repeated spaces are dropped.
                            string[] words = line.Trim().Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                            // An upper bound above 2 means at least four words.
                            if (words.GetUpperBound(0) > 2)
                            {
                                int groupNr = Convert.ToInt32(words[0]);
                                // Group 42 adds the built-up T description in addition to the
                                // line's own entry.
                                if (groupNr == 42) //Special built up T
                                {
                                    profDescriptions.AddDescription(ProfileType.BuiltUpTbar, ProfileCategory.TprofilesCategory, "BuiltUpT", "Built up T from plates");
                                }
                                string cat = words[1];
                                string abbr = words[2];
                                // Only the fourth word becomes the description, so any later words
                                // on the line are dropped.
                                string textDess = words[3];
                                profDescriptions.AddDescription(groupNr, cat, abbr, textDess);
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
                // The reader is closed in finally even if the loop exits through an exception from
                // EndOfStream.
                reader.Close();
            }
        }
        /// <summary>
        /// Empties both lists and drops the cache, so the next GetProfile reloads the library from
        /// the files.
        /// </summary>
        public static void Clear()
        {
            profLib?.AllProfiles.Clear();
            profLib?.FilteredProfiles.Clear();
            profLib = null;
        }


    }
}
