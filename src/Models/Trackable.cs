/*
 * A feature with metrics, plus its JSON form. Opt-in serialization emits only eventData, so the id
 * and reference travel as separate native arguments.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class Trackable : ITrackable
    {
        public string FeatureId { get; private set; }
        public string Reference { get; private set; }
        [JsonProperty("eventData")]
        public Metric[] Metrics
        {
            get { return _metrics; }
        }

        private readonly Metric[] _metrics;

        public Trackable(string featureId, string reference, params Metric[] metrics)
        {
            FeatureId = featureId;
            Reference = reference;
            _metrics = metrics;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class Metric
    {
        [JsonProperty("metricId")]
        public readonly string Id;
        [JsonProperty("metricValue", NullValueHandling = NullValueHandling.Ignore)]
        public readonly object Value;

        public Metric(string id, object value)
        {
            Id = id;
            Value = value;
        }
    }
}
