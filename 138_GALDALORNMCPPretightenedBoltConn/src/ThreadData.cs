/*
 * Describes a metric bolt thread. The user picks a thread type and may override the pitch. The
 * nominal size, core area and default pitch come from a static table that the static constructor
 * fills once. The stress, minor and pitch diameters and the stress area are recomputed on every
 * read from size and pitch, so the ThreadType and Pitch setters also raise change notifications
 * for them. These derived values are marked XmlIgnore, which leaves ThreadType and Pitch as the
 * stored inputs. The solver reads its thread values from here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class ThreadData : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Registers each supported thread with its pitch in millimetres and its core area in
        /// square millimetres. The nominal size is not passed in; it is parsed from the enum name.
        /// Dictionary.Add throws on a repeated key, so each type can be registered only once.
        /// </summary>
        static ThreadData()
        {
            AddThreadType(ThreadTypeEnum.M3, 0.5, 4.48);
            AddThreadType(ThreadTypeEnum.M4, 0.7, 7.75);
            AddThreadType(ThreadTypeEnum.M5, 0.8, 12.7);
            AddThreadType(ThreadTypeEnum.M6, 1.0, 17.9);
            AddThreadType(ThreadTypeEnum.M8, 1.25, 32.8);
            AddThreadType(ThreadTypeEnum.M10, 1.5, 52.3);
            AddThreadType(ThreadTypeEnum.M12, 1.75, 76.2);
            AddThreadType(ThreadTypeEnum.M14, 2.0, 105.0);
            AddThreadType(ThreadTypeEnum.M16, 2.0, 144.0);
            AddThreadType(ThreadTypeEnum.M18, 2.5, 175.0);
            AddThreadType(ThreadTypeEnum.M20, 2.5, 225.0);
            AddThreadType(ThreadTypeEnum.M22, 2.5, 282.0);
            AddThreadType(ThreadTypeEnum.M24, 3.0, 324.0);
            AddThreadType(ThreadTypeEnum.M27, 3.0, 427.0);
            AddThreadType(ThreadTypeEnum.M30, 3.5, 519.0);
            AddThreadType(ThreadTypeEnum.M33, 3.5, 647.0);
            AddThreadType(ThreadTypeEnum.M36, 4.0, 759.0);
            AddThreadType(ThreadTypeEnum.M39, 4.0, 913.0);
            AddThreadType(ThreadTypeEnum.M42, 4.5, 1045.0);
            AddThreadType(ThreadTypeEnum.M45, 4.5, 1224.0);
            AddThreadType(ThreadTypeEnum.M48, 5.0, 1377.0);
            AddThreadType(ThreadTypeEnum.M52, 5.0, 1652.0);
            AddThreadType(ThreadTypeEnum.M56, 5.5, 1905.0);
            AddThreadType(ThreadTypeEnum.M60, 5.5, 2227.0);
            AddThreadType(ThreadTypeEnum.M64, 6.0, 2519.0);
            AddThreadType(ThreadTypeEnum.M68, 6.0, 2888.0);
            AddThreadType(ThreadTypeEnum.M72, 6.0, 3265.0);
            AddThreadType(ThreadTypeEnum.M76, 6.0, 3685.0);
            AddThreadType(ThreadTypeEnum.M80, 6.0, 4111.0);
            AddThreadType(ThreadTypeEnum.M85, 6.0, 4698.0);
            AddThreadType(ThreadTypeEnum.M90, 6.0, 5306.0);
            AddThreadType(ThreadTypeEnum.M95, 6.0, 5970.0);
            AddThreadType(ThreadTypeEnum.M100, 6.0, 6655.0);
        }

        [ParameterDescription(DisplayName = "Thread type")]
        public ThreadTypeEnum? ThreadType
        {
            get => threadType;
            set
            {
                // The equality check skips notifications when the same value is set again.
                // Otherwise every property that depends on the thread type is raised again,
                // including the table-backed ThreadSize and the default Pitch.
                if (threadType != value)
                {
                    threadType = value;
                    OnPropertyChanged(() => ThreadType);
                    OnPropertyChanged(() => ThreadSize);
                    OnPropertyChanged(() => Pitch);
                    NotifyReadOnlyPropertyChange();
                }
            }
        }

        /// <summary>
        /// Null while no thread type is chosen. The indexer assumes the chosen type was registered
        /// in the static constructor, because Dictionary indexing throws for a missing key.
        /// </summary>
        [ParameterDescription(DisplayName = "Thread size")]
        [XmlIgnore]
        public Length ThreadSize => ThreadType == null ? null : threadMetadata[ThreadType.Value].ThreadSize;

        /// <summary>
        /// Returns the user's value if one is set, and otherwise the table default. With no thread
        /// type chosen it returns null, even if a value was set. The setter has no equality check,
        /// so every assignment raises notifications.
        /// </summary>
        [ParameterDescription(DisplayName = "Bolt pitch", Symbol = "Pitch", Description = "Default value applied if not specified")]
        public Length Pitch
        {
            get => ThreadType == null ? null : pitch ?? threadMetadata[ThreadType.Value].Pitch;
            set
            {
                pitch = value;
                OnPropertyChanged(() => Pitch);
                NotifyReadOnlyPropertyChange();
            }
        }

        /// <summary>
        /// Worked example for M10 with the default 1.5 mm pitch: 0.5 × (2 × 10 − 1.8764 × 1.5) =
        /// 0.5 × 17.1854 = 8.5927 mm.
        /// </summary>
        [ParameterDescription(DisplayName = "Nominal stress diameter of thread", Symbol = "D<sub>stress</sub>")]
        [XmlIgnore]
        public Length NominalStressDiameterOfThread
        {
            get
            {
                var threadSize = ThreadSize;
                var pitch = Pitch;
                return 0.5 * (2 * threadSize - 1.8764 * pitch);
            }
        }

        /// <summary>
        /// Squares the stress diameter into a circle area; for M10 this gives π/4 × 8.5927² ≈ 57.99
        /// mm².
        /// </summary>
        [ParameterDescription(DisplayName = "Nominal stress area of thread", Symbol = "A<sub>stress</sub>")]
        [XmlIgnore]
        public Area NominalStressAreaOfThread
        {
            get
            {
                var NominalStressDiameterOfThread = this.NominalStressDiameterOfThread;
                return NominalStressDiameterOfThread * NominalStressDiameterOfThread * Math.PI / 4;
            }
        }

        /// <summary>
        /// Read straight from the table, so overriding Pitch does not change it, even though the
        /// pitch setter raises a notification for it.
        /// </summary>
        [ParameterDescription(DisplayName = "Area of thread core", Symbol = "A<sub>core</sub>")]
        [XmlIgnore]
        public Area AreaOfThreadCore => ThreadType == null ? null : threadMetadata[ThreadType.Value].CoreArea;

        /// <summary>
        /// For M10 with a 1.5 mm pitch: 10 − 1.22687 × 1.5 ≈ 8.160 mm.
        /// </summary>
        [ParameterDescription(DisplayName = "Minor diameter of thread", Symbol = "D<sub>minor</sub>")]
        [XmlIgnore]
        public Length MinorDiameterOfThread
        {
            get
            {
                var threadSize = ThreadSize;
                var pitch = Pitch;
                return threadSize - 1.22687 * pitch;
            }
        }

        /// <summary>
        /// For M10 with a 1.5 mm pitch: 10 − 0.64953 × 1.5 ≈ 9.026 mm. The solver uses this value
        /// as d2 in the torque-based pretightening formula.
        /// </summary>
        [ParameterDescription(DisplayName = "Pitch diameter of thread", Symbol = "A<sub>pitch</sub>")]
        [XmlIgnore]
        public Length PitchDiameterOfThread
        {
            get
            {
                var threadSize = ThreadSize;
                var pitch = Pitch;
                return threadSize - 0.64953 * pitch;
            }
        }

        /// <summary>
        /// Shared by both setters; raises notifications for every value derived from size and
        /// pitch.
        /// </summary>
        private void NotifyReadOnlyPropertyChange()
        {
            OnPropertyChanged(() => NominalStressDiameterOfThread);
            OnPropertyChanged(() => NominalStressAreaOfThread);
            OnPropertyChanged(() => AreaOfThreadCore);
            OnPropertyChanged(() => MinorDiameterOfThread);
            OnPropertyChanged(() => PitchDiameterOfThread);
        }

        private static void AddThreadType(ThreadTypeEnum threadType, double pitch, double coreArea)
        {
            // The static field has no initializer, so the first registration creates the
            // dictionary.
            if (threadMetadata == null)
            {
                threadMetadata = new Dictionary<ThreadTypeEnum, ThreadMetadataEntry>();
            }

            // Takes the nominal size from the enum name: M10 becomes "10" after TrimStart and
            // parses to 10. This works only while every registered name is an M followed by a
            // number.
            var size = double.Parse(Enum.GetName(typeof(ThreadTypeEnum), threadType).TrimStart('M'));

            threadMetadata.Add(threadType, new ThreadMetadataEntry(size, pitch, coreArea));
        }

        private ThreadTypeEnum? threadType;
        private Length pitch;

        private static Dictionary<ThreadTypeEnum, ThreadMetadataEntry> threadMetadata;
    }

    /// <summary>
    /// Table row that converts the millimetre figures into Length and Area values once, at
    /// construction; the setters are private.
    /// </summary>
    public class ThreadMetadataEntry
    {
        public ThreadMetadataEntry(double size, double pitch, double coreArea)
        {
            ThreadSize = size * Length.Millimeter;
            Pitch = pitch * Length.Millimeter;
            CoreArea = coreArea * Area.MillimeterSquared;
        }

        public Length ThreadSize { get; private set; }
        public Length Pitch { get; private set; }
        public Area CoreArea { get; private set; }
    }
}
