/*
 * A single document record shown as a dialog in workspace mode, with tab pages for general data,
 * positions, attachments and files, payments and chat. InitializeAsync sets ViewInstanceId from
 * the document kind and then runs Initialize, which builds the write check, the general page and
 * the payments flag, and hooks the guard on attachment deletion. The positions, attachments and
 * payments pages are created on first read and cached in their fields. The CanRead properties hide
 * their pages until the model is created. The model is upserted only while the document is not
 * closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Utils;
using Vendo.Core;
using Allaren.Data.Entities;
using Allaren.UI.ViewModels;
using Allaren.Data;
using Allaren.Modules.Documents.UI.Controllers;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Collections;
using Allaren.Modules.Media.UI.ViewModels;
using Allaren.Modules.Chat.UI.ViewModels;
using FenraNix.UI;
using Allaren.Framework;
using Allaren.Modules.Documents.Logic;
using Allaren.Data.Settings;
using Vendo.API.DTO;
using Allaren.UI;
using Allaren.Modules.CashRegisters.UI.ViewModels;
using Allaren.Modules.CouponsCards.Data.Entities;
using Allaren.Data.Entities.Core;

namespace Allaren.Modules.Documents.UI.ViewModels
{
	[UIController(typeof(Controllers.DocumentController))]
	[UIWindow(UIWindowType.Dialog)]
	[UIWindowLayout(800, 600)]
	public class DocumentVM : RecordVM<TalteZa.Entities.Document>
	{
		Allaren.UI.ViewModels.RecordPage<DocumentGeneralVM> _general;
		DocumentPositionsVM _positions;
		Allaren.UI.ViewModels.ListVM _objectFiles;
		Allaren.UI.ViewModels.ListVM _payments;
		Allaren.UI.ViewModels.RecordPage<ObjectChatVM> _objectChat;
		#region Properties

		protected override Allaren.UI.ViewModels.RecordVMMode ViewMode
		{
			get
			{
				return Allaren.UI.ViewModels.RecordVMMode.Workspace;
			}
		}
		/// <summary>
		/// Assigned in Initialize, so it is null before that. Each call re-evaluates the block
		/// state and the current model.
		/// </summary>
		public System.Func<bool> CanWriteCore { get; private set; }
		/// <summary>The kind of the document.</summary>
		public IDocumentKind DocumentKind => VendoDictionaries.GetDocumentKind(Model.KindId);
		/// <summary>
		/// Assigned once in Initialize through RecordPageFactory, which also receives _general by
		/// ref. The page's lambda reads Model on each call instead of capturing the current
		/// instance.
		/// </summary>
		[Allaren.UI.ViewModels.RecordPage(35, null, LoadOnStart = true)]
		[System.ComponentModel.DisplayName("Dane")]
		public Allaren.UI.ViewModels.RecordPage<DocumentGeneralVM> General { get; private set; }
		[Allaren.UI.ViewModels.RecordPage(39, null)]
		[System.ComponentModel.DisplayName("Pozycje")]
		public DocumentPositionsVM Positions
		{
			get
			{
				// The id delegate yields 0 while the document has no id. The callback lets the
				// positions page reload this record through RefreshModel.
				return _positions ?? (_positions = new DocumentPositionsVM(this, () => Model.Id.GetValueOrDefault(), async () => await RefreshModel()));
			}
		}
		public bool PositionsCanRead
		{
			get
			{
				return Model.IsCreated();
			}
		}
		/// <summary>
		/// Forwards to Positions, so reading it creates the positions page if it does not exist
		/// yet.
		/// </summary>
		public object PositionsItems
		{
			get
			{
				return this.Positions.Items;
			}
		}
		[Allaren.UI.ViewModels.RecordPage(45, null)]
		[System.ComponentModel.DisplayName("Załączniki")]
		public Allaren.UI.ViewModels.ListVM AttachmentsAndObjectFiles
		{
			get
			{
				// Created as the generic AttachmentsAndObjectFilesVM<Document>. Initialize casts
				// this property to the non-generic AttachmentsAndObjectFilesVM to subscribe
				// DeletingItem, so the instance created here must satisfy that cast.
				return _objectFiles ?? (_objectFiles = new AttachmentsAndObjectFilesVM<Document>(this));
			}
		}
		public bool AttachmentsAndObjectFilesCanRead
		{
			get
			{
				return Model.IsCreated();
			}
		}
		[Allaren.UI.ViewModels.RecordPage(50, null)]
		[System.ComponentModel.DisplayName("Płatności")]
		public Allaren.UI.ViewModels.ListVM Payments
		{
			get
			{
				// The settlements list is keyed by the document id, or by 0 when the document has
				// no id.
				return _payments ?? (_payments = new SettlementsVM(this, null, () => Model.Id.GetValueOrDefault()));
			}
		}
		public bool PaymentsCanRead
		{
			get
			{
				// PaymentsCanReadCore is fixed when Initialize runs, but IsCreated is checked on
				// every read. For example, an invoice opened online stays hidden until it is
				// created.
				return PaymentsCanReadCore && Model.IsCreated();
			}
		}
		public bool PaymentsCanReadCore { get; private set; }
		[Allaren.UI.ViewModels.RecordPage(56, null)]
		[System.ComponentModel.DisplayName("Chat")]
		public Allaren.UI.ViewModels.RecordPage<ObjectChatVM> ObjectChat
		{
			get
			{
				// Model.Id.Value throws when Id is null, so this page depends on ObjectChatCanRead
				// keeping it hidden until the model is created.
				return new RecordPageFactory<TalteZa.Entities.Document>().Create(ref this._objectChat, x => x.SetInitializationParameters(TypDanychRekordu.Dokument, this.Model.Id.Value));
			}
		}
		public bool ObjectChatCanRead
		{
			get
			{
				return VendoSettingsManager.Current.EnableChat && Model.IsCreated();
			}
		}
		#endregion

		[Obsolete("Initalize using VendoAsyncClassFactory", true)]
		public DocumentVM() { }
		public override async Task InitializeAsync()
		{
			// The kind id, as text, becomes the view instance id before Initialize runs.
			ViewInstanceId = Model.KindId.ToString();
			await Initialize();
		}
		protected override Task<bool> ShouldUpsertModel()
		{
			// A closed document yields false, so saving skips the upsert.
			return Task.FromResult(!this.Model.IsClosed);
		}

		#region Helpers

		public bool IsDraft
		{
			get { return TalteZa.Entities.Document.IsDraft(Model); }
		}
		public override string ToString()
		{
			// On WinForms the title adds the full number once the record is created, plus a closed
			// marker. Other platforms show only the kind name.
			if (VendoAppPlatform.Current.PlatformType == VendoAppPlatformTypes.WinForms)
			{
				StringBuilder result = new StringBuilder();
				result.Append(DocumentHelper.GetKindName(Model.EKindId));

				if (Model.IsCreated())
					result.Append(" " + Model.FullNumber);


				if (Model.IsClosed)
					result.Append(TX(" ***Zamknięty***"));
				return result.ToString();
			}
			return DocumentHelper.GetKindName(this.Model.EKindId);
		}
		#endregion
		#region Events

		private void DocumentVM_DeletingItem(object sender, global::TalteZa.Modules.Media.AttachmentsAndObjectFilesVM.AttachmentOrObjectFileDeletingEventArgs e)
		{
			// Throws to block deleting a signature file from a closed document. Other files, and
			// any file on an open document, pass.
			if (Model.IsClosed && SignaturePadManager.IsSignatureFileName(e.Item.Name))
				throw new Exception(TX("Nie można usunąć pliku podpisu z zamkniętego dokumentu"));
		}
		#endregion
		#region Functions

		public async System.Threading.Tasks.Task Initialize()
		{
			this.CanWriteCore = () => !this.IsRecordBlocked && TalteZa.Entities.Document.CanWrite(this.Model);
			this.General = new RecordPageFactory<TalteZa.Entities.Document>().Create(ref this._general, x => x.SetInitializationParameters(() => Model));
			// Computed once: payments need an online context and an invoice or receipt kind.
			this.PaymentsCanReadCore = VendoAppContext.IsOnline && this.Model.EKindId.In(EDocumentKind.Invoice, EDocumentKind.Receipt);
			((global::TalteZa.Modules.Media.AttachmentsAndObjectFilesVM)this.AttachmentsAndObjectFiles).DeletingItem += DocumentVM_DeletingItem;
			this.SupportsPrinting = true;
		}

		#endregion
	}
}
