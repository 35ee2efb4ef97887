using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Controls;

using System.Windows.Threading;

using CustomControlLibrary;

using GraphLibrary;
using CommonFunctions;

namespace AFGTouchUI
{
	/// <summary>
	/// Lógica de interacción para Settings.xaml
	/// </summary>
	public  partial class Settings : UserControl
	{
		// Global variables:
		//
		private object[]		m_objectPanel = new object[3];
		public	DeviceSettings	m_DvcSet	= new DeviceSettings();
		public	CHSettings[]	m_aCHSettings = new CHSettings[2];
		private int				m_iNumbChannels = 2;

		private double m_dFontSize = 20;

		// Constructor and Initialization of variables:
		//
		public Settings()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must run before the control loads; without it the defaults of two slots and two null
		/// channel panels stay in place.
		/// </summary>
		public void Initialize(uint m_ui16NumbChannels)
		{
			m_iNumbChannels = (int) m_ui16NumbChannels;
			// One slot per channel plus one for the device settings panel, so two channels give
			// three slots with the device panel at index 2.
			m_objectPanel = new object[m_iNumbChannels + 1];

			m_aCHSettings = new CHSettings[m_iNumbChannels];

			for (int i = 0; i < m_iNumbChannels; i++)
			{
				// The channel index is cast straight to the enum, so channel 0 maps to the enum's
				// first member.
				m_aCHSettings[i] = new CHSettings((MelleVex.CHANNEL_E)i);
			}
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
			set { m_dFontSize = value; SetSizeForScreen(); }
		}
		#endregion

		#region SizePoints
		/// <summary>
		/// Establece el tamaño de los puntos.
		/// </summary>
		[Category("Graphics")]
		public double SetSizePoints
		{
			get { return SlideSettings.SetSizePoints; }
			set { SlideSettings.SetSizePoints = value; }
		}
		#endregion
		#endregion

		private void UCSettings_Loaded(object sender, RoutedEventArgs e)
		{
			SetSizeForScreen();

			// CHSettings written to each channel slot:
			//
			for (int i = 0; i < m_iNumbChannels; i++)
			{
				if(m_aCHSettings[i] != null)
				{
					m_aCHSettings[i].SetNameChannel = "CH" + (i+1).ToString() + " SETTINGS";
					// The order here is the swipe order: channels first, then the device settings
					// panel in the last slot.
					m_objectPanel[i] = m_aCHSettings[i];
				}	
			}

			// DeviceSettings set after the channels
			//
			m_objectPanel[m_iNumbChannels] = m_DvcSet;
			
			// The slider receives the array only once, on load; rebuilding the panels later would
			// need another assignment.
			SlideSettings.LoadElement = m_objectPanel;
		}

		/// <summary>
		/// Can run from the SetFontSize setter before load, when the array only holds the panels
		/// and not yet the slider.
		/// </summary>
		private void SetSizeForScreen()
		{
			// Change the font size of the panels:
			//
			for (int i = 0; i < m_iNumbChannels; i++)
			{
				if (m_aCHSettings[i] != null)
				{
					m_aCHSettings[i].SetFontSize = m_dFontSize;
					m_objectPanel[i] = m_aCHSettings[i];
				}
			}
			m_DvcSet.SetFontSize = m_dFontSize;
		}

		private void UCSettings_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			SetSizeForScreen();
		}
	}
}
