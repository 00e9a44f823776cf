/*
 * Abstraction that callers use to get the tracking service without constructing it.
 */
namespace VALNEVIK.Hubble.SDK.Factories
{
    using VALNEVIK.Hubble.SDK.Services;

    public interface IHubbleFactory
    {
        IHubbleService GetHubbleService();
    }
}
