/*
 * Builds a data state for sample models with DataStateValidator.ValidateObject and a fresh
 * DataStateBuilder, then reads the created state's type, entries and children. A failing attribute
 * shows up as a member-state child named after its property. A rule from the model's own Validate
 * adds an entry to the root, and a failing list item is nested under its member's state. One Order
 * type carries every case, so each test sets only the members its case needs.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Xunit;

namespace TalteZa.Tests.UI
{
    // DataStateValidator: validation attributes, hidden members, nested items and IValidatable build one data state.
    public class DataStateValidationTests
    {
        private sealed class ShortTextAttribute : UIValidationAttribute
        {
            /// <summary>
            /// Values that aren't strings, null among them, pass; only a string longer than five
            /// characters fails. "far too long" has 12 characters, so it fails, and a null Note
            /// does not.
            /// </summary>
            public override bool IsValid(object value) => value is not string text || text.Length <= 5;
        }

        public class Line
        {
            [Range(1, 100)]
            public int Quantity { get; set; }
        }

        public class Order : IValidatable
        {
            [Required]
            public string Client { get; set; }

            /// <summary>
            /// Required, yet with DiscountCanRead false the tests expect no Discount entry even
            /// when it is null. Setting it true, as HiddenMember does, brings the entry in.
            /// </summary>
            [Required]
            public string Discount { get; set; }
            public bool DiscountCanRead { get; set; }

            /// <summary>
            /// InvalidState turns this attribute's failure into a Warning on the Note member
            /// instead of an Error.
            /// </summary>
            [ShortText(InvalidState = DataStateType.Warning)]
            public string Note { get; set; }

            /// <summary>
            /// Lines' items are validated under the Lines member state. Only a failing item gets an
            /// item state: with quantities 3 and 0, exactly one item state appears, for the 0 line.
            /// </summary>
            [UIRecursiveValidation]
            public List<Line> Lines { get; set; } = new List<Line>();

            public bool Closed { get; set; }

            /// <summary>
            /// The rule's entry goes to the root state's Entries, not to a member. That is why
            /// StateOfAttribute finds it with state.Entries.Single().
            /// </summary>
            public void Validate(DataStateBuilder builder)
            {
                if (Closed)
                    builder.Add(DataStateType.Error, "The order is closed.");
            }
        }

        /// <summary>
        /// A new builder per call keeps each test's entries apart. Create runs only after
        /// ValidateObject has added everything.
        /// </summary>
        private static IDataState Validate(object model)
        {
            var builder = new DataStateBuilder();
            DataStateValidator.ValidateObject(builder, model);
            return builder.Create();
        }

        [Fact]
        public void ValidModel_HasNoEntries()
        {
            var state = Validate(new Order { Client = "ACME", Lines = { new Line { Quantity = 2 } } });

            Assert.Equal(DataStateType.None, state.Type);
            Assert.Empty(state.Entries);
            Assert.Empty(state.Children);
        }

        [Fact]
        public void MissingValue_IsAnErrorOfItsMember()
        {
            var state = Validate(new Order());

            Assert.Equal(DataStateType.Error, state.Type);
            // Client and Discount are both null, but Single expects one member state: Discount
            // counts as hidden.
            var member = Assert.Single(state.Children.OfType<IDataMemberState>());
            Assert.Equal(nameof(Order.Client), member.MemberName);
            Assert.Equal(DataStateType.Error, member.Entries.Single().Type);
        }

        [Fact]
        public void HiddenMember_IsValidatedOnlyWhenShown()
        {
            var shown = Validate(new Order { Client = "ACME", DiscountCanRead = true });

            Assert.Contains(shown.Children.OfType<IDataMemberState>(), x => x.MemberName == nameof(Order.Discount));
        }

        [Fact]
        public void StateOfAttribute_AndRuleOfModel_AreKept()
        {
            var state = Validate(new Order { Client = "ACME", Note = "far too long", Closed = true });

            var note = state.Children.OfType<IDataMemberState>().Single(x => x.MemberName == nameof(Order.Note));
            Assert.Equal(DataStateType.Warning, note.Type);
            Assert.Equal("The order is closed.", state.Entries.Single().Message);
            Assert.Equal(DataStateType.Error, state.Type);
        }

        [Fact]
        public void NestedItems_AreValidatedUnderTheirMember()
        {
            var line = new Line { Quantity = 0 };
            var state = Validate(new Order { Client = "ACME", Lines = { new Line { Quantity = 3 }, line } });

            var lines = state.Children.OfType<IDataMemberState>().Single(x => x.MemberName == nameof(Order.Lines));
            var item = Assert.Single(lines.Children.OfType<IDataItemState>());
            Assert.Same(line, item.Item);
            Assert.Equal(DataStateType.Error, state.Type);
            // The description is expected to name Quantity, whose failure sits two levels down:
            // the Lines member, then the item.
            Assert.Contains("Quantity", DataState.GetDescription(state, DataStateType.Error, true));
        }
    }
}
