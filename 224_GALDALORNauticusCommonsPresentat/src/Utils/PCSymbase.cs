/*
 * Holds a symmetry value as an enum and converts it to and from the exact texts "P", "S" and
 * "P+S". Setting Sym parses the text and falls back to Undefined for anything else. IsPortside and
 * IsStarboard both count P+S as true. isValid reports whether the last parse matched, and
 * errorMessage supplies the matching user text.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class PCSymBase
    {
        public enum eSym
        {
            [Description("Undefined")]
            eSym_Undef,

            [Description("P")]
            eSym_P ,

            [Description("S")]
            eSym_S ,

            [Description("P+S")]
            eSym_PS
        }

        eSym _eSym;

        string _Sym;

        /// <summary>
        /// The parameterless constructor defaults to P, not Undefined.
        /// </summary>
        public PCSymBase()
        {
            _eSym = eSym.eSym_P;
        }

        public PCSymBase(string value)
        {
            this.Sym = value;
        }

        public string Sym
        {
            get
            {
                // Undefined has no case here, so the getter returns whatever _Sym last held. After
                // the string constructor is given unknown text, that is null.
                switch (_eSym)
                {
                    case eSym.eSym_P:
                        _Sym = "P";
                        break;
                    case eSym.eSym_S:
                        _Sym = "S";
                        break;
                    case eSym.eSym_PS:
                        _Sym = "P+S";
                        break;
                }
                return _Sym;
            }
            set
            {
                // Resetting first means any other string, including null, lowercase or padded
                // text, leaves Undefined.
                _eSym = eSym.eSym_Undef;
                switch (value)
                {
                    case "P":
                        _eSym = eSym.eSym_P;
                        break;
                    case "S":
                        _eSym = eSym.eSym_S;
                        break;
                    case "P+S":
                        _eSym = eSym.eSym_PS;
                        break;
                }
            }
        }
        
        public bool IsPortside()
        {
            return (_eSym == eSym.eSym_PS || _eSym == eSym.eSym_P);
        }

        public bool IsStarboard()
        {
            return (_eSym == eSym.eSym_PS || _eSym == eSym.eSym_S);
        }

        public bool isValid()
        {
            return _eSym != eSym.eSym_Undef;
        }   

        public string errorMessage()
        {
            return "Symmetry not valid, only P, S or P+S allowed";
        }
    }
}
