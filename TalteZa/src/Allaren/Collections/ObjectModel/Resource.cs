/*
 * Plain pair of an integer Id and a display Caption.
 */
using System;

namespace Allaren.Collections.ObjectModel
{
    public class Resource
    {
        public Int32 Id { get; set; }
        public String Caption { get; set; }
    }
}
