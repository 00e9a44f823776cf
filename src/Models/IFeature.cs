/*
 * Identifies a tracked event by feature id and reference, which are both passed to native
 * tracking.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    public interface IFeature
    {
        string FeatureId { get; }
        string Reference { get; }
    }
}
