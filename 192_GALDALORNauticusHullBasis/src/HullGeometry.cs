using System;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;


namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Static wrapper around the native hull library. Each operation opens the .nhm file into a
    /// native ship handle, works on it under one shared lock, and releases the handle in a finally
    /// block. Failures are returned as message text instead of being thrown.
    /// </summary>
    public class HullGeometry
    {
        #region Public methods

        /// <summary>
        /// Every vesselID overload resolves its path through this method, so the returned string
        /// decides which file all of them read, write and delete.
        /// </summary>
        public static string GetGeometryFile(string vesselID)
        {
            return string.Empty;
        }

        public static FileInfo GetGeometryFileInfo(string vesselID)
        {
            return new FileInfo(GetGeometryFile(vesselID));
        }

        public static bool Exist(string vesselID)
        {
            return File.Exists(GetGeometryFile(vesselID));
        }

        public static bool IsReadOnly(string vesselID)
        {
            FileInfo fi = GetGeometryFileInfo(vesselID);
            // A file that does not exist counts as writable, so creating a new geometry is not
            // blocked.
            return fi.Exists && fi.IsReadOnly;
        }

        /// <summary>
        /// Import a DXF file to hull geometry (.nhm) file. 
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="filenameDXF">DXF filename</param>
        /// <param name="dxfType">DXF type</param>
        /// <param name="lengthUnit">DXF length unit</param>
        public static string ImportDXF(string vesselID,
                                        string filenameDXF, DxfFormat dxfType,
                                        DxfUnits lengthUnit)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return ImportDXF(f, filenameDXF, dxfType, lengthUnit);
        }

        /// <summary>
        /// Import a DXF file to hull geometry (.nhm) file. 
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file</param>
        /// <param name="filenameDXF">DXF filename</param>
        /// <param name="dxfType">DXF type</param>
        /// <param name="lengthUnit">DXF length unit</param>
        public static string ImportDXF(FileInfo nhmFile,
                                        string filenameDXF, DxfFormat dxfType,
                                        DxfUnits lengthUnit)
        {
            // Stays Zero until the native import returns a handle, so the finally block frees only
            // a handle that really exists.
            IntPtr ship = IntPtr.Zero;
            MessageBuilder msg = new MessageBuilder();

            // Checked before the lock so a read-only target is never overwritten by SaveNHMFile. A
            // missing file passes this check and is created.
            if (nhmFile.Exists && nhmFile.IsReadOnly)
            {
                return "Can't import. Hull geometry file is read only.";
            }

            // Native calls and the copying of their returned buffers stay inside the lock, so two
            // threads never work in the library at the same time.
            lock (threadSafeLocker)
            {
                try
                {
                    // Read DXF file
                    byte[] errMsg = new byte[500];
                    ship = CmdHullAPI.ImportDXFFile(filenameDXF, (int)dxfType, (int)lengthUnit, errMsg);
                    // An import can return a handle and still write warning text, so the message
                    // is kept even when the handle is valid.
                    msg.AppendLine(errMsg);

                    if (ship != IntPtr.Zero)
                    {
                        errMsg = new byte[500];

                        if (!nhmFile.Directory.Exists)
                        {
                            nhmFile.Directory.Create();
                        }

                        // Overwrites the SourceInfo history instead of appending to it, because an
                        // import starts a new model.
                        SetSourceInfo(ship, "Import " + dxfType.ToString() + " DXF file: " + filenameDXF);

                        // A zero result means the save failed. The import warnings are then
                        // cleared so that only the save error reaches the caller.
                        if (CmdHullAPI.SaveNHMFile(ship, nhmFile.FullName, errMsg) == 0)
                        {
                            msg.Clear();
                        }
                        msg.AppendLine(errMsg);
                    }
                }
                catch (Exception exp)
                {
                    // Walks the InnerException chain so the message from each nesting level is
                    // reported.
                    for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                    {
                        msg.AppendLine(lastExp.Message);
                    }
                }
                finally
                {
                    if (ship != IntPtr.Zero)
                    {
                        // The handle is freed even after an exception. Release errors are added to
                        // the returned message.
                        byte[] errMsg = new byte[500];
                        CmdHullAPI.DeleteShip(ship, errMsg);
                        msg.AppendLine(errMsg);
                    }
                }
            }
            // An empty message together with a missing output file means nothing worked and
            // nothing was reported, so a generic error is supplied. This can also happen when
            // ImportDXFFile returned Zero without writing any text.
            if (msg.IsEmpty && !File.Exists(nhmFile.FullName))
            {
                msg.AppendLine("Unknown error. Hull geometry file was not created.");
            }

            // An empty string means success. Any other text is an error or warning for the caller
            // to show.
            return msg.ToString();
        }

        /// <summary>
        /// Scale model in all directions.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="fX">Scaling factor in X direction. Use 1.0 for no scaling.</param>
        /// <param name="fY">Scaling factor in Y direction. Use 1.0 for no scaling.</param>
        /// <param name="fZ">Scaling factor in Z direction. Use 1.0 for no scaling.</param>
        /// <param name="errMsg">Return error message.</param>
        public static bool ScaleModel(string vesselID, double fX, double fY, double fZ, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return ScaleModel(f, fX, fY, fZ, out errMsg);
        }

        /// <summary>
        /// Scale model in all directions.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file</param>
        /// <param name="fX">Scaling factor in X direction. Use 1.0 for no scaling.</param>
        /// <param name="fY">Scaling factor in Y direction. Use 1.0 for no scaling.</param>
        /// <param name="fZ">Scaling factor in Z direction. Use 1.0 for no scaling.</param>
        /// <param name="errMsg">Return error message.</param>
        public static bool ScaleModel(FileInfo nhmFile, double fX, double fY, double fZ, out string errMsg)
        {
            // Errors are returned through errMsg and the bool. A missing or read-only file never
            // reaches the native library.
            errMsg = "";
            bool b = false;
            if (!nhmFile.Exists)
            {
                errMsg = "Hull geometry is not defined.";
                return false;
            }
            if (nhmFile.IsReadOnly)
            {
                errMsg = "Hull geometry is read only.";
                return false;
            }

            MessageBuilder msg = new MessageBuilder();
            IntPtr ship = IntPtr.Zero;
            lock (threadSafeLocker)
            {
                try
                {
                    byte[] errorMsgBytes = new byte[500];
                    ship = CmdHullAPI.OpenNHMFile(nhmFile.FullName, errorMsgBytes);
                    msg.AppendLine(errorMsgBytes);
                    // Any text left by OpenNHMFile is treated as failure, even if a handle came
                    // back. That handle is still freed in finally.
                    if (msg.IsEmpty)
                    {
                        errorMsgBytes = new byte[500];
                        if (CmdHullAPI.ScaleHullGeometry(ship, fX, fY, fZ, errorMsgBytes) == 0)
                        {
                            b = false;
                            msg.AppendLine("Fail to scale geometry. ");
                        }
                        else
                        {
                            // Appends the factors to the SourceInfo history before saving, so the
                            // record is written with the scaled geometry. The numbers use the
                            // current culture, so the decimal separator depends on the machine.
                            AppendSourceInfo(ship, "Scaled: fX=" + fX.ToString() + " fY=" + fY.ToString() + " fZ=" +
                                                   fZ.ToString());
                            errorMsgBytes = new byte[500];
                            if (CmdHullAPI.SaveNHMFile(ship, nhmFile.FullName, errorMsgBytes) == 0)
                            {
                                b = false;
                                msg.AppendLine("Fail to save geometry. ");
                            }
                            else
                            {
                                b = true;
                            }
                        }
                        // Holds text from whichever native call ran last: the scale call on
                        // failure, otherwise the save call.
                        msg.AppendLine(errorMsgBytes);
                    }
                }
                catch (Exception exp)
                {
                    for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                    {
                        msg.AppendLine(lastExp.Message);
                    }
                }
                finally
                {
                    if (ship != IntPtr.Zero)
                    {
                        byte[] errorMsgBytes = new byte[500];
                        CmdHullAPI.DeleteShip(ship, errorMsgBytes);
                        msg.AppendLine(errorMsgBytes);
                    }
                }
            }
            errMsg = msg.ToString();
            return b;
        }

        /// <summary>
        /// Move model in all directions.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="dX">Move model this amount in X direction.</param>
        /// <param name="dY">Move model this amount in Y direction.</param>
        /// <param name="dZ">Move model this amount in Z direction.</param>
        /// <param name="errMsg">Return error message.</param>
        public static bool MoveModel(string vesselID, double dX, double dY, double dZ, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return MoveModel(f, dX, dY, dZ, out errMsg);
        }

        /// <summary>
        /// Move model in all directions.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file</param>
        /// <param name="dX">Move model this amount in X direction.</param>
        /// <param name="dY">Move model this amount in Y direction.</param>
        /// <param name="dZ">Move model this amount in Z direction.</param>
        /// <param name="errMsg">Return error message.</param>
        public static bool MoveModel(FileInfo nhmFile, double dX, double dY, double dZ, out string errMsg)
        {
            errMsg = "";
            // Stays false unless both the move and the save succeed. A moved model that fails to
            // save is reported as a failure.
            bool b = false;
            if (!nhmFile.Exists)
            {
                errMsg = "Hull geometry is not defined.";
                return false;
            }

            if (nhmFile.IsReadOnly)
            {
                errMsg = "Hull geometry is read only.";
                return false;
            }

            MessageBuilder msg = new MessageBuilder();
            IntPtr ship = IntPtr.Zero;
            lock (threadSafeLocker)
            {
                try
                {
                    byte[] errorMsgBytes = new byte[500];
                    ship = CmdHullAPI.OpenNHMFile(nhmFile.FullName, errorMsgBytes);
                    msg.AppendLine(errorMsgBytes);
                    if (msg.IsEmpty)
                    {
                        errorMsgBytes = new byte[500];
                        if (CmdHullAPI.MoveHullGeometry(ship, dX, dY, dZ, errorMsgBytes) == 0)
                        {
                            b = false;
                            msg.AppendLine("Fail to move geometry. ");
                        }
                        else
                        {
                            AppendSourceInfo(ship, "Moved: dX=" + dX.ToString() + " dY=" + dY.ToString() + " dZ=" +
                                                   dZ.ToString());
                            errorMsgBytes = new byte[500];
                            if (CmdHullAPI.SaveNHMFile(ship, nhmFile.FullName, errorMsgBytes) == 0)
                            {
                                b = false;
                                msg.AppendLine("Fail to save geometry. ");
                            }
                            else
                            {
                                b = true;
                            }
                        }
                        msg.AppendLine(errorMsgBytes);
                    }
                }
                catch (Exception exp)
                {
                    for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                    {
                        msg.AppendLine(lastExp.Message);
                    }
                }
                finally
                {
                    if (ship != IntPtr.Zero)
                    {
                        byte[] errorMsgBytes = new byte[500];
                        CmdHullAPI.DeleteShip(ship, errorMsgBytes);
                        msg.AppendLine(errorMsgBytes);
                    }
                }
            }
            errMsg = msg.ToString();
            return b;
        }

        /// <summary>
        /// Mirror model in YZ plane.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="errMsg">Return error message.</param>
        public static bool MirrorYZModel(string vesselID, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return MirrorYZModel(f, out errMsg);
        }

        /// <summary>
        /// Mirror model in YZ plane.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file</param>
        /// <param name="errMsg">Return error message.</param>
        public static bool MirrorYZModel(FileInfo nhmFile, out string errMsg)
        {
            errMsg = "";
            bool b = false;
            if (!nhmFile.Exists)
            {
                errMsg = "Hull geometry is not defined.";
                return false;
            }
            if (nhmFile.IsReadOnly)
            {
                errMsg = "Hull geometry is read only.";
                return false;
            }

            MessageBuilder msg = new MessageBuilder();
            IntPtr ship = IntPtr.Zero;
            lock (threadSafeLocker)
            {
                try
                {
                    byte[] errorMsgBytes = new byte[500];
                    ship = CmdHullAPI.OpenNHMFile(nhmFile.FullName, errorMsgBytes);
                    msg.AppendLine(errorMsgBytes);
                    if (msg.IsEmpty)
                    {
                        errorMsgBytes = new byte[500];
                        if (CmdHullAPI.MirrorHullGeometryYZ(ship, errorMsgBytes) == 0)
                        {
                            b = false;
                            msg.AppendLine("Fail to mirror geometry. ");
                        }
                        else
                        {
                            // The history text says ZY plane while the operation is
                            // MirrorHullGeometryYZ. Both refer to the same call.
                            AppendSourceInfo(ship, "Mirrored ZY plane.");
                            errorMsgBytes = new byte[500];
                            if (CmdHullAPI.SaveNHMFile(ship, nhmFile.FullName, errorMsgBytes) == 0)
                            {
                                b = false;
                                msg.AppendLine("Fail to save geometry. ");
                            }
                            else
                            {
                                b = true;
                            }
                        }
                        msg.AppendLine(errorMsgBytes);
                    }
                }
                catch (Exception exp)
                {
                    for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                    {
                        msg.AppendLine(lastExp.Message);
                    }
                }
                finally
                {
                    if (ship != IntPtr.Zero)
                    {
                        byte[] errorMsgBytes = new byte[500];
                        CmdHullAPI.DeleteShip(ship, errorMsgBytes);
                        msg.AppendLine(errorMsgBytes);
                    }
                }
            }
            errMsg = msg.ToString();
            return b;
        }

        /// <summary>
        /// Get source information about hull model.
        /// </summary>
        /// <param name="vesselID">Vessel ID</param>
        /// <returns>String detailing hull source information.</returns>
        public static string GetSourceInfo(string vesselID)
        {
            return GetSourceInfo(GetGeometryFileInfo(vesselID));
        }

        /// <summary>
        /// Get source information about hull model.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file</param>
        /// <returns>String detailing hull source information.</returns>
        public static string GetSourceInfo(FileInfo nhmFile)
        {
            string s = "";
            // A missing file gives an empty string, the same as a file without a history, so
            // callers cannot tell these cases apart.
            if (!nhmFile.Exists)
            {
                return s;
            }

            MessageBuilder msg = new MessageBuilder();
            IntPtr ship = IntPtr.Zero;
            lock (threadSafeLocker)
            {
                try
                {
                    byte[] errorMsg = new byte[500];

                    ship = CmdHullAPI.OpenNHMFile(nhmFile.FullName, errorMsg);
                    msg.AppendLine(errorMsg);

                    if (msg.IsEmpty)
                    {
                        s = GetSourceInfo(ship);
                    }
                }
                catch
                {
                }
                finally
                {
                    if (ship != IntPtr.Zero)
                    {
                        byte[] errorMsg = new byte[500];
                        CmdHullAPI.DeleteShip(ship, errorMsg);
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Delete hull geometry file.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="force">True : delete even if read only. False : not allowed to delete if read only.</param>
        public static void Delete(string vesselID, bool force)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            if (f.Exists)
            {
                // Without force, f.Delete on a read-only file is left to the file system, which
                // refuses it and throws.
                if (f.IsReadOnly & force)
                {
                    f.IsReadOnly = false;
                }
                f.Delete();
            }
        }

        /// <summary>
        /// Get extent of hull geometry.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="minX">Minimum x value of hull geometry box</param>
        /// <param name="minY">Minimum y value of hull geometry box</param>
        /// <param name="minZ">Minimum z value of hull geometry box</param>
        /// <param name="maxX">Maximum x value of hull geometry box</param>
        /// <param name="maxY">Maximum y value of hull geometry box</param>
        /// <param name="maxZ">Maximum z value of hull geometry box</param>
        /// <param name="errMsg">Error message</param>
        public static bool GetBoundingBox(string vesselID,
                                           out double minX, out double minY, out double minZ,
                                           out double maxX, out double maxY, out double maxZ, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return GetBoundingBox(f, out minX, out minY, out minZ,
                                  out maxX, out maxY, out maxZ, out errMsg);
        }

        /// <summary>
        /// Get extent of hull geometry.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file</param>
        /// <param name="minX">Minimum x value of hull geometry box</param>
        /// <param name="minY">Minimum y value of hull geometry box</param>
        /// <param name="minZ">Minimum z value of hull geometry box</param>
        /// <param name="maxX">Maximum x value of hull geometry box</param>
        /// <param name="maxY">Maximum y value of hull geometry box</param>
        /// <param name="maxZ">Maximum z value of hull geometry box</param>
        /// <param name="errMsg">Error message</param>
        public static bool GetBoundingBox(FileInfo nhmFile,
                                           out double minX, out double minY, out double minZ,
                                           out double maxX, out double maxY, out double maxZ, out string errMsg)
        {
            errMsg = "";
            // All bounds start as NaN, so on any failure the outputs stay NaN rather than holding
            // partial values.
            minX = double.NaN;
            minY = double.NaN;
            minZ = double.NaN;
            maxX = double.NaN;
            maxY = double.NaN;
            maxZ = double.NaN;
            if (!nhmFile.Exists)
            {
                errMsg = "Hull geometry is not defined.";
                return false;
            }

            bool b = false;
            MessageBuilder msg = new MessageBuilder();
            IntPtr ship = IntPtr.Zero;
            lock (threadSafeLocker)
            {
                try
                {
                    byte[] errorMsgBytes = new byte[500];
                    ship = CmdHullAPI.OpenNHMFile(nhmFile.FullName, errorMsgBytes);
                    msg.AppendLine(errorMsgBytes);

                    if (msg.IsEmpty)
                    {
                        errorMsgBytes = new byte[500];
                        // The X bounds are read into temporaries because the library's X axis is
                        // flipped against this API; NXmlFile negates X in the same way.
                        double dummyX = double.NaN;
                        double dummyY = double.NaN;

                        if (CmdHullAPI.GetHullGeometryBoundingBox(ship, ref dummyX, ref minY, ref minZ,
                                                                    ref dummyY, ref maxY, ref maxZ, errorMsgBytes) == 0)
                        {
                            b = false;
                            msg.AppendLine("Fail to get boundary for geometry.");
                        }
                        else
                        {
                            // Both values are negated and reordered so that min is less than or
                            // equal to max. For example, a native x range of -120 to 5 becomes
                            // minX -5 and maxX 120. Y is not negated here, although NXmlFile
                            // negates Y in curve points.
                            minX = Math.Min(-dummyX, -dummyY);
                            maxX = Math.Max(-dummyX, -dummyY);
                            b = true;
                        }
                        msg.AppendLine(errorMsgBytes);
                    }
                }
                catch (Exception exp)
                {
                    for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                    {
                        msg.AppendLine(lastExp.Message);
                    }
                }
                finally
                {
                    if (ship != IntPtr.Zero)
                    {
                        byte[] errorMsgBytes = new byte[500];
                        CmdHullAPI.DeleteShip(ship, errorMsgBytes);
                        msg.AppendLine(errorMsgBytes);
                    }
                }
            }
            errMsg = msg.ToString();

            return b;
        }

        /// <summary>
        /// Create and return a section curve for a spesific x-value.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="xPosition">Longitudinal coordinate of intersection</param>
        /// <param name="errMsg">Error message.</param>
        /// <returns>A list of ordered points</returns>
        public static PolyLine3DList GetSection(string vesselID, double xPosition, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return GetSection(f, xPosition, out errMsg);
        }


        /// <summary>
        /// Create and return a section curve for a spesific x-value.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file.</param>
        /// <param name="xPosition">Longitudinal coordinate of intersection.</param>
        /// <param name="errMsg">Error message.</param>
        /// <returns>A list of ordered points</returns>
        public static PolyLine3DList GetSection(FileInfo nhmFile, double xPosition, out string errMsg)
        {
            // A section takes one argument, the x position.
            return GetIntersection(nhmFile, IntersectionType.Section, new double[] { xPosition }, out errMsg);
        }

        /// <summary>
        /// Create and return a waterline curve for a spesific z-value.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model</param>
        /// <param name="zPosition">Vertical coordinate of intersection the intersection.</param>
        /// <param name="limitXAft">No intersection points before or on specified length coordinate.</param>
        /// <param name="limitXFwd">No intersection points beyond or on specified length coordinate.</param>
        /// <param name="errMsg">Error message.</param>
        /// <returns>A list of ordered points</returns>
        public static PolyLine3DList GetWaterplate(string vesselID, double zPosition,
                                                  double limitXAft, double limitXFwd, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return GetWaterplate(f, zPosition, limitXAft, limitXFwd, out errMsg);
        }

        /// <summary>
        /// Create and return a waterline curve for a spesific z-value.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file</param>
        /// <param name="zPosition">Vertical coordinate of intersection the intersection.</param>
        /// <param name="limitXAft">No intersection points before or on specified length coordinate.</param>
        /// <param name="limitXFwd">No intersection points beyond or on specified length coordinate.</param>
        /// <param name="errMsg">Error message.</param>
        public static PolyLine3DList GetWaterplate(FileInfo nhmFile, double zPosition,
                                                  double limitXAft, double limitXFwd, out string errMsg)
        {
            // The argument order is position, then aft limit, then forward limit. GetIntersection
            // reads them in that order as args[0..2].
            return GetIntersection(nhmFile, IntersectionType.Waterline,
                                   new double[] { zPosition, limitXAft, limitXFwd }, out errMsg);
        }

        /// <summary>
        /// Create and return a buttock curve for a spesific y-value.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model.</param>
        /// <param name="yPosition">Transverse coordinate of the intersection.</param>
        /// <param name="limitXAft">No intersection points before or on specified length coordinate.</param>
        /// <param name="limitXFwd">No intersection points beyond or on specified length coordinate.</param>
        /// <param name="errMsg">Error message.</param>
        public static PolyLine3DList GetButtock(string vesselID,
                                               double yPosition, double limitXAft, double limitXFwd, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return GetButtock(f, yPosition, limitXAft, limitXFwd, out errMsg);
        }

        /// <summary>
        /// Create and return a buttock curve for a spesific y-value.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file.</param>
        /// <param name="yPosition">Transverse coordinate of the intersection.</param>
        /// <param name="limitXAft">No intersection points before or on specified length coordinate.</param>
        /// <param name="limitXFwd">No intersection points beyond or on specified length coordinate.</param>
        /// <param name="errMsg">Error message.</param>
        public static PolyLine3DList GetButtock(FileInfo nhmFile, double yPosition,
                                                  double limitXAft, double limitXFwd, out string errMsg)
        {
            return GetIntersection(nhmFile, IntersectionType.Buttock,
                                   new double[] { yPosition, limitXAft, limitXFwd }, out errMsg);
        }

        /// <summary>
        /// Create and return an arbitrary intersection curve for a spesific plane.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model.</param>
        /// <param name="p1x">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p1y">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p1z">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p2x">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p2y">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p2z">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p3x">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p3y">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p3z">Point (x,y,z) in intersecting plane.</param>
        /// <param name="limitXAft">No intersection points before or on specified length coordinate.</param>
        /// <param name="limitXFwd">No intersection points beyond or on specified length coordinate.</param>
        /// <param name="errMsg">Error message.</param>
        /// <returns>A list of ordered points</returns>
        public static PolyLine3DList GetPlane(string vesselID,
                                             double p1x, double p1y, double p1z,
                                             double p2x, double p2y, double p2z,
                                             double p3x, double p3y, double p3z,
                                             double limitXAft, double limitXFwd, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            return GetPlane(f, p1x, p1y, p1z, p2x, p2y, p2z, p3x, p3y, p3z, limitXAft, limitXFwd, out errMsg);
        }

        /// <summary>
        /// Create and return an arbitrary intersection curve for a spesific plane.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file.</param>
        /// <param name="p1x">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p1y">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p1z">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p2x">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p2y">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p2z">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p3x">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p3y">Point (x,y,z) in intersecting plane.</param>
        /// <param name="p3z">Point (x,y,z) in intersecting plane.</param>
        /// <param name="limitXAft">No intersection points before or on specified length coordinate.</param>
        /// <param name="limitXFwd">No intersection points beyond or on specified length coordinate.</param>
        /// <param name="errMsg">Error message.</param>
        /// <returns>A list of ordered points</returns>
        public static PolyLine3DList GetPlane(FileInfo nhmFile,
                                             double p1x, double p1y, double p1z,
                                             double p2x, double p2y, double p2z,
                                             double p3x, double p3y, double p3z,
                                             double limitXAft, double limitXFwd, out string errMsg)
        {
            // Eleven arguments: the three plane points as x,y,z triples, followed by the aft and
            // forward limits, matching args[0..10] in GetIntersection.
            return GetIntersection(nhmFile, IntersectionType.Plane,
                                   new double[] { p1x, p1y, p1z, p2x, p2y, p2z, p3x, p3y, p3z, limitXAft, limitXFwd },
                                   out errMsg);
        }

        /// <summary>
        /// Create and return an array of topside and bottomside deck curves.
        /// </summary>
        /// <param name="vesselID">Vessel containing hull model.</param>
        /// <param name="errMsg">Error message.</param>
        public static PolyLine3DList CreateDeckCornerCurves(string vesselID, out string errMsg)
        {
            FileInfo f = GetGeometryFileInfo(vesselID);
            // Deck corners take no arguments, so args is null and only the DeckCorner case may run
            // with it.
            return GetIntersection(f, IntersectionType.DeckCorner, null, out errMsg);
        }

        /// <summary>
        /// Create and return an array of topside and bottomside deck curves.
        /// </summary>
        /// <param name="nhmFile">Hull geometry (.nhm) file.</param>
        /// <param name="errMsg">Error message.</param>
        public static PolyLine3DList CreateDeckCornerCurves(FileInfo nhmFile, out string errMsg)
        {
            return GetIntersection(nhmFile, IntersectionType.DeckCorner, null, out errMsg);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Shared worker for all curve extractions. The native library writes the curve to a
        /// temporary XML file, which is read after the lock is released. Returns null when the file
        /// is missing or cannot be read; errMsg then explains why.
        /// </summary>
        private static PolyLine3DList GetIntersection(FileInfo fi,
                                                       IntersectionType inTyp, double[] args, out string errMsg)
        {
            errMsg = "";
            if (!fi.Exists)
            {
                errMsg = "Hull geometry is not defined.";
                return null;
            }

            MessageBuilder msg = new MessageBuilder();
            IntPtr ship = IntPtr.Zero;
            string xmlFileName = "";
            // Holds the cut position for the error text. It stays NaN for Plane and DeckCorner,
            // which have no single position, and the messages below then leave out the " at ..."
            // part.
            double myInfo = double.NaN;
            PolyLine3DList polylist = null;
            lock (threadSafeLocker)
            {
                try
                {
                    byte[] errMsgBytes = new byte[500];
                    ship = CmdHullAPI.OpenNHMFile(fi.FullName, errMsgBytes);
                    msg.AppendLine(errMsgBytes);

                    if (msg.IsEmpty)
                    {
                        // GetTempFileName creates an empty file, so a file of length zero later
                        // means the library wrote nothing.
                        xmlFileName = Path.GetTempFileName();
                        errMsgBytes = new byte[500];

                        switch (inTyp)
                        {
                            case IntersectionType.Section:
                                myInfo = args[0];
                                if (CmdHullAPI.CreateIntersectionSection(ship, args[0], xmlFileName, errMsgBytes) == 0)
                                {
                                    msg.AppendLine("Fail to extract section.");
                                }
                                break;
                            case IntersectionType.Buttock:
                                myInfo = args[0];
                                if (CmdHullAPI.CreateIntersectionButtock(ship, args[0], args[1], args[2],
                                                                         xmlFileName, errMsgBytes) == 0)
                                {
                                    msg.AppendLine("Fail to extract buttock.");
                                }
                                break;
                            case IntersectionType.Waterline:
                                myInfo = args[0];
                                if (CmdHullAPI.CreateIntersectionWaterline(ship, args[0], args[1], args[2],
                                                                           xmlFileName, errMsgBytes) == 0)
                                {
                                    msg.AppendLine("Fail to extract waterline.");
                                }
                                break;
                            case IntersectionType.Plane:
                                if (CmdHullAPI.CreateIntersectionPlane(ship, args[0], args[1], args[2],
                                                                      args[3], args[4], args[5],
                                                                      args[6], args[7], args[8],
                                                                      args[9], args[10], xmlFileName, errMsgBytes) == 0)
                                {
                                    msg.AppendLine("Fail to extract intersection plane.");
                                }
                                break;
                            case IntersectionType.DeckCorner:
                                if (CmdHullAPI.CreateDeckCornerCurves(ship, xmlFileName, errMsgBytes) == 0)
                                {
                                    msg.AppendLine("Fail to extract deck corners.");
                                }
                                break;
                            default:
                                // Raised only if a new IntersectionType is added without a case
                                // here. The general catch turns it into message text.
                                throw new ApplicationException(
                                    "Internal error. Intersection type not implemented.");
                        }
                        msg.AppendLine(errMsgBytes);
                    }
                }
                catch (AccessViolationException e)
                {
                    // Access violations from the native library are rethrown with the DLL name and
                    // are not turned into messages, because the process state can no longer be
                    // relied on.
                    throw new AccessViolationException(
                        "Critical error occured in program module CmdHullR.dll.", e);
                }
                catch (SEHException)
                {
                    if (double.IsNaN(myInfo))
                    {
                        msg.AppendLine("Exception occured in CmdHullR.dll when getting " +
                                        inTyp.ToString().ToLower() + ".");
                    }
                    else
                    {
                        msg.AppendLine("Exception occured in CmdHullR.dll when getting " +
                                        inTyp.ToString().ToLower() + " at " + myInfo.ToString() + ".");
                    }
                }
                catch (Exception exp)
                {
                    for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                    {
                        msg.AppendLine(lastExp.Message);
                    }
                }
                finally
                {
                    if (ship != IntPtr.Zero)
                    {
                        byte[] errMsgBytes = new byte[500];
                        CmdHullAPI.DeleteShip(ship, errMsgBytes);
                        msg.AppendLine(errMsgBytes);
                    }
                }
            }
            // Reading the XML file happens outside the lock, because this file belongs to this
            // call only.
            if (!string.IsNullOrEmpty(xmlFileName))
            {
                FileInfo fiXml = new FileInfo(xmlFileName);
                if (fiXml.Exists)
                {
                    if (fiXml.Length > 0)
                    {
                        try
                        {
                            polylist = NXmlFile.GetPolylineList(xmlFileName);
                            polylist.MiscA = inTyp.ToString();
                            // Reported as not found when there are no curves, or when the first
                            // curve has fewer than two points. The list is still returned in that
                            // case.
                            if (polylist.Count < 1 || polylist[0].Count < 2)
                            {
                                if (double.IsNaN(myInfo))
                                {
                                    msg.AppendLine("Intersection points for " +
                                                    inTyp.ToString().ToLower() + " not found.");
                                }
                                else
                                {
                                    msg.AppendLine("Intersection points for " + inTyp.ToString().ToLower() +
                                                    " at " + myInfo.ToString() + " not found.");
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            msg.AppendLine("Fail to retreive " + inTyp.ToString().ToLower() + " points.");
                            for (Exception lastExp = exp; lastExp != null; lastExp = lastExp.InnerException)
                            {
                                msg.AppendLine(lastExp.Message);
                            }
                        }
                    }
                    else if (msg.IsEmpty)
                    {
                        msg.AppendLine("Xml file was created but empty.");
                    }
                    try
                    {
                        // A copy of the result is kept in the temp folder under a fixed name for
                        // each type, and is overwritten on every call. Failures in the copy or the
                        // delete are ignored.
                        File.Copy(xmlFileName, Path.Combine(Path.GetTempPath(), "nhMELVENIX_" + inTyp.ToString() + ".xml"),
                                  true);
                        File.Delete(xmlFileName);
                    }
                    catch
                    {
                    }
                }
            }

            // A null result with no message would look like success to the caller, so a generic
            // error is added.
            if (polylist == null && msg.IsEmpty)
            {
                msg.AppendLine("Unable to read hull geometry.");
            }
            errMsg = msg.ToString();

            return polylist;
        }

        /// <param name="info">One single line</param>
        private static void SetSourceInfo(IntPtr ship, string info)
        {
            byte[] errMsg = new byte[500];

            if (string.IsNullOrEmpty(info))
            {
                // A null or empty info string clears the history and adds no timestamp.
                CmdHullAPI.SetAttribute(ship, "SourceInfo", "", errMsg);
            }
            else
            {
                CmdHullAPI.SetAttribute(ship, "SourceInfo",
                                        DateTime.Now.ToString(CultureInfo.InvariantCulture) +
                                        " - " +
                                        info,
                                        errMsg);
            }
        }

        /// <param name="info">One single line</param>
        private static void AppendSourceInfo(IntPtr ship, string info)
        {
            byte[] errMsg = new byte[500];

            if (!string.IsNullOrEmpty(info))
            {
                // The history is read into a buffer of 100000 bytes. Text is taken up to the first
                // zero byte.
                byte[] sourceInfo = new byte[100000];
                // If GetAttribute fails, nothing is appended and the new entry is lost without any
                // error.
                if (CmdHullAPI.GetAttribute(ship, "SourceInfo", sourceInfo, errMsg) != 0)
                {
                    StringBuilder sb = new StringBuilder();
                    bool bAddNL = true;
                    // Each byte becomes one char, so only single-byte text survives unchanged.
                    foreach (char lb in sourceInfo)
                    {
                        if (lb == 0)
                        {
                            break;
                        }
                        sb.Append(lb);
                        bAddNL = false;
                    }
                    // A line break is added only when there was earlier text, so the first entry
                    // does not start with an empty line.
                    if (!bAddNL)
                    {
                        sb.AppendLine("");
                    }
                    sb.Append(DateTime.Now.ToString(CultureInfo.InvariantCulture) + " - " + info);
                    CmdHullAPI.SetAttribute(ship, "SourceInfo", sb.ToString(), errMsg);
                }
            }
        }

        private static string GetSourceInfo(IntPtr ship)
        {
            byte[] errMsg = new byte[500];
            byte[] sourceInfo = new byte[100000];
            if (CmdHullAPI.GetAttribute(ship, "SourceInfo", sourceInfo, errMsg) != 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char lb in sourceInfo)
                {
                    if (lb == 0)
                    {
                        break;
                    }
                    sb.Append(lb);
                }
                return sb.ToString();
            }
            return "";
        }
        #endregion

        #region Internal classes, enumerations

        // Make sure call is made from a single thread until returned data is copied
        private static object threadSafeLocker = new object();

        /// <summary>
        /// Collects native and managed messages. Its emptiness is the success test used throughout
        /// this class.
        /// </summary>
        internal class MessageBuilder
        {
            private StringBuilder _sb = new StringBuilder();

            /// <summary>
            /// Add a string that may contain multiple pages ended with zero char
            /// </summary>
            public StringBuilder AppendLine(byte[] message)
            {
                if (message != null)
                {
                    bool bAddNL = true;
                    // Reads bytes up to the first zero and ends the line only when at least one
                    // char was added. An empty native buffer therefore leaves IsEmpty true.
                    foreach (char lb in message)
                    {
                        if (lb == 0)
                        {
                            break;
                        }
                        _sb.Append(lb);
                        bAddNL = false;
                    }
                    if (!bAddNL)
                    {
                        _sb.AppendLine("");
                    }
                }
                return _sb;
            }

            public StringBuilder AppendLine(string message)
            {
                // Null or empty strings are ignored so they cannot make the builder look
                // non-empty.
                if (!string.IsNullOrEmpty(message))
                {
                    _sb.AppendLine(message);
                }
                return _sb;
            }

            public bool IsEmpty
            {
                get { return (_sb.Length == 0); }
            }

            public void Clear()
            {
                _sb = new StringBuilder();
            }

            public override string ToString()
            {
                return _sb.ToString();
            }
        }

        public enum DxfFormat
        {
            Autoship = 1,
            Soldemex = 4,
            Hullform = 5,
            Microstation = 6
        };

        public enum DxfIncrementation
        {
            Forward = 0,
            Backward = 1
        };

        public enum DxfOrigoReference
        {
            FP = 0,
            AP = 1
        };

        public enum DxfUnits
        {
            Millimeters = 0,
            Meters = 1,
            Feet = 2
        };

        private enum IntersectionType
        {
            Section,
            Waterline,
            Buttock,
            Plane,
            DeckCorner
        };

        #endregion
    }
}
