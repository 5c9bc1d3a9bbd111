namespace FenraNix.UI.Controls.Widgets
{
    /// <summary>
    /// A spinning busy indicator.
    /// </summary>
    public interface ISpinnerControl : IVisualControl
    {
    }
}
