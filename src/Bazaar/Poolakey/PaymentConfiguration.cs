using UnityEngine;

namespace Bazaar.Poolakey
{
    /// <summary>
    /// This class is using to define the configuration of the in-app purchase system.
    /// </summary>
    public class PaymentConfiguration
    {
        /// <summary>
        /// Set through SecurityCheck.Enable or SecurityCheck.Disable.
        /// </summary>
        public SecurityCheck securityCheck;

        public PaymentConfiguration(SecurityCheck securityCheck)
        {
            this.securityCheck = securityCheck;
        }
    }

    /// <summary>
    /// This is the security configuration of the in-app payment.
    /// </summary>
    public class SecurityCheck
    {
        /// <summary>
        /// Only Enable sets this. Disable leaves it null.
        /// </summary>
        public string rsaPublicKey;

        /// <summary>
        /// Enable signing checkup of purchasing items.
        /// </summary>
        /// <param name="RsaPublicKey">This is your public key which has already put it on a developer console.</param>
        /// <returns>The configured security check configuration.</returns>
        public static SecurityCheck Enable(string RsaPublicKey)
        {
            return new SecurityCheck
            {
                rsaPublicKey = RsaPublicKey
            };
        }

        /// <summary>
        /// Disable signing checkup of purchasing items.
        /// </summary>
        /// <returns>The configured security check configuration.</returns>
        public static SecurityCheck Disable()
        {
            // Returns a check with rsaPublicKey left null.
            return new SecurityCheck();
        }
    }
}
