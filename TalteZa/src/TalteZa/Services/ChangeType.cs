/*
 * Marks whether an item was added or removed; Added is 0.
 */
namespace TalteZa.Services {
    public enum ChangeType {
        Added,
        Removed
    }
}
