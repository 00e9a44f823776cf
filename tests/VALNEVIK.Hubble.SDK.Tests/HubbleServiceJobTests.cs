namespace VALNEVIK.Hubble.SDK.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using VALNEVIK.Hubble.SDK.Factories;
    using VALNEVIK.Hubble.SDK.Models;
    using VALNEVIK.Hubble.SDK.Services;
    using VALNEVIK.Hubble.SDK.Wrappers;
    using Xunit;

    /// <summary>
    /// Each job as an application does it, through the real HubbleCoreWrapper and the stand-in core, whose log tells what reached it.
    /// </summary>
    public class HubbleServiceJobTests
    {
        /// <summary>
        /// This is shared by the tests that go through Service(), so all of them must find the
        /// handle of the one initialize logged for its Guid-based app identifier.
        /// </summary>
        private static readonly HubbleConfiguration Configuration = NewConfiguration();

        /// <summary>
        /// Runs once, before the class's first test, so the calls of all its tests pile up in one
        /// log.
        /// </summary>
        static HubbleServiceJobTests()
        {
            // Handles start again at 1 in each test run: the log keeps only this run's calls.
            File.Delete(LogPath());
        }

        [Fact]
        public void InitializeHandsTheConfigurationToTheCoreOnce()
        {
            Service().Initialize();

            // The six configured values land in their slots. The cache path and the last two
            // slots, which this configuration does not set, are expected as empty fields.
            AssertCoreGot("HubbleInitializeW", Configuration.AppIdentifier, "api-key", "staging", "", "1.2.3.4", "1.2", "client-7", "", "");
        }

        [Fact]
        public void SetSessionIdReachesTheCore()
        {
            // A fresh Guid means a matching line can only come from this call.
            var sessionId = Guid.NewGuid().ToString();

            Service().SetSessionId(sessionId);

            AssertCoreGot("HubbleSetSessionIdW", sessionId);
        }

        [Fact]
        public void SetIdentityTokenReachesTheCore()
        {
            var identityToken = Guid.NewGuid().ToString();

            Service().SetIdentityToken(identityToken);

            AssertCoreGot("HubbleSetIdentityTokenW", identityToken);
        }

        [Fact]
        public void SetAttributesReachesTheCoreAsJsonObject()
        {
            var user = Guid.NewGuid().ToString();

            Service().SetAttributes(new Attributes(new Metric("language", "en"), new Metric("user", user), new Metric("fontSize", 12)));

            // Metrics keep their order. The number 12 arrives as the string "12" in the attributes
            // object, unlike in event data below.
            AssertCoreGot("HubbleSetCustomAttributesW", "{\"language\":\"en\",\"user\":\"" + user + "\",\"fontSize\":\"12\"}");
        }

        [Fact]
        public async Task TrackOfFeatureReachesTheCore()
        {
            var featureId = Guid.NewGuid().ToString();

            await Service().Track(new TrackableFeature(featureId, "main-menu"));

            AssertCoreGot("HubbleTrackW", featureId, "main-menu");
        }

        [Fact]
        public async Task TrackOfTrackableReachesTheCoreWithEventData()
        {
            var featureId = Guid.NewGuid().ToString();

            await Service().Track(new Trackable(featureId, "toolbar", new Metric("pages", 12), new Metric("format", null)));

            // Here 12 stays a JSON number, and the metric with a null value keeps only its
            // metricId.
            AssertCoreGot("HubbleTrackMetricW", featureId, "toolbar", "{\"eventData\":[{\"metricId\":\"pages\",\"metricValue\":12},{\"metricId\":\"format\"}]}");
        }

        [Fact]
        public void FinalizerClosesTheSession()
        {
            // A separate configuration gives this session its own app identifier and so its own
            // initialize line and handle.
            var configuration = NewConfiguration();

            // The service is created and dropped inside a non-inlined method, so no local in this
            // frame keeps it alive. That lets GC.Collect reclaim it, and WaitForPendingFinalizers
            // holds the read until its finalizer has logged.
            InitializeAndDrop(configuration);
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.Contains("HubbleFinalizeW\t" + HandleOf(configuration), LogLines());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InitializeAndDrop(IHubbleConfiguration configuration)
        {
            new HubbleService(new HubbleCoreWrapper(), configuration).Initialize();
        }

        private static HubbleConfiguration NewConfiguration()
        {
            return new HubbleConfiguration("app-" + Guid.NewGuid(), "api-key", "staging", "1.2.3.4", "1.2", "client-7");
        }

        private static IHubbleService Service()
        {
            // Every test calls this with the same Configuration. Because HandleOf uses
            // Assert.Single, these repeated Initialize calls must log only one initialize line for
            // that app identifier, or all assertions fail.
            var service = new HubbleFactory(Configuration).GetHubbleService();
            service.Initialize();
            return service;
        }

        private static string LogPath()
        {
            var path = Environment.GetEnvironmentVariable("HUBBLE_CORE_LOG");
            // When HUBBLE_CORE_LOG is unset or empty, the log is hubble-core.log in the working
            // directory.
            return string.IsNullOrEmpty(path) ? "hubble-core.log" : path;
        }

        private static string[] LogLines()
        {
            return File.ReadAllLines(LogPath());
        }

        private static string HandleOf(IHubbleConfiguration configuration)
        {
            // Field 0 is the function, field 1 the handle, and field 2 the first argument, which
            // is the app identifier on an initialize line.
            return Assert.Single(LogLines().Select(line => line.Split('\t')), fields => fields[0] == "HubbleInitializeW" && fields[2] == configuration.AppIdentifier)[1];
        }

        private static void AssertCoreGot(string function, params string[] arguments)
        {
            // The expected text must equal a whole log line, with the handle placed between the
            // function name and the arguments.
            Assert.Contains(string.Join("\t", new[] { function, HandleOf(Configuration) }.Concat(arguments)), LogLines());
        }
    }
}
