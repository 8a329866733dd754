using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Event args passed in the AdFailedToLoadEventHandler of an Ad.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string Message { get; set; }
    }
}
