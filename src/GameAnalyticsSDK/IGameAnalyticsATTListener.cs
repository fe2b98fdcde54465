namespace GameAnalyticsSDK
{

    /// <summary>
    /// Listen for events specific for the client use case
    /// All events might not be dispatched in all cases
    /// The Android Platform does not support an ATT style user consent
    /// </summary>
    public interface IGameAnalyticsATTListener
    {

        /// <summary>
        /// Called when user has not decided on ATT consent status
        /// Occurs on iOS 14+ when application requests authorization on first init call
        /// </summary>
        void GameAnalyticsATTListenerNotDetermined();

        /// <summary>
        /// Called when user consent may not be accurate
        /// Occurs on iOS 14+ when user's consent on tracking is restricted and not can not be presented
        /// </summary>
        void GameAnalyticsATTListenerRestricted();

        /// <summary>
        /// Called when user has denied consent for the app to track
        /// Occurs on iOS 14+ when user decides not to allow tracking on ATT request dialog
        /// </summary>
        void GameAnalyticsATTListenerDenied();

        /// <summary>
        /// Called when user gives consent for the app to track
        /// Occurs on iOS 14+ when user decides they wish to allow tracking on ATT request dialog
        /// </summary>
        void GameAnalyticsATTListenerAuthorized();
    }
}
