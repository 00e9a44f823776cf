/*
 * Source of the key/value map that HubbleService serializes to JSON as custom attributes.
 */
namespace VALNEVIK.Hubble.SDK.Models
{
    using System.Collections.Generic;

    public interface IAttributes
    {
        Dictionary<string, string> AttributeDictionary { get; }
    }
}
