/*
 * Applies price corrections to document positions when the user confirms. Each correction pairs a
 * position (Item1) with price values (Item2). The position takes the base price, net price, gross
 * price and discount from Item2, and its values are recomputed from quantity. All corrected
 * positions are then saved in one upsert.
 */
using System;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Vendo.API.DTO;
using Allaren.Data.Integration;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.Documents.ViewModels;
using TalteZa.UI.Controllers;
using TalteZa.UI.Lists;
using Allaren.Logic;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Documents.Controllers
{
	[UINavigationMenu("Ok")]
	public class DocumentValuationPriceController : TalteZaBaseController
	{
		[UIAction(Behavior = UIActionBehavior.OkAfterCommandChange)]
		public void Ok(DocumentValuationPriceVM vm)
		{
			foreach (var item in vm.Correction)
			{
				item.Item1.NetBasePrice = item.Item2.CenaZero;
				item.Item1.NetPrice = TalteZa.Modules.Documents.Logic.PriceHelper.GetValyeByDiscount(item.Item1.DiscountPercent, item.Item1.NetBasePrice);
				item.Item1.GrossPrice = TalteZa.Modules.Documents.Logic.PriceHelper.GetGrossPrice(item.Item1.NetPrice, item.Item1.VatRatePercent);
				item.Item1.NetPrice = item.Item2.CenaNetto;
				item.Item1.GrossPrice = item.Item2.CenaBrutto;
				item.Item1.DiscountPercent = item.Item2.UpustProcent;
				// Math.Round uses banker's rounding by default, for example 2 × 1.0625 = 2.125
				// rounds to 2.12 and 3 × 1.335 = 4.005 rounds to 4.00.
				item.Item1.NetValue = Math.Round(item.Item1.Quantity * item.Item1.NetPrice, 2);
				item.Item1.GrossValue = Math.Round(item.Item1.Quantity * item.Item1.GrossPrice, 2);
			}
			// Saved once after the loop, as a batch of all Item1 positions.
			UnitOfWork.Instance.DocumentPositionRepository.Upsert(vm.Correction.Select(x => x.Item1));
		}
	}

	class DocumentValuationQuantityController
	{
	}
}
