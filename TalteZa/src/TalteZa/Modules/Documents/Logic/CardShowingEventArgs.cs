/*
 * Carries an optional record Id, its TypDanychRekordu type and a display string, with no logic.
 */
using Vendo.API.DTO;
using TalteZa.Data;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using System;
namespace TalteZa.Modules.Documents.Logic
{
    public class CardShowingEventArgs
    {
        public int? Id { get; set; }

        public TypDanychRekordu? Type { get; set; }

        public string Display { get; set; }
    }
}
