// Stand-in for the Janus GridEXLayout: holds the LayoutString a designer reads from the .resx.
// The format is this stand-in's own XML:
//   <GridEXLayoutData>
//     <Column Key="DATA_MEMBER" Caption="Header" Visible="False" ReadOnly="True"
//             DropDown="DropDownKey" CheckBox="True"/>
//     <DropDown Key="DropDownKey" ValueMember="COLUMN" DisplayMember="COLUMN"/>
//   </GridEXLayoutData>
// Key is the column's key and data member; every other attribute is optional (Visible and
// ReadOnly default to shown/editable; CheckBox="True" draws a bool column as a check box;
// DropDown names the drop-down the column picks its value from).
using System.Collections.Generic;
using System.Xml;

namespace Janus.Windows.GridEX
{
    public class GridEXLayout
    {
        internal class ColumnInfo { public string Key, Caption, DropDown; public bool Visible, ReadOnly, CheckBox; }
        internal class DropDownInfo { public string Key, ValueMember, DisplayMember; }

        string layoutString;
        internal readonly List<ColumnInfo> Columns = new List<ColumnInfo>();
        internal readonly List<DropDownInfo> DropDowns = new List<DropDownInfo>();

        public string LayoutString
        {
            get { return layoutString; }
            set
            {
                layoutString = value;
                Columns.Clear();
                DropDowns.Clear();
                if (string.IsNullOrEmpty(value)) return;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(value);
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("Column"))
                    Columns.Add(new ColumnInfo
                    {
                        Key = e.GetAttribute("Key"),
                        Caption = Attr(e, "Caption"),
                        DropDown = Attr(e, "DropDown"),
                        Visible = Attr(e, "Visible") != "False",
                        ReadOnly = Attr(e, "ReadOnly") == "True",
                        CheckBox = Attr(e, "CheckBox") == "True"
                    });
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("DropDown"))
                    DropDowns.Add(new DropDownInfo { Key = e.GetAttribute("Key"), ValueMember = Attr(e, "ValueMember"), DisplayMember = Attr(e, "DisplayMember") });
            }
        }

        static string Attr(XmlElement e, string name) { return e.HasAttribute(name) ? e.GetAttribute(name) : null; }
    }
}
