/*
 * Wraps a native Fortran solver library for torsional vibration calculations. The constructor
 * prepares the result folder. Execute then encodes the input path and result folder as integer
 * character arrays, maps the requested command to a code the native solver accepts, calls it and
 * reports whether its data check passed. ClearBinFiles deletes .bin and .log files from a result
 * folder, and two further native entry points are exposed directly for force and cylinder pressure
 * calculations.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public class Solver
    {
        #region Enumerations

        /// <summary>
        /// Values mirror the integer the native solver writes back: 0 means the input failed its
        /// data check.
        /// </summary>
        public enum DataCheckingResult : int
        {
            Incorrect = 0,
            Correct = 1,
        }

        /// <summary>
        /// Only codes 0 to 3 are sent to the native solver; Execute maps 4 and 5 down to 1 and 3.
        /// </summary>
        public enum CommandCode : int
        {
            DataChecking               = 0,
            FreeVibration              = 1,
            ForcedVibration            = 2,
            FreeAndForcedVibration     = 3,
            TimeDomainCalOnly          = 4,
            FreqDomainAndTimeDomainCal = 5,

        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new FileInfo on every read, so its state reflects the file system at that
        /// moment.
        /// </summary>
        public FileInfo InputFile
        {
            get { return new FileInfo(_inputFile); }
        }

        public DirectoryInfo ResultFolder
        {
            get { return new DirectoryInfo(_resultFolder); }
        }

        #endregion

        #region Fields
        readonly string _inputFile;
        readonly string _resultFolder;
        /// <summary>
        /// Written by Execute from the solver's output; stays at its default Incorrect until
        /// Execute completes a call.
        /// </summary>
        DataCheckingResult _dataCheckingResult;
        readonly CommandCode _commandCode;
        #endregion

        #region Constructors

        /// <summary>
        /// Creating a Solver has side effects: the result folder is created if absent and emptied
        /// of every file except the input file.
        /// </summary>
        public Solver(string inputFile, string resultFolder, CommandCode commandCode)
        {
            _inputFile = inputFile;
            _resultFolder = resultFolder;
            _commandCode = commandCode;

            //清除已存在的文件
            var dirInfo = new DirectoryInfo(_resultFolder);
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            // Only files directly in the folder are visited; subfolders and their contents are
            // left in place.
            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                try
                {
                    //将文件属性设为Normal
                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fileInfo.Attributes = FileAttributes.Normal;

                    // The comparison ignores case and uses the full path of the trimmed input, so
                    // an input file given as a relative path is kept as well.
                    if (fileInfo.FullName.ToUpper() != Path.GetFullPath(inputFile.Trim()).ToUpper())
                    {
                        // File.Delete throws on read-only files, so the attribute is reset just
                        // above before this call.
                        fileInfo.Delete();
                    }
                }
                catch
                {
                    // A file that cannot be cleared or deleted is skipped and the loop moves on to
                    // the next file.
                    ;
                }
            }
        }

        #endregion

        #region External Functions

        /// <summary>
        /// Fortran receives each string as one int per character plus a separate length, so no
        /// terminator is needed; passing the first element by ref hands over the start of the
        /// pinned array.
        /// </summary>
        [DllImport("galdalor.nauticus.nmcp.torsvib.fortransolver.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void FORTRANTVCSOLVER(ref int inputFileDirArray, ref int inputFileDirLen,
                                            ref int inputFileNameArray, ref int inputFileNameLen,
                                            ref int resultFileDirArray, ref int resultFileDirLen,
                                            ref int dataCheckingResult, ref int commandCode);
        #endregion

        #region Public Functions

        /// <summary>
        /// Returns true only when the native call completes and reports a correct data check;
        /// isException tells a native failure apart from rejected input data.
        /// </summary>
        public bool Execute(ref bool isException)
        {
            var dirInfo = Path.GetDirectoryName(_inputFile);
            var fileName = Path.GetFileName(_inputFile);

            // Path.GetDirectoryName gives null for a root-only path or a null input, and the call
            // is refused before anything is encoded.
            if (dirInfo == null || fileName == null)
                return false;

            var ax = new ASCIIEncoding();
            var inputFileArray = new int[fileName.Length];
            for (int i = 0; i < fileName.Length; i++)
            {
                // ASCIIEncoding turns any non-ASCII character into '?', so paths containing such
                // characters reach the solver altered, e.g. a directory like C:\Daten\Übung would
                // arrive as C:\Daten\?bung.
                inputFileArray[i] = ax.GetBytes(fileName)[i];
            }

            var inputFileDirArray = new int[dirInfo.Length];
            for (int i = 0; i < dirInfo.Length; i++)
            {
                inputFileDirArray[i] = ax.GetBytes(dirInfo)[i];
            }

            var resultFileDirArray = new int[_resultFolder.Length];
            for (int i = 0; i < _resultFolder.Length; i++)
            {
                resultFileDirArray[i] = ax.GetBytes(_resultFolder)[i];
            }

            // Lengths are counts of characters, which equal the array sizes because each character
            // became one int.
            int inputFileDirLength = inputFileDirArray.Length;
            int inputFileNameLength = inputFileArray.Length;
            int resultFileDirLength = resultFileDirArray.Length;
            int dataCheckResult = 0;
            int commandCode = (int) _commandCode;
            // The stored command is left as is and only the value sent is changed; for example
            // TimeDomainCalOnly (4) goes out as FreeVibration (1), and FreqDomainAndTimeDomainCal
            // (5) as FreeAndForcedVibration (3).
            if (_commandCode == CommandCode.TimeDomainCalOnly)
            {
                commandCode = (int) CommandCode.FreeVibration;
            }
            else if (_commandCode == CommandCode.FreqDomainAndTimeDomainCal)
            {
                commandCode = (int) CommandCode.FreeAndForcedVibration;
            }

            isException = false;
            try
            {
                FORTRANTVCSOLVER(ref inputFileDirArray[0], ref inputFileDirLength, 
                    ref inputFileArray[0], ref inputFileNameLength, 
                    ref resultFileDirArray[0], ref resultFileDirLength, 
                    ref dataCheckResult, ref commandCode);
            }
            catch
            {
                // Any exception from the native call counts as failure; no result is read and
                // _dataCheckingResult is left as it was.
                isException = true;
                return false;
            }

            _dataCheckingResult = (DataCheckingResult)dataCheckResult;
            // Only 0 counts as failure; any other value the solver writes back, even one outside
            // the enum, makes Execute return true.
            if (_dataCheckingResult == DataCheckingResult.Incorrect)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Matches extensions case-insensitively, so .BIN and .Log files are removed too; only the
        /// folder's top level is searched, and Directory.GetFiles throws if the folder does not
        /// exist.
        /// </summary>
        public static void ClearBinFiles(string resultFolder)
        {
            var files = Directory.GetFiles(resultFolder);
            foreach (string file in files)
            {
                if (System.IO.Path.GetExtension(file).ToLower() == ".bin" || System.IO.Path.GetExtension(file).ToLower() == ".log")
                {
                    // Clears the read-only attribute first so that the delete that follows can
                    // succeed.
                    FileVisitor.MakeFileWritable(file);
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// ATTENTION: 
        /// crankAngles,cylinderPressures and the output parameters are 1-based array，trasfered by ref
        /// </summary>
        /// <param name="massConnectingRod"></param>
        /// <param name="crankshaftMassCylinder"></param>
        /// <param name="chargeAirPressure"></param>
        /// <param name="pressureBelowPiston"></param>
        /// <param name="connectingRodRatio"></param>
        /// <param name="engineSpeed"></param>
        /// <param name="engineStroke"></param>
        /// <param name="cylinderDiameter"></param>
        /// <param name="totalCrankAngle"></param>
        /// <param name="crankAngles"></param>
        /// <param name="cylinderPressures"></param>
        /// <param name="tangentialForce"></param>
        /// <param name="tangentialMassForce"></param>
        /// <param name="tangentialGasForce"></param>
        /// <param name="radialForce"></param>
        /// <param name="radialMassForce"></param>
        /// <param name="radialGasForce"></param>
        [DllImport("galdalor.nauticus.nmcp.torsvib.fortransolver.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CALCULATETANGENTIALRADIALFORCE(
            ref Double massConnectingRod,
            ref Double crankshaftMassCylinder,
            ref Double chargeAirPressure,
            ref Double pressureBelowPiston,
            ref Double connectingRodRatio,
            ref Double engineSpeed,
            ref Double engineStroke,
            ref Double cylinderDiameter,
            ref Int32 totalCrankAngle,
            ref Double crankAngles,
            ref Double cylinderPressures,
            ref Double tangentialForce,
            ref Double tangentialMassForce,
            ref Double tangentialGasForce,
            ref Double radialForce,
            ref Double radialMassForce,
            ref Double radialGasForce
            );
        
        /// <summary>
        /// 根据freyssinet公式计算engineType=2的发动机激励数据
        /// </summary>
        /// <param name="powerMcr"></param>
        /// <param name="speedMcr"></param>
        /// <param name="compressionOnly"></param>
        /// <param name="strokes">二冲程：2，四冲程：4</param>
        /// <param name="cylDiameter"></param>
        /// <param name="strokeLength"></param>
        /// <param name="conrodRatio"></param>
        /// <param name="compRatio"></param>
        /// <param name="chargeairPressure"></param>
        /// <param name="chargeairTemperature"></param>
        /// <param name="speed"></param>
        /// <param name="power"></param>
        /// <param name="maxPressure">有效的单位为"bar"</param>
        /// <param name="compressionPressure">有效的单位为"bar"</param>
        /// <param name="compressionExponent"></param>
        /// <param name="expansionExponent"></param>
        /// <param name="thermalEfficiency"></param>
        /// <param name="mechanicalEfficiency"></param>
        /// <param name="formFactor"></param>
        /// <param name="angleIgnition"></param>
        /// <param name="angleEndOfCombustion"></param>
        /// <param name="angleExhaustStarts"></param>
        /// <param name="angleInletStart"></param>
        /// <param name="angleInletClose"></param>
        /// <param name="cylPressures"> array dimension 350</param>
        /// <param name="meanIndicatedPressure"> output value</param>
        [DllImport("galdalor.nauticus.nmcp.torsvib.fortransolver.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void THEORETICALCYLINDERPRESSURE(
            ref Double powerMcr,
            ref Double speedMcr,
            ref Boolean compressionOnly,
            ref Int32 strokes,
            ref Double cylDiameter,
            ref Double strokeLength,
            ref Double conrodRatio,
            ref Double compRatio,
            ref Double chargeairPressure,
            ref Double chargeairTemperature,
            ref Double speed,
            ref Double power,
            ref Double maxPressure,
            ref Double compressionPressure,
            ref Double compressionExponent,
            ref Double expansionExponent,
            ref Double thermalEfficiency,
            ref Double mechanicalEfficiency,
            ref Double formFactor,
            ref Double angleIgnition,
            ref Double angleEndOfCombustion,
            ref Double angleExhaustStarts,
            ref Double angleInletStart,
            ref Double angleInletClose,
            ref Double cylPressures,
            ref Double meanIndicatedPressure
            );

        #endregion
    }
}
