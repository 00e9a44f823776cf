/*
 * Binds the native core library's wide-character exports through P/Invoke and exposes them through
 * explicit IHubbleCoreWrapper implementations. These forward arguments and return values
 * unchanged. Each import uses Unicode marshalling, so .NET strings go out as UTF-16, and the Cdecl
 * convention, which must match how the DLL exports them. The library is loaded on the first call.
 * A missing DLL raises DllNotFoundException and a missing export raises
 * EntryPointNotFoundException, at that call rather than at construction.
 */
namespace VALNEVIK.Hubble.SDK.Wrappers
{
    using System.Runtime.InteropServices;
    internal class HubbleCoreWrapper : IHubbleCoreWrapper
    {
        #region imports
        /// <summary>
        /// Returns the handle that every other export takes; HubbleService treats zero as a failed
        /// initialization. Null strings marshal as null pointers for the arguments marked nullable.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleInitializeW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleInitializeW
        (
            string aAppIdentifier,
            string aApiKey,
            string aEnvironmentIdentifier,
            string aCacheFilePath,//Nullable
            string aAppBuildVersion,
            string aAppDisplayVersion,
            string aClientIdentifier,
            string aUserClassification,//Nullable
            string aUserIdentifier//Nullable
        );

        /// <summary>
        /// Closes the session for a handle; it is called from HubbleService's finalizer.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleFinalizeW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleFinalizeW(
            uint aHubbleHandle
        );

        /// <summary>
        /// Records a feature event with only the id and reference; this is used for features that
        /// aren't ITrackable.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleTrackW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleTrackW(
            uint aHubbleHandle,
            string featureId,
            string featureRef
        );

        /// <summary>
        /// Records a feature together with a JSON event-data string; HubbleService passes the
        /// serialized ITrackable here.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleTrackMetricW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleTrackMetricW(
            uint aHubbleHandle,
            string featureId,
            string featureRef,
            string eventData//Nullable
        );

        /// <summary>
        /// Takes a primary metric as a name and a string value, plus optional JSON event data.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleTrackStrMetricW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleTrackStrMetricW(
            uint aHubbleHandle,           
            string featureId,
            string featureRef,          
            string primaryMetricName,
            string primaryMetricValue,
            string eventData//Nullable
        );

        /// <summary>
        /// Same shape, but the primary metric value is an int.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleTrackBoolMetricW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleTrackBoolMetricW(
            uint aHubbleHandle,
            string featureId,
            string featureRef,
            string primaryMetricName,
            int primaryMetricValue,
            string eventData//Nullable
        );

        /// <summary>
        /// Same shape, but the primary metric value is a double.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleTrackNumMetricW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleTrackNumMetricW(
            uint aHubbleHandle,
            string featureId,
            string featureRef,
            string primaryMetricName,
            double primaryMetricValue,
            string eventData//Nullable
        );

        /// <summary>
        /// Takes the attributes as a JSON object string; HubbleService sends the serialized
        /// attribute dictionary.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleSetCustomAttributesW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleSetCustomAttributesW(
            uint aHubbleHandle,
            string attributes//Nullable
        );

        /// <summary>
        /// Associates a session id with the handle; the parameter note allows null.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleSetSessionIdW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleSetSessionIdW(
            uint aHubbleHandle,
            string sessionId//Nullable
            );

        /// <summary>
        /// Sets an identity token on the handle; null is allowed here too.
        /// </summary>
        [DllImport("VALNEVIKHubbleCore32.dll", EntryPoint = "HubbleSetIdentityTokenW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint HubbleSetIdentityTokenW(
            uint aHubbleHandle,
            string identityToken//Nullable
        );
        #endregion

        #region wrapper methods
        /// <summary>
        /// Explicit implementations are reachable only through IHubbleCoreWrapper, which also keeps
        /// them from clashing with the private imports of the same name.
        /// </summary>
        uint IHubbleCoreWrapper.HubbleFinalizeW(uint aHubbleHandle)
        {
            // Returns the native status code unchanged; HubbleService ignores it.
            return HubbleFinalizeW(aHubbleHandle);
        }

        uint IHubbleCoreWrapper.HubbleTrackW(uint aHubbleHandle, string featureId, string featureRef)
        {
            return HubbleTrackW(aHubbleHandle, featureId, featureRef);
        }

        uint IHubbleCoreWrapper.HubbleTrackMetricW(uint aHubbleHandle, string featureId, string featureRef, string eventData)
        {
            // eventData is passed through as given, so a null string reaches the native side as a
            // null pointer.
            return HubbleTrackMetricW(aHubbleHandle, featureId, featureRef, eventData);
        }

        uint IHubbleCoreWrapper.HubbleTrackStrMetricW(uint aHubbleHandle, string featureId, string featureRef, string primaryMetricName, string primaryMetricValue, string eventData)
        {
            return HubbleTrackStrMetricW(aHubbleHandle, featureId, featureRef, primaryMetricName, primaryMetricValue, eventData);
        }

        uint IHubbleCoreWrapper.HubbleTrackBoolMetricW(uint aHubbleHandle, string featureId, string featureRef, string primaryMetricName, int primaryMetricValue, string eventData)
        {
            // The int is passed through unconverted; no bool mapping happens here.
            return HubbleTrackBoolMetricW(aHubbleHandle, featureId, featureRef, primaryMetricName, primaryMetricValue, eventData);
        }

        uint IHubbleCoreWrapper.HubbleTrackNumMetricW(uint aHubbleHandle, string featureId, string featureRef, string primaryMetricName, double primaryMetricValue, string eventData)
        {
            return HubbleTrackNumMetricW(aHubbleHandle, featureId, featureRef, primaryMetricName, primaryMetricValue, eventData);
        }
        
        uint IHubbleCoreWrapper.HubbleInitializeW(string aAppIdentifier, string aApiKey, string aEnvironmentIdentifier, string aCacheFilePath, string aAppBuildVersion, string aAppDisplayVersion, string aClientIdentifier, string aUserClassification, string aUserIdentifier)
        {
            // The nine strings are forwarded in declaration order. Because all of them are
            // strings, the compiler won't catch a transposition between the interface and the
            // import.
            return HubbleInitializeW(
                aAppIdentifier, 
                aApiKey, 
                aEnvironmentIdentifier,
                aCacheFilePath,
                aAppBuildVersion,
                aAppDisplayVersion,
                aClientIdentifier,
                aUserClassification,
                aUserIdentifier
                );
        }

        uint IHubbleCoreWrapper.HubbleSetCustomAttributesW(uint aHubbleHandle, string attributes)
        {
            // Forwards the JSON string; the import's note allows a null attributes string.
            return HubbleSetCustomAttributesW(aHubbleHandle, attributes);
        }

        uint IHubbleCoreWrapper.HubbleSetSessionIdW(uint aHubbleHandle, string sessionId)
        {
            return HubbleSetSessionIdW(aHubbleHandle, sessionId);
        }

        uint IHubbleCoreWrapper.HubbleSetIdentityTokenW(uint aHubbleHandle, string identityToken)
        {
            return HubbleSetIdentityTokenW(aHubbleHandle, identityToken);
        }
    #endregion
    }
}
