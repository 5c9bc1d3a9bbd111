/*
 * Holds a list's saved layout: which layout variant it uses, with an optional variant id, plus an
 * opaque control-state object. GetDefault gives the default variant with no state, and Clone
 * copies a model for separate editing.
 */
using Newtonsoft.Json;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using Allaren.Data.Entities;
using Allaren.Utils;
using Allaren.Data;
using Allaren.UI.ViewModels;

namespace Allaren.UI.Helpers
{
    /// <summary>
    /// A value type, so assigning or cloning it copies Variant and VariantId together.
    /// </summary>
    public struct LayoutInfo
    {
        public ListLayoutVariants Variant { get; set; }
        /// <summary>
        /// Null for the default variant, as GetDefault shows.
        /// </summary>
        public long? VariantId { get; set; }

        public LayoutInfo(ListLayoutVariants variant, long? id = null)
        {
            this.Variant = variant;
            this.VariantId = id;
        }


    }
    public class LayoutModel
    {
        public LayoutInfo Info { get; set; }
        public object ControlState { get; set; }

        /// <summary>The list's part of the saved state (the same as <see cref="ControlState"/>).</summary>
        public object ListState { get => ControlState; set => ControlState = value; }

        public static LayoutModel GetDefault()
        {
            return new LayoutModel() { Info = new LayoutInfo(ListLayoutVariants.Default, null), ControlState = null };
        }

        /// <summary>
        /// A shallow copy: Info is a struct and is copied, but ControlState is a reference, so the
        /// clone and the original share one state object.
        /// </summary>
        public LayoutModel Clone()
        {
            return new LayoutModel()
            {
                Info = this.Info,
                ControlState = this.ControlState
            };
        }
    }
}
