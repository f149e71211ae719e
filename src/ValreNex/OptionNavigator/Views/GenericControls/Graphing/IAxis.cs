using System;

namespace ValreNex.OptionNavigator.Views.GenericControls.Graphing
{
    /// <summary>
    /// An axis of a graph panel: it shows AxisLength units from StartValue, with a labelled tick
    /// every MajorIncrement and MinorTicks ticks within each.
    /// </summary>
    public interface IAxis
    {
        decimal AxisLength { get; set; }
        decimal StartValue { get; set; }
        decimal MajorIncrement { get; set; }
        int MinorTicks { get; set; }
        int DecimalPlaces { get; set; }
        string FormatString { get; set; }

        /// <summary>
        /// True: a resize keeps the units shown and stretches them; false: it keeps the pixels per unit.
        /// </summary>
        bool ScaleWithSize { get; set; }

        /// <summary>
        /// Redraws the axis after its values were set, and raises ScaleChanged.
        /// </summary>
        void ApplyChanges();

        event EventHandler ScaleChanged;

        /// <summary>
        /// The user zoomed the axis.
        /// </summary>
        event EventHandler UserChangedScale;
    }
}
