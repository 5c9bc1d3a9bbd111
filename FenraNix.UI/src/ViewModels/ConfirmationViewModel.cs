/*
 * Confirmation dialog model whose buttons depend on IsYesNoCancel: when it is false only OK is
 * enabled, and when it is true Yes and No are enabled. Cancel has no status method here. OK and
 * Yes both close with true, No closes with false and Cancel closes with null, so the caller gets
 * three distinct outcomes.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Platform.Resources;

namespace FenraNix.UI.ViewModels
{
    internal class ConfirmationViewModel
    {
        public string Title { get; set; }
        public bool IsYesNoCancel { get; set; }

        [UIText]
        public string Text { get; set; }

        public ConfirmationViewModel(string text)
        {
            Text = text;
        }

        [UIDisplay(typeof(Strings), nameof(Strings.OK))]
        [UICommand(UICommandSection.Dialog, UIKey.None, 21)]
        public IUICommandResult Ok() => UICommand.Close(true);
        public IUICommandStatus CanOk() => UICommandStatus.CreateAbsolute(!IsYesNoCancel);

        [UIDisplay(typeof(Strings), nameof(Strings.Yes))]
        [UICommand(UICommandSection.Dialog, UIKey.None, 26)]
        public IUICommandResult Yes() => UICommand.Close(true);
        public IUICommandStatus CanYes() => UICommandStatus.CreateAbsolute(IsYesNoCancel);

        [UIDisplay(typeof(Strings), nameof(Strings.No))]
        [UICommand(UICommandSection.Dialog, UIKey.None, 31)]
        public IUICommandResult No() => UICommand.Close(false);
        public IUICommandStatus CanNo() => UICommandStatus.CreateAbsolute(IsYesNoCancel);

        [UIDisplay(typeof(Strings), nameof(Strings.Cancel))]
        [UICommand(UICommandSection.Dialog, UIKey.None, 36)]
        public IUICommandResult Cancel() => UICommand.Close(null);

        public override string ToString() => Title;
    }
}
