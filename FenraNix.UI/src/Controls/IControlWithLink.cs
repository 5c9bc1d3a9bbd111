/*
 * Control contract with a link flag and a link-click event.
 */
using System;

namespace FenraNix.UI.Controls
{
    public interface IControlWithLink : IControl
    {
        bool IsLink { get; set; }

        event EventHandler LinkClicked;
    }
}
