using System;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The hours of an event's work (DurationsVM: worked / planned): the typed text is taken when the field is left, as whole hours
    // or hours and minutes, and shown back as "Hh MM"; what cannot be read leaves the value as it was.
    public class CrmEventTests
    {
        private static string Enter(DurationVM vm, string text)
        {
            vm.Text = text;
            vm.ActiveMemberName = "Description"; // the user moves to another field
            return vm.Text;
        }

        [Fact]
        public void Duration_text_is_read_as_hours_and_minutes()
        {
            var value = TimeSpan.FromMinutes(90);
            var vm = new DurationVM(() => value, x => value = x);
            Assert.Equal("1h 30", vm.Text);

            Assert.Equal("2h 05", Enter(vm, "2h 5m"));
            Assert.Equal(new TimeSpan(2, 5, 0), value);

            Assert.Equal("3h 00", Enter(vm, "3"));
            Assert.Equal(TimeSpan.FromHours(3), value);

            Assert.Equal("1h 59", Enter(vm, "1 h 75 min"));
            Assert.Equal(new TimeSpan(1, 59, 0), value);
        }

        [Fact]
        public void Duration_text_that_cannot_be_read_leaves_the_value()
        {
            var value = TimeSpan.FromMinutes(45);
            var vm = new DurationVM(() => value, x => value = x);

            Assert.Equal("0h 45", Enter(vm, "h30"));
            Assert.Equal("0h 45", Enter(vm, "pół godziny"));
            Assert.Equal(TimeSpan.FromMinutes(45), value);
        }
    }
}
