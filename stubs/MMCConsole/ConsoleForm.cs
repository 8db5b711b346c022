// Stands in for MMC (mmc.exe): loads a snap-in assembly, creates its [SnapinIn] class and shows
// the scope tree, the selected FormNode's control (made anew on each selection, as MMC does), the
// selected node's task menu (Action, and the root's context menu) and the [AboutSnapin] box.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using M = Ironring.Management.MMC;

namespace MMCConsole
{
    public class ConsoleForm : Form
    {
        readonly TreeView tree = new TreeView { Dock = DockStyle.Left, Width = 300, HideSelection = false };
        readonly Panel pane = new Panel { Dock = DockStyle.Fill };
        M.BaseNode current;
        MenuItem action;

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: MMCConsole <snap-in assembly>"); return 1; }
            // Under Mono a snap-in's synchronous WCF call on this thread can wait for a continuation
            // posted back to it through the Windows Forms synchronization context: leave it off.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.Run(new ConsoleForm(args[0]));
            return 0;
        }

        /// <summary>Loads the snap-in assembly at snapinPath and shows its [SnapinIn] class.</summary>
        public ConsoleForm(string snapinPath)
        {
            // The snap-in must use this console's copy of the library, not one beside it.
            var lib = typeof(M.SnapinBase).Assembly;
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => new AssemblyName(e.Name).Name == lib.GetName().Name ? lib : null;
            var types = Assembly.LoadFrom(snapinPath).GetTypes();
            var st = types.First(t => t.IsDefined(typeof(M.SnapinInAttribute), false));
            var at = types.FirstOrDefault(t => t.GetCustomAttributes(typeof(M.AboutSnapinAttribute), false)
                .Any(a => ((M.AboutSnapinAttribute)a).SnapinType == st));
            var name = st.GetCustomAttribute<M.SnapinInAttribute>().Name;
            var snapin = (M.SnapinBase)Activator.CreateInstance(st);

            Text = name;
            Size = new Size(1000, 650);
            var il = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
            foreach (var i in snapin.Images) il.Images.Add(i);
            tree.ImageList = il;
            tree.AfterSelect += (s, e) => { tree.Invalidate(); ShowNode((M.BaseNode)e.Node.Tag); };
            snapin.Changed += (s, e) => { Rename(tree.Nodes); tree.Refresh(); };

            Menu = new MainMenu();
            action = Menu.MenuItems.Add("&Action");
            var root = snapin.RootNode;
            if (root != null)
            {
                tree.Nodes.Add(Build(root, snapin.Images.Count > 1 ? 1 : 0));
                tree.ExpandAll();
                AddTasks(tree.Nodes[0].ContextMenu = new ContextMenu(), root);
                tree.SelectedNode = tree.Nodes[0];
            }
            if (at != null)
                Menu.MenuItems.Add("&Help").MenuItems.Add("&About " + name + "...",
                    (s, e) => ShowAbout((M.About)Activator.CreateInstance(at)));
            Controls.Add(pane);
            Controls.Add(tree);
        }

        // Scope nodes show image 0 (MMC's closed image) and, when selected, image 1 (open).
        static TreeNode Build(M.BaseNode n, int open)
        {
            var t = new TreeNode(n.DisplayName, 0, open) { Tag = n };
            foreach (var c in n.Children) t.Nodes.Add(Build(c, open));
            return t;
        }

        static void Rename(TreeNodeCollection nodes)
        {
            foreach (TreeNode t in nodes) { t.Text = ((M.BaseNode)t.Tag).DisplayName; Rename(t.Nodes); }
        }

        static void AddTasks(Menu menu, M.BaseNode n)
        {
            foreach (var t in n.TaskMenuItems)
                menu.MenuItems.Add(t.DisplayName, (s, e) => t.Handler(t, n));
        }

        // The old node's screen is discarded after its Deselect, and the new node's made anew.
        void ShowNode(M.BaseNode n)
        {
            if (n == current) return;
            var old = current as M.FormNode;
            current = n;
            old?.Deselect();
            pane.Controls.Clear();
            if (old != null) { old.UserControl?.Dispose(); old.UserControl = null; }
            action.MenuItems.Clear();
            AddTasks(action, n);
            if (n is M.FormNode f && f.ControlType != null)
            {
                f.UserControl = (Control)Activator.CreateInstance(f.ControlType);
                f.UserControl.Dock = DockStyle.Fill;
                pane.Controls.Add(f.UserControl);
            }
        }

        void ShowAbout(M.About a)
        {
            using (var f = new Form { Text = "About " + Text, ClientSize = new Size(420, 110), FormBorderStyle = FormBorderStyle.FixedDialog,
                MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                var s = a.MainIconName == null ? null : a.GetType().Assembly.GetManifestResourceStream(a.MainIconName);
                if (s != null) f.Controls.Add(new PictureBox { Image = new Icon(s, 32, 32).ToBitmap(), Bounds = new Rectangle(12, 12, 32, 32) });
                f.Controls.Add(new Label { Text = a.Description, Bounds = new Rectangle(60, 12, 348, 50) });
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(333, 75, 75, 25) };
                f.Controls.Add(ok);
                f.AcceptButton = ok;
                f.ShowDialog(this);
            }
        }
    }
}
