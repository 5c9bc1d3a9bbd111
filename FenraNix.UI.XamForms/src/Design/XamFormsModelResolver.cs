/*
 * Makes labels sit above their controls by default on this platform; everything else comes from
 * UIModelResolver.
 */
using FenraNix.UI.Design;

namespace FenraNix.UI.XamForms.Design
{
    public class XamFormsModelResolver : UIModelResolver
    {
        public XamFormsModelResolver(UIPlatform platform) : base(platform)
        {
        }

        protected override bool GetLabelsOnTopDefault()
        {
            return true;
        }
    }
}
