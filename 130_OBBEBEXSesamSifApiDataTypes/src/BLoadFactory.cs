/*
 * Returns a new, empty load card of the class that matches a card name. The object comes from the
 * class's parameterless constructor and carries no load data yet. Only the names listed in the
 * switch are recognised.
 */
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    public static class BLoadFactory
    {
        public static LoadCard GetLoadCard(string name)
        {
            // The name is upper-cased and padded to eight characters, so "bgrav" matches "BGRAV
            // ". A name longer than eight characters is not cut and so matches no case. A null
            // name throws a NullReferenceException.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case "BEISTE  ":
                    return new Beiste();
                case "BELLAX  ":
                    return new Bellax();
                case "BELLO2  ":
                    return new Bello2();
                case "BELOAD1 ":
                    return new Beload1();
                case "BEUSLO  ":
                    return new Beuslo();
                case "BEUVLO  ":
                    return new Beuvlo();
                case "BEWAKIN ":
                    return new Bewakin();
                case "BEWALO1 ":
                    return new Bewalo1();
                case "BGRAV   ":
                    return new Bgrav();
                case "BNACCLO ":
                    return new Bnacclo();
                case "BNDISPL ":
                    return new Bndispl();
                case "BNLOAD  ":
                    return new Bnload();
                case "BNLOAX  ":
                    return new Bnloax();
                case "BNTEMP  ":
                    return new Bntemp();
                case "BNWALO  ":
                    return new Bnwalo();
                case "BRIGAC  ":
                    return new Brigac();
                case "BRIGDI  ":
                    return new Brigdi();
                case "BRIGVE  ":
                    return new Brigve();
            }

            // An unknown name gives null, not an exception, so callers have to check the result.
            return null;
        }
    }
}
