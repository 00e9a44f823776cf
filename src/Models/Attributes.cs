/*
 * Turns metrics into string-valued attributes keyed by metric id.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public class Attributes : IAttributes
    {
        public Dictionary<string, string> AttributeDictionary { get; private set;}

        public Attributes(params Metric[] metrics)
        {
            AttributeDictionary = new Dictionary<string, string>();
            foreach (var metric in metrics)
            {
                // A duplicate or null id makes Add throw. A null value stays null. Other values
                // are converted with the invariant culture, so 1.5 becomes "1.5" in any locale.
                AttributeDictionary.Add(metric.Id, metric.Value == null ? null : Convert.ToString(metric.Value, CultureInfo.InvariantCulture));
            }
        }
    }
}
