// Stand-in for National Instruments Measurement Studio WPF (skeleton; being filled in).
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.ni.com/controls/2009/xaml/presentation", "NationalInstruments.Controls")]

namespace NationalInstruments
{
    public class EngineeringFormatInfo : IFormatProvider, ICustomFormatter
    {
        public static EngineeringFormatInfo Default { get; } = new EngineeringFormatInfo();
        public object GetFormat(Type t) { return t == typeof(ICustomFormatter) ? this : null; }
        public string Format(string format, object arg, IFormatProvider provider) { return Convert.ToString(arg, CultureInfo.CurrentCulture); }
        public double Parse(string format, string value, IFormatProvider culture) { return double.Parse(value, culture); }
        public bool TryParse(string format, string value, IFormatProvider culture, out double result) { return double.TryParse(value, NumberStyles.Float, culture, out result); }
    }
    public class AnalogWaveformSample<T> { public T Value { get; set; } }
    public class AnalogWaveform<T>
    {
        public AnalogWaveform(int sampleCount) { for (int i = 0; i < sampleCount; i++) Samples.Add(new AnalogWaveformSample<T>()); }
        public Collection<AnalogWaveformSample<T>> Samples { get; } = new Collection<AnalogWaveformSample<T>>();
    }
}
namespace NationalInstruments.Controls.Primitives
{
    public class ValuePresenterArgs { public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture; }
    public static class DataConverter { public static T Convert<T>(object value) { return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); } }
    public abstract class ValueFormatter : Freezable
    {
        protected abstract string FormatCore<TData>(TData value, ValuePresenterArgs args);
        public abstract TData Parse<TData>(string value, ValuePresenterArgs args);
        public abstract bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue);
    }
}
namespace NationalInstruments.Controls
{
    public class Range<T> { public Range(T minimum, T maximum) { Minimum = minimum; Maximum = maximum; } public T Minimum { get; } public T Maximum { get; } }
    public enum PropertyChangeSource { Property }
    public class ValueChangedEventArgs<T> : EventArgs { public ValueChangedEventArgs(T newValue, PropertyChangeSource source) { NewValue = newValue; } public T NewValue { get; } }
    public class ValueChangingEventArgs<T> : EventArgs { public ValueChangingEventArgs(T oldValue, T newValue) { NewValue = newValue; } public T NewValue { get; set; } public bool Cancel { get; set; } }
    [Flags] public enum NumericTextBoxInteractionModes { None = 0, ArrowKeys = 1, ButtonClicks = 2, ScrollWheel = 4, TextInput = 8 }
    public enum NumericCoercionMode { None }
    public class NumericTextBoxDouble : Control
    {
        public double Value { get; set; } public double Interval { get; set; } public Range<double> Range { get; set; }
        public Primitives.ValueFormatter ValueFormatter { get; set; } public NumericTextBoxInteractionModes InteractionMode { get; set; }
        public double CoercedValue { get; } public NumericCoercionMode CoercionMode { get; set; } public bool AllowUndefinedValues { get; set; }
        public event EventHandler<ValueChangedEventArgs<double>> ValueChanged; public event EventHandler<ValueChangingEventArgs<double>> ValueChanging;
    }
    public class NumericTextBoxInt32 : Control
    {
        public int Value { get; set; } public int Interval { get; set; } public Range<int> Range { get; set; }
        public Primitives.ValueFormatter ValueFormatter { get; set; } public event EventHandler<ValueChangedEventArgs<int>> ValueChanged;
    }
    public class SliderDouble : Control
    {
        public double Value { get; set; } public double Interval { get; set; } public Range<double> Range { get; set; }
        public event EventHandler<ValueChangedEventArgs<double>> ValueChanged;
    }
    public class Plot { }
    public class Graph : Control { public Collection<Plot> Plots { get; } = new Collection<Plot>(); public object DataSource { get; set; } }
}
