/*
 * Settings read by HubbleService.Initialize; each property maps to one native initialization
 * argument.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    public interface IHubbleConfiguration
    {
        string AppIdentifier { get; }
        string ApiKey { get; }
        string EnvironmentId { get; }
        string BuildNumber { get; }
        string DisplayVersion { get; }
        string ClientId { get; }
    }
}
