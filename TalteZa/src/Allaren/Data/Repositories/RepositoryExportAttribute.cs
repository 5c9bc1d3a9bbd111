using System;

namespace Allaren.Data.Repositories
{
    /// <summary>
    /// Marks a repository class that <see cref="AllarenUnitOfWork.GetRepository{TRepository}"/> hands out for the interfaces
    /// it implements: in online mode (<see cref="IsOnline"/>) or offline mode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class RepositoryExportAttribute : Attribute
    {
        public RepositoryExportAttribute(bool isOnline)
        {
            IsOnline = isOnline;
        }

        public bool IsOnline { get; }
    }
}
