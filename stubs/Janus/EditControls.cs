// Stand-in for the Janus EditControls (UIButton, UIGroupBox, UIComboBox) and the Janus UI style
// enums: thin subclasses of the System.Windows.Forms controls; the style properties do nothing.
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
    public enum VisualStyle { Standard, VS2005, Office2003, Office2007 }
}

namespace Janus.Windows.UI.Dock
{
    public enum PanelVisualStyle { Standard, VS2005, Office2003, Office2007 }
}

namespace Janus.Windows.EditControls
{
    public enum ComboStyle { Combo, DropDownList }

    /// <summary>Stand-in for the Janus UIButton: a plain Button.</summary>
    public class UIButton : Button { }

    /// <summary>Stand-in for the Janus UIGroupBox: a GroupBox; BeginInit/EndInit do nothing.</summary>
    public class UIGroupBox : GroupBox, ISupportInitialize
    {
        public Janus.Windows.UI.Dock.PanelVisualStyle VisualStyle { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Stand-in for the format style of a Janus combo item; Alpha does nothing.</summary>
    public class ItemFormatStyle { public int Alpha { get; set; } }

    /// <summary>Stand-in for a Janus UIComboBoxItem: an item showing Text, carrying Value.</summary>
    public class UIComboBoxItem
    {
        public UIComboBoxItem() { FormatStyle = new ItemFormatStyle(); }
        public string Text { get; set; }
        public object Value { get; set; }
        public ItemFormatStyle FormatStyle { get; private set; }
        public override string ToString() { return Text; }
    }

    /// <summary>
    /// Stand-in for the Janus UIComboBox: a ComboBox. Items, DataSource, ValueMember,
    /// DisplayMember and the bindable SelectedValue are the ComboBox's own; setting DataSource
    /// replaces the items the designer added.
    /// </summary>
    public class UIComboBox : ComboBox
    {
        public ComboStyle ComboStyle
        {
            get { return DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; }
            set { DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }
        public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }
    }
}
