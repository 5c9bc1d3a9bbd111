/*
 * Declares no members of its own, so it carries exactly what DokumentNowyDTO defines.
 */
namespace Allaren.API.DTO.Dokumenty
{
    using System;
    using System.Collections.Generic;

    public class DokumentAWNowyDTO : DokumentNowyDTO
    {

    }
}
