/*
 * Contract for a file, such as an email attachment, exposed only through its Uri string.
 */
using System;

namespace TalteZa.Device
{
    public interface IFileInfo
    {
        string Uri { get; }
    }
}
