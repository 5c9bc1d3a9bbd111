/*
 * Declares the touch callbacks a control implements: tap, long tap, a horizontal pan with a
 * nullable flag and an offset, and the element to translate.
 */
using Xamarin.Forms;
using ELMEVEX.Utils;

#pragma warning disable 168

namespace ELMEVEX.UI.XamForms.Utils
{
    interface IControlWithTouchGestures
    {
        void OnTap(VisualElement element);
        void OnLongTap(VisualElement element);
        void OnPanX(VisualElement element, bool? isDown, double offset);
        VisualElement GetTranslationElement(VisualElement element);
    }
}
