using System.Collections;

namespace FenraNix.UI.Controls
{
    public interface IContainerControl : IVisualControl
    {
        IList GetChildren();

        /// <param name="child">Platform object e.g.: WpfControl</param>
        /// <returns><![CDATA[Object from IControlManager.GetChildLayoutInfo]]></returns>
        object GetChildLayoutInfo(object child);
        /// <param name="child">Platform object e.g.: WpfControl</param>
        /// <param name="childLayoutInfo">Object from IControlManager.GetChildLayoutInfo</param>
        void InsertChild(object child, object childLayoutInfo);
        /// <param name="child">Platform object e.g.: WpfControl</param>
        bool RemoveChild(object child);
    }
}
