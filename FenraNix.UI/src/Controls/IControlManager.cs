using System;

namespace FenraNix.UI.Controls
{
    public interface IControlManager
    {
        /// <param name="control">Platform object e.g.: WpfControl</param>
        IControlVisualController GetControlInfo(object control);
        /// <summary>
        /// Ends editing (lost focus) of active control if <paramref name="control"/> contains active control.
        /// </summary>
        /// <param name="control">Platform object e.g.: WpfControl</param>
        /// <returns><![CDATA[TRUE if active control has been blured; otherwise FALSE.]]></returns>
        bool EndEditOnActiveControl(object control);
        /// <param name="control">Platform object e.g.: WpfControl</param>
        object FindById(object control, string id);

        /// <param name="control">Platform object e.g.: WpfControl</param>
        IViewFocusState GetFocusState(object control);
        /// <param name="control">Platform object e.g.: WpfControl</param>
        /// <param name="focusState">Object from GetFocusState method.</param>
        void RestoreFocusState(object control, IViewFocusState focusState);

        /// <param name="container">Platform object e.g.: WpfControl</param>
        /// <param name="child">Platform object e.g.: WpfControl</param>
        /// <param name="childLayoutInfo">Platform object e.g.: GridLengthOrStar?</param>
        void InsertChild(object container, object child, object childLayoutInfo);
        /// <param name="container">Platform object e.g.: WpfControl</param>
        /// <param name="child">Platform object e.g.: WpfControl</param>
        /// <returns>Platform object e.g.: GridLengthOrStar?</returns>
        object GetChildLayoutInfo(object container, object child);
        /// <param name="container">Platform object e.g.: WpfControl</param>
        /// <param name="child">Platform object e.g.: WpfControl</param>
        bool RemoveChild(object container, object child);
    }
}
