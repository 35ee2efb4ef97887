/*
 * Builds a summary grid (GList) of per-channel information and keeps its fonts in step with one
 * base size. Callers run ClearGrid to empty the grid and set its columns, then call
 * LoadInformation for each channel. Each call appends its own rows and places a bold channel title
 * plus carrier, modulation and settings sections at rows offset by the channel index. Each section
 * has a bold label in column 0, header/value stacks in the next columns and a gray border
 * rectangle. Resize reapplies the font sizes to the children already built when SetFontSize or the
 * control size changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using CustomControlLibrary;
using CommonFunctions;

namespace AFGTouchUI
{
    /// <summary>
    /// Lógica de interacción para Summary.xaml
    /// </summary>
    public partial class Summary : UserControl
    {
		/// <summary>
		/// Rows per channel are title, carrier, modulation and settings, and LoadInformation adds a
		/// fifth spacer row, so a channel's block starts at iCh * 4 + iCh. For iCh = 2 that gives
		/// title row 10, carrier 11, modulation 12, settings 13 and spacer 14.
		/// </summary>
		private const int m_iconstRowForChannel = 4;

		private double m_dFontSize = 20;
		/// <summary>
		/// Divisor for header and value text inside the stacks; at 1 they match m_dFontSize.
		/// </summary>
		private double m_dScaleFactor = 1;					// Font size
		/// <summary>
		/// Multiplier for bold labels placed straight in the grid: 20 * 1.2 gives 24.
		/// </summary>
		private double m_dScaleFactorBold = 1.2;			// Font size bolds

        public Summary()
        {
            InitializeComponent();
        }

		#region StyleElements

		#region FontSize
		/// <summary>
        /// Establece el tamaño de los valores.
        /// </summary>
        [Category("SetStyle")]
        public double SetFontSize
        {
            get { return m_dFontSize; }
            // Setting the size also resizes labels that already exist, not just ones built later.
            set { m_dFontSize = value; Resize(); }
        }
		#endregion

		/// <summary>
		/// iColumn sets the number of columns. Column 0 holds the section labels and the stacks go
		/// in columns 1 to each section's count, so iColumn must exceed every count for each stack
		/// to get its own column.
		/// </summary>
		public void ClearGrid(int iColumn)
		{
			// The child count is read once into i, and the first child is removed that many times,
			// which empties the collection.
			for(int i = GList.Children.Count, j = 0; j < i; j++)
			{
				GList.Children.RemoveAt(0);
			}
			GList.ColumnDefinitions.Clear();
			GList.RowDefinitions.Clear();

			for(int i = 0; i < iColumn; i++)
			{
				ColumnDefinition defColumn = new ColumnDefinition();
				GList.ColumnDefinitions.Add(defColumn);
			}
		}

		/// <summary>
		/// Each header/value array is read from index 0 up to its column count minus one, so it
		/// must hold at least that many entries or indexing throws. iColumn is the span for the
		/// channel title and the borders. The rows for iCh only exist once calls for the lower
		/// channels have added theirs, so calls go in ascending iCh after ClearGrid.
		/// </summary>
		public void LoadInformation(string[] strHeaderCarrier, string[] strValueCarrier, int iColumnCarrier, string[] strHeaderModulation, string[] strValueModulation, int iColumnModulation, string[] strHeaderOther, string[] strValueOther, int iColumnOtherInformation, int iColumn, int iCh)
		{
			for(int i = 0; i < m_iconstRowForChannel; i++)
            {
              //Create Row Definitions:
                RowDefinition defRow = new RowDefinition();
                defRow.Height = GridLength.Auto;
				GList.RowDefinitions.Add(defRow);
            }

            //Último renglon Blanco de espacio:
            RowDefinition defRowSpace = new RowDefinition();
			// The spacer copies the current laid-out height of LastRowSeparate, which is 0 if that
			// element has not been measured yet.
			defRowSpace.Height = new GridLength(LastRowSeparate.ActualHeight);
			GList.RowDefinitions.Add(defRowSpace); 

			BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
			// One gray brush is shared by the section labels, the headers and the non-highlighted
			// values.
			Brush myBrush = (Brush) brushConverter.ConvertFromString("#3F3F3F");

			
			StackPanel myStackPanel = new StackPanel();

			MyLabelChanging labelTitle = new MyLabelChanging();
			MyLabelChanging labelValue = new MyLabelChanging();

            //CH
            labelValue.Name = "CH_" + iCh.ToString();
            labelValue.Content = "CH" + (iCh + 1).ToString();
            labelValue.FontSize = m_dFontSize * m_dScaleFactorBold;
			
			// Only channels 0 to 3 get a channel style; any higher index keeps the default label
			// style.
			switch (iCh)
			{
				case 0: labelValue.Style = (Style)this.FindResource("Channel_1_Label"); break;
				case 1: labelValue.Style = (Style)this.FindResource("Channel_2_Label"); break;
				case 2: labelValue.Style = (Style)this.FindResource("Channel_3_Label"); break;
				case 3: labelValue.Style = (Style)this.FindResource("Channel_4_Label"); break;
			}

			labelValue.FontWeight = FontWeights.Bold;
			labelValue.HorizontalContentAlignment = HorizontalAlignment.Left;
			labelValue.VerticalContentAlignment = VerticalAlignment.Center;
			GList.Children.Add(labelValue);

			Grid.SetColumn(labelValue, 0);
			// The title takes the first row of this channel's block and spans every column.
			Grid.SetRow(labelValue, iCh * m_iconstRowForChannel + iCh);
			Grid.SetColumnSpan(labelValue, iColumn);

			// Carrier:

			Rectangle rect = new Rectangle();

			labelValue = new MyLabelChanging();

            labelValue.Name = "CH_Carrier_" + iCh.ToString();
			labelValue.Content = "Carrier:";
            labelValue.FontSize = m_dFontSize * m_dScaleFactorBold;
			labelValue.Foreground = myBrush;
			labelValue.FontWeight = FontWeights.Bold;
			labelValue.HorizontalContentAlignment = HorizontalAlignment.Left;
			labelValue.VerticalContentAlignment = VerticalAlignment.Center;
			GList.Children.Add(labelValue);

			Grid.SetColumn(labelValue, 0);
			Grid.SetRow(labelValue, iCh * m_iconstRowForChannel + iCh + 1);

			for (int i = 0; i < iColumnCarrier; i++)
			{
				myStackPanel = new StackPanel();
				myStackPanel.Orientation = Orientation.Vertical;

				labelTitle = new MyLabelChanging();
				labelTitle.FontStyle = FontStyles.Italic;
				labelTitle.FontWeight = FontWeights.DemiBold;
				labelTitle.Content = strHeaderCarrier[i];
                labelTitle.FontSize = m_dFontSize / m_dScaleFactor;
				labelTitle.Foreground = myBrush;
				labelTitle.HorizontalContentAlignment = HorizontalAlignment.Center;
				labelTitle.VerticalContentAlignment = VerticalAlignment.Center;

				labelValue = new MyLabelChanging();

                labelValue.Name = "L_Carrier_" + iCh.ToString();
				labelValue.Content = strValueCarrier[i];
                labelValue.FontSize = m_dFontSize / m_dScaleFactor;
				// The first value in the carrier and modulation sections is shown in red; all
				// settings values stay gray.
				if(i == 0)
				{
					labelValue.Foreground = Brushes.Red;
				}
				else
				{
					labelValue.Foreground = myBrush;
				}
				
				labelValue.HorizontalContentAlignment = HorizontalAlignment.Center;
				labelValue.VerticalContentAlignment = VerticalAlignment.Center;

				myStackPanel.Children.Add(labelTitle);
				myStackPanel.Children.Add(labelValue);
				GList.Children.Add(myStackPanel);

				// Data stacks start at column 1 because column 0 holds the section label.
				Grid.SetColumn(myStackPanel, i + 1);
				Grid.SetRow(myStackPanel, iCh * m_iconstRowForChannel + iCh + 1);
			}

            rect.Name = "Rect_Carrier_" + iCh.ToString();
            rect.Fill = Brushes.Transparent;
			rect.Stroke = Brushes.LightGray;
			rect.StrokeThickness = 1;
			GList.Children.Add(rect);

			Grid.SetColumn(rect, 0);
			// The border sits on the same row and spans every column, framing the whole carrier
			// line.
			Grid.SetRow(rect, iCh * m_iconstRowForChannel + iCh + 1);
			Grid.SetColumnSpan(rect, iColumn);

			rect = new Rectangle();

			// Modulation
			//
			labelValue = new MyLabelChanging();
            labelValue.Name = "CH_Modulation_" + iCh.ToString();
			labelValue.Content = "Modulation:";
            labelValue.FontSize = m_dFontSize * m_dScaleFactorBold;
			labelValue.Foreground = myBrush;
			labelValue.FontWeight = FontWeights.Bold;
			labelValue.HorizontalContentAlignment = HorizontalAlignment.Left;
			labelValue.VerticalContentAlignment = VerticalAlignment.Center;
			GList.Children.Add(labelValue);

			Grid.SetColumn(labelValue, 0);
			Grid.SetRow(labelValue, iCh * m_iconstRowForChannel + iCh + 2);

			for (int i = 0; i < iColumnModulation; i++)
			{
				myStackPanel = new StackPanel();
				myStackPanel.Orientation = Orientation.Vertical;

				labelTitle = new MyLabelChanging();
				labelTitle.FontStyle = FontStyles.Italic;
				labelTitle.FontWeight = FontWeights.DemiBold;
				labelTitle.Content = strHeaderModulation[i];
                labelTitle.FontSize = m_dFontSize / m_dScaleFactor;
				labelTitle.Foreground = myBrush;
				labelTitle.HorizontalContentAlignment = HorizontalAlignment.Center;
				labelTitle.VerticalContentAlignment = VerticalAlignment.Center;

				labelValue = new MyLabelChanging();
                labelValue.Name = "L_Modulation_" + iCh.ToString();
				labelValue.Content = strValueModulation[i];
                labelValue.FontSize = m_dFontSize / m_dScaleFactor;
				if (i == 0)
				{
					labelValue.Foreground = Brushes.Red;
				}
				else
				{
					labelValue.Foreground = myBrush;
				}

				labelValue.HorizontalContentAlignment = HorizontalAlignment.Center;
				labelValue.VerticalContentAlignment = VerticalAlignment.Center;

				myStackPanel.Children.Add(labelTitle);
				myStackPanel.Children.Add(labelValue);
				GList.Children.Add(myStackPanel);

				Grid.SetColumn(myStackPanel, i + 1);
				Grid.SetRow(myStackPanel, iCh * m_iconstRowForChannel + iCh + 2);
			}

            rect.Name = "Rect_Modulation_" + iCh.ToString();
            rect.Fill = Brushes.Transparent;
			rect.Stroke = Brushes.LightGray;
			rect.StrokeThickness = 1;
			GList.Children.Add(rect);

			Grid.SetColumn(rect, 0);
			Grid.SetRow(rect, iCh * m_iconstRowForChannel + iCh + 2);
			Grid.SetColumnSpan(rect, iColumn);

			rect = new Rectangle();

			// Settings
			//
			labelValue = new MyLabelChanging();
            labelValue.Name = "CH_Settings_" + iCh.ToString();
			labelValue.Content = "Settings:";
            labelValue.FontSize = m_dFontSize * m_dScaleFactorBold;
			labelValue.Foreground = myBrush;
			labelValue.FontWeight = FontWeights.Bold;
			labelValue.HorizontalContentAlignment = HorizontalAlignment.Left;
			labelValue.VerticalContentAlignment = VerticalAlignment.Center;
			GList.Children.Add(labelValue);

			Grid.SetColumn(labelValue, 0);
			Grid.SetRow(labelValue, iCh * m_iconstRowForChannel + iCh + 3);
			 
			for (int i = 0; i < iColumnOtherInformation; i++)
			{
				myStackPanel = new StackPanel();
				myStackPanel.Orientation = Orientation.Vertical;

				labelTitle = new MyLabelChanging();
				labelTitle.FontStyle = FontStyles.Italic;
				labelTitle.FontWeight = FontWeights.DemiBold;
				labelTitle.Content = strHeaderOther[i];
                labelTitle.FontSize = m_dFontSize / m_dScaleFactor;
				labelTitle.Foreground = myBrush;
				labelTitle.HorizontalContentAlignment = HorizontalAlignment.Center;
				labelTitle.VerticalContentAlignment = VerticalAlignment.Center;

				labelValue = new MyLabelChanging();
                labelValue.Name = "L_Settings_" + iCh.ToString();
				labelValue.Content = strValueOther[i];
                labelValue.FontSize = m_dFontSize / m_dScaleFactor;
				labelValue.Foreground = myBrush;
				labelValue.HorizontalContentAlignment = HorizontalAlignment.Center;
				labelValue.VerticalContentAlignment = VerticalAlignment.Center;

				myStackPanel.Children.Add(labelTitle);
				myStackPanel.Children.Add(labelValue);
				GList.Children.Add(myStackPanel);

				Grid.SetColumn(myStackPanel, i + 1);
				Grid.SetRow(myStackPanel, iCh * m_iconstRowForChannel + iCh + 3);
			}

            rect.Name = "Rect_Settings_" + iCh.ToString();
            rect.Fill = Brushes.Transparent;
			rect.Stroke = Brushes.LightGray;
			rect.StrokeThickness = 1;
			GList.Children.Add(rect);

			Grid.SetColumn(rect, 0);
			Grid.SetRow(rect, iCh * m_iconstRowForChannel + iCh + 3);
			Grid.SetColumnSpan(rect, iColumn);
		}

		private void UCSummary_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The title is scaled to twice the base size over the scale factor: 20 / (1 / 2) gives
            // 40.
            SumTitle.FontSize = m_dFontSize / (m_dScaleFactor/2);
            Resize();
        }

        private void Resize()
		{
			// Labels placed straight in the grid get the bold size, and every label inside a stack
			// gets the value size, so headers and values end up the same size. Rectangles match
			// neither branch and are left alone.
			foreach(object element in GList.Children)
			{
				if(element is CustomControlLibrary.MyLabelChanging)
				{
					(element as CustomControlLibrary.MyLabelChanging).FontSize = m_dFontSize * m_dScaleFactorBold;
				}
				else if(element is StackPanel)
				{
					// The cast works because every stack built by LoadInformation holds only
					// MyLabelChanging children.
					foreach(CustomControlLibrary.MyLabelChanging myLabel in  ((StackPanel)element).Children)
					{
						myLabel.FontSize = m_dFontSize / m_dScaleFactor;
					}
				}
			}
		}
		#endregion

        #region Scrolls:
        private void ScrollListWave_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF's default boundary feedback, which moves the
            // window when a touch pan hits the end of the scroll range.
            e.Handled = true;
        }
        #endregion

    }
}
