/*
 * Holds a chat user's id, login and full name, with no behavior.
 */
using ELMEVEX;
using TalteZa.Data;

namespace TalteZa.Entities
{
    public class ChatUser
    {
        public int Id { get; set; }
        public string Login { get; set; }
        public string FullName { get; set; }
    }
}
