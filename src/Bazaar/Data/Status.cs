namespace Bazaar.Data
{
    /// <summary>
    /// Describes the status of the states.
    /// </summary>
    public enum Status : int
    {
        /// <summary>
        /// Values are explicit and not contiguous, so a new state needs its own unused number.
        /// </summary>
        Unknown = -10,
        Canceled = -2,
        Failure = -1,
        Success = 0,
        Disconnected = 1,
        LoginBazaar = 3,
        UpdateBazaar = 4,
        InstallBazaar = 5,
        /// <summary>
        /// Encountering this state after initializing the payment process.
        /// </summary>
        Started = 11
    }
}
