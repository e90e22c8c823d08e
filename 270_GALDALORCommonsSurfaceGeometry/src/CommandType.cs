/*
 * Describes a command by a lower-cased name and an enum type, matches input tokens against that
 * name either in full or as a prefix of three or more characters, and maps command types onto
 * projection kinds. IsCommandType lowercases the token, tries an exact match and then falls back
 * to IsShortName. GetProjection is static and uses none of the instance state.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;


    [Serializable]
    public class CommandType
    {
        private string _name;
        public EnumCommandType Type;
        public bool IsDefinitionCommand;
        public bool IsFunctionCommand;


        public string Name
        {
            get { return _name; }

            // Stores the name lower-cased so IsCommandType can compare without regard to case by
            // lowercasing only the token; assigning null throws on ToLower.
            set { _name = value.ToLower(); }
        }

        public bool IsCommandType(string ptoken)
        {
            var token = ptoken.ToLower();

            if (Name == token)
            {
                return true;
            }

            if (IsShortName(token))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts a token that is a prefix of Name and at least three characters long. Any
        /// mismatch returns false at once, so ct always ends equal to token.Length. For Name
        /// "through", the tokens "thr" and "through" pass, while "th" and "thx" fail.
        /// </summary>
        private bool IsShortName(string token)
        {
            if (token.Length <= 0)
            {
                return false;
            }

            // Guards the Name[i] index used in the loop below.
            if (token.Length > Name.Length)
            {
                return false;
            }

            var ct = 0;

            for (var i = 0; i < token.Length; i++)
            {
                if (Name[i] == token[i])
                {
                    ct++;
                }
                else
                {
                    return false;
                }
            }

            if (ct >= 3)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns EnumProjection.Undefined for any command type not listed in the switch.
        /// </summary>
        public static EnumProjection GetProjection(EnumCommandType cmdType)
        {
            var projType = EnumProjection.Undefined;

            switch (cmdType)
            {
                case EnumCommandType.X:
                    projType = EnumProjection.X;
                    break;
                case EnumCommandType.Y:
                    projType = EnumProjection.Y;
                    break;
                case EnumCommandType.Z:
                    projType = EnumProjection.Z;
                    break;
                case EnumCommandType.XY:
                    projType = EnumProjection.XY;
                    break;
                case EnumCommandType.YX:
                    projType = EnumProjection.YX;
                    break;
                case EnumCommandType.XZ:
                    projType = EnumProjection.XZ;
                    break;
                case EnumCommandType.ZX:
                    projType = EnumProjection.ZX;
                    break;
                case EnumCommandType.YZ:
                    projType = EnumProjection.YZ;
                    break;
                case EnumCommandType.ZY:
                    projType = EnumProjection.ZY;
                    break;
                // Each tangent-plane command maps to the axis missing from its plane, followed by
                // T; for example TangentPlaneXY becomes ZT.
                case EnumCommandType.TangentPlaneXY:
                    projType = EnumProjection.ZT;
                    break;
                case EnumCommandType.TangentPlaneYZ:
                    projType = EnumProjection.XT;
                    break;
                case EnumCommandType.TangentPlaneXZ:
                    projType = EnumProjection.YT;
                    break;
                case EnumCommandType.Through:
                    projType = EnumProjection.Plane;
                    break;
                case EnumCommandType.XYZ:
                    projType = EnumProjection.XYZ;
                    break;
            }
            return projType;
        }
    }
}
