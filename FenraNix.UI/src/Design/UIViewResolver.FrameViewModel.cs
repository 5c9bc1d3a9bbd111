/*
 * Turns a frame view model into a frame control wrapped around its visited content, returning the
 * bare content when the factory supplies no frame and null when there is no content.
 */
using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.Design
{
    public partial class UIViewResolver
    {
        #region UIFrameViewModel
        protected virtual object VisitFrameViewModel(UIFrameViewModel model)
        {
            if (model.Content == null)
                return null;

            var content = Accept(model.Content);
            var frame = ControlFactory.CreateFrameControl();
            if (frame == null)
                return content;

            RegisterControl(frame);
            SetContainerLayout(frame, content);
            SetChildLayout(frame, content, model.Content);
            frame.Content = content;
            return frame;
        }
        #endregion
    }
}
