/*
 * A platform subclass of DynamicViewSection that adds nothing; all behavior comes from the base.
 */
using FenraNix.UI.Runtime;

namespace FenraNix.UI.XamForms.DynamicView
{
    class XamFormsDynamicViewSection : DynamicViewSection
    {
    }
}
