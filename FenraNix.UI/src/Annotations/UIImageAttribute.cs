/*
 * Marks a property as an image with a width and a height, both fixed at construction.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIImageAttribute : UIDataTypeAttribute
    {
        #region Properties

        public int Width { get; }
        public int Height { get; }

        #endregion
        #region Constructors

        public UIImageAttribute() { }
        /// <summary>
        /// A single size fills both sides, so UIImageAttribute(32) means 32 by 32. The
        /// parameterless form leaves both at zero.
        /// </summary>
        public UIImageAttribute(int size)
        {
            this.Width = size;
            this.Height = size;
        }
        public UIImageAttribute(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        #endregion
    }
}
