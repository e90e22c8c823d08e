using System;
using System.Globalization;
using GALDALOR.Brix.Units;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /// <summary>
    /// Holds profile identification data like type and dimensions.
    /// </summary>
    public class IdentificationData : BasicDimensions, IComparable
    {
        public IdentificationData() : base()
        {
        }

        public IdentificationData(ProfileType type, string russianCode, double profileHeightInMilliMeter, double flangeWidthInMilliMeter
            , double webThicknessInMilliMeter, double flangeThicknessInMilliMeter) : base()
        {
            this.ProfileType = type;
            // A null or empty code keeps the base default instead of overwriting it.
            if (!String.IsNullOrEmpty(russianCode))
            {
                base.RussianCode = russianCode;
            }

            ProfileHeightLengthValue.ValueInMillimeter = profileHeightInMilliMeter;
            FlangeWidthLengthValue.ValueInMillimeter = flangeWidthInMilliMeter;
            WebThicknessLengthValue.ValueInMillimeter = webThicknessInMilliMeter;
            FlangeThicknessLengthValue.ValueInMillimeter = flangeThicknessInMilliMeter;
        }

        #region From interface

        public ProfileType ProfileType { get; set; }

        public ProfileCategory Category { get { return ProfileTypeEnums.GetCategoryFromType(this.ProfileType); } }
        #endregion  // From interface


        /// <summary>
        /// IComparable method implementation.
        /// </summary>
        public int CompareTo(Object obj)
        {
            IdentificationData other;
            if (obj == null)
            { return 1; }
            if (obj is IdentificationData)
            {
                other = (IdentificationData)obj;
                if (other.ProfileType != this.ProfileType)
                {
                    return this.ProfileType.CompareTo(other.ProfileType);
                }
                else
                {
                    // Only profilehight, flangewidth and web/flange thickness count
                    if (other.ProfileHeight != this.ProfileHeight)
                        return this.ProfileHeight.CompareTo(other.ProfileHeight);
                    if(Category != ProfileCategory.FlatBarsCategory  && Category != ProfileCategory.BulbsCategory)
                    { 
                        if (other.FlangeWidth != this.FlangeWidth)
                            return FlangeWidth.CompareTo(other.FlangeWidth);
                        if (other.FlangeThickness != this.FlangeThickness)
                            return FlangeThickness.CompareTo(other.FlangeThickness);
                    }
                    if (other.WebThickness != this.WebThickness)
                        return WebThickness.CompareTo(other.WebThickness);
                    // Codes are compared only when both are present; if either is missing,
                    // profiles with equal dimensions compare as equal.
                    if(!String.IsNullOrEmpty(this.RussianCode) && !String.IsNullOrEmpty(other.RussianCode))
                    {
                        return String.CompareOrdinal(this.RussianCode.Trim(), other.RussianCode.Trim());
                    }
                    
                }
                return 0; //Good enough for this purpose (not sure if a profile is completely identified by type and height)
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// ToString() override.
        /// </summary>
        public override string ToString()
        {
            double height;
            // Built-up T-bars store the total height, so the flange thickness is subtracted here
            // to print the web height. This is the reverse of the adjustment in Parse.
            if (this.ProfileType == ProfileType.BuiltUpTbar)
            {
                height = this.ProfileHeightInMillimeter - this.FlangeThicknessInMillimeter;
            }
            else
            {
                height = this.ProfileHeightInMillimeter;
            }
            String s = height.ToString("0.###", CultureInfo.InvariantCulture) + " x " +
                            this.FlangeWidthInMillimeter.ToString("0.###", CultureInfo.InvariantCulture) + " x " +
                            this.WebThicknessInMillimeter.ToString("0.###", CultureInfo.InvariantCulture) + " x " +
                            this.FlangeThicknessInMillimeter.ToString("0.###", CultureInfo.InvariantCulture)
                            ;

            s = this.ProfileType.ToString() + ": " + s;
            return s;
        }

        /// <summary>
        /// Generates a new instance of IdentificationData by parsing a profile definition string.
        /// </summary>
        /// <param name="s">
        /// The string to be parsed. The string must start with the profile type, optionally followed
        /// by a russian code, and then contain either two profile dimensions (profileHeight and
        /// webthickness) or four (profileHeight, flange width, webthickness and flange thickness).
        /// Dimensions must be separated by " x ". Flange width and flange thickness are zero if not specified.
        /// </param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the string is empty.
        /// </exception>
        public static IdentificationData Parse(string s)
        {
            if (String.IsNullOrWhiteSpace(s))
            {
                throw new ArgumentException("Can't parse empty string to profile IdentificationData.");
            }
            if (s.Contains(" mm "))
            {
                throw new NotSupportedException("Not implemented.");
            }
            // Decimal commas become points so parsing with the invariant culture works; commas are
            // therefore never treated as separators.
            if (s.Contains(","))
            {
                // Assure we don't get invariant culture problems
                s = s.Replace(",", ".");
            }
            var elem = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (elem.Length < 4)
            {
                throw new FormatException("Too few elements in profile definition string.");
            }
            // The type token must match an enum name exactly, or Enum.Parse throws.
            var idType = (ProfileType)Enum.Parse(typeof(ProfileType), elem[0]);
            var code = "";
            double height = 0.0;
            double stiffWidth = 0.0;
            double webThickness = 0.0;
            double flangeThickness = 0.0;
            int count;
            int start;
            if (elem[2] != "x")
            {
                // We have a russian code f.ex. "за L13001 76x8"
                code = elem[1];
                start = 2;
                count = (elem.Length - 1) / 2; // - 1 to exclude russian code
            }
            else
            {
                code = "";
                start = 1;
                count = elem.Length / 2;
            }
            if (count == 4)
            {
                height = Double.Parse(elem[start], CultureInfo.InvariantCulture);
                stiffWidth = Double.Parse(elem[start + 2], CultureInfo.InvariantCulture);
                webThickness = Double.Parse(elem[start + 4], CultureInfo.InvariantCulture);
                flangeThickness = Double.Parse(elem[start + 6], CultureInfo.InvariantCulture);
            }
            else if (count == 2)
            {
                height = Double.Parse(elem[start], CultureInfo.InvariantCulture);
                webThickness = Double.Parse(elem[start + 2], CultureInfo.InvariantCulture);
            }
            else
            {
                throw new FormatException("Unknown number of elements in profile definition string.");
            }
            // The text gives web height for built-up T-bars, so the flange thickness is added to
            // store the total height.
            if (idType == ProfileType.BuiltUpTbar)
            {
                height = height + flangeThickness; //Because we want total height
            }

            IdentificationData newData = new IdentificationData(idType, code, height, stiffWidth, webThickness, flangeThickness);
            return newData;
        }

        /// <summary>
        /// Tries to generate a new instance of IdentificationData by parsing a profile definition string.
        /// </summary>
        /// <param name="s">
        /// The string to be parsed. Se Parse() for syntax.
        /// </param>
        /// <param name="profile">
        /// Out var cointaining the profile parsed, or null on fail.
        /// </param>
        /// <returns></returns>
        public static bool TryParse(string s, out IdentificationData profile)
        {
            // Any exception from Parse turns into false with a null profile.
            profile = null;
            try
            {
                profile = Parse(s);
                return true;
            }
            catch
            {
            }
            return false;
        }

    }
}
