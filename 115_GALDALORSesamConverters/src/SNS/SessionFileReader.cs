/*
 * Reads a session file and rebuilds the Nastran model's group list from its ga_group_entity_add
 * commands. The group name is the text between the first two quotes of the command line. The
 * quoted entity text that follows is joined across continuation lines marked '// @'. That text is
 * stripped of quotes and markers and split on spaces. The words Node and Element choose which
 * paired begin and end lists receive the ids or 'a:b' ranges that follow, and MPC makes the ids
 * after it be ignored. Progress is reported as the percentage of file bytes read, and the listener
 * can cancel the read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Sesam.Converters.SNS.ProgressReporting;
using GALDALOR.Sesam.Converters.Common.Services.Logging;

namespace GALDALOR.Sesam.Converters.SNS
{
    public class SessionFileReader
    {
        /// <summary>
        /// Returns false when the file does not exist, on a read or parse error, or on
        /// cancellation, and true otherwise.
        /// </summary>
        public bool LoadSession(string strPath, IProgressListener oProgress, LoggerBase logger, NastranObjectModel nastran)
        {
            if (File.Exists(strPath) == false)
            {
                return false;
            }
            // Progress runs on a 0 to 100 scale to match the percentage computed below.
            oProgress.StartTask("Loading session.", 100);
            bool result = true;

            // Adds two per line for the line terminator, so the byte count and the percentage are
            // estimates.
            long fileProgress = 0;
            int numLinesRead = 0;

            string strLine = string.Empty;

            if (string.IsNullOrEmpty(strPath))
            {
                return true;
            }

            long fileSize = new FileInfo(strPath).Length;

            if (!File.Exists(strPath))
            {
                logger.Error(null, "Session File not found.");
                return false;
            }

            StreamReader SR = File.OpenText(strPath);

            // Existing groups are discarded before parsing, so a load replaces them, and a failed
            // or cancelled load keeps only the groups parsed so far.
            nastran._arGROUP.Clear();

            try
            {
                while (!SR.EndOfStream)
                {
                    strLine = SR.ReadLine();
                    if (strLine != null) fileProgress += strLine.Length + 2;
                    // Lines shorter than 8 characters are ignored; they still add to fileProgress
                    // but not to numLinesRead.
                    if (strLine.Length >= 8)
                    {
                        // A new group with empty lists is built for every qualifying line, but it
                        // is only stored when the line is an entity command.
                        NastranModel.Groups group = new NastranModel.Groups();
                        group.EID1 = new List<int>();
                        group.EID2 = new List<int>();
                        group.NODE1 = new List<int>();
                        group.NODE2 = new List<int>();

                        // Lines containing '$#' are comments; they do not advance numLinesRead or
                        // trigger a progress update.
                        if (strLine.IndexOf("$#") <= -1)
                        {
                            if (strLine.IndexOf("ga_group_entity_add") > -1)
                            {
                                string strLineNodeEid = "";
                                // The name lies between the first two double quotes, e.g.
                                // ga_group_entity_add( "Deck", " Node 1:5" ) gives Deck.
                                int iPos1 = strLine.IndexOf("\"");
                                int iPos2 = strLine.IndexOf("\"", iPos1 + 1);

                                group.NAME = strLine.Substring(iPos1 + 1, iPos2 - (iPos1 + 1));

                                // When the name is followed by '",  @' the entity text starts on
                                // the next line, so that line is read and the quote search starts
                                // from index 0 because iPos2 is set to -1.
                                if (strLine.IndexOf("\",  @") > -1)
                                {
                                    strLine = SR.ReadLine();
                                    iPos2 = -1;
                                }
                                // Drops everything up to and including the quote that opens the
                                // entity text.
                                iPos2 = strLine.IndexOf("\"", iPos2 + 1);
                                strLine = strLine.Substring(iPos2 + 1);

                                while (true)
                                {
                                    // A line containing '// @' after position 0 continues onto the
                                    // next line, and only its text before its last quote is kept;
                                    // the first line without the marker ends the list. If the file
                                    // ends inside the list, the null line throws and the catch
                                    // below reports it.
                                    if (strLine.IndexOf("// @") > 0)
                                    {
                                        iPos1 = strLine.LastIndexOf("\"");
                                        strLine = strLine.Substring(0, iPos1);
                                        strLineNodeEid += strLine;
                                    }
                                    else
                                    {
                                        strLineNodeEid += strLine;
                                        break;
                                    }
                                    strLine = SR.ReadLine();
                                }
                                // Removes quotes, continuation markers and the closing
                                // parenthesis, then shortens runs of spaces before the text is
                                // split on single spaces.
                                strLineNodeEid = strLineNodeEid.Replace("\"", "");
                                strLineNodeEid = strLineNodeEid.Replace("//", "");
                                strLineNodeEid = strLineNodeEid.Replace("@", "");
                                strLineNodeEid = strLineNodeEid.Replace(")", "");
                                strLineNodeEid = strLineNodeEid.Replace("   ", " ");
                                strLineNodeEid = strLineNodeEid.Replace("  ", " ");
                                strLineNodeEid = strLineNodeEid.Trim();

                                // Mode 0 ignores ids, 1 collects nodes, 2 collects elements, and
                                // -1 ignores ids after MPC; it starts at 0, so ids before any
                                // keyword are skipped.
                                int mode = 0;
                                while (true)
                                {
                                    // Takes the next space-separated token; when no space remains
                                    // the rest is the last token, and the loop ends once the
                                    // remainder is empty.
                                    iPos1 = strLineNodeEid.IndexOf(" ");
                                    string part;
                                    if (iPos1 < 0)
                                    {
                                        if (strLineNodeEid.Length > 0)
                                        {
                                            part = strLineNodeEid; strLineNodeEid = string.Empty;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        part = strLineNodeEid.Substring(0, iPos1);
                                        strLineNodeEid = strLineNodeEid.Substring(iPos1 + 1);
                                    }
                                    if (part == "Node")
                                    {
                                        mode = 1;
                                    }
                                    else if (part == "Element")
                                    {
                                        mode = 2;
                                    }
                                    else if (part == "MPC")
                                    {
                                        mode = -1;
                                    }
                                    else if (mode == 1)
                                    {
                                        int iNodeBegin = 0;
                                        int iNodeEnd = 0;

                                        // 'a:b' is stored as begin a and end b, and a single id n
                                        // as n to n. Example: '10:20' adds 10 to NODE1 and 20 to
                                        // NODE2. Non-numeric text makes Convert.ToInt32 throw,
                                        // which ends the whole load.
                                        iPos2 = part.IndexOf(":");
                                        if (iPos2 > -1)
                                        {
                                            iNodeBegin = Convert.ToInt32(part.Substring(0, iPos2));
                                            iNodeEnd = Convert.ToInt32(part.Substring(iPos2 + 1));
                                        }
                                        else
                                        {
                                            iNodeBegin = Convert.ToInt32(part);
                                            iNodeEnd = iNodeBegin;
                                        }
                                        group.NODE1.Add(iNodeBegin);
                                        group.NODE2.Add(iNodeEnd);
                                    }
                                    else if (mode == 2)
                                    {
                                        int iEiBegin = 0, iEiEnd = 0;

                                        // Elements follow the same range rule, filling EID1 and
                                        // EID2 together.
                                        iPos2 = part.IndexOf(":");
                                        if (iPos2 > -1)
                                        {
                                            iEiBegin = Convert.ToInt32(part.Substring(0, iPos2));
                                            iEiEnd = Convert.ToInt32(part.Substring(iPos2 + 1));
                                        }
                                        else
                                        {
                                            iEiBegin = Convert.ToInt32(part);
                                            iEiEnd = iEiBegin;
                                        }
                                        group.EID1.Add(iEiBegin);
                                        group.EID2.Add(iEiEnd);
                                    }
                                }

                                // The group is stored even if it collected no ids.
                                nastran._arGROUP.Add(group);
                            }
                            // Every tenth counted line, starting with the first because of the
                            // post-increment, reports the percentage read and checks for
                            // cancellation. Example: 5,000 of 20,000 bytes gives 25.
                            if (numLinesRead++ % 10 == 0)
                            {
                                long fileProgressPercent = 100 * fileProgress / fileSize;
                                oProgress.UpdateProgress((int)fileProgressPercent);
                                // Cancelling stops reading and returns false, keeping the groups
                                // already added.
                                if (oProgress.CancelRequested)
                                {
                                    result = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception, including a number parsing failure, is logged with the counted
                // line number and the current text and makes the method return false.
                logger.Error(null, "Reading Error reading Session file: " + numLinesRead + " : " + strLine + "\r\n");
                result = false;
            }

            // The reader is closed and FinishTask is called after success, error and cancellation
            // alike.
            SR.Close();

            oProgress.FinishTask();

            return result;
        }
    }
}
