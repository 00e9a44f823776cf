/*
 * Hands out one shared service per process. Both lazies are static, so the core wrapper and the
 * service are created once, on the first GetHubbleService call, and every factory instance returns
 * that same object.
 */
using System;
using VALNEVIK.Hubble.SDK.Services;
using VALNEVIK.Hubble.SDK.Wrappers;

namespace VALNEVIK.Hubble.SDK.Factories
{
    using VALNEVIK.Hubble.SDK.Models;

    public class HubbleFactory : IHubbleFactory
    {
        /// <summary>
        /// This field is static and each constructor overwrites it, so the service is built with
        /// whichever configuration was stored last before it was first created.
        /// </summary>
        private static IHubbleConfiguration _hubbleConfiguration;
        public HubbleFactory(IHubbleConfiguration hubbleConfiguration)
        {
            _hubbleConfiguration = hubbleConfiguration;
        }

        public IHubbleService GetHubbleService()
        {
            return HubbleService.Value;
        }

        private static readonly Lazy<IHubbleService> HubbleService = new Lazy<IHubbleService>(() =>
        {
            return new HubbleService(HubbleCoreWrapper.Value, _hubbleConfiguration);
        });

        private static readonly Lazy<IHubbleCoreWrapper> HubbleCoreWrapper = new Lazy<IHubbleCoreWrapper>(() =>
        {
            return new HubbleCoreWrapper();
        });
    }
}
