/*
 * A feature with metrics. HubbleService routes these to metric tracking rather than plain
 * tracking.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    public interface ITrackable : IFeature, IMetrics
    {
    }
}
