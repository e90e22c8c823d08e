// Stand-in for the Sesam SIF API (MELVENIX.Sesam.SifApi): one SIF record and the model-read result.
using System.Collections.Generic;

namespace MELVENIX.Sesam.SifApi
{
    public enum CreateModelError
    {
        NoError,
        FileNotFound
    }
}

namespace MELVENIX.Sesam.SifApi.Core
{
    /// <summary>
    /// One record: Data holds NFIELD first and then the fields; TextList the text lines of a text
    /// record.
    /// </summary>
    public interface ISifData
    {
        double[] Data { get; }
        List<string> TextList { get; set; }
    }

    public class SifData : ISifData
    {
        public SifData(double[] data, List<string> textList = null)
        {
            Data = data;
            TextList = textList ?? new List<string>();
        }

        public double[] Data { get; }
        public List<string> TextList { get; set; }
    }
}
