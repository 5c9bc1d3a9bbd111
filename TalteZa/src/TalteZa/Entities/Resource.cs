/*
 * Holds a resource dictionary item with an id, name, code, optional client and kind ids, a
 * description and a serial number.
 */
using Allaren.API.DTO;


namespace TalteZa.Entities
{
    // zasób
    public class Resource : IDictionaryItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int? ClientID { get; set; }
        public int? Kind { get; set; }
        public string Description { get; set; }
        public string SerialNumber { get; set; }
    }
}
