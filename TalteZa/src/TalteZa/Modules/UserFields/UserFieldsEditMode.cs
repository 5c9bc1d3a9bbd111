/*
 * Chooses whether user field editing covers all fields or only the selected ones.
 */
namespace TalteZa.Modules.UserFields {
    public enum UserFieldsEditMode {
        All,
        Selected
    }
}
