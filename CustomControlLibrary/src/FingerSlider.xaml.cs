using CommonFunctions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes; 

namespace CustomControlLibrary
{
    /// <summary>
    /// Logica di interazione per UserControlFingerSlider.xaml
    /// </summary> 
    /// 

    public partial class FingerSlider : UserControl
    {
        //Indica il numero di elementi da visualizzare all'interno della componente
        private const int m_constiElement = 4;

        //Inidica il numero di elementi da visualizzare quando lo Slider è Circolare
        private const int m_constiElementSliderCircular = 3;

        //Indica la fine dell'inizializzazione dell'oggetto
        private bool m_bInitObject = false;

        //Indica l'offset iniziale della componente 
        private double m_dHorizontalOffset = 0;

        //Indica l'offset da dove deve partire l'evento Rilasciato 
        private double m_dStartOffset = 0;

        //Indica l'indice dell oggetto da visualizzare
        private int m_iObjectIndex = 0;

        //Indica il valore precendete dell'Offset
        private int m_iObjectIndexPrec = 0;

        //Indica l'intervallo da considerare per lo scorrimento
        private double m_dInterval = 0;

        //Indica che l'evento e stato rilasciato dalla scelta succesiva di un pagina
        private Boolean m_bEventReleased = false;

        //Indica la nuova posizione della scrollbar
        private Double m_dNewPosition = 0;

        //Classe dell'evento 
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);

        //Delegato dell'evento 
        public static readonly RoutedEvent ChangeCustomEvent;

        //vettore che indica il tipo di Oggetti da visualizzare
        private object[] m_vectorGraphics = new object[m_constiElement];

        //vettore che indica i Punti da visualizzare sull'oggetto
        private Ellipse[] m_vectorPoints = new Ellipse[m_constiElement];

        // vettore che indica i Container per visualizzare gli oggetti
        private Grid[] m_vectorContainer = new Grid[m_constiElement];

        //Indice dell'Elemento da visualizzare
        private int m_iElement = m_constiElement;

        //Indica che se attivato l'offset viene prelevato automaticamente
        private Boolean m_bStartOffset = true;

        //parametri per inserire le dimensioni dell'oggetto da replicare
        private double m_dSetObjectWidth = 300;

        private double m_dSetObjectHeight = 100;

        private double m_dMarginHorizontal = 10;

        private double m_dMarginVertical = 5;

        //Indica le dimensioni dei punti da gestire all'interno dello slider
        private double m_dDiameterPoints = 20;

        //Minima distanza di movimento per eseguire lo scory
        private Double m_dMinimumMovement = 30;

        //Indica l'animazione di sospensione utilizzato per attendere il prelevamento dell'Hardware
        private Storyboard m_Story = new Storyboard();


        public FingerSlider()
        {
            InitializeComponent();

        }

