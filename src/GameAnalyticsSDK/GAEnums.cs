namespace GameAnalyticsSDK
{
    /// <summary>
    /// GAAdAction type
    /// </summary>
    public enum GAAdAction
    {
        /// <summary>
        /// Undefined (don't use)
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// An ad unit has been clicked
        /// </summary>
        Clicked = 1,
        /// <summary>
        /// An ad unit is has ben shown
        /// </summary>
        Show = 2,
        /// <summary>
        /// An ad production has failed being displayed
        /// </summary>
        FailedShow = 3,
        /// <summary>
        /// A reward has been given to the user
        /// </summary>
        RewardReceived = 4,
        /// <summary>
        /// Initial request for ad unit
        /// </summary>
        Request = 5,
        /// <summary>
        /// A request of an ad unit has succeeded
        /// </summary>
        Loaded = 6
    }

    /// <summary>
    /// GAAdError type
    /// </summary>
    public enum GAAdError
    {
        /// <summary>
        /// Undefined (don't use)
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Unknown error
        /// </summary>
        Unknown = 1,
        /// <summary>
        /// Connection issue
        /// </summary>
        Offline = 2,
        /// <summary>
        /// No inventory available
        /// </summary>
        NoFill = 3,
        /// <summary>
        /// Ad mob error
        /// </summary>
        InternalError = 4,
        /// <summary>
        /// Invalid ad request
        /// </summary>
        InvalidRequest = 5,
        /// <summary>
        /// Unable to cache ad production assets
        /// </summary>
        UnableToPrecache = 6
    }

    /// <summary>
    /// GAAdType type
    /// </summary>
    public enum GAAdType
    {
        /// <summary>
        /// Undefined (don't use)
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Video
        /// </summary>
        Video = 1,
        /// <summary>
        /// Rewarded Video
        /// </summary>
        RewardedVideo = 2,
        /// <summary>
        /// Playable
        /// </summary>
        Playable = 3,
        /// <summary>
        /// Interstitial
        /// </summary>
        Interstitial = 4,
        /// <summary>
        /// Offerwall
        /// </summary>
        OfferWall = 5,
        /// <summary>
        /// Banner
        /// </summary>
        Banner = 6,
        /// <summary>
        /// App Open
        /// </summary>
        AppOpen = 7
    }

    /// <summary>
    /// GAErrorSeverity type
    /// </summary>
    public enum GAErrorSeverity
    {
        /// <summary>
        /// Undefined (don't use)
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Debug
        /// </summary>
        Debug = 1,
        /// <summary>
        /// Info
        /// </summary>
        Info = 2,
        /// <summary>
        /// Warning
        /// </summary>
        Warning = 3,
        /// <summary>
        /// Error
        /// </summary>
        Error = 4,
        /// <summary>
        /// Critical
        /// </summary>
        Critical = 5
    }

    /// <summary>
    /// GAProgressionStatus type
    /// </summary>
    public enum GAProgressionStatus
    {
        /// <summary>
        /// Undefined (don't use)
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Started
        /// </summary>
        Start = 1,
        /// <summary>
        /// Completed
        /// </summary>
        Complete = 2,
        /// <summary>
        /// Failed
        /// </summary>
        Fail = 3
    }

    /// <summary>
    /// GAResourceFlowType type
    /// </summary>
    public enum GAResourceFlowType
    {
        /// <summary>
        /// Undefined (don't use)
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Add to balance
        /// </summary>
        Source = 1,
        /// <summary>
        /// Subtract from balance
        /// </summary>
        Sink = 2
    }
}
