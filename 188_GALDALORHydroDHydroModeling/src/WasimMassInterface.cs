/*
 * Connects to the external wasim_mass executable and reads its point-mass text files.
 * GetMassMatrix writes a minimal namelist input file and starts the executable in that file's
 * folder, with arguments taken from the FEM model path. It polls until the process exits, then
 * reads a 36-value massmat entry back from the same input file. GetPointMassesFromWasimMassFile
 * reads a count line, a scale line and one line per point. Missing files, bad paths and malformed
 * content throw InvalidOperationException, and errors from double.Parse propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.IO;
using QuantityTypes;
using Process = System.Diagnostics.Process;

namespace GALDALOR.HydroD.HydroModeling
{
    public static class WasimMassInterface
    {
        public static MassMatrix GetMassMatrix(string model, string inputPath, Plane? plane)
        {
            // The executable is looked up under Components, relative to the running application's
            // directory.
            string executable = Path.Combine(ApplicationUtilities.GetExecutableDirectory(), @"Components\wasim_mass.EXE");
            if (!File.Exists(executable))
            {
                throw new InvalidOperationException("Executable not found: " + executable);
            }

            // SplitFemPath supplies the prefix and sub-model index that go into the command-line
            // arguments.
            if (!FemHelper.SplitFemPath(model, out var directory, out var prefix, out var subModelIndex))
            {
                throw new InvalidOperationException("Could not parse FEM file name: " + model);
            }

            // The input file is created or overwritten before each run, so content left from an
            // earlier run does not remain.
            using (StreamWriter writer = new StreamWriter(inputPath))
            {
                writer.WriteLine("&mass_inp");
                writer.WriteLine("nload1 = 0");
            }

            string input = Path.GetFileNameWithoutExtension(inputPath);
            string listing = Path.ChangeExtension(inputPath, ".LIS");
            // Deleting any old listing first ensures that a .LIS file found after the run comes
            // from this run.
            if (File.Exists(listing))
            {
                File.Delete(listing);
            }

            // Path.GetDirectoryName returns null for a root path. The process runs in this folder,
            // so the bare input name in the arguments resolves next to the input file.
            string? workingDirectory = Path.GetDirectoryName(inputPath);
            if (workingDirectory == null)
            {
                throw new InvalidOperationException("Invalid working directory: " + inputPath);
            }

            // Example: input file "mass.inp", sub-model index 1 and prefix "T" give "/input=mass
            // /read-superelement=1 /prefix=T".
            string arguments = $"/input={input} /read-superelement={subModelIndex} /prefix={prefix}";
            ProcessStartInfo processStartInfo = new ProcessStartInfo(executable, arguments)
            {
                WorkingDirectory = workingDirectory,
            };
            Process processWasim = Process.Start(processStartInfo);
            // This polls every 500 ms until the process exits. Whether the run succeeded is judged
            // only by the massmat entry read next.
            while (!processWasim.HasExited)
            {
                Thread.Sleep(500);
            }

            Namelist namelist = new Namelist();
            // The same inputPath is read back, so the result is expected to be written into the
            // input file during the run.
            using (FileStream fileStream = File.OpenRead(inputPath))
            {
                namelist.Load(fileStream);
            }

            string? stringMatrix = namelist.GetString("massmat", null);
            if (stringMatrix == null)
            {
                throw new InvalidOperationException("Invalid output mass matrix: " + inputPath);
            }

            String[] stringArray = Regex.Split(stringMatrix, @"\s+");
            // The matrix must split on whitespace into exactly 36 tokens; any other count throws.
            if (stringArray.Length != 36)
            {
                throw new InvalidOperationException("Invalid output mass matrix: " + inputPath);
            }

            double[,] matrix = new double[6, 6];
            for (int index = 0; index < stringArray.Length; ++index)
            {
                // The matrix is filled row by row: index 7 goes to row 1, column 1, and index 35
                // goes to row 5, column 5.
                matrix[index / 6, index % 6] = double.Parse(stringArray[index], CultureInfo.InvariantCulture);
            }

            return MassMatrix.FromMatrix(matrix);
        }

        public static IList<PointMass> GetPointMassesFromWasimMassFile(string inputPath, Mass massUnit, Length lengthUnit)
        {
            using(StreamReader reader = new StreamReader(inputPath))
            {
                // Lines are skipped until one parses as an integer, which becomes the point count.
                // If the end of the file is reached first, line is null.
                string? line = reader.ReadLine()?.Trim();
                int count = 0;
                while (line != null && !int.TryParse(line, out count))
                {
                    line = reader.ReadLine()?.Trim();
                }
                if(line == null)
                {
                    throw new InvalidOperationException("NPOINTS not found in file: " + inputPath);
                }
                // The count is used only as the initial list capacity.
                IList<PointMass> pointMasses = new List<PointMass>(count);
                line = reader.ReadLine()?.Trim();
                if(line == null)
                {
                    throw new InvalidOperationException("Scale factors not found in file: " + inputPath);
                }
                // A null separator splits on whitespace, and RemoveEmptyEntries drops runs of
                // spaces. The scale line gives the mass, X, Y and Z factors in that order, each
                // multiplied by the given unit.
                var lineSplit = line.Split((string[]?)null, StringSplitOptions.RemoveEmptyEntries);
                Mass scaleMass = double.Parse(lineSplit[0], CultureInfo.InvariantCulture) * massUnit;
                Length scaleX = double.Parse(lineSplit[1], CultureInfo.InvariantCulture) * lengthUnit;
                Length scaleY = double.Parse(lineSplit[2], CultureInfo.InvariantCulture) * lengthUnit;
                Length scaleZ = double.Parse(lineSplit[3], CultureInfo.InvariantCulture) * lengthUnit;
                // Exactly count point lines are read and any later lines are ignored. A file that
                // ends early throws, reporting the 1-based point number.
                for (int index = 0; index < count; ++index)
                {
                    line = reader.ReadLine()?.Trim();
                    if (line == null)
                    {
                        throw new InvalidOperationException($"Unexpected end of file at point {index + 1} of {count}: " + inputPath);
                    }
                    lineSplit = line.Split((string[]?)null, StringSplitOptions.RemoveEmptyEntries);
                    // Each point line is mass, X, Y, Z, multiplied by its scale. With units kg and
                    // m, the scale line "1000 1 1 1" and the point line "2 0.5 0 3" give 2000 kg
                    // at (0.5, 0, 3) m.
                    PointMass pointMass = new PointMass
                    {
                        Mass = double.Parse(lineSplit[0], CultureInfo.InvariantCulture) * scaleMass,
                        X = double.Parse(lineSplit[1], CultureInfo.InvariantCulture) * scaleX,
                        Y = double.Parse(lineSplit[2], CultureInfo.InvariantCulture) * scaleY,
                        Z = double.Parse(lineSplit[3], CultureInfo.InvariantCulture) * scaleZ,
                    };
                    pointMasses.Add(pointMass);
                }
                return pointMasses;
            }
        }
    }
}
