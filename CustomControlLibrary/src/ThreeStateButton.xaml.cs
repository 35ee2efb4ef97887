using System;

using CommonFunctions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControlLibrary
{
    /// <summary>
    /// Interaction logic for ThreeStateButton.xaml
    /// </summary>
    public partial class ThreeStateButton : UserControl
    {
        #region Factor

        //Factor - Estipulador        
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);

        //Find - Encontrador
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(ThreeStateButton));        

        //Factor - Estipulador
        public event RoutedEventHandler ChangeCustom
        {
            // The routed event bubbles, so an ancestor element can also listen with
            // AddHandler(ChangeCustomEvent, ...) without subscribing to this control directly.
            add
            {
                this.AddHandler(ChangeCustomEvent, value);
            }

            remove
            {
                this.RemoveHandler(ChangeCustomEvent, value);
            }
        }

        #endregion

        #region Global variable

        //Select Button - Selecionar botão
        private int m_iSelectBtn = 0;

        //Font size
        private double m_dFontSize = 25;

        #endregion

        #region function constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ThreeStateButton()
        {
            //Initilazed component - Inicia os componentes
            InitializeComponent();
            
            //Copy content button - Copia o conteudo do botão
            switch (m_iSelectBtn)
            {
                // m_iSelectBtn is always 0 when the constructor runs, so only this case is taken.
                // The XAML already places BtnEvidence over columns 0-2, which matches that
                // selection.
                case 0:
                    BtnEvidence.Content = BtnLeft.Content;                    
                    break;

                case 1:
                    BtnEvidence.Content = BtnCenter.Content;                    
                    break;

                case 2:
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
                // BtnEvidence only ever holds a copy of one option's label. This getter and the
                // ContentButton* getters throw if that label was set to null.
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
                // the selected one. Otherwise it keeps its old text.
                BtnLeft.Content = value;                
                if (m_iSelectBtn == 0)
                {
                    BtnEvidence.Content = BtnLeft.Content;
                }
            }

        }

        /// <summary>
        /// Content Button Center - Conteúdo da borda central
        /// </summary>
        public string ContentButtonCenter
        {
            get
            {
                return BtnCenter.Content.ToString();
            }

            set
            {
                BtnCenter.Content = value;
                if (m_iSelectBtn == 1)
                {
                    BtnEvidence.Content = BtnCenter.Content;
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
                if (m_iSelectBtn == 2)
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
                // The value is stored as given. Anything outside 0..2 displays the left option but
                // keeps the raw value, so no ContentButton* setter refreshes the enlarged label
                // afterwards. This setter never raises ChangeCustom.
                m_iSelectBtn = value;

                switch (m_iSelectBtn)
                {
                    case 0:
                        //Button selected - Botão selecionado
                        ButtonSelected(0);
                        //Copy content button - Copia o conteudo do botão
                        BtnEvidence.Content = BtnLeft.Content;                        
                        break;

                    // ButtonSelected takes a grid column, which is twice the selection index. For
                    // example, selection 1 gives column 2, spanning columns 2-4 around BtnCenter
                    // in column 3.
                    case 1:
                        //Button selected - Botão selecionado
                        ButtonSelected(2);
                        //Copy content button - Copia o conteudo do botão
                        BtnEvidence.Content = BtnCenter.Content;
                        break;

                    case 2:
                        //Button selected - Botão selecionado
                        ButtonSelected(4);
                        //Copy content button - Copia o conteudo do botão
                        BtnEvidence.Content = BtnRight.Content;
                        break;

                    default:
                        //Button selected - Botão selecionado
                        ButtonSelected(0);
                        //Copy content button - Copia o conteudo do botão
                        BtnEvidence.Content = BtnLeft.Content;
                        break;
                }

            }

        }

        #endregion

        #region Evento

        /// <summary>
        /// Applies the default font size once the control is loaded, so the enlarged label gets 25
        /// + 25/4 = 31.25. Later changes go through SetFontSize.
        /// </summary>
        private void UCThreeStateButton_Loaded(object sender, RoutedEventArgs e)
        {
            //Resize objects - Redimensiona os objetos
            Resize();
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

            //Resize BtnCenter - redimensiona o BtnCenter
            BtnCenter.FontSize = m_dFontSize;

            //Resize BtnRight - redimensiona o BtnRight
            BtnRight.FontSize = m_dFontSize;

            //Resize BtnAux - redimensiona o BtnAux
            BtnEvidence.FontSize = m_dFontSize + (m_dFontSize / 4);
        }

        /// <summary>
        /// Uses the tunnelling preview event because Button marks MouseLeftButtonUp handled for its
        /// own Click, so a plain MouseLeftButtonUp handler would not run. Neither handler sets
        /// Handled, so a pen tap promoted to mouse input may run this logic and raise ChangeCustom
        /// twice.
        /// </summary>
        private void BtnLeft_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(0);
            // The field and the enlarged label are updated before StateSelected. This way
            // ChangeCustom handlers that read SelectButton or GetNameButtonEvidence see the new
            // choice. The event fires even when this option was already selected.
            m_iSelectBtn = 0;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnLeft.Content;
            //Make changes - Aplica a classe de event
            StateSelected();
        }

        private void BtnLeft_StylusUp(object sender, StylusEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(0);
            m_iSelectBtn = 0;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnLeft.Content;
            //Make changes - Aplica a classe de event
            StateSelected();
        }

        private void BtnCenter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(2);
            m_iSelectBtn = 1;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnCenter.Content;
            //Make changes - Aplica a classe de event
            StateSelected();
        }

        private void BtnCenter_StylusUp(object sender, StylusEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(2);
            m_iSelectBtn = 1;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnCenter.Content;
            //Make changes - Aplica a classe de event
            StateSelected();
        }

        private void BtnRight_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(4);
            m_iSelectBtn = 2;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnRight.Content;
            //Make changes - Aplica a classe de event
            StateSelected();
        }

        private void BtnRight_StylusUp(object sender, StylusEventArgs e)
        {
            //Button selected - Botão selecionado
            ButtonSelected(4);
            m_iSelectBtn = 2;
            //Copy content button - Copia o conteudo do botão
            BtnEvidence.Content = BtnRight.Content;
            //Make changes - Aplica a classe de event
            StateSelected();
        }

        /// <summary>
        /// Button selected - Botão selecionado
        /// </summary>
        /// <param name="iIndex">Index button - Index do botão</param>
        private void ButtonSelected(int iIndex)
        {
            // BtnEvidence spans all three rows and three columns starting at iIndex, so it covers
            // the chosen button with a margin. It is drawn on top because it is declared last.
            // Valid columns are 0, 2 and 4.
            Grid.SetRow(BtnEvidence, 0);
            Grid.SetRowSpan(BtnEvidence, 3);
            Grid.SetColumn(BtnEvidence, iIndex);
            Grid.SetColumnSpan(BtnEvidence, 3);
        }
        #endregion

        #region Aply Change Class Event

        /// <summary>
        /// Raise event change - Levanta o evento de mudança
        /// </summary>
        private void RaiseNewInfoCustomEvent()
        {

            UserControlCustomEventArgs args = new UserControlCustomEventArgs(ChangeCustomEvent, this);
            RaiseEvent(args);
        }

        private void StateSelected()
        {
            RaiseNewInfoCustomEvent();
        }

        #endregion
    }
}
