/*
 * Plain contact record holding an id, raw and normalized numbers, and display name.
 */
namespace TalteZa.Device
{
    public class Contact
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string NormalizedNumber { get; set; }
        public string DisplayName { get; set; }
    }
}
