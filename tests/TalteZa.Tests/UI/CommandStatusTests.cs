using System;
using FenraNix.UI;
using Xunit;

namespace TalteZa.Tests.UI
{
    // UICommandStatus: what a command's status tells the view (run it, show it, ask first, or why not).
    public class CommandStatusTests
    {
        [Theory]
        [InlineData(true, true, true, true)]
        [InlineData(true, false, true, false)]
        [InlineData(false, true, false, true)]
        [InlineData(false, false, false, false)]
        public void Create_MapsAvailabilityAndVisibility(bool available, bool visible, bool expectedAvailable, bool expectedVisible)
        {
            var status = UICommandStatus.Create(available, visible);

            Assert.Equal(expectedAvailable, status.Available);
            Assert.Equal(expectedVisible, status.Visible);
            Assert.Null(status.UnavailableReason);
        }

        [Fact]
        public void CreateAbsolute_HidesWhatIsUnavailable()
        {
            Assert.Same(UICommandStatus.Available, UICommandStatus.CreateAbsolute(true));
            Assert.Same(UICommandStatus.UnavailableHidden, UICommandStatus.CreateAbsolute(false));
        }

        [Fact]
        public void Unavailable_CarriesReasonAndSolution()
        {
            var shown = UICommandStatus.CreateUnavailable("No rows selected", "Select a row");
            var hidden = UICommandStatus.CreateUnavailableHidden("Read-only profile");

            Assert.False(shown.Available);
            Assert.True(shown.Visible);
            Assert.Equal("No rows selected", shown.UnavailableReason);
            Assert.Equal("Select a row", shown.UnavailableHelp);
            Assert.False(hidden.Available);
            Assert.False(hidden.Visible);
            Assert.Equal("Read-only profile", hidden.UnavailableReason);
        }

        [Fact]
        public void Prompt_IsAvailableWithItsQuestion()
        {
            var status = UICommandStatus.CreatePrompt("Delete the order?");

            Assert.True(status.Available);
            Assert.Equal("Delete the order?", status.ExecutePromptMessage);
        }

        [Fact]
        public void ReasonAndPrompt_MustNotBeEmpty()
        {
            Assert.ThrowsAny<ArgumentException>(() => UICommandStatus.CreateUnavailable(""));
            Assert.ThrowsAny<ArgumentException>(() => UICommandStatus.CreateUnavailableHidden(null));
            Assert.ThrowsAny<ArgumentException>(() => UICommandStatus.CreatePrompt(""));
        }
    }
}
