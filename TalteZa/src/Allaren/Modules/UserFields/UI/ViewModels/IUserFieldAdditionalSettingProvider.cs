namespace Allaren.Modules.UserFields.UI.ViewModels
{
    /// <summary>
    /// Supplies further user-field settings to a record's user-fields view (<see cref="TalteZa.Modules.UserFields.UserFieldsOptions.AdditionalProvider"/>);
    /// the article and order-position views hand theirs on.
    /// </summary>
    public interface IUserFieldAdditionalSettingProvider
    {
    }
}
