namespace VALNEVIK.Hubble.SDK.Services
{
    using Models;
    using System.Threading.Tasks;

    /// <summary>
    /// Public entry point for tracking; Initialize must succeed before the other calls take effect.
    /// </summary>
    public interface IHubbleService
    {
        void Initialize();
        void SetSessionId(string sessionId);
        void SetIdentityToken(string identityToken);
        void SetAttributes(IAttributes attributes);
        Task Track(IFeature feature);
    }
}
