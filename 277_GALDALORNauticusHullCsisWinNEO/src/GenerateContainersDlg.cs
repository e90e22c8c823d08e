/*
 * Collects container-generation input in a dialog and persists it between sessions in an XML file
 * in the setup directory. The constructor fills the length and height lists, loads defaults and
 * saved values, and then sets which controls are shown. The arrangement type decides whether the
 * user enters a per-container weight (in hold) or a stack weight (on hatch or on deck), and the
 * public getters turn the text fields into numbers for the caller after the dialog closes.
 * Pressing OK validates the input, keeps the dialog open on the first error, and otherwise writes
 * the current values back to the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class GenerateContainersDlg : Form
    {
        #region private data members
        /// <summary>
        /// Chooses between the in-hold layout, with per-container weight and gap, and the hatch or
        /// deck layout, with stack weight; read by the getters, validation and layout code.
        /// </summary>
        private ContainerArrangementTypeEnum _containerArrangementType;
        /// <summary>
        /// When false, the length list offers only the 20ft entries, the saved length is not
        /// restored, and the 40ft-on-top option stays hidden.
        /// </summary>
        private readonly bool _is40FtContainerArr;
        /// <summary>
        /// Joined to _setupDirectory by both SaveSettings and ReadSettings, so reading and writing
        /// always use the same file.
        /// </summary>
        private const string SetupFileName = "MELVENIX_GenerateContainers.xml";
        /// <summary>
        /// Always ends with a backslash after construction, so plain concatenation with
        /// SetupFileName gives a valid path.
        /// </summary>
        private readonly string _setupDirectory;
        #endregion

        #region constructor destructor
        /// <summary>
        /// setupDirectory must not be null, because EndsWith is called on it straight away.
        /// </summary>
        public GenerateContainersDlg( ContainerArrangementTypeEnum containerArrangementType, bool is40FtContainerArr, string setupDirectory )
        {
            // Must run first, since every line below uses controls that InitializeComponent
            // creates.
            InitializeComponent();

            _containerArrangementType = containerArrangementType;
            _is40FtContainerArr = is40FtContainerArr;
            _setupDirectory = setupDirectory;
            if ( !_setupDirectory.EndsWith( "\\" ) )
            {
                _setupDirectory += "\\";
            }

            // Container Length. 20ft/40ft
            if ( _is40FtContainerArr )
            {
                // The full list is used for 40ft arrangements; otherwise only the 20ft entries are
                // offered.
                comboContainerLength.DataSource = MELVENIXContainerLength.DataSource;
            }
            else
            {
                comboContainerLength.DataSource = MELVENIXContainerLength.DataSource20ft;
            }
            // ValueMember makes SelectedValue the ContainerLength number, which later code
            // compares with 0 and writes to the settings file.
            comboContainerLength.ValueMember = "ContainerLength";
            comboContainerLength.DisplayMember = "DisplayString";

            // Container height
            comboContainerHeight.DataSource = MELVENIXContainerHeight.DataSource;
            comboContainerHeight.ValueMember = "ContainerHeight";
            comboContainerHeight.DisplayMember = "DisplayString";

            // InitializeDialog sets the defaults and loads the saved values before UpdateControls
            // runs. UpdateControls then bases the 40ft controls on the values actually loaded.
            InitializeDialog();
            UpdateControls();
        }
        #endregion

        #region public methods
        /// <summary>
        /// The method returns container length [mm]
        /// </summary>
        public Int32 GetContainerLength()
        {
            // Returns 0 when nothing is selected. That is the same value InitializeDialog selects
            // as the 20ft default, so both cases count as 20ft further on.
            Int32 containerLength = 0;
            if ( comboContainerLength.SelectedValue != null )
            {
                // SelectedValue can be the whole entry object instead of its member value, so both
                // forms are read.
                if ( comboContainerLength.SelectedValue is MELVENIXContainerLengthEntry entry )
                    containerLength = entry.ContainerLength;
                else
                    containerLength = (Int32)comboContainerLength.SelectedValue;
            }
            return containerLength;
        }

        /// <summary>
        /// The method returns container height [mm]
        /// </summary>
        public Int32 GetContainerHeight()
        {
            // Returns 0 when no height is selected.
            Int32 containerHeight = 0;
            if ( comboContainerHeight.SelectedValue != null )
            {
                if ( comboContainerHeight.SelectedValue is MELVENIXContainerHeightEntry entry )
                    containerHeight = entry.ContainerHeight;
                else
                    containerHeight = (Int32)comboContainerHeight.SelectedValue;
            }
            return containerHeight;
        }

        /// <summary>
        /// The method returns container weight [t]
        /// </summary>
        public Double GetContainerWeight()
        {
            Double containerWeight = 0;
            // In the hold, the weight is taken as typed; on hatch or deck it is derived from the
            // stack weight.
            if ( _containerArrangementType == ContainerArrangementTypeEnum.InHold ) // Weight is given in input
            {
                containerWeight = ConvertString.ToDouble( textContainerWeight.Text );
            }
            else // Weight is calculated from stack weight and number of containers in stack
            {
                // A count of 0 or less leaves the weight at 0, which avoids a division by zero.
                Int32 noOfContainers = GetContainersInStack( );
                if ( noOfContainers > 0 )
                {
                    // Rounds to two decimals, with halves rounded away from zero. For example, a
                    // stack of 60 t with 4 containers gives 15.00, and 50 t with 3 containers
                    // gives 16.666…, rounded to 16.67.
                    containerWeight = Math.Round( GetStackWeight( ) / (noOfContainers * 1.0), 2, MidpointRounding.AwayFromZero );
                }
            }

            return containerWeight;
        }

        /// <summary>
        /// The method returns the weight of a stack of containers.
        /// The weight of all containers in a stack (including containers topped with 40 ft containers when selected) [t]
        /// </summary>
        Double GetStackWeight()
        {
            // Only shown and checked on hatch or deck; in the hold this field is hidden and
            // GetContainerWeight does not use it.
            return ConvertString.ToDouble( textStackWeight.Text );
        }

        /// <summary>
        /// The method returns number of containers in a stack
        /// </summary>
        public Int32 GetContainersInStack()
        {
            // CheckUserInput requires this to be above 0, and the 40ft count must be below it.
            return ConvertString.ToInt( textContainersInStack.Text );
        }

        /// <summary>
        /// The method returns number of stacks in width of hold
        /// </summary>
        public Int32 GetStacksInWidth()
        {
            // 99 means fill the whole width.
            Int32 stacks = 99; // Maximum width
            // The placeholder "Fill to maximum width" that InitializeDialog writes contains "max",
            // so an untouched field gives 99, just as an empty one does. The match ignores case,
            // so "MAX" also gives 99.
            if ( string.IsNullOrEmpty( textStacksInWidth.Text ) || textStacksInWidth.Text.ToLower().Contains( "max" ) == true )
            {
                stacks = 99; // Maximum width
            }
            else
            {
                stacks = ConvertString.ToInt( textStacksInWidth.Text );
            }
            return stacks;
        }

        /// <summary>
        /// Returns the minimum gap between the stack [m]
        /// </summary>
        public Double GetMinGapBetweenStacks()
        {
            Double gap;
            if ( string.IsNullOrEmpty( textMinGapBetweenStacks.Text ) )
            {
                gap = 0;
            }
            else
            {
                // The field is entered in millimetres and returned in metres. For example, "250"
                // gives 0.25.
                gap = ConvertString.ToInt( textMinGapBetweenStacks.Text ) / 1000d;
            }

            return gap;
        }

        /// <summary>
        /// The method returns whether there is 40ft containers on top
        /// </summary>
        public Boolean Get40ftContainersOnTop()
        {
            // UpdateControls unchecks the box whenever it is hidden, so this is true only when the
            // 40ft-on-top case applies.
            return check40ftContainerOnTop.Checked;
        }

        /// <summary>
        /// The method returns number of topping 40ft containers
        /// </summary>
        public Int32 GetNoOf40ftContainersOnTop()
        {
            // Checked only when 40ft-on-top applies; it must be at least 1 and less than
            // GetContainersInStack.
            return ConvertString.ToInt( textNoOf40ftContainers.Text );
        }

        /// <summary>
        /// The method returns container weight [t] of the topping 40ft containers
        /// </summary>
        public Double GetContainerWeight40ftOnTop()
        {
            // Must be positive when 40ft-on-top applies; otherwise it is not checked.
            return ConvertString.ToDouble( textContainerWeight40ft.Text );
        }
        #endregion

        #region private methods
        private void InitializeDialog()
        {
            // Default values
            comboContainerLength.SelectedValue = 0; // 20ft
            // The saved settings loaded next override these defaults, so they only apply when
            // there is no file or no attribute.
            comboContainerHeight.SelectedValue = 1;

            ReadSettings();

            // Visibility and the title suffix depend on the arrangement. A type that is neither
            // OnHatch nor OnDeck takes the second branch but gets no suffix.
            if ( _containerArrangementType == ContainerArrangementTypeEnum.InHold )
            {
                // Arrangement in the hold
                labelStacksInWidth.Visible = true;
                textStacksInWidth.Visible = true;
                if ( string.IsNullOrEmpty( textStacksInWidth.Text ) )
                {
                    // This placeholder contains "max", so GetStacksInWidth reads it as 99.
                    textStacksInWidth.Text = "Fill to maximum width";
                }

                labelContainerWeight.Visible = true;
                textContainerWeight.Visible = true;
                labelStackWeight.Visible = false;
                textStackWeight.Visible = false;

                // Minimum gap between the stacks
                labelMinGapBetweenStacks.Visible = true;
                textMinGapBetweenStacks.Visible = true;

                Text += " in hold";
            }
            else
            {
                // Arrangement on top of hatch
                labelContainerWeight.Visible = false;
                textContainerWeight.Visible = false;
                // The stack weight controls take the place of the hidden container weight
                // controls, so the form shows no empty row.
                labelStackWeight.Left = labelContainerWeight.Left;
                labelStackWeight.Top = labelContainerWeight.Top;
                textStackWeight.Left = textContainerWeight.Left;
                textStackWeight.Top = textContainerWeight.Top;

                labelStackWeight.Visible = true;
                textStackWeight.Visible = true;
                labelMinGapBetweenStacks.Visible = false;
                textMinGapBetweenStacks.Visible = false;

                if ( _containerArrangementType == ContainerArrangementTypeEnum.OnHatch )
                {
                    Text += " on hatch covers";
                }
                else if ( _containerArrangementType == ContainerArrangementTypeEnum.OnDeck )
                {
                    Text += " on deck area";
                }
            }

        }

        /// <summary>
        /// Update controls
        /// </summary>
        private void UpdateControls()
        {
            // The 40ft-on-top checkbox is offered only when the length value is 0 (the 20ft
            // default), in the hold, and for a 40ft arrangement.
            if ( GetContainerLength() == 0 && _containerArrangementType == ContainerArrangementTypeEnum.InHold && _is40FtContainerArr )
            {
                check40ftContainerOnTop.Visible = true;
            }
            else
            {
                check40ftContainerOnTop.Visible = false;
                // Unchecking makes Get40ftContainersOnTop false, which hides the five 40ft fields
                // below. It also raises CheckedChanged and calls this method once more. That
                // second call finds the box already unchecked, so it stops there.
                check40ftContainerOnTop.Checked = false;
            }

            labelContainerWeight40ft.Visible = Get40ftContainersOnTop();
            textContainerWeight40ft.Visible = Get40ftContainersOnTop();
            labelContainerWeight40ftUnit.Visible = Get40ftContainersOnTop();
            labelNoOf40ftContainers.Visible = Get40ftContainersOnTop();
            textNoOf40ftContainers.Visible = Get40ftContainersOnTop();
        }

        /// <summary>
        /// Check user input values
        /// </summary>
        private Boolean CheckUserInput()
        {
            // Container weight [t]
            if ( _containerArrangementType == ContainerArrangementTypeEnum.InHold )
            {
                // Values below 0.000001 count as zero. For example, an empty or "0" entry fails
                // here.
                if ( GetContainerWeight() < 0.000001 )
                {
                    MessageBox.Show( labelContainerWeight.Text + " is less or equal to zero.\nPlease enter positive value",
                                "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    textContainerWeight.Focus();
                    return false;
                }
            }
            else if ( _containerArrangementType == ContainerArrangementTypeEnum.OnHatch || _containerArrangementType == ContainerArrangementTypeEnum.OnDeck )
            {
                // On hatch or deck, the stack weight is checked instead, because the per-container
                // weight is derived from it.
                if ( GetStackWeight() < 0.000001 )
                {
                    MessageBox.Show( labelStackWeight.Text + " is less or equal to zero.\nPlease enter positive value",
                            "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    textStackWeight.Focus();
                    return false;
                }
            }

            // Number of containers in stack
            if ( GetContainersInStack() <= 0 )
            {
                MessageBox.Show( labelContainersInStack.Text + " is less or equal to zero.\nPlease enter positive value",
                        "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                textContainersInStack.Focus();
                return false;
            }

            // Number of stacks in width
            if ( _containerArrangementType == ContainerArrangementTypeEnum.OnHatch ) // Beam direction
            {
                // Only the on-hatch case checks the width count. An empty or "max" entry gives 99
                // and always passes.
                if ( GetStacksInWidth() <= 0 )
                {
                    MessageBox.Show( labelStacksInWidth.Text + " is less or equal to zero.\nPlease enter positive value",
                        "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    textStacksInWidth.Focus();
                    return false;
                }
            }

            // Number of 40 containers & 40 container weight
            if ( GetContainerLength() == 0 && Get40ftContainersOnTop() && _is40FtContainerArr )
            {
                // Uses the same condition as UpdateControls, so these checks run only while the
                // 40ft fields are visible and checked.
                if ( GetNoOf40ftContainersOnTop() <= 0 )
                {
                    MessageBox.Show( labelNoOf40ftContainers.Text + " is less or equal to zero.\nPlease enter positive value",
                        "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    textNoOf40ftContainers.Focus();
                    return false;
                }

                // The 40ft count must be less than the stack size. For example, with 5 containers
                // in the stack, 5 is rejected and 4 is accepted.
                if ( GetNoOf40ftContainersOnTop() >= GetContainersInStack() )
                {
                    MessageBox.Show( labelNoOf40ftContainers.Text + " is greater or equal to " + labelContainersInStack.Text + "\nPlease enter a value less than " + labelContainersInStack.Text,
                       "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                    textNoOf40ftContainers.Focus();
                    return false;
                }
            }



            // Repeats the 40ft condition from above, so the 40ft weight is checked only when that
            // case applies.
            if ( GetContainerLength( ) == 0 && Get40ftContainersOnTop( ) && _is40FtContainerArr && GetContainerWeight40ftOnTop() < 0.000001 )
            {
                MessageBox.Show( labelContainerWeight40ft.Text + " is less or equal to zero.\nPlease enter positive value",
                        "Input error", MessageBoxButtons.OK, MessageBoxIcon.Error );
                textContainerWeight40ft.Focus();
                return false;
            }

            // The checks run in order and stop at the first failure, focusing the field that
            // failed.
            return true;
        }

        private Boolean SaveSettings()
        {
            String fileName = _setupDirectory + SetupFileName;
            // Writes every field, including hidden ones, so the values of the other arrangement
            // types are kept.
            return WriteContainerXml( fileName );
        }

        private Boolean ReadSettings()
        {
            String fileName = _setupDirectory + SetupFileName;
            // Called from InitializeDialog after the defaults are set; a missing file leaves the
            // defaults in place.
            return ReadContainerXml( fileName );

        }

        private Boolean WriteContainerXml( String fileName )
        {
            try
            {
                // Initialize document
                StreamWriter sw = new StreamWriter( fileName );
                // Writes the XML by hand as one root element holding one ContainerData element;
                // ReadContainerXml looks up these same names.
                sw.WriteLine( "<MELVENIX_GenerateContainers>" );

                // Container data
                String line = "	<ContainerData";
                // A null selection is written as an empty attribute, and the reader skips empty
                // Length and Height values.
                line += " Length=\"" + comboContainerLength.SelectedValue?.ToString() + "\"";
                line += " Height=\"" + comboContainerHeight.SelectedValue?.ToString() + "\"";
                // Escaping keeps quotes, ampersands and angle brackets in the typed text from
                // breaking the attribute. XmlDocument turns them back into the original characters
                // when the file is loaded.
                line += " Weight=\"" + SecurityElement.Escape( textContainerWeight.Text ) + "\"";
                line += " StackWeight=\"" + SecurityElement.Escape( textStackWeight.Text ) + "\"";
                line += " ContainersInStack=\"" + SecurityElement.Escape( textContainersInStack.Text ) + "\"";
                line += " StacksInWidth=\"" + SecurityElement.Escape( textStacksInWidth.Text ) + "\"";
                line += " MinGap=\"" + SecurityElement.Escape( textMinGapBetweenStacks.Text ) + "\"";

                line += " ToppedWith40ft=\"";
                if ( check40ftContainerOnTop.Checked )
                {
                    // Written as "1" or "0"; the reader treats only "1" as checked.
                    line += "1\"";
                }
                else
                {
                    line += "0\"";
                }
                line += " NoOf40ftOnTop=\"" + SecurityElement.Escape( textNoOf40ftContainers.Text ) + "\"";
                // The reader looks for this same name, "Weigh40ftOnTopt", so both sides must be
                // changed together.
                line += " Weigh40ftOnTopt=\"" + SecurityElement.Escape( textContainerWeight40ft.Text ) + "\"";

                line += "></ContainerData>";
                sw.WriteLine( line );

                sw.WriteLine( "</MELVENIX_GenerateContainers>" );
                sw.Close();
            }
            catch ( Exception err )
            {
                // Any failure to open or write the file is reported to the console and returns
                // false, and the dialog still closes.
                Console.WriteLine( err );
                return false;
            }

            return true;
        }

        private Boolean ReadContainerXml( String fileName )
        {
            // True whenever the file exists, even if the expected elements or attributes are
            // missing.
            Boolean settingsRead = false;

            if ( File.Exists( fileName ) )
            {
                settingsRead = true;

                XmlDocument doc = new XmlDocument();
                doc.Load( fileName );

                // MELVENIX_GenerateContainers element
                XmlNode docNode = doc.SelectSingleNode( "MELVENIX_GenerateContainers" );
                if ( docNode != null )
                {
                    // ContainerData element
                    XmlNode valueNode = docNode.SelectSingleNode( "ContainerData" );
                    if ( valueNode != null )
                    {
                        XmlNode att = null;

                        // Container length
                        if ( _is40FtContainerArr )
                        {
                            // The length is restored only for 40ft arrangements; otherwise the
                            // 20ft default set in InitializeDialog stays.
                            if ( valueNode.Attributes != null )
                                att = valueNode.Attributes.GetNamedItem( "Length" );

                            if ( att != null && att.Value != "" )
                                comboContainerLength.SelectedValue = Convert.ToInt32( att.Value );
                        }

                        if ( valueNode.Attributes != null )
                        {
                            // Container height
                            att = valueNode.Attributes.GetNamedItem( "Height" );

                            if ( att != null && att.Value != "" )
                                comboContainerHeight.SelectedValue = Convert.ToInt32( att.Value );

                            // Container weight
                            att = valueNode.Attributes.GetNamedItem( "Weight" );
                            if ( att != null )
                                textContainerWeight.Text = att.Value;

                            // Stack weight
                            att = valueNode.Attributes.GetNamedItem( "StackWeight" );
                            if ( att != null )
                                textStackWeight.Text = att.Value;

                            // Number of containers in stack
                            att = valueNode.Attributes.GetNamedItem( "ContainersInStack" );
                            if ( att != null )
                                textContainersInStack.Text = att.Value;

                            // Number of stacks in width
                            att = valueNode.Attributes.GetNamedItem( "StacksInWidth" );
                            if ( att != null )
                                textStacksInWidth.Text = att.Value;

                            // Minimum gap between the stacks
                            att = valueNode.Attributes.GetNamedItem( "MinGap" );
                            if ( att != null )
                                textMinGapBetweenStacks.Text = att.Value;

                            // 40ft containers on top
                            att = valueNode.Attributes.GetNamedItem( "ToppedWith40ft" );
                            // Setting Checked here raises CheckedChanged, which calls
                            // UpdateControls. The constructor calls it again afterwards, so the
                            // final visibility follows the loaded values.
                            if ( att != null )
                                check40ftContainerOnTop.Checked = (att.Value == "1");

                            // Number of topping 40ft containers
                            att = valueNode.Attributes.GetNamedItem( "NoOf40ftOnTop" );
                            if ( att != null )
                                textNoOf40ftContainers.Text = att.Value;

                            // Weight [t] of topping 40ft container
                            att = valueNode.Attributes.GetNamedItem( "Weigh40ftOnTopt" );
                        }

                        // att holds the lookup result for "Weigh40ftOnTopt" at this point, because
                        // that is the last name looked up in the block above.
                        if ( att != null )
                            textContainerWeight40ft.Text = att.Value;
                    }
                }
            }

            return settingsRead;
        }
        #endregion

        #region Events
        private void comboContainerLength_SelectedIndexChanged( object sender, EventArgs e )
        {
            // Changing the length can show or hide the 40ft-on-top checkbox and its fields.
            UpdateControls();
        }

        private void check40ftContainerOnTop_CheckedChanged( object sender, EventArgs e )
        {
            UpdateControls();
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            if ( !CheckUserInput() )
            {
                // buttonOK has DialogResult.OK, which would close the form. Resetting it to None
                // keeps the dialog open so the user can correct the focused field.
                DialogResult = DialogResult.None;
                return;
            }

            // Settings are saved only after validation passes. Cancel does not save, so edits made
            // before cancelling are lost.
            SaveSettings();
        }
        #endregion
    }
}
