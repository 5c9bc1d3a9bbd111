/*
 * Dynamic view manager whose view sections are XamForms sections, so command menus end up as page
 * toolbar items.
 */
namespace ELMEVEX.UI.XamForms
{
    public class XamFormsDynamicViewManager : DynamicViewManager
    {
        public XamFormsDynamicViewManager(object container)
            : base(container)
        {
        }

        protected override DynamicViewSection CreateViewSection(object container) => new XamFormsDynamicViewSection(this, container);

        protected internal override bool ExecuteClose(bool result)
        {
            return base.ExecuteClose(result);
        }
    }
}
