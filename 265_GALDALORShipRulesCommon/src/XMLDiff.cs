/*
 * Compares two GRAPI ship-model XML files and writes each difference it finds as a plain-text line
 * in a log file. The constructor only stores the three paths. CheckDifferences opens the log,
 * loads both files into _GRAPIRoot1 and _GRAPIRoot2, and derives numeric tolerances in the first
 * file's model units. It then runs a fixed sequence of Check methods, each reading one kind of
 * entity from both roots, logging count differences, pairing every file-1 entity with a file-2
 * entity by a name, an ID or a position within tolerance, and comparing the paired attributes.
 * Except for support curves, pairing runs only from file 1 to file 2, so entities found only in
 * file 2 appear only through count lines.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GRAPI;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.ShipRules.Common
{
  /// <summary>
  /// One instance serves one comparison run. The paths, both loaded roots, the log writer and every
  /// tolerance are instance fields. The roots and tolerances hold useful values only after
  /// CheckDifferences has loaded the files and called SetTolerances. All private Check and lookup
  /// helpers read those fields rather than taking them as arguments.
  /// </summary>
  public class XMLDiff
  {
    /// <summary>
    /// Stores the paths and nothing else; no file is touched here. A missing XML file is therefore
    /// reported later, inside the log, by CheckDifferences. The document and root fields start as
    /// null, and LoadXML leaves them null when a file does not exist.
    /// </summary>
    public XMLDiff(string xmlFileName1,
                   string xmlFileName2,
                   string logFileName
                  )
    {
      _xmlFileName1 = xmlFileName1;
      _xmlFileName2 = xmlFileName2;
      _logFileName = logFileName;
      _GRAPIDoc1 = null;
      _GRAPIDoc2 = null;
      _GRAPIRoot1 = null;
      _GRAPIRoot2 = null;
    }

    /// <summary>
    /// Runs one complete comparison and always ends by closing the log on the normal paths. The log
    /// is opened first so that load failures can be written to it. Both loads are attempted even
    /// when the first fails, so each missing file gets its own line before the method gives up.
    /// </summary>
    public void CheckDifferences()
    {
      bool doCheck = true;
      LogFileOpen();
      // LoadXML fills the document and root fields through ref, so after this call _GRAPIRoot1 is
      // either the first GRAPI3 element of file 1 or still null.
      if (!LoadXML(_xmlFileName1, ref _GRAPIDoc1, ref _GRAPIRoot1))
      {
        doCheck = false;
        LogFileText("Was not able to load XML file: " + _xmlFileName1);
      }
      if (!LoadXML(_xmlFileName2, ref _GRAPIDoc2, ref _GRAPIRoot2))
      {
        doCheck = false;
        LogFileText("Was not able to load XML file: " + _xmlFileName2);
      }
      // With either file missing, no check runs at all. The log must be closed here because the
      // try block and the closing call after it are skipped by this return.
      if (!doCheck)
      {
        LogFileClose();
        return;
      }
      // Each check reads both roots independently, so this order only decides the order of lines
      // in the log. An exception thrown by any check ends the run at that point, and the checks
      // after it are not executed.
      try
      {
        // Tolerances are taken from file 1's unit settings only, and both files are compared in
        // those units. This call must come before every check, because all of them read the _tol
        // fields, which are zero until set.
        SetTolerances(_GRAPIRoot1);
        CheckCompartments();
        CheckPlates();
        CheckStiffeners();
        CheckLoads();
        CheckSets();
        CheckSlicer();
        CheckSupportRigidLinks();
        CheckSupportCurves();
        CheckSupportPoints();
        CheckHglaSettings();
        CheckEndBeamMaterial();
        CheckEndBeamSection();
        CheckEndBeams();
      }
      catch (Exception exc)
      {
        // The exception message, and one level of inner exception message, are written to the log
        // instead of being rethrown. The caller sees a normal return and learns of the failure
        // only by reading the log.
        LogFileText(exc.Message);
        if (exc.InnerException != null)
          LogFileText(exc.InnerException.Message);
      }
      // Reached both after all checks succeed and after a caught exception, so buffered log lines
      // are flushed and the file is closed in either case.
      LogFileClose();
    }

    /// <summary>
    /// Starts every tolerance from a fixed value written in newtons, metres, seconds and radians,
    /// then converts it into the units named under Admin/Units/ModelUnits of the given root.
    /// Comparisons then use thresholds in the same units as the values stored in the file. With a
    /// null root the SI values are kept as they are, without conversion.
    /// </summary>
    private void SetTolerances(GRAPIType GRAPIRoot)
    {
      _tolDistance = 0.001;
      _tolPressure = 0.001;
      _tolForce = 0.001;
      _tolMoment = 0.001;
      _tolDensity = 0.001;
      _tolVolume = 0.001;
      // The pressure-function tolerance of 0.01 is looser than the others. Corrosion addition,
      // gravity, intensity and angle use 0.000001. These are SI base values; the conversion calls
      // below replace them.
      _tolPressureFunction = 0.01;
      _tolCorrAdd = 0.000001;
      _tolGravity = 0.000001;
      _tolIntensity = 0.000001;
      _tolAngle = 0.000001;
      if (GRAPIRoot == null)
        return;
      // Source units are fixed at SI because the literals above are in SI. The targets start at
      // the same SI units, so a file with no unit settings, or with unit strings that match none
      // of the cases below, converts each tolerance from a unit to itself and keeps its value.
      ForceUnit sourceForceUnit = ForceUnit.N;
      LengthUnit sourceLengthUnit = LengthUnit.m;
      TimeUnit sourceTimeUnit = TimeUnit.s;
      AngleUnit sourceAngleUnit = AngleUnit.rad;
      ForceUnit targetForceUnit = ForceUnit.N;
      LengthUnit targetLengthUnit = LengthUnit.m;
      TimeUnit targetTimeUnit = TimeUnit.s;
      AngleUnit targetAngleUnit = AngleUnit.rad;
      // Each of the Admin, Units and ModelUnits levels is checked for presence and a non-zero
      // count before being read. Only the first element at each level is used, and later elements
      // are ignored.
      if ((GRAPIRoot.Admin != null) &&
          GRAPIRoot.Admin.Exists &&
          (GRAPIRoot.Admin.Count > 0)
         )
      {
        AdminType admin = GRAPIRoot.Admin.First;
        if ((admin.Units != null) &&
            admin.Units.Exists &&
            (admin.Units.Count > 0)
           )
        {
          UnitsType units = admin.Units.First;
          if ((units.ModelUnits != null) &&
              units.ModelUnits.Exists &&
              (units.ModelUnits.Count > 0)
             )
          {
            ModelUnitsType modelUnits = units.ModelUnits.First;
            // Each unit attribute is optional and handled on its own, so a file may set only the
            // length unit and keep SI for force, angle and time.
            if (modelUnits.length != null)
            {
              // Matching is exact and case-sensitive: "MM" or " mm" matches nothing and leaves the
              // length unit at metres. The string "in" maps to the enum member named inc. Example:
              // length "mm" sets targetLengthUnit to mm, and every length-based tolerance below is
              // converted from metres into millimetres.
              if (modelUnits.length.Value.Equals("mm"))
                targetLengthUnit = LengthUnit.mm;
              else if (modelUnits.length.Value.Equals("cm"))
                targetLengthUnit = LengthUnit.cm;
              else if (modelUnits.length.Value.Equals("dm"))
                targetLengthUnit = LengthUnit.dm;
              else if (modelUnits.length.Value.Equals("m"))
                targetLengthUnit = LengthUnit.m;
              else if (modelUnits.length.Value.Equals("in"))
                targetLengthUnit = LengthUnit.inc;
              else if (modelUnits.length.Value.Equals("ft"))
                targetLengthUnit = LengthUnit.ft;
            }
            // Force strings follow the same exact matching. An unrecognised value such as "kn"
            // keeps newtons as the target force unit.
            if (modelUnits.force != null)
            {
              if (modelUnits.force.Value.Equals("N"))
                targetForceUnit = ForceUnit.N;
              else if (modelUnits.force.Value.Equals("kN"))
                targetForceUnit = ForceUnit.kN;
              else if (modelUnits.force.Value.Equals("MN"))
                targetForceUnit = ForceUnit.MN;
              else if (modelUnits.force.Value.Equals("kgf"))
                targetForceUnit = ForceUnit.kgf;
              else if (modelUnits.force.Value.Equals("kipf"))
                targetForceUnit = ForceUnit.kipf;
              else if (modelUnits.force.Value.Equals("lbf"))
                targetForceUnit = ForceUnit.lbf;
            }
            // Only "deg" and "rad" are recognised. The angle unit affects _tolAngle alone, which
            // applies to angle of repose and to the two liquid-cargo angle values.
            if (modelUnits.angle != null)
            {
              if (modelUnits.angle.Value.Equals("deg"))
                targetAngleUnit = AngleUnit.deg;
              else if (modelUnits.angle.Value.Equals("rad"))
                targetAngleUnit = AngleUnit.rad;
            }
            // The time unit only enters the density and acceleration conversions below. With "min"
            // or "hr" the gravity and density tolerances change, while the distance and force
            // tolerances do not.
            if (modelUnits.time != null)
            {
              if (modelUnits.time.Value.Equals("s"))
                targetTimeUnit = TimeUnit.s;
              else if (modelUnits.time.Value.Equals("min"))
                targetTimeUnit = TimeUnit.min;
              else if (modelUnits.time.Value.Equals("hr"))
                targetTimeUnit = TimeUnit.hr;
            }
          }
        }
      }
      // The distance tolerance governs every position match in the class: compartment points,
      // pressure points, load positions, slicer points, planes and support points. It is converted
      // from metres into the model's length unit, so one setting controls how close two positions
      // must be to pair.
      _tolDistance = UnitConverter.ConvertLength(
                       _tolDistance,
                       sourceLengthUnit,
                       targetLengthUnit
                     );

      // Pressure depends on both force and length units, so both pairs are passed. _tolPressure is
      // used for sea pressures, liquid grid pressures and surface-load vertex pressures, and for
      // the K4 term when pairing shear tractions.
      _tolPressure = UnitConverter.ConvertPressure(
                       _tolPressure,
                       sourceLengthUnit,
                       sourceForceUnit,
                       targetLengthUnit,
                       targetForceUnit
                     );

      // _tolForce is used for point-load force vectors, target Fy and Fz and the F_c value of tank
      // target entries. The conversion needs only the force units.
      _tolForce = UnitConverter.ConvertForce(
                    _tolForce,
                    sourceForceUnit,
                    targetForceUnit
                  );

      // _tolMoment is used for point-load moment vectors, target My and Mz and the x_bhd attribute
      // of tank target entries.
      _tolMoment = UnitConverter.ConvertMoment(
                     _tolMoment,
                     sourceLengthUnit,
                     sourceForceUnit,
                     targetLengthUnit,
                     targetForceUnit
                   );

      // The density conversion takes force, time and length units, in that order for both source
      // and target. This differs from the pressure call above, which takes length before force, so
      // argument order matters when editing these calls.
      _tolDensity = UnitConverter.ConvertDensity(
                      _tolDensity,
                      sourceForceUnit,
                      sourceTimeUnit,
                      sourceLengthUnit,
                      targetForceUnit,
                      targetTimeUnit,
                      targetLengthUnit
                    );

      // _tolVolume is used only for the dry bulk cargo volume of dry cargo loads.
      _tolVolume = UnitConverter.ConvertVolume(
                     _tolVolume,
                     sourceLengthUnit,
                     targetLengthUnit
                   );

      // This tolerance is used for the K1 to K4 coefficients in GetNormalPressureInArray, and for
      // K1 to K3 in GetTractionLoadInArray.
      _tolPressureFunction = UnitConverter.
                               ConvertPressureFactor(
                                 _tolPressureFunction,
                                 sourceLengthUnit,
                                 sourceForceUnit, 
                                 targetLengthUnit,
                                 targetForceUnit
                               );

      // Corrosion addition is converted as a length, following the same conversion as _tolDistance
      // but from a much smaller base of 0.000001.
      _tolCorrAdd = UnitConverter.ConvertLength(
                      _tolCorrAdd,
                      sourceLengthUnit,
                      targetLengthUnit
                    );

      // Gravity is compared as the distance between two acceleration vectors, which is why length
      // and time units are both passed.
      _tolGravity = UnitConverter.ConvertAcceleration(
                      _tolGravity,
                      sourceLengthUnit,
                      sourceTimeUnit,
                      targetLengthUnit,
                      targetTimeUnit
                    );

      // Line-load intensities are force per length, so both force and length units take part in
      // this conversion.
      _tolIntensity = UnitConverter.ConvertForcePerLength(
                        _tolIntensity,
                        sourceForceUnit,
                        sourceLengthUnit,
                        targetForceUnit,
                        targetLengthUnit
                      );

      // After this call every _tol field is in model units, and the Check methods may read them.
      _tolAngle = UnitConverter.ConvertAngle(
                    _tolAngle,
                    sourceAngleUnit,
                    targetAngleUnit
                  );
    }

    /// <summary>
    /// Creating the writer with append set to false replaces any existing log at that path. This
    /// must run before LogFileText, or nothing is written.
    /// </summary>
    private void LogFileOpen()
    {
      _logFile = new StreamWriter(_logFileName, false);
    }
    /// <summary>
    /// Text is dropped without error while the writer is null, so a call made before LogFileOpen
    /// has no effect.
    /// </summary>
    private void LogFileText(string text)
    {
      if (_logFile == null)
        return;
      // Each call writes exactly one line. Every message in the class is built as a single string
      // first, so one difference produces one log line.
      _logFile.WriteLine(text);
    }
    /// <summary>
    /// Closing flushes buffered lines to disk. CheckDifferences calls this once, at the end of the
    /// run or when loading fails.
    /// </summary>
    private void LogFileClose()
    {
      if (_logFile != null)
        _logFile.Close();
    }

    /// <summary>
    /// Returns false only when the path does not exist, and then leaves both ref arguments
    /// untouched, so they keep the null set by the constructor. A file that exists is parsed by
    /// GRAPI2.LoadFromFile. Because CheckDifferences calls this before its try block, an exception
    /// thrown while parsing leaves this method and CheckDifferences without being written to the
    /// log.
    /// </summary>
    private static bool LoadXML(string fileName,
                                ref GRAPI2 GRAPIDoc,
                                ref GRAPIType GRAPIRoot
                               )
    {
      bool ret = false;
      if (File.Exists(fileName))
      {
        GRAPIDoc = GRAPI2.LoadFromFile(fileName);
        // Only the first GRAPI3 element of the document becomes the root that every check reads.
        GRAPIRoot = GRAPIDoc.GRAPI3.First;
        ret = true;
      }
      return ret;
    }

    /// <summary>
    /// Pairs compartments by their point-in-compartment position rather than by name. A renamed
    /// compartment at the same place is therefore still paired, and CheckCompartmentAttributes then
    /// reports the name difference.
    /// </summary>
    private void CheckCompartments()
    {
      List<CompartmentType> compartments1 = new List<CompartmentType>();
      List<CompartmentType> compartments2 = new List<CompartmentType>();
      GetCompartments(_GRAPIRoot1, compartments1);
      GetCompartments(_GRAPIRoot2, compartments2);
      // The count line is written, but pairing still runs for every file-1 compartment, so each
      // one missing from file 2 also gets its own line. Compartments present only in file 2 are
      // visible only through this count line.
      if (compartments1.Count != compartments2.Count)
      {
        LogFileText("Number of compartments are different (" +
                    compartments1.Count.ToString() + "," +
                    compartments2.Count.ToString() + ")"
                   );
      }
      foreach (CompartmentType comp in compartments1)
      {
        // A null result means no file-2 compartment point lies within _tolDistance, or that the
        // file-1 compartment has no point at all.
        CompartmentType compart = GetCompartmentInArray(comp, compartments2);
        if (compart == null)
        {
          string text = "Compartment " + GetCompartmentName(comp) +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckCompartmentAttributes(comp, compart);
        }
      }
    }
    /// <summary>
    /// Compares the compartment names only, since the pairing was done by position. A missing name
    /// reads as an empty string, so two unnamed compartments compare equal.
    /// </summary>
    private void CheckCompartmentAttributes(CompartmentType compartment1,
                                            CompartmentType compartment2
                                           )
    {
      if (compartment1 == null)
        return;
      if (compartment2 == null)
        return;
      string comp1Name = GetCompartmentName(compartment1);
      string comp2Name = GetCompartmentName(compartment2);
      if (comp1Name != comp2Name)
      {
        string text = "Compartment names are different (" +
                      comp1Name + "," + comp2Name + ")";
        LogFileText(text);
      }
    }
    /// <summary>
    /// Appends to the caller's list and never clears it, so the caller must pass an empty list.
    /// Only the first System2 element and its first Compartments element are read. A null root or
    /// null list leaves the list unchanged.
    /// </summary>
    private static void GetCompartments(GRAPIType GRAPIRoot,
                                        List<CompartmentType> compartments
                                       )
    {
      if (GRAPIRoot == null)
        return;
      if (compartments == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Compartments != null &&
            system.Compartments.Count > 0
           )
        {
          CompartmentsType compartsType = system.Compartments.First;
          if (compartsType.Compartment != null &&
              compartsType.Compartment.Count > 0
             )
          {
            // The count is read once before the loop, and At(i) returns the elements in document
            // order. The order of the list therefore follows the file.
            int count = compartsType.Compartment.Count;
            for (int i = 0; i < count; i++)
              compartments.Add(compartsType.Compartment.At(i));
          }
        }
      }
    }

    /// <summary>
    /// Returns the first compartment whose point lies strictly closer than _tolDistance to the
    /// reference point. With the unconverted tolerance of 0.001, (1,2,3) and (1,2,3.0005) pair,
    /// while (1,2,3.002) does not. A reference without a point returns null, so it is reported as
    /// not found even when file 2 holds an identical compartment.
    /// </summary>
    private CompartmentType GetCompartmentInArray(
                              CompartmentType refComp,
                              List<CompartmentType> compartments
                            )
    {
      if (refComp == null)
        return null;
      if (compartments == null ||
          compartments.Count <= 0
         )
        return null;
      Vector refPos = GetCompartmentPointInTank(refComp);
      if (refPos == null)
        return null;
      CompartmentType compart = null;
      // The loop stops at the first match. When two file-2 compartments lie within tolerance of
      // the reference, the earlier one in document order is always chosen.
      for (int i = 0; (i < compartments.Count) && (compart == null); i++)
      {
        CompartmentType comp = compartments[i];
        Vector pos = GetCompartmentPointInTank(comp);
        // Candidates without a point are skipped, and the search continues with the next
        // compartment.
        if (pos == null)
          continue;
        if (pos.distance(refPos) < _tolDistance)
          compart = comp;
      }
      return compart;
    }

    /// <summary>
    /// Reads the first PointInCompartment entry and builds a Vector from its X, Y and Z values. The
    /// coordinates are read through Value without a separate existence check. Returns null when the
    /// compartment is null or has no point.
    /// </summary>
    private static Vector GetCompartmentPointInTank(
                            CompartmentType compartment
                          )
    {
      if (compartment == null)
        return null;
      Vector ret = null;
      if (compartment.PointInCompartment != null &&
          compartment.PointInCompartment.Count > 0
         )
      {
        PointType p = compartment.PointInCompartment.First;
        if (p != null)
          ret = new Vector(p.X.Value, p.Y.Value, p.Z.Value);
      }
      return ret;
    }
    /// <summary>
    /// Public and static, so other code can label compartments the same way. Returns an empty
    /// string, never null, for a null compartment or one without a name, so the result can be
    /// concatenated into messages directly.
    /// </summary>
    public static string GetCompartmentName(CompartmentType compartment)
    {
      string ret = "";
      if (compartment == null)
        return ret;
      if (compartment.CompartmentName != null &&
          compartment.CompartmentName.Exists()
         )
        ret = compartment.CompartmentName.Value;
      return ret;
    }

    /// <summary>
    /// Checks plates in two groups: first the plates owned by each paired compartment, then the
    /// plates held directly under the system. File-1 compartments without a position match in file
    /// 2 are skipped here, since CheckCompartments has already reported them.
    /// </summary>
    private void CheckPlates()
    {
      List<PlatesType> plates1 = new List<PlatesType>();
      List<PlatesType> plates2 = new List<PlatesType>();
      List<CompartmentType> compartments1 =
                                      new List<CompartmentType>();
      List<CompartmentType> compartments2 =
                                      new List<CompartmentType>();
      GetCompartments(_GRAPIRoot1, compartments1);
      GetCompartments(_GRAPIRoot2, compartments2);
      foreach (CompartmentType comp1 in compartments1)
      {
        CompartmentType comp2 = GetCompartmentInArray(comp1, compartments2);
        if (comp2 != null)
        {
          // The two plate lists are reused for every compartment pair and must be cleared each
          // time. Otherwise the plates of earlier compartments would be counted and matched again.
          plates1.Clear();
          plates2.Clear();
          GetCompartmentPlates(comp1, plates1);
          GetCompartmentPlates(comp2, plates2);
          if (plates1.Count != plates2.Count)
          {
            string text = "Number of plates in compartment " +
                          GetCompartmentName(comp1) +
                          " is different (" +
                          plates1.Count.ToString() +
                          "," +
                          plates2.Count.ToString() +
                          ")";
            LogFileText(text);
          }
          foreach (PlatesType plate1 in plates1)
          {
            // Plates are paired by PlateID only within the same compartment pair. A plate moved to
            // another compartment therefore shows as missing from this compartment.
            PlatesType plate2 = GetPlateInArray(plate1, plates2);
            if (plate2 == null)
            {
              string text = GetPlateID(plate1) +
                            " in compartment " + GetCompartmentName(comp1) +
                            " was not found in XML file 2";
              LogFileText(text);
            }
            else
            {
              CheckPlateAttributes(plate1, plate2);
            }
          }
        }
      }

      // Cleared again before the system-level pass, so that plates of the last compartment pair
      // are not mixed into the count below.
      plates1.Clear();
      plates2.Clear();
      GetPlatesNotIncludedInCompartment(_GRAPIRoot1, plates1);
      GetPlatesNotIncludedInCompartment(_GRAPIRoot2, plates2);
      if (plates1.Count != plates2.Count)
      {
        string text = "Number of plates not included in any compartments" +
                      " is different (" +
                      plates1.Count.ToString() +
                      "," +
                      plates2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      // System-level plates are paired by PlateID across the whole system list, and their messages
      // omit a compartment name.
      foreach (PlatesType plate1 in plates1)
      {
        PlatesType plate2 = GetPlateInArray(plate1, plates2);
        if (plate2 == null)
        {
          string text = GetPlateID(plate1) + " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckPlateAttributes(plate1, plate2);
        }
      }
    }
    /// <summary>
    /// Compares three attributes of one plate pair: structure type exactly, corrosion addition
    /// within _tolCorrAdd, and wet surface as an exact string. Absent values read as 0, 0.0 and an
    /// empty string, so an absent value and an explicit zero or empty value compare equal.
    /// </summary>
    private void CheckPlateAttributes(PlatesType plate1, PlatesType plate2)
    {
      if (plate1 == null)
        return;
      if (plate2 == null)
        return;
      int strType1 = GetPlateStructureType(plate1);
      int strType2 = GetPlateStructureType(plate2);
      if (strType1 != strType2)
      {
        string text = "Structure type is different for plate " +
                      GetPlateID(plate1) +
                      " (" +
                      strType1.ToString() + "," + strType2.ToString() +
                      ")";
        LogFileText(text);
      }
      double corrAdd1 = GetPlateCorrosionAddition(plate1);
      double corrAdd2 = GetPlateCorrosionAddition(plate2);
      // The test is strictly greater than the tolerance: a difference exactly equal to _tolCorrAdd
      // is not reported. Example with the SI tolerance: 0.002 and 0.0025 differ by 0.0005, which
      // is larger than 0.000001, so the line is written.
      if (Math.Abs(corrAdd1 - corrAdd2) > _tolCorrAdd)
      {
        string text = "Corrosion addition is different for plate " +
                      GetPlateID(plate1) +
                      " (" +
                      corrAdd1.ToString() + "," + corrAdd2.ToString() +
                      ")";
        LogFileText(text);
      }
      string wetSurface1 = GetPlateWetSurface(plate1);
      string wetSurface2 = GetPlateWetSurface(plate2);
      // Wet surface is compared as an exact, case-sensitive string.
      if (wetSurface1 != wetSurface2)
      {
        string text = "Wet surface is different for plate " +
                      GetPlateID(plate1) +
                      " (" +
                      wetSurface1 + "," + wetSurface2 +
                      ")";
        LogFileText(text);
      }
    }

    /// <summary>
    /// Copies every Plates entry of the compartment into the list in document order. A null
    /// compartment, Plates collection or list adds nothing.
    /// </summary>
    static private void GetCompartmentPlates(
                          CompartmentType compartment,
                          List<PlatesType> plates
                        )
    {
      if (compartment == null)
        return;
      if (compartment.Plates == null)
        return;
      if (plates == null)
        return;
      int count = compartment.Plates.Count;
      for (int i = 0; i < count; i++)
      {
        PlatesType pl = compartment.Plates.At(i);
        plates.Add(pl);
      }
    }

    /// <summary>
    /// Reads the Plates entries held directly by the first System2 element, which CheckPlates
    /// treats as the plates outside every compartment. Appends to the list without clearing it.
    /// </summary>
    private static void GetPlatesNotIncludedInCompartment(GRAPIType GRAPIRoot,
                                                          List<PlatesType> plates
                                                         )
    {
      if (plates == null)
        return;
      if (GRAPIRoot == null)
        return;
      if (GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system != null && system.Plates != null)
        {
          int count = system.Plates.Count;
          for (int i = 0; i < count; i++)
            plates.Add(system.Plates.At(i));
        }
      }
    }
    /// <summary>
    /// Collects the plates of each compartment in compartment order, followed by the system-level
    /// plates, into one list. The result mirrors the two groups that CheckPlates handles
    /// separately.
    /// </summary>
    private static void GetAllPlates(GRAPIType GRAPIRoot,
                                     List<PlatesType> plates
                                    )
    {
      if (GRAPIRoot == null)
        return;
      if (plates == null)
        return;
      List<CompartmentType> compartments = new List<CompartmentType>();
      GetCompartments(GRAPIRoot, compartments);
      foreach (CompartmentType comp in compartments)
      {
        GetCompartmentPlates(comp, plates);
      }
      GetPlatesNotIncludedInCompartment(GRAPIRoot, plates);
    }

    /// <summary>
    /// Performs a linear search by exact PlateID string, and the first equal ID wins. Plates
    /// without an ID get an empty ID, so an ID-less plate in file 1 pairs with the first ID-less
    /// plate in file 2.
    /// </summary>
    private PlatesType GetPlateInArray(
                              PlatesType refPlate,
                              List<PlatesType> plates
                            )
    {
      if (refPlate == null)
        return null;
      if (plates == null || plates.Count <= 0)
        return null;
      string refPlateID = GetPlateID(refPlate);
      PlatesType plate = null;
      for (int i = 0; (i < plates.Count) && (plate == null); i++)
      {
        PlatesType pl = plates[i];
        string plID = GetPlateID(pl);
        if (refPlateID == plID)
          plate = pl;
      }
      return plate;
    }

    /// <summary>
    /// Returns an empty string rather than null, so IDs can be compared with == and concatenated
    /// into messages without checks.
    /// </summary>
    static private string GetPlateID(PlatesType plate)
    {
      string ret = "";
      if (plate == null)
        return ret;
      if (plate.PlateID != null &&
          plate.PlateID.Exists()
         )
        ret = plate.PlateID.Value;
      return ret;
    }
    /// <summary>
    /// Returns 0 both for a null plate and for a plate without StructureType. Those cases cannot be
    /// told apart from an explicit type 0.
    /// </summary>
    private static int GetPlateStructureType(PlatesType plate)
    {
      if (plate == null)
        return 0;
      int ret = 0;
      if (plate.StructureType != null &&
          plate.StructureType.Exists()
         )
        ret = plate.StructureType.Value;
      return ret;
    }
    /// <summary>
    /// Returns 0.0 for a null plate or one without a corrosion addition. An absent value therefore
    /// compares equal to an explicit zero.
    /// </summary>
    private static double GetPlateCorrosionAddition(PlatesType plate)
    {
      if (plate == null)
        return 0.0;
      double ret = 0.0;
      if (plate.CorrosionAddition != null &&
          plate.CorrosionAddition.Exists()
         )
        ret = plate.CorrosionAddition.Value;
      return ret;
    }
    /// <summary>
    /// Returns an empty string for a null plate or a missing WetSurface, so a missing value and an
    /// empty one are treated alike.
    /// </summary>
    private static string GetPlateWetSurface(PlatesType plate)
    {
      string ret = "";
      if (plate == null)
        return ret;
      if (plate.WetSurface != null &&
          plate.WetSurface.Exists()
         )
        ret = plate.WetSurface.Value;
      return ret;
    }

    /// <summary>
    /// Follows the same two-pass pattern as CheckPlates, applied to the Beams collections of each
    /// compartment pair and then to the Beams held directly by the system. Stiffeners are paired by
    /// BeamID.
    /// </summary>
    private void CheckStiffeners()
    {
      List<BeamsType> stiffeners1 = new List<BeamsType>();
      List<BeamsType> stiffeners2 = new List<BeamsType>();
      List<CompartmentType> compartments1 =
                                      new List<CompartmentType>();
      List<CompartmentType> compartments2 =
                                      new List<CompartmentType>();
      GetCompartments(_GRAPIRoot1, compartments1);
      GetCompartments(_GRAPIRoot2, compartments2);
      foreach (CompartmentType comp1 in compartments1)
      {
        CompartmentType comp2 = GetCompartmentInArray(comp1, compartments2);
        if (comp2 != null)
        {
          // The lists are reused for every compartment pair and must be cleared, for the same
          // reason as in CheckPlates.
          stiffeners1.Clear();
          stiffeners2.Clear();
          GetCompartmentStiffeners(comp1, stiffeners1);
          GetCompartmentStiffeners(comp2, stiffeners2);
          if (stiffeners1.Count != stiffeners2.Count)
          {
            string text = "Number of stiffeners in compartment " +
                          GetCompartmentName(comp1) +
                          " is different (" +
                          stiffeners1.Count.ToString() +
                          "," +
                          stiffeners2.Count.ToString() +
                          ")";
            LogFileText(text);
          }
          foreach (BeamsType stiffener1 in stiffeners1)
          {
            // A null result means that no stiffener with the same BeamID exists in the paired
            // file-2 compartment.
            BeamsType stiffener2 = GetStiffenerInArray(stiffener1,
                                                       stiffeners2);
            if (stiffener2 == null)
            {
              string text = GetStiffenerID(stiffener1) +
                            " in compartment " + GetCompartmentName(comp1) +
                            " was not found in XML file 2";
              LogFileText(text);
            }
            else
            {
              CheckStiffenerAttributes(stiffener1, stiffener2);
            }
          }
        }
      }

      // Cleared before the system-level pass, so that the last compartment's stiffeners do not
      // enter the system-level count.
      stiffeners1.Clear();
      stiffeners2.Clear();
      GetStiffenersNotIncludedInCompartment(_GRAPIRoot1, stiffeners1);
      GetStiffenersNotIncludedInCompartment(_GRAPIRoot2, stiffeners2);
      if (stiffeners1.Count != stiffeners2.Count)
      {
        string text = "Number of stiffeners not included in any compartments" +
                      " is different (" +
                      stiffeners1.Count.ToString() +
                      "," +
                      stiffeners2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (BeamsType stiffener1 in stiffeners1)
      {
        BeamsType stiffener2 = GetStiffenerInArray(stiffener1, stiffeners2);
        if (stiffener2 == null)
        {
          string text = GetStiffenerID(stiffener1) +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckStiffenerAttributes(stiffener1, stiffener2);
        }
      }
    }
    /// <summary>
    /// Compares the structure type exactly and the corrosion addition within _tolCorrAdd. Unlike
    /// plates, stiffeners carry no wet surface comparison.
    /// </summary>
    private void CheckStiffenerAttributes(BeamsType stiffener1,
                                          BeamsType stiffener2
                                         )
    {
      if (stiffener1 == null)
        return;
      if (stiffener2 == null)
        return;
      int strType1 = GetStiffenerStructureType(stiffener1);
      int strType2 = GetStiffenerStructureType(stiffener2);
      if (strType1 != strType2)
      {
        string text = "Structure type is different for stiffener " +
                      GetStiffenerID(stiffener1) +
                      " (" +
                      strType1.ToString() + "," + strType2.ToString() +
                      ")";
        LogFileText(text);
      }
      double corrAdd1 = GetStiffenerCorrosionAddition(stiffener1);
      double corrAdd2 = GetStiffenerCorrosionAddition(stiffener2);
      if (Math.Abs(corrAdd1 - corrAdd2) > _tolCorrAdd)
      {
        string text = "Corrosion addition is different for stiffener " +
                      GetStiffenerID(stiffener1) +
                      " (" +
                      corrAdd1.ToString() + "," + corrAdd2.ToString() +
                      ")";
        LogFileText(text);
      }
    }

    /// <summary>
    /// Copies every Beams entry of the compartment, in document order, into the caller's list. A
    /// null compartment, Beams collection or list adds nothing.
    /// </summary>
    static private void GetCompartmentStiffeners(
                          CompartmentType compartment,
                          List<BeamsType> stiffeners
                        )
    {
      if (compartment == null)
        return;
      if (compartment.Beams == null)
        return;
      if (stiffeners == null)
        return;
      int count = compartment.Beams.Count;
      for (int i = 0; i < count; i++)
      {
        BeamsType st = compartment.Beams.At(i);
        stiffeners.Add(st);
      }
    }

    /// <summary>
    /// Reads the Beams entries directly under the first System2 element. GetBeamCurves reads the
    /// same system.Beams collection to find end beams, so end beams also take part in the
    /// system-level stiffener comparison.
    /// </summary>
    private static void
      GetStiffenersNotIncludedInCompartment(
        GRAPIType GRAPIRoot,
        List<BeamsType> stiffeners
      )
    {
      if (stiffeners == null)
        return;
      if (GRAPIRoot == null)
        return;
      if (GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system != null && system.Beams != null)
        {
          int count = system.Beams.Count;
          for (int i = 0; i < count; i++)
            stiffeners.Add(system.Beams.At(i));
        }
      }
    }

    /// <summary>
    /// Pairs by exact BeamID, and the first match wins. The local named refPlateID holds the
    /// reference stiffener's BeamID. Stiffeners without an ID pair with the first other stiffener
    /// without an ID.
    /// </summary>
    private BeamsType GetStiffenerInArray(
                              BeamsType refStiffener,
                              List<BeamsType> stiffeners
                            )
    {
      if (refStiffener == null)
        return null;
      if (stiffeners == null || stiffeners.Count <= 0)
        return null;
      string refPlateID = GetStiffenerID(refStiffener);
      BeamsType stiffener = null;
      for (int i = 0; (i < stiffeners.Count) && (stiffener == null); i++)
      {
        BeamsType st = stiffeners[i];
        string stID = GetStiffenerID(st);
        if (refPlateID == stID)
          stiffener = st;
      }
      return stiffener;
    }

    /// <summary>
    /// Returns an empty string, never null, for a null stiffener or a missing BeamID.
    /// </summary>
    static private string GetStiffenerID(BeamsType stiffener)
    {
      string ret = "";
      if (stiffener == null)
        return ret;
      if (stiffener.BeamID != null &&
          stiffener.BeamID.Exists()
         )
        ret = stiffener.BeamID.Value;
      return ret;
    }
    /// <summary>
    /// Returns 0 for a null stiffener or a missing StructureType, matching the plate helper.
    /// </summary>
    private static int GetStiffenerStructureType(BeamsType stiffener)
    {
      if (stiffener == null)
        return 0;
      int ret = 0;
      if (stiffener.StructureType != null &&
          stiffener.StructureType.Exists()
         )
        ret = stiffener.StructureType.Value;
      return ret;
    }
    /// <summary>
    /// Returns 0.0 for a null stiffener or a missing corrosion addition.
    /// </summary>
    private static double GetStiffenerCorrosionAddition(BeamsType stiffener)
    {
      if (stiffener == null)
        return 0.0;
      double ret = 0.0;
      if (stiffener.CorrosionAddition != null &&
          stiffener.CorrosionAddition.Exists()
         )
        ret = stiffener.CorrosionAddition.Value;
      return ret;
    }

    /// <summary>
    /// Pairs loading conditions by name, then hands each pair to CheckLoadingConditionAttributes
    /// for the full comparison. A condition renamed in file 2 is reported as not found.
    /// </summary>
    private void CheckLoads()
    {
      List<LoadConditionType> lcs1 = new List<LoadConditionType>();
      List<LoadConditionType> lcs2 = new List<LoadConditionType>();
      GetLoadingConditions(_GRAPIRoot1, lcs1);
      GetLoadingConditions(_GRAPIRoot2, lcs2);
      if (lcs1.Count != lcs2.Count)
      {
        string text = "Number of loading conditions is different (" +
                      lcs1.Count.ToString() +
                      "," +
                      lcs2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (LoadConditionType lc1 in lcs1)
      {
        LoadConditionType lc2 = GetLoadingConditionInArray(lc1, lcs2);
        if (lc2 == null)
        {
          string text = "Loading condition " +
                        GetLoadingConditionName(lc1) +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckLoadingConditionAttributes(lc1, lc2);
        }
      }
    }
    /// <summary>
    /// Compares one paired loading condition section by section: draught and design condition,
    /// gravity, sea pressures on sides and bottom and then on deck, target values, tank target
    /// values, compartment loads, point loads, line loads and surface loads. Each section logs its
    /// own differences and does not stop the following ones.
    /// </summary>
    private void CheckLoadingConditionAttributes(LoadConditionType lc1,
                                                 LoadConditionType lc2
                                                )
    {
      if (lc1 == null)
        return;
      if (lc2 == null)
        return;
      double draught1 = GetLoadingConditionDraught(lc1);
      double draught2 = GetLoadingConditionDraught(lc2);
      // A draught difference is reported when it exceeds 0.001. For example, 10.0 against 10.002
      // is logged, while 10.0 against 10.0005 is not.
      if (Math.Abs(draught1 - draught2) > 0.001)
      {
        string text = "Draught is different for loading condition " +
                      GetLoadingConditionName(lc1) +
                      " (" +
                      draught1.ToString() + "," + draught2.ToString() +
                      ")";
        LogFileText(text);
      }
      string desCondition1 = GetLoadingConditionDesignCondition(lc1);
      string desCondition2 = GetLoadingConditionDesignCondition(lc2);
      // Design conditions are compared as exact strings, and an absent one reads as empty.
      if (desCondition1 != desCondition2)
      {
        string text = "Design condition is different for loading condition " +
                      GetLoadingConditionName(lc1) +
                      " (" +
                      desCondition1 + "," + desCondition2 +
                      ")";
        LogFileText(text);
      }
      // Gravity is the first g point of the first GravityLoad, or null when the condition has
      // none.
      Vector grav1 = GetLoadingConditionGravity(lc1);
      Vector grav2 = GetLoadingConditionGravity(lc2);
      // Gravity absent from both files is not a difference. When only one file has it, the message
      // names that file. The vectors are compared by distance only when both exist.
      if (grav1 != null ||
          grav2 != null
         )
      {
        if (grav1 == null)
        {
          string text = "Gravity load for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " is specified in XML file 2 but not in XML file 1";
          LogFileText(text);
        }
        else if (grav2 == null)
        {
          string text = "Gravity load for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " is specified in XML file 1 but not in XML file 2";
          LogFileText(text);
        }
        else if (grav1.distance(grav2) > _tolGravity)
        {
          string text = "Gravity load is different for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " " + Vec2Str(grav1) + " " + Vec2Str(grav2);
          LogFileText(text);
        }
      }
      // The loop runs the same code twice: i is 0 for side and bottom pressure and 1 for deck
      // pressure. The deck pass also inserts "on deck " into its messages.
      for (int i = 0; i < 2; i++)
      {
        bool onDeck = i == 1;
        // New lists are created in each pass, so side and bottom points never mix with deck
        // points.
        List<PressurePointType> grpp1 = new List<PressurePointType>();
        List<PressurePointType> grpp2 = new List<PressurePointType>();
        GetLoadingConditionSeaPressurePoints(lc1, onDeck, grpp1);
        GetLoadingConditionSeaPressurePoints(lc2, onDeck, grpp2);
        if (grpp1.Count != grpp2.Count)
        {
          string text = "Number of sea pressure points ";
          if (i == 1)
            text += "on deck ";
          text += "for loading condition " +
                  GetLoadingConditionName(lc1) + " is different (" +
                  grpp1.Count.ToString() + "," + grpp2.Count.ToString() +
                  ")";
          LogFileText(text);
        }
        // tryIndex follows the position of grpp in grpp1, so the lookup can first test the file-2
        // point at the same index. It starts at -1 and is incremented before use, giving 0 for the
        // first point.
        int tryIndex = -1;
        foreach (PressurePointType grpp in grpp1)
        {
          tryIndex++;
          // When both files list the points in the same order, the indexed guess matches at once
          // and no scan is needed. Otherwise the overload falls back to a full linear scan of
          // grpp2.
          PressurePointType grppInv = GetGridPressurePointInArray(
                                        grpp,
                                        grpp2,
                                        tryIndex
                                      );
          if (grppInv == null)
          {
            Vector posp = GetGridPressurePointPosition(grpp);
            string text = "Sea pressure ";
            if (i == 1)
              text += "on deck ";
            text += "at position " + Vec2Str(posp) +
                    " for loading condition " +
                    GetLoadingConditionName(lc1) + " was not found in XML file 2";
            LogFileText(text);
          }
          else
          {
            double prinp1 = GetGridPressurePointValue(grpp);
            double prinp2 = GetGridPressurePointValue(grppInv);
            // Pressures at a paired point are compared by absolute difference. With the
            // unconverted tolerance of 0.001, 25.0 against 25.0008 is silent and 25.0 against
            // 25.002 is reported.
            if (Math.Abs(prinp1 - prinp2) > _tolPressure)
            {
              Vector posp = GetGridPressurePointPosition(grpp);
              string text = "Sea pressure ";
              if (i == 1)
                text += "on deck ";
              text += "at position " + Vec2Str(posp) +
                      " for loading condition " +
                      GetLoadingConditionName(lc1) + " is different (" +
                      prinp1.ToString() + "," + prinp2.ToString() + ")";
              LogFileText(text);
            }
          }
        }
      }

      // Target hull girder loads follow the same presence rules as gravity. CheckTargetValues runs
      // only when both files have them.
      TargetValuesType tv1 = GetLoadingConditionTargetValues(lc1);
      TargetValuesType tv2 = GetLoadingConditionTargetValues(lc2);
      if (tv1 != null ||
          tv2 != null
         )
      {
        if (tv1 == null)
        {
          string text = "Target hull girder loads for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " are specified in XML file 2 but not in XML file 1";
          LogFileText(text);
        }
        else if (tv2 == null)
        {
          string text = "Target hull girder loads for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " are specified in XML file 1 but not in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckTargetValues(lc1, tv1, tv2);
        }
      }

      // Tank target values use the same wording as plain target values in their one-sided
      // messages, and are compared in detail only when both exist.
      TargetValuesTankType tvt1 = GetLoadingConditionTargetValuesTank(lc1);
      TargetValuesTankType tvt2 = GetLoadingConditionTargetValuesTank(lc2);
      if (tvt1 != null ||
          tvt2 != null
         )
      {
        if (tvt1 == null)
        {
          string text = "Target hull girder loads for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " are specified in XML file 2 but not in XML file 1";
          LogFileText(text);
        }
        else if (tvt2 == null)
        {
          string text = "Target hull girder loads for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " are specified in XML file 1 but not in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckTargetValuesTank(lc1, tvt1, tvt2);
        }
      }

      // Compartment loads are paired by their point in compartment and compared in
      // CheckCompartmentLoads, which receives the condition for message text.
      List<CompartmentLoadType> compLoads1 = new List<CompartmentLoadType>();
      List<CompartmentLoadType> compLoads2 = new List<CompartmentLoadType>();
      GetLoadingConditionCompartmentLoads(lc1, compLoads1);
      GetLoadingConditionCompartmentLoads(lc2, compLoads2);
      if (compLoads1.Count != compLoads2.Count)
      {
        string text = "Number of compartment loads for loading condition " +
                      GetLoadingConditionName(lc1) + " is different (" +
                      compLoads1.Count.ToString() + "," +
                      compLoads2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (CompartmentLoadType cLoad1 in compLoads1)
      {
        CompartmentLoadType cLoad2 = GetCompartmentLoadInArray(cLoad1,
                                                               compLoads2);
        if (cLoad2 == null)
        {
          // The file-1 point is printed to identify the load. It prints as empty when the load has
          // no point, since Vec2Str returns an empty string for null.
          Vector posc = GetCompartmentLoadPointInCompartment(cLoad1);
          string text = "Compartment load with point in compartment " +
                        Vec2Str(posc) + " for loading condition " +
                        GetLoadingConditionName(lc1) +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckCompartmentLoads(lc1, cLoad1, cLoad2);
        }
      }

      List<PointLoadType> pointLoads1 = new List<PointLoadType>();
      List<PointLoadType> pointLoads2 = new List<PointLoadType>();
      GetLoadingConditionPointLoads(lc1, pointLoads1);
      GetLoadingConditionPointLoads(lc2, pointLoads2);
      if (pointLoads1.Count != pointLoads2.Count)
      {
        string text = "Number of point loads for loading condition " +
                      GetLoadingConditionName(lc1) + " is different (" +
                      pointLoads1.Count.ToString() + "," +
                      pointLoads2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      // Point loads are paired by position, then their force and moment vectors are compared.
      foreach (PointLoadType pLoad1 in pointLoads1)
      {
        // Read for messages. A point load without a Position reports (0,0,0), because
        // GetPointLoadPosition defaults to the origin.
        Vector pos = GetPointLoadPosition(pLoad1);
        PointLoadType pLoad2 = GetPointLoadInArray(pLoad1, pointLoads2);
        if (pLoad2 == null)
        {
          string text = "Point load at position " + Vec2Str(pos) +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          Vector f1 = GetPointLoadForce(pLoad1);
          Vector f2 = GetPointLoadForce(pLoad2);
          // Force vectors are compared by Euclidean distance, so small differences in several
          // components add up. With a tolerance of 0.001, (0.0008,0.0008,0) differs by about
          // 0.00113 and is reported, although each component alone is below the tolerance.
          if (f1.distance(f2) > _tolForce)
          {
            string text = "Point load at position " + Vec2Str(pos) +
                          " has different force values " +
                          Vec2Str(f1) + " " + Vec2Str(f2);
            LogFileText(text);
          }
          Vector m1 = GetPointLoadMoment(pLoad1);
          Vector m2 = GetPointLoadMoment(pLoad2);
          // Moment vectors follow the same distance rule, using _tolMoment.
          if (m1.distance(m2) > _tolMoment)
          {
            string text = "Point load at position " + Vec2Str(pos) +
                          " has different moment values " +
                          Vec2Str(m1) + " " + Vec2Str(m2);
            LogFileText(text);
          }
        }
      }
      List<LineLoadType> lineLoads1 = new List<LineLoadType>();
      List<LineLoadType> lineLoads2 = new List<LineLoadType>();
      GetLoadingConditionLineLoads(lc1, lineLoads1);
      GetLoadingConditionLineLoads(lc2, lineLoads2);
      if (lineLoads1.Count != lineLoads2.Count)
      {
        string text = "Number of line loads for loading condition " +
                      GetLoadingConditionName(lc1) + " is different (" +
                      lineLoads1.Count.ToString() + "," +
                      lineLoads2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      // Line loads are paired by their end points in either direction, then their intensity
      // vectors are compared by distance.
      foreach (LineLoadType ll1 in lineLoads1)
      {
        LineLoadType ll2 = GetLineLoadInArray(ll1, lineLoads2);
        if (ll2 == null)
        {
          Vector sp = GetLineLoadSP(ll1);
          Vector ep = GetLineLoadEP(ll1);
          string text = "Line load between positions " +
                        Vec2Str(sp) + " " + Vec2Str(ep) +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          // The intensity is a vector of the px, py and pz values. Its distance to the file-2
          // vector is tested against _tolIntensity.
          Vector p1 = GetLineLoadIntensity(ll1);
          Vector p2 = GetLineLoadIntensity(ll2);
          if (p1.distance(p2) > _tolIntensity)
          {
            Vector sp = GetLineLoadSP(ll1);
            Vector ep = GetLineLoadEP(ll1);
            string text = "Line load between positions " +
                          Vec2Str(sp) + " " + Vec2Str(ep) +
                          " has different intensity " +
                          Vec2Str(p1) + " " + Vec2Str(p2);
            LogFileText(text);
          }
        }
      }
      List<SurfacePressureLoadType> surfLoads1 =
                                      new List<SurfacePressureLoadType>();
      List<SurfacePressureLoadType> surfLoads2 =
                                      new List<SurfacePressureLoadType>();
      GetLoadingConditionSurfacePressureLoads(lc1, surfLoads1);
      GetLoadingConditionSurfacePressureLoads(lc2, surfLoads2);
      if (surfLoads1.Count != surfLoads2.Count)
      {
        string text = "Number of surface loads for loading condition " +
                      GetLoadingConditionName(lc1) + " is different (" +
                      surfLoads1.Count.ToString() + "," +
                      surfLoads2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      // Surface loads are paired by their polygon vertex positions. Vertex pressures and
      // application plates are compared only for paired loads.
      foreach (SurfacePressureLoadType sp1 in surfLoads1)
      {
        SurfacePressureLoadType sp2 = GetSurfacePressureLoadInArray(sp1,
                                                                    surfLoads2);
        if (sp2 == null)
        {
          // GetSurfaceLoadPolygonString begins and ends with a space, which separates the vertex
          // list from the words on either side.
          string text = "Surface load in loading condition " +
                        GetLoadingConditionName(lc1) +
                        " with polygon" + GetSurfaceLoadPolygonString(sp1) +
                        "was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          // Both polygons have the same vertex count here, because GetSurfacePressureLoadInArray
          // only pairs polygons of equal length. Indexing pressPolygon2 with i therefore stays in
          // range.
          List<PressurePoint> pressPolygon1 = GetSurfaceLoadPolygon(sp1);
          List<PressurePoint> pressPolygon2 = GetSurfaceLoadPolygon(sp2);
          bool eqPressures = true;
          // The loop stops at the first vertex whose pressure differs, so one line is written per
          // surface load however many vertices differ.
          for (int i = 0; (i < pressPolygon1.Count) && eqPressures; i++)
          {
            if (Math.Abs(pressPolygon1[i].Pressure -
                         pressPolygon2[i].Pressure) > _tolPressure
               )
              eqPressures = false;
          }
          if (!eqPressures)
          {
            string text = "Surface load in loading condition " +
                          GetLoadingConditionName(lc1) +
                          " with polygon" + GetSurfaceLoadPolygonString(sp1) +
                          "has different pressures";
            LogFileText(text);
          }
          // The application plates are compared as a list of plate IDs read from the first Plates
          // group of each load.
          List<string> appPlID1 = GetSurfaceLoadApplicationPlates(sp1);
          List<string> appPlID2 = GetSurfaceLoadApplicationPlates(sp2);
          if (appPlID1.Count != appPlID2.Count)
          {
            string text = "Surface load in loading condition " +
                          GetLoadingConditionName(lc1) +
                          " with polygon" + GetSurfaceLoadPolygonString(sp1) +
                          "has different number of application plates (" +
                          appPlID1.Count.ToString() + "," +
                          appPlID2.Count.ToString() +
                          ")";
            LogFileText(text);
          }
          else
          {
            bool eqApPl = true;
            // With equal counts, each file-1 plate ID must appear somewhere in the file-2 list,
            // and order does not matter. The first missing ID stops the loop and produces a single
            // line.
            for (int i = 0; (i < appPlID1.Count) && eqApPl; i++)
            {
              if (!appPlID2.Contains(appPlID1[i]))
                eqApPl = false;
            }
            if (!eqApPl)
            {
              string text = "Surface load in loading condition " +
                            GetLoadingConditionName(lc1) +
                            " with polygon" + GetSurfaceLoadPolygonString(sp1) +
                            "has different application plates";
              LogFileText(text);
            }
          }
        }
      }
    }

    /// <summary>
    /// Appends the LoadCondition entries of the first LoadConditions group of the first System2
    /// element. A null root or list, or missing levels, add nothing.
    /// </summary>
    private static void GetLoadingConditions(GRAPIType GRAPIRoot,
                                             List<LoadConditionType> loadingConditions
                                            )
    {
      if (GRAPIRoot == null)
        return;
      if (loadingConditions == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.LoadConditions != null &&
            system.LoadConditions.Count > 0
           )
        {
          LoadConditionsType lctype = system.LoadConditions.First;
          if (lctype.LoadCondition != null &&
              lctype.LoadCondition.Count > 0
             )
          {
            int count = lctype.LoadCondition.Count;
            for (int i = 0; i < count; i++)
              loadingConditions.Add(lctype.LoadCondition.At(i));
          }
        }
      }
    }
    /// <summary>
    /// Returns an empty string for a null condition or a missing name, so conditions without a name
    /// pair with each other by that empty name.
    /// </summary>
    private static string GetLoadingConditionName(LoadConditionType lc)
    {
      if (lc == null)
        return "";
      string ret = "";
      if (lc.LoadConditionName != null &&
          lc.LoadConditionName.Exists()
         )
        ret = lc.LoadConditionName.Value;
      return ret;
    }
    /// <summary>
    /// Returns the first condition whose name equals the reference name exactly. An empty list
    /// simply yields no match, and null is returned.
    /// </summary>
    private static LoadConditionType GetLoadingConditionInArray(
                                       LoadConditionType reflc,
                                       List<LoadConditionType> lcs
                                     )
    {
      if (reflc == null)
        return null;
      if (lcs == null)
        return null;
      string lcName = GetLoadingConditionName(reflc);
      LoadConditionType lc = null;
      for (int i = 0; (i < lcs.Count) && (lc == null); i++)
      {
        LoadConditionType l = lcs[i];
        string lName = GetLoadingConditionName(l);
        if (lcName == lName)
          lc = l;
      }
      return lc;
    }
    /// <summary>
    /// Returns 0.0 for a null condition or a missing Draught, so a missing draught compares equal
    /// to an explicit zero.
    /// </summary>
    private static double GetLoadingConditionDraught(LoadConditionType lc)
    {
      if (lc == null)
        return 0.0;
      double ret = 0.0;
      if (lc.Draught != null &&
          lc.Draught.Exists()
         )
        ret = lc.Draught.Value;
      return ret;
    }
    /// <summary>
    /// Returns an empty string for a null condition or a missing DesignCondition.
    /// </summary>
    private static string GetLoadingConditionDesignCondition(
                            LoadConditionType lc
                          )
    {
      if (lc == null)
        return "";
      string ret = "";
      if (lc.DesignCondition != null &&
          lc.DesignCondition.Exists()
         )
        ret = lc.DesignCondition.Value;
      return ret;
    }
    /// <summary>
    /// Builds a Vector from the first g point of the first GravityLoad. Returns null when either
    /// level is missing, which CheckLoadingConditionAttributes reads as "no gravity".
    /// </summary>
    private static Vector GetLoadingConditionGravity(
                            LoadConditionType lc
                          )
    {
      if (lc == null)
        return null;
      Vector ret = null;
      if (lc.GravityLoad != null &&
          lc.GravityLoad.Count > 0
         )
      {
        GravityLoadType grgType = lc.GravityLoad.First;
        if (grgType.g != null &&
            grgType.g.Exists &&
            grgType.g.Count > 0
           )
        {
          PointType p = grgType.g.First;
          ret = new Vector(p.X.Value, p.Y.Value, p.Z.Value);
        }
      }
      return ret;
    }
    /// <summary>
    /// Selects DeckPressure or SideBottomPressure from the first ExternalSeaPressureLoad according
    /// to onDeck, and appends that group's PressurePoint entries in document order. Nothing is
    /// added when either group is missing.
    /// </summary>
    private static void GetLoadingConditionSeaPressurePoints(
                            LoadConditionType lc,
                            bool onDeck,
                            List<PressurePointType> pressurePoints
                          )
    {
      if (lc == null)
        return;
      if (pressurePoints == null)
        return;
      if (lc.ExternalSeaPressureLoad != null &&
          lc.ExternalSeaPressureLoad.Exists &&
          lc.ExternalSeaPressureLoad.Count > 0
         )
      {
        GridPressurePointBasisType gridPoints = null;
        ExternalSeaPressureLoadType extPrType = lc.ExternalSeaPressureLoad.First;
        if (onDeck)
        {
          if (extPrType.DeckPressure != null &&
              extPrType.DeckPressure.Exists &&
              extPrType.DeckPressure.Count > 0
             )
            gridPoints = extPrType.DeckPressure.First;
        }
        else
        {
          if (extPrType.SideBottomPressure != null &&
              extPrType.SideBottomPressure.Exists &&
              extPrType.SideBottomPressure.Count > 0
             )
            gridPoints = extPrType.SideBottomPressure.First;
        }
        if (gridPoints != null &&
            gridPoints.PressurePoint != null &&
            gridPoints.PressurePoint.Exists &&
            gridPoints.PressurePoint.Count > 0
           )
        {
          int count = gridPoints.PressurePoint.Count;
          for (int i = 0; i < count; i++)
          {
            pressurePoints.Add(gridPoints.PressurePoint.At(i));
          }
        }
      }
    }
    /// <summary>
    /// Builds a Vector from the point's X, Y and Z values, or returns null for a null point.
    /// </summary>
    private static Vector GetGridPressurePointPosition(
                            PressurePointType spp
                          )
    {
      if (spp == null)
        return null;
      return new Vector(spp.X.Value, spp.Y.Value, spp.Z.Value);
    }
    /// <summary>
    /// Returns the pressure value p of the point, or 0.0 for a null point.
    /// </summary>
    private static double GetGridPressurePointValue(PressurePointType spp)
    {
      if (spp == null)
        return 0.0;
      return spp.p.Value;
    }
    /// <summary>
    /// Performs a linear scan and returns the first point strictly closer than _tolDistance to the
    /// reference. A reference without a position returns null.
    /// </summary>
    private PressurePointType GetGridPressurePointInArray(
                                PressurePointType refspp,
                                List<PressurePointType> spps
                              )
    {
      if (refspp == null)
        return null;
      if (spps == null || spps.Count <= 0)
        return null;
      Vector refPos = GetGridPressurePointPosition(refspp);
      if (refPos == null)
        return null;
      PressurePointType spp = null;
      for (int i = 0; (i < spps.Count) && (spp == null); i++)
      {
        PressurePointType sp = spps[i];
        Vector pos = GetGridPressurePointPosition(sp);
        if (refPos.distance(pos) < _tolDistance)
          spp = sp;
      }
      return spp;
    }
    /// <summary>
    /// Tests only the point at tryIndex first, then falls back to the full scan. An out-of-range
    /// index skips the guess. Example: file 1 has 5 points and file 2 has 4; for the fifth point
    /// tryIndex is 4, equal to Count, so only the scan runs.
    /// </summary>
    private PressurePointType GetGridPressurePointInArray(
                                 PressurePointType refspp,
                                 List<PressurePointType> spps,
                                 int tryIndex
                               )
    {
      if (refspp == null)
        return null;
      if (spps == null || spps.Count <= 0)
        return null;
      Vector refPos = GetGridPressurePointPosition(refspp);
      if (refPos == null)
        return null;
      PressurePointType spp = null;
      if (tryIndex >= 0 && tryIndex < spps.Count)
      {
        PressurePointType spp1 = spps[tryIndex];
        Vector pos = GetGridPressurePointPosition(spp1);
        // A guess that lies outside the tolerance leaves spp null, which sends the search to the
        // full scan below.
        if (refPos.distance(pos) < _tolDistance)
          spp = spp1;
      }
      if (spp == null)
        spp = GetGridPressurePointInArray(refspp, spps);
      return spp;
    }

    /// <summary>
    /// Returns the first TargetValues entry of the condition, or null when there is none.
    /// </summary>
    private static TargetValuesType GetLoadingConditionTargetValues(
                                      LoadConditionType lc
                                    )
    {
      if (lc == null)
        return null;
      TargetValuesType ret = null;
      if (lc.TargetValues != null &&
          lc.TargetValues.Exists &&
          lc.TargetValues.Count > 0
         )
        ret = lc.TargetValues.First;
      return ret;
    }
    /// <summary>
    /// Compares the position x with _tolDistance, the shear forces Fy and Fz with _tolForce, and
    /// the bending moments My and Mz with _tolMoment. Every attribute is checked, and each
    /// difference gets its own line.
    /// </summary>
    private void CheckTargetValues(LoadConditionType lc,
                                   TargetValuesType tv1,
                                   TargetValuesType tv2
                                  )
    {
      if (lc == null)
        return;
      if (tv1 == null)
        return;
      if (tv2 == null)
        return;
      double posx1 = GetTargetValuesPosition(tv1);
      double posx2 = GetTargetValuesPosition(tv2);
      if (Math.Abs(posx1 - posx2) > _tolDistance)
      {
        string text = "Position for target hull girder loads for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      posx1.ToString() + "," + posx2.ToString() + ")";
        LogFileText(text);
      }
      double Fy1 = GetTargetValuesFy(tv1);
      double Fy2 = GetTargetValuesFy(tv2);
      if (Math.Abs(Fy1 - Fy2) > _tolForce)
      {
        string text = "Fy for target hull girder loads for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      Fy1.ToString() + "," + Fy2.ToString() + ")";
        LogFileText(text);
      }
      double Fz1 = GetTargetValuesFz(tv1);
      double Fz2 = GetTargetValuesFz(tv2);
      if (Math.Abs(Fz1 - Fz2) > _tolForce)
      {
        string text = "Fz for target hull girder loads for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      Fz1.ToString() + "," + Fz2.ToString() + ")";
        LogFileText(text);
      }
      double My1 = GetTargetValuesMy(tv1);
      double My2 = GetTargetValuesMy(tv2);
      if (Math.Abs(My1 - My2) > _tolMoment)
      {
        string text = "My for target hull girder loads for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      My1.ToString() + "," + My2.ToString() + ")";
        LogFileText(text);
      }
      double Mz1 = GetTargetValuesMz(tv1);
      double Mz2 = GetTargetValuesMz(tv2);
      if (Math.Abs(Mz1 - Mz2) > _tolMoment)
      {
        string text = "Mz for target hull girder loads for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      Mz1.ToString() + "," + Mz2.ToString() + ")";
        LogFileText(text);
      }
    }
    /// <summary>
    /// This getter and the four after it read Value directly without an existence check. They
    /// return 0.0 only when the target values object itself is null.
    /// </summary>
    private static double GetTargetValuesPosition(
                            TargetValuesType targetValues
                          )
    {
      if (targetValues == null)
        return 0.0;
      return targetValues.x.Value;
    }
    private static double GetTargetValuesFy(TargetValuesType targetValues)
    {
      if (targetValues == null)
        return 0.0;
      return targetValues.Fy.Value;
    }
    private static double GetTargetValuesFz(TargetValuesType targetValues)
    {
      if (targetValues == null)
        return 0.0;
      return targetValues.Fz.Value;
    }
    private static double GetTargetValuesMy(TargetValuesType targetValues)
    {
      if (targetValues == null)
        return 0.0;
      return targetValues.My.Value;
    }
    private static double GetTargetValuesMz(TargetValuesType targetValues)
    {
      if (targetValues == null)
        return 0.0;
      return targetValues.Mz.Value;
    }

    /// <summary>
    /// Returns the first TargetValuesTank entry of the condition, or null when there is none.
    /// </summary>
    private static TargetValuesTankType GetLoadingConditionTargetValuesTank(
                               LoadConditionType lc
                             )
    {
      if (lc == null)
        return null;
      TargetValuesTankType ret = null;
      if (lc.TargetValuesTank != null &&
          lc.TargetValuesTank.Exists &&
          lc.TargetValuesTank.Count > 0
         )
        ret = lc.TargetValuesTank.First;
      return ret;
    }
    /// <summary>
    /// Handles five components in turn: Nxy, Nxz, Mxy, Mxz and Mxx. For each one, nothing is logged
    /// when both files have no entries, and unequal counts are reported without comparing items.
    /// Equal counts are compared pair by pair by their position in the list, not by any key.
    /// </summary>
    private void CheckTargetValuesTank(
                   LoadConditionType lc,
                   TargetValuesTankType tvt1,
                   TargetValuesTankType tvt2
                 )
    {
      if (lc == null)
        return;
      if (tvt1 == null)
        return;
      if (tvt2 == null)
        return;
      List<ForceTargetValueTankType> Nxytgts1 = GetTargetValuesTankNxy(tvt1);
      List<ForceTargetValueTankType> Nxytgts2 = GetTargetValuesTankNxy(tvt2);
      if (Nxytgts1.Count > 0 ||
          Nxytgts2.Count > 0
         )
      {
        if (Nxytgts1.Count != Nxytgts2.Count)
        {
          string text = "Number of target Nxy for loading condition " +
                        GetLoadingConditionName(lc) + " is different (" +
                        Nxytgts1.Count.ToString() + "," +
                        Nxytgts2.Count.ToString() + ")";
          LogFileText(text);
        }
        else
        {
          // Pairing by index means that entries listed in a different order in the two files are
          // reported as value differences.
          for (int i = 0; i < Nxytgts1.Count; i++)
          {
            CheckForceTargetValueTank(lc,
                                      "Nxy",
                                      Nxytgts1[i],
                                      Nxytgts2[i]
                                     );
          }
        }
      }
      List<ForceTargetValueTankType> Nxztgts1 = GetTargetValuesTankNxz(tvt1);
      List<ForceTargetValueTankType> Nxztgts2 = GetTargetValuesTankNxz(tvt2);
      if (Nxztgts1.Count > 0 ||
          Nxztgts2.Count > 0
         )
      {
        if (Nxztgts1.Count != Nxztgts2.Count)
        {
          string text = "Number of target Nxz for loading condition " +
                        GetLoadingConditionName(lc) + " is different (" +
                        Nxztgts1.Count.ToString() + "," +
                        Nxztgts2.Count.ToString() + ")";
          LogFileText(text);
        }
        else
        {
          for (int i = 0; i < Nxztgts1.Count; i++)
          {
            CheckForceTargetValueTank(lc,
                                      "Nxz",
                                      Nxztgts1[i],
                                      Nxztgts2[i]
                                     );
          }
        }
      }
      List<ForceTargetValueTankType> Mxytgts1 = GetTargetValuesTankMxy(tvt1);
      List<ForceTargetValueTankType> Mxytgts2 = GetTargetValuesTankMxy(tvt2);
      if (Mxytgts1.Count > 0 ||
          Mxytgts2.Count > 0
         )
      {
        if (Mxytgts1.Count != Mxytgts2.Count)
        {
          string text = "Number of target Mxy for loading condition " +
                        GetLoadingConditionName(lc) + " is different (" +
                        Mxytgts1.Count.ToString() + "," +
                        Mxytgts2.Count.ToString() + ")";
          LogFileText(text);
        }
        else
        {
          for (int i = 0; i < Mxytgts1.Count; i++)
          {
            CheckForceTargetValueTank(lc,
                                      "Mxy",
                                      Mxytgts1[i],
                                      Mxytgts2[i]
                                     );
          }
        }
      }
      List<ForceTargetValueTankType> Mxztgts1 = GetTargetValuesTankMxz(tvt1);
      List<ForceTargetValueTankType> Mxztgts2 = GetTargetValuesTankMxz(tvt2);
      if (Mxztgts1.Count > 0 ||
          Mxztgts2.Count > 0
         )
      {
        if (Mxztgts1.Count != Mxztgts2.Count)
        {
          string text = "Number of target Mxz for loading condition " +
                        GetLoadingConditionName(lc) + " is different (" +
                        Mxztgts1.Count.ToString() + "," +
                        Mxztgts2.Count.ToString() + ")";
          LogFileText(text);
        }
        else
        {
          for (int i = 0; i < Mxztgts1.Count; i++)
          {
            CheckForceTargetValueTank(lc,
                                      "Mxz",
                                      Mxztgts1[i],
                                      Mxztgts2[i]
                                     );
          }
        }
      }
      List<ForceTargetValueTankType> Mxxtgts1 = GetTargetValuesTankMxx(tvt1);
      List<ForceTargetValueTankType> Mxxtgts2 = GetTargetValuesTankMxx(tvt2);
      if (Mxxtgts1.Count > 0 ||
          Mxxtgts2.Count > 0
         )
      {
        if (Mxxtgts1.Count != Mxxtgts2.Count)
        {
          string text = "Number of target Mxx for loading condition " +
                        GetLoadingConditionName(lc) + " is different (" +
                        Mxxtgts1.Count.ToString() + "," +
                        Mxxtgts2.Count.ToString() + ")";
          LogFileText(text);
        }
        else
        {
          for (int i = 0; i < Mxxtgts1.Count; i++)
          {
            CheckForceTargetValueTank(lc,
                                      "Mxx",
                                      Mxxtgts1[i],
                                      Mxxtgts2[i]
                                     );
          }
        }
      }
    }
    /// <summary>
    /// Collects the ShearForce_Nxz entries in document order. Returns an empty list, never null, so
    /// the caller can read Count directly; the four getters below follow the same rule.
    /// </summary>
    private static List<ForceTargetValueTankType> GetTargetValuesTankNxz(
                                                    TargetValuesTankType tvt
                                                  )
    {
      List<ForceTargetValueTankType> ret = new List<ForceTargetValueTankType>();
      if (tvt == null)
        return ret;
      if (tvt.ShearForce_Nxz != null &&
          tvt.ShearForce_Nxz.Exists &&
          tvt.ShearForce_Nxz.Count > 0
         )
      {
        int count = tvt.ShearForce_Nxz.Count;
        for (int i = 0; i < count; i++)
          ret.Add(tvt.ShearForce_Nxz.At(i));
      }
      return ret;
    }
    /// <summary>
    /// Collects the ShearForce_Nxy entries, or returns an empty list when the collection is
    /// missing.
    /// </summary>
    private static List<ForceTargetValueTankType> GetTargetValuesTankNxy(
                                                    TargetValuesTankType tvt
                                                  )
    {
      List<ForceTargetValueTankType> ret = new List<ForceTargetValueTankType>();
      if (tvt == null)
        return ret;
      if (tvt.ShearForce_Nxy != null &&
          tvt.ShearForce_Nxy.Exists &&
          tvt.ShearForce_Nxy.Count > 0
         )
      {
        int count = tvt.ShearForce_Nxy.Count;
        for (int i = 0; i < count; i++)
          ret.Add(tvt.ShearForce_Nxy.At(i));
      }
      return ret;
    }
    /// <summary>
    /// Collects the BendingMoment_Mxz entries, or returns an empty list when the collection is
    /// missing.
    /// </summary>
    private static List<ForceTargetValueTankType> GetTargetValuesTankMxz(
                                                    TargetValuesTankType tvt
                                                  )
    {
      List<ForceTargetValueTankType> ret = new List<ForceTargetValueTankType>();
      if (tvt == null)
        return ret;
      if (tvt.BendingMoment_Mxz != null &&
          tvt.BendingMoment_Mxz.Exists &&
          tvt.BendingMoment_Mxz.Count > 0
         )
      {
        int count = tvt.BendingMoment_Mxz.Count;
        for (int i = 0; i < count; i++)
          ret.Add(tvt.BendingMoment_Mxz.At(i));
      }
      return ret;
    }
    /// <summary>
    /// Collects the BendingMoment_Mxy entries, or returns an empty list when the collection is
    /// missing.
    /// </summary>
    private static List<ForceTargetValueTankType> GetTargetValuesTankMxy(
                                                    TargetValuesTankType tvt
                                                  )
    {
      List<ForceTargetValueTankType> ret = new List<ForceTargetValueTankType>();
      if (tvt == null)
        return ret;
      if (tvt.BendingMoment_Mxy != null &&
          tvt.BendingMoment_Mxy.Exists &&
          tvt.BendingMoment_Mxy.Count > 0
         )
      {
        int count = tvt.BendingMoment_Mxy.Count;
        for (int i = 0; i < count; i++)
          ret.Add(tvt.BendingMoment_Mxy.At(i));
      }
      return ret;
    }
    /// <summary>
    /// Collects the TorsionalMoment_Mxx entries, or returns an empty list when the collection is
    /// missing.
    /// </summary>
    private static List<ForceTargetValueTankType> GetTargetValuesTankMxx(
                                                    TargetValuesTankType tvt
                                                  )
    {
      List<ForceTargetValueTankType> ret = new List<ForceTargetValueTankType>();
      if (tvt == null)
        return ret;
      if (tvt.TorsionalMoment_Mxx != null &&
          tvt.TorsionalMoment_Mxx.Exists &&
          tvt.TorsionalMoment_Mxx.Count > 0
         )
      {
        int count = tvt.TorsionalMoment_Mxx.Count;
        for (int i = 0; i < count; i++)
          ret.Add(tvt.TorsionalMoment_Mxx.At(i));
      }
      return ret;
    }
    /// <summary>
    /// Compares one pair of tank target entries attribute by attribute, labelling every message
    /// with the component name passed in, such as "Nxy".
    /// </summary>
    private void CheckForceTargetValueTank(
                   LoadConditionType lc,
                   string component,
                   ForceTargetValueTankType ftv1,
                   ForceTargetValueTankType ftv2
                 )
    {
      if (lc == null)
        return;
      if (ftv1 == null)
        return;
      if (ftv2 == null)
        return;
      // F_c is read without an existence check and compared with _tolForce.
      double fc1 = ftv1.F_c.Value;
      double fc2 = ftv2.F_c.Value;
      if (Math.Abs(fc1 - fc2) > _tolForce)
      {
        string text = "Target value for " +
                      component +
                      " for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      fc1.ToString() + "," +
                      fc2.ToString() + ")";
        LogFileText(text);
      }
      // The target range is compared as an exact string.
      string trange1 = ftv1.TargetValueRange.Value;
      string trange2 = ftv2.TargetValueRange.Value;
      if (trange1 != trange2)
      {
        string text = "Target range for " +
                      component +
                      " for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      trange1 + "," +
                      trange2 + ")";
        LogFileText(text);
      }
      // The x_min and x_max bounds of the target range are each compared with _tolDistance.
      double xmin1 = ftv1.x_min.Value;
      double xmin2 = ftv2.x_min.Value;
      if (Math.Abs(xmin1 - xmin2) > _tolDistance)
      {
        string text = "Target range x min for " +
                      component +
                      " for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      xmin1.ToString() + "," + xmin2.ToString() + ")";
        LogFileText(text);
      }
      double xmax1 = ftv1.x_max.Value;
      double xmax2 = ftv2.x_max.Value;
      if (Math.Abs(xmax1 - xmax2) > _tolDistance)
      {
        string text = "Target range x max for " +
                      component +
                      " for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      xmax1.ToString() + "," + xmax2.ToString() + ")";
        LogFileText(text);
      }
      // ApplyTargetValue is compared as an exact string.
      string appl1 = ftv1.ApplyTargetValue.Value;
      string appl2 = ftv2.ApplyTargetValue.Value;
      if (appl1 != appl2)
      {
        string text = "Target application for " +
                      component +
                      " for loading condition " +
                      GetLoadingConditionName(lc) +
                      " is different (" +
                      appl1 + "," + appl2 + ")";
        LogFileText(text);
      }
      // M_wv_LC is optional. Absence in both files is silent, presence in only one is reported
      // naming that file, and the values are compared only when both exist, using _tolDistance.
      if (ftv1.M_wv_LC.Exists() ||
          ftv2.M_wv_LC.Exists()
         )
      {
        if (ftv1.M_wv_LC.Exists() &&
            ftv2.M_wv_LC.Exists()
           )
        {
          double M_wv_LC1 = ftv1.M_wv_LC.Value;
          double M_wv_LC2 = ftv2.M_wv_LC.Value;
          if (Math.Abs(M_wv_LC1 - M_wv_LC2) > _tolDistance)
          {
            string text = "Target attribute M_wv_LC for " +
                          component +
                          " for loading condition " +
                          GetLoadingConditionName(lc) +
                          " is different (" +
                          M_wv_LC1.ToString() + "," + M_wv_LC2.ToString() + ")";
            LogFileText(text);
          }
        }
        else if (ftv1.M_wv_LC.Exists())
        {
          string text = "Target attribute M_wv_LC for " +
                        component +
                        " for loading condition " +
                        GetLoadingConditionName(lc) +
                        " is specified in XML file 1 but not in XML file 2";
          LogFileText(text);
        }
        else if (ftv2.M_wv_LC.Exists())
        {
          string text = "Target attribute M_wv_LC for " +
                        component +
                        " for loading condition " +
                        GetLoadingConditionName(lc) +
                        " is specified in XML file 2 but not in XML file 1";
          LogFileText(text);
        }
      }
      // x_bhd follows the same three-way presence rule as M_wv_LC, and its values are compared
      // with _tolMoment.
      if (ftv1.x_bhd.Exists() ||
          ftv2.x_bhd.Exists()
         )
      {
        if (ftv1.x_bhd.Exists() &&
            ftv2.x_bhd.Exists()
           )
        {
          double x_bhd1 = ftv1.x_bhd.Value;
          double x_bhd2 = ftv2.x_bhd.Value;
          if (Math.Abs(x_bhd1 - x_bhd2) > _tolMoment)
          {
            string text = "Target attribute x_bhd for " +
                          component +
                          " for loading condition " +
                          GetLoadingConditionName(lc) +
                          " is different (" +
                          x_bhd1.ToString() + "," + x_bhd2.ToString() + ")";
            LogFileText(text);
          }
        }
        else if (ftv1.x_bhd.Exists())
        {
          string text = "Target attribute x_bhd for " +
                        component +
                        " for loading condition " +
                        GetLoadingConditionName(lc) +
                        " is specified in XML file 1 but not in XML file 2";
          LogFileText(text);
        }
        else if (ftv2.x_bhd.Exists())
        {
          string text = "Target attribute x_bhd for " +
                        component +
                        " for loading condition " +
                        GetLoadingConditionName(lc) +
                        " is specified in XML file 2 but not in XML file 1";
          LogFileText(text);
        }
      }
    }

    /// <summary>
    /// Appends every CompartmentLoad entry of the condition in document order. A null condition or
    /// list, or a missing collection, adds nothing.
    /// </summary>
    private static void GetLoadingConditionCompartmentLoads(
                          LoadConditionType lc,
                          List<CompartmentLoadType> compLoads
                        )
    {
      if (lc == null)
        return;
      if (compLoads == null)
        return;
      if (lc.CompartmentLoad != null &&
          lc.CompartmentLoad.Exists &&
          lc.CompartmentLoad.Count > 0
         )
      {
        int count = lc.CompartmentLoad.Count;
        for (int i = 0; i < count; i++)
        {
          compLoads.Add(lc.CompartmentLoad.At(i));
        }
      }
    }

    /// <summary>
    /// Compares one paired compartment load. A differing LoadType ends the comparison after one
    /// line. Otherwise the dry or the liquid sub-load is compared, its plate loads and normal
    /// pressures are collected into prls and npls, and those lists are compared after the branch.
    /// </summary>
    private void CheckCompartmentLoads(LoadConditionType lc,
                                       CompartmentLoadType cLoad1,
                                       CompartmentLoadType cLoad2
                                      )
    {
      if (cLoad1 == null)
        return;
      if (cLoad2 == null)
        return;
      // The file-1 point identifies the load in every message below.
      Vector posp1 = GetCompartmentLoadPointInCompartment(cLoad1);
      string ltype1 = cLoad1.LoadType.Value;
      string ltype2 = cLoad2.LoadType.Value;
      if (ltype1 != ltype2)
      {
        string text = "Load type for compartment load with point in compartment " +
                      Vec2Str(posp1) + " for loading condition " +
                      GetLoadingConditionName(lc) + " is different (" +
                      ltype1 + "," + ltype2 + ")";
        LogFileText(text);
        return;
      }
      List<PlateLoadType> prls1 = new List<PlateLoadType>();
      List<PlateLoadType> prls2 = new List<PlateLoadType>();
      List<LoadFunctionType> npls1 = new List<LoadFunctionType>();
      List<LoadFunctionType> npls2 = new List<LoadFunctionType>();
      // Only the exact string "Dry cargo" selects the dry branch. Every other load type, including
      // an empty one, is treated as a liquid load.
      if (ltype1 == "Dry cargo")
      {
        DryCargoLoadType drLoad1 = GetCompartmentLoadDryCargoLoad(cLoad1);
        DryCargoLoadType drLoad2 = GetCompartmentLoadDryCargoLoad(cLoad2);
        // A sub-load absent from both files is silent. When it is present in only one, that file
        // is named and nothing further is compared.
        if (drLoad1 != null ||
            drLoad2 != null
           )
        {
          if (drLoad1 == null)
          {
            string text = "Dry cargo load for compartment load with point in compartment " +
                          Vec2Str(posp1) + " for loading condition " +
                          GetLoadingConditionName(lc) + " was found in XML file 2 but not in XML file 1";
            LogFileText(text);
          }
          else if (drLoad2 == null)
          {
            string text = "Dry cargo load for compartment load with point in compartment " +
                          Vec2Str(posp1) + " for loading condition " +
                          GetLoadingConditionName(lc) + " was found in XML file 1 but not in XML file 2";
            LogFileText(text);
          }
          else
          {
            // The dry-cargo density is compared with _tolDensity.
            double density2_1 = drLoad1.Density2.Value;
            double density2_2 = drLoad2.Density2.Value;
            if (Math.Abs(density2_1 - density2_2) > _tolDensity)
            {
              string text = "Density for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            density2_1.ToString() + "," + density2_2.ToString() +
                            ")";
              LogFileText(text);
            }
            // Angle of repose is compared with _tolAngle, which is in the model's angle unit.
            double repAngle1 = drLoad1.AngleOfRepose.Value;
            double repAngle2 = drLoad2.AngleOfRepose.Value;
            if (Math.Abs(repAngle1 - repAngle2) > _tolAngle)
            {
              string text = "Angle of repose for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            repAngle1.ToString() + "," + repAngle2.ToString() +
                            ")";
              LogFileText(text);
            }
            // The top breadth ratio is compared with a fixed 0.000001 that SetTolerances does not
            // touch.
            double tbratio1 = drLoad1.TopBreadthRatio.Value;
            double tbratio2 = drLoad2.TopBreadthRatio.Value;
            if (Math.Abs(tbratio1 - tbratio2) > 0.000001)
            {
              string text = "Top breadth ratio for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            tbratio1.ToString() + "," + tbratio2.ToString() +
                            ")";
              LogFileText(text);
            }
            double vol1 = drLoad1.DryBulkCargoVolume.Value;
            double vol2 = drLoad2.DryBulkCargoVolume.Value;
            if (Math.Abs(vol1 - vol2) > _tolVolume)
            {
              string text = "Dry bulk cargo volume for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            vol1.ToString() + "," + vol2.ToString() +
                            ")";
              LogFileText(text);
            }
            // The partly-filled setting is compared as an exact string.
            string partlyFilled1 = drLoad1.PartlyFilledVolume.Value;
            string partlyFilled2 = drLoad2.PartlyFilledVolume.Value;
            if (partlyFilled1 != partlyFilled2)
            {
              string text = "Partly filled volume for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            partlyFilled1 + "," + partlyFilled2 +
                            ")";
              LogFileText(text);
            }
            // Plate loads and normal pressures are collected only when both dry sub-loads exist.
            // In the one-sided cases above the lists stay empty and compare equal below.
            if (drLoad1.PlateLoad != null &&
                drLoad1.PlateLoad.Exists &&
                drLoad1.PlateLoad.Count > 0
               )
            {
              for (int i = 0; i < drLoad1.PlateLoad.Count; i++)
                prls1.Add(drLoad1.PlateLoad.At(i));
            }
            if (drLoad2.PlateLoad != null &&
                drLoad2.PlateLoad.Exists &&
                drLoad2.PlateLoad.Count > 0
               )
            {
              for (int i = 0; i < drLoad2.PlateLoad.Count; i++)
                prls2.Add(drLoad2.PlateLoad.At(i));
            }
            if (drLoad1.NormalPressure != null &&
                drLoad1.NormalPressure.Exists &&
                drLoad1.NormalPressure.Count > 0
               )
            {
              for (int i = 0; i < drLoad1.NormalPressure.Count; i++)
                npls1.Add(drLoad1.NormalPressure.At(i));
            }
            if (drLoad2.NormalPressure != null &&
                drLoad2.NormalPressure.Exists &&
                drLoad2.NormalPressure.Count > 0
               )
            {
              for (int i = 0; i < drLoad2.NormalPressure.Count; i++)
                npls2.Add(drLoad2.NormalPressure.At(i));
            }
          }
        }
      }
      else
      {
        // The liquid branch follows the same presence rule, then compares density, the two angle
        // values, liquid type, reference point and grid pressures.
        LiquidCargoLoadType lcLoad1 = GetCompartmentLoadLiquidLoad(cLoad1);
        LiquidCargoLoadType lcLoad2 = GetCompartmentLoadLiquidLoad(cLoad2);
        if (lcLoad1 != null ||
            lcLoad2 != null
           )
        {
          if (lcLoad1 == null)
          {
            string text = "Liquid cargo load for compartment load with point in compartment " +
                          Vec2Str(posp1) + " for loading condition " +
                          GetLoadingConditionName(lc) + " was found in XML file 2 but not in XML file 1";
            LogFileText(text);
          }
          else if (lcLoad2 == null)
          {
            string text = "Liquid cargo load for compartment load with point in compartment " +
                          Vec2Str(posp1) + " for loading condition " +
                          GetLoadingConditionName(lc) + " was found in XML file 1 but not in XML file 2";
            LogFileText(text);
          }
          else
          {
            double density2_1 = lcLoad1.Density2.Value;
            double density2_2 = lcLoad2.Density2.Value;
            if (Math.Abs(density2_1 - density2_2) > _tolDensity)
            {
              string text = "Density for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            density2_1.ToString() + "," + density2_2.ToString() +
                            ")";
              LogFileText(text);
            }
            // Both liquid angle values are compared with _tolAngle.
            double fix1 = lcLoad1.fix.Value;
            double fix2 = lcLoad2.fix.Value;
            if (Math.Abs(fix1 - fix2) > _tolAngle)
            {
              string text = "fix for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            fix1.ToString() + "," + fix2.ToString() +
                            ")";
              LogFileText(text);
            }
            double fiy1 = lcLoad1.fiy.Value;
            double fiy2 = lcLoad2.fiy.Value;
            if (Math.Abs(fiy1 - fiy2) > _tolAngle)
            {
              string text = "fiy for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            fiy1.ToString() + "," + fiy2.ToString() +
                            ")";
              LogFileText(text);
            }
            // TypeOfLiquid is optional, and an absent value reads as an empty string, so absent in
            // both files compares equal.
            string liquidType1 = "";
            if (lcLoad1.TypeOfLiquid.Exists())
              liquidType1 = lcLoad1.TypeOfLiquid.Value;
            string liquidType2 = "";
            if (lcLoad2.TypeOfLiquid.Exists())
              liquidType2 = lcLoad2.TypeOfLiquid.Value;
            if (liquidType1 != liquidType2)
            {
              string text = "Type of liquid for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            liquidType1 + "," + liquidType2 + ")";
              LogFileText(text);
            }
            // The reference point follows the three-way presence rule, and the two points are
            // compared by distance only when both exist.
            Vector refp1 = GetLiquidCargoLoadReferencePoint(lcLoad1);
            Vector refp2 = GetLiquidCargoLoadReferencePoint(lcLoad2);
            if (refp1 != null ||
                refp2 != null
               )
            {
              if (refp1 != null &&
                  refp2 != null
                 )
              {
                if (refp1.distance(refp2) > _tolDistance)
                {
                  string text = "Reference point for liquid cargo load for compartment load with point in compartment " +
                                Vec2Str(posp1) + " for loading condition " +
                                GetLoadingConditionName(lc) + " is different (" +
                                Vec2Str(refp1) + "," + Vec2Str(refp2) +
                                ")";
                  LogFileText(text);
                }
              }
              else if (refp1 != null)
              {
                string text = "Reference point for liquid cargo load for compartment load with point in compartment " +
                              Vec2Str(posp1) + " for loading condition " +
                              GetLoadingConditionName(lc) + " was found in XML file 1 but not in XML file 2";
                LogFileText(text);
              }
              else if (refp2 != null)
              {
                string text = "Reference point for liquid cargo load for compartment load with point in compartment " +
                              Vec2Str(posp1) + " for loading condition " +
                              GetLoadingConditionName(lc) + " was found in XML file 2 but not in XML file 1";
                LogFileText(text);
              }
            }
            // Grid points come from the first Grid of the first NormalPressure of each liquid
            // sub-load.
            List<PressurePointType> grpp1 = new List<PressurePointType>();
            List<PressurePointType> grpp2 = new List<PressurePointType>();
            GetLiquidCargoLoadGridPressurePoints(lcLoad1, grpp1);
            GetLiquidCargoLoadGridPressurePoints(lcLoad2, grpp2);
            if (grpp1.Count != grpp2.Count)
            {
              string text = "Number of grid pressure points for liquid cargo load for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different (" +
                            grpp1.Count.ToString() + "," + grpp2.Count.ToString() +
                            ")";
              LogFileText(text);
            }
            // tryIndex plays the same role as in the sea pressure loop, trying the same index in
            // file 2 before scanning.
            int tryIndex = -1;
            foreach (PressurePointType grpp in grpp1)
            {
              tryIndex++;
              PressurePointType grppInv = GetGridPressurePointInArray(
                                            grpp,
                                            grpp2,
                                            tryIndex
                                          );
              if (grppInv == null)
              {
                Vector posg = GetGridPressurePointPosition(grpp);
                string text = "Grid pressure at position " +
                              Vec2Str(posg) +
                              " for compartment load with point in compartment " +
                              Vec2Str(posp1) + " for loading condition " +
                              GetLoadingConditionName(lc) + " was not found in XML file 2";
                LogFileText(text);
              }
              else
              {
                double prinp1 = GetGridPressurePointValue(grpp);
                double prinp2 = GetGridPressurePointValue(grppInv);
                if (Math.Abs(prinp1 - prinp2) > _tolPressure)
                {
                  Vector posg = GetGridPressurePointPosition(grpp);
                  string text = "Grid pressure at position " +
                                Vec2Str(posg) +
                                " for compartment load with point in compartment " +
                                Vec2Str(posp1) + " for loading condition " +
                                GetLoadingConditionName(lc) + " is different (" +
                                prinp1.ToString() + "," + prinp2.ToString() + ")";
                  LogFileText(text);
                }
              }
            }
            // These lists collect plate loads and normal pressures of the liquid sub-loads, for
            // the shared comparison after the branch.
            if (lcLoad1.PlateLoad != null &&
                lcLoad1.PlateLoad.Exists &&
                lcLoad1.PlateLoad.Count > 0
               )
            {
              for (int i = 0; i < lcLoad1.PlateLoad.Count; i++)
                prls1.Add(lcLoad1.PlateLoad.At(i));
            }
            if (lcLoad2.PlateLoad != null &&
                lcLoad2.PlateLoad.Exists &&
                lcLoad2.PlateLoad.Count > 0
               )
            {
              for (int i = 0; i < lcLoad2.PlateLoad.Count; i++)
                prls2.Add(lcLoad2.PlateLoad.At(i));
            }
            if (lcLoad1.NormalPressure != null &&
                lcLoad1.NormalPressure.Exists &&
                lcLoad1.NormalPressure.Count > 0
               )
            {
              for (int i = 0; i < lcLoad1.NormalPressure.Count; i++)
                npls1.Add(lcLoad1.NormalPressure.At(i));
            }
            if (lcLoad2.NormalPressure != null &&
                lcLoad2.NormalPressure.Exists &&
                lcLoad2.NormalPressure.Count > 0
               )
            {
              for (int i = 0; i < lcLoad2.NormalPressure.Count; i++)
                npls2.Add(lcLoad2.NormalPressure.At(i));
            }
          }
        }
      }
      // Compartment-level normal pressures: an unequal count is reported, and the individual
      // functions are then not compared at all.
      if (npls1.Count != npls2.Count)
      {
        string text = "Number of normal pressures for compartment load with point in compartment " +
                      Vec2Str(posp1) + " for loading condition " +
                      GetLoadingConditionName(lc) + " is different (" +
                      npls1.Count.ToString() + "," + npls2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      else
      {
        foreach (LoadFunctionType npl1 in npls1)
        {
          // Normal pressures defined by a JSFunction are skipped and never compared. Only
          // coefficient-based functions are paired.
          if (!npl1.JSFunction.Exists)
          {
            // Each match is removed from npls2, so two equal functions in file 1 cannot both pair
            // with one function in file 2.
            LoadFunctionType npl2 = GetNormalPressureInArray(npl1, npls2);
            if (npl2 == null)
            {
              string text = "Normal pressure for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different";
              // When exactly one file-2 function remains, both sets of K1 to K4 are appended to
              // the message to show what differs. With several candidates only the generic line is
              // written.
              if (npls2.Count == 1)
              {
                npl2 = npls2[0];
                text = text + " (" +
                       npl1.K1.Value.ToString() + "," +
                       npl1.K2.Value.ToString() + "," +
                       npl1.K3.Value.ToString() + "," +
                       npl1.K4.Value.ToString() + ")";
                text = text + " (" +
                       npl2.K1.Value.ToString() + "," +
                       npl2.K2.Value.ToString() + "," +
                       npl2.K3.Value.ToString() + "," +
                       npl2.K4.Value.ToString() + ")";
              }
              LogFileText(text);
            }
            else
            {
              npls2.Remove(npl2);
            }
          }
        }
      }
      // A plate-load count difference is reported, but pairing by plate ID still runs for every
      // file-1 plate load.
      if (prls1.Count != prls2.Count)
      {
        string text = "Number of plate loads for compartment load with point in compartment " +
                      Vec2Str(posp1) + " for loading condition " +
                      GetLoadingConditionName(lc) + " is different (" +
                      prls1.Count.ToString() + "," + prls2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (PlateLoadType pll1 in prls1)
      {
        // Plate loads are paired by their PlateID within this compartment load.
        PlateLoadType pll2 = GetPlateLoadInArray(pll1, prls2);
        if (pll2 == null)
        {
          string text = "Plate load " + GetPlateLoadPlateID(pll1) +
                        " for compartment load with point in compartment " +
                        Vec2Str(posp1) + " for loading condition " +
                        GetLoadingConditionName(lc) + " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          // npls1 and npls2 are reused for each plate load's own normal pressures, discarding the
          // compartment-level lists already compared above.
          npls1.Clear();
          npls2.Clear();
          GetPlateLoadNormalPressures(pll1, npls1);
          GetPlateLoadNormalPressures(pll2, npls2);
          // At this level a count difference does not skip the matching below, so each unmatched
          // function also gets its own line.
          if (npls1.Count != npls2.Count)
          {
            string text = "Number of normal pressures for plate load " +
                          GetPlateLoadPlateID(pll1) +
                          " for compartment load with point in compartment " +
                          Vec2Str(posp1) + " for loading condition " +
                          GetLoadingConditionName(lc) + " is different (" +
                          npls1.Count.ToString() + "," + npls2.Count.ToString() +
                          ")";
            LogFileText(text);
          }
          foreach (LoadFunctionType npl1 in npls1)
          {
            if (!npl1.JSFunction.Exists)
            {
              // The same one-to-one removal from npls2 applies here.
              LoadFunctionType npl2 = GetNormalPressureInArray(npl1, npls2);
              if (npl2 == null)
              {
                string text = "Normal pressure for plate load " +
                              GetPlateLoadPlateID(pll1) +
                              " for compartment load with point in compartment " +
                              Vec2Str(posp1) + " for loading condition " +
                              GetLoadingConditionName(lc) + " is different";
                if (npls2.Count == 1)
                {
                  npl2 = npls2[0];
                  text = text + " (" +
                         npl1.K1.Value.ToString() + "," +
                         npl1.K2.Value.ToString() + "," +
                         npl1.K3.Value.ToString() + "," +
                         npl1.K4.Value.ToString() + ")";
                  text = text + " (" +
                         npl2.K1.Value.ToString() + "," +
                         npl2.K2.Value.ToString() + "," +
                         npl2.K3.Value.ToString() + "," +
                         npl2.K4.Value.ToString() + ")";
                }
                LogFileText(text);
              }
              else
              {
                npls2.Remove(npl2);
              }
            }
          }
          // The shear tractions of each paired plate load are collected into fresh lists.
          List<DryTractionType> stls1 = new List<DryTractionType>();
          List<DryTractionType> stls2 = new List<DryTractionType>();
          GetPlateLoadShearTractions(pll1, stls1);
          GetPlateLoadShearTractions(pll2, stls2);
          if (stls1.Count != stls2.Count)
          {
            string text = "Number of shear tractions for plate load " +
                          GetPlateLoadPlateID(pll1) +
                          " for compartment load with point in compartment " +
                          Vec2Str(posp1) + " for loading condition " +
                          GetLoadingConditionName(lc) + " is different (" +
                          stls1.Count.ToString() + "," + stls2.Count.ToString() +
                          ")";
            LogFileText(text);
          }
          foreach (DryTractionType stl1 in stls1)
          {
            // Matched tractions are removed from stls2, so each file-2 traction pairs with at most
            // one file-1 traction.
            DryTractionType stl2 = GetTractionLoadInArray(stl1, stls2);
            if (stl2 == null)
            {
              string text = "Shear traction for plate load " +
                            GetPlateLoadPlateID(pll1) +
                            " for compartment load with point in compartment " +
                            Vec2Str(posp1) + " for loading condition " +
                            GetLoadingConditionName(lc) + " is different";
              LogFileText(text);
            }
            else
            {
              stls2.Remove(stl2);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the first compartment load whose point lies strictly within _tolDistance of the
    /// reference point. A reference without a point returns null.
    /// </summary>
    private CompartmentLoadType GetCompartmentLoadInArray(
                                  CompartmentLoadType refCompLoad,
                                  List<CompartmentLoadType> compLoads
                                )
    {
      if (refCompLoad == null)
        return null;
      if (compLoads == null)
        return null;
      Vector refPoint = GetCompartmentLoadPointInCompartment(refCompLoad);
      if (refPoint == null)
        return null;
      CompartmentLoadType complo = null;
      for (int i = 0; (i < compLoads.Count) && (complo == null); i++)
      {
        CompartmentLoadType compl = compLoads[i];
        Vector point = GetCompartmentLoadPointInCompartment(compl);
        if (refPoint.distance(point) < _tolDistance)
          complo = compl;
      }
      return complo;
    }
    /// <summary>
    /// Builds a Vector from the first PointInCompartment entry of the load, or returns null when
    /// there is none.
    /// </summary>
    private static Vector GetCompartmentLoadPointInCompartment(
                            CompartmentLoadType compLoad
                          )
    {
      if (compLoad == null)
        return null;
      Vector ret = null;
      if (compLoad.PointInCompartment != null &&
          compLoad.PointInCompartment.Exists &&
          compLoad.PointInCompartment.Count > 0
         )
      {
        PointType p = compLoad.PointInCompartment.First;
        ret = new Vector(p.X.Value, p.Y.Value, p.Z.Value);
      }
      return ret;
    }
    /// <summary>
    /// Returns the first DryCargoLoad entry, or null when the load has none.
    /// </summary>
    private static DryCargoLoadType GetCompartmentLoadDryCargoLoad(
                                      CompartmentLoadType compLoad
                                    )
    {
      if (compLoad == null)
        return null;
      DryCargoLoadType ret = null;
      if (compLoad.DryCargoLoad != null &&
          compLoad.DryCargoLoad.Exists &&
          compLoad.DryCargoLoad.Count > 0
         )
        ret = compLoad.DryCargoLoad.First;
      return ret;
    }
    /// <summary>
    /// Returns the first LiquidCargoLoad entry, or null when the load has none.
    /// </summary>
    private static LiquidCargoLoadType
      GetCompartmentLoadLiquidLoad(CompartmentLoadType compLoad)
    {
      if (compLoad == null)
        return null;
      LiquidCargoLoadType ret = null;
      if (compLoad.LiquidCargoLoad != null &&
          compLoad.LiquidCargoLoad.Exists &&
          compLoad.LiquidCargoLoad.Count > 0
         )
        ret = compLoad.LiquidCargoLoad.First;
      return ret;
    }
    /// <summary>
    /// Builds a Vector from the first ReferencePoint of the liquid load. Returns null when the
    /// load, the collection or the point is missing.
    /// </summary>
    private static Vector GetLiquidCargoLoadReferencePoint(
                            LiquidCargoLoadType lcl
                          )
    {
      if (lcl == null)
        return null;
      if (lcl.ReferencePoint == null ||
          lcl.ReferencePoint.Count <= 0
         )
        return null;
      PointType p = lcl.ReferencePoint.First;
      if (p == null)
        return null;
      return new Vector(p.X.Value, p.Y.Value, p.Z.Value);
    }
    /// <summary>
    /// Walks from the first NormalPressure to its first Grid, then appends that grid's
    /// PressurePoint entries in document order. Any missing level returns without adding.
    /// </summary>
    private void GetLiquidCargoLoadGridPressurePoints(
                   LiquidCargoLoadType lcl,
                   List<PressurePointType> pressurePoints
                 )
    {
      if (lcl == null)
        return;
      if (pressurePoints == null)
        return;
      if (lcl.NormalPressure == null ||
          lcl.NormalPressure.Count <= 0
         )
        return;
      LoadFunctionType funcType = lcl.NormalPressure.First;
      if (funcType == null)
        return;
      if (funcType.Grid == null ||
          funcType.Grid.Count <= 0
         )
        return;
      GridPressurePointBasisType gridPoints = funcType.Grid.First;
      if (gridPoints != null &&
          gridPoints.PressurePoint != null &&
          gridPoints.PressurePoint.Exists &&
          gridPoints.PressurePoint.Count > 0
         )
      {
        int count = gridPoints.PressurePoint.Count;
        for (int i = 0; i < count; i++)
          pressurePoints.Add(gridPoints.PressurePoint.At(i));
      }
    }
    /// <summary>
    /// Pairs a normal pressure by its four coefficients, each absent coefficient reading as 0.0.
    /// All four must differ by strictly less than _tolPressureFunction. With 0.01, K1 of 1.0 pairs
    /// with 1.005, but not with 1.02. The first matching candidate is returned.
    /// </summary>
    private LoadFunctionType GetNormalPressureInArray(
                               LoadFunctionType refNP,
                               List<LoadFunctionType> normalPressures
                             )
    {
      if (refNP == null)
        return null;
      if (normalPressures == null ||
          normalPressures.Count <= 0
         )
        return null;
      double k1 = refNP.K1.Exists() ? refNP.K1.Value : 0.0;
      double k2 = refNP.K2.Exists() ? refNP.K2.Value : 0.0;
      double k3 = refNP.K3.Exists() ? refNP.K3.Value : 0.0;
      double k4 = refNP.K4.Exists() ? refNP.K4.Value : 0.0;
      LoadFunctionType np = null;
      for (int i = 0; (i < normalPressures.Count) && (np == null); i++)
      {
        LoadFunctionType np1 = normalPressures[i];
        double ki1 = np1.K1.Exists() ? np1.K1.Value : 0.0;
        double ki2 = np1.K2.Exists() ? np1.K2.Value : 0.0;
        double ki3 = np1.K3.Exists() ? np1.K3.Value : 0.0;
        double ki4 = np1.K4.Exists() ? np1.K4.Value : 0.0;
        if (Math.Abs(k1 - ki1) < _tolPressureFunction &&
            Math.Abs(k2 - ki2) < _tolPressureFunction &&
            Math.Abs(k3 - ki3) < _tolPressureFunction &&
            Math.Abs(k4 - ki4) < _tolPressureFunction
           )
          np = np1;
      }
      return np;
    }
    /// <summary>
    /// Pairs a shear traction by its two direction points and its four K coefficients. K1 to K3 use
    /// _tolPressureFunction, and K4 uses _tolPressure. All six tests must pass for the first
    /// candidate to be chosen.
    /// </summary>
    private DryTractionType GetTractionLoadInArray(
                              DryTractionType refTL,
                              List<DryTractionType> tractionLoads
                            )
    {
      if (refTL == null)
        return null;
      if (tractionLoads == null ||
          tractionLoads.Count <= 0
         )
        return null;
      // These vectors are filled by GetTractionLoadDirection. When a direction point is absent,
      // its vector keeps the state it had when constructed.
      Vector refStartPoint = new Vector();
      Vector refEndPoint = new Vector();
      GetTractionLoadDirection(refTL, refStartPoint, refEndPoint);
      double refK1 = refTL.K1.Value;
      double refK2 = refTL.K2.Value;
      double refK3 = refTL.K3.Value;
      double refK4 = refTL.K4.Value;
      DryTractionType cmpTL = null;
      for (int i = 0; (i < tractionLoads.Count) && (cmpTL == null); i++)
      {
        DryTractionType tl = tractionLoads[i];
        Vector startPoint = new Vector();
        Vector endPoint = new Vector();
        GetTractionLoadDirection(tl, startPoint, endPoint);
        double k1 = tl.K1.Value;
        double k2 = tl.K2.Value;
        double k3 = tl.K3.Value;
        double k4 = tl.K4.Value;
        if (refStartPoint.distance(startPoint) < _tolDistance &&
            refEndPoint.distance(endPoint) < _tolDistance &&
            Math.Abs(refK1 - k1) < _tolPressureFunction &&
            Math.Abs(refK2 - k2) < _tolPressureFunction &&
            Math.Abs(refK3 - k3) < _tolPressureFunction &&
            Math.Abs(refK4 - k4) < _tolPressure
           )
          cmpTL = tl;
      }
      return cmpTL;
    }
    /// <summary>
    /// Writes into the vectors passed in by the caller through init, rather than returning new
    /// ones. The result is true only when both points were found. A vector whose point is absent is
    /// left unchanged.
    /// </summary>
    private static bool GetTractionLoadDirection(
                          DryTractionType stLoad,
                          Vector sp,
                          Vector ep
                        )
    {
      if (stLoad == null)
        return false;
      if (sp == null)
        return false;
      if (ep == null)
        return false;
      if (stLoad.LoadDirection == null ||
          !stLoad.LoadDirection.Exists
         )
        return false;
      bool first = false;
      bool second = false;
      LoadDirectionType ldir = stLoad.LoadDirection.First;
      if (ldir.FirstPoint != null &&
          ldir.FirstPoint.Exists &&
          ldir.FirstPoint.Count > 0
         )
      {
        PointType p = ldir.FirstPoint.First;
        sp.init(p.X.Value, p.Y.Value, p.Z.Value);
        first = true;
      }
      if (ldir.SecondPoint != null &&
          ldir.SecondPoint.Exists &&
          ldir.SecondPoint.Count > 0
         )
      {
        PointType p = ldir.SecondPoint.First;
        ep.init(p.X.Value, p.Y.Value, p.Z.Value);
        second = true;
      }
      return (first && second);
    }
    /// <summary>
    /// Performs a linear search by exact plate ID, and the first equal ID wins.
    /// </summary>
    private static PlateLoadType GetPlateLoadInArray(
                                  PlateLoadType refplLoad,
                                  List<PlateLoadType> plLoads
                                )
    {
      if (refplLoad == null)
        return null;
      if (plLoads == null ||
          plLoads.Count <= 0
         )
        return null;
      string refplID = GetPlateLoadPlateID(refplLoad);
      PlateLoadType cmpLoad = null;
      for (int i = 0; (i < plLoads.Count) && (cmpLoad == null); i++)
      {
        PlateLoadType pl = plLoads[i];
        string plID = GetPlateLoadPlateID(pl);
        if (refplID == plID)
          cmpLoad = pl;
      }
      return cmpLoad;
    }
    /// <summary>
    /// Returns an empty string for a null plate load or one without a PlateID.
    /// </summary>
    private static string GetPlateLoadPlateID(PlateLoadType plLoad)
    {
      if (plLoad == null)
        return "";
      if (!plLoad.PlateID.Exists())
        return "";
      return plLoad.PlateID.Value;
    }
    /// <summary>
    /// Appends every NormalPressure of the plate load, or nothing when that collection reports that
    /// it does not exist.
    /// </summary>
    private static void GetPlateLoadNormalPressures(
                          PlateLoadType plLoad,
                          List<LoadFunctionType> npLoads
                        )
    {
      if (plLoad == null)
        return;
      if (npLoads == null)
        return;
      if (!plLoad.NormalPressure.Exists)
        return;
      int count = plLoad.NormalPressure.Count;
      for (int i = 0; i < count; i++)
        npLoads.Add(plLoad.NormalPressure.At(i));
    }
    /// <summary>
    /// Appends every ShearTraction of the plate load, or nothing when that collection reports that
    /// it does not exist.
    /// </summary>
    private static void GetPlateLoadShearTractions(
                          PlateLoadType plLoad,
                          List<DryTractionType> stLoads
                        )
    {
      if (plLoad == null)
        return;
      if (stLoads == null)
        return;
      if (!plLoad.ShearTraction.Exists)
        return;
      int count = plLoad.ShearTraction.Count;
      for (int i = 0; i < count; i++)
        stLoads.Add(plLoad.ShearTraction.At(i));
    }

    /// <summary>
    /// Appends every PointLoad of the condition in document order.
    /// </summary>
    private static void GetLoadingConditionPointLoads(
                          LoadConditionType lc,
                          List<PointLoadType> pointLoads
                        )
    {
      if (lc == null)
        return;
      if (pointLoads == null)
        return;
      if (lc.PointLoad != null &&
          lc.PointLoad.Exists &&
          lc.PointLoad.Count > 0
         )
      {
        int count = lc.PointLoad.Count;
        for (int i = 0; i < count; i++)
        {
          PointLoadType pIn = lc.PointLoad.At(i);
          pointLoads.Add(pIn);
        }
      }
    }
    /// <summary>
    /// Returns the first point load whose position lies strictly within _tolDistance of the
    /// reference position.
    /// </summary>
    private PointLoadType GetPointLoadInArray(
                            PointLoadType refPointLoad,
                            List<PointLoadType> pointLoads
                          )
    {
      if (refPointLoad == null)
        return null;
      if (pointLoads == null ||
          pointLoads.Count <= 0
         )
        return null;
      Vector refPos = GetPointLoadPosition(refPointLoad);
      if (refPos == null)
        return null;
      PointLoadType pLoad = null;
      for (int i = 0; (i < pointLoads.Count) && (pLoad == null); i++)
      {
        PointLoadType pl = pointLoads[i];
        Vector pos = GetPointLoadPosition(pl);
        if (pos != null &&
            refPos.distance(pos) < _tolDistance
           )
          pLoad = pl;
      }
      return pLoad;
    }
    /// <summary>
    /// Never returns null for a non-null load: without a Position the result is (0,0,0).
    /// Position-less point loads therefore pair with each other and with loads at the origin.
    /// </summary>
    private static Vector GetPointLoadPosition(PointLoadType pointLoad)
    {
      if (pointLoad == null)
        return null;
      Vector ret = new Vector(0.0, 0.0, 0.0);
      if (pointLoad.Position != null &&
          pointLoad.Position.Exists &&
          pointLoad.Position.Count > 0
         )
      {
        PointType p = pointLoad.Position.First;
        ret.init(p.X.Value, p.Y.Value, p.Z.Value);
      }
      return ret;
    }
    /// <summary>
    /// Builds the force vector from FX, FY and FZ, read without existence checks.
    /// </summary>
    private static Vector GetPointLoadForce(PointLoadType pointLoad)
    {
      if (pointLoad == null)
        return null;
      return new Vector(
                   pointLoad.FX.Value,
                   pointLoad.FY.Value,
                   pointLoad.FZ.Value
                 );
    }
    /// <summary>
    /// Builds the moment vector from MX, MY and MZ, read without existence checks.
    /// </summary>
    private static Vector GetPointLoadMoment(PointLoadType pointLoad)
    {
      if (pointLoad == null)
        return null;
      return new Vector(
                   pointLoad.MX.Value,
                   pointLoad.MY.Value,
                   pointLoad.MZ.Value
                 );
    }

    /// <summary>
    /// Appends every LineLoad of the condition in document order.
    /// </summary>
    private static void GetLoadingConditionLineLoads(
                          LoadConditionType lc,
                          List<LineLoadType> lineLoads
                        )
    {
      if (lc == null)
        return;
      if (lineLoads == null)
        return;
      if (lc.LineLoad != null &&
          lc.LineLoad.Exists &&
          lc.LineLoad.Count > 0
         )
      {
        int count = lc.LineLoad.Count;
        for (int i = 0; i < count; i++)
        {
          LineLoadType lIn = lc.LineLoad.At(i);
          lineLoads.Add(lIn);
        }
      }
    }
    /// <summary>
    /// Pairs line loads regardless of their direction. A→B in file 1 matches either A→B or B→A in
    /// file 2, with each end within _tolDistance.
    /// </summary>
    private LineLoadType GetLineLoadInArray(
                           LineLoadType refLineLoad,
                           List<LineLoadType> lineLoads
                         )
    {
      if (refLineLoad == null)
        return null;
      if (lineLoads == null ||
          lineLoads.Count <= 0
         )
        return null;
      Vector refSP = GetLineLoadSP(refLineLoad);
      Vector refEP = GetLineLoadEP(refLineLoad);
      LineLoadType lLoad = null;
      for (int i = 0; (i < lineLoads.Count) && (lLoad == null); i++)
      {
        LineLoadType ll = lineLoads[i];
        Vector sp = GetLineLoadSP(ll);
        Vector ep = GetLineLoadEP(ll);
        if ((refSP.distance(sp) < _tolDistance &&
             refEP.distance(ep) < _tolDistance
            ) ||
            (refSP.distance(ep) < _tolDistance &&
             refEP.distance(sp) < _tolDistance
            )
           )
          lLoad = ll;
      }
      return lLoad;
    }
    /// <summary>
    /// Returns a new Vector, filled from the first StartPoint when present, and null only for a
    /// null load.
    /// </summary>
    private static Vector GetLineLoadSP(LineLoadType lineLoad)
    {
      if (lineLoad == null)
        return null;
      Vector ret = new Vector();
      if (lineLoad.StartPoint != null &&
          lineLoad.StartPoint.Exists &&
          lineLoad.StartPoint.Count > 0
         )
      {
        PointType p = lineLoad.StartPoint.First;
        ret.init(p.X.Value, p.Y.Value, p.Z.Value);
      }
      return ret;
    }
    /// <summary>
    /// Returns a new Vector, filled from the first EndPoint when present, and null only for a null
    /// load.
    /// </summary>
    private static Vector GetLineLoadEP(LineLoadType lineLoad)
    {
      if (lineLoad == null)
        return null;
      Vector ret = new Vector();
      if (lineLoad.EndPoint != null &&
          lineLoad.EndPoint.Exists &&
          lineLoad.EndPoint.Count > 0
         )
      {
        PointType p = lineLoad.EndPoint.First;
        ret.init(p.X.Value, p.Y.Value, p.Z.Value);
      }
      return ret;
    }
    /// <summary>
    /// Builds the intensity vector from px, py and pz.
    /// </summary>
    private static Vector GetLineLoadIntensity(LineLoadType lineLoad)
    {
      if (lineLoad == null)
        return null;
      return new Vector(
                   lineLoad.px.Value,
                   lineLoad.py.Value,
                   lineLoad.pz.Value
                 );
    }

    /// <summary>
    /// Appends every SurfacePressureLoad of the condition in document order.
    /// </summary>
    private static void
      GetLoadingConditionSurfacePressureLoads(
        LoadConditionType lc,
        List<SurfacePressureLoadType> surfacePressureLoads
      )
    {
      if (lc == null)
        return;
      if (surfacePressureLoads == null)
        return;
      if (lc.SurfacePressureLoad != null &&
          lc.SurfacePressureLoad.Exists &&
          lc.SurfacePressureLoad.Count > 0
         )
      {
        int count = lc.SurfacePressureLoad.Count;
        for (int i = 0; i < count; i++)
        {
          SurfacePressureLoadType sp = lc.SurfacePressureLoad.At(i);
          surfacePressureLoads.Add(sp);
        }
      }
    }
    /// <summary>
    /// Pairs surface loads by polygon: the point counts must be equal, and every vertex at the same
    /// index must lie within _tolDistance, with a distance equal to the tolerance still accepted.
    /// The same polygon starting from another vertex, or listed in reverse, does not pair.
    /// </summary>
    private SurfacePressureLoadType GetSurfacePressureLoadInArray(
                                      SurfacePressureLoadType refSurfacePressureLoad,
                                      List<SurfacePressureLoadType> surfacePressureLoads
                                    )
    {
      if (refSurfacePressureLoad == null)
        return null;
      if (surfacePressureLoads == null ||
          surfacePressureLoads.Count <= 0
         )
        return null;
      List<PressurePoint> refPolygon = GetSurfaceLoadPolygon(refSurfacePressureLoad);
      SurfacePressureLoadType surfLoad = null;
      for (int i = 0; (i < surfacePressureLoads.Count) && (surfLoad == null); i++)
      {
        SurfacePressureLoadType sp = surfacePressureLoads[i];
        List<PressurePoint> spPolygon = GetSurfaceLoadPolygon(sp);
        if (refPolygon.Count == spPolygon.Count)
        {
          bool equiv = true;
          for (int j = 0; (j < refPolygon.Count) && equiv; j++)
          {
            if (refPolygon[j].Position.distance(spPolygon[j].Position) >
                _tolDistance
               )
              equiv = false;
          }
          if (equiv)
            surfLoad = sp;
        }
      }
      return surfLoad;
    }
    /// <summary>
    /// Returns null only for a null load. Otherwise it returns a list, empty when no polygon
    /// exists. A vertex without a pressure p reads as 0.0.
    /// </summary>
    private static List<PressurePoint> GetSurfaceLoadPolygon(
                                         SurfacePressureLoadType surfaceLoad
                                       )
    {
      if (surfaceLoad == null)
        return null;
      List<PressurePoint> ret = new List<PressurePoint>();
      if (surfaceLoad.Polygon != null &&
          surfaceLoad.Polygon.Exists &&
          surfaceLoad.Polygon.Count > 0
         )
      {
        PolygonType plg = surfaceLoad.Polygon.First;
        if (plg.PolygonPoint != null &&
            plg.PolygonPoint.Exists &&
            plg.PolygonPoint.Count > 0
           )
        {
          int count = plg.PolygonPoint.Count;
          for (int i = 0; i < count; i++)
          {
            PolygonPointType pp = plg.PolygonPoint.At(i);
            double pr = pp.p.Exists() ? pp.p.Value : 0.0;
            ret.Add(new PressurePoint(
                          new Vector(pp.X.Value, pp.Y.Value, pp.Z.Value),
                          pr
                        )
                   );
          }
        }
      }
      return ret;
    }
    /// <summary>
    /// Reads only the first Plates group, at index 0, and returns its PlateId values. Returns null
    /// for a null load, and otherwise a list that may be empty.
    /// </summary>
    private static List<string> GetSurfaceLoadApplicationPlates(
                                  SurfacePressureLoadType surfaceLoad
                                )
    {
      if (surfaceLoad == null)
        return null;
      List<string> ret = new List<string>();
      if (surfaceLoad.Plates != null &&
          surfaceLoad.Plates.Exists &&
          surfaceLoad.Plates.Count > 0
         )
      {
        int count = surfaceLoad.Plates[0].Plate.Count;
        for (int i = 0; i < count; i++)
        {
          PlateType pl = surfaceLoad.Plates[0].Plate.At(i);
          ret.Add(pl.PlateId.Value);
        }
      }
      return ret;
    }
    /// <summary>
    /// Lists the vertex positions separated by spaces, with a leading and a trailing space. A
    /// two-vertex polygon gives " (0,0,0) (1,0,0) ".
    /// </summary>
    private string GetSurfaceLoadPolygonString(
                     SurfacePressureLoadType surfaceLoad
                   )
    {
      if (surfaceLoad == null)
        return "";
      List<PressurePoint> polygon = GetSurfaceLoadPolygon(surfaceLoad);
      string ret = " ";
      foreach (PressurePoint p in polygon)
      {
        ret = ret + Vec2Str(p.Position) + " ";
      }
      return ret;
    }

    /// <summary>
    /// Pairs sets by name, then compares their member references as lists of strings.
    /// </summary>
    private void CheckSets()
    {
      List<SetType> sets1 = new List<SetType>();
      List<SetType> sets2 = new List<SetType>();
      GetSets(_GRAPIRoot1, sets1);
      GetSets(_GRAPIRoot2, sets2);
      if (sets1.Count != sets2.Count)
      {
        string text = "Number of sets is different (" +
                      sets1.Count.ToString() +
                      "," +
                      sets2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (SetType set1 in sets1)
      {
        SetType set2 = GetSetInArray(set1, sets2);
        if (set2 == null)
        {
          string text = "Set " + GetSetName(set1) +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          List<string> memSet1 = new List<string>();
          List<string> memSet2 = new List<string>();
          GetSetMembers(set1, memSet1);
          GetSetMembers(set2, memSet2);
          // A member count difference is logged, and the membership test still runs.
          if (memSet1.Count != memSet2.Count)
          {
            string text = "Number of members in set " +
                          GetSetName(set1) +
                          " is different (" +
                          memSet1.Count.ToString() +
                          "," +
                          memSet2.Count.ToString() +
                          ")";
            LogFileText(text);
          }
          // The membership test runs one way only, so members found only in file 2 show up only
          // through the count line.
          foreach (string mem in memSet1)
          {
            if (!memSet2.Contains(mem))
            {
              string text = "Member " + mem +
                            "in set " +
                            GetSetName(set1) +
                            " was not found in XML file 2";
              LogFileText(text);
            }
          }
        }
      }
    }
    /// <summary>
    /// Appends the Set entries of the first Sets group of the first System2 element.
    /// </summary>
    private static void GetSets(GRAPIType GRAPIRoot, List<SetType> sets)
    {
      if (GRAPIRoot == null)
        return;
      if (sets == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Sets != null &&
            system.Sets.Exists &&
            system.Sets.Count > 0
           )
        {
          SetsType setsType = system.Sets.First;
          if (setsType.Set != null &&
              setsType.Set.Exists &&
              setsType.Set.Count > 0
             )
          {
            int count = setsType.Set.Count;
            for (int i = 0; i < count; i++)
              sets.Add(setsType.Set.At(i));
          }
        }
      }
    }
    /// <summary>
    /// Returns the first set whose name equals the reference name exactly.
    /// </summary>
    private static SetType GetSetInArray(SetType refSet, List<SetType> sets)
    {
      if (refSet == null)
        return null;
      if (sets == null || sets.Count <= 0)
        return null;
      string refName = GetSetName(refSet);
      SetType set = null;
      for (int i = 0; (i < sets.Count) && (set == null); i++)
      {
        SetType s = sets[i];
        string name = GetSetName(s);
        if (refName == name)
          set = s;
      }
      return set;
    }
    /// <summary>
    /// Returns an empty string for a null set or a missing name.
    /// </summary>
    private static string GetSetName(SetType set)
    {
      if (set == null)
        return "";
      if (set.name == null ||
          !set.name.Exists()
         )
        return "";
      return set.name.Value;
    }
    /// <summary>
    /// Only EntityRef entries with an existing ref2 are added, so references without a target are
    /// ignored both in the count and in membership.
    /// </summary>
    private static void GetSetMembers(SetType set, List<string> members)
    {
      if (set == null)
        return;
      if (members == null)
        return;
      if (set.EntityRef != null &&
          set.EntityRef.Exists &&
          set.EntityRef.Count > 0
         )
      {
        int count = set.EntityRef.Count;
        for (int i = 0; i < count; i++)
        {
          EntityRefType er = set.EntityRef.At(i);
          if (er.ref2 != null && er.ref2.Exists())
            members.Add(er.ref2.Value);
        }
      }
    }

    /// <summary>
    /// Compares the slicer of each file: presence, end points, bounds, relative spacings and cargo
    /// tanks. A slicer present in only one file is reported once, and the method then returns.
    /// </summary>
    private void CheckSlicer()
    {
      SlicerType slicer1 = GetSlicer(_GRAPIRoot1);
      SlicerType slicer2 = GetSlicer(_GRAPIRoot2);
      if (slicer1 == null &&
          slicer2 == null
         )
        return;
      if (slicer1 == null)
      {
        string text = "Slicer was found in XML file 2 but not in XML file 1";
        LogFileText(text);
        return;
      }
      if (slicer2 == null)
      {
        string text = "Slicer was found in XML file 1 but not in XML file 2";
        LogFileText(text);
        return;
      }
      // The defaults differ between file 1 and file 2. When a file lacks an end point, its default
      // vector stays in place. If both files lack it, (1,1,1) against (2,2,2) differ by about
      // 1.73, so the difference is reported.
      Vector sp1 = new Vector(1.0, 1.0, 1.0);
      Vector ep1 = new Vector(1.0, 1.0, 1.0);
      Vector sp2 = new Vector(2.0, 2.0, 2.0);
      Vector ep2 = new Vector(2.0, 2.0, 2.0);
      GetSlicerEndPoints(slicer1,
                         sp1,
                         ep1
                        );
      GetSlicerEndPoints(slicer2,
                         sp2,
                         ep2
                        );
      if (sp1.distance(sp2) > _tolDistance)
      {
        string text = "Slicer start point is different " +
                      Vec2Str(sp1) + " " + Vec2Str(sp2);
        LogFileText(text);
      }
      if (ep1.distance(ep2) > _tolDistance)
      {
        string text = "Slicer end point is different " +
                      Vec2Str(ep1) + " " + Vec2Str(ep2);
        LogFileText(text);
      }
      // The bounds defaults differ in the same way, so a missing SlicerBounds in either file shows
      // as a breadth and height difference.
      double breadth1 = 1.0;
      double height1 = 1.0;
      double breadth2 = 2.0;
      double height2 = 2.0;
      GetSlicerBounds(slicer1, ref breadth1, ref height1);
      GetSlicerBounds(slicer2, ref breadth2, ref height2);
      if (Math.Abs(breadth1 - breadth2) > _tolDistance)
      {
        string text = "Slicer breadth is different (" +
                      breadth1.ToString() + "," +
                      breadth2.ToString() +
                      ")";
        LogFileText(text);
      }
      if (Math.Abs(height1 - height2) > _tolDistance)
      {
        string text = "Slicer height is different (" +
                      height1.ToString() + "," +
                      height2.ToString() +
                      ")";
        LogFileText(text);
      }
      List<double> spacings1 = new List<double>();
      List<double> spacings2 = new List<double>();
      GetSlicerRelativeSpacings(slicer1, spacings1);
      GetSlicerRelativeSpacings(slicer2, spacings2);
      if (spacings1.Count != spacings2.Count)
      {
        string text = "Number of realative spacings for slicer is different (" +
                      spacings1.Count.ToString() + "," +
                      spacings2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      // Spacings are matched by value in any order, with a fixed 0.000001 that SetTolerances does
      // not set. Duplicate values in file 1 may all match one value in file 2.
      foreach (double rel in spacings1)
      {
        bool find = false;
        for (int i = 0; (i < spacings2.Count) && (!find); i++)
        {
          double spcng = spacings2[i];
          if (Math.Abs(rel - spcng) < 0.000001)
            find = true;
        }
        if (!find)
        {
          string text = "Slicer relative spacing " + rel.ToString() +
                        " was not found in XML file 2";
          LogFileText(text);
        }
      }
      // Cargo tanks are paired by their MinX and MaxX extent, and their line loads are then
      // compared.
      List<CargoTankType> cTanks1 = new List<CargoTankType>();
      List<CargoTankType> cTanks2 = new List<CargoTankType>();
      GetSlicerCargoTanks(slicer1, cTanks1);
      GetSlicerCargoTanks(slicer2, cTanks2);
      if (cTanks1.Count != cTanks2.Count)
      {
        string text = "Number of slicer cargo tanks is different (" +
                      cTanks1.Count.ToString() + "," +
                      cTanks2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (CargoTankType cTank1 in cTanks1)
      {
        CargoTankType cTank2 = GetSlicerCargoTankInArray(cTank1, cTanks2);
        if (cTank2 == null)
        {
          // The extent values are used only to name the tank in the message.
          double aftX = 0.0;
          double frwX = 0.0;
          GetSlicerCargoTankExtent(cTank1, ref aftX, ref frwX);
          string text = "Slicer cargo tank " + aftX.ToString() +
                        "->" + frwX.ToString() +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckSlicerCargoTank(cTank1, cTank2);
        }
      }
    }
    /// <summary>
    /// Compares the line loads of one paired slicer cargo tank, gathered across all of its frames.
    /// </summary>
    private void CheckSlicerCargoTank(CargoTankType cargoTank1,
                                      CargoTankType cargoTank2
                                     )
    {
      if (cargoTank1 == null)
        return;
      if (cargoTank2 == null)
        return;
      double aftX = 0.0;
      double frwX = 0.0;
      GetSlicerCargoTankExtent(cargoTank1, ref aftX, ref frwX);
      List<LineLoadType> lineLoads1 = new List<LineLoadType>();
      List<LineLoadType> lineLoads2 = new List<LineLoadType>();
      GetSlicerCargoTankLineLoads(cargoTank1, lineLoads1);
      GetSlicerCargoTankLineLoads(cargoTank2, lineLoads2);
      if (lineLoads1.Count != lineLoads2.Count)
      {
        string text = "Number of line loads for slicer cargo tank " +
                      aftX.ToString() + "->" + frwX.ToString() +
                      " is different (" + lineLoads1.Count.ToString() + "," +
                      lineLoads2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (LineLoadType ll1 in lineLoads1)
      {
        // The end points are read before the lookup, so they can label both the missing and the
        // different messages.
        Vector sp = GetLineLoadSP(ll1);
        Vector ep = GetLineLoadEP(ll1);
        LineLoadType ll2 = GetLineLoadInArray(ll1, lineLoads2);
        if (ll2 == null)
        {
          string text = "Line load between " +
                        Vec2Str(sp) + " " + Vec2Str(ep) +
                        " for slicer cargo tank " +
                        aftX.ToString() + "->" + frwX.ToString() +
                        " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          Vector p1 = GetLineLoadIntensity(ll1);
          Vector p2 = GetLineLoadIntensity(ll2);
          if (p1.distance(p2) > _tolIntensity)
          {
            string text = "Line load between " +
                          Vec2Str(sp) + " " + Vec2Str(ep) +
                          " for slicer cargo tank " +
                          aftX.ToString() + "->" + frwX.ToString() +
                          " has different intensity " +
                          Vec2Str(p1) + " " + Vec2Str(p2);
            LogFileText(text);
          }
        }
      }
    }

    /// <summary>
    /// Returns the first Slicer entry under the first System2 element, or null when there is none.
    /// </summary>
    private SlicerType GetSlicer(GRAPIType GRAPIRoot)
    {
      if (GRAPIRoot == null)
        return null;
      SlicerType slicer = null;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Slicer != null &&
            system.Slicer.Exists &&
            system.Slicer.Count > 0
           )
          slicer = system.Slicer.First;
      }
      return slicer;
    }
    /// <summary>
    /// Fills sp and ep through init from the Co_Ordinates of the first StartPoint and EndPoint.
    /// Returns true only when both are found; an absent point leaves its vector unchanged.
    /// </summary>
    private static bool GetSlicerEndPoints(
                          SlicerType slicer,
                          Vector sp,
                          Vector ep
                        )
    {
      if (slicer == null)
        return false;
      if (sp == null)
        return false;
      if (ep == null)
        return false;
      bool first = false;
      if (slicer.StartPoint != null &&
          slicer.StartPoint.Exists &&
          slicer.StartPoint.Count > 0
         )
      {
        IDPointType idP = slicer.StartPoint.First;
        if (idP.Co_Ordinates != null &&
            idP.Co_Ordinates.Exists &&
            idP.Co_Ordinates.Count > 0
           )
        {
          PointType p = idP.Co_Ordinates.First;
          sp.init(p.X.Value, p.Y.Value, p.Z.Value);
          first = true;
        }
      }
      bool second = false;
      if (slicer.EndPoint != null &&
          slicer.EndPoint.Exists &&
          slicer.EndPoint.Count > 0
         )
      {
        IDPointType idP = slicer.EndPoint.First;
        if (idP.Co_Ordinates != null &&
            idP.Co_Ordinates.Exists &&
            idP.Co_Ordinates.Count > 0
           )
        {
          PointType p = idP.Co_Ordinates.First;
          ep.init(p.X.Value, p.Y.Value, p.Z.Value);
          second = true;
        }
      }
      return (first && second);
    }
    /// <summary>
    /// Writes the first SlicerBounds entry's Breadth and Height into the ref arguments. When none
    /// exists, the caller's values stay unchanged and the result is false.
    /// </summary>
    private static bool GetSlicerBounds(
                          SlicerType slicer,
                          ref double B,
                          ref double H
                        )
    {
      if (slicer == null)
        return false;
      bool ret = false;
      if (slicer.SlicerBounds != null &&
          slicer.SlicerBounds.Exists &&
          slicer.SlicerBounds.Count > 0
         )
      {
        SlicerBoundsType sb = slicer.SlicerBounds.First;
        B = sb.Breadth.Value;
        H = sb.Height.Value;
        ret = true;
      }
      return ret;
    }
    /// <summary>
    /// Appends the Spacing of each RelativeSpacing entry of the first Segments group, in document
    /// order.
    /// </summary>
    private static void GetSlicerRelativeSpacings(
                          SlicerType slicer,
                          List<double> spacings
                        )
    {
      if (slicer == null)
        return;
      if (spacings == null)
        return;
      if (slicer.Segments != null &&
          slicer.Segments.Exists &&
          slicer.Segments.Count > 0
         )
      {
        SegmentsType segs = slicer.Segments.First;
        if (segs.RelativeSpacing != null &&
            segs.RelativeSpacing.Exists &&
            segs.RelativeSpacing.Count > 0
           )
        {
          int count = segs.RelativeSpacing.Count;
          for (int i = 0; i < count; i++)
          {
            RelativeSpacingType rs = segs.RelativeSpacing.At(i);
            spacings.Add(rs.Spacing.Value);
          }
        }
      }
    }
    /// <summary>
    /// Appends each CargoTank of the first CargoTanks group, in document order.
    /// </summary>
    private static void GetSlicerCargoTanks(
                          SlicerType slicer,
                          List<CargoTankType> cargoTanks
                        )
    {
      if (slicer == null)
        return;
      if (cargoTanks == null)
        return;
      if (slicer.CargoTanks != null &&
          slicer.CargoTanks.Exists &&
          slicer.CargoTanks.Count > 0
         )
      {
        CargoTanksType ct = slicer.CargoTanks.First;
        if (ct.CargoTank != null &&
            ct.CargoTank.Exists &&
            ct.CargoTank.Count > 0
           )
        {
          int count = ct.CargoTank.Count;
          for (int i = 0; i < count; i++)
          {
            cargoTanks.Add(ct.CargoTank.At(i));
          }
        }
      }
    }
    /// <summary>
    /// Pairs a tank when both its MinX and its MaxX lie strictly within _tolDistance of the
    /// reference tank's values.
    /// </summary>
    private CargoTankType GetSlicerCargoTankInArray(
                            CargoTankType refCargoTank,
                            List<CargoTankType> cargoTanks
                          )
    {
      if (refCargoTank == null)
        return null;
      if (cargoTanks == null ||
          cargoTanks.Count <= 0
         )
        return null;
      double refAftX = 0.0;
      double refFrwX = 0.0;
      GetSlicerCargoTankExtent(refCargoTank, ref refAftX, ref refFrwX);
      CargoTankType cargoTank = null;
      for (int i = 0; (i < cargoTanks.Count) && (cargoTank == null); i++)
      {
        CargoTankType ct = cargoTanks[i];
        double aftX = 0.0;
        double frwX = 0.0;
        GetSlicerCargoTankExtent(ct, ref aftX, ref frwX);
        if (Math.Abs(refAftX - aftX) < _tolDistance &&
            Math.Abs(refFrwX - frwX) < _tolDistance
           )
          cargoTank = ct;
      }
      return cargoTank;
    }
    /// <summary>
    /// Leaves xAft and xFwd unchanged for a null tank, which is why callers start them at 0.0.
    /// </summary>
    private static void GetSlicerCargoTankExtent(
                          CargoTankType cargoTank,
                          ref double xAft,
                          ref double xFwd
                        )
    {
      if (cargoTank == null)
        return;
      xAft = cargoTank.MinX.Value;
      xFwd = cargoTank.MaxX.Value;
    }
    /// <summary>
    /// Flattens the line loads of every frame into one list. The frame a load belongs to is not
    /// part of the pairing, only its end points.
    /// </summary>
    private static void GetSlicerCargoTankLineLoads(
                          CargoTankType cargoTank,
                          List<LineLoadType> lineLoads
                        )
    {
      if (cargoTank == null)
        return;
      if (lineLoads == null)
        return;
      if (cargoTank.Frames != null &&
          cargoTank.Frames.Exists &&
          cargoTank.Frames.Count > 0
         )
      {
        FramesType frt = cargoTank.Frames.First;
        if (frt.Frame != null &&
            frt.Frame.Exists &&
            frt.Frame.Count > 0
           )
        {
          int fcount = frt.Frame.Count;
          for (int i = 0; i < fcount; i++)
          {
            FrameType ft = frt.Frame.At(i);
            if (ft.LineLoads != null &&
                ft.LineLoads.Exists &&
                ft.LineLoads.Count > 0
               )
            {
              LineLoadsType lls = ft.LineLoads.First;
              if (lls.LineLoad != null &&
                  lls.LineLoad.Exists &&
                  lls.LineLoad.Count > 0
                 )
              {
                int llcount = lls.LineLoad.Count;
                for (int j = 0; j < llcount; j++)
                {
                  LineLoadType ll = lls.LineLoad.At(j);
                  lineLoads.Add(ll);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Support rigid links are planes, paired by their point and by the start and end points of
    /// their normal vector.
    /// </summary>
    private void CheckSupportRigidLinks()
    {
      List<PlaneType> supportRigidLinks1 = new List<PlaneType>();
      List<PlaneType> supportRigidLinks2 = new List<PlaneType>();
      GetSupportRigidLinks(_GRAPIRoot1, supportRigidLinks1);
      GetSupportRigidLinks(_GRAPIRoot2, supportRigidLinks2);
      if (supportRigidLinks1.Count != supportRigidLinks2.Count)
      {
        string text = "Number of support rigid links is different (" +
                      supportRigidLinks1.Count.ToString() +
                      "," +
                      supportRigidLinks2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (PlaneType srl1 in supportRigidLinks1)
      {
        PlaneType srl2 = GetSupportRigidLinkInArray(srl1,
                                                    supportRigidLinks2);
        if (srl2 == null)
        {
          Vector pos1 = new Vector();
          Vector sPoint1 = new Vector();
          Vector ePoint1 = new Vector();
          // The plane geometry is read only to describe the link in the message.
          GetSupportRigidLinkPlane(srl1, pos1, sPoint1, ePoint1);
          string text = "Support rigid link at position " +
                        Vec2Str(pos1) + " with normal vector " +
                        Vec2Str(sPoint1) + " " + Vec2Str(ePoint1) +
                        " was nor found in XML file 2";
          LogFileText(text);
        }
        else
        {
          CheckSupportRigidLink(srl1, srl2);
        }
      }
    }
    /// <summary>
    /// Compares one paired rigid link: its plate segments with their boundary conditions, then its
    /// master node, then its extent.
    /// </summary>
    private void CheckSupportRigidLink(PlaneType srl1,
                                       PlaneType srl2
                                      )
    {
      if (srl1 == null)
        return;
      if (srl2 == null)
        return;
      Vector pos = new Vector();
      Vector sPoint1 = new Vector();
      Vector ePoint1 = new Vector();
      GetSupportRigidLinkPlane(srl1, pos, sPoint1, ePoint1);
      List<PlateSegmentType> pls1 = new List<PlateSegmentType>();
      List<PlateSegmentType> pls2 = new List<PlateSegmentType>();
      GetSupportRigidLinkPlateSegments(srl1, pls1);
      GetSupportRigidLinkPlateSegments(srl2, pls2);
      if (pls1.Count != pls2.Count)
      {
        string text = "Number of plate segments for support rigid link at position " +
                      Vec2Str(pos) + " is different (" +
                      pls1.Count.ToString() + "," +
                      pls2.Count.ToString() + ")";
        LogFileText(text);
      }
      foreach (PlateSegmentType pl1 in pls1)
      {
        PlateSegmentType pl2 = GetPlateSegmentInArray(pl1, pls2);
        if (pl2 == null)
        {
          string text = "Plate segment " + GetPlateSegmentPlateID(pl1) +
                        " for support rigid link at position " +
                        Vec2Str(pos) + " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          // The boundary conditions are wrapped in BndCondition objects, whose IsEqualBC and
          // IsEqualSS perform the comparison.
          BndCondition bc1 = GetPlateSegmentBoundaryCondition(pl1);
          BndCondition bc2 = GetPlateSegmentBoundaryCondition(pl2);
          if (bc1 != null || bc2 != null)
          {
            if (bc1 == null)
            {
              string text = "Plate segment " + GetPlateSegmentPlateID(pl1) +
                            " for support rigid link at position " +
                            Vec2Str(pos) + " im XML file 1 has no boundary conditions";
              LogFileText(text);
            }
            else if (bc2 == null)
            {
              string text = "Plate segment " + GetPlateSegmentPlateID(pl1) +
                            " for support rigid link at position " +
                            Vec2Str(pos) + " im XML file 2 has no boundary conditions";
              LogFileText(text);
            }
            else
            {
              if (!bc1.IsEqualBC(bc2))
              {
                string text = "Plate segment " + GetPlateSegmentPlateID(pl1) +
                              " for support rigid link at position " +
                              Vec2Str(pos) + " has different boundary conditions " +
                              bc1.GetBCString() + " " + bc2.GetBCString();
                LogFileText(text);
              }
              // The same count is passed to IsEqualSS and GetSSString, so the printed spring
              // stiffness covers the same values that were compared.
              int nSSCoords = 3;
              if (!bc1.IsEqualSS(bc2, nSSCoords))
              {
                string text = "Plate segment " + GetPlateSegmentPlateID(pl1) +
                              " for support rigid link at position " +
                              Vec2Str(pos) + " has different spring stiffness " +
                              bc1.GetSSString(nSSCoords) + " " + bc2.GetSSString(nSSCoords);
                LogFileText(text);
              }
            }
          }
        }
      }
      // The master node follows the three-way presence rule, and its boundary conditions are
      // compared only when both exist.
      MasterNodeType masterNode1 = GetRigidLinkPlaneMasterNode(srl1);
      MasterNodeType masterNode2 = GetRigidLinkPlaneMasterNode(srl2);
      if (masterNode1 != null ||
          masterNode2 != null
         )
      {
        if (masterNode1 == null)
        {
          string text = "Master node for support rigid link at position " +
                        Vec2Str(pos) + " was not found in XML file 1";
          LogFileText(text);
        }
        else if (masterNode2 == null)
        {
          string text = "Master node for support rigid link at position " +
                        Vec2Str(pos) + " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          BndCondition bc1 = GetMasterNodeBoundaryConditions(masterNode1);
          BndCondition bc2 = GetMasterNodeBoundaryConditions(masterNode2);
          if (!bc1.IsEqualBC(bc2))
          {
            string text = "Master node for support rigid link at position " +
                          Vec2Str(pos) + " has different boundary conditions " +
                          bc1.GetBCString() + " " + bc2.GetBCString();
            LogFileText(text);
          }
        }
      }
      // The extent vectors are filled from the first PlaneExtent entry. Absent extents keep their
      // constructed state.
      Vector extent1 = new Vector();
      Vector extent2 = new Vector();
      GetRigidLinkPlaneExtent(srl1, extent1);
      GetRigidLinkPlaneExtent(srl2, extent2);
      if (extent1.distance(extent2) > _tolDistance)
      {
        string text = "Extent for support rigid link at position " +
                      Vec2Str(pos) + " is different " +
                      Vec2Str(extent1) + " " + Vec2Str(extent2);
        LogFileText(text);
      }
    }
    /// <summary>
    /// Appends every Plane of the first Planes group under the first System2 element.
    /// </summary>
    private void GetSupportRigidLinks(GRAPIType GRAPIRoot,
                                      List<PlaneType> supportRigidLinks
                                     )
    {
      if (GRAPIRoot == null)
        return;
      if (supportRigidLinks == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Planes != null &&
            system.Planes.Exists &&
            system.Planes.Count > 0
           )
        {
          PlanesType planes = system.Planes.First;
          if (planes.Plane != null &&
              planes.Plane.Exists &&
              planes.Plane.Count > 0
             )
          {
            int count = planes.Plane.Count;
            for (int i = 0; i < count; i++)
              supportRigidLinks.Add(planes.Plane.At(i));
          }
        }
      }
    }
    /// <summary>
    /// Returns the first plane whose point and both normal-vector points all lie strictly within
    /// _tolDistance of the reference plane's.
    /// </summary>
    private PlaneType GetSupportRigidLinkInArray(
                        PlaneType refSRL,
                        List<PlaneType> supportRigidLinks
                      )
    {
      if (refSRL == null)
        return null;
      if (supportRigidLinks == null ||
          supportRigidLinks.Count <= 0
         )
        return null;
      Vector pos1 = new Vector();
      Vector sPoint1 = new Vector();
      Vector ePoint1 = new Vector();
      GetSupportRigidLinkPlane(refSRL, pos1, sPoint1, ePoint1);
      PlaneType supRigLink = null;
      for (int i = 0; (i < supportRigidLinks.Count) && (supRigLink == null); i++)
      {
        PlaneType pln = supportRigidLinks[i];
        Vector pos = new Vector();
        Vector sPoint = new Vector();
        Vector ePoint = new Vector();
        GetSupportRigidLinkPlane(pln, pos, sPoint, ePoint);
        if (pos1.distance(pos) < _tolDistance &&
            sPoint1.distance(sPoint) < _tolDistance &&
            ePoint1.distance(ePoint) < _tolDistance
           )
          supRigLink = pln;
      }
      return supRigLink;
    }
    /// <summary>
    /// Fills pt, nvsp and nvep through init from the first PlaneGeometryID. Returns true only when
    /// all three points are found.
    /// </summary>
    private static bool GetSupportRigidLinkPlane(
                          PlaneType srl,
                          Vector pt,
                          Vector nvsp,
                          Vector nvep
                        )
    {
      if (srl == null)
        return false;
      if (pt == null)
        return false;
      if (nvsp == null)
        return false;
      if (nvep == null)
        return false;
      bool sPt = false;
      bool svSp = false;
      bool svEp = false;
      if (srl.PlaneGeometryID != null &&
          srl.PlaneGeometryID.Exists &&
          srl.PlaneGeometryID.Count > 0
         )
      {
        PlaneGeometryIDType pgid = srl.PlaneGeometryID.First;
        if (pgid.Point != null &&
            pgid.Point.Exists &&
            pgid.Point.Count > 0
           )
        {
          PointType p = pgid.Point.First;
          pt.init(p.X.Value, p.Y.Value, p.Z.Value);
          sPt = true;
        }
        if (pgid.UnitNormalVector != null &&
            pgid.UnitNormalVector.Exists &&
            pgid.UnitNormalVector.Count > 0
           )
        {
          UnitVector2Type uv = pgid.UnitNormalVector.First;
          if (uv.StartPoint != null &&
              uv.StartPoint.Exists &&
              uv.StartPoint.Count > 0
             )
          {
            PointType p = uv.StartPoint.First;
            nvsp.init(p.X.Value, p.Y.Value, p.Z.Value);
            svSp = true;
          }
          if (uv.EndPoint != null &&
              uv.EndPoint.Exists &&
              uv.EndPoint.Count > 0
             )
          {
            PointType p = uv.EndPoint.First;
            nvep.init(p.X.Value, p.Y.Value, p.Z.Value);
            svEp = true;
          }
        }
      }
      return (sPt && svSp && svEp);
    }
    /// <summary>
    /// Appends the PlateSegment entries of the plane's first Curve, in document order.
    /// </summary>
    private static void GetSupportRigidLinkPlateSegments(
                          PlaneType srl,
                          List<PlateSegmentType> plateSegments
                        )
    {
      if (srl == null)
        return;
      if (plateSegments == null)
        return;
      if (srl.Curve != null &&
          srl.Curve.Exists &&
          srl.Curve.Count > 0
         )
      {
        CurveType crv = srl.Curve.First;
        if (crv.PlateSegment != null &&
            crv.PlateSegment.Exists &&
            crv.PlateSegment.Count > 0
           )
        {
          int count = crv.PlateSegment.Count;
          for (int i = 0; i < count; i++)
            plateSegments.Add(crv.PlateSegment.At(i));
        }
      }
    }
    /// <summary>
    /// Performs a linear search by exact plate ID, and the first equal ID wins.
    /// </summary>
    private static PlateSegmentType GetPlateSegmentInArray(
                                      PlateSegmentType refPlateSegment,
                                      List<PlateSegmentType> plateSegments
                                    )
    {
      if (refPlateSegment == null)
        return null;
      if (plateSegments == null ||
          plateSegments.Count <= 0
         )
        return null;
      string refID = GetPlateSegmentPlateID(refPlateSegment);
      PlateSegmentType plSegment = null;
      for (int i = 0; (i < plateSegments.Count) && (plSegment == null); i++)
      {
        PlateSegmentType pls = plateSegments[i];
        string id = GetPlateSegmentPlateID(pls);
        if (refID == id)
          plSegment = pls;
      }
      return plSegment;
    }
    /// <summary>
    /// Returns an empty string for a null segment or a missing PlateId.
    /// </summary>
    private static string GetPlateSegmentPlateID(
                            PlateSegmentType plateSegment
                          )
    {
      if (plateSegment == null)
        return "";
      string ret = "";
      if (plateSegment.PlateId.Exists())
        ret = plateSegment.PlateId.Value;
      return ret;
    }
    /// <summary>
    /// Wraps the first BoundaryConditions entry of the segment, or returns null when there is none.
    /// </summary>
    private BndCondition GetPlateSegmentBoundaryCondition(
                           PlateSegmentType plateSegment
                         )
    {
      if (plateSegment == null)
        return null;
      BndCondition ret = null;
      if (plateSegment.BoundaryConditions != null &&
          plateSegment.BoundaryConditions.Exists &&
          plateSegment.BoundaryConditions.Count > 0
         )
        ret = new BndCondition(plateSegment.BoundaryConditions.First);
      return ret;
    }
    /// <summary>
    /// Returns the first MasterNode of the plane, or null when there is none.
    /// </summary>
    private static MasterNodeType GetRigidLinkPlaneMasterNode(PlaneType srl)
    {
      if (srl == null)
        return null;
      MasterNodeType ret = null;
      if (srl.MasterNode != null &&
          srl.MasterNode.Exists &&
          srl.MasterNode.Count > 0
         )
        ret = srl.MasterNode.First;
      return ret;
    }
    /// <summary>
    /// Writes the first PlaneExtent point into the caller's vector through init. Nothing changes
    /// when there is no extent.
    /// </summary>
    private static void GetRigidLinkPlaneExtent(
                          PlaneType srl,
                          Vector extent
                        )
    {
      if (srl == null)
        return;
      if (extent == null)
        return;
      if (srl.PlaneExtent != null &&
          srl.PlaneExtent.Exists &&
          srl.PlaneExtent.Count > 0
         )
      {
        PointType p = srl.PlaneExtent.First;
        extent.init(p.X.Value, p.Y.Value, p.Z.Value);
      }
    }
    /// <summary>
    /// Builds a Vector from the master node's first Co_ordinates point, or returns null when there
    /// is none.
    /// </summary>
    private static Vector GetRigidLinkPlaneMasterNodePos(
                            MasterNodeType masterNode
                          )
    {
      if (masterNode == null)
        return null;
      Vector ret = null;
      if (masterNode.Co_ordinates != null &&
          masterNode.Co_ordinates.Exists &&
          masterNode.Co_ordinates.Count > 0
         )
      {
        PointType p = masterNode.Co_ordinates.First;
        ret = new Vector(p.X.Value, p.Y.Value, p.Z.Value);
      }
      return ret;
    }
    /// <summary>
    /// Wraps the first BoundaryConditions entry of the master node when the collection exists, and
    /// returns null otherwise.
    /// </summary>
    private static BndCondition GetMasterNodeBoundaryConditions(
                                  MasterNodeType masterNode
                                )
    {
      if (masterNode == null)
        return null;
      BndCondition ret = null;
      if (masterNode.BoundaryConditions != null &&
          masterNode.BoundaryConditions.Exists
         )
        ret = new BndCondition(masterNode.BoundaryConditions.First);
      return ret;
    }

    /// <summary>
    /// Support curves are keyed by a pair: the curve's plane and one plate ID from its plate list.
    /// A curve listing three plates is therefore checked three times, once per plate.
    /// </summary>
    private void CheckSupportCurves()
    {
      List<SupportCurveType> supportCurves1 = new List<SupportCurveType>();
      List<SupportCurveType> supportCurves2 = new List<SupportCurveType>();
      GetSupportCurves(_GRAPIRoot1, supportCurves1);
      GetSupportCurves(_GRAPIRoot2, supportCurves2);
      if (supportCurves1.Count != supportCurves2.Count)
      {
        string text = "Number of support curves is different (" +
                      supportCurves1.Count.ToString() +
                      "," +
                      supportCurves2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      // The forward pass reports file-1 curve and plate pairs missing from file 2, and compares
      // boundary conditions for the pairs that are found.
      foreach (SupportCurveType sc1 in supportCurves1)
      {
        Vector pos1 = new Vector();
        Vector sPoint1 = new Vector();
        Vector ePoint1 = new Vector();
        GetSupportCurvePlane(sc1, pos1, sPoint1, ePoint1);
        List<string> plates = new List<string>();
        GetSupportCurvePlates(sc1, plates);
        foreach (string pl in plates)
        {
          SupportCurveType sc2 = GetSupportCurveInArray(sc1, pl, supportCurves2);
          if (sc2 == null)
          {
            string text = "Support curve along intersection between plate " +
                          pl + " and plane " +
                          Vec2Str(pos1) + " " +
                          Vec2Str(sPoint1) + " " +
                          Vec2Str(ePoint1) + " was not found in XML file 2";
            LogFileText(text);
          }
          else
          {
            BndCondition bc1 = GetSupportCurveBoundaryConditions(sc1);
            BndCondition bc2 = GetSupportCurveBoundaryConditions(sc2);
            if (bc1 != null || bc2 != null)
            {
              if (bc1 == null)
              {
                string text = "Boundary conditions for support curve along intersection between plate " +
                              pl + " and plane " +
                              Vec2Str(pos1) + " " +
                              Vec2Str(sPoint1) + " " +
                              Vec2Str(ePoint1) + " was not found in XML file 1";
                LogFileText(text);
              }
              else if (bc2 == null)
              {
                string text = "Boundary conditions for support curve along intersection between plate " +
                              pl + " and plane " +
                              Vec2Str(pos1) + " " +
                              Vec2Str(sPoint1) + " " +
                              Vec2Str(ePoint1) + " was not found in XML file 2";
                LogFileText(text);
              }
              else
              {
                if (!bc1.IsEqualBC(bc2))
                {
                  string text = "Boundary conditions for support curve along intersection between plate " +
                                pl + " and plane " +
                                Vec2Str(pos1) + " " +
                                Vec2Str(sPoint1) + " " +
                                Vec2Str(ePoint1) + " are different " +
                                bc1.GetBCString() + " " +
                                bc2.GetBCString();
                  LogFileText(text);
                }
                int nSSCoords = 3;
                if (!bc1.IsEqualSS(bc2, nSSCoords))
                {
                  string text = "Spring stiffness for support curve along intersection between plate " +
                                pl + " and plane " +
                                Vec2Str(pos1) + " " +
                                Vec2Str(sPoint1) + " " +
                                Vec2Str(ePoint1) + " is different " +
                                bc1.GetSSString(nSSCoords) + " " +
                                bc2.GetSSString(nSSCoords);
                  LogFileText(text);
                }
              }
            }
          }
        }
      }
      // The reverse pass only reports file-2 curve and plate pairs missing from file 1. Boundary
      // conditions are not compared again.
      foreach (SupportCurveType sc2 in supportCurves2)
      {
        Vector pos2 = new Vector();
        Vector sPoint2 = new Vector();
        Vector ePoint2 = new Vector();
        GetSupportCurvePlane(sc2, pos2, sPoint2, ePoint2);
        List<string> plates = new List<string>();
        GetSupportCurvePlates(sc2, plates);
        foreach (string pl in plates)
        {
          SupportCurveType sc1 = GetSupportCurveInArray(sc2, pl, supportCurves1);
          if (sc1 == null)
          {
            string text = "Support curve along intersection between plate " +
                          pl + " and plane " +
                          Vec2Str(pos2) + " " +
                          Vec2Str(sPoint2) + " " +
                          Vec2Str(ePoint2) + " was not found in XML file 1";
            LogFileText(text);
          }
        }
      }
    }
    /// <summary>
    /// Appends every SupportCurve of the first SupportCurves group under the first Supports group
    /// of the first System2 element.
    /// </summary>
    private static void GetSupportCurves(GRAPIType GRAPIRoot,
                                         List<SupportCurveType> supportCurves
                                        )
    {
      if (GRAPIRoot == null)
        return;
      if (supportCurves == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Supports != null &&
            system.Supports.Exists &&
            system.Supports.Count > 0
           )
        {
          SupportsType supp = system.Supports.First;
          if (supp.SupportCurves != null &&
              supp.SupportCurves.Exists &&
              supp.SupportCurves.Count > 0
             )
          {
            SupportCurvesType spc = supp.SupportCurves.First;
            if (spc.SupportCurve != null &&
                spc.SupportCurve.Exists &&
                spc.SupportCurve.Count > 0
               )
            {
              int count = spc.SupportCurve.Count;
              for (int i = 0; i < count; i++)
                supportCurves.Add(spc.SupportCurve.At(i));
            }
          }
        }
      }
    }
    /// <summary>
    /// Returns the first curve whose plane lies within _tolDistance of the reference plane and
    /// whose plate list contains refPlate.
    /// </summary>
    private SupportCurveType GetSupportCurveInArray(
                               SupportCurveType refSC,
                               string refPlate,
                               List<SupportCurveType> sCurves
                             )
    {
      if (refSC == null)
        return null;
      if (sCurves == null ||
          sCurves.Count <= 0
         )
        return null;
      Vector pos1 = new Vector();
      Vector sPoint1 = new Vector();
      Vector ePoint1 = new Vector();
      GetSupportCurvePlane(refSC, pos1, sPoint1, ePoint1);
      SupportCurveType sCurve = null;
      for (int i = 0; (i < sCurves.Count) && (sCurve == null); i++)
      {
        SupportCurveType sc = sCurves[i];
        Vector pos = new Vector();
        Vector sPoint = new Vector();
        Vector ePoint = new Vector();
        GetSupportCurvePlane(sc, pos, sPoint, ePoint);
        if (pos1.distance(pos) < _tolDistance &&
            sPoint1.distance(sPoint) < _tolDistance &&
            ePoint1.distance(ePoint) < _tolDistance
           )
        {
          List<string> plates = new List<string>();
          GetSupportCurvePlates(sc, plates);
          if (plates.Contains(refPlate))
            sCurve = sc;
        }
      }
      return sCurve;
    }
    /// <summary>
    /// Fills pt, nvsp and nvep from the first Plane entry of the curve. Returns true only when all
    /// three points are found.
    /// </summary>
    private bool GetSupportCurvePlane(
                  SupportCurveType sCurve,
                  Vector pt,
                  Vector nvsp,
                  Vector nvep
                )
    {
      if (sCurve == null)
        return false;
      if (pt == null)
        return false;
      if (nvsp == null)
        return false;
      if (nvep == null)
        return false;
      bool sPt = false;
      bool svSp = false;
      bool svEp = false;
      if (sCurve.Plane != null &&
          sCurve.Plane.Exists &&
          sCurve.Plane.Count > 0
         )
      {
        PlaneGeometryIDType pgid = sCurve.Plane.First;
        if (pgid.Point != null &&
            pgid.Point.Exists &&
            pgid.Point.Count > 0
           )
        {
          PointType p = pgid.Point.First;
          pt.init(p.X.Value, p.Y.Value, p.Z.Value);
          sPt = true;
        }
        if (pgid.UnitNormalVector != null &&
            pgid.UnitNormalVector.Exists &&
            pgid.UnitNormalVector.Count > 0
           )
        {
          UnitVector2Type uv = pgid.UnitNormalVector.First;
          if (uv.StartPoint != null &&
              uv.StartPoint.Exists &&
              uv.StartPoint.Count > 0
             )
          {
            PointType p = uv.StartPoint.First;
            nvsp.init(p.X.Value, p.Y.Value, p.Z.Value);
            svSp = true;
          }
          if (uv.EndPoint != null &&
              uv.EndPoint.Exists &&
              uv.EndPoint.Count > 0
             )
          {
            PointType p = uv.EndPoint.First;
            nvep.init(p.X.Value, p.Y.Value, p.Z.Value);
            svEp = true;
          }
        }
      }
      return (sPt && svSp && svEp);
    }
    /// <summary>
    /// Appends the PlateID of every plate in the curve's first Plates group.
    /// </summary>
    private void GetSupportCurvePlates(
                   SupportCurveType sCurve,
                   List<string> plates
                 )
    {
      if (sCurve == null)
        return;
      if (plates == null)
        return;
      if (sCurve.Plates != null &&
          sCurve.Plates.Exists &&
          sCurve.Plates.Count > 0
         )
      {
        SupportPlatesType splt = sCurve.Plates.First;
        int count = splt.Plate.Count;
        for (int i = 0; i < count; i++)
        {
          SupportPlateType p = splt.Plate.At(i);
          plates.Add(p.PlateID.Value);
        }
      }
    }
    /// <summary>
    /// Wraps the first BoundaryConditions entry of the curve, or returns null when there is none.
    /// </summary>
    private BndCondition GetSupportCurveBoundaryConditions(
                           SupportCurveType sCurve
                         )
    {
      if (sCurve == null)
        return null;
      BndCondition ret = null;
      if (sCurve.BoundaryConditions != null &&
          sCurve.BoundaryConditions.Exists &&
          sCurve.BoundaryConditions.Count > 0
         )
        ret = new BndCondition(sCurve.BoundaryConditions.First);
      return ret;
    }

    /// <summary>
    /// Pairs support points by coordinates, then compares their boundary conditions and spring
    /// stiffness.
    /// </summary>
    private void CheckSupportPoints()
    {
      List<SupportPointType> supportPoints1 = new List<SupportPointType>();
      List<SupportPointType> supportPoints2 = new List<SupportPointType>();
      GetSupportPoints(_GRAPIRoot1, supportPoints1);
      GetSupportPoints(_GRAPIRoot2, supportPoints2);
      if (supportPoints1.Count != supportPoints2.Count)
      {
        string text = "Number of support points is different (" +
                      supportPoints1.Count.ToString() +
                      "," +
                      supportPoints2.Count.ToString() +
                      ")";
        LogFileText(text);
      }
      foreach (SupportPointType sp1 in supportPoints1)
      {
        // Read for the messages. A point without coordinates prints as empty, since Vec2Str
        // returns an empty string for null.
        Vector pos = GetSupportPointPosition(sp1);
        SupportPointType sp2 = GetSupportPointInArray(sp1, supportPoints2);
        if (sp2 == null)
        {
          string text = "Support point at position " +
                        Vec2Str(pos) + " was not found in XML file 2";
          LogFileText(text);
        }
        else
        {
          BndCondition bc1 = GetSupportPointBoundaryConditions(sp1);
          BndCondition bc2 = GetSupportPointBoundaryConditions(sp2);
          // Boundary conditions follow the three-way presence rule, and are compared only when
          // both exist.
          if (bc1 != null || bc2 != null)
          {
            if (bc1 == null)
            {
              string text = "Boundary conditions for support point at position " +
                            Vec2Str(pos) + " vas not found in XML file 1";
              LogFileText(text);
            }
            else if (bc2 == null)
            {
              string text = "Boundary conditions for support point at position " +
                            Vec2Str(pos) + " vas not found in XML file 2";
              LogFileText(text);
            }
            else
            {
              if (!bc1.IsEqualBC(bc2))
              {
                string text = "Support point at position " +
                              Vec2Str(pos) + " has different boundary conditions " +
                              bc1.GetBCString() + " " + bc2.GetBCString();
                LogFileText(text);
              }
              int nSSCoords = 3;
              if (!bc1.IsEqualSS(bc2, nSSCoords))
              {
                string text = "Support point at position " +
                              Vec2Str(pos) + " has different spring stiffness " +
                              bc1.GetSSString(nSSCoords) + " " + bc2.GetSSString(nSSCoords);
                LogFileText(text);
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Appends every SupportPoint of the first SupportPoints group under the first Supports group.
    /// </summary>
    private static void GetSupportPoints(GRAPIType GRAPIRoot,
                                         List<SupportPointType> supportPoints
                                        )
    {
      if (GRAPIRoot == null)
        return;
      if (supportPoints == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Supports != null &&
            system.Supports.Exists &&
            system.Supports.Count > 0
           )
        {
          SupportsType supp = system.Supports.First;
          if (supp.SupportPoints != null &&
              supp.SupportPoints.Exists &&
              supp.SupportPoints.Count > 0
             )
          {
            SupportPointsType spt = supp.SupportPoints.First;
            if (spt.SupportPoint != null &&
                spt.SupportPoint.Exists &&
                spt.SupportPoint.Count > 0
               )
            {
              int count = spt.SupportPoint.Count;
              for (int i = 0; i < count; i++)
                supportPoints.Add(spt.SupportPoint.At(i));
            }
          }
        }
      }
    }
    /// <summary>
    /// Returns the first support point whose coordinates lie strictly within _tolDistance of the
    /// reference point's.
    /// </summary>
    private SupportPointType GetSupportPointInArray(
                               SupportPointType refSP,
                               List<SupportPointType> supportPoints
                             )
    {
      if (refSP == null)
        return null;
      if (supportPoints == null ||
          supportPoints.Count <= 0
         )
        return null;
      Vector refPos = GetSupportPointPosition(refSP);
      SupportPointType sPoint = null;
      for (int i = 0; (i < supportPoints.Count) && (sPoint == null); i++)
      {
        SupportPointType sp = supportPoints[i];
        Vector pos = GetSupportPointPosition(sp);
        if (refPos.distance(pos) < _tolDistance)
          sPoint = sp;
      }
      return sPoint;
    }
    /// <summary>
    /// Builds a Vector from the first Co_ordinates entry of the support point, or returns null when
    /// there is none.
    /// </summary>
    private Vector GetSupportPointPosition(SupportPointType sp)
    {
      if (sp == null)
        return null;
      Vector ret = null;
      if (sp.Co_ordinates != null &&
          sp.Co_ordinates.Exists &&
          sp.Co_ordinates.Count > 0
         )
      {
        PointType p = sp.Co_ordinates.First;
        ret = new Vector(p.X.Value, p.Y.Value, p.Z.Value);
      }
      return ret;
    }
    /// <summary>
    /// Wraps the first BoundaryConditions entry of the support point, or returns null when there is
    /// none.
    /// </summary>
    private BndCondition GetSupportPointBoundaryConditions(
                           SupportPointType sp
                         )
    {
      if (sp == null)
        return null;
      BndCondition ret = null;
      if (sp.BoundaryConditions != null &&
          sp.BoundaryConditions.Exists &&
          sp.BoundaryConditions.Count > 0
         )
        ret = new BndCondition(sp.BoundaryConditions.First);
      return ret;
    }

    /// <summary>
    /// Formats a vector as "(x,y,z)" using the default ToString of each component. Returns an empty
    /// string for null, so messages stay readable for missing positions.
    /// </summary>
    static private string Vec2Str(Vector vec)
    {
      if (vec == null)
        return "";
      return "(" + vec.x.ToString() + "," +
                  vec.y.ToString() + "," +
                  vec.z.ToString() + ")";
    }

    /// <summary>
    /// Compares the hull girder load adjuster settings by reducing each file's setting to one
    /// string.
    /// </summary>
    private void CheckHglaSettings()
    {
      var hglas1 = new List<HullGirderLoadAdjusterType>();
      var hglas2 = new List<HullGirderLoadAdjusterType>();
      GetHglaSettings(_GRAPIRoot1, hglas1);
      GetHglaSettings(_GRAPIRoot2, hglas2);

      // More than one setting in either file ends the check after a single line, and no comparison
      // is made.
      if (hglas1.Count > 1)
      {
        string text = "Number of HGLA setting in xml file1 is not unique but " + hglas1.Count.ToString() + ".";
        LogFileText(text);
        return;
      }
      if (hglas2.Count > 1)
      {
        string text = "Number of HGLA setting in xml file2 is not unique but " + hglas2.Count.ToString() + ".";
        LogFileText(text);
        return;
      }

      // A file without a setting yields an empty string. Presence in only one file is therefore
      // reported as a difference with one side empty.
      string hgla1String = "";
      string hgla2String = "";
      if (hglas1.Count > 0)
        hgla1String = GetHglaSettingString(hglas1[0]);
      if (hglas2.Count > 0)
        hgla2String = GetHglaSettingString(hglas2[0]);
      if (hgla1String != hgla2String)
      {
        string text = "HGLA setting is different" + "( " + hgla1String + ", " + hgla2String + ").";
        LogFileText(text);
      }
    }

    /// <summary>
    /// Appends every HullGirderLoadAdjuster entry under the first System2 element.
    /// </summary>
    private void GetHglaSettings(GRAPIType GRAPIRoot, List<HullGirderLoadAdjusterType> hglas)
    {
      if (GRAPIRoot == null)
        return;
      if (hglas == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.HullGirderLoadAdjuster != null &&
            system.HullGirderLoadAdjuster.Exists &&
            system.HullGirderLoadAdjuster.Count > 0
           )
        {
          int count = system.HullGirderLoadAdjuster.Count;
          for (int i = 0; i < count; i++)
          {
            hglas.Add(system.HullGirderLoadAdjuster.At(i));
          }
        }
      }
    }

    /// <summary>
    /// Joins ship region, torsional reference and bulkhead points into one string, so a difference
    /// in any of the three changes the whole string.
    /// </summary>
    private string GetHglaSettingString(HullGirderLoadAdjusterType hgla)
    {
      if (hgla == null)
        return null;
      string shipRegion = GetHglaShipRegion(hgla);
      string torsionRefPoint = GetHglaTorsionRef(hgla);
      string bulkheadPoints = GetHglaBhdPoints(hgla);
      return "Ship region: " + shipRegion + "; Torsional ref.: " + torsionRefPoint + "; Bulkheads positions: " + bulkheadPoints + ".";
    }

    /// <summary>
    /// Returns an empty string when the ship region value is null.
    /// </summary>
    private string GetHglaShipRegion(HullGirderLoadAdjusterType hgla)
    {
      return hgla.ShipRegion.Value ?? "";
    }

    /// <summary>
    /// Formats TorsionalReferenceZ with the invariant culture, so the string does not depend on the
    /// machine's decimal separator.
    /// </summary>
    private string GetHglaTorsionRef(HullGirderLoadAdjusterType hgla)
    {
      return hgla.TorsionalReferenceZ.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "";
    }

    /// <summary>
    /// Lists each point of the first Points group of the first BulkheadPositions entry as "(x, y,
    /// z)" in invariant culture, with no separator between points.
    /// </summary>
    private string GetHglaBhdPoints(HullGirderLoadAdjusterType hgla)
    {
      string ret = "";
      if (hgla.BulkheadPositions != null &&
          hgla.BulkheadPositions.Exists &&
          hgla.BulkheadPositions.Count > 0
         )
      {
        BulkheadPositionsType bulkheadPositions = hgla.BulkheadPositions.First;
        if (bulkheadPositions.Points != null &&
          bulkheadPositions.Points.Exists &&
          bulkheadPositions.Points.Count > 0)
        {
          foreach (PointType pointType in bulkheadPositions.Points.First.Point)
          {
            ret += "(" + pointType.X.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            ret += ", " + pointType.Y.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            ret += ", " + pointType.Z.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Compares the end-beam material. Only LinearIsotropic materials named by
    /// EndBeamConstant.MaterialRefName are considered.
    /// </summary>
    private void CheckEndBeamMaterial()
    {
      var beamMaterials1 = new List<LinearIsotropicType>();
      var beamMaterials2 = new List<LinearIsotropicType>();
      // Overload resolution picks the GetEndBeamSections version that takes a list of
      // LinearIsotropicType, which filters materials. The same name with a GeneralProfileType list
      // filters sections.
      GetEndBeamSections(_GRAPIRoot1, beamMaterials1);
      GetEndBeamSections(_GRAPIRoot2, beamMaterials2);

      if (beamMaterials1.Count > 1)
      {
        string text = "Number of endBeamMaterials1 setting in xml file1 is not unique but " + beamMaterials1.Count.ToString() + ".";
        LogFileText(text);
        return;
      }
      if (beamMaterials2.Count > 1)
      {
        string text = "Number of endBeamMaterials2 setting in xml file2 is not unique but " + beamMaterials2.Count.ToString() + ".";
        LogFileText(text);
        return;
      }

      string material1String = "";
      string material2String = "";
      // A file without the material yields an empty string, so presence in only one file is
      // reported as a difference.
      if (beamMaterials1.Count > 0)
        material1String = GetMaterialString(beamMaterials1[0]);
      if (beamMaterials2.Count > 0)
        material2String = GetMaterialString(beamMaterials2[0]);
      if (material1String != material2String)
      {
        string text = "End beam material is different" + "( " + material1String + ", " + material2String + ").";
        LogFileText(text);
      }
    }

    /// <summary>
    /// Collects every linear isotropic material, then drops all whose name differs from
    /// EndBeamConstant.MaterialRefName.
    /// </summary>
    private void GetEndBeamSections(GRAPIType GRAPIRoot, List<LinearIsotropicType> materials)
    {
      GetMaterials(GRAPIRoot, materials);
      if (materials != null)
        materials.RemoveAll(x => x.Name.Value != EndBeamConstant.MaterialRefName);
    }

    /// <summary>
    /// Unlike most collectors in the class, this walks every Materials group and every Material.
    /// All LinearIsotropic entries are collected, not just the first of each group.
    /// </summary>
    private void GetMaterials(GRAPIType GRAPIRoot, List<LinearIsotropicType> materials)
    {
      if (GRAPIRoot == null)
        return;
      if (materials == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Materials != null &&
            system.Materials.Exists &&
            system.Materials.Count > 0
           )
        {
          foreach (MaterialsType sys in system.Materials)
          {
            if (sys.Material != null &&
            sys.Material.Exists &&
            sys.Material.Count > 0)
            {
              foreach (MaterialType materialType in sys.Material)
              {
                if (materialType.LinearIsotropic != null &&
                materialType.LinearIsotropic.Exists &&
                materialType.LinearIsotropic.Count > 0)
                {
                  foreach (LinearIsotropicType linearIsotropicType in materialType.LinearIsotropic)
                  {
                    materials.Add(linearIsotropicType);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Joins the name and the optional numeric properties into one string in invariant culture. A
    /// missing name gives "Name: ", and each missing property is left out.
    /// </summary>
    private string GetMaterialString(LinearIsotropicType material)
    {
      return "" + (material.Name == null ? "Name: " : material.Name.Value)
                + ((material.Damping == null) ? "" : "; Damping: " + GetInvariantCultureString(material.Damping.Value))
                + ((material.Density2 == null) ? "" : "; Density2: " + GetInvariantCultureString(material.Density2.Value))
                + ((material.Poissons_Ratio == null) ? "" : "; Poissons Ratio: " + GetInvariantCultureString(material.Poissons_Ratio.Value))
                + ((material.Thermal_Expansion == null) ? "" : "; Thermal Expansion: " + GetInvariantCultureString(material.Thermal_Expansion.Value))
                + ((material.Youngs_Modulus == null) ? "" : "; Youngs Modulus: " + GetInvariantCultureString(material.Youngs_Modulus.Value));
    }

    /// <summary>
    /// Compares the end-beam section. Only general profiles named by EndBeamConstant.SectionRefName
    /// are considered.
    /// </summary>
    private void CheckEndBeamSection()
    {
      var beamSections1 = new List<GeneralProfileType>();
      var beamSections2 = new List<GeneralProfileType>();
      GetEndBeamSections(_GRAPIRoot1, beamSections1);
      GetEndBeamSections(_GRAPIRoot2, beamSections2);

      // More than one matching section in either file ends the check after one line.
      if (beamSections1.Count > 1)
      {
        string text = "Number of endBeamSections1 setting in xml file1 is not unique.";
        LogFileText(text);
        return;
      }
      if (beamSections2.Count > 1)
      {
        string text = "Number of endBeamSections2 setting in xml file2 is not unique.";
        LogFileText(text);
        return;
      }

      string section1String = "";
      string section2String = "";
      if (beamSections1.Count > 0)
        section1String = GetSectionString(beamSections1[0]);
      if (beamSections2.Count > 0)
        section2String = GetSectionString(beamSections2[0]);
      if (section1String != section2String)
      {
        string text = "End beam section is different" + "( " + section1String + ", " + section2String + ").";
        LogFileText(text);
      }
    }

    /// <summary>
    /// Collects every general profile, then drops all whose name differs from
    /// EndBeamConstant.SectionRefName.
    /// </summary>
    private void GetEndBeamSections(GRAPIType GRAPIRoot, List<GeneralProfileType> sections)
    {
      GetSections(GRAPIRoot, sections);
      if (sections != null)
        sections.RemoveAll(x => x.Name.Value != EndBeamConstant.SectionRefName);
    }

    /// <summary>
    /// Walks every Sections group, Section, GeneralSection and GeneralProfile, collecting all
    /// profiles at every level.
    /// </summary>
    private void GetSections(GRAPIType GRAPIRoot, List<GeneralProfileType> sections)
    {
      if (GRAPIRoot == null)
        return;
      if (sections == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Sections != null &&
            system.Sections.Exists &&
            system.Sections.Count > 0
           )
        {
          foreach (SectionsType sys in system.Sections)
          {
            if (sys.Section != null &&
            sys.Section.Exists &&
            sys.Section.Count > 0)
            {
              foreach (SectionType sectionType in sys.Section)
              {
                if (sectionType.GeneralSection != null &&
                sectionType.GeneralSection.Exists &&
                sectionType.GeneralSection.Count > 0)
                {
                  foreach (GeneralSectionType generalSectionType in sectionType.GeneralSection)
                  {
                    if (generalSectionType.GeneralProfile != null &&
                generalSectionType.GeneralProfile.Exists &&
                generalSectionType.GeneralProfile.Count > 0)
                    {
                      foreach (GeneralProfileType generalProfileType in generalSectionType.GeneralProfile)
                      {
                        sections.Add(generalProfileType);
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Joins the name and each present section property into one string in invariant culture. Two
    /// sections compare equal only when every present property prints the same.
    /// </summary>
    private string GetSectionString(GeneralProfileType section)
    {
      return "" + (section.Name == null ? "Name:" : section.Name.Value)
                + ((section.Ix == null) ? "" : "; Ix: " + GetInvariantCultureString(section.Ix.Value))
                + ((section.Iy == null) ? "" : "; Iy: " + GetInvariantCultureString(section.Iy.Value))
                + ((section.Iz == null) ? "" : "; Iz: " + GetInvariantCultureString(section.Iz.Value))
                + ((section.Iyz == null) ? "" : "; Iyz: " + GetInvariantCultureString(section.Iyz.Value))
                + ((section.Wxmin == null) ? "" : "; Wxmin: " + GetInvariantCultureString(section.Wxmin.Value))
                + ((section.Wymin == null) ? "" : "; Wymin: " + GetInvariantCultureString(section.Wymin.Value))
                + ((section.Wzmin == null) ? "" : "; Wzmin: " + GetInvariantCultureString(section.Wzmin.Value))
                + ((section.Shary == null) ? "" : "; Shary: " + GetInvariantCultureString(section.Shary.Value))
                + ((section.Sharz == null) ? "" : "; Sharz: " + GetInvariantCultureString(section.Sharz.Value))
                + ((section.Shceny == null) ? "" : "; Shceny: " + GetInvariantCultureString(section.Shceny.Value))
                + ((section.Shcenz == null) ? "" : "; Shcenz: " + GetInvariantCultureString(section.Shcenz.Value))
                + ((section.sy == null) ? "" : "; sy: " + GetInvariantCultureString(section.sy.Value))
      + ((section.sz == null) ? "" : "; sz: " + GetInvariantCultureString(section.sz.Value));
    }

    /// <summary>
    /// Compares end beams as strings built from their plates and plane, by membership from file 1
    /// to file 2. End beams found only in file 2 show only through the count line.
    /// </summary>
    private void CheckEndBeams()
    {
      var beams1 = new List<BeamCurveType>();
      var beams2 = new List<BeamCurveType>();
      GetBeamCurves(_GRAPIRoot1, beams1);
      GetBeamCurves(_GRAPIRoot2, beams2);
      var beamList1 = new List<string>();
      var beamList2 = new List<string>();
      GetBeamCurveStringList(beams1, beamList1);
      GetBeamCurveStringList(beams2, beamList2);

      if (beamList1.Count != beamList2.Count)
        LogFileText("Number of end beams are different (" + beamList1.Count.ToString() + "," + beamList2.Count.ToString() + ")");
      
      foreach (string beam1 in beamList1)
      {
        if (!beamList2.Contains(beam1))
        {
          string text = "End beam (" + beam1 + ") was not found in XML file 2";
          LogFileText(text);
        }
      }
    }

    /// <summary>
    /// Collects the BeamCurve entries of every system-level Beams entry whose MaterialRef and
    /// SectionRef equal the EndBeamConstant names.
    /// </summary>
    private void GetBeamCurves(GRAPIType GRAPIRoot, List<BeamCurveType> beamCurves)
    {
      if (GRAPIRoot == null)
        return;
      if (beamCurves == null)
        return;
      if (GRAPIRoot != null &&
          GRAPIRoot.System2 != null &&
          GRAPIRoot.System2.Count > 0
         )
      {
        SystemType system = GRAPIRoot.System2.First;
        if (system.Beams != null &&
            system.Beams.Exists &&
            system.Beams.Count > 0
           )
        {
          foreach (BeamsType sys in system.Beams)
          {
            if (sys.BeamCurve != null &&
            sys.BeamCurve.Exists &&
            sys.BeamCurve.Count > 0 &&
            sys.MaterialRef != null && sys.MaterialRef.Value == EndBeamConstant.MaterialRefName &&
            sys.SectionRef != null && sys.SectionRef.Value == EndBeamConstant.SectionRefName)
            {
              foreach (BeamCurveType beamCurveType in sys.BeamCurve)
              {
                beamCurves.Add(beamCurveType);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Converts each beam curve to its string form, in the same order as the input list.
    /// </summary>
    private void GetBeamCurveStringList(List<BeamCurveType> beamCurves, List<string> beamCurvesStringList)
    {
      foreach (BeamCurveType bc in beamCurves)
      {
        beamCurvesStringList.Add(GetBeamCurveString(bc));
      }
    }

    /// <summary>
    /// Combines the plate part and the plane part into one string, so the whole string compares
    /// equal only when plates and plane print the same.
    /// </summary>
    private string GetBeamCurveString(BeamCurveType beamCurve)
    {
      return "Plate: (" + GetBeamCurvePlateString(beamCurve) + "); Plane: (" + GetCurveBeamPlaneString(beamCurve) +");";
    }

    /// <summary>
    /// Lists the PlateID of every plate in every Plates group of the curve, each followed by ";".
    /// </summary>
    private string GetBeamCurvePlateString(BeamCurveType beamCurve)
    {
      string ret = "";
      if (beamCurve != null &&
        beamCurve.Plates != null &&
        beamCurve.Plates.Count > 0
       )
      {
        foreach (var plate in beamCurve.Plates)
        {
          if (plate.Plate != null &&
          plate.Plate.Exists &&
          plate.Plate.Count > 0
         )
          {
            foreach (var p in plate.Plate)
            {
              if (p.PlateID != null)
              {
                ret += "PlateID: " + p.PlateID.Value + ";";
              }
            }
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Lists every plane point and every normal-vector start and end point, each with its label, in
    /// document order.
    /// </summary>
    private string GetCurveBeamPlaneString(BeamCurveType beamCurve)
    {
      string ret = "";
      if (beamCurve != null &&
        beamCurve.Plane != null &&
        beamCurve.Plane.Count > 0
       )
      {
        foreach (var plane in beamCurve.Plane)
        {
          if (plane.Point != null &&
          plane.Point.Exists &&
          plane.Point.Count > 0
         )
          {
            foreach (var p in plane.Point)
            {
              ret += "PlanePoint: " + GetPointString(p);
            }
          }

          if (plane.UnitNormalVector != null &&
          plane.UnitNormalVector.Exists &&
          plane.UnitNormalVector.Count > 0
         )
          {
            foreach (var p in plane.UnitNormalVector)
            {
              if (p.StartPoint != null &&
          p.StartPoint.Exists &&
          p.StartPoint.Count > 0
         )
              {
                foreach (var pt in p.StartPoint)
                {
                  ret += "unitVecStartPoint: " + GetPointString(pt);
                }
              }

              if (p.EndPoint != null &&
          p.EndPoint.Exists &&
          p.EndPoint.Count > 0
         )
              {
                foreach (var pt in p.EndPoint)
                {
                  ret += "unitVecEndPoint: " + GetPointString(pt);
                }
              }
            }
          }
        }
      }

      return ret;
    }

    /// <summary>
    /// Formats with the invariant culture, so the same value gives the same string on any machine.
    /// </summary>
    private string GetInvariantCultureString(double value)
    {
      return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Labels each present coordinate. For (1,2,3) the result is "(X: 1, Y: 2, Z: 3) ".
    /// </summary>
    private string GetPointString(PointType point)
    {
      return "(" + ((point.X == null) ? "" : "X: " + GetInvariantCultureString(point.X.Value) + ", ")
                + ((point.Y == null) ? "" : "Y: " + GetInvariantCultureString(point.Y.Value) + ", ")
                + ((point.Z == null) ? "" : "Z: " + GetInvariantCultureString(point.Z.Value) + ") ");
    }
    #region Auxiliary variables
    /// <summary>
    /// Holds the names that mark end-beam materials, sections and beams, shared by the filtering in
    /// GetEndBeamSections and GetBeamCurves.
    /// </summary>
    static class EndBeamConstant
    {
      public static string MaterialRefName = "EndBeamMaterial";
      public static string SectionRefName = "EndBeamSection";
      public static int StryctureType = 0;
    }
    #endregion
  /// <summary>
  /// Path of the first file. Its model units set the tolerances, and its entities drive the
  /// pairing.
  /// </summary>
  private string _xmlFileName1;
  private string _xmlFileName2;
  /// <summary>
  /// Path of the log file, which LogFileOpen overwrites.
  /// </summary>
  private string _logFileName;
  /// <summary>
  /// Loaded documents. Each stays null when its file does not exist.
  /// </summary>
  private GRAPI2 _GRAPIDoc1;
  private GRAPI2 _GRAPIDoc2;
  /// <summary>
  /// First GRAPI3 elements of the two documents, read by every Check method.
  /// </summary>
  private GRAPIType _GRAPIRoot1;
  private GRAPIType _GRAPIRoot2;
  /// <summary>
  /// Log writer, null until LogFileOpen runs.
  /// </summary>
  private StreamWriter _logFile;
  /// <summary>
  /// Tolerances in the model units of file 1, set by SetTolerances before any check runs.
  /// </summary>
  private double _tolDistance;
  private double _tolPressure;
  private double _tolForce;
  private double _tolMoment;
  private double _tolDensity;
  private double _tolVolume;
  private double _tolPressureFunction;
  private double _tolCorrAdd;
  private double _tolGravity;
  private double _tolIntensity;
  private double _tolAngle;
  }
}
