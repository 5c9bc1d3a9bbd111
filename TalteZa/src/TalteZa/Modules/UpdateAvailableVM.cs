/*
 * Dialog view model that announces an application update. The UI attributes lay out a title, a
 * subtitle and two links in the order 0 to 3. The install link closes the dialog with OK and the
 * other link closes it with Cancel, so the caller acts on the dialog result. The required flag,
 * fixed at construction, drives the subtitle flag and the wording of the second link (exit the
 * program versus later).
 */
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules
{
    [UIController()]
    public class UpdateAvailableVM : TalteZaVM
    {
        [UILayout(0)]
        [UIStatic(UIStaticType.Info)]
        [UILabel(Show = false)]
        public string Title { get => "Dostępna jest aktualizacja aplikacji."; }

        [UILayout(1)]
        [UIStatic(UIStaticType.Info)]
        [UILabel(Show = false)]
        public string Subtitle { get => "Aktualizacja jest wymagana."; }

        /// <summary>
        /// Exposes the required flag, paired by name with Subtitle.
        /// </summary>
        public bool SubtitleCanRead { get => m_isRequired; }

        [UILayout(2)]
        [UIStatic(LinkCommandName = nameof(ConfirmLinkCommand))]
        [UILabel(Show = false)]
        public string ConfirmLink { get => "Instaluj"; }

        [UILayout(3)]
        [UIStatic(LinkCommandName = nameof(SkipLinkCommand))]
        [UILabel(Show = false)]
        public string SkipLink { get => m_isRequired ? "Wyjście z programu" : "Później"; }

        private bool m_isRequired;

        public UpdateAvailableVM(bool isRequired)
        {
            m_isRequired = isRequired;
        }

        /// <summary>
        /// Both command bodies are empty, and their effect comes entirely from the Behavior setting
        /// on the attribute.
        /// </summary>
        [UIAction(Behavior = UIActionBehavior.CloseDialogOk)]
        [UIBrowsable(false)]
        public void ConfirmLinkCommand()
        {
        }

        [UIAction(Behavior = UIActionBehavior.CloseDialogCancel)]
        [UIBrowsable(false)]
        public void SkipLinkCommand()
        {
        }

        public override string ToString()
        {
            return "Aktualizacja";
        }
    }
}
