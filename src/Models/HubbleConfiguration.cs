/*
 * Immutable holder for the settings HubbleService passes to native initialization. Values are
 * taken as given with no checks, so null or empty strings reach the native call unchanged.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    public class HubbleConfiguration : IHubbleConfiguration
    {
        public string AppIdentifier { get; private set; }
        public string ApiKey { get; private set; }
        public string EnvironmentId { get; private set; }
        public string BuildNumber { get; private set; }
        public string DisplayVersion { get; private set; }
        public string ClientId { get; private set; }

        /// <summary>
        /// Argument order matters here: all six parameters are strings, so swapped arguments still
        /// compile but send the wrong values.
        /// </summary>
        public HubbleConfiguration(string appIdentifier, string apiKey, string environmentId, string buildNumber, string displayVersion, string clientId)
        {
            AppIdentifier = appIdentifier;
            ApiKey = apiKey;
            EnvironmentId = environmentId;
            BuildNumber = buildNumber;
            DisplayVersion = displayVersion;
            ClientId = clientId;
        }
    }
}
