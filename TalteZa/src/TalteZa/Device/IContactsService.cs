/*
 * Contract that finds contacts by phone number and shows an async add-contact dialog.
 */
using System.Threading.Tasks;

namespace TalteZa.Device
{
    public interface IContactsService
    {
        Contact[] GetContacts(string phoneNumber);
        bool HasContacts(string phoneNumber);
        Task ShowAddContactDialog(string phoneNumber, string name, string companyName = null);
    }
}
