/*
 * Section controller contract that adds the id of the section root.
 */
namespace FenraNix.UI.Controls
{
    public interface IControlWithDynamicSections : IControlWithSectionController
    {
        string SectionRootId { get; set; }
    }
}
