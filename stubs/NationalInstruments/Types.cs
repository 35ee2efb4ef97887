// Stand-in for the value types of National Instruments Measurement Studio WPF (Range<T>, the
// value-change event arguments, the enums, AnalogWaveform<T>), written from what this program calls.
using System;
using System.Collections.ObjectModel;
using System.Windows.Markup;

// The controls are used in XAML through the xmlns "ni" of this URI.
[assembly: XmlnsDefinition("http://schemas.ni.com/controls/2009/xaml/presentation", "NationalInstruments.Controls")]

namespace NationalInstruments
{
    public class AnalogWaveformSample<T>
    {
        public T Value { get; set; }
    }

    /// <summary>
    /// A waveform of evenly spaced samples, drawn by Graph as one trace.
    /// </summary>
    public class AnalogWaveform<T>
    {
        public AnalogWaveform(int sampleCount)
        {
            for (int i = 0; i < sampleCount; i++)
            {
                Samples.Add(new AnalogWaveformSample<T>());
            }
        }

        public Collection<AnalogWaveformSample<T>> Samples { get; } = new Collection<AnalogWaveformSample<T>>();
    }
}

namespace NationalInstruments.Controls
{
    /// <summary>
    /// The bounds (both included) a control keeps its value in.
    /// </summary>
    public class Range<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }
        public T Maximum { get; }
    }

    public enum PropertyChangeSource
    {
        Property
    }

    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T newValue, PropertyChangeSource source)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }
    }

    /// <summary>
    /// Raised before a new value is committed: a handler may change NewValue or set Cancel.
    /// </summary>
    public class ValueChangingEventArgs<T> : EventArgs
    {
        public ValueChangingEventArgs(T oldValue, T newValue)
        {
            NewValue = newValue;
        }

        public T NewValue { get; set; }
        public bool Cancel { get; set; }
    }

    [Flags]
    public enum NumericTextBoxInteractionModes
    {
        None = 0,
        ArrowKeys = 1,
        ButtonClicks = 2,
        ScrollWheel = 4,
        TextInput = 8
    }

    public enum NumericCoercionMode
    {
        None
    }
}
