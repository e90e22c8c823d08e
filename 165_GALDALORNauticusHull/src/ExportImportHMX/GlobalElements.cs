namespace GALDALOR.Nauticus.Hull.ExportImportHMX
{
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GlobalElements
    {

        private EndConnection[] endConnectionsField;

        private Slot[] slotsField;

        private Material[] materialsField;

        private Welding[] weldingsField;

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public EndConnection[] EndConnections
        {
            get
            {
                return this.endConnectionsField;
            }
            set
            {
                this.endConnectionsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Slot[] Slots
        {
            get
            {
                return this.slotsField;
            }
            set
            {
                this.slotsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Material[] Materials
        {
            get
            {
                return this.materialsField;
            }
            set
            {
                this.materialsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Welding[] Weldings
        {
            get
            {
                return this.weldingsField;
            }
            set
            {
                this.weldingsField = value;
            }
        }
    }
}
