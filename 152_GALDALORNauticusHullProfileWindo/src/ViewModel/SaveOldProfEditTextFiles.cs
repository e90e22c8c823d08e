using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using log4net;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    public static class SaveOldProfEditTextFiles
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const int MaxTypes = 40;

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct StiffenerStruct
        {
            public Int16 TypeNo; // Code for a specific type of profile (ex. HP300x15)
            public char Group; // otherwise known as the Manufact (one letter code)
            public char Manufact; // F, B, L or T
            public char Form; // P, L, T, J, S, x or other.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
            public string Stext; // Size text. Previously known as SizeText. ex (HP300x15) 
            public Int16 Nstif;
            public Int16 Fangle; //tab-file: ALfang. If > 500, ALfang = ALfang-1000. If < -500 ALfang = ALfang + 1000.
            public double Zmax;  //!In m3
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct ProfListCatDatafileStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string Path; // Handle string in default mode
            public Int16 FbarNo;
            public Int16 LbarNo;
            public Int16 TbarNo;
            public Int16 BulbNo;

            public Int16 FbarIndex;
            public Int16 LbarIndex;
            public Int16 TbarIndex;
            public Int16 BulbIndex;

            public Int16 NoType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MaxTypes)] // Body of the profiles. MaxTypes = 40;
            public StiffenerStruct[] Sgen;
        }

        [Obsolete]
        public static void SaveAllTextFiles(string newProfTabPath, StiffenerProfiles allProfiles,
            ProfileTypeDescriptions descriptions)
        {
            string newFlatBarTextFile = newProfTabPath + "FlatbarNew.tab";
            string newBulbTextFile = newProfTabPath + "BulbNew.tab";
            string newAngleBarTextFile = newProfTabPath + "AnglebarNew.tab";
            string newTbarTextFile = newProfTabPath + "TbarNew.tab";
            string newProfListTextFile = newProfTabPath + "ProfListNew.txt";
            string newProfListCatFile = newProfTabPath + "ProfListNew.cat";

            if (File.Exists(newFlatBarTextFile))
            {
                File.Delete(newFlatBarTextFile);
            }

            if (File.Exists(newBulbTextFile))
            {
                File.Delete(newBulbTextFile);
            }

            if (File.Exists(newAngleBarTextFile))
            {
                File.Delete(newAngleBarTextFile);
            }

            if (File.Exists(newTbarTextFile))
            {
                File.Delete(newTbarTextFile);
            }

            if (File.Exists(newProfListTextFile))
            {
                File.Delete(newProfListTextFile);
            }

            if (File.Exists(newProfListCatFile))
            {
                File.Delete(newProfListCatFile);
            }

            using (FileStream fileStream = File.OpenWrite(newFlatBarTextFile))
            {
                AddFlatBarHeading(fileStream);

                var allFlatBarProfiles = allProfiles.FilterByType(ProfileType.FlatBar);
                foreach (StiffenerProfile profile in allFlatBarProfiles)
                {
                    SaveFlatBarProfile(profile, fileStream);
                }

                SaveLine(fileStream, "* ");
            }

            using (FileStream fileStream = File.OpenWrite(newBulbTextFile))
            {
                fileStream.Flush();
                AddBulbHeading(fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.HpBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.Dp2SidedBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.ColvilleBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.PeinerBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.PolishBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.JapaneseBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.RussianSingleBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.RussianDoubleBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.BsraBulb, allProfiles, descriptions, fileStream);
                SaveBulbTypeWithBulbProfiles(ProfileType.InexaJumboBulb, allProfiles, descriptions, fileStream);
                fileStream.Flush();
            }

            using (FileStream fileStream = File.OpenWrite(newAngleBarTextFile))
            {
                fileStream.Flush();
                AddAngleHeading(fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.RolledAngles, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.LheadOnSlab, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.WeldedAngle, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.AngleFlangeOnTop, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.AngleFlangeOnWeb, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.JapaneseAngle, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.InexaNjaAngle, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.InexaLargeAngle, allProfiles, descriptions, fileStream);
                SaveAngleTypeWithAngleProfiles(ProfileType.FundiaRolledAngle, allProfiles, descriptions, fileStream);
                fileStream.Flush();
            }

            using (FileStream fileStream = File.OpenWrite(newTbarTextFile))
            {
                AddTbarHeading(fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.TheadOnSlab, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.WeldedTbar, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.InexaTbar, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.FundiaAtb125X40, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.FundiaAtb125X45, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.FundiaTb160X40, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.FundiaTb160X45, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.FundiaTb200X45, allProfiles, descriptions, fileStream);
                SaveTbarTypeWithTbarProfiles(ProfileType.FundiaTb200X50, allProfiles, descriptions, fileStream);
                fileStream.Flush();
            }

            // Save a standarized sorted text format profile list
            using (FileStream fileStream = File.OpenWrite(newProfListTextFile))
            {
                SaveProfListText(fileStream);
            }
        }

        private static void AddFlatBarHeading(FileStream fileStream)
        {
            SaveLine(fileStream,
                "*****************************************************************************");
            SaveLine(fileStream,
                "* MELVENIX Profile Library                                                       *");
            SaveLine(fileStream,
                "* Flatbars                       _                                          *");
            SaveLine(fileStream,
                "*                               | |                                         *");
            SaveLine(fileStream,
                "*                               | |                                         *");
            SaveLine(fileStream,
                "*                               |t|                                         *");
            SaveLine(fileStream,
                "*                             h | |                                         *");
            SaveLine(fileStream,
                "*                               | |                                         *");
            SaveLine(fileStream,
                "*                               | |                                         *");
            SaveLine(fileStream,
                "*                 ______________|_|_____________                            *");
            SaveLine(fileStream,
                "*                |______________________________|                           *");
            SaveLine(fileStream,
                "*                         standard plate                                    *");
            SaveLine(fileStream,
                "*                                                                           *");
            SaveLine(fileStream,
                "* All dimensions given in (mm)                                              *");
            SaveLine(fileStream,
                "* The section modulus Z (cm3) includes a standard plate depending on the    *");
            SaveLine(fileStream,
                "* profile height, h, as follows:                                            *");
            SaveLine(fileStream,
                "*     h:       <200    200<=h<400  400<=h<600  600<=h<800  >=800            *");
            SaveLine(fileStream,
                "*    Plate:   600x10   700x15      800x19      900x23     1000x27           *");
            SaveLine(fileStream,
                "*****************************************************************************");
            SaveLine(fileStream, "* ");
            SaveLine(fileStream,
                "TYPE 10 xx Fbar Flatbar ");
            SaveLine(fileStream, "* ");
            SaveLine(fileStream,
                "*       h       t       Z ");
            SaveLine(fileStream,
                "*      mm      mm      cm3 ");
        }

        private static void AddBulbHeading(FileStream fileStream)
        {
            SaveLine(fileStream,
                "***************************************************************************** ");
            SaveLine(fileStream,
                "* MELVENIX Profile Library                                                       * ");
            SaveLine(fileStream,
                "* Bulb bars                    -->c<--                      ___________     * ");
            SaveLine(fileStream,
                "*                                __  ___                  /r3        r1\\    * ");
            SaveLine(fileStream,
                "*  NOTE: dimension a is         |  |  |a                 |              |   * ");
            SaveLine(fileStream,
                "*        only relevant          | /  _|_                 |           r1 |   * ");
            SaveLine(fileStream,
                "*        for 'square'           | |                      |             /    * ");
            SaveLine(fileStream,
                "*        nosed bulbs.          h| |                      |           /      * ");
            SaveLine(fileStream,
                "*                               | |                      |         / angle  * ");
            SaveLine(fileStream,
                "*                               |t|                      |    r2 / ----     * ");
            SaveLine(fileStream,
                "*                  _____________|_|_____________         |      |           * ");
            SaveLine(fileStream,
                "*                 |_____________________________|        |      |           * ");
            SaveLine(fileStream,
                "*                         standard plate                                    * ");
            SaveLine(fileStream,
                "*                                                                           * ");
            SaveLine(fileStream,
                "* All dimensions given in (mm).    Sizes from both DIN 1019 and EN 10067.   * ");
            SaveLine(fileStream,
                "* The section modulus Z (cm3) includes a standard plate depending on the    * ");
            SaveLine(fileStream,
                "* profile height, h, as follows:                                            * ");
            SaveLine(fileStream,
                "*     h:       <200    200<=h<400  400<=h<600  600<=h<800  >=800            * ");
            SaveLine(fileStream,
                "*    Plate:   600x10   700x15      800x19      900x23     1000x27           * ");
            SaveLine(fileStream,
                "***************************************************************************** ");
            SaveLine(fileStream, "* ");
        }

        private static void AddAngleHeading(FileStream fileStream)
        {
            SaveLine(fileStream,
                "***************************************************************************** ");
            SaveLine(fileStream,
                "* MELVENIX Profile Library                                                       * ");
            SaveLine(fileStream,
                "* Angle bars                        bf                                      * ");
            SaveLine(fileStream,
                "*                                _______   __                               * ");
            SaveLine(fileStream,
                "*                               |  _____|  __ tf                            * ");
            SaveLine(fileStream,
                "*                               | |r1     r2                                * ");
            SaveLine(fileStream,
                "*                               | |                                         * ");
            SaveLine(fileStream,
                "*                              h| |                                         * ");
            SaveLine(fileStream,
                "*                               |t|                                         * ");
            SaveLine(fileStream,
                "*                               | |                                         * ");
            SaveLine(fileStream,
                "*                  _____________|_|r3___________                            * ");
            SaveLine(fileStream,
                "*                 |_____________________________|                           * ");
            SaveLine(fileStream,
                "*                         standard plate                                    * ");
            SaveLine(fileStream,
                "*                                                                           * ");
            SaveLine(fileStream,
                "* All dimensions given in (mm)                                              * ");
            SaveLine(fileStream,
                "* Section modulii Z (cm3) includes a standard plate based on the            * ");
            SaveLine(fileStream,
                "* profile height, h, as follows:                                            * ");
            SaveLine(fileStream,
                "*     h:       <200    200<=h<400  400<=h<600  600<=h<800  >=800            * ");
            SaveLine(fileStream,
                "*    Plate:   600x10   700x15      800x19      900x23     1000x27           * ");
            SaveLine(fileStream,
                "***************************************************************************** ");
            SaveLine(fileStream, "* ");
        }

        private static void AddTbarHeading(FileStream fileStream)
        {
            SaveLine(fileStream,
                "*****************************************************************************");
            SaveLine(fileStream,
                "* MELVENIX Profile Library                                                       *");
            SaveLine(fileStream,
                "* T-bars                           bf                                       *");
            SaveLine(fileStream,
                "*                            _________   __                                 *");
            SaveLine(fileStream,
                "*                           |_________|  __ tf                              *");
            SaveLine(fileStream,
                "*                               | |r1 r2                                    *");
            SaveLine(fileStream,
                "*                               | |                                         *");
            SaveLine(fileStream,
                "*                              h| |                                         *");
            SaveLine(fileStream,
                "*                               |t|                                         *");
            SaveLine(fileStream,
                "*                               | |                                         *");
            SaveLine(fileStream,
                "*                  _____________|_|_____________                            *");
            SaveLine(fileStream,
                "*                 |_____________________________|                           *");
            SaveLine(fileStream,
                "*                         standard plate                                    *");
            SaveLine(fileStream,
                "*                                                                           *");
            SaveLine(fileStream,
                "* All dimensions given in (mm)                                              *");
            SaveLine(fileStream,
                "* Section modulii Z (cm3) includes a standard plate based on the            *");
            SaveLine(fileStream,
                "* profile height, h, as follows:                                            *");
            SaveLine(fileStream,
                "*     h:       <200    200<=h<400  400<=h<600  600<=h<800  >=800            *");
            SaveLine(fileStream,
                "*    Plate:   600x10   700x15      800x19      900x23     1000x27           *");
            SaveLine(fileStream,
                "*****************************************************************************");
            SaveLine(fileStream, "* ");
        }

        private static void SaveProfListText(FileStream fileStream)
        {
            SaveLine(fileStream,
                "  0 A     AUTO  Program_will_find_a_suitable_prof. ");
            SaveLine(fileStream,
                " 10 F     Fbar                             Flatbar ");
            SaveLine(fileStream,
                " 20 B   HPbulb                              HPBulb ");
            SaveLine(fileStream,
                " 21 B   DPbulb                        DP2SidedBulb ");
            SaveLine(fileStream,
                " 23 B Colville                        ColvilleBulb ");
            SaveLine(fileStream,
                " 24 B   Peiner                          PeinerBulb ");
            SaveLine(fileStream,
                " 25 B  PolBulb                          PolishBulb ");
            SaveLine(fileStream,
                " 26 B  JapBulb                        JapaneseBulb ");
            SaveLine(fileStream,
                " 27 B    Russ1                   RussianSingleBulb ");
            SaveLine(fileStream,
                " 28 B    Russ2                   RussianDoubleBulb ");
            SaveLine(fileStream,
                " 29 B BSRAbulb                            BSRABulb ");
            SaveLine(fileStream,
                "121 B  IxaJmbo                      InexaJumboBulb ");

            SaveLine(fileStream,
                " 31 L    Angle                        RolledAngles ");
            SaveLine(fileStream,
                " 33 L    Angle                         LheadOnSlab ");
            SaveLine(fileStream,
                " 34 L    Angle                         WeldedAngle ");
            SaveLine(fileStream,
                " 35 L    Angle                    AngleFlangeOnTop ");
            SaveLine(fileStream,
                " 36 L    Angle                    AngleFlangeOnWeb ");
            SaveLine(fileStream,
                " 38 L    Jap_L                       JapaneseAngle ");
            SaveLine(fileStream,
                "134 L    Ixa-L                     InexaNJA-Angles ");
            SaveLine(fileStream,
                "137 L    Ixa-L                    InexaLargeAngles ");
            SaveLine(fileStream,
                "231 L    Fda-L                  FundiaRolledAngles ");

            SaveLine(fileStream,
                " 42 T     Tbar                        T-headOnSlab ");
            SaveLine(fileStream,
                " 43 T     Tbar                          WeldedTbar ");
            SaveLine(fileStream,
                "143 T    Ixa-T                           InexaTbar ");
            SaveLine(fileStream,
                "241 T   FdaAtb                     FundiaATB125x40 ");
            SaveLine(fileStream,
                "242 T   FdaAtb                     FundiaATB125x45 ");
            SaveLine(fileStream,
                "243 T    FdaTb                      FundiaTB160x40 ");
            SaveLine(fileStream,
                "244 T    FdaTb                      FundiaTB160x45 ");
            SaveLine(fileStream,
                "245 T    FdaTb                      FundiaTB200x45 ");
            SaveLine(fileStream,
                "246 T    FdaTb                      FundiaTB200x50 ");
        }

        private static void SaveFlatBarProfile(StiffenerProfile prof, FileStream fileStream)
        {
            string height = prof.Dimension.ProfileHeightInMillimeter.ToString(CultureInfo.InvariantCulture);
            string width = prof.Dimension.WebThicknessInMillimeter.ToString(CultureInfo.InvariantCulture);
            string zMod = (1000000.0 * prof.Dimension.TableZmoduleWithStandardPlateInCubicMeter).ToString("0",
                CultureInfo.InvariantCulture);
            height = AddSpaces(height, 8);
            width = AddSpaces(width, 8);
            string profTxt = "       " + height + width + zMod;
            SaveLine(fileStream, profTxt);
        }

        [Obsolete]
        private static void SaveProfileTypeText(ProfileTypeDescription description, FileStream fileStream)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            int typeNumber = (int)description.ProfileTypeNumber;
            string typeNumberText = typeNumber.ToString(CultureInfo.InvariantCulture);
            char manufactureCode = ProfileTypeEnums.GetProfileManifactureCode(description.ProfileTypeNumber);
            char formCode = ProfileTypeEnums.GetProfileFormCode(description.ProfileTypeNumber);
            string manufactureForm = manufactureCode.ToString(ci) + formCode.ToString(ci);
            if (manufactureCode == ' ' && formCode == ' ')
            {
                manufactureForm = "xx";
            }
            string longDesc = description.LongDescription;
            string shortDesc = description.ShortDescription;
            string headerText = "TYPE " + typeNumberText + " " +
                                    manufactureForm + " " +
                                    shortDesc + " " +
                                    longDesc;
            SaveLine(fileStream, headerText);
            SaveLine(fileStream, "* ");
        }

        [Obsolete]
        private static void SaveBulbTypeWithBulbProfiles(ProfileType profType,
            StiffenerProfiles allProfiles, ProfileTypeDescriptions descriptions, FileStream fileStream)
        {
            var filteredProfiles = allProfiles.FilterByType(profType);
            var filteredDescription = descriptions.FilterByType(profType);
            if (filteredProfiles.Count < 1)
            {
                return;
            }
            SaveProfileTypeText(filteredDescription, fileStream);
            DimensionsForBulb dimensionsForBulb = filteredProfiles.Item(0).Dimension as DimensionsForBulb;
            if (dimensionsForBulb == null)
            {
                return;
            }
            double angle = dimensionsForBulb.BulbNeckAngleInDegrees;
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (angle > 0.1)
            {
                SaveLine(fileStream, "ANGLE " + angle.ToString(ci));
                SaveLine(fileStream, "* ");
            }
            SaveLine(fileStream,
                "*      h       t       c       a       r1      r2      r3      r4      Z      Code ");
            SaveLine(fileStream,
                "*      mm      mm      mm      mm      mm      mm      mm      mm      cm3 ");
            foreach (StiffenerProfile profile in filteredProfiles)
            {
                dimensionsForBulb = profile.Dimension as DimensionsForBulb;
                if (dimensionsForBulb == null)
                {
                    continue;
                }
                double angleInLoop = dimensionsForBulb.BulbNeckAngleInDegrees;
                if (Math.Abs(angleInLoop - angle) > 0.1)
                {
                    angle = angleInLoop;
                    SaveLine(fileStream, "ANGLE " + angle.ToString(ci));
                }
                string height = dimensionsForBulb.ProfileHeightInMillimeter.ToString(ci);
                string webThickness = dimensionsForBulb.WebThicknessInMillimeter.ToString(ci);
                string bulbWidthC = dimensionsForBulb.BulbWidthCInMillimeter.ToString(ci);
                string bulbSquareHeightA = dimensionsForBulb.BulbSquareHeightAInMillimeter.ToString(ci);
                string bulbNoseRadius = dimensionsForBulb.BulbNoseRadiusInMillimeter.ToString(ci);
                string bulbInnerWebRadius = dimensionsForBulb.BulbToWebInnerRadiusInMillimeter.ToString(ci);
                string bulbOuterWebRadius = dimensionsForBulb.BulbToWebOuterRadiusInMillimeter.ToString(ci);
                string bulbWebEndRadius = dimensionsForBulb.BulbWebEndRadiusInMillimeter.ToString(ci);
                string russianCode = dimensionsForBulb.RussianCode;
                string zMod = (1000000.0 * profile.Dimension.TableZmoduleWithStandardPlateInCubicMeter).ToString("0",
                    CultureInfo.InvariantCulture);
                if (!String.IsNullOrEmpty(russianCode))
                {
                    zMod = AddSpaces(zMod, 8);
                }
                height = AddSpaces(height, 8);
                webThickness = AddSpaces(webThickness, 8);
                bulbWidthC = AddSpaces(bulbWidthC, 8);
                bulbSquareHeightA = AddSpaces(bulbSquareHeightA, 8);
                bulbNoseRadius = AddSpaces(bulbNoseRadius, 8);
                bulbInnerWebRadius = AddSpaces(bulbInnerWebRadius, 8);
                bulbOuterWebRadius = AddSpaces(bulbOuterWebRadius, 8);
                bulbWebEndRadius = AddSpaces(bulbWebEndRadius, 8);
                string profTxt = "       " + height + webThickness + bulbWidthC + bulbSquareHeightA + bulbNoseRadius +
                                 bulbInnerWebRadius + bulbOuterWebRadius + bulbWebEndRadius + zMod + russianCode;
                SaveLine(fileStream, profTxt);
            }
            SaveLine(fileStream, "* ");
        }

        [Obsolete]
        private static void SaveAngleTypeWithAngleProfiles(ProfileType profType,
            StiffenerProfiles allProfiles, ProfileTypeDescriptions descriptions, FileStream fileStream)
        {
            var filteredProfiles = allProfiles.FilterByType(profType);
            var filteredDescription = descriptions.FilterByType(profType);
            if (filteredProfiles.Count < 1)
            {
                return;
            }
            SaveProfileTypeText(filteredDescription, fileStream);
            DimensionsForLprofile dimensionsForAngleBar = filteredProfiles.Item(0).Dimension as DimensionsForLprofile;
            if (dimensionsForAngleBar == null)
            {
                return;
            }
            double angle = dimensionsForAngleBar.FlangeNeckAngleInDegrees;
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (angle > 0.1)
            {
                SaveLine(fileStream, "ANGLE " + angle.ToString(ci));
                SaveLine(fileStream, "* ");
            }
            SaveLine(fileStream,
                "*      h       bf      t       tf      r1      r2      r3      hh      th      Z ");
            SaveLine(fileStream,
                "*      mm      mm      mm      mm      mm      mm      mm      mm      mm      cm3 ");
            foreach (StiffenerProfile profile in filteredProfiles)
            {
                dimensionsForAngleBar = profile.Dimension as DimensionsForLprofile;
                if (dimensionsForAngleBar == null)
                {
                    continue;
                }
                double angleInLoop = dimensionsForAngleBar.FlangeNeckAngleInDegrees;
                if (Math.Abs(angleInLoop - angle) > 0.1)
                {
                    angle = angleInLoop;
                    SaveLine(fileStream, "ANGLE " + angle.ToString(ci));
                }
                string height = dimensionsForAngleBar.ProfileHeightInMillimeter.ToString(ci);
                string width = dimensionsForAngleBar.FlangeWidthInMillimeter.ToString(ci);
                string webThickness = dimensionsForAngleBar.WebThicknessInMillimeter.ToString(ci);
                string flangeThickness = dimensionsForAngleBar.FlangeThicknessInMillimeter.ToString(ci);
                string webFlangeRadius = dimensionsForAngleBar.WebToFlangeRadiusInMillimeter.ToString(ci);
                string flangeRadius = dimensionsForAngleBar.FlangeRadiusInMillimeter.ToString(ci);
                string webHeadRadius = dimensionsForAngleBar.SlabWebRadiusInMillimeter.ToString(ci);
                string headHeight = dimensionsForAngleBar.HeadHeightAboveSlabInMillimeter.ToString(ci);
                string headWebThickness = dimensionsForAngleBar.HeadWebThicknessInMillimeter.ToString(ci);
                string zMod = (1000000.0 * profile.Dimension.TableZmoduleWithStandardPlateInCubicMeter).ToString("0",
                    CultureInfo.InvariantCulture);
                height = AddSpaces(height, 8);
                width = AddSpaces(width, 8);
                webThickness = AddSpaces(webThickness, 8);
                flangeThickness = AddSpaces(flangeThickness, 8);
                webFlangeRadius = AddSpaces(webFlangeRadius, 8);
                flangeRadius = AddSpaces(flangeRadius, 8);
                webHeadRadius = AddSpaces(webHeadRadius, 8);
                headHeight = AddSpaces(headHeight, 8);
                headWebThickness = AddSpaces(headWebThickness, 8);
                string profTxt = "       " + height + width + webThickness + flangeThickness + webFlangeRadius +
                                 flangeRadius + webHeadRadius + headHeight + headWebThickness + zMod;
                SaveLine(fileStream, profTxt);
            }
            SaveLine(fileStream, "* ");
        }

        [Obsolete]
        private static void SaveTbarTypeWithTbarProfiles(ProfileType profType,
            StiffenerProfiles allProfiles, ProfileTypeDescriptions descriptions, FileStream fileStream)
        {
            var filteredProfiles = allProfiles.FilterByType(profType);
            var filteredDescription = descriptions.FilterByType(profType);
            if (filteredProfiles.Count < 1)
            {
                return;
            }
            SaveProfileTypeText(filteredDescription, fileStream);
            DimensionsForTprofile dimensionsForTbar = filteredProfiles.Item(0).Dimension as DimensionsForTprofile;
            if (dimensionsForTbar == null)
            {
                return;
            }
            double angle = dimensionsForTbar.FlangeNeckAngleInDegrees;
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (angle > 0.1)
            {
                SaveLine(fileStream, "ANGLE " + angle.ToString(ci));
                SaveLine(fileStream, "* ");
            }
            if ((int)profType == 241 ||
                (int)profType == 242 ||
                (int)profType == 243 ||
                (int)profType == 244 ||
                (int)profType == 245 ||
                (int)profType == 246)
            {
                SaveLine(fileStream,
                "*      h       bf      t       tf      r1      r2      t1      t2      Z ");
                SaveLine(fileStream,
                "*      mm      mm      mm      mm      mm      mm      mm      mm      cm3 ");
            }
            else
            {
                SaveLine(fileStream,
                "*      h       bf      t       tf      r1      r2      hh      th      Z ");
                SaveLine(fileStream,
                "*      mm      mm      mm      mm      mm      mm      mm      mm      cm3 ");
            }
            foreach (StiffenerProfile profile in filteredProfiles)
            {
                dimensionsForTbar = profile.Dimension as DimensionsForTprofile;
                if (dimensionsForTbar == null)
                {
                    continue;
                }
                double angleInLoop = dimensionsForTbar.FlangeNeckAngleInDegrees;
                if (Math.Abs(angleInLoop - angle) > 0.1)
                {
                    angle = angleInLoop;
                    SaveLine(fileStream, "ANGLE " + angle.ToString(ci));
                }
                string height = dimensionsForTbar.ProfileHeightInMillimeter.ToString(ci);
                string width = dimensionsForTbar.FlangeWidthInMillimeter.ToString(ci);
                string webThickness = dimensionsForTbar.WebThicknessInMillimeter.ToString(ci);
                string flangeThickness = dimensionsForTbar.FlangeThicknessInMillimeter.ToString(ci);
                string webFlangeRadius = dimensionsForTbar.WebToFlangeRadiusInMillimeter.ToString(ci);
                string flangeRadius = dimensionsForTbar.FlangeRadiusInMillimeter.ToString(ci);
                string headHeight = dimensionsForTbar.HeadHeightAboveSlabInMillimeter.ToString(ci);
                string headWebThickness = dimensionsForTbar.HeadWebThicknessInMillimeter.ToString(ci);
                string zMod = (1000000.0 * profile.Dimension.TableZmoduleWithStandardPlateInCubicMeter).ToString("0",
                    CultureInfo.InvariantCulture);
                height = AddSpaces(height, 8);
                width = AddSpaces(width, 8);
                webThickness = AddSpaces(webThickness, 8);
                flangeThickness = AddSpaces(flangeThickness, 8);
                webFlangeRadius = AddSpaces(webFlangeRadius, 8);
                flangeRadius = AddSpaces(flangeRadius, 8);
                headHeight = AddSpaces(headHeight, 8);
                headWebThickness = AddSpaces(headWebThickness, 8);
                string profTxt = "       " + height + width + webThickness + flangeThickness + webFlangeRadius +
                                 flangeRadius + headHeight + headWebThickness + zMod;
                SaveLine(fileStream, profTxt);
            }
            SaveLine(fileStream, "* ");
        }

        private static string AddSpaces(string text, int totLength)
        {
            for (int i = text.Length; i < totLength; i++)
            {
                text = text + " ";
            }
            return text;
        }

        private static void SaveLine(FileStream fileStream, string line)
        {
            line += "\r\n";
            byte[] fileBytes = new UTF8Encoding(true).GetBytes(line);
            fileStream.Write(fileBytes, 0, fileBytes.Length);
        }

        private static void WriteStructure(ProfListCatDatafileStruct oStruct, FileStream fs)
        {
            try
            {
                byte[] myByteArray = StructToByteArray(oStruct);
                BinaryWriter writer = new BinaryWriter(fs);
                writer.Write(myByteArray);
                writer.Close();
            }
            catch (Exception e)
            {
                Log.InfoFormat("SaveOldProfEditTextFiles, WriteStructure failed. Exception: {0}: ", e);
            }
        }

        /// <summary>
        /// Convert struct to byte[]
        /// </summary>
        private static byte[] StructToByteArray(ProfListCatDatafileStruct oStruct)
        {
            try
            {
                // Get the Size
                int rawsize = Marshal.SizeOf(oStruct.GetType());

                // Allocate a bytes Array
                byte[] rawdata = new byte[rawsize];

                // get the address of the Array
                GCHandle handle =
                    GCHandle.Alloc(rawdata, GCHandleType.Pinned);

                // Transfer the struct to the Array
                Marshal.StructureToPtr(oStruct,
                    handle.AddrOfPinnedObject(), false);

                // Free the Handle
                handle.Free();

                // Return the Array
                return rawdata;
            }
            catch (Exception e)
            {
                Log.InfoFormat("SaveOldProfEditTextFiles, WriteStructure failed. Exception: {0}: ", e);
                return null;
            }
        }
    }
}
