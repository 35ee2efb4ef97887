// Stand-in for the formatter base of National Instruments Measurement Studio WPF
// (NationalInstruments.Controls.Primitives: ValueFormatter, ValuePresenterArgs, DataConverter),
// written from what clsEngineeringValueFormatter (002) overrides and calls.
using System;
using System.Globalization;
using System.Windows;

namespace NationalInstruments.Controls.Primitives
{
    /// <summary>
    /// What a control hands its formatter along with the value: the culture to show it in.
    /// </summary>
    public class ValuePresenterArgs
    {
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;
    }

    public static class DataConverter
    {
        /// <summary>
        /// Converts a value (a parsed double) to the data type of a control; an integer rounds.
        /// </summary>
        public static T Convert<T>(object value)
        {
            return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Turns the value of a numeric control into its text and the typed text back into a value.
    /// </summary>
    public abstract class ValueFormatter : Freezable
    {
        protected abstract string FormatCore<TData>(TData value, ValuePresenterArgs args);
        public abstract TData Parse<TData>(string value, ValuePresenterArgs args);
        public abstract bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue);

        /// <summary>
        /// The controls of this assembly show their value through this.
        /// </summary>
        internal string FormatValue<TData>(TData value, ValuePresenterArgs args)
        {
            return FormatCore(value, args);
        }
    }
}
