/*
 * Carries one value of type T as event arguments; the parameterless constructor leaves ArgumentT
 * at default(T), to be set later through its public setter.
 */
using System;

namespace ValreNex.OptionNavigator.CoreResources.EventHelpers
{
    public delegate void SingleEventArgHandler<T>(object sender, SingleEventArg<T> e);

    /// <summary>
    /// Event arguments that carry one value.
    /// </summary>
    public class SingleEventArg<T> : EventArgs
    {
        public SingleEventArg()
        {
        }

        public SingleEventArg(T argument)
        {
            ArgumentT = argument;
        }

        public T ArgumentT { get; set; }
    }
}
