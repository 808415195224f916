using System;

namespace GoogleMobileAds.Api
{
    // The event args for a FailedToLoad event.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// The load error message.
        public string Message {get; set;}
    }
}
