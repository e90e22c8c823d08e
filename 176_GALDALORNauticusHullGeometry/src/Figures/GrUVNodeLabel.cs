/*
 * A small text label that follows its first dependency at an offset, drawn above the surface
 * figures. Dragging it stores a new offset, capped at 100 logical units from the anchor, and each
 * redraw re-applies that offset. The ShowName setting is saved as an XML attribute. When a name is
 * shown and the text is blank, the label displays "?".
 */
using System.Linq ;
using System.Windows ;
using System.Xml ;
using System.Xml.Linq ;
using DynamicGeometry ;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrUVNodeLabel : LabelWithOffset
    {
        private bool _showName ;

        public GrUVNodeLabel()
        {
            TextBlock.FontSize = 6.0 ;
        }

        /// <summary>
        /// The offset is the new position minus the anchor, Point(0), trimmed to at most 100
        /// logical units. Dragging further away keeps the label at that distance.
        /// </summary>
        public override void MoveToCore(Point newPosition)
        {
            Point offset = newPosition.Minus ( Point ( 0 ) ) ;

            offset = offset.TrimToMaxLength ( ToLogical ( 100 ) ) ;

            Offset = offset ;

            base.MoveToCore ( newPosition ) ;
        }

        /// <summary>
        /// 80 puts labels above the surface figures, which use ZIndex 51.
        /// </summary>
        protected override int DefaultZOrder ()
        {
            return 80 ;
        }

        /// <summary>
        /// Node dependencies give their own X and Y. Any other dependency falls back to its Center.
        /// </summary>
        public override Point Point(int index)
        {
            var point = mDependencies [ index ] as GrUVNode ;

            if (point != null)
            {
                return new Point ( point.X , point.Y ) ;
            }

            return mDependencies [ index ].Center ;
        }

        /// <summary>
        /// With no dependencies nothing happens, as for the labels of invisible nodes. Moving to
        /// the anchor plus Offset also re-trims an offset longer than the cap.
        /// </summary>
        public override void UpdateVisual ()
        {
            if ( Dependencies.IsEmpty () )
            {
                return ;
            }

            var point = Point ( 0 ) ;

            MoveToCore(point.Plus ( Offset ));
            base.UpdateVisual () ;

            UpdateText ();
        }

        private void UpdateText ()
        {
            // As we change the type of label to name from node name, we need to assign some text
            if ( ShowName && string.IsNullOrWhiteSpace ( Text ) )
            {
                Text = "?";
            }
        }

        [PropertyGridVisible (false)]
        public override string Text => base.Text ;

        /// <summary>
        /// Setting it redraws at once, which also runs UpdateText when the label has dependencies.
        /// </summary>
        [PropertyGridVisible ( false )]
        public bool ShowName
        {
            get => _showName ;
            set
            {
                _showName = value ;
                UpdateVisual () ;
            }
        }

        /// <summary>
        /// ShowName defaults to true when the attribute is missing. The field is written directly,
        /// so only UpdateText runs during load, not UpdateVisual.
        /// </summary>
        public override void ReadXml(XElement element)
        {
            base.ReadXml ( element ) ;

            _showName = element.ReadBool ( "ShowName" , true ) ;

            UpdateText () ;
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml ( writer ) ;

            writer.WriteAttributeBool ( "ShowName" , ShowName ) ;
        }

        /// <summary>
        /// The getter shows the label's own flag. The setter writes ShowName on the first
        /// dependency instead, and only when that dependency is a PointBase. ElementAt(0) throws
        /// when there are no dependencies.
        /// </summary>
        [PropertyGridVisible]
        [PropertyGridName ( "Show name" )]
        // ReSharper disable once UnusedMember.Global
        public bool ShowNameDisplay
        {
            get => ShowName ;
            set
            {
                (Dependencies.ElementAt(0) as PointBase)?.ShowName = value;
            }
        }
    }
}