        //inizializzo il margine della vista
        static FingerSlider()
        {
            // Generate Event
            ChangeCustomEvent = (EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler),
                                                                  typeof(FingerSlider)));

            // Two-way binding by default. The callback copies each new value onto the pages panel.
            UIPropertyMetadata dpPropertyMetadata = new FrameworkPropertyMetadata(new Thickness(0),
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(dpPropertyMarginChanged));

            // Register the dp with the appropriate callback to set the dp
            IsMarginXProperty = DependencyProperty.Register("MarginX", typeof(System.Windows.Thickness), typeof(FingerSlider), dpPropertyMetadata);

        }

        //imposto la variazione del margine quando la proprietà viene attivata
        private static void dpPropertyMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FingerSlider)
            {
                (d as FingerSlider).StackPanelPages.Margin = (Thickness)e.NewValue;
            }
        }

        #region Inizializzazione
        /**********************************************************************************
         * GESTIONE PARAMETRI 
         * ********************************************************************************
         * Descrizione: Qui vengono gestiti tutti i parametri che vanno inseriti sull'oggetto
         * ********************************************************************************
         * ********************************************************************************/

        //forzo la distanza minima dello scorrimento 
        public Double MinimumMovement
        {
            get { return m_dMinimumMovement; }
            set { m_dMinimumMovement = value; }
        }

        //proprietà che indica il margine dell'Oggetto
        public Thickness MarginX
        {
            get { return (Thickness)GetValue(IsMarginXProperty); }
            set { SetValue(IsMarginXProperty, value); }
        }


        //proprietà che indica il margine dell'oggetto
        private static readonly DependencyProperty IsMarginXProperty;

        //impsotazione margine della vista
        #endregion
        #region Grafica
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public double SetObjectsWidth
        {
            get { return m_dSetObjectWidth; }
            set
            {
                m_dSetObjectWidth = value;
                // The control is exactly one page wide. The resulting SizeChanged resizes the
                // containers and re-centres.
                UCFingerSlider.Width = m_dSetObjectWidth;
            }
        }

        [System.ComponentModel.CategoryAttribute("Graphics")]
        public double SetObjectsHeight
        {
            get { return m_dSetObjectHeight; }
            set
            {
                m_dSetObjectHeight = value;
                UCFingerSlider.Height = m_dSetObjectHeight;
            }
        }

        //margine orizzontale del container
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public double MarginHorizontal
        {
            get { return m_dMarginHorizontal; }
            set
            {
                // Takes effect at the next resize, replacement or initialization.
                m_dMarginHorizontal = value;
            }
        }

        //margine verticale del container
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public double MarginVertical
        {
            get { return m_dMarginVertical; }
            set
            {
                m_dMarginVertical = value;
            }
        }

        //caricare uno o più elementi nel campo di conteggio degli elementi
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public object[] LoadElement
        {
            get { return m_vectorGraphics; }
            set
            {
                // Set first, so a later Loaded does not replace the supplied content with the
                // default pictures. It also lets ObjectIndex take effect immediately.
                m_bInitObject = true;

                // value must not be null. The page count follows its length.
                m_iElement = (value.Length);

                // Handlers are detached from the old dots while the old array is still reachable.
                RemovePointsEvent();
                // Old graphics are detached from their containers and panels first. A WPF element
                // can have only one visual parent, so the same objects can then be loaded again.
                ClearStackPanelObject();
                ClearContainerElement();
                ClearStackPanelPoints();
                m_vectorPoints = null;
                m_vectorGraphics = null;
                m_vectorContainer = null;

                // Shallow copy: later edits to the caller's array do not change the slots, but the
                // elements themselves are shared.
                m_vectorGraphics = (object[])value.Clone();

                m_vectorContainer = new Grid[m_iElement];

                m_vectorPoints = new Ellipse[m_iElement];

                // This must run before the Create calls because it builds the containers and dots.
                // It depends on the measured row height, so before layout nothing is built.
                InitializeSettingsElement();

                AssignPointsEvent();
                CreateContainerElement();
                CreateStackPanelObject();
                CreateStackPanelPoints();


                if (m_iElement >= m_constiElementSliderCircular)
                {
                    // Circular mode only ever holds three pages, so 300 wide pages give a 900 wide
                    // panel.
                    StackPanelPages.Width = m_dSetObjectWidth * m_constiElementSliderCircular;
                }
                else if (m_iElement < m_constiElementSliderCircular)
                {
                    // With one or two pages every page is present, e.g. 2 × 300 = 600.
                    StackPanelPages.Width = m_dSetObjectWidth * m_iElement;
                }

                // The previous ObjectIndex is kept and must still be inside the new count.
                // Before layout the circular containers do not exist yet; SizeChanged builds them.
                if (m_iElement < m_constiElementSliderCircular || m_vectorContainer[0] != null)
                {
                    ChangeIndex();
                }

            }
        }

        //Indice dell'oggetto da visualizzare
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public int ObjectIndex
        {
            set
            {
                // Keeps the old value for GetObjectIndexPrec before it is overwritten.
                m_iObjectIndexPrec = m_iObjectIndex;

                m_iObjectIndex = value;

                // Before LoadElement or ReplaceExistingElement has run, the value is only stored
                // and is used by the next ChangeIndex. No range check is done here.
                if (m_bInitObject == true)
                {
                    ChangeIndex();
                }
            }
            get
            {
                return m_iObjectIndex;
            }
        }

        [System.ComponentModel.CategoryAttribute("Graphics")]
        public int GetObjectIndexPrec
        {
            get
            {
                return m_iObjectIndexPrec;
            }
        }

        //Colore di sfondo per i container
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public Brush SetBackgroundGraphics
        {
            set
            {
                StackPanelPages.Background = value;
            }
            get { return StackPanelPages.Background; }
        }


        //Colore di sfondo per i punti
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public Brush SetBackgroundPoints
        {
            set
            {
                StackPanelPoints.Background = value;
            }
            get { return StackPanelPoints.Background; }
        }

        //Dimensione dei punti
        [System.ComponentModel.CategoryAttribute("Graphics")]
        public double SetSizePoints
        {
            set
            {
                m_dDiameterPoints = value;
                ResizeDimension();
            }
            get { return m_dDiameterPoints; }
        }

        //Campo per accertarsi di aver fatto lo scorrimento della scrollbar in modo corretto,
        //Poco predefinito,
        //non so come utilizzarlo
        public double GetWidthScroll
        {
            get
            {
                return StackPanelPages.ActualWidth;
            }
        }

        //Campo c per accertarsi di aver stoppato lo scorrimento della scrollbar in modo corretto,
        //Poco predefinito,
        //non so come utilizzarlo
        public double GetOffsetScroll
        {
            get
            {
                return m_dNewPosition;
            }
        }

        //Utilizzato per attendere la resa dell'animazione fintantos sono nell parte di trasparenza
        private void Storyboard_Completed(Object sender, EventArgs e)
        {
            // Stop uses the same containing object as Begin, which is possible because Begin was
            // called as controllable. Stopping removes the animated margin, so
            // StackPanelPages.Margin goes back to its own value.
            m_Story.Stop(this);
            ResetColorPoints();

            if (m_vectorPoints[m_iObjectIndex] != null)
            {
                m_vectorPoints[m_iObjectIndex].Opacity = 1;
            }
        }

        /**********************************************************************************
         * ANIMAZIONE
         * ********************************************************************************
         * Descrizione: Qui viene gestita l'animazione che si attiva quando viene fermata la scollbar
         * l'animazione serve ad oscurrare/schiarire l'oggetto come se fosse selezionato
         * ********************************************************************************
         * ********************************************************************************/
        public void StartAnimationTwoFrame(double dEnd, double dStart)
        {
            ((((Resources["StoryMoveSliderMoveTouchHand"] as Storyboard).Children[0] as ThicknessAnimationUsingKeyFrames).KeyFrames[0] as SplineThicknessKeyFrame)).Value = new Thickness(dStart, 0, 0, 0);
            ((((Resources["StoryMoveSliderMoveTouchHand"] as Storyboard).Children[0] as ThicknessAnimationUsingKeyFrames).KeyFrames[1] as SplineThicknessKeyFrame)).Value = new Thickness(dEnd, 0, 0, 0);

            // The key frames were written into this same resource just above, so this Begin plays
            // from dStart to dEnd over half a second. Note the parameter order: end first, then
            // start.
            m_Story = ((Storyboard)TryFindResource("StoryMoveSliderMoveTouchHand"));
            m_Story.RepeatBehavior = new RepeatBehavior(1);
            m_Story.Begin(this, true);
        }

        /**********************************************************************************
         * RIMPIAZZO L'OGGETTO ATTIVO 
         * ********************************************************************************
         * Descrizione: Funzione che permette di rimpiazzare l'oggetto già presente nello slider
         * *******************************************************************************
         * Restituisce:
         * - True : il nuovo oggetto è stato caricato correttamente
         * - False: il nuovo oggetto non è stato caricato correttamente
         * ******************************************************************************
         * ******************************************************************************/
        public Boolean ReplaceExistingElement(object obj, int iIndex)
        {
            Boolean bRestituisco = false;
            // Out-of-range indexes leave everything unchanged and return false.
            if (iIndex >= 0 && iIndex < m_iElement)
            {
                // Also stops Loaded from overwriting the content with the default pictures.
                m_bInitObject = true;
                double dHeightRow = GridRowPages.ActualHeight;
                m_vectorGraphics.SetValue(obj, iIndex);

                if (m_vectorContainer[iIndex] != null)
                {
                    int iCount = m_vectorContainer[iIndex].Children.Count;
                    for (int iCounter = 0; iCounter < iCount; iCounter++)
                    {
                        m_vectorContainer[iIndex].Children.RemoveAt(0);
                    }
                }
                // The container at iIndex must already exist, i.e. initialization has produced it.
                m_vectorContainer[iIndex].Children.Add(m_vectorGraphics[iIndex] as UIElement);

                // Uses the current row height, so the new graphic matches its neighbours.
                m_vectorGraphics[iIndex].GetType().GetProperty("Width").SetValue(m_vectorGraphics[iIndex], m_dSetObjectWidth - (m_dMarginHorizontal * 2));
                m_vectorGraphics[iIndex].GetType().GetProperty("Height").SetValue(m_vectorGraphics[iIndex], dHeightRow - (m_dMarginVertical * 2));

                ChangeIndex();
                bRestituisco = true;
            }
            return bRestituisco;
        }

        /**********************************************************************************
         * INIZIALIZZO GLI ELEMENTI DI DEFAULT 
         * ********************************************************************************
         * Descrizione: Funzione che permette di inizializzare l'oggetto
         * **********************************************************************************
         * **********************************************************************************/
        private void InitiliazeDefaultElement()
        {
            for (int iCounter = 0; iCounter < m_iElement; iCounter++)
            {
                Image Picture = new Image();
                
                // Default content is four pictures, G_1 to G_4, loaded from relative paths.
                Picture.Source = new BitmapImage(new Uri("ImagesFingerSlider\\ImagesGraphics\\G_" + (iCounter + 1) + ".jpg", UriKind.Relative));

                m_vectorGraphics[iCounter] = Picture;
            }

            InitializeSettingsElement();
        }

        //Inizializzazione degli oggetti utilizzatui
        public void InitializeSettingsElement()
        {
            try
            {
                Thickness ThicknessPoints = new Thickness(5, 0, 5, 0);
                BrushConverter bc = new BrushConverter();
                double dHeightRow = GridRowPages.ActualHeight;

                // Nothing is built until the row has a height and both dimensions fit twice their
                // margin. This keeps the inner graphic size from going negative.
                if (dHeightRow != 0 && dHeightRow >= (m_dMarginVertical * 2) && m_dSetObjectWidth != 0 && m_dSetObjectWidth >= (m_dMarginHorizontal * 2))
                {
                    for (int iCounter = 0; iCounter < m_iElement; iCounter++)
                    {
                        //Container
                        Grid c = new Grid();

                        c.Width = m_dSetObjectWidth;
                        c.Height = dHeightRow;
                        m_vectorContainer[iCounter] = c;

                        //Image
                        m_vectorGraphics[iCounter].GetType().GetProperty("Width").SetValue(m_vectorGraphics[iCounter], m_dSetObjectWidth - (m_dMarginHorizontal * 2));
                        // The graphic sits inside its container with a margin on each side. Width
                        // 300 with margin 10 gives 280, and row height 100 with margin 5 gives 90.
                        // Every element must expose settable double Width and Height properties.
                        m_vectorGraphics[iCounter].GetType().GetProperty("Height").SetValue(m_vectorGraphics[iCounter], dHeightRow - (m_dMarginVertical * 2));

                        //Point
                        Ellipse p = new Ellipse();

                        p.Fill = Brushes.White;
                        p.Stroke = (Brush)bc.ConvertFromString("#FF7E7E77");
                        // Half opacity marks a non-current dot; the current one is set to 1.
                        p.Opacity = 0.5;
                        p.Margin = ThicknessPoints;
                        p.Width = m_dDiameterPoints;      // Set Width
                        p.Height = m_dDiameterPoints;     // Set Height

                        m_vectorPoints[iCounter] = p;
                        // Dots are matched back to their page by this name, so names must stay
                        // unique and follow the index.
                        m_vectorPoints[iCounter].Name = "P_" + iCounter;//imposto il nome delle Point
                    }
                }
            }
            catch (Exception er)
            {
                // Any failure, such as an element without those properties, is absorbed here.
                // Slots not yet reached keep their previous contents.
                String strMessage = er.Message;
            }
        }

        //Effettua il random di un solo elemento
        private void ChangeIndex()
        {
            double dCustomXElement = m_dSetObjectWidth;
            double dNewPosition = dCustomXElement;

            if (m_iElement < m_constiElementSliderCircular)
            {
                // With fewer than three pages all pages sit side by side and are never rearranged.
                // The offset selects the page, e.g. index 1 at width 300 gives 300.
                dNewPosition = m_iObjectIndex * dCustomXElement;
            }
            else
            {
                // The three visible containers are rebuilt from the current index every time.
                // m_iObjectIndex must already be within 0..m_iElement-1 here, because the wrap in
                // SetNewElementToView only happens after these containers are picked.
                ClearStackPanelObject();
                if (m_iObjectIndex == m_iElement - 1)
                {
                    // On the last page the next neighbour wraps to page 0. With 4 pages at index 3
                    // the panel is [2,3,0].
                    StackPanelPages.Children.Add(m_vectorContainer[m_iObjectIndex - 1]);
                    StackPanelPages.Children.Add(m_vectorContainer[m_iObjectIndex]);
                    StackPanelPages.Children.Add(m_vectorContainer[0]);
                }
                else if (m_iObjectIndex == 0)
                {
                    // On page 0 the previous neighbour wraps to the last page. With 4 pages the
                    // panel is [3,0,1].
                    StackPanelPages.Children.Add(m_vectorContainer[m_iElement - 1]);
                    StackPanelPages.Children.Add(m_vectorContainer[m_iObjectIndex]);
                    StackPanelPages.Children.Add(m_vectorContainer[m_iObjectIndex + 1]);
                }
                else
                {
                    StackPanelPages.Children.Add(m_vectorContainer[m_iObjectIndex - 1]);
                    StackPanelPages.Children.Add(m_vectorContainer[m_iObjectIndex]);
                    StackPanelPages.Children.Add(m_vectorContainer[m_iObjectIndex + 1]);
                }
            }
            SetNewElementToView(m_iObjectIndex, dNewPosition);
        }

        //Assegna gli eventi associati alla scollbar dei punti ReleaseCapture
        private void AssignPointsEvent()
        {
            for (int iCounter = 0; iCounter < m_iElement; iCounter++)
            {
                if (m_vectorPoints[iCounter] != null)
                {
                    m_vectorPoints[iCounter].PreviewMouseLeftButtonUp += PointsMouseClick;
                    m_vectorPoints[iCounter].MouseEnter += PointsMouseOver;
                    m_vectorPoints[iCounter].MouseLeave += PointsMouseLeave;
                }
            }
        }

        //Rimuove gli eventi agganciati all'evento dei punti sulla scollbar
        private void RemovePointsEvent()
        {
            // Uses the old array's own length, since m_iElement may already hold the new count.
            int iCount = m_vectorPoints.Length;

            for (int iCounter = 0; iCounter < iCount; iCounter++)
            {
                if (m_vectorPoints[iCounter] != null)
                {
                    m_vectorPoints[iCounter].PreviewMouseLeftButtonUp -= PointsMouseClick;
                    m_vectorPoints[iCounter].MouseEnter -= PointsMouseOver;
                    m_vectorPoints[iCounter].MouseLeave -= PointsMouseLeave;
                }
            }
        }

        //Crea lo Stackpanel dedicato alla collocazione dell'oggetto da visualizzare
        private void CreateStackPanelObject()
        {
            ClearStackPanelObject();
            int iCounter = 0;

            if (m_iElement < m_constiElementSliderCircular)
            {
                for (iCounter = 0; iCounter < m_iElement; iCounter++)
                {
                    if (m_vectorContainer[iCounter] != null)
                    {
                        StackPanelPages.Children.Add(m_vectorContainer[iCounter]);
                    }
                }
            }
            else if (m_iElement > m_constiElementSliderCircular - 1)
            {
                // The first circular layout is [last, 0, 1], matching index 0 at an offset of one
                // page width. Before layout no container exists yet, and SizeChanged adds them.
                if (m_vectorContainer[m_iElement - 1] != null)
                {
                    StackPanelPages.Children.Add(m_vectorContainer[m_iElement - 1]);
                }
                for (iCounter = 0; iCounter < m_constiElementSliderCircular - 1; iCounter++)
                {
                    if (m_vectorContainer[iCounter] != null)
                    {
                        StackPanelPages.Children.Add(m_vectorContainer[iCounter]);
                    }
                }
            }
        }

        //Crea lo Stackpanel dedicato alla visualizzazione dei punti
        private void CreateStackPanelPoints()
        {
            ClearStackPanelPoints();

            int iCounter = 0;
            for (iCounter = 0; iCounter < m_iElement; iCounter++)
            {
                if (m_vectorPoints[iCounter] != null)
                {
                    StackPanelPoints.Children.Add(m_vectorPoints[iCounter]);
                }
            }
        }

        //Crea il Container per gli Elementi da visualizzare
        private void CreateContainerElement()
        {
            ClearContainerElement();

            int iCounter = 0;
            for (iCounter = 0; iCounter < m_iElement; iCounter++)
            {
                if (m_vectorContainer[iCounter] != null && m_vectorGraphics[iCounter] != null)
                {
                    m_vectorContainer[iCounter].Children.Add(m_vectorGraphics[iCounter] as UIElement);
                }
            }
        }

        //Pulisce la Stackpanel
        private void ClearStackPanelObject()
        {
            // The count is taken once and index 0 removed each time, which empties the collection.
            int iCount = StackPanelPages.Children.Count;
            for (int iCounter = 0; iCounter < iCount; iCounter++)
            {
                StackPanelPages.Children.RemoveAt(0);
            }
        }

        //Pulisce la Stackpanel
        private void ClearStackPanelPoints()
        {
            int iCount = StackPanelPoints.Children.Count;
            for (int iCounter = 0; iCounter < iCount; iCounter++)
            {
                StackPanelPoints.Children.RemoveAt(0);
            }
        }

        //Pulsice il container degli Elementi da visualizzare
        private void ClearContainerElement()
        {
            int iCount = m_vectorContainer.Length;
            for (int iCounter = 0; iCounter < iCount; iCounter++)
            {
                if (m_vectorContainer[iCounter] != null)
                {
                    int iCountChild = m_vectorContainer[iCounter].Children.Count;
                    for (int iCounterChild = 0; iCounterChild < iCountChild; iCounterChild++)
                    {
                        m_vectorContainer[iCounter].Children.RemoveAt(0);
                    }
                }
            }
        }

        //Riporto le trasparenze precedenti
        private void ResetColorPoints()
        {

            int iCount = m_vectorPoints.Length;
            for (int iCounter = 0; iCounter < iCount; iCounter++)
            {
                if (m_vectorPoints[iCounter] != null)
                {
                    m_vectorPoints[iCounter].Opacity = 0.5;
                }
            }
        }

        //Evento di inzio dell'oggetto     
        private void UCFingerSlider_Loaded(object sender, RoutedEventArgs e)
        {
            // Only when no content was supplied through LoadElement. A collapsed control or a zero
            // page width skips it.
            if (UCFingerSlider.Visibility != System.Windows.Visibility.Collapsed && m_dSetObjectWidth != 0 && m_bInitObject == false)
            {
                m_iElement = m_constiElement;

                InitiliazeDefaultElement();
                AssignPointsEvent();
                CreateContainerElement();
                CreateStackPanelObject();
                CreateStackPanelPoints();

                if (m_iElement >= m_constiElementSliderCircular)
                {
                    StackPanelPages.Width = m_dSetObjectWidth * m_constiElementSliderCircular;
                }
                else if (m_iElement < m_constiElementSliderCircular)
                {
                    StackPanelPages.Width = m_dSetObjectWidth * m_iElement;
                }

                ChangeIndex();
            }
        }

        //Evento che avviene durante lo scorrimento della scroll bar
        private void ScrollViewerPages_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (sender is ScrollViewer)
            {
                ScrollViewer ScrollViewer = sender as ScrollViewer;

                if (m_bEventReleased == false)
                {
                    Scrolling(ScrollViewer.ContentHorizontalOffset, false);
                }
                else
                {
                    // A scroll caused by the code becomes the new resting point. Start and current
                    // offsets both become the target position, and the flag is cleared so the next
                    // ScrollChanged is a user move again.
                    m_dStartOffset = m_dNewPosition;
                    m_dHorizontalOffset = m_dNewPosition;
                    m_bStartOffset = false;
                    m_bEventReleased = false;
                    // The target position is applied again so the view stays on it while the pages
                    // are rearranged.
                    ScrollViewerPages.ScrollToHorizontalOffset(m_dNewPosition);
                }
            }
        }

        //Campo di scorrimento per cambience la posizione della scrollbar

        /**********************************************************************************
         * CAMPO DI SCORRIMENTO
         * ********************************************************************************
         * Descrizione: Qui viene gestito lo scorrimento della scrollbar, selezionando con
         *              l'indice della scrollbar qual è lo Elemento da visualizzare
         * ********************************************************************************
         * @param( dHorizontalOffset   : offset del vertice attuale da dove inizia il movimento
         * @param( bExtern             : Indica se sono in uno scorrimento interno accadutto dal movimento
         *                               oppure sono in uno scorrimento di movimento esterno )              
         * ********************************************************************************
         * ********************************************************************************/
        public void Scrolling(double dHorizontalOffset, Boolean bExtern)
        {
            // The first scroll after a reset defines where the gesture started. Later scrolls only
            // update the current offset.
            if (m_bStartOffset == true)
            {
                m_dStartOffset = dHorizontalOffset;
                m_bStartOffset = false;
            }

            m_dHorizontalOffset = dHorizontalOffset;
            if (bExtern == true)
            {
                // bExtern is for a host driving the position. Internal calls from ScrollChanged
                // already reflect the real offset and must not scroll again.
                ScrollViewerPages.ScrollToHorizontalOffset(dHorizontalOffset);
            }
        }

        //Evento di rilascio del campo di scorrimento
        private void UCFingerSlider_PreviewStylusUp(object sender, StylusEventArgs e)
        {
            Release(e);
        }

        /**********************************************************************************
         * EVENTO DI RILASCIO
         * ********************************************************************************
         * Descrizione: Qui viene gestito il rilascio esterno dello scorrimento, se il
         * movimento è superiore rispetto alla distanza minima di scorrimento viene effettuato
         * il movimento altrimenti ritorna all'oggetto precedente
         * ********************************************************************************
         * ********************************************************************************/
        public void Release(RoutedEventArgs e)
        {
            double dCustomXElement = m_dSetObjectWidth;

            m_iObjectIndexPrec = m_iObjectIndex;
            int iIndexGrid = 2;

            // A swipe counts only when the scroll offset moved more than MinimumMovement since the
            // gesture began. Example: start 300, now 345, minimum 30 gives a difference of 45, so
            // the slider moves. A drag of 30 or less snaps back to the same page.
            if (Math.Abs(m_dStartOffset - m_dHorizontalOffset) > m_dMinimumMovement)
            {
                // Only a real swipe marks the stylus event handled, so elements under the finger
                // don't also treat the lift as a tap. Short moves are left to them.
                e.Handled = true;

                // Scorrimento verso SX
                if (m_dStartOffset - m_dHorizontalOffset < 0)
                {
                    m_iObjectIndex++;

                    if (m_iElement >= m_constiElementSliderCircular)
                    {
                        if (m_iObjectIndex >= m_iElement)
                        {
                            m_iObjectIndex = 0;
                        }

                        if (m_iObjectIndex + 1 >= m_iElement)
                        {
                            iIndexGrid = 0;
                        }
                        else
                        {
                            iIndexGrid = (m_iObjectIndex + 1);
                        }
                        //La sequenza e' 0->1->2
                        StackPanelPages.Children.RemoveAt(0);
                        // In circular mode the panel always holds previous, current and next, in
                        // that order. Going forward drops the leftmost and appends the new next.
                        // With 4 pages, [2,3,0] becomes [3,0,1] when page 3 advances to page 0.
                        // Index 2 is the end because only two items remain after the removal.
                        StackPanelPages.Children.Insert(2, m_vectorContainer[iIndexGrid]);
                    }
                    else
                    {
                        if (m_iObjectIndex >= m_iElement)
                        {
                            m_iObjectIndex = m_iElement - 1;
                        }
                    }
                }
                // Scorrimento verso DX
                else if (m_dStartOffset - m_dHorizontalOffset >= 0)
                {
                    m_iObjectIndex--;

                    if (m_iElement >= m_constiElementSliderCircular)
                    {
                        if (m_iObjectIndex < 0)
                        {
                            m_iObjectIndex = m_iElement - 1;
                        }

                        if (m_iObjectIndex - 1 < 0)
                        {
                            iIndexGrid = m_iElement - 1;
                        }
                        else
                        {
                            iIndexGrid = (m_iObjectIndex - 1);
                        }

                        //La sequenza e' 0->2->1
                        StackPanelPages.Children.RemoveAt(2);
                        // Going back drops the rightmost and puts the new previous in front. With
                        // 4 pages, [3,0,1] becomes [2,3,0] when page 0 goes back to page 3.
                        StackPanelPages.Children.Insert(0, m_vectorContainer[iIndexGrid]);
                    }
                    else
                    {
                        if (m_iObjectIndex < 0)
                        {
                            m_iObjectIndex = 0;
                        }
                    }
                }
            }
            else
            {
                e.Handled = false;
            }

            // Marks the coming scroll as programmatic, so ScrollChanged resets the gesture offsets
            // instead of recording it as a finger move.
            m_bEventReleased = true;


            int iNewIndex = m_iObjectIndex;
            // In circular mode the current page is always the middle of three, so the target
            // offset is one page width. Otherwise it is index times width, e.g. index 1 at width
            // 300 gives 300.
            double dNewElement = dCustomXElement;
            if (m_iElement < m_constiElementSliderCircular)
            {
                dNewElement = iNewIndex * dCustomXElement;
            }
            SetNewElementToView(iNewIndex, dNewElement);
            // The host is notified on every release, even when the move was below the threshold
            // and the index did not change. Compare ObjectIndex with GetObjectIndexPrec to tell.
            ChannelSelected();
        }

        //Effettua lo scorrimento sull elemento indicato e sulla scrllbar
        private void SetNewElementToView(int iObjectIndex, double dNewPositionObject)
        {
            int iObject = iObjectIndex;
            m_dNewPosition = dNewPositionObject;

            // ScrollViewer applies this offset at its next layout pass, so ScrollChanged arrives
            // after this method returns. That is why the flags set below are already in place when
            // it does.
            ScrollViewerPages.ScrollToHorizontalOffset(dNewPositionObject);

            ResetColorPoints();

            /**********************************************************************************
             * FORZO L'INDICE DA VISUALIZZARE 
             * ********************************************************************************
             * SE L'ELEMENTO E' MAGGIORE O MINORE DEGLI ELEMENTI PRESENTI NELL'ARRAY CALCOLA
             * L'INDICE CORRETTO DELLO CONTROL DA VISUALIZZARE
             * ********************************************************************************
             * ********************************************************************************/
            if (m_iElement >= m_constiElementSliderCircular)
            {
                // Circular mode wraps out-of-range indexes to the other end. The clamp below is
                // for fewer than three pages, where there is no wrap.
                if (iObject >= m_iElement)
                {
                    iObject = 0;
                }
                else if (iObject < 0)
                {
                    iObject = m_iElement - 1;
                }
            }
            else if (m_iElement < m_constiElementSliderCircular)
            {
                if (iObject >= m_iElement)
                {
                    iObject = m_iElement - 1;
                }
                if (iObject < 0)
                {
                    iObject = 0;
                }
            }

            m_iObjectIndex = iObject;

            //Visualizzazione dei punti
            m_dStartOffset = m_dNewPosition;
            m_dHorizontalOffset = m_dNewPosition;

            // Lets the next user scroll capture its own start offset. The pending programmatic
            // scroll is absorbed by ScrollChanged through m_bEventReleased.
            m_bStartOffset = true;
            m_bEventReleased = true;

            if (iObject < m_vectorPoints.Length && m_vectorPoints[iObject] != null)
            {
                m_vectorPoints[iObject].Opacity = 1;
            }
        }

        /**********************************************************************************
         * FORZO LA SELEZIONE DEL PUNTO IN MODO MANUALE
         * ********************************************************************************
         * Descrizione: Qui viene gestita la selezione del punto in modo forzato cambiando
         *              man mano l'indice e facendo i controlli delle conseguenze
         * ********************************************************************************
         * @param iIndexPoint: Indice del punto da selezionare 
         ***********************************************************************************/
        public void FakeSelectPoint(int iIndexPoint)
        {
            // This only highlights a dot; the index and scroll position do not change.
            // Out-of-range values are clamped, not wrapped.
            int iIndex = iIndexPoint;

            ResetColorPoints();

            if (iIndex >= m_iElement)
            {
                iIndex = m_iElement - 1;
            }
            else if (iIndex < 0)
            {
                iIndex = 0;
            }

            if (m_vectorPoints[iIndex] != null)
            {
                m_vectorPoints[iIndex].Opacity = 1;
            }
        }

        //Evento di seleizone di un punto mentre avviene lo scrollamento effettuando la visualizzazione
        // dell'oggetto da parte della Scrollbar
        private void PointsMouseClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is Ellipse)
            {
                String strNome = (sender as Ellipse).Name;

                for (int iCounter = 0; iCounter < m_iElement; iCounter++)
                {
                    if (m_vectorPoints[iCounter].Name == strNome)
                    {
                        // The previous index is recorded before the change so the host can read
                        // both.
                        m_iObjectIndexPrec = m_iObjectIndex; 
                        m_iObjectIndex = iCounter;

                        ChangeIndex();
                        ChannelSelected();
                        break;
                    }
                }
            }
        }

        // Fisso coloro i punti non ancora visualizzati che stanno sulla scrollbar
        private void PointsMouseOver(object sender, MouseEventArgs e)
        {
            // OverrideCursor applies to the whole application until the leave handler sets it
            // back.
            Mouse.OverrideCursor = Cursors.Hand;

            if (sender is Ellipse)
            {
                String strNome = (sender as Ellipse).Name;

                for (int iCounter = 0; iCounter < m_iElement; iCounter++)
                {
                    // The current page's dot is skipped, so hovering never dims it on leave.
                    if (m_vectorPoints[iCounter].Name == strNome &&
                            m_vectorPoints[iCounter].Name != m_vectorPoints[m_iObjectIndex].Name)
                    {
                        m_vectorPoints[iCounter].Opacity = 1;
                    }
                }
            }
        }

        // Fisso coloro i punti non ancora visualizzati che stanno sulla scrollbar
        private void PointsMouseLeave(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
            if (sender is Ellipse)
            {
                String strNome = (sender as Ellipse).Name;
                for (int iCounter = 0; iCounter < m_iElement; iCounter++)
                {
                    if (m_vectorPoints[iCounter].Name == strNome &&
                            m_vectorPoints[iCounter].Name != m_vectorPoints[m_iObjectIndex].Name)
                    {
                        m_vectorPoints[iCounter].Opacity = 0.5;
                    }
                }
            }
        }



        //Evento di ridimensionamento della finestra 
        private void UCFingerSlider_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double dHeightRow = GridRowPages.ActualHeight;

            // A collapsed control or an unmeasured row keeps the current sizes.
            if (UCFingerSlider.Visibility != System.Windows.Visibility.Collapsed && m_dSetObjectWidth != 0 && dHeightRow != 0)
            {
                // Content loaded before layout is built here, once the row has a height.
                if (m_bInitObject == true && m_iElement > 0 && m_vectorContainer[0] == null)
                {
                    InitializeSettingsElement();
                    AssignPointsEvent();
                    CreateContainerElement();
                    CreateStackPanelObject();
                    CreateStackPanelPoints();
                }

                for (int iCounter = 0; iCounter < m_iElement; iCounter++)
                {
                    if (m_vectorGraphics[iCounter] != null && m_vectorContainer[iCounter] != null && dHeightRow >= (m_dMarginVertical * 2) && m_dSetObjectWidth >= (m_dMarginHorizontal * 2))
                    {
                        m_vectorContainer[iCounter].Width = m_dSetObjectWidth;
                        m_vectorContainer[iCounter].Height = dHeightRow;

                        m_vectorGraphics[iCounter].GetType().GetProperty("Width").SetValue(m_vectorGraphics[iCounter], m_dSetObjectWidth - (m_dMarginHorizontal * 2));
                        m_vectorGraphics[iCounter].GetType().GetProperty("Height").SetValue(m_vectorGraphics[iCounter], dHeightRow - (m_dMarginVertical * 2));
                    }

                }
                // Stabilisco se si mette il primo elemento 
                // oppure lascio il primo di base.
                if (m_iElement > 0 && m_vectorGraphics[0] != null && m_vectorContainer[0] != null && dHeightRow >= (m_dMarginVertical * 2))
                {
                    if (m_iElement >= m_constiElementSliderCircular)
                    {
                        StackPanelPages.Width = m_dSetObjectWidth * m_constiElementSliderCircular;
                    }
                    else if (m_iElement < m_constiElementSliderCircular)
                    {
                        StackPanelPages.Width = m_dSetObjectWidth * m_iElement;
                    }

                    // Offsets are multiples of the page width, so the view is re-centred after any
                    // resize.
                    ChangeIndex();
                }
            }
        }

        //ridimensiona le dimensioni dei punti
        private void ResizeDimension()
        {
            // Only existing dots are resized; dots built later read m_dDiameterPoints themselves.
            if (m_vectorPoints != null)
            {
                for (int iCounter = 0; iCounter < m_iElement; iCounter++)
                {
                    if (m_vectorPoints[iCounter] != null)
                    {
                        m_vectorPoints[iCounter].GetType().GetProperty("Width").SetValue(m_vectorPoints[iCounter], m_dDiameterPoints);
                        m_vectorPoints[iCounter].GetType().GetProperty("Height").SetValue(m_vectorPoints[iCounter], m_dDiameterPoints);
                    }
                }
            }
        }

        //Evento dell'estensione dell'oggetto per notificare che ho effettuato il cambio dell'oggetto da visualizzare
        public event RoutedEventHandler ChangeCustom
        {
            add { AddHandler(ChangeCustomEvent, value); }
            remove { RemoveHandler(ChangeCustomEvent, value); }
        }

        // This method raises the CustomEvent.
        void RaiseNewInfoCustomEvent(DependencyObject UcParent)
        {
            // The args communicate this UserControl and its
            // parent UserControl.
            UserControlCustomEventArgs newEventArgs = new CommonFunctions.UserControlCustomEventArgs(FingerSlider.ChangeCustomEvent,
                                                                        this, UcParent);

            // This is the call that does the actual raising of the event.
            RaiseEvent(newEventArgs);
        }

        //Evento che restituisce le modifiche apportate dall'oggetto richiamato
        private void ChannelSelected()
        {
            // The walk starts at the visual parent, so this slider is never reported as its own
            // parent.
            DependencyObject p = VisualTreeHelper.GetParent(this);
            if (p != null)
            {
                // IsSubclassOf excludes the type itself, so only a class derived from UserControl
                // stops the walk, not a plain UserControl. If none is found, p ends as null and
                // the event still goes out with a null parent.
                while (p.GetType().IsSubclassOf(typeof(UserControl)) == false)
                {
                    p = VisualTreeHelper.GetParent(p);

                    if (p == null)
                        break;
                }

                //Esce dal ciclo , e' un User CustomControlLibrary, fine, solleva un evento verso il DemoControl
                RaiseNewInfoCustomEvent(p);
            }
        }

        // Scorrimento lento verso sinistra
        private void RpBtnSlowGraph_Click(object sender, RoutedEventArgs e)
        {
            if (m_dInterval > 0)
            {
                ScrollViewerPages.ScrollToHorizontalOffset(ScrollViewerPages.HorizontalOffset - 600);
            }
            else if (m_dInterval < 0)
            {
                ScrollViewerPages.ScrollToHorizontalOffset(ScrollViewerPages.HorizontalOffset + 600);
            }
        }

        private void ScrollViewerPages_ManipulationBoundaryFeedback(object sender, System.Windows.Input.ManipulationBoundaryFeedbackEventArgs e)
        {
            // Handling boundary feedback keeps the window from being pulled along when a pan runs
            // past the content edge.
            e.Handled = true;
        }

        private void UCFingerSlider_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        private void UCFingerSlider_StylusLeave(object sender, StylusEventArgs e)
        {
            // A stylus that leaves the control is treated like a lift, so a swipe ending outside
            // still snaps to a page.
            Release(e);
            // After the release has snapped the page, panning is switched off and back on so the
            // ScrollViewer's touch panning starts fresh, still horizontal only.
            ScrollViewerPages.PanningMode = PanningMode.None;
            ScrollViewerPages.PanningMode = PanningMode.HorizontalOnly;
            e.Handled = true;
        }




        #endregion
    }
}
