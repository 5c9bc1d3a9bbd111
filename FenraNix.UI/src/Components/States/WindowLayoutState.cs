/*
 * Serializable window state: a maximized flag plus integer width, height, and X and Y position.
 */
using System;

namespace FenraNix.UI.Components.States
{
    [Serializable]
    public sealed class WindowLayoutState
    {
        public bool Maximized { get; set; }

        public int Width { get; set; }
        public int Height { get; set; }

        public int X { get; set; }
        public int Y { get; set; }
    }
}
