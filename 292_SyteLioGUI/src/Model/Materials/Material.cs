namespace SyteLio.GUI.Model.Materials
{
    /// <summary>
    /// A material known by ID and name. The built-in IDs are 0 for the insulator, -4 for a fixed
    /// current anode and -5 for an ICCP anode; Tafel and XY materials take IDs 1 to 99.
    /// </summary>
    public class Material
    {
        public const int InsulatorID = 0;
        public const int FixedCurrentID = -4;
        public const int IccpAnodeID = -5;

        public Material()
        {
        }

        public Material(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public bool IsInsulator()
        {
            return ID == InsulatorID;
        }

        /// <summary>
        /// Both anode kinds, fixed current and ICCP.
        /// </summary>
        public bool IsAnode()
        {
            return ID == FixedCurrentID || ID == IccpAnodeID;
        }

        public bool IsIccpAnode()
        {
            return ID == IccpAnodeID;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
