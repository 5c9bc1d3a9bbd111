/*
 * Turns a mobile report definition into an XML print template for a character-width printer. The
 * constructor builds a label model for each (row, column) cell of the report view. PrepareTemplate
 * later loads the report data and emits, for every data row, one table per view row with a col per
 * element, reading cell text through those models. Filters come from the supplied delegate, or
 * else from definition defaults overridden by stored settings. Print passes the provider to the
 * printing manager, which supplies the printer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using FenraNix.UI.Design.ViewModels;
using Vendo.API.DTO.Interfejsy.Raporty;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Reports;
using static TalteZa.Modules.Reports.ViewModels.ReportFilterVM;
using TalteZa.Printing;
using TalteZa.Printing.EscPos;

using static TalteZa.Modules.Reports.ReportVM;

namespace TalteZa.Services.Printing
{
	public class ReportPrintSource
	{
		private RaportMobilnyDefinicjaDTO _definition;
		private Func<string> _textFilter;
		private Func<ReportViewArgument[]> _filters;
		/// <summary>
		/// Keyed by (Wiersz, Kolumna), so a later element at the same position replaces an earlier
		/// one. Elements whose view is not a UILabelModel get no entry, and their cells print empty
		/// with no attributes.
		/// </summary>
		private IDictionary<(int, int), UILabelModel> _columns = new Dictionary<(int, int), UILabelModel>();

		public ReportPrintSource(RaportMobilnyDefinicjaDTO definition, Func<string> textFilter = null, Func<ReportViewArgument[]> filters = null)
		{
			_filters = filters;
			_textFilter = textFilter;
			_definition = definition;
			foreach (var elem in _definition.Widok.Elementy)
				if (ReportVM.CreateColumnView(elem.KolumnaID, elem.CzcionkaNazwa, elem.CzcionkaKolor, elem.TekstDomyslny,
					ReportVM.GetLayoutAlignment(elem.WyrownaniePionowe),
					ReportVM.GetLayoutAlignment(elem.WyrownaniePoziome)) is UILabelModel columnModel)
					_columns[(elem.Wiersz, elem.Kolumna)] = columnModel;
		}

		/// <summary>
		/// Deferred so the template is built only once a printer is chosen; its line length sets
		/// the separator width.
		/// </summary>
		public Func<Printer, IterateProgressDelegate, MobilePrintSource> GetPrintSourceProvider() => (printer, ipd) =>
		{
			var doc = PrepareTemplate(printer.LineLengthInChars, ipd);

			return new MobilePrintSource
			{
				Template = doc.InnerXml
			};
		};

		public void Print() => MobilePrintingManager.Print(GetPrintSourceProvider(), null, true);

		private XmlDocument PrepareTemplate(int? lineLengthInChars, IterateProgressDelegate ipd)
		{
			var doc = new XmlDocument();

			var document = doc.CreateElement("document");
			doc.AppendChild(document);

			var alignCenter = doc.CreateElement("align");
			var attr1 = doc.CreateAttribute("mode");
			attr1.Value = "center";
			alignCenter.Attributes.Append(attr1);
			document.AppendChild(alignCenter);

			var bold = doc.CreateElement("bold");
			alignCenter.AppendChild(bold);

			var textNameReport = doc.CreateElement("text-line");
			var attr2 = doc.CreateAttribute("size");
			attr2.Value = "large";
			textNameReport.Attributes.Append(attr2);
			textNameReport.InnerText = this._definition.Raport.NazwaWyswietlana?.RemoveDiacritics();
			bold.AppendChild(textNameReport);

			var lineFeed0 = doc.CreateElement("line-feed");
			document.AppendChild(lineFeed0);

			// Filter and text delegates are invoked here, at print time, so they yield the values
			// current when printing starts.
			var data = new ReportDataSource(_definition.Raport.Paczka, _definition.Raport.Raport, _definition.Raport.SzablonID, _definition.Widok, _filters?.Invoke() ?? GetDefaultFilters(), _textFilter?.Invoke());
			data.Load();

			for (var i = 0; i < data.RowCount; i++)
			{
				// Reports progress as (row count, current index) before each row is rendered.
				ipd?.Invoke(null, data.RowCount, i);

				var prev = 0;
				XmlNode row = null;

				foreach (var elem in this._definition.Widok.Elementy.OrderBy(x => x.Wiersz).ThenBy(x => x.Kolumna))
				{
					// Elements are sorted by Wiersz, so each change of Wiersz starts a new table.
					// The row == null test starts the first table even when the first Wiersz
					// equals the initial prev of 0.
					if (row == null || prev != elem.Wiersz)
					{
						var table = doc.CreateElement("table");
						document.AppendChild(table);
						row = doc.CreateElement("row");
						table.AppendChild(row);
					}

					var col = doc.CreateElement("col");
					if (_columns.TryGetValue((elem.Wiersz, elem.Kolumna), out var columnModel))
					{
						// A getter result that is null or not a string prints as an empty cell.
						col.InnerText = (columnModel.Text.TextMember.Getter(data[i]) as string)?.RemoveDiacritics() ?? "";
						var att1 = doc.CreateAttribute("align");
						var att2 = doc.CreateAttribute("size");
						// Options outside these three pairs still append an align attribute, but
						// with an empty value.
						if (columnModel.HorizontalOptions.In(LayoutOptions.Center, LayoutOptions.CenterAndExpand))
							att1.Value = "center";
						else if (columnModel.HorizontalOptions.In(LayoutOptions.End, LayoutOptions.EndAndExpand))
							att1.Value = "right";
						else if (columnModel.HorizontalOptions.In(LayoutOptions.Start, LayoutOptions.StartAndExpand))
							att1.Value = "left";
						// The size attribute carries the element's column span, not a font size.
						att2.Value = elem.KolumnaRozpietosc.ToString();

						col.Attributes?.Append(att1);
						col.Attributes?.Append(att2);
					}
					row.AppendChild(col);
					prev = elem.Wiersz;
				}

				var lineFeed = doc.CreateElement("text-line");
				// Separator of dashes as wide as the printer line; with no known width it is 48
				// dashes.
				lineFeed.InnerText = "".PadLeft(lineLengthInChars ?? 48, '-');
				document.AppendChild(lineFeed);
			}


			var lineFeed1 = doc.CreateElement("line-feed");
			document.AppendChild(lineFeed1);

			var textRowCount = doc.CreateElement("text-line");
			textRowCount.InnerText = $"Liczba rekordow: {data.RowCount}";
			document.AppendChild(textRowCount);

			var textDateTime = doc.CreateElement("text-line");
			textDateTime.InnerText = $"Data wygenerowania: {DateTime.Now}";
			document.AppendChild(textDateTime);

			var lineFeed2 = doc.CreateElement("line-feed");
			document.AppendChild(lineFeed2);
			return doc;
		}

		ReportViewArgument[] GetDefaultFilters()
		{
			// For example, SzablonID 7 gives key "Report7", and a null SzablonID gives "Report0".
			var key = "Report" + _definition.Raport.SzablonID.GetValueOrDefault();
			// Stored values take precedence per filter name over the definition's Wartosc; with no
			// stored dictionary, every filter keeps its default.
			var cacheArgumentValues = UnitOfWork.Instance.SettingRepository.GetValue<IDictionary<string, string>>(key) ?? new Dictionary<string, string>();
			// When the definition has no Filtry, the result is null rather than an empty array.
			return _definition.Filtry?.Select(x => new ReportViewArgument(
				new ReportViewArgumentType((TalteZa.Modules.Reports.ViewModels.ReportFilterVM.ReportViewArgumentSource)x.ArgumentTyp.WartoscZrodlo, x.ArgumentTyp.TypNazwa, x.ArgumentTyp.CzyKolekcja),
				x.Nazwa,
				x.NazwaWyswietlana,
				x.GrupaNazwaWyswietlana,
				cacheArgumentValues.ContainsKey(x.Nazwa) ? cacheArgumentValues[x.Nazwa] : x.Wartosc,
				x.Dane?.Select(y => new Allaren.UI.ViewModels.DisplayVM(y.Klucz, y.Wartosc)).ToList()
			)).ToArray();
		}
	}
}
