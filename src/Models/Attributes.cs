namespace VALNEVIK.Hubble.SDK.Models
{
    using System.Collections.Generic;

    public class Attributes : IAttributes
    {
        public Dictionary<string, string> AttributeDictionary { get; private set;}

        public Attributes(params Metric[] metrics)
        {
            AttributeDictionary = new Dictionary<string, string>();
            foreach (var metric in metrics)
            {
                AttributeDictionary.Add(metric.Id, (string)metric.Value);
            }
        }
    }
}
