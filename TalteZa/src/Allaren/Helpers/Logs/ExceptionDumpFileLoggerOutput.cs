using System.Threading.Tasks;

namespace Allaren.Helpers.Logs
{
    /// <summary>
    /// The log output that dumps exceptions to a file; a platform overrides <see cref="Initialize"/> to get the
    /// rights it needs for the file (storage permissions).
    /// </summary>
    public class ExceptionDumpFileLoggerOutput
    {
        /// <summary>Prepares the output; false when it can't write.</summary>
        public virtual Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }
    }
}
