/*
 * A feature without metrics. HubbleService tracks it with the plain call, which carries only the
 * id and reference.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    public class TrackableFeature : IFeature
    {
        public string FeatureId { get; private set; }
        public string Reference { get; private set; }

        public TrackableFeature(string featureId, string reference)
        {
            FeatureId = featureId;
            Reference = reference;
        }
    }
}
