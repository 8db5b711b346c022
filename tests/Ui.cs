using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace MMC.SMM.Tests
{
    /// <summary>
    /// Runs screens as a user would: shows a control in a form, lets the message loop run, and
    /// answers the message boxes and dialogs a step opens, recording their texts.
    /// </summary>
    internal static class Ui
    {
        private static readonly FieldInfo messageText = typeof(Form).Assembly
            .GetType("System.Windows.Forms.MessageBox+MessageBoxForm")
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        public static Form Show(Control control)
        {
            Form form = new Form();
            form.Size = new System.Drawing.Size(800, 600);
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Pump();
            return form;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Types text into a box and leaves it, so its data bindings take the value.
        /// </summary>
        public static void Type(Control box, string text)
        {
            box.Text = text;
            foreach (Binding binding in box.DataBindings)
                binding.WriteValue();
        }

        /// <summary>
        /// Picks value in a bound combo box and leaves it.
        /// </summary>
        public static void Choose(ComboBox combo, object value)
        {
            combo.SelectedValue = value;
            foreach (Binding binding in combo.DataBindings)
                binding.WriteValue();
        }

        /// <summary>
        /// The index of the grid row whose column holds value, or -1.
        /// </summary>
        public static int RowOf(DataGridView grid, string column, object value)
        {
            for (int i = 0; i < grid.Rows.Count; i++)
                if (value.Equals(grid.Rows[i].Cells[column].Value))
                    return i;
            return -1;
        }

        public static void DoubleClick(DataGridView grid, int row)
        {
            int column = grid.Columns["Identifier"].Index;
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }

        public static void Click(Control parent, string button)
        {
            Find<Button>(parent, button).PerformClick();
            Pump();
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// Runs step; each message box it opens is answered with the next of answers (OK when
        /// they run out). Returns the texts of the message boxes, in order.
        /// </summary>
        public static List<string> Answering(Action step, params DialogResult[] answers)
        {
            return Handling(step, delegate(Form dialog, int index)
            {
                if (index < answers.Length)
                    dialog.DialogResult = answers[index];
                else
                    dialog.Close();
            });
        }

        /// <summary>
        /// Runs step; each modal form it opens is passed to handle, which must close it. Message
        /// boxes' texts are returned, in order.
        /// </summary>
        public static List<string> Handling(Action step, Action<Form, int> handle)
        {
            List<string> texts = new List<string>();
            int handled = 0;
            HashSet<Form> before = new HashSet<Form>();
            foreach (Form open in Application.OpenForms)
                before.Add(open);
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
        
                    if (before.Contains(open) || !open.Visible || !open.Modal)
                        continue;
                    before.Add(open);
                    if (messageText.DeclaringType.IsInstanceOfType(open))
                        texts.Add((string)messageText.GetValue(open));
                    handle(open, handled++);
                    break;
                }
            };
            timer.Start();
            try
            {
                step();
                Pump();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }
    }
}
