// Stands in for Firebase.FirebaseOptions and its Builder (Xamarin.Firebase.Common).
namespace Firebase;

public sealed class FirebaseOptions : Java.Lang.Object
{
    public string ApplicationId { get; private set; }
    public string ApiKey { get; private set; }
    public string DatabaseUrl { get; private set; }
    public string GcmSenderId { get; private set; }
    public string StorageBucket { get; private set; }

    public sealed class Builder : Java.Lang.Object
    {
        private readonly FirebaseOptions _options = new();

        public Builder SetApplicationId(string applicationId) { _options.ApplicationId = applicationId; return this; }
        public Builder SetApiKey(string apiKey) { _options.ApiKey = apiKey; return this; }
        public Builder SetDatabaseUrl(string databaseUrl) { _options.DatabaseUrl = databaseUrl; return this; }
        public Builder SetGcmSenderId(string gcmSenderId) { _options.GcmSenderId = gcmSenderId; return this; }
        public Builder SetStorageBucket(string storageBucket) { _options.StorageBucket = storageBucket; return this; }
        /// <summary>
        /// This gives back the builder's own object, which later setters still change; Firebase
        /// builds a new one and requires an application id.
        /// </summary>
        public FirebaseOptions Build() => _options;
    }
}
