/*
 * Boundary between HubbleService and the native exports. HubbleCoreWrapper implements it by direct
 * forwarding, and the service depends only on this interface. Each method returns a uint; the
 * result of initialization is the handle that every other method takes as its first argument.
 */
namespace VALNEVIK.Hubble.SDK.Wrappers
{
    using System;

    internal interface IHubbleCoreWrapper
    {
        /// <summary>
        /// Arguments marked nullable may be null; HubbleService passes null for exactly those
        /// three.
        /// </summary>
        uint HubbleInitializeW(
            String aAppIdentifier,
            String aApiKey,
            String aEnvironmentIdentifier,
            String aCacheFilePath,//Nullable
            String aAppBuildVersion,
            String aAppDisplayVersion,
            String aClientIdentifier,
            String aUserClassification,//Nullable
            String aUserIdentifier//Nullable
        );

        /// <summary>
        /// Ends use of a handle obtained from HubbleInitializeW.
        /// </summary>
        uint HubbleFinalizeW(
            uint aHubbleHandle
        );

        uint HubbleTrackW(
            uint aHubbleHandle,
            String featureId,
            String featureRef
        );

        /// <summary>
        /// eventData is a JSON string; for a Trackable it has the form {"eventData":[...]}.
        /// </summary>
        uint HubbleTrackMetricW(
            uint aHubbleHandle,
            String featureId,
            String featureRef,
            String eventData//Nullable
        );

        uint HubbleTrackStrMetricW(
            uint aHubbleHandle,
            String featureId,
            String featureRef,
            String primaryMetricName,
            String primaryMetricValue,
            String eventData//Nullable
        );

        /// <summary>
        /// The parameter is an int, so a C# bool must be converted before the call.
        /// </summary>
        uint HubbleTrackBoolMetricW(
            uint aHubbleHandle,
            String featureId,
            String featureRef,
            String primaryMetricName,
            int primaryMetricValue,
            String eventData//Nullable
        );

        uint HubbleTrackNumMetricW(
            uint aHubbleHandle,
            String featureId,
            String featureRef,
            String primaryMetricName,
            double primaryMetricValue,
            String eventData//Nullable
        );
        
        /// <summary>
        /// attributes is a JSON object of string values, as built by HubbleService.
        /// </summary>
        uint HubbleSetCustomAttributesW(
            uint aHubbleHandle,
            String attributes//Nullable
        );

        uint HubbleSetSessionIdW(
            uint aHubbleHandle,
            String sessionId//Nullable
        );

        uint HubbleSetIdentityTokenW(
            uint aHubbleHandle,
            String identityToken//Nullable
        );
    }
}
