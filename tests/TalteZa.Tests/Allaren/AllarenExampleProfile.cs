using System;
using TalteZa.Tests.App.Jobs;

namespace TalteZa.Tests.Allaren
{
    /// <summary>The example profile of the app jobs (<see cref="ExampleProfile"/>) on an app platform the Allaren view models can read
    /// (VendoAppPlatform.Current): another test may have left a platform of its own.</summary>
    internal sealed class AllarenExampleProfile : IDisposable
    {
        private readonly ExampleProfile m_profile;

        public AllarenExampleProfile()
        {
            if (!(VendoAppPlatformCore.Current is VendoAppPlatform))
                VendoAppPlatformCore.Initialize(new TestAppPlatform());
            m_profile = new ExampleProfile();
        }

        public void Dispose() => m_profile.Dispose();
    }
}
