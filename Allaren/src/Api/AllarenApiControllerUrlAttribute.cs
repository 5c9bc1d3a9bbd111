/*
 * Marks a class or interface with a URL string that is fixed at construction and exposed
 * read-only.
 */
using System;
using JetBrains.Annotations;

namespace Allaren.Api
{
    [PublicAPI]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class AllarenApiControllerUrlAttribute : Attribute
    {
        public AllarenApiControllerUrlAttribute(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
