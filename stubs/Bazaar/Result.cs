// Stand-in for the Poolakey plugin's Bazaar.Data.Result<T> (not the makers' code): the result the vendored callbacks in src/Bazaar construct.
namespace Bazaar.Data
{
    /// <summary>The outcome of one call: its status, a message, the Java stack trace on failure, and the data.</summary>
    public class Result<T>
    {
        public Status status;
        public string message;
        public string stackTrace;
        public T data;

        public Result(Status status, string message, string stackTrace)
        {
            this.status = status;
            this.message = message;
            this.stackTrace = stackTrace;
        }

        public override string ToString() => status + ": " + message + (stackTrace != null ? "\n" + stackTrace : "");
    }
}
