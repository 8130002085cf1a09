using System;
using System.Threading.Tasks;

namespace sytavel.ProcessBridge.Handler
{
    /// <summary>
    /// The base of every class that wraps an object in the Java process. Its methods are called by Java class and
    /// method name; an instance method gets the reference of its object as the first argument.
    /// </summary>
    public abstract class BridgedObject
    {
        private readonly Task<RefObject> reference;

        /// <param name="reference">The reference that another call delivers</param>
        internal BridgedObject(Task<RefObject> reference)
        {
            this.reference = reference;
        }

        /// <summary>
        /// The reference is the result of the given call.
        /// </summary>
        internal BridgedObject(String className, String method, params Object[] args) : this(JavaProcess.Call<RefObject>(className, method, args))
        {
        }

        /// <summary>
        /// Waits for the reference of the remote object.
        /// </summary>
        /// <exception cref="ProcessException">If the call that delivers it failed</exception>
        internal RefObject GetReference()
        {
            return reference.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Calls a Java method and waits for its answer.
        /// </summary>
        /// <exception cref="ProcessException">If the call failed</exception>
        internal T Handle<T>(String className, String method, params Object[] args)
        {
            return HandleAsync<T>(className, method, args).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sends the call now, in call order, and returns the pending answer.
        /// </summary>
        internal Task<T> HandleAsync<T>(String className, String method, params Object[] args)
        {
            return JavaProcess.Call<T>(className, method, args);
        }
    }
}
