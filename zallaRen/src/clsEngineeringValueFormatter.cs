using System;
using System.Windows;
using NationalInstruments;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;




namespace zallaRen
{
    /// <summary>
    /// Value formatter that sends all display and parsing through one EngineeringFormatInfo and a
    /// fixed format string, such as "S2" or "S0".
    /// </summary>
    public class clsEngineeringValueFormatter
        : ValueFormatter
    {
        private readonly EngineeringFormatInfo m_objFormatter;
        private readonly string m_strFormat;

        /// <summary>
        /// Creates an instance of the EngineeringValueFormatter class using the default provider.
        /// </summary>
        /// <param name="format">Format string.</param>
        public clsEngineeringValueFormatter(string format)
            : this(EngineeringFormatInfo.Default, format)
        {
        }

        /// <summary>
        /// Creates an instance of the EngineeringValueFormatter class using the provided formatter.
        /// </summary>
        /// <param name="formatter">EngineeringFormatInfo to use for formatting and parsing.</param>
        /// <param name="format">Format string.</param>
        public clsEngineeringValueFormatter(EngineeringFormatInfo formatter, string format)
        {
            this.m_objFormatter = formatter;
            this.m_strFormat = format;
        }

        /// <summary>
        /// The format string given to the constructor, such as "S2".
        /// </summary>
        public string Format
        {
            get { return m_strFormat; }
        }

        protected override string FormatCore<TData>(TData value, ValuePresenterArgs args)
        {
            string format = m_objFormatter.Format(m_strFormat, value, args.Culture);
            return format;
        }

        /// <summary>
        /// Parses the value.
        /// </summary>
        /// <param name="value">Value to parse.</param>
        /// <param name="args">Value presenter.</param>
        /// <returns>Parsed value.</returns>
        public override TData Parse<TData>(string value, ValuePresenterArgs args)
        {
            // Parsing always produces a double first, and DataConverter then turns it into TData,
            // so an integer box receives a converted double.
            double result = m_objFormatter.Parse(m_strFormat, value, args.Culture);
            return DataConverter.Convert<TData>(result);
        }

        public override bool TryParse<TData>(string value, ValuePresenterArgs args, out TData parsedValue)
        {
            double result;
            bool canParse = m_objFormatter.TryParse(this.m_strFormat, value, args.Culture, out result);
            // The out value has to be assigned even when parsing fails, so callers must go by the
            // returned flag.
            parsedValue = DataConverter.Convert<TData>(result);
            return canParse;
        }

        /// <summary>
        /// Freezable copies are built here; passing both fields keeps the same format on every
        /// copy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new clsEngineeringValueFormatter(this.m_objFormatter, this.m_strFormat);
        }
    }
}
