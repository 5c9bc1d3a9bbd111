/*
 * Converts a production material DTO from the Vendo API into a new PICMaterialMove, copying field
 * values through VendoEntityMapManager; each call returns a fresh instance.
 */
#nullable enable

using Vendo.API.DTO.Produkcja;
using Allaren.Data.Mapping;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;

namespace Allaren.Modules.Production.ProductInspectionCards.Data;

public static class PICMaterialMoveModelMapper
{
    /// <summary>
    /// Przeksztalca DTO materialówki na Model
    /// </summary>
    public static PICMaterialMove ReadPICMaterialMove(MaterialowkaKKWDTO dto)
    {
        var model = new PICMaterialMove();
        VendoEntityMapManager.CopyValuesFromDtoToEntity(model, dto);
        return model;
    }
}
