using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Allaren.Identity;
using FenraNix.UI;

namespace Allaren.Security
{
    /// <summary>
    /// A named access rule: its description and the check that tells whether a user may pass it.
    /// </summary>
    [PublicAPI]
    public sealed class PermissionRule
    {
        private readonly Func<IUser, Task<bool>> m_check;

        private PermissionRule(LocalizedString description, Func<IUser, Task<bool>> check)
        {
            Description = description;
            m_check = check ?? throw new ArgumentNullException(nameof(check));
        }

        public LocalizedString Description { get; }

        public static PermissionRule Create(LocalizedString description, Func<IUser, Task<bool>> check) => new PermissionRule(description, check);

        public override string ToString() => Description.ToString();
    }
}
