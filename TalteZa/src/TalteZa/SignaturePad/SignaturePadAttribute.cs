/*
 * Lets a generated UI form edit a value with a signature pad. The attribute names the control type
 * and binds the edited value to the control's AccessObject. Optional bindings pass on caption and
 * clear texts and colours. SignaturePadControl wraps the SignaturePad.Forms view. Assigning its
 * AccessObject detaches the old access object and attaches the new one, so view-model code can
 * reach the pad through SignaturePadAccessObject. An access object can hold only one pad at a
 * time.
 */
using SignaturePad.Forms;
using System;
using System.Collections.Generic;
using ELMEVEX.UI.Attributes;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace TalteZa.SignaturePad
{
    public class SignaturePadAttribute : UIEditorAttribute
    {
        /// <summary>
        /// The second base argument names the control property that receives the edited value:
        /// AccessObject.
        /// </summary>
        public SignaturePadAttribute() : base(typeof(SignaturePadControl), nameof(ISignaturePadControl.AccessObject)) { }

        public string CaptionTextProperty { get; set; }

        public string ClearTextProperty { get; set; }

        public string BackgroundColorProperty { get; set; }

        public string ForegroundColorProperty { get; set; }

        public override object CreateControl()
        {
            return new SignaturePadControl();
        }

        /// <summary>
        /// Each non-empty property name adds a binding from that view-model property to a control
        /// property; null or empty names add none.
        /// </summary>
        protected override IEnumerable<CustomBinding> GetCustomBindings()
        {
            if (!String.IsNullOrEmpty(CaptionTextProperty))
                yield return new CustomBinding(nameof(ISignaturePadControl.CaptionText), CaptionTextProperty, true);

            if (!String.IsNullOrEmpty(ClearTextProperty))
                yield return new CustomBinding(nameof(ISignaturePadControl.ClearText), ClearTextProperty, true);

            if (!String.IsNullOrEmpty(BackgroundColorProperty))
                yield return new CustomBinding(nameof(ISignaturePadControl.BackgroundColor), BackgroundColorProperty, true);

            // One foreground colour property drives five control colours: the signature line,
            // caption, clear text, prompt and stroke.
            if (!String.IsNullOrEmpty(ForegroundColorProperty))
            {
                yield return new CustomBinding(nameof(ISignaturePadControl.SignatureLineColor), ForegroundColorProperty, true);
                yield return new CustomBinding(nameof(ISignaturePadControl.CaptionTextColor), ForegroundColorProperty, true);
                yield return new CustomBinding(nameof(ISignaturePadControl.ClearTextColor), ForegroundColorProperty, true);
                yield return new CustomBinding(nameof(ISignaturePadControl.PromptTextColor), ForegroundColorProperty, true);
                yield return new CustomBinding(nameof(ISignaturePadControl.StrokeColor), ForegroundColorProperty, true);
            }
        }
    }

    public class SignaturePadControl : global::SignaturePad.Forms.SignaturePadView, ISignaturePadControl
    {
        private ISignaturePadAccessObject _accessObject;

        public ISignaturePadAccessObject AccessObject
        {
            get { return _accessObject; }
            set
            {
                // The old object is detached before the new one attaches. Assigning an access
                // object already attached to another pad throws from AttachToSignaturePad.
                if (_accessObject != value)
                {
                    _accessObject?.DetachFromSignaturePad(this);
                    _accessObject = value;
                    _accessObject?.AttachToSignaturePad(this);
                }
            }
        }

        /// <summary>
        /// Exports with fixed colours, black strokes on a white background, whatever colours the
        /// bindings set on screen.
        /// </summary>
        public System.Threading.Tasks.Task<System.IO.Stream> GetImageStreamAsync(global::SignaturePad.Forms.SignatureImageFormat format)
        {
            return base.GetImageStreamAsync(format, Xamarin.Forms.Color.Black, Xamarin.Forms.Color.White, true, true);
        }

        /// <summary>
        /// Explicit implementation that forwards to the base view's IsBlank.
        /// </summary>
        bool ISignaturePadControl.IsBlank => base.IsBlank;
    }

    public class SignaturePadAccessObject : ISignaturePadAccessObject
    {
        /// <summary>
        /// Throws unless given the control it currently holds, so one pad cannot detach an access
        /// object that belongs to another.
        /// </summary>
        public void DetachFromSignaturePad(ISignaturePadControl control)
        {
            if (Control != control)
                throw new InvalidOperationException("Detach from unknown signature pad.");

            Control = null;
            IsAttached = false;
        }

        /// <summary>
        /// Throws while a control is still held; DetachFromSignaturePad must run before attaching
        /// to another pad.
        /// </summary>
        public void AttachToSignaturePad(ISignaturePadControl control)
        {
            if (Control != null)
                throw new InvalidOperationException("Can not attach to more then one signature pad.");

            Control = control;
            IsAttached = true;
        }

        public ISignaturePadControl Control { get; private set; }
        public bool IsAttached { get; private set; }
    }
}
