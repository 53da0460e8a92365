using System;
using System.Windows.Forms;

namespace OblaRo.Core.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// Return the result from a delegate invocation.
        /// </summary>
        /// <typeparam name="TResult">Result return type.</typeparam>
        /// <param name="control">Control</param>
        /// <param name="target">Delegate to invoke.</param>
        /// <returns>Delegate return value.</returns>
        public static TResult Invoke<TResult>(this Control control, Func<TResult> target)
        {
            return (TResult) control.Invoke((Delegate) target);
        }

        /// <summary>
        /// Simplify the invocation syntax
        /// </summary>
        public static void Invoke(this Control control, MethodInvoker target)
        {
            control.Invoke((Delegate) target);
        }
    }
}
