using System.Threading.Tasks;
using Allaren.Framework;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The base of the application's view models (Allaren and TalteZa halves; AllarenBaseVM is the same class).
    /// </summary>
    public class VendoBaseVM : VendoBaseVMWithSettings, IInitializeAsync
    {
        public virtual Task InitializeAsync() => Task.CompletedTask;

        /// <summary>Makes <paramref name="child"/> (a page, a list, a section) a child of this view model.</summary>
        protected void SetChild(ELMEVEX.ComponentModel.TreeRelationObject child)
        {
            if (child != null)
                child.Parent = this;
        }
    }
}
