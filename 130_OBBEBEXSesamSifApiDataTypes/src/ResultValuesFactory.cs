namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary> A factory used to generate RvValues Cards. </summary>
    public static class ResultValuesFactory
    {
        /// <summary> Gets the result value card. </summary>
        /// <param name="name"> The name of the card. </param>
        public static RvValuesBase GetResultValueCard(string name)
        {
            // Names are matched case-insensitively and padded to 8 characters, so "rsumload"
            // matches. A name longer than 8 characters never matches.
            switch (name.ToUpperInvariant().PadRight(8))
            {
                case "RDMLFACT": return new Rdmlfact();
                case "RSUMLOAD": return new Rsumload();
                case "RSUMREAC": return new Rsumreac();
                case "RVELNFOR": return new Rvelnfor();
                case "RVFATDAM": return new Rvfatdam();
                case "RVFATDMG": return new Rvfatdmg();
                case "RVFORCES": return new Rvforces();
                case "RVNODACC": return new Rvnodacc();
                case "RVNODDIS": return new Rvnoddis();
                case "RVNODREA": return new Rvnodrea();
                case "RVNODVEL": return new Rvnodvel();
                case "RVSTRAIN": return new Rvstrain();
                case "RVSTRESS": return new Rvstress();
            }

            // An unknown name gives null rather than throwing, so callers must check the result.
            return null;
        }
    }
}
