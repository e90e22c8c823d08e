/*
 * Loads a control-data text file line by line into a list the first time ControlData is read, and
 * returns that same cached list on every later read.
 */
using System.Collections.Generic;
using System.IO;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    public class ReadControlData
    {
        private readonly FileInfo fileName;
        private List<string> controlData;

        public ReadControlData(FileInfo fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Gets the control data.
        /// </summary>
        /// <value>The control data.</value>
        public List<string> ControlData
        {
            get
            {
                // A missing file throws FileNotFoundException and leaves the cache null, so every
                // later read checks again and throws again; an empty file yields an empty list.
                if (controlData == null)
                {
                    if (fileName.Exists)
                    {
                        controlData = new List<string>();
                        StreamReader sreader = new StreamReader(fileName.FullName);
                        string line;
                        line = sreader.ReadLine();
                        while (line != null)
                        {
                            // Going through the property here does not reload the file, because
                            // the field was assigned just above.
                            ControlData.Add(line);
                            line = sreader.ReadLine();
                        }
                    }
                    else
                    {
                        throw new FileNotFoundException(fileName.FullName);
                    }
                }
                return controlData;
            }
        }
    }
}
