/*
 * Keeps one native ship handle open across many section requests: it is opened on the first
 * GetSection call and released by Dispose or the finalizer. Each uncached request clears the
 * shared message builder. It then has the native library write the section to a temporary XML
 * file, parses that file with NXmlFile and deletes it. When caching is on, it stores the result by
 * x position.
 */
using System;
using System.Collections;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Get section curves for section intersections at multiple fixed positions. 
    /// Feature : The hull model (.nhm-file) is first loaded to memory and sections are 
    /// then extracted multiple times until hull model is disposed. Utilize this 
    /// feature when you want to extract multiple sections.
    /// </summary>
    public class HullGeometrySections : IDisposable
    {
        private FileInfo _nhmFile;

        private string _vesselID;
        private bool _useCache;
        private IntPtr _ship = IntPtr.Zero;
        private HullGeometry.MessageBuilder _msg = new HullGeometry.MessageBuilder();
        /// <summary>
        /// Keyed by the exact x position, so each position asked for has its own entry.
        /// </summary>
        private Hashtable _cachedSections = new Hashtable();

        public HullGeometrySections(string vesselID, bool useCache)
        {
            _useCache = useCache;
            _vesselID = vesselID;
            _nhmFile = HullGeometry.GetGeometryFileInfo(vesselID);
        }

        ~HullGeometrySections()
        {
            // Frees the native handle if the object is collected without Dispose being called.
            CloseShip();
        }

        // Sets class free if not already freed.
        public void Dispose()
        {
            CloseShip();
        }

        private void CloseShip()
        {
            if (_ship != IntPtr.Zero)
            {
                byte[] errorMsgBytes = new byte[500];
                CmdHullAPI.DeleteShip(_ship, errorMsgBytes);
                // Zeroing the handle makes CloseShip safe to repeat, so a Dispose followed by the
                // finalizer does not free the same handle twice.
                _ship = IntPtr.Zero;
            }
        }

        private bool OpenShip()
        {
            if (!_nhmFile.Exists)
            {
                throw new Exception("Hull geometry does not exist.");
            }

            if (_ship != IntPtr.Zero)
            {
                // Releases any handle already held so reopening does not leak it.
                Dispose();
            }

            try
            {
                byte[] errorMsgBytes = new byte[500];
                _ship = CmdHullAPI.OpenNHMFile(_nhmFile.FullName, errorMsgBytes);
                // Native error text is only recorded here; the method returns false only when a
                // call throws.
                _msg.AppendLine(errorMsgBytes);
            }
            catch (Exception exp)
            {
                for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                {
                    _msg.AppendLine(lastExp.Message);
                }
                return false;
            }
            return true;
        }

        public PolyLine3DList GetSection(double xPosition, out string errMsg)
        {
            errMsg = "";

            // The hit is checked before _msg is cleared, so a cached result comes back with an
            // empty errMsg. Keys are boxed doubles compared exactly, so 5.0 and 5.0000001 are
            // separate entries.
            if (_useCache && _cachedSections.Contains(xPosition))
            {
                return (PolyLine3DList)_cachedSections[xPosition];
            }

            _msg.Clear();
            // Opens the model lazily, so constructing the object touches no native code.
            if (_ship == IntPtr.Zero && !OpenShip())
            {
                errMsg = _msg.ToString();
                return null;
            }

            PolyLine3DList polylist = null;
            string xmlFileName = Path.GetTempFileName();
            byte[] errMsgBytes = new byte[500];
            if (CmdHullAPI.CreateIntersectionSection(_ship, xPosition, xmlFileName, errMsgBytes) == 0)
            {
                _msg.AppendLine("Fail to create intersection.");
                _msg.AppendLine(errMsgBytes);
            }
            else if (File.Exists(xmlFileName))
            {
                try
                {
                    polylist = NXmlFile.GetPolylineList(xmlFileName);
                    polylist.MiscX = xPosition;
                    polylist.MiscA = "Section at " + xPosition.ToString();
                    if (_useCache)
                    {
                        // Only successfully parsed results are cached, so a failed position is
                        // retried on the next call.
                        _cachedSections.Add(xPosition, polylist);
                    }
                }
                catch (Exception exp)
                {
                    _msg.AppendLine("Fail to retreive points.");
                    for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                    {
                        _msg.AppendLine(lastExp.Message);
                    }
                }
                try
                {
                    // The temporary file is removed whether or not parsing succeeded, and any
                    // deletion failure is ignored.
                    File.Delete(xmlFileName);
                }
                catch
                {
                }
            }
            else if (_msg.IsEmpty)
            {
                // Added only when no other message already explains the failure.
                _msg.AppendLine("Xml file was not created.");
            }

            errMsg = _msg.ToString();
            return polylist;
        }

        public void ClearCache()
        {
            // Drops cached sections but keeps the model open.
            _cachedSections.Clear();
        }
    }
}
