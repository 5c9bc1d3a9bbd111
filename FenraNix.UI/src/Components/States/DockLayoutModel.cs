/*
 * Serializable tree of dock layout nodes, each holding optional orientation, dock side and size,
 * an active page, and child nodes and page names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FenraNix.UI.Components.States;

[Serializable]
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class DockLayoutModel
{
    public bool? IsVertical { get; set; }
    public UIAlignment? Dock { get; set; }
    public double? Size { get; set; }
    public bool IsFixed { get; set; }
    public string ActivePage { get; set; }
    public IList<DockLayoutModel> Children { get; } = new List<DockLayoutModel>();
    public IList<string> Pages { get; } = new List<string>();
}
