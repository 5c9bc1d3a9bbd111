using System;
using FenraNix.UI;
using Xunit;

namespace TalteZa.Tests.UI
{
    // UICommandStatus: what a command's status tells the view (run it, show it, ask first, or why not).
    public class CommandStatusTests
    {
        [Fact]
        public void CreateAbsolute_HidesWhatIsUnavailable()
        {
            Assert.Same(UICommandStatus.Available, UICommandStatus.CreateAbsolute(true));
            Assert.Same(UICommandStatus.UnavailableHidden, UICommandStatus.CreateAbsolute(false));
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
