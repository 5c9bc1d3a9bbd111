/*
 * Base event data holding the request id that ties a result to its request.
 */
using System;

namespace TalteZa.Android.Activities
{
    public class ResultEventArgs : EventArgs
    {
        public int RequestId { get; set; }
    }
}
