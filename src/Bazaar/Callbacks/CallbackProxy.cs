using Bazaar.Data;
using System.Threading.Tasks;
using UnityEngine;

namespace Bazaar.Callbacks
{
    /// <summary>
    /// This is the proxy class for all poolakey callbacks.
    /// </summary>
    /// <typeparam name="T">Type of the result.</typeparam>
    public class CallbackProxy<T> : AndroidJavaProxy
    {
        /// <summary>
        /// A task completion source object for initialize an async - await situation and waiting for the result.
        /// </summary>
        public TaskCompletionSource<Result<T>> taskCompletionSource;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="address">Package address of the callback interface.</param>
        public CallbackProxy(string address) : base(address)
        {
        }
    }
}
