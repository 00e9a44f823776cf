/*
 * Error codes and the exception that carries one. The message is the code name, a colon and the
 * text, e.g. "FailedToInitialize: boom".
 */
namespace VALNEVIK.Hubble.SDK.ErrorHandlers
{
    using System;

    public enum HubbleWrapperExceptionCodes
    {
        FailedToInitialize,
        FailedToTrackFeature,
    }

    public class HubbleWrapperException : Exception
    {
        public HubbleWrapperException(HubbleWrapperExceptionCodes code, string message) : base(code + ": " + message)
        {
        }
    }
}
