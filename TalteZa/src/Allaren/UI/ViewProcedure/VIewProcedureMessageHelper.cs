/*
 * Shows server messages from a view response in two ways. Messages with a display time collapse to
 * the one with the greatest Typ, shown as a warning on the UI thread with a sound. All other
 * messages go together into a modal dialog, which joins their texts and plays a sound for the
 * greatest type.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Vendo.API.DTO.Interfejsy;
using Allaren.UI.ViewModels;

namespace Allaren.UI.ViewProcedure
{
    internal static class VIewProcedureMessageHelper
    {
        public static void Show(KomunikatDTO[] communicates, string title)
        {
            // Throws on a null or empty array; RefreshView calls this only when Length > 0.
            Guard.ArgumentNotNullOrEmpty(communicates, nameof(communicates));

            var withTimer = communicates.Where(x => x.CzasWyswietlania != null).ToList();
            // Except works on references and returns distinct elements, so repeated untimed
            // entries appear once.
            var withoutTimer = communicates.Except(withTimer).ToList();

            if(withTimer.Count > 0)
            {
                // Only one timed message is shown: the one with the greatest Typ value.
                var data = withTimer.OrderByDescending(i => i.Typ).First();
                UIManager.Post(null, () =>
                {
                    // Shown with the Warning state whatever its Typ.
                    UIManager.ShowMessage(null, DataStateType.Warning, data.Tekst, data.Tytul);
                });

                ViewProcedureAudioHelper.Play(data.Typ);
            }

            if(withoutTimer.Count > 0)
            {
                VendoUIManager.ShowDialog(new ViewMessagesVM(withoutTimer, title));
            }
        }
        
        [UIController]
        [UINavigationMenu("Ok")]
        private class ViewMessagesVM : VendoBaseVM
        {
            public ViewMessagesVM(IEnumerable<StanDanychDTO> messages, string title)
            {
                Guard.ArgumentNotNullOrEmpty(messages, nameof(messages));

                // "Uwaga" is used when no title is given.
                m_title = title ?? "Uwaga";

                // Entries are joined with "\n\r"; warnings and errors get a label and a line break
                // before their text.
                Message = string.Join("\n\r", messages.Select(x =>
                {
                    switch (x.Typ)
                    {
                        case StanDanychTyp.Ostrzezenie:
                            return $"Ostrzeżenie: \r\n{x.Tekst}";

                        case StanDanychTyp.Blad:
                            return $"Błąd: \r\n{x.Tekst}";

                        default:
                            return x.Tekst;
                    }
                }));

                // A single sound plays, chosen by the greatest Typ in the list.
                ViewProcedureAudioHelper.Play(messages.Max(x => x.Typ));
            }

            [UIString(UIStringType.MultilineText)]
            [UILabel(Show = false)]
            [UILayout(RowSizeMode = SizeMode.Fill)]
            public string Message { get; }

            /// <summary>
            /// The body is empty; the attribute's behavior closes the dialog.
            /// </summary>
            [UIAction(Behavior = UIActionBehavior.RequestCloseForm)]
            public void Ok() { }
            private readonly string m_title;

            public override string ToString()
            {
                return m_title;
            }

        }
    }
}
