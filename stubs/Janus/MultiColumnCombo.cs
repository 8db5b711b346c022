// Stand-in for the Janus GridEX MultiColumnCombo: a drop-down list (ComboBox) over a bound list,
// showing DisplayMember and holding the ValueMember of the picked item in Value. Binding selects
// nothing; Value changes (set in code to a different value, or picked by the user) raise
// ValueChanged once; rebinding keeps Value and raises nothing. DesignTimeLayout is kept only.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    public class MultiColumnCombo : ComboBox
    {
        IList list;
        object value;
        string displayMember, valueMember;
        bool quiet;

        public MultiColumnCombo() { DropDownStyle = ComboBoxStyle.DropDownList; }

        public event EventHandler ValueChanged;

        public GridEXLayout DesignTimeLayout { get; set; }
        public ComboStyle ComboStyle { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Size AutoScrollMargin { get; set; }
        public Size AutoScrollMinSize { get; set; }

        public new string DisplayMember { get { return displayMember; } set { displayMember = value; Fill(); } }
        public new string ValueMember { get { return valueMember; } set { valueMember = value; Fill(); } }

        /// <summary>The ValueMember of the picked item; null when nothing is picked.</summary>
        public object Value
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value)) return;
                this.value = value;
                SyncIndex();
                if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The picked item of the bound list (a DataRowView for a table), or null.</summary>
        public new object SelectedItem
        {
            get { return list != null && SelectedIndex >= 0 && SelectedIndex < list.Count ? list[SelectedIndex] : null; }
            set { Value = value == null ? null : Field(value, valueMember); }
        }

        public void SetDataBinding(object dataSource, string dataMember)
        {
            list = dataSource == null ? null : ListBindingHelper.GetList(dataSource, dataMember) as IList;
            Fill();
        }

        static object Field(object item, string member)
        {
            PropertyDescriptor p = string.IsNullOrEmpty(member) ? null : TypeDescriptor.GetProperties(item).Find(member, true);
            return p == null ? item : p.GetValue(item);
        }

        void Fill()
        {
            quiet = true;
            try
            {
                Items.Clear();
                if (list != null)
                    foreach (object item in list) Items.Add(Convert.ToString(Field(item, displayMember)));
            }
            finally { quiet = false; }
            SyncIndex();
        }

        void SyncIndex()
        {
            int i = -1;
            if (list != null && value != null)
                for (int k = 0; k < list.Count && i < 0; k++)
                    if (Equals(Field(list[k], valueMember), value)) i = k;
            quiet = true;
            try { SelectedIndex = i; } finally { quiet = false; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!quiet && list != null && SelectedIndex >= 0 && SelectedIndex < list.Count)
                Value = Field(list[SelectedIndex], valueMember);
        }
    }
}
