namespace GALDALOR.Sesam.Commons.RAO.IO
{
  /// <summary>
  /// SEAS card model: GetDataArray and Initialize map the properties to and from a flat array of 10
  /// values (6 parameters) or 11 values (7 parameters, with ZMud).
  /// </summary>
  public class Seas
  {

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Seas"/> class.
    /// </summary>
    public Seas()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="Seas"/> class.
    /// </summary>
    /// <param name="idSeas">The id seas.</param>
    /// <param name="programIdentifier">The program identifier.</param>
    /// <param name="waveDirection">The wave direction.</param>
    /// <param name="waveHeight">Height of the wave.</param>
    /// <param name="wavePeriod">The wave period.</param>
    /// <param name="waterDepth">The water depth.</param>
    /// <param name="loadCalculationMethod">The load calculation method.</param>
    /// <param name="mudZCoordinate">The mud z coordinate.</param>
    public Seas(int idSeas, int programIdentifier, double waveDirection, double waveHeight, double wavePeriod, double waterDepth, int loadCalculationMethod, double mudZCoordinate)
    {
      this.IdSeas = idSeas;
      // Opt and NPar are fixed by the constructor and not taken from the arguments. NPar selects
      // whether ZMud is written, so it must agree with NField.
      this.Opt = 1;
      this.NPar = 7; // Number of used parameters in the card given as an integer number (right adjusted)
      this.ProgramIdentifier = programIdentifier;
      this.WaveDirection = waveDirection;
      this.WaveHeight = waveHeight;
      this.WavePeriod = wavePeriod;
      this.WaterDepth = waterDepth;
      this.LoadCalculationMethod = loadCalculationMethod;
      this.ZMud = mudZCoordinate;
      // Eleven columns: id, a zero, Opt, NPar and the seven parameters, ZMud being the last.
      this.NField = 11; // Number of columns in data array
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Seas"/> class.
    /// </summary>
    /// <param name="idSeas">The id seas.</param>
    /// <param name="programIdentifier">The program identifier.</param>
    /// <param name="waveDirection">The wave direction.</param>
    /// <param name="waveHeight">Height of the wave.</param>
    /// <param name="wavePeriod">The wave period.</param>
    /// <param name="waterDepth">The water depth.</param>
    /// <param name="loadCalculationMethod">The load calculation method.</param>
    public Seas(int idSeas, int programIdentifier, double waveDirection, double waveHeight, double wavePeriod, double waterDepth, int loadCalculationMethod)
    {
      this.IdSeas = idSeas;
      this.Opt = 1;
      // Without a mud coordinate there are six parameters, so the array stops at
      // LoadCalculationMethod and ZMud stays 0.
      this.NPar = 6; // Number of used parameters in the card given as an integer number (right adjusted)
      this.ProgramIdentifier = programIdentifier;
      this.WaveDirection = waveDirection;
      this.WaveHeight = waveHeight;
      this.WavePeriod = wavePeriod;
      this.WaterDepth = waterDepth;
      this.LoadCalculationMethod = loadCalculationMethod;
      this.NField = 10; // Number of columns in data array
    }
    #endregion

    /// <summary>
    /// Gets or sets the id seas.
    /// </summary>
    /// <value>The id seas.</value>
    public int IdSeas { get; set; }

    /// <summary>
    /// Gets or sets the opt.
    /// </summary>
    /// <value>The opt.</value>
    public int Opt { get; set; }

    /// <summary>
    /// Gets or sets the N par.
    /// </summary>
    /// <value>The N par.</value>
    public int NPar { get; set; }

    /// <summary>
    /// Gets or sets the program identifier.
    /// </summary>
    /// <value>The program identifier.</value>
    public int ProgramIdentifier { get; set; }

    /// <summary>
    /// Gets or sets the wave direction.
    /// </summary>
    /// <value>The wave direction.</value>
    public double WaveDirection { get; set; }

    /// <summary>
    /// Gets or sets the height of the wave.
    /// </summary>
    /// <value>The height of the wave.</value>
    public double WaveHeight { get; set; }

    /// <summary>
    /// Gets or sets the wave period.
    /// </summary>
    /// <value>The wave period.</value>
    public double WavePeriod { get; set; }

    /// <summary>
    /// Gets or sets the water depth.
    /// </summary>
    /// <value>The water depth.</value>
    public double WaterDepth { get; set; }

    /// <summary>
    /// Gets or sets the load calculation method.
    /// </summary>
    /// <value>The load calculation method.</value>
    public int LoadCalculationMethod { get; set; }

    /// <summary>
    /// Gets or sets the Z coordinate of the mud.
    /// </summary>
    /// <value>The Z mud.</value>
    public double ZMud { get; set; }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get { return "SEAS"; }
    }

    /// <summary>
    /// Gets or sets the number of data columns (dimension of data array).
    /// </summary>
    /// <value>The N field.</value>
    private int NField { get; set; }

    /// <summary>
    /// Gets the data array.
    /// </summary>
    /// <returns>Returns data array to be printed.</returns>
    public double[] GetDataArray()
    {
      // NField is only set by the parameterised constructors and by Initialize. On an instance
      // from the parameterless constructor it is 0, and the index writes below would then throw.
      double[] dataArray = new double[this.NField];

      dataArray[0] = (double)this.IdSeas;
      // Index 1 is always written as zero and is skipped on read, which keeps the parameters at
      // fixed indexes.
      dataArray[1] = (double)0.0;
      dataArray[2] = (double)this.Opt;
      dataArray[3] = (double)this.NPar;
      dataArray[4] = (double)this.ProgramIdentifier;
      dataArray[5] = (double)this.WaveDirection;
      dataArray[6] = (double)this.WaveHeight;
      dataArray[7] = (double)this.WavePeriod;
      dataArray[8] = (double)this.WaterDepth;
      dataArray[9] = (double)this.LoadCalculationMethod;

      // ZMud is only written when NPar is 7. A 6-parameter card has no slot 10.
      if (this.NPar == 7)
      {
        dataArray[10] = (double)this.ZMud;
      }

      return dataArray;
    }

    /// <summary>
    /// Initializes the values in SEAS card based on data array.
    /// </summary>
    /// <param name="data">The data.</param>
    public void Initialize(double[] data)
    {
      // data[1] is skipped because GetDataArray always writes zero there.
      this.IdSeas = (int)data[0];
      this.Opt = (int)data[2];
      this.NPar = (int)data[3];
      this.ProgramIdentifier = (int)data[4];
      this.WaveDirection = data[5];
      this.WaveHeight = data[6];
      this.WavePeriod = data[7];
      this.WaterDepth = data[8];
      this.LoadCalculationMethod = (int)data[9];

      // For any NPar other than 6 or 7, NField keeps its previous value.
      switch (this.NPar)
      {
        case 6:
          this.NField = 10;
          break;
        case 7:
          // This needs data with at least 11 entries. A shorter array from a truncated card throws
          // here.
          this.ZMud = data[10];
          this.NField = 11;
          break;
        default:
          break;
      }
    }
  }
}
