/*
 * Exposes the metric list that a trackable feature sends along with its event.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    public interface IMetrics
    {
        Metric[] Metrics { get; }
    }
}
