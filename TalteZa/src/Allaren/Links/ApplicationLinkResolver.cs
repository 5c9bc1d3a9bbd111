/*
 * Accepts a Uri, or a string parsed as a relative or absolute Uri, and hands it to the subclass's
 * ResolveCore. Any other input, or a string that does not parse, gives null.
 */
using System;
using System.Threading.Tasks;

namespace Allaren.Links
{
    public abstract class ApplicationLinkResolver
    {
        public Func<Task> Resolve(object linkData)
        {
            Func<Task> result = null;
            Uri url = null;

            if (linkData is Uri)
                url = (Uri) linkData;
            else if (linkData is string str)
                Uri.TryCreate(str, UriKind.RelativeOrAbsolute, out url);


            if (url != null) result = ResolveCore(url);

            return result;
        }


        protected abstract Func<Task> ResolveCore(Uri url);
    }
}
