// Stand-in for the Janus GridEX EditBox: a TextBox (Multiline, ScrollBars and a Text bindable
// through DataBindings are the TextBox's own); TextAlignment maps to TextAlign, the style and
// scroll-margin properties do nothing.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    public class EditBox : TextBox
    {
        public TextAlignment TextAlignment
        {
            get { return TextAlign == HorizontalAlignment.Center ? TextAlignment.Center : TextAlign == HorizontalAlignment.Right ? TextAlignment.Far : TextAlignment.Near; }
            set { TextAlign = value == TextAlignment.Center ? HorizontalAlignment.Center : value == TextAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left; }
        }
        public VisualStyle VisualStyle { get; set; }
        public Size AutoScrollMargin { get; set; }
        public Size AutoScrollMinSize { get; set; }
    }
}
