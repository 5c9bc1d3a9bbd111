namespace FenraNix.UI.Controls.Layouts
{
    public interface IWrapGridLayoutControl : ILayoutControl
    {
        int Columns { get; set; }
        bool NoMargins { get; set; }
    }
}
