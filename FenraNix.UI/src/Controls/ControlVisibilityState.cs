namespace FenraNix.UI.Controls
{
    public enum ControlVisibilityState
    {
        /// <summary>
        /// Hidden
        /// </summary>
        Hidden = 0,
        /// <summary>
        /// Hidden beacuse container has no content e.g.: no focused page or no command
        /// </summary>
        HiddenContent = 1,
        /// <summary>
        /// Visible status is not referring to element visibility on the screen.
        /// e.g.: page is behind another will have visible status.
        /// It only means that control/page isn't hidden.
        /// </summary>
        Visible = 2,
        /// <summary>
        /// Content visible and active
        /// e.g.: Focused page, active command.
        /// </summary>
        Active = 3
    }
}
