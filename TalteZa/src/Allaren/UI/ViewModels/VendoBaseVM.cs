using System.Threading.Tasks;
using Allaren.Framework;
using FenraNix.UI.Components;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The base of the application's view models (Allaren and TalteZa halves; AllarenBaseVM is the same class).
    /// </summary>
    public class VendoBaseVM : VendoBaseVMWithSettings, IInitializeAsync, IValidatable
    {
        public virtual Task InitializeAsync() => Task.CompletedTask;

        /// <summary>Grows each time the view model's record is saved (a dialog closed after a save reports the record as changed).</summary>
        public int SavedVersion { get; private set; }

        public void UpdateSavedVersion() => SavedVersion++;

        /// <summary>Whether the record of the view model can be printed (the record cards set it).</summary>
        public bool SupportsPrinting { get; protected set; }

        /// <summary>Adds the view model's validation errors and warnings to <paramref name="stateBuilder"/> (none by default).</summary>
        public virtual void Validate(DataStateBuilder stateBuilder)
        {
        }
    }
}
