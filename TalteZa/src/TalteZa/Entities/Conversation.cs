/*
 * Describes a chat conversation: its members, first and last message ids, an optional title and
 * the current user's last read message id. Name builds a display label from these fields and
 * caches it in _name, so later changes to Title or Members do not alter a label that has already
 * been built.
 */
using System.Linq;
using ELMEVEX;
using TalteZa.Data;
using Allaren.Logic;

namespace TalteZa.Entities
{
    public class Conversation
    {
        private string _name;

        public int Id { get; set; }

        public int? FirstMessageId { get; set; }

        public int? LastMessageId { get; set; }

        public ConversationMember[] Members { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// True when any member is a Person with Id 0. A null Members gives null from the lookup,
        /// and the == true comparison turns that into false.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return Members?.Any(x => x.Id == 0 && x.Type == ConversationMemberType.Person) == true;
            }
        }

        public string Name
        {
            get
            {
                // The order of checks matters. Title wins first, then the read-only label. Next
                // comes the case where the only member is a Person whose Id equals the current
                // profile's AllarenUserID, which is shown by that employee's name.
                if (_name == null)
                {
                    if (!string.IsNullOrEmpty(Title))
                        _name = Title;
                    else if (IsReadOnly == true)
                    {
                        _name = "Allaren ERP";
                    }
                    else if (Members?.Length == 1 && Members?.FirstOrDefault()?.Type == ConversationMemberType.Person && Members?.FirstOrDefault()?.Id == ProfileManager.Instance.Profile.AllarenUserID.Value)
                        _name = DbDictionaries.GetEmployee(Members.First().Id).Name;
                    else
                    {
                        // Drops null members, the Id 0 person and the current user, so the label
                        // lists only the other participants.
                        var members = Members?.Where(x => x != null && (x.Id != 0 || x.Type != ConversationMemberType.Person) && !(x.Type == ConversationMemberType.Person && x.Id == ProfileManager.Instance.Profile.AllarenUserID.Value)).ToList();

                        // Members is null here, so nothing is cached and a later read can still
                        // build a name.
                        if (members == null)
                            return "";

                        // Uses codes when more than one member remains and full names otherwise,
                        // with fixed fallback text for unknown groups and employees. The labels
                        // are sorted before joining, so two employees coded "KB" and "AN" give
                        // "AN, KB". An empty list caches "".
                        _name = string.Join(", ", members.Select(x =>
                            {
                                if (x.Type == ConversationMemberType.All)
                                    return "#Wszyscy";
                                else if (x.Type == ConversationMemberType.Group)
                                    return DbDictionaries.GetEmployeeGroup(x.Id).WhenNotNull(e => members.Count > 1 ? e.Code : e.Name, "Grupa nieaktywna");
                                else
                                    return DbDictionaries.GetEmployee(x.Id).WhenNotNull(e => members.Count > 1 ? e.Code : e.Name, "Nieaktywny");
                            }).OrderBy(x => x)
                            .ToArray());
                    }
                }

                return _name;
            }
        }

        public int? LastReadMessageIdByCurrentUser { get; set; }
    }
}
