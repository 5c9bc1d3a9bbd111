/*
 * Error dialog model with a message and optional Details and Help links. Each link's CanRead flag
 * follows whether its command is set.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Platform.Resources;

namespace FenraNix.UI.ViewModels
{
    internal class ExceptionBoxViewModel
    {
        public string Title { get; set; }
        public IUICommandResult ShowDetailsCommand { get; set; }
        public IUICommandResult ShowHelpCommand { get; set; }
        public string ShowHelpTitle { get; set; }

        [UIText, UILayout(12)]
        public string Message { get; set; }

        [UIText, UILayout(16)]
        [UILink(Link = nameof(ShowDetails))]
        public string Details => "Details";
        public bool DetailsCanRead => ShowDetailsCommand != null;

        [UIText, UILayout(22)]
        [UILink(Link = nameof(ShowHelp))]
        public string Help => ShowHelpTitle;
        public bool HelpCanRead => ShowHelpCommand != null;


        [UISupportedOn(UIPlatformKind.MessageBox)]
        [UICommand(UICommandSection.Dialog, UIKey.None, 30)]
        public IUICommandResult OK() => UICommand.Close(true);

        [UICommand(UICommandSection.Unspecified, UIKey.None, 33)]
        public IUICommandResult ShowDetails() => UICommand.Then(ShowDetailsCommand, UICommand.Close(true));

        [UICommand(UICommandSection.Unspecified, UIKey.None, 36)]
        public IUICommandResult ShowHelp() => ShowHelpCommand;

        public override string ToString() => Title;
    }
}
