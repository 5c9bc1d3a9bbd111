/*
 * Serializable splitter state: a collapsed flag and an integer position.
 */
using System;

namespace FenraNix.UI.Components.States
{
    [Serializable]
    public sealed class SplitterLayoutModel
    {
        public bool Collapsed { get; set; }
        public int Position { get; set; }
    }
}
