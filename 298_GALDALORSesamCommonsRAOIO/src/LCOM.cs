using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
    /// <summary>
    /// Class for defining a load combination factor.
    /// </summary>
    public class Lcom
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Lcom"/> class.
        /// </summary>
        public Lcom()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lcom"/> class
        /// from a list of load cases.
        /// Using a unit factor.
        /// </summary>
        /// <param name="idLcom"><see cref="IdLcom"/>.</param>
        /// <param name="idScal"><see cref="IdScal"/>.</param>
        /// <param name="opt"><see cref="Opt"/>.</param>
        /// <param name="loadCases"><see cref="LoadCases"/>.</param>
        public Lcom(int idLcom, int idScal, int opt, int[] loadCases)
        {
            IdLcom = idLcom;
            IdScal = idScal;
            Opt = opt;
            LoadCases = loadCases;
            // The header is IdLcom, IdScal and Opt in slots 0 to 2, with the load cases after
            // them. Four load cases give 7 fields.
            NField = 3 + loadCases.Length;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Lcom"/> class
        /// from a load case range.
        /// Using a unit factor.
        /// </summary>
        /// <param name="idLcom"><see cref="IdLcom"/>.</param>
        /// <param name="idScal"><see cref="IdScal"/>.</param>
        /// <param name="opt"><see cref="Opt"/>.</param>
        /// <param name="firstLoadcase"><see cref="FirstLoadCase"/>.</param>
        /// <param name="step"><see cref="LoadCaseStep"/>.</param>
        /// <param name="numberOfSteps"><see cref="NumberOfLoadCases"/>.</param>
        public Lcom(int idLcom, int idScal, int opt, int firstLoadcase, int step, int numberOfSteps)
        {
            IdLcom = idLcom;
            IdScal = idScal;
            Opt = opt;
            LoadCases = null;
            FirstLoadCase = firstLoadcase;
            LoadCaseStep = step;
            NumberOfLoadCases = numberOfSteps;
            // Opt 2 always has six fields: the header plus first load case, step and count.
            NField = 6;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the number used to reference a load combination in dynamic analysis.
        /// </summary>
        /// <value>
        /// The number used to reference a load combination in dynamic analysis. Must be greater than 1000. 
        /// </value>
        public int IdLcom { get; set; }

        /// <summary>
        /// Gets or sets the number used to reference a set of load combination factors.
        /// </summary>
        /// <value>
        /// The set number used to reference a set of load combination factors in dynamic analysis. Must be greater than 1000.
        /// </value>
        public int IdScal { get; set; }

        /// <summary>
        /// Gets or sets the type of load case definition.
        /// </summary>
        /// <value>
        /// 1: List of load cases. 
        /// 2: First load case, factor step, number of load cases
        /// </value>
        public int Opt { get; set; }

        /// <summary>
        /// Gets or sets the load cases.
        /// </summary>
        public int[] LoadCases { get; set; }       

        /// <summary>
        /// Gets or sets the first load case when defining a load case range.
        /// </summary>
        public int FirstLoadCase { get; set; }      

        /// <summary>
        /// Gets or sets the load case step.
        /// </summary>
        public int LoadCaseStep { get; set; }

        /// <summary>
        /// Gets or sets the number of load cases in a load case range.
        /// </summary>
        public int NumberOfLoadCases { get; set; }    

        /// <summary>
        /// Gets or sets the name of this card.
        /// </summary>
        /// <value>
        /// The name of this card "LCOM".
        /// </value>
        public string Name => "LCOM";

        /// <summary>
        /// Gets the card format.
        /// </summary>
        public SestraCardFormat Format => SestraCardFormat.Type1;  

        /// <summary>
        /// Gets or sets the number of fields of this card.
        /// Will vary depending on what Opt is selected.
        /// </summary>
        private int NField { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the data of this LCOM.
        /// </summary>
        /// <returns>Array containing LCOM.</returns>
        public double[] GetDataArray()
        {
            // The array length comes from NField, which only the non-default constructors or
            // Initialize set. After the default constructor it is 0, and these writes throw.
            var dataArray = new double[NField];
            dataArray[0] = IdLcom;
            dataArray[1] = IdScal;
            dataArray[2] = Opt;
            // Opt values other than 1 or 2 write only the three header fields.
            switch (Opt)
            {
                case 1:
                    // For Opt 1, LoadCases must not hold more entries than NField - 3.
                    for (int i = 0; i < LoadCases.Length; i++)
                    {
                        dataArray[3 + i] = LoadCases[i];
                    }
                    break;
                case 2:
                    dataArray[3] = FirstLoadCase;
                    dataArray[4] = LoadCaseStep;
                    dataArray[5] = NumberOfLoadCases;
                    break;
            }

            return dataArray;
        }

        /// <summary>
        /// Inverse of GetDataArray. For Opt 1, every slot after the header is read as a load case,
        /// truncated to int.
        /// </summary>
        public void Initialize(double[] data)
        {
            IdLcom = (int)data[0];
            IdScal = (int)data[1];
            // For Opt values other than 1 or 2, NField is not changed by this call.
            Opt = (int)data[2];

            switch (Opt)
            {
                case 1:
                    LoadCases = new int[data.Length - 3];
                    for (int i = 0; i < data.Length - 3; i++)
                    {
                        LoadCases[i] = (int)data[3 + i];
                    }
                    NField = data.Length;
                    break;
                case 2:
                    FirstLoadCase = (int)data[3];
                    LoadCaseStep = (int)data[4];
                    NumberOfLoadCases = (int)data[5];
                    NField = 6;
                    break;
            }
        }
        #endregion
    }
}
