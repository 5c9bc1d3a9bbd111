/*
 * Supplies Xamarin.Forms resolvers to the generic UI view generator; the constructor passes view,
 * platform and settings straight to the base.
 */
using FenraNix.UI.Design;
using FenraNix.UI.Design.Models;

namespace ELMEVEX.UI.XamForms.Design
{
    public class XamFormsViewGenerator : UIViewGenerator
    {
        public XamFormsViewGenerator(FenraNix.UI.Design.Views.UIView view, UIPlatform platform, UIViewModelResolverSettings settings)
            : base(view, platform, settings)
        {
        }

        /// <summary>
        /// Each call returns a new resolver; derived generators can override these to substitute
        /// their own.
        /// </summary>
        protected virtual IUIViewResolver CreateViewResolver()
        {
            return new XamFormsViewResolver();
        }

        protected virtual IUIViewModelResolver CreateViewModelResolver()
        {
            return new XamFormsViewModelResolver();
        }
    }
}
