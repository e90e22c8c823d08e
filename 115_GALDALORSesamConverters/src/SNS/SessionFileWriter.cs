/*
 * Writes groups as a session file of ga_group_create and ga_group_entity_add commands, framed by
 * '$#' header lines and sys_poll_option calls. For each group the entity text is ' Node' followed
 * by ids or 'a:b' ranges from the paired begin and end lists, then ' Element' in the same
 * notation. Long text is cut into 73-character chunks, each quoted and ended with '" // @' as a
 * continuation, and the last piece closes the command with '" )'. The long-name line ending '",
 * @' and the '// @' continuations are the markers SessionFileReader looks for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.Common.Services.Logging;

namespace GALDALOR.Sesam.Converters.SNS
{
    public class SessionFileWriter
    {
        /// <summary>
        /// Checks if there is any need to create Sessions file i.e. GROUPS are present.
        /// </summary>
        private bool HasGroups(List<Groups> groups)
        {
            return groups.Count > 0;
        }

        /// <summary>
        /// Returns false for an empty path and true without creating a file when there are no
        /// groups. An error outside the chunk writing is logged and makes the result false, while a
        /// failure inside one chunk is only logged and leaves the result unchanged.
        /// </summary>
        public bool WriteSessionFile(string strPath, List<Groups> groups, IProgressListener progressListener, LoggerBase logger)
        {
            bool result = true;

            if (string.IsNullOrEmpty(strPath))
            {
                return false;
            }

            if (HasGroups(groups))
            {
                progressListener.StartTask("Creating session file.", 100);

                // File.CreateText overwrites any existing file at the path.
                StreamWriter SW = File.CreateText(strPath);

                try
                {
                    // Header lines start with '$#', which SessionFileReader skips as comments.
                    SW.WriteLine("$# Session file " + strPath);
                    DateTime dtStart = DateTime.Now;
                    SW.WriteLine("$# started recording at " + dtStart.ToLongDateString() + "  " + dtStart.ToLongTimeString());
                    SW.WriteLine("$# NASTRAN Session input file created by the GALDALOR Sesam to Nastran converter");
                    SW.WriteLine("$# translator for MSC.Patran 2005 r2");
                    SW.WriteLine("sys_poll_option( 2 )");

                    foreach (var group in groups)
                    {
                        string strName = group.NAME;
                        SW.WriteLine("ga_group_create( \"" + strName + "\" )");

                        string strNodeEid;
                        // A trimmed name longer than 15 characters gets its own line ending in '",
                        // @', and the entity text starts empty. A shorter name opens the entity
                        // text, which then starts with 'g'; the 'g' checks below rely on this.
                        if (strName.Trim().Length > 15)
                        {
                            SW.WriteLine("ga_group_entity_add( \"" + strName.Trim() + "\",  @");
                            strNodeEid = "";
                        }
                        else
                        {
                            strNodeEid = "ga_group_entity_add( \"" + strName.Trim() + "\", \"";
                        }
                        // Node ranges pair NODE1 and NODE2 by index, so NODE2 needs at least as
                        // many entries as NODE1. Example: NODE1 {1, 10} and NODE2 {1, 20} give '
                        // Node 1 10:20'.
                        if (group.NODE1 != null && group.NODE1.Count > 0)
                        {
                            strNodeEid += " Node";
                            for (int jj = 0; jj < group.NODE1.Count; jj++)
                            {
                                int iNodeBegin = group.NODE1[jj];
                                int iNodeEnd = group.NODE2[jj];
                                if (iNodeBegin == iNodeEnd)
                                {
                                    strNodeEid = strNodeEid + " " + iNodeBegin;
                                }
                                else
                                {
                                    strNodeEid = strNodeEid + " " + iNodeBegin + ":" + iNodeEnd;
                                }
                            }
                        }

                        // Text is cut only while more than 76 characters remain, 73 at a time, so
                        // at most 76 characters are left for the final piece.
                        int iMaxCharPerLine = 73;
                        int iMaxChars = 76;
                        int iSpaceBegin = 0;
                        int k = 0;

                        int ilength = strNodeEid.Length;
                        while (ilength > iMaxChars)
                        {
                            ilength -= iMaxCharPerLine;
                            try
                            {
                                string strBegin = strNodeEid.Substring(k * iMaxCharPerLine + iSpaceBegin, iMaxCharPerLine);
                                // A first chunk starting with the command is already quoted up to
                                // the entity text, so it gets no leading quote and takes one extra
                                // character, and iSpaceBegin shifts later chunks by one. Example:
                                // 200 characters starting with 'g' give chunks of 74 and 73
                                // characters and a 53-character remainder.
                                if (k == 0 && strBegin.Substring(0, 1) == "g")
                                {
                                    iSpaceBegin = 1;
                                    ilength--;
                                    if (strNodeEid.Length < iMaxCharPerLine + iSpaceBegin)
                                    {
                                        iSpaceBegin = 0;
                                    }
                                    strBegin = strNodeEid.Substring(k * iMaxCharPerLine, iMaxCharPerLine + iSpaceBegin);
                                    SW.WriteLine(strBegin + "\" // @");
                                }
                                else
                                {
                                    // Every other chunk is wrapped in its own quotes before the
                                    // continuation marker.
                                    SW.WriteLine("\"" + strBegin + "\" // @");
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Error(null, "Failed to write nodes in session file : " + ex.Message);
                            }
                            k++;
                        }

                        // The unwritten tail of the node text, its last ilength characters, starts
                        // the element text, so both lists end up in one command.
                        string strStart = "";
                        try
                        {
                            if (ilength > 0)
                            {
                                strStart = strNodeEid.Substring(strNodeEid.Length - ilength);
                            }

                            // Element ranges follow the same rule from EID1 and EID2; e.g. EID1
                            // {5} with EID2 {9} adds ' Element 5:9'.
                            if (group.EID1.Count > 0)
                            {
                                strStart += " Element";
                                for (int ii = 0; ii < group.EID1.Count; ii++)
                                {
                                    int iEiBegin = group.EID1[ii];
                                    int iEiEnd = group.EID2[ii];
                                    if (iEiBegin == iEiEnd)
                                    {
                                        strStart = strStart + " " + iEiBegin.ToString();
                                    }
                                    else
                                    {
                                        strStart = strStart + " " + iEiBegin.ToString() + ":" + iEiEnd.ToString();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(null, "Failed to write elements to session file: " + ex.Message);
                        }

                        // The element text is chunked by the same rules after the offset and chunk
                        // counter are reset; its first chunk can again start with 'g' when the
                        // node text was short enough never to be split.
                        iSpaceBegin = 0;
                        ilength = strStart.Length;
                        k = 0;
                        while (ilength > iMaxChars)
                        {
                            ilength -= iMaxCharPerLine;
                            try
                            {
                                string strBegin = strStart.Substring(k * iMaxCharPerLine + iSpaceBegin, iMaxCharPerLine);
                                if (k == 0 && strBegin.Substring(0, 1) == "g")
                                {
                                    iSpaceBegin = 1;
                                    ilength--;
                                    if (strStart.Length < iMaxCharPerLine + iSpaceBegin)
                                    {
                                        iSpaceBegin = 0;
                                    }
                                    strBegin = strStart.Substring(k * iMaxCharPerLine, iMaxCharPerLine + iSpaceBegin);
                                    SW.WriteLine(strBegin + "\" // @");
                                }
                                else
                                {
                                    SW.WriteLine("\"" + strBegin + "\" // @");
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Error(null, "Failed to write elements to session file : " + ex.Message);
                            }
                            k++;
                        }

                        // The last piece closes the command with '" )' and gets an opening quote
                        // only when it is not the start of the command. Example: group A with node
                        // 1 writes ga_group_entity_add( "A", " Node 1" ).
                        if (ilength > 0)
                        {
                            try
                            {
                                string strBegin = strStart.Substring(strStart.Length - ilength);
                                if (strBegin.Substring(0, 1) != "g")
                                {
                                    SW.WriteLine("\"" + strBegin + "\" )");
                                }
                                else
                                {
                                    SW.WriteLine(strBegin + "\" )");
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Error(null, "Failed to write last element to session file: " + ex.Message);
                            }
                        }
                    }

                    // The task is finished before the trailing sys_poll_option and recording lines
                    // are written.
                    progressListener.FinishTask();

                    SW.WriteLine("sys_poll_option( 0 )");
                    SW.WriteLine("$# Session file " + strPath);
                    SW.WriteLine("$# stopped recording at " + DateTime.Now.ToLongDateString() + "  " + DateTime.Now.ToLongTimeString());
                }
                catch (Exception ex)
                {
                    logger.Error(null, "Writing Error when writing Session File: " + ex.Message);
                    result = false;
                }

                // The writer is closed both after success and after a logged failure.
                SW.Close();
            }

            return result;
        }
    }
}
