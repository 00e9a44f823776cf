/*
 * Tracks features and session data through the native core once it is initialized. Initialize
 * stores the native handle, and every other public method does nothing while that handle is zero,
 * so Initialize must run first. Initialize wraps its failures in HubbleWrapperException. Every
 * other method swallows exceptions and ignores native return codes, so tracking never throws to
 * the caller.
 */
namespace VALNEVIK.Hubble.SDK.Services
{
    using ErrorHandlers;
    using Models;
    using Newtonsoft.Json;
    using System;
    using System.Threading.Tasks;
    using Wrappers;

    internal class HubbleService : IHubbleService
    {
        private readonly IHubbleCoreWrapper _hubbleCoreWrapper;
        private readonly IHubbleConfiguration _hubbleConfiguration;
        /// <summary>
        /// Zero until HubbleInitializeW returns a nonzero value. The type is unsigned, so the
        /// "&lt;= 0" checks below are true only for zero.
        /// </summary>
        private uint _hubbleHandle;

        public void SetIdentityToken(string identityToken)
        {
            if(_hubbleHandle <= 0)
            {
                return;
            }

            try
            {
                _hubbleCoreWrapper.HubbleSetIdentityTokenW(_hubbleHandle, identityToken);
            }
            catch
            {
                return;
            }
        }

        public void SetSessionId(string sessionId)
        {
            if (_hubbleHandle <= 0)
            {
                return;
            }

            try
            {
                _hubbleCoreWrapper.HubbleSetSessionIdW(_hubbleHandle, sessionId);
            }
            catch
            {
                return;
            }
        }

        public void SetAttributes(IAttributes attributes)
        {
            if (_hubbleHandle <= 0)
            {
                return;
            }

            InternalSetAttributes(attributes);
        }

        internal void InternalSetAttributes(IAttributes attributes)
        {
            if (attributes == null)
            {
                return;
            }

            try
            {
                // Produces a JSON object of string values, e.g. {"seats":"3"}; null values
                // serialize as null.
                var jsonString = JsonConvert.SerializeObject(attributes.AttributeDictionary);
                _hubbleCoreWrapper.HubbleSetCustomAttributesW(_hubbleHandle, jsonString);
            }
            catch
            {
                return;
            }
        }

        public Task Track(IFeature feature)
        {
            if (_hubbleHandle <= 0)
            {
                // Returns null, not a completed task, when uninitialized, so callers that await
                // must check the result first.
                return null;
            }

            // Runs on the thread pool. InternalTrack catches its own errors, so the task completes
            // normally even when tracking fails.
            return Task.Run(() => InternalTrack(feature));
        }

        internal void InternalTrack(IFeature feature)
        {
            if (feature == null)
            {
                return;
            }

            try
            {
                // ITrackable features send their serialized form as event data. For a Trackable
                // that is only the eventData array, e.g.
                // {"eventData":[{"metricId":"a","metricValue":2}]}.
                if (feature is ITrackable)
                {
                    var jsonString = JsonConvert.SerializeObject(feature);
                    _hubbleCoreWrapper.HubbleTrackMetricW(_hubbleHandle, feature.FeatureId, feature.Reference, jsonString);
                }
                else
                {
                    _hubbleCoreWrapper.HubbleTrackW(_hubbleHandle, feature.FeatureId, feature.Reference);
                }
            }
            catch
            {
                return;
            }
        }

        public HubbleService(IHubbleCoreWrapper hubbleCoreWrapper, IHubbleConfiguration hubbleConfiguration)
        {
            _hubbleCoreWrapper = hubbleCoreWrapper;
            _hubbleConfiguration = hubbleConfiguration;
        }

        public void Initialize()
        {
            // Once a nonzero handle exists, repeat calls return early. If native initialization
            // returned zero, a later call tries again.
            if (_hubbleHandle > 0)
            {
                return;
            }
            try
            {
                // The cache path, user classification and user identifier are passed as null.
                _hubbleHandle = _hubbleCoreWrapper.HubbleInitializeW(
                    _hubbleConfiguration.AppIdentifier,
                    _hubbleConfiguration.ApiKey,
                    _hubbleConfiguration.EnvironmentId,
                    null,
                    _hubbleConfiguration.BuildNumber,
                    _hubbleConfiguration.DisplayVersion,
                    _hubbleConfiguration.ClientId,
                    null,
                    null);
            }
            catch (Exception exc)
            {
                // Keeps only the inner message. A missing native DLL, for instance, surfaces here
                // with the code FailedToInitialize.
                throw new HubbleWrapperException(HubbleWrapperExceptionCodes.FailedToInitialize, exc.Message);
            }
        }

        /// <summary>
        /// Finalizer is used to close off any session opened.
        /// </summary>
        ~HubbleService()
        {
            if (_hubbleHandle <= 0)
            {
                return;
            }

            try
            {
                _hubbleCoreWrapper.HubbleFinalizeW(_hubbleHandle);
            }
            catch
            {
                // Swallowed because an exception escaping a finalizer would end the process.
                return;
            }
        }
    }
}
