using System;

namespace GoogleMobileAds.Api{
    /// <summary>
    /// Event args passed in the CustomNativeTemplateEventHandler of an CustomNativeTemplateAd.
    /// </summary>
	public class CustomNativeEventArgs: EventArgs
    {
        /// <summary>
        /// The custom native template ad that raised the event.
        /// </summary>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
