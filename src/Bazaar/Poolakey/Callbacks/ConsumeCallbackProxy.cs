using Bazaar.Data;
using System.Threading.Tasks;

namespace Bazaar.Poolakey.Callbacks
{
    /// <summary>
    /// This is the callback of consuming purchased item process.
    /// </summary>
    public class ConsumeCallbackProxy : Bazaar.Callbacks.CallbackProxy<bool>
    {
        /// <summary>
        /// This is default constructor, Initializing new instance of the callback with needed package address and new task completion source.
        /// </summary>
        public ConsumeCallbackProxy() : base("com.farsitel.bazaar.callback.ConsumeCallback")
        {
            // Each proxy gets its own source, so one proxy serves one consume call. A second
            // SetResult on the same source throws.
            taskCompletionSource = new TaskCompletionSource<Result<bool>>();
        }

        /// <summary>
        /// Invoked from Java by name through AndroidJavaProxy. These names and parameters must
        /// match the ConsumeCallback interface even though they are private.
        /// </summary>
        private void onSuccess()
        {
            taskCompletionSource.SetResult(new Result<bool>(Status.Success, "Consumption Succeed.", null) { data = true });
        }

        private void onFailure(string message,string stackTrace)
        {
            taskCompletionSource.SetResult(new Result<bool>(Status.Failure, message, stackTrace) { data = false });
        }
    }
}
