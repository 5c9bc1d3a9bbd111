/*
 * Builds an editable form for a record's user fields at run time. The constructors group the
 * current values by field id into edit models and load the field and dictionary definitions.
 * CreateModelDescriptionBuilder gives every definition at least one value and turns each value
 * into a pair of delegate member descriptors through CreateMember and the type-specific Create
 * methods, which also collect link, add and remove commands in m_commands. The builder and
 * descriptor stay cached until ResetCache or RebuildView drops them. Edits write into the shared
 * edit models, and CallSetterAction then passes the flattened values to the setter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;
using Vendo.API.DTO;
using Allaren.Framework;
using TalteZa.Data;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Entities.Core;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Attributes;
using TalteZa.UI.Lists;
using TalteZa.UI.ViewModels;
using Allaren.Logic;
using Allaren.UI;
using Xamarin.Forms.Internals;


namespace TalteZa.Modules.UserFields
{
	[UIController]
	public partial class UserFieldsVM : TalteZaVM, IUICustomModelDescriptorProvider, INotifyPropertyChanged, ICustomUICommandManagerProvider
	{
		/// <summary>
		/// Wraps one stored value with flags kept only here: HadEmptyValue marks a placeholder made
		/// for a field with no values and no defaults, Edited marks values passed to the setter in
		/// Selected edit mode, and Removed marks a value deleted by the remove command, which stays
		/// in the list with a null value and is hidden.
		/// </summary>
		[DebuggerDisplay("{Name} = {Value}")]
		protected class UserFieldValueEditModel
		{
			public string Name => UserFieldValue.Description;

			public string Value => UserFieldValue.Value;

			public UserFieldValue UserFieldValue { get; private set; }
			public bool HadEmptyValue { get; set; }
			public bool Edited { get; set; }
			public bool Removed { get; set; }

			public UserFieldValueEditModel(UserFieldValue userFieldValue)
			{
				UserFieldValue = userFieldValue;
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Reads the values once through the getter and keeps the setter, which then receives the
		/// flattened value list after each edit and on the first descriptor build.
		/// </summary>
		internal UserFieldsVM(Func<IList<UserFieldValue>> getter, Action<IList<UserFieldValue>> setter, int dataType, UserFieldsOptions options = null)
			: this(getter.Invoke(), dataType, options)
		{
			m_setterAction = setter;
		}


		public UserFieldsVM(Func<IList<UserFieldValue>> getter, Action<IList<UserFieldValue>> setter, TypDanychRekordu dataType, UserFieldsOptions options = null)
			: this(getter, setter, (int)dataType, options)
		{
		}

		public UserFieldsVM(IList<UserFieldValue> values, TypDanychRekordu dataType, UserFieldsOptions options = null)
			: this(values, (int)dataType, options)
		{
		}

		internal UserFieldsVM(IList<UserFieldValue> values, int dataType, UserFieldsOptions options = null)
		{
			// Values with the same field id form one list, so a multi-value field maps to several
			// edit models; a null list gives an empty dictionary on the next line.
			m_values = values?.Select(x => new UserFieldValueEditModel(x)).GroupBy(x => x.UserFieldValue.Id).ToDictionary(x => x.Key, x => x.ToList());
			m_values = m_values ?? new Dictionary<int, List<UserFieldValueEditModel>>();

			// Item1 holds the field definitions and Item2 the dictionary definitions for the data
			// type and the optional custom kind.
			var data = UserFieldsLookupManager.Get(dataType, options?.CustomKind);

			m_definitions = data?.Item1;
			m_dictionariesDefinitions = data?.Item2;
			_editMode = options?.EditMode ?? UserFieldsEditMode.All;

			// Custom definitions from the options replace each part on its own, so a caller may
			// override only the fields or only the dictionaries.
			var customData = options?.CustomFieldDefinitions?.Invoke();
			if (customData?.Item1 != null)
			{
				m_definitions = customData.Value.Item1.ToList();
			}
			if (customData?.Item2 != null)
			{
				m_dictionariesDefinitions = customData.Value.Item2.ToArray();
			}
		}

		public static UserFieldsVM Create<T>(T model, UserFieldsOptions options = null)
			where T : class, ILogicEntity, ILogicEntityWithUserFields
		{
			// Without a CanWrite provider in the options, writing is always allowed.
			return new UserFieldsVM<LogicEntityElementVM<T>, T>(model, options)
			{
				CanWrite = options?.CanWrite ?? (() => true)
			};
		}

		public static System.Threading.Tasks.Task<UserFieldsVM> Create<T>(Func<T> modelProvider, UserFieldsOptions options = null)
			where T : class, ILogicEntity, ILogicEntityWithUserFields
		{
			// The model is fetched synchronously and the view model is returned in an already
			// completed task.
			return System.Threading.Tasks.Task.FromResult(Create(modelProvider(), options));
		}

		public static UserFieldsVM Create<TViewModel, TModel>(TViewModel vm)
			where TViewModel : LogicEntityElementVM<TModel>
			where TModel : class, ILogicEntity, ILogicEntityWithUserFields
		{
			return new UserFieldsVM<TViewModel, TModel>(vm);
		}

		private void UserFieldsVM_PropertyChanged(object sender, EventArgs e)
		{
			RebuildView();
		}

		/// <summary>
		/// Simple-dictionary options per field id, filled on first use by CreateSimpleDictionary
		/// and kept across rebuilds.
		/// </summary>
		private readonly IDictionary<int, IEnumerable<Tuple<int, string>>> m_dictionaries = new Dictionary<int, IEnumerable<Tuple<int, string>>>();

		/// <summary>
		/// File contents already downloaded by the preview command, keyed by the file id parsed
		/// from the field value, so a second preview of the same file does not call the API again.
		/// </summary>
		private readonly IDictionary<int, string> m_filesContentCache = new ConcurrentDictionary<int, string>();

		/// <summary>
		/// Decides whether the add and remove commands can run and feeds each field's CanWrite
		/// member.
		/// </summary>
		public Func<bool> CanWrite { get; private set; } = () => true;

		private bool m_hasVisibleProperties;

		/// <summary>Whether one of the record's user fields is shown (the user-fields group of a card is shown only then).</summary>
		public bool HasVisibleProperties
		{
			get
			{
				// Builds or reuses the cached builder, because the flag is only set while members
				// are created.
				CreateModelDescriptionBuilder();
				return m_hasVisibleProperties;
			}
		}


		/// <summary>
		/// When set, a definition for which this returns false gets no member at all; when null,
		/// every definition is shown.
		/// </summary>
		public Func<UserFieldDefinition, bool> IsVisibleProvider { get; set; }
		public Func<UserFieldDefinition, bool> IsEditableProvider { get; set; }

		private readonly IDictionary<int, List<UserFieldValueEditModel>> m_values;
		private readonly IList<UserFieldDefinition> m_definitions;
		private readonly UserDictionary[] m_dictionariesDefinitions;
		private readonly Action<IList<UserFieldValue>> m_setterAction;
		private readonly UserFieldsEditMode _editMode;
		/// <summary>
		/// Commands collected while members are built; cleared at the start of each descriptor
		/// build and after add or remove, and registered with the command manager in
		/// GetUICommandManager.
		/// </summary>
		private readonly IList<UIDelegateCommand<UserFieldsVM>> m_commands = new List<UIDelegateCommand<UserFieldsVM>>();

		public IUIModelDescriptor CreateModelDescriptor()
		{
			// The descriptor stays cached until ResetCache or RebuildView clears it.
			if (_descriptor != null)
			{
				return _descriptor;
			}

			// The build below collects the commands again, so the old ones are dropped first to
			// avoid duplicates with the same names.
			m_commands.Clear();

			// Clears the cached builder too, so the commands really are recreated; a cached
			// builder would be returned without registering any.
			ResetCache();

			var builder = CreateModelDescriptionBuilder();

			if (!_isLoaded)
			{
				_isLoaded = true;
				// On the first build the setter receives the values including the defaults and
				// placeholders just added, so the owner sees the completed list once.
				CallSetterAction();
			}

			return _descriptor = builder.Create();
		}

		public UIModelDescriptorBuilder CreateModelDescriptionBuilder()
		{
			var stopWatch = new Stopwatch();

			stopWatch.Start();

			// A cached builder is returned as is, with its member descriptors bound to the
			// existing edit models.
			var builder = _builder;
			if (builder != null)
			{
				return builder;
			}

			builder = new UIModelDescriptorBuilder(GetType());

			try
			{
				m_controlCount = 0;
				var row = 0;

				if (m_definitions != null)
				{
					m_hasVisibleProperties = false;
					m_dbDictionaryValues = new Dictionary<TypDanychRekordu, List<int>>();
					// Object fields backed by a list type are collected first, so their referenced
					// ids can be looked up in one batch per data type before any member is built.
					m_definitions.Where(x =>
					{
						return x.EType == PoleUzytkownikaTyp.Obiekt && VendoListManager.GetListType(x.EObjectDataType) != null;
					}).ToList().ForEach(x =>
					{
						if (m_values.TryGetValue(x.Id, out var value) && value?.Count > 0)
						{
							if (!m_dbDictionaryValues.TryGetValue(x.EObjectDataType, out var values))
							{
								values = new List<int>();
							}

							// Blank values are skipped, and a value that does not parse as an
							// integer becomes 0.
							values.AddRange(value.Where(v => !string.IsNullOrEmpty(v.UserFieldValue.Value))
								.Select(v => DataHelper.TryParseDefault(v.UserFieldValue.Value, 0))
								.ToList());

							m_dbDictionaryValues[x.EObjectDataType] = values;
						}
					});

					foreach (var item in m_dbDictionaryValues)
					{
						// One lookup per data type with all the ids found; for example, two fields
						// of the same type holding 3 and 7 give a single lookup of [3, 7].
						ListLookupManager.Lookup(item.Key, item.Value.Cast<object>().ToArray());
					}

					foreach (var definition in m_definitions.ToList())
					{
						var definitionCopy = definition;
						// A field with no values gets either its default values or one empty
						// placeholder, so every definition yields at least one member.
						if (!m_values.TryGetValue(definitionCopy.Id, out var values) || values?.Count == 0)
						{
							if (values == null)
								m_values[definitionCopy.Id] = values = new List<UserFieldValueEditModel>();

							if (definitionCopy.DefaultValues?.Length > 0)
							{
								var index = 0;
								foreach (var v in definitionCopy.DefaultValues)
								{
									// Defaults are marked Edited, so in Selected edit mode they
									// are passed to the setter like user input; for example,
									// defaults ["a", "b"] give values with indices 0 and 1.
									values.Add(new UserFieldValueEditModel(new UserFieldValue { Id = definition.Id, Definition = definition, Index = index++, Value = v }) { Edited = true });
								}
							}
							else
							{
								// The placeholder has no value and has HadEmptyValue set, which
								// lets CreateMemberDescriptor hide it unless the definition is
								// shown by default.
								values.Add(new UserFieldValueEditModel(new UserFieldValue { Id = definition.Id, Definition = definition, Index = 0 }) { HadEmptyValue = true });
							}
						}
						else
						{
							// Existing values are ordered by index and renumbered from 0, so
							// indices 2, 5, 9 become 0, 1, 2; a value without an index sorts as 0.
							values = values?.OrderBy(x => x.UserFieldValue.Index.GetValueOrDefault()).Select((x, i) =>
							{
								// Removed values keep their null, while any other null becomes an
								// empty string.
								if (x.UserFieldValue.Value == null && !x.Removed)
									x.UserFieldValue.Value = "";
								x.UserFieldValue.Index = i;
								x.UserFieldValue.Definition = definition;
								return x;
							}).ToList();
						}

						foreach (var userField in values.ToList())
						{
							if (IsVisibleProvider == null || IsVisibleProvider?.Invoke(definitionCopy) != false)
							{
								var layoutAttribute = new UILayoutAttribute
								{
									Row = row
								};

								// HTML fields get a fixed row height of 500 so the web view has
								// room; other rows keep the default sizing.
								if (definitionCopy.EType == PoleUzytkownikaTyp.Html)
								{
									layoutAttribute.RowSizeMode = SizeMode.Fixed;
									layoutAttribute.RowSize = 500;
								}

								// Row numbers follow the order of the definitions and then of
								// their values, and grow only when a member is actually created.
								var member = CreateMember(new ValueTuple<UserFieldDefinition, UserFieldValueEditModel>(definitionCopy, userField), new[]
								{
									layoutAttribute,
								});

								// Null means an unsupported field type, a blank file field, a web
								// dictionary or an object type with no known dictionary; such
								// values take no row.
								if (member != null)
								{
									// Item1 is the value member and Item2 is the CanWrite member.
									var result = member();

									builder.Members.Add(result.Item1);

									if (result.Item2 != null)
									{
										builder.Members.Add(result.Item2);
									}

									row++;

									if (!m_hasVisibleProperties)
									{
										// The check covers all members added so far: the flag
										// becomes true when none carries a UIBrowsableAttribute or
										// all of them are browsable, and once set it is not
										// checked again during this build.
										var attributes = builder.Members.SelectMany(x => x.Attributes.OfType<UIBrowsableAttribute>());

										if (!attributes.Any() || attributes.All(x => x.Browsable))
										{
											m_hasVisibleProperties = true;
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is shown, and the members built up to that point are still cached
				// and returned.
				UIManager.ShowException(this, ex);
			}

			stopWatch.Stop();

			var duration = stopWatch.Elapsed;

			// Cached until ResetCache or RebuildView runs, even after an error.
			_builder = builder;

			return builder;
		}

		private int m_controlCount;
		private Dictionary<TypDanychRekordu, List<int>> m_dbDictionaryValues;
		private bool _isLoaded = false;
		private UIModelDescriptorBuilder _builder;
		private IUIModelDescriptor _descriptor;

		/// <summary>
		/// Created on first use for this view model's type.
		/// </summary>
		public UICommandManager CommandManager => m_commandManager ?? (m_commandManager = UICommandManagerProvider.GetDefaultUICommandManager(this, GetType()));
		private UICommandManager m_commandManager;

		public IUICommandManager GetUICommandManager(Type modelType)
		{
			// Registers the commands from the latest build; calling this before any descriptor is
			// built registers none.
			foreach (var command in m_commands)
			{
				CommandManager.RegisterCommand(command);
			}

			return CommandManager;
		}

		private UIDelegateCommand<UserFieldsVM> RegisterCommand(string name, string displayName, object icon, Action<UserFieldsVM> execute, Func<UserFieldsVM, bool> canExecute, StyleColor? color = null)
		{
			var attributes = new List<Attribute>();

			// The order follows registration, so commands appear in the order their members were
			// built.
			attributes.Add(new UILayoutAttribute() { Order = m_commands.Count });

			var command = new UIDelegateCommand<UserFieldsVM>(name, displayName, execute, canExecute, attributes);

			command.Image = icon;

			if (color.HasValue)
				command.Color = color.Value;

			m_commands.Add(command);

			return command;
		}

		/// <summary>
		/// Most types return a deferred call that builds the descriptors when invoked. Object and
		/// file fields run their Create method right away, because it registers commands and may
		/// decide that no member is made.
		/// </summary>
		private Func<ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor>> CreateMember(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			if (userField.Item1.EType == PoleUzytkownikaTyp.Data
				|| userField.Item1.EType == PoleUzytkownikaTyp.DataCzas)
			{
				return () => CreateDatetime(userField, attributes);
			}

			if (userField.Item1.EType == PoleUzytkownikaTyp.Numeryczne)
			{
				return () => CreateNumeric(userField, attributes);
			}

			if (userField.Item1.EType == PoleUzytkownikaTyp.AKCEPTACJA)
			{
				return () => CreateBoolean(userField, attributes);
			}

			if (userField.Item1.EType == PoleUzytkownikaTyp.TEKST || userField.Item1.EType == PoleUzytkownikaTyp.TEKST_D)
			{
				return () => CreateString(userField, null, attributes);
			}

			if (userField.Item1.EType == PoleUzytkownikaTyp.Obiekt)
			{
				return CreateObject(userField, attributes);
			}

			if (userField.Item1.EType == PoleUzytkownikaTyp.Html)
			{
				return () => CreateHtml(userField, attributes);
			}

			if (userField.Item1.EType == PoleUzytkownikaTyp.Plik)
			{
				return CreateFile(userField, attributes);
			}

			return null;
		}

		private ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor> CreateString(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, UIStringType? stringType = null, IEnumerable<Attribute> attributes = null)
		{
			// TEKST_D gets a multi-line editor and every other field a single-line one, unless the
			// caller names a type.
			stringType = stringType ?? (userField.Item1.EType == PoleUzytkownikaTyp.TEKST_D ? UIStringType.MultiLine : UIStringType.Normal);

			return CreateMemberDescriptor<string>(userField, CollectionHelper.Combine(attributes, new[]
			{
				new UIStringAttribute(stringType.Value)
			}));
		}

		private ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor> CreateDatetime(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			// DataCzas edits date and time, while Data edits the date only.
			return CreateMemberDescriptor<DateTime>(userField, CollectionHelper.Combine(attributes, new[]
			{
				new UIDateTimeAttribute(userField.Item1.EType == PoleUzytkownikaTyp.DataCzas ? UIDateTimeType.DateTime : UIDateTimeType.Date)
			}));
		}

		private ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor> CreateBoolean(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			return CreateMemberDescriptor<bool>(userField, attributes);
		}

		private ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor> CreateNumeric(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			return CreateMemberDescriptor<double>(userField, CollectionHelper.Combine(attributes, new[]
			{
				new UINumericAttribute
				{
					// The range spans the full decimal range, and a definition without decimal
					// places shows whole numbers.
					Minimum = decimal.MinValue,
					Maximum = decimal.MaxValue,
					DecimalPlaces = userField.Item1.NumberDecimalPlaces.GetValueOrDefault()
				}
			}));
		}

		private Func<ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor>> CreateObject(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			// Object types are tried in order: a list editor when a list type exists, then the
			// simple dictionary, then nothing for web dictionaries, then a database dictionary.
			var dynamicCreator = CreateDbListDictionary(userField, attributes);

			if (dynamicCreator != null)
			{
				return dynamicCreator;
			}

			if (userField.Item1.EObjectDataType == TypDanychRekordu.SlownikProsty)
			{
				return () => CreateSimpleDictionary(userField, attributes);
			}

			if (userField.Item1.EObjectDataType.In(TypDanychRekordu.SlownikWeb))
			{
				return null;
			}

			return CreateObjectDictionary(userField, attributes);
		}

		private ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor> CreateSimpleDictionary(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			if (!m_dictionaries.TryGetValue(userField.Item1.Id, out var options))
			{
				// Options come from the dictionary definition whose Id matches the field's
				// DictionaryId, and are empty when none matches.
				options = (m_dictionariesDefinitions.FirstOrDefault(d => d.Id == userField.Item1.DictionaryId)?.Items.Select(y => new Tuple<int, string>(y.Id, y.Text)).ToArray()) ?? new Tuple<int, string>[] { };
				m_dictionaries[userField.Item1.Id] = options;
			}

			// The stored value is the option id; options are sorted by text and the choice can be
			// cleared.
			return CreateMemberDescriptor<int?>(userField,
				CollectionHelper.Combine
				(
					attributes,
					new[]
					{
					new UIDynamicDictionaryAttribute(options.OrderBy(x => x.Item2).ToArray(), canClear: true, userField.Item1.Name),
					}
				));
		}

		private Func<ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor>> CreateObjectDictionary(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			DbDictionaryType? dbDictionary = null;

			try
			{
				var dataType = userField.Item1.EObjectDataType;

				// The record data type is cast to a dictionary type. A NotSupportedException from
				// the lookup, like a null dictionary, leaves dbDictionary null, so no member is
				// made.
				var dictionary = DbDictionaries.GetDictionaryByType((DbDictionaryType)userField.Item1.EObjectDataType);

				if (dictionary != null)
				{
					dbDictionary = (DbDictionaryType)dataType;
				}
			}
			catch (NotSupportedException)
			{
			}

			if (dbDictionary != null)
			{
				return () => CreateMemberDescriptor<int?>(userField, CollectionHelper.Combine(attributes, new[]
				{
					new UIVendoDictionaryAttribute(dbDictionary.Value, canClear: true, SupportsDbDictionarySearchFilter.FromDbType)
				}));
			}

			return null;
		}

		private bool SupportsVendoDbList(TypDanychRekordu dataType)
		{
			var listType = VendoListManager.GetListType(dataType);

			return listType != null;
		}

		private Func<ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor>> CreateDbListDictionary(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			var listType = VendoListManager.GetListType(userField.Item1.EObjectDataType);
			if (listType == null)
			{
				return null;
			}

			// The command name uses the current control counter. CreateMemberDescriptor raises it
			// only after the returned call has built its arguments, so the label link below
			// resolves to the same name.
			var showCommand = $"ShowCard_{m_controlCount}";
			var name = "Pokaż kartę";
			Action<UserFieldsVM> execute = x =>
			{
				// Only a stored value that parses to a nonzero id opens a card.
				if (DataHelper.TryParse<int?>(userField.Item2.UserFieldValue.Value, out var value) && value != null && value.Value != 0)
				{
					CardManager.ShowCard(userField.Item1.EObjectDataType, value.Value);
				}
			};
			Func<UserFieldsVM, bool> canExecute = x => true;

			RegisterCommand(showCommand,
			name,
			null,
			execute,
			canExecute);

			return () => CreateMemberDescriptor<int?>(userField, CollectionHelper.Combine(attributes, new Attribute[]
			{
				new UIListEditorAttribute(listType.Value),
				new UILabelAttribute
				{
					Text = userField.Item1.Name,
					LinkCommandName = $"ShowCard_{m_controlCount}"
				}
			}));
		}

		private Func<ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor>> CreateFile(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			// A file field with no stored value gets neither a member nor a command.
			if (string.IsNullOrWhiteSpace(userField.Item2?.UserFieldValue?.Value))
			{
				return null;
			}

			// The id is taken now, before CreateMemberDescriptor raises the counter, so the
			// command name and the link match.
			var id = m_controlCount;
			RegisterCommand($"PreviewFile_{id}",
						"Podgląd",
						AppIcons.Edit,
						async (vm) =>
						{
							try
							{
								// The value holds the file id; the content is fetched once and
								// then served from the cache.
								if (!string.IsNullOrWhiteSpace(userField.Item2.UserFieldValue.Value) && DataHelper.TryParse<int>(userField.Item2.UserFieldValue.Value, out var wartosc))
								{
									if (!m_filesContentCache.TryGetValue(wartosc, out string content))
									{
										await VendoUIManager.ShowQuickApiActionProgressAsync(this, "pobieranie pliku", () =>
										{
											try
											{
												// An API failure is shown as a message and leaves
												// the content empty, so nothing is opened.
												content = ProfileManager.Instance.Api.VendoUserContext.MediaPliki.ZawartoscPlikuObiektu(wartosc);
												m_filesContentCache[wartosc] = content;
											}
											catch (Exception)
											{
												UIManager.ShowMessage(this, DataStateType.Error, "Błąd pliku");
											}
										});
									}

									if (!string.IsNullOrWhiteSpace(content))
									{
										// The value's description is passed along with the content
										// when the file is opened.
										await VendoDependencyManager.Get<IMediaService>().Open(content, userField.Item2.UserFieldValue.Description);
									}
								}
							}
							catch (Exception)
							{
								UIManager.ShowMessage(this, DataStateType.Error, "Błąd pliku");
							}
						},
						x => !string.IsNullOrWhiteSpace(userField.Item2.UserFieldValue.Value));

			return () => CreateMemberDescriptor<string>(userField, CollectionHelper.Combine(attributes, new Attribute[]
			{
				new UIStaticAttribute(UIStaticType.Link)
				{
					LinkCommandName = $"PreviewFile_{id}"
				}
			}));
		}

		private ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor> CreateHtml(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			// Marks the definition itself read-only before the descriptor is made, so the HTML
			// member gets no setter.
			userField.Item1.IsEditable = false;

			return CreateMemberDescriptor<string>(userField, CollectionHelper.Combine(attributes, new Attribute[]
			{
				new SimpleWebViewAttribute()
			}));
		}

		private ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor> CreateMemberDescriptor<T>(ValueTuple<UserFieldDefinition, UserFieldValueEditModel> userField, IEnumerable<Attribute> attributes = null)
		{
			// The counter is read and then raised, so the first field gets instanceId Control_0
			// while its add and remove commands use index 1.
			var instanceId = $"Control_{m_controlCount++}";
			var controlIndex = m_controlCount;
			IList<string> customCommands = new List<string>();

			// The remove command exists only when the field holds more than one value, so the last
			// value cannot be removed.
			var hasMany = m_values.TryGetValue(userField.Item1.Id, out var currentValues) && currentValues?.Count > 1;

			if (userField.Item1.IsMultiple)
			{
				if (hasMany)
				{
					RegisterCommand($"RemoveValue_{controlIndex}",
						"Usuń",
						AppIcons.Close,
						x =>
						{
							if (m_values.TryGetValue(userField.Item1.Id, out var values) && values != null)
							{
								// The value is cleared and flagged rather than deleted, so it
								// stays in the list, is hidden on rebuild and can be revived by
								// the add command.
								userField.Item2.UserFieldValue.Value = null;
								userField.Item2.Edited = true;
								userField.Item2.Removed = true;
							}

							// All commands are dropped because the rebuild after the reset
							// registers a new set with new names.
							foreach (var command in m_commands)
							{
								CommandManager.RemoveCommand(command);
							}

							m_commands.Clear();

							x.ResetCache();
							x.CallPropertyChanged(null);
							CallSetterAction();
						},
						x => CanWrite?.Invoke() ?? false,
						AppColors.Red);

					customCommands.Add($"RemoveValue_{controlIndex}");
				}

				RegisterCommand($"AddValue_{controlIndex}",
						"Dodaj",
						AppIcons.Add,
						x =>
						{
							if (!m_values.TryGetValue(userField.Item1.Id, out var values) || values == null)
							{
								m_values[userField.Item1.Id] = values = new List<UserFieldValueEditModel>();
							}

							// Reuses the lowest-indexed value of the trailing run of removed
							// values. For example, with index 0 kept and indices 1 and 2 removed,
							// the descending order is 2, 1, 0; the run taken is 2 and 1, and 1 is
							// revived.
							var lastRemovedValue = values.OrderByDescending(v => v.UserFieldValue.Index).TakeWhile(v => v.Removed).LastOrDefault();
							if (lastRemovedValue != null)
							{
								lastRemovedValue.Removed = false;
								// Revived and new values start from the default for the field's
								// type.
								lastRemovedValue.UserFieldValue.Value = Default(userField.Item1.EType);

							}
							else
							{
								// A new value takes the index of the last list entry plus one, and
								// the next rebuild renumbers from 0.
								values.Add(new UserFieldValueEditModel(new UserFieldValue { Id = userField.Item1.Id, Value = Default(userField.Item1.EType), Index = (values.LastOrDefault()?.UserFieldValue?.Index).GetValueOrDefault() + 1 }));
							}

							foreach (var value in values)
							{
								// All values of the field are marked Edited, so in Selected edit
								// mode the whole field is passed on.
								value.Edited = true;
							}

							foreach (var command in m_commands)
							{
								CommandManager.RemoveCommand(command);
							}

							m_commands.Clear();

							x.ResetCache();
							x.CallPropertyChanged(null);
							CallSetterAction();
						},
						x => CanWrite?.Invoke() ?? false,
						AppColors.Blue);

				customCommands.Add($"AddValue_{controlIndex}");
			}

			var uf = userField;

			// Fields that are not editable get no setter; otherwise an edit stores the value as a
			// string and passes all values on at once.
			var setterAction = !userField.Item1.IsEditable ? null : new Action<object, object>((x, y) =>
			{
				if (uf.Item2 != null)
				{
					uf.Item2.UserFieldValue.Value = y?.ToString();
					uf.Item2.Edited = true;
				}
				else
				{
					var editModel = new UserFieldValueEditModel(new UserFieldValue
					{
						Value = y?.ToString(),
						Id = uf.Item1.Id
					})
					{
						Edited = true
					};

					if (m_values.TryGetValue(uf.Item1.Id, out var values) && values != null)
						values.Add(editModel);
					else
						m_values[uf.Item1.Id] = new List<UserFieldValueEditModel> { editModel };
				}

				CallSetterAction();
			});
			// Reads the stored string and converts it to the member's type.
			Func<object, object> getter = x => DataHelper.TryParseDefault<T>(uf.Item2?.UserFieldValue?.Value);

			// Hidden when the member was built from a placeholder whose value is still empty and
			// the definition is not shown by default, or when the value was removed. For example,
			// the placeholder of a field with IsDefaultShown false is hidden until a value is
			// typed into it.
			if (
				!((userField.Item1.IsDefaultShown)
				|| !string.IsNullOrEmpty(userField.Item2?.UserFieldValue?.Value)
				|| !(userField.Item2?.HadEmptyValue ?? false))
				|| userField.Item2?.Removed == true
			)
			{
				attributes = CollectionHelper.Combine(attributes, new[]
				{
					new UIBrowsableAttribute(false)
				});
			}

			// The second member reports CanWrite and counts as writable when no provider is set,
			// whereas the commands treat a missing provider as not allowed.
			return new ValueTuple<IDataMemberDescriptor, IDataMemberDescriptor>
			(
				new DelegateDataMemberDescriptor(GetType(), typeof(T), instanceId, getter, setterAction, CollectionHelper.Combine(attributes, new[]
					{
						new UILabelAttribute
						{
							Text = userField.Item1.Name,
						},
					}).ToList()),
				new DelegateDataMemberDescriptor(GetType(), typeof(bool), instanceId + "CanWrite", x => CanWrite?.Invoke() ?? true, null)
			);
		}

		/// <summary>Drops the built model description, so that the next view is built from the current values and commands.</summary>
		private void ResetCache()
		{
			_builder = null;
			_descriptor = null;
		}

		/// <summary>
		/// Unlike ResetCache, this also tells bound views that all properties changed.
		/// </summary>
		private void RebuildView()
		{
			_builder = null;
			_descriptor = null;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
		}

		private void CallSetterAction()
		{
			// In Selected edit mode only values marked Edited are passed; otherwise all values are
			// passed, including removed ones with a null value.
			var values = m_values.Values.SelectMany(t => t.Where(v => _editMode != UserFieldsEditMode.Selected || v.Edited).Select(x => x.UserFieldValue)).ToList();
			m_setterAction?.Invoke(values);
		}



		/// <summary>
		/// Gives the stored string for a new value: false for acceptance fields, the default
		/// DateTime for date fields, and an empty string for every other type.
		/// </summary>
		private string Default(PoleUzytkownikaTyp type)
		{
			object value = null;
			if (type == PoleUzytkownikaTyp.AKCEPTACJA)
			{
				value = false;
			}
			else if (type.In(PoleUzytkownikaTyp.Data, PoleUzytkownikaTyp.DataCzas))
			{
				value = default(DateTime);
			}
			else
			{
				return "";
			}
			return DataHelper.ToString(value);
		}
	}
}
