/*
 * Resolves view models through TestPlatform, a UIPlatform subclass that reports itself as mobile
 * and exposes the protected model and view-model builders; the tests then inspect the resolved
 * elements. ReportVM adds a command in code on top of its default command manager, and
 * UserFieldsVM supplies its own member list through a descriptor it builds. FilterVM sets a lookup
 * naming a plain list beside one naming an IItemLookup member. ComponentModelTests and
 * ViewBuilderTests reuse TestPlatform for their own resolving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.UI;
using ELMEVEX.UI.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;
using Xunit;

namespace TalteZa.Tests.UI
{
    /// <summary>
    /// The older API the app still uses on the newer core: commands registered in code (ICustomUICommandManagerProvider,
    /// UIDelegateCommand), lookups naming a data source, and date ranges stored as code strings.
    /// </summary>
    public class OlderApiTests
    {
        public class ReportVM : ICustomUICommandManagerProvider
        {
            /// <summary>
            /// Public fields the Print command works on: Printed counts its runs, and CanPrint is
            /// its can-execute condition.
            /// </summary>
            public int Printed;
            public bool CanPrint;

            public IUICommandManager GetUICommandManager(Type modelType)
            {
                // Starts from the default manager for this model type, so Print is registered in
                // addition to whatever the default provides.
                var manager = UICommandManagerProvider.GetDefaultUICommandManager(this, modelType);
                // Both lambdas receive the command's owner, which is why the test sets Owner
                // before checking Status or calling Execute. IsPrimary carries through to the
                // resolved menu element.
                manager.RegisterCommand(new UIDelegateCommand<ReportVM>("Print", "Drukuj", x => x.Printed++, x => x.CanPrint) { IsPrimary = true });
                return manager;
            }
        }

        public class ItemsLookup : IItemLookup
        {
            /// <summary>
            /// Hands the keys back as the items themselves.
            /// </summary>
            public IList<object> Lookup(IList<object> keys) => keys.ToList();
        }

        public class FilterVM
        {
            public List<string> Kinds { get; } = new List<string> { "A" };
            public ItemsLookup KindLookup { get; } = new ItemsLookup();

            [UIString]
            public string Name { get; set; }
            /// <summary>
            /// Kinds is a plain list, so Kind is expected to get no ItemLookupMember. OtherKind
            /// names an IItemLookup member, and that member becomes its ItemLookupMember.
            /// </summary>
            [UILookup(nameof(Kinds), DataSourceSelectedItemMember = "FocusedItem")]
            public string Kind { get; set; }
            [UILookup(nameof(KindLookup))]
            public string OtherKind { get; set; }
        }

        public class UserFieldsVM : IUICustomModelDescriptorProvider
        {
            public string Value { get; set; } = "x";

            public IUIModelDescriptor CreateModelDescriptor()
            {
                var builder = new UIModelDescriptorBuilder(GetType());
                // Field1 exists only in this descriptor: it reads and writes Value through
                // delegates, and the UIString attribute is given here. Value itself is expected
                // not to appear.
                builder.Members.Add(DelegatePropertyDescriptor.Create<UserFieldsVM, string>("Field1", x => x.Value, (x, v) => x.Value = v, new Attribute[] { new UIStringAttribute() }));
                return builder.Create();
            }
        }

        internal sealed class TestPlatform : UIPlatform
        {
            /// <summary>
            /// Returns null for the app context, control manager, control factory and message
            /// handler. The tests use this platform only to resolve models, not to create controls.
            /// </summary>
            public override UIPlatformKind Kind => UIPlatformKind.Mobile;
            public override string SystemName => "test";
            public override string Name => "Test";

            protected override UIAppContext GetCurrentAppContext(bool forPost) => null;
            protected override ControlManager CreateControlManager() => null;
            protected override ControlFactory CreateControlFactory() => null;
            protected override IMessageHandler CreateDefaultMessageHandler() => null;

            /// <summary>
            /// Wraps the view model in a UIModelContext and resolves its descriptor before
            /// building. With no settings, a default settings object is used; ViewBuilderTests
            /// passes its own to set ListItem.
            /// </summary>
            public UIModel ResolveModel(object viewModel, FenraNix.UI.Design.UIViewModelResolverSettings settings = null)
                => CreateModelCore(ModelDescriptorResolver.Create(new UIModelContext(viewModel)), settings ?? new FenraNix.UI.Design.UIViewModelResolverSettings());
            public FenraNix.UI.Design.ViewModels.UIWindowModel ResolveViewModel(UIModel model)
                => CreateViewModelCore(model, new FenraNix.UI.Design.UIViewModelResolverSettings());
        }

        /// <summary>
        /// One platform instance is shared by every test here, while each test resolves a fresh
        /// view model.
        /// </summary>
        private static readonly TestPlatform s_platform = new TestPlatform();

        [Fact]
        public void RegisteredDelegateCommand_ResolvesIntoTheModelAndRunsOnIt()
        {
            var vm = new ReportVM();
            var element = s_platform.ResolveModel(vm).MenuElements.OfType<UIElementCommand>().Single(x => x.Name == "Print");
            var command = (UIDelegateCommand<ReportVM>)element.Command;
            // The resolved command isn't tied to vm until Owner is set; from then on its condition
            // and action read and change vm.
            command.Owner = vm;

            Assert.True(element.IsPrimary);
            Assert.Equal("Drukuj", command.Caption);
            // CanPrint is still false, so the status is unavailable and Execute is expected to
            // throw. Once CanPrint is true, one Execute brings Printed from 0 to 1.
            Assert.False(command.Status.Available);
            Assert.Throws<InvalidOperationException>(() => command.Execute());

            vm.CanPrint = true;
            command.Execute();
            Assert.Equal(1, vm.Printed);
        }

        [Fact]
        public void CustomModelDescriptor_ShowsTheMembersItLists()
        {
            var properties = s_platform.ResolveModel(new UserFieldsVM()).ViewElements.OfType<UIProperty>().Select(x => x.Name).ToArray();

            Assert.Equal(new[] { "Field1" }, properties);
        }

        [Fact]
        public void Lookup_NamingADataSource_IsNotBoundAsItemLookup()
        {
            var model = s_platform.ResolveModel(new FilterVM());
            var kind = (LookupControlSettings)model.ViewElements.OfType<UIProperty>().Single(x => x.Name == nameof(FilterVM.Kind)).Control;
            var otherKind = (LookupControlSettings)model.ViewElements.OfType<UIProperty>().Single(x => x.Name == nameof(FilterVM.OtherKind)).Control;

            // A lookup that names a data source leaves ItemLookupMember null; the IItemLookup
            // member is bound by its name.
            Assert.Null(kind.ItemLookupMember);
            Assert.Equal(nameof(FilterVM.KindLookup), otherKind.ItemLookupMember.Name);
        }
    }
}
