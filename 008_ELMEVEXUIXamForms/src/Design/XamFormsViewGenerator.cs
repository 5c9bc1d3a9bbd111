using ELMEVEX.Core;
using ELMEVEX.UI.Design;
using ELMEVEX.UI.Design.Models;

namespace ELMEVEX.UI.XamForms.Design
{
    public class XamFormsViewGenerator : UIViewGenerator
    {
        public XamFormsViewGenerator(UIPlatform platform)
            : base(platform)
        {
        }

        protected override IUIViewResolver CreateViewResolver()
        {
            return new XamFormsViewResolver();
        }

        protected override IUIViewModelResolver CreateViewModelResolver()
        {
            return new XamFormsViewModelResolver();
        }
    }
}
