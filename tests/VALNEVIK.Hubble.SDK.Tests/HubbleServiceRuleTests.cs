namespace VALNEVIK.Hubble.SDK.Tests
{
    using System;
    using System.Threading.Tasks;
    using VALNEVIK.Hubble.SDK.ErrorHandlers;
    using VALNEVIK.Hubble.SDK.Models;
    using VALNEVIK.Hubble.SDK.Services;
    using VALNEVIK.Hubble.SDK.Wrappers;
    using Xunit;

    public class HubbleServiceRuleTests
    {
        private static readonly HubbleConfiguration Configuration = new HubbleConfiguration("app", "api-key", "staging", "1.2.3.4", "1.2", "client-7");

        [Fact]
        public void BeforeInitializeNothingReachesTheCoreAndTrackReturnsNull()
        {
            var core = new ThrowingCore(false);
            var service = new HubbleService(core, Configuration);

            service.SetSessionId("session");
            service.SetIdentityToken("token");
            service.SetAttributes(new Attributes(new Metric("language", "en")));

            // Track gives null here, not a task, so awaiting it would throw.
            Assert.Null(service.Track(new TrackableFeature("feature", "reference")));
            // Zero shows the setters and Track stopped before the core, since any call there would
            // have been counted.
            Assert.Equal(0, core.Calls);
        }

        [Fact]
        public async Task NullFeatureOrAttributesReachNothing()
        {
            var core = new ThrowingCore(false);
            var service = new HubbleService(core, Configuration);
            service.Initialize();

            // A null here must be dropped by the service, since any core call would throw and
            // raise the count.
            service.SetAttributes(null);
            await service.Track(null);

            // The single call is Initialize.
            Assert.Equal(1, core.Calls);
        }

        [Fact]
        public void CoreThatFailsOnInitializeGivesHubbleWrapperException()
        {
            var service = new HubbleService(new ThrowingCore(true), Configuration);

            // With failInitialize true, Fail counts the call and throws InvalidOperationException,
            // which the service must wrap.
            var exception = Assert.Throws<HubbleWrapperException>(() => service.Initialize());

            // The message is the failure name, a colon and a space, then the core's own message.
            Assert.Equal("FailedToInitialize: core failed", exception.Message);
        }

        [Fact]
        public async Task CoreThatFailsAfterInitializeIsSwallowed()
        {
            var core = new ThrowingCore(false);
            var service = new HubbleService(core, Configuration);
            service.Initialize();

            service.SetSessionId("session");
            service.SetIdentityToken("token");
            service.SetAttributes(new Attributes(new Metric("language", "en")));
            await service.Track(new TrackableFeature("feature", "reference"));
            await service.Track(new Trackable("feature", "reference", new Metric("pages", 12)));

            // Six is one successful Initialize plus five calls that each threw. The test still
            // finishes, so the service swallowed every one, and each Track still returned a task
            // that could be awaited.
            Assert.Equal(6, core.Calls);
        }

        /// <summary>
        /// A core that counts its calls and throws on each, but on HubbleInitializeW when told to succeed there.
        /// </summary>
        private class ThrowingCore : IHubbleCoreWrapper
        {
            /// <summary>
            /// Set once in the constructor and fixed after that; it decides whether
            /// HubbleInitializeW succeeds or fails.
            /// </summary>
            private readonly bool _failInitialize;

            /// <summary>
            /// Counts attempted calls, failed or not.
            /// </summary>
            public int Calls { get; private set; }

            public ThrowingCore(bool failInitialize)
            {
                _failInitialize = failInitialize;
            }

            public uint HubbleInitializeW(string aAppIdentifier, string aApiKey, string aEnvironmentIdentifier, string aCacheFilePath, string aAppBuildVersion, string aAppDisplayVersion, string aClientIdentifier, string aUserClassification, string aUserIdentifier)
            {
                if (_failInitialize)
                {
                    return Fail();
                }

                // A failing initialize is counted inside Fail, so either path adds exactly one.
                Calls++;
                // This value is the handle the service receives from a successful initialize.
                return 1;
            }

            public uint HubbleFinalizeW(uint aHubbleHandle)
            {
                return Fail();
            }

            public uint HubbleTrackW(uint aHubbleHandle, string featureId, string featureRef)
            {
                return Fail();
            }

            public uint HubbleTrackMetricW(uint aHubbleHandle, string featureId, string featureRef, string eventData)
            {
                return Fail();
            }

            public uint HubbleTrackStrMetricW(uint aHubbleHandle, string featureId, string featureRef, string primaryMetricName, string primaryMetricValue, string eventData)
            {
                return Fail();
            }

            public uint HubbleTrackBoolMetricW(uint aHubbleHandle, string featureId, string featureRef, string primaryMetricName, int primaryMetricValue, string eventData)
            {
                return Fail();
            }

            public uint HubbleTrackNumMetricW(uint aHubbleHandle, string featureId, string featureRef, string primaryMetricName, double primaryMetricValue, string eventData)
            {
                return Fail();
            }

            public uint HubbleSetCustomAttributesW(uint aHubbleHandle, string attributes)
            {
                return Fail();
            }

            public uint HubbleSetSessionIdW(uint aHubbleHandle, string sessionId)
            {
                return Fail();
            }

            public uint HubbleSetIdentityTokenW(uint aHubbleHandle, string identityToken)
            {
                return Fail();
            }

            private uint Fail()
            {
                // Counting happens before the throw, so a failed call still shows in Calls; the
                // tests above rely on that.
                Calls++;
                throw new InvalidOperationException("core failed");
            }
        }
    }
}
