// The app keeps its platform, profile and database in statics (VendoAppPlatformCore.Current, ProfileManager.Instance,
// DbManager.LinkProviderFactory): the test classes that set them must not run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
