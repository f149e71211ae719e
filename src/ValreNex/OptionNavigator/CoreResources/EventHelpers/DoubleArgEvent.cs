/*
 * Adds a second value, ArgumentV, to the one-value event arguments it derives from, so a handler
 * reads ArgumentT from the base class and ArgumentV here.
 */
namespace ValreNex.OptionNavigator.CoreResources.EventHelpers
{
    public delegate void DoubleArgEventHandler<T, V>(object sender, DoubleArgEvent<T, V> e);

    /// <summary>
    /// Event arguments that carry two values.
    /// </summary>
    public class DoubleArgEvent<T, V> : SingleEventArg<T>
    {
        public DoubleArgEvent(T argumentT, V argumentV)
            : base(argumentT)
        {
            ArgumentV = argumentV;
        }

        public V ArgumentV { get; set; }
    }
}
