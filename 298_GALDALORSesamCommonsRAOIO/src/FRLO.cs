using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
    /// <summary>
    /// Class for dynamic load generation.
    /// </summary>
    public class Frlo
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Frlo"/> class.
        /// </summary>
        public Frlo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Frlo"/> class
        /// from a list of frequencies.
        /// </summary>
        /// <param name="idFrlo"><see cref="IdFrlo"/>.</param>
        /// <param name="opt"><see cref="Opt"/>.</param>
        /// <param name="frequencies"><see cref="Frequencies"/>.</param>
        public Frlo(int idFrlo, int opt, double[] frequencies)
        {
            IdFrlo = idFrlo;
            Opt = opt;
            Frequencies = frequencies;
            // Three header slots (id, an unused slot 1, Opt) come before the frequencies. Five
            // frequencies give 8 fields.
            NField = 3 + frequencies.Length;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Frlo"/> class
        /// from a frequency range.
        /// </summary>        
        /// <param name="idFrlo"><see cref="IdFrlo"/>.</param>
        /// <param name="opt"><see cref="Opt"/>.</param>
        /// <param name="firstFrequency"><see cref="FirstFrequency"/>.</param>
        /// <param name="step"><see cref="FrequencyStep"/>.</param>
        /// <param name="numberOfSteps"><see cref="NumberOfFrequencies"/>.</param>
        public Frlo(int idFrlo, int opt, double firstFrequency, double step, int numberOfSteps)
        {
            IdFrlo = idFrlo;
            Opt = opt;
            Frequencies = null;
            FirstFrequency = firstFrequency;
            FrequencyStep = step;
            NumberOfFrequencies = numberOfSteps;
            // Opt 2 always has six fields: the header plus first frequency, step and count.
            NField = 6;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the set number used to reference a dynamic loading condition in static analysis.
        /// </summary>
        /// <value>
        /// The set number used to reference a dynamic loading condition in static analysis. Must be greater than 1000. 
        /// </value>
        public int IdFrlo { get; set; }

        /// <summary>
        /// Gets or sets the type of dynamic load definition.
        /// </summary>
        /// <value>
        /// 1: List of frequencies. 
        /// 2: First frequency, frequency step, number of frequencies
        /// </value>
        public int Opt { get; set; }

        /// <summary>
        /// Gets or sets the frequencies.
        /// </summary>
        public double[] Frequencies { get; set; }       //; Frequency settings as a list

        /// <summary>
        /// Gets or sets the first frequency when defining a frequency range.
        /// </summary>
        public double FirstFrequency { get; set; }      //; Frequency range: First frequency

        /// <summary>
        /// Gets or sets the frequency step.
        /// </summary>
        public double FrequencyStep { get; set; }       //; Frequency range: Frequecy step

        /// <summary>
        /// Gets or sets the number of frequencies in a frequency range.
        /// </summary>
        public int NumberOfFrequencies { get; set; }    //; Frequency range: Number of frequencies

        /// <summary>
        /// Gets or sets the name of this card.
        /// </summary>
        /// <value>
        /// The name of this card "FRLO".
        /// </value>
        public string Name => "FRLO";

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
        /// Gets the data of this FRLO.
        /// </summary>
        /// <returns>Array containing FRLO.</returns>
        public double[] GetDataArray()
        {
            // The array length comes from NField, which only the non-default constructors or
            // Initialize set. With the default constructor, NField is 0 and the writes below
            // throw.
            var dataArray = new double[NField];
            dataArray[0] = IdFrlo;
            dataArray[2] = Opt;
            // Opt values other than 1 or 2 leave every field after the header at zero.
            switch (Opt)
            {
                case 1:
                    for (int i = 0; i < Frequencies.Length; i++)
                    {
                        // For Opt 1, Frequencies must not hold more than NField - 3 values.
                        dataArray[3 + i] = Frequencies[i];
                    }
                    break;
                case 2:
                    dataArray[3] = FirstFrequency;
                    dataArray[4] = FrequencyStep;
                    dataArray[5] = NumberOfFrequencies;
                    break;
            }

            return dataArray;
        }

        /// <summary>
        /// Rebuilds the card from its positional array. For Opt 1, every slot from 3 to the end
        /// becomes a frequency, so the array length sets the list length. For other Opt values,
        /// NField keeps its old value.
        /// </summary>
        public void Initialize(double[] data)
        {
            IdFrlo = (int)data[0];
            Opt = (int)data[2];

            switch (Opt)
            {
                case 1:
                    Frequencies = new double[data.Length - 3];
                    for (int i = 0; i < data.Length - 3; i++)
                    {
                        Frequencies[i] = data[3 + i];
                    }
                    NField = data.Length;
                    break;
                case 2:
                    FirstFrequency = data[3];
                    FrequencyStep = data[4];
                    // The count is stored as a double on the card and truncated back to an int
                    // here.
                    NumberOfFrequencies = (int)data[5];
                    NField = 6;
                    break;
            }
        }
        #endregion
    }
}
