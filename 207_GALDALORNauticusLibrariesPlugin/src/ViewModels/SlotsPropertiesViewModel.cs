/*
 * Supplies a fixed set of captioned, read-only texts through the standard component-model
 * attributes. One group describes mouse gestures and the other explains the fields of a slot
 * entry. Every property is a getter returning a constant string, so the class holds no state,
 * needs no setup and raises no change notifications. Category, DisplayName and Description decide
 * the group, caption and help text of each row, and ReadOnly(true) marks it as not editable. Each
 * returned value restates its Description, so a row and its help text read alike.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    public class SlotsPropertiesViewModel
    {
        #region Mouse Assignments

        /// <summary>
        /// The mouse entries only describe gestures; nothing in this class reacts to clicks. All
        /// seven share the "Mouse Options" category and differ only in the modifier keys named by
        /// DisplayName.
        /// </summary>
        [Category("Mouse Options")]
        [DisplayName("Left Click")]
        [Description("Zoom in to point")]
        [ReadOnly(true)]
        public string LeftClick
        {
            get { return "Zoom in to point"; }
        }

        [Category("Mouse Options")]
        [DisplayName("Ctrl+Left Click")]
        [Description("Zoom out from point")]
        [ReadOnly(true)]
        public string CtrlLeftClick
        {
            get { return "Zoom out from point"; }
        }

        [Category("Mouse Options")]
        [DisplayName("Shift+Left Click")]
        [Description("Drag")]
        [ReadOnly(true)]
        public string ShiftLeftClick
        {
            get { return "Drag"; }
        }

        [Category("Mouse Options")]
        [DisplayName("Ctrl+Shift+Left Click")]
        [Description("Zoom to region")]
        [ReadOnly(true)]
        public string CtrlShiftLeftClick
        {
            get { return "Zoom to region"; }
        }

        /// <summary>
        /// Alt switches from zooming to centering. Adding Ctrl or Ctrl+Shift combines centering
        /// with zoom in or zoom out, mirroring the Left Click and Ctrl+Left Click pair above.
        /// </summary>
        [Category("Mouse Options")]
        [DisplayName("Alt+Left Click")]
        [Description("Center to point")]
        [ReadOnly(true)]
        public string AltLeftClick
        {
            get { return "Center to point"; }
        }

        [Category("Mouse Options")]
        [DisplayName("Ctrl+Alt+Left Click")]
        [Description("Center & zoom in to point")]
        [ReadOnly(true)]
        public string CtrlAltLeftClick
        {
            get { return "Center & zoom in to point"; }
        }

        [Category("Mouse Options")]
        [DisplayName("Ctrl+Shift+Alt+Left Click")]
        [Description("Center & zoom out from point")]
        [ReadOnly(true)]
        public string CtrlShiftAltLeftClick
        {
            get { return "Center & zoom out from point"; }
        }
        #endregion
        #region Slots Information

        /// <summary>
        /// Each Category string holds an escaped backslash, so the actual text reads like Slots
        /// Information\General. The part after the backslash sorts the slot fields into the
        /// General, R, Connected, Collar Plate, H and Material groups.
        /// </summary>
        [Category("Slots Information\\General")]
        [DisplayName("ID No.")]
        [Description("ID No. of the Slot-Type")]
        [ReadOnly(true)]
        public string IdNo
        {
            get { return "ID-No. of the Slot-Type"; }
        }

        [Category("Slots Information\\General")]
        [DisplayName("Item")]
        [Description("Optional Description")]
        [ReadOnly(true)]
        public string Item
        {
            get { return "Optional Description"; }
        }

        [Category("Slots Information\\General")]
        [DisplayName("Prof.-Type")]
        [Description("Type of profile (T, L, ...)")]
        [ReadOnly(true)]
        public string ProfileType
        {
            get { return "Type of profile (T, L, ...)"; }
        }

        /// <summary>
        /// The R and H entries state lengths in millimetres. The unit lives only in the text, and
        /// no value is converted or checked here.
        /// </summary>
        [Category("Slots Information\\R")]
        [DisplayName("r top")]
        [Description("Radius at head of profile [mm]")]
        [ReadOnly(true)]
        public string RTop
        {
            get { return "Radius at head of profile [mm]"; }
        }

        [Category("Slots Information\\R")]
        [DisplayName("r bot")]
        [Description("Radius at base of profile [mm]")]
        [ReadOnly(true)]
        public string RBot
        {
            get { return "Radius at base of profile [mm]"; }
        }

        /// <summary>
        /// Connected describes a pair of values, one for position 1 and one for position 2. The
        /// Checked and Unchecked entries that follow say what a set or cleared box means for either
        /// position.
        /// </summary>
        [Category("Slots Information\\Connected")]
        [DisplayName("Connected")]
        [Description("Type of connection at position 1 and 2 respectively")]
        [ReadOnly(true)]
        public string Connected
        {
            get { return "Type of connection at position 1 and 2 respectively"; }
        }

        [Category("Slots Information\\Connected")]
        [DisplayName("Checked")]
        [Description("Profile connected with the web directly")]
        [ReadOnly(true)]
        public string ConYes
        {
            get { return "Profile connected with the web directly"; }
        }

        [Category("Slots Information\\Connected")]
        [DisplayName("Unchecked")]
        [Description("Profile not connected or connected with collar plate")]
        [ReadOnly(true)]
        public string ConNo
        {
            // Unchecked covers two cases, no connection and a connection through a collar plate,
            // so the box alone does not tell them apart.
            get { return "Profile not connected or connected with collar plate"; }
        }

        [Category("Slots Information\\Collar Plate")]
        [DisplayName("Collar Plate pos.")]
        [Description("Collar plate existing at position 1 or 2")]
        [ReadOnly(true)]
        public string CollarPlatePos
        {
            get { return "Collar plate existing at position 1 or 2"; }
        }

        /// <summary>
        /// The captions Checked and Unchecked appear in both the Connected and the Collar Plate
        /// categories. Only the category tells the two pairs apart, so renaming a category changes
        /// which pair a row joins.
        /// </summary>
        [Category("Slots Information\\Collar Plate")]
        [DisplayName("Checked")]
        [Description("Collar plate exists at position")]
        [ReadOnly(true)]
        public string CollarYes
        {
            get { return "Collar plate exists at position"; }
        }

        [Category("Slots Information\\Collar Plate")]
        [DisplayName("Unchecked")]
        [Description("Collar plate does not exist at position")]
        [ReadOnly(true)]
        public string CollarNo
        {
            get { return "Collar plate does not exist at position"; }
        }

        /// <summary>
        /// Both h values measure to the collar plate, one from the profile head and one from its
        /// base.
        /// </summary>
        [Category("Slots Information\\H")]
        [DisplayName("h top pos.")]
        [Description("Distance from head of profile to collar plate [mm]")]
        [ReadOnly(true)]
        public string HTopPos
        {
            get { return "Distance from head of profile to collar plate [mm]"; }
        }

        [Category("Slots Information\\H")]
        [DisplayName("h bot pos.")]
        [Description("Distance from base of profile to collar plate [mm]")]
        [ReadOnly(true)]
        public string HBotPos
        {
            get { return "Distance from base of profile to collar plate [mm]"; }
        }

        /// <summary>
        /// Mat refers to collar plate 1 or 2, following the same position numbering as Connected
        /// and Collar Plate pos.
        /// </summary>
        [Category("Slots Information\\Material")]
        [DisplayName("Mat")]
        [Description("Material No. of collar plate 1 or 2")]
        [ReadOnly(true)]
        public string Mat
        {
            get { return "Material No. of collar plate 1 or 2"; }
        }
        #endregion
    }
}
