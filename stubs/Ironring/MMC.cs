// Stands in for the Ironring.Management.MMC library: only the members the snap-in
// (src/TestSnapin.cs, src/TestAbout.cs) uses, plus what stubs/MMCConsole needs to show them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ironring.Management.MMC
{
    public delegate void MenuCommandHandler(object sender, BaseNode arg);
    public delegate void NodeNotificationHandler(object sender, NodeEventArgs args);

    public class NodeEventArgs : EventArgs { }

    public class SnapinBase
    {
        public BaseNode RootNode { get; set; }
        /// <summary>Icons added by AddImage, in order; scope nodes show image 0, the selected one image 1.</summary>
        public List<Icon> Images { get; } = new List<Icon>();
        /// <summary>Raised by Refresh and BaseNode.UpdateThisNode; the console redraws the tree.</summary>
        public event EventHandler Changed;

        /// <summary>Adds an icon embedded in the snap-in's assembly under the resource name.</summary>
        public void AddImage(string name)
        {
            var asm = GetType().Assembly;
            var s = asm.GetManifestResourceStream(name);
            if (s == null) throw new ArgumentException("No embedded resource " + name + " in " + asm.GetName().Name);
            Images.Add(new Icon(s));
        }

        public void Refresh() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class BaseNode
    {
        public BaseNode(SnapinBase snapin) { Snapin = snapin; }
        public SnapinBase Snapin { get; }
        public string DisplayName { get; set; }
        public bool Pasteable { get; set; }
        public List<BaseNode> Children { get; } = new List<BaseNode>();
        public List<MenuItem> TaskMenuItems { get; } = new List<MenuItem>();
        public static ImageList DefaultResultPaneImages { get; set; }

        public void AddChild(BaseNode node) { Children.Add(node); }
        public void AddTaskMenuItem(MenuItem item) { TaskMenuItems.Add(item); }

        /// <summary>Renames the node in the console; columnTexts (result-pane row) is ignored.</summary>
        public void UpdateThisNode(string displayName, string[] columnTexts)
        {
            DisplayName = displayName;
            Snapin.Refresh();
        }
    }

    public class FormNode : BaseNode
    {
        public FormNode(SnapinBase snapin) : base(snapin) { }
        /// <summary>The control the console creates each time the node is selected.</summary>
        public Type ControlType { get; set; }
        /// <summary>The instance of ControlType shown now; null while the node is not selected.</summary>
        public Control UserControl { get; set; }
        public event NodeNotificationHandler OnDeselectScopeEvent;
        /// <summary>Called by the console when another node is selected.</summary>
        public void Deselect() { OnDeselectScopeEvent?.Invoke(this, new NodeEventArgs()); }
    }

    public class MenuItem
    {
        public MenuItem(string displayName, string accessibleName, MenuCommandHandler handler)
        {
            DisplayName = displayName; AccessibleName = accessibleName; Handler = handler;
        }
        public string DisplayName { get; }
        public string AccessibleName { get; }
        public MenuCommandHandler Handler { get; }
    }

    /// <summary>Resource names of result-pane images.</summary>
    public class ImageList : List<string> { }

    public class About
    {
        public string Description { get; set; }
        public string MainIconName { get; set; }
        public string SmallOpenImageName { get; set; }
        public string SmallClosedImageName { get; set; }
        public string LargeImageName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SnapinInAttribute : Attribute
    {
        public SnapinInAttribute(string name, string provider, string version) { Name = name; Provider = provider; Version = version; }
        public string Name { get; }
        public string Provider { get; }
        public string Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AboutSnapinAttribute : Attribute
    {
        public AboutSnapinAttribute(Type snapinType) { SnapinType = snapinType; }
        public Type SnapinType { get; }
    }
}
