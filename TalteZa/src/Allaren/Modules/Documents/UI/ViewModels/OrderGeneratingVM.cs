/*
 * Prepares a new order from an existing document and lists the document's items for generation.
 * SetInitializationParameters must run first. It stores the source and builds an Order that copies
 * the buyer and description, takes the given type and starts in state Planned. InitializeAsync
 * then reads Source.Id.Value to create the items list.
 */
using System;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Documents.Logic;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using Allaren.UI.CustomActions;
using Allaren.Data;
using FenraNix.UI;
using Allaren.Framework;

namespace Allaren.Modules.Documents.UI.ViewModels
{
	[UIController(typeof(OrderGeneratingController))]
	public class OrderGeneratingVM : VendoBaseVMWithSettings, IInitializeAsync, IInitializeAsyncWithInitialParameters
	{
		#region Properties

		public TalteZa.Entities.Document Source { get; private set; }
		public bool ParametersInitializationDone { get; private set; }
		public TalteZa.Entities.Order Model { get; private set; }
		[UILayout(22)]
		[UILabel(false)]
		public DocumentGeneratingListVM Items { get; set; }
		#endregion

		public override string ToString()
		{
			return TX("Generowanie zlecenia");
		}

		public async Task InitializeAsync()
		{
			// Source.Id.Value throws when the source has no id, so the source document must carry
			// one.
			Items = await VendoAsyncClassFactory.Create<DocumentGeneratingListVM>(x => x.SetInitializationParameters(Source.Id.Value));
		}

		public void SetInitializationParameters(Document source, EOrderType type)
		{
			Source = source;
			Model = new Order();
			// Id stays null, so the new order has no record id.
			Model.Id = null;
            Model.EType = type;
			Model.ClientId = source.BuyerClientId;
            Model.Description = source.Description;
            Model.RealizationState = OrderRealizationState.Planned;
			// Set last, once Source and Model are both in place.
			ParametersInitializationDone = true;
		}
	}
}
