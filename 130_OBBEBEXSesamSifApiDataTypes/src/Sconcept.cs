using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// SESTRAN definition of Concepts
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Ircon = {Ircon}   Scontype = {Scontype}   Sconrole = {Sconrole}   Irparent = {Irparent}   Npart = {Npart}   Njoint = {Njoint}")]
    public class Sconcept : Card
    {
        /// <inheritdoc />
        public Sconcept()
            : base("SCONCEPT")
        {
        }

        /// <summary>
        /// SCONCEPT sub record number.
        /// </summary>
        public int Ircon { get; protected set; }

        /// <summary>
        /// ULS Concept type
        /// 1: Joint
        /// 2: Part
        /// 3: Stiffened panel
        /// </summary>
        public int Scontype { get; protected set; }
        
        /// <summary>
        /// ULS Concept role, default =3  Combined (parent and child)
        /// 1: Parent
        /// 2: Child
        /// 3: Combined (parent and child)
        /// </summary>
        public int Sconrole { get; private set; }
        
        /// <summary>
        /// Parent concept reference number, scontype =1 references Joint Concept otherwise references part concept. Deault =0 none
        /// </summary>
        public int Irparent { get; private set; }
        
        /// <summary>
        /// Number of references to part concepts (Present when Nfield >5)
        /// </summary>
        public int Npart { get; private set; }
        
        /// <summary>
        /// Number of references to joint concepts (Present when Nfield >5)
        /// </summary>
        public int Njoint { get; private set; } 

        private int[] PartConceptReferenceNumbers { get; set; }
        
        private int[] JointConceptReferenceNumbers { get; set; }
        
        /// <inheritdoc />
        public override double[] GetLfData()
        {
            // Nfield must equal 7 + Npart + Njoint when it exceeds 5, or the reference loops
            // overrun the array.
            double[] dataArray = new double[Nfield];

            dataArray[0] = Nfield;
            dataArray[1] = Ircon;
            dataArray[2] = Scontype;
            dataArray[3] = Sconrole;
            dataArray[4] = Irparent;

            // With 5 fields or fewer, the record ends at Irparent and carries no counts or
            // references.
            if (Nfield > 5)
            {
                dataArray[5] = Npart;
                dataArray[6] = Njoint;

                int index = 7;
                for (int i = 0; i < Npart; i++)
                {
                    dataArray[index + i] = PartConceptReferenceNumbers[i];
                }

                // Joint references follow directly after the part references, with no gap.
                index += Npart;
                for (int i = 0; i < Njoint; i++)
                {
                    dataArray[index + i] = JointConceptReferenceNumbers[i];
                }
            }
           
            return dataArray;
        }

        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            return GetLfData();
        }

        /// <inheritdoc />
        public override void Initialize(double[] dataArray)
        {
            Nfield = (int)dataArray[0];
            Ircon = (int)dataArray[1];
            Scontype = (int)dataArray[2];
            Sconrole = (int)dataArray[3];
            Irparent = (int)dataArray[4];
            // Short records reset both counts to zero, so GetLfData later writes no references.
            if (Nfield > 5)
            {
                Npart = (int)dataArray[5];
                Njoint = (int)dataArray[6];

                int index = 7;
                // index is moved on by GetArray, so joint references are read right after the part
                // ones; order of these two calls matters.
                PartConceptReferenceNumbers = HelpersStatic.GetArray(Npart, ref index, dataArray);
                JointConceptReferenceNumbers = HelpersStatic.GetArray(Njoint, ref index, dataArray);
            }
            else
            {
                Npart = 0;
                Njoint = 0;
            }
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            Initialize(dataArray);
        }
    } // Class Sconcept
}
