/*
 * Builds a service from a fixed configuration and initializes it, then sets the session, identity
 * and attributes. It then tracks a plain feature and one with metrics, blocking on each Track task
 * before Main returns.
 */
namespace VALNEVIK.Hubble.SDK.Example
{
    using VALNEVIK.Hubble.SDK.Factories;
    using VALNEVIK.Hubble.SDK.Models;

    class Program
    {
        static void Main()
        {
            var configuration = new HubbleConfiguration("example-app", "example-api-key", "development", "1.0.0.42", "1.0", "example-client");
            var hubble = new HubbleFactory(configuration).GetHubbleService();

            // This must come first. Before Initialize the service passes nothing to the core and
            // Track returns null, so the .Wait() calls below would throw a NullReferenceException.
            hubble.Initialize();
            hubble.SetSessionId("session-1");
            hubble.SetIdentityToken("identity-token-1");
            hubble.SetAttributes(new Attributes(new Metric("language", "en"), new Metric("theme", "dark")));
            hubble.Track(new TrackableFeature("open-document", "main-menu")).Wait();
            hubble.Track(new Trackable("export", "toolbar", new Metric("pages", 12), new Metric("format", "pdf"))).Wait();
        }
    }
}
