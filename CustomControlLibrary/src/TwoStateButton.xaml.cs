using System;

using CommonFunctions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControlLibrary
{
    /// <summary>
    /// Interaction logic for TwoStateButton.xaml
    /// </summary>
    public partial class TwoStateButton : UserControl
    {
        #region Variable

        //Events
        public event EventHandler<MouseEventArgs> CheckLeft;
        /// <summary>
        /// Left and right report through separate events. The new index (0 or 1) travels in the
        /// args' Timestamp, and sender is the inner Button, not this control.
        /// </summary>
        public event EventHandler<MouseEventArgs> CheckRight;

        //Select Button - Selecionar botão
        private int m_iSelectBtn = 0;

        //Font size
        private double m_dFontSize = 25;

        /// <summary>
        /// Constructor
        /// </summary>
        public TwoStateButton()
        {
            //Initilazed component - Inicia os componentes
            InitializeComponent();

            //Copy content button - Copia o conteudo do botão
            switch (m_iSelectBtn)
            {
                // m_iSelectBtn is always 0 here. The XAML already places BtnEvidence over columns
                // 0-2, which matches that selection.
                case 0:
                    BtnEvidence.Content = BtnLeft.Content;
                    break;

                case 1:
                    BtnEvidence.Content = BtnRight.Content;
                    break;

                default:
                    //Copy content button - Copia o conteudo do botão
                    BtnEvidence.Content = BtnLeft.Content;
                    break;
            }
        }
        #endregion

        #region Propriety
        /// <summary>
        /// Set Font size - Setar tamanho da fonte dos botões
        /// </summary>
        [System.ComponentModel.Category("SetStyle")]
        public double SetFontSize
        {
            get
            {
                return m_dFontSize;
            }

            set
            {
                // This is the only place Resize runs. Until this property is set, the buttons keep
                // their inherited font size rather than 25. The enlarged label gets 1.25 times the
                // size, e.g. 25 gives 31.25.
                m_dFontSize = value;

                //Resize objects - Redimensiona os objetos
                Resize();
            }

        }

        /// <summary>
        /// Get name button eviden - Pegar o nome do botão evidenciado
        /// </summary>
        public string GetNameButtonEvidence
        {
            get
            {
                // Throws if the selected option's label was set to null.
                return BtnEvidence.Content.ToString();
            }
        }

        /// <summary>
        /// Content Button Left - Conteúdo da borda esquerda
        /// </summary>
        public string ContentButtonLeft
        {
            get
            {
                return BtnLeft.Content.ToString();
            }

            set
            {
                // The enlarged label is a copy, so it is refreshed only when the edited option is
                // the selected one.
                BtnLeft.Content = value;
                if(m_iSelectBtn == 0)
                {
                    BtnEvidence.Content = BtnLeft.Content;
                }
            }

        }

        /// <summary>
        /// Content Button Right - Conteúdo da borda direita
        /// </summary>
        public string ContentButtonRight
        {
            get
            {
                return BtnRight.Content.ToString();
            }

            set
            {
                BtnRight.Content = value;
                if (m_iSelectBtn == 1)
                {
                    BtnEvidence.Content = BtnRight.Content;
                }
            }

        }

        /// <summary>
        /// Select Button - Selecionar botão
        /// </summary>
        public int SelectButton
        {
            get
            {
                return m_iSelectBtn;
            }

            set
            {
                // The value is stored as given. Values other than 0 or 1 show the left option but
                // keep the raw value, so no ContentButton* setter refreshes the enlarged label
                // afterwards. This setter raises neither CheckLeft nor CheckRight.
                m_iSelectBtn = value;

                switch (m_iSelectBtn)
                {
                    case 0:
                        ButtonSelected(0);
                        BtnEvidence.Content = BtnLeft.Content;                        
                        break;

                    // ButtonSelected takes a grid column. Index 1 maps to column 2, covering
                    // columns 2-4 around BtnRight in column 3.
                    case 1:
                        ButtonSelected(2);
                        BtnEvidence.Content = BtnRight.Content;
                        break;

                    default:                        
                        ButtonSelected(0);                        
                        BtnEvidence.Content = BtnLeft.Content;
                        break;
                }

            }

        }

        #endregion

        #region Functions

        /// <summary>
        /// Resize controls - Rediomensionar os controles
        /// </summary>
        private void Resize()
        {
            //Resize BtnLeft - redimensiona o BtnLeft
            BtnLeft.FontSize = m_dFontSize;

            //Resize BtnRight - redimensiona o BtnRight
            BtnRight.FontSize = m_dFontSize;

            //Resize BtnAux - redimensiona o BtnAux
            BtnEvidence.FontSize = m_dFontSize + (m_dFontSize / 4);
                        
        }

        /// <summary>
        /// Button selected - Botão selecionado
        /// </summary>
        /// <param name="iIndex">Index button - Index do botão</param>
        private void ButtonSelected(int iIndex)
        {
            // Valid columns are 0 and 2. Spanning three columns and all rows makes the chosen
            // option appear enlarged over its neighbour.
            Grid.SetRow(BtnEvidence, 0);
            Grid.SetRowSpan(BtnEvidence, 3);
            Grid.SetColumn(BtnEvidence, iIndex);
            Grid.SetColumnSpan(BtnEvidence, 3);
        }
        #endregion

        #region Evento

        /// <summary>
        /// Uses the preview event because Button marks MouseLeftButtonUp handled for Click. Nothing
        /// here sets Handled, so a pen tap promoted to mouse input may notify twice.
        /// </summary>
        private void BtnLeft_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(0);
            m_iSelectBtn = 0;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnLeft.Content;

            // Raised only after the field and label are updated, and only if a handler is
            // attached. It fires even when this option was already selected.
            if (CheckLeft != null)
            {
                MouseEventArgs Eargs = new MouseEventArgs(e.MouseDevice, m_iSelectBtn);
                CheckLeft(sender, Eargs);
            }

        }

        private void BtnLeft_StylusUp(object sender, StylusEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(0);
            m_iSelectBtn = 0;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnLeft.Content;

            if (CheckLeft != null)
            {
                // StylusEventArgs carries no mouse device, so the args are built with the primary
                // mouse device.
                MouseEventArgs Eargs = new MouseEventArgs(Mouse.PrimaryDevice, m_iSelectBtn);
                CheckLeft(sender, Eargs);
            }
        }
        private void BtnRight_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(2);
            m_iSelectBtn = 1;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnRight.Content;
            if(CheckRight != null)
            {
                MouseEventArgs Eargs = new MouseEventArgs(e.MouseDevice, m_iSelectBtn);
                CheckRight(sender, Eargs);
            }
        }

        private void BtnRight_StylusUp(object sender, StylusEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(2);
            m_iSelectBtn = 1;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnRight.Content;
            if (CheckRight != null)
            {
                MouseEventArgs Eargs = new MouseEventArgs(Mouse.PrimaryDevice, m_iSelectBtn);
                CheckRight(sender, Eargs);
            }
        }
        #endregion
    }
}
