/*
 * Draws a scaled grid, a centre line and a draggable value cursor over the plot hosted in Poly,
 * placing every line, the label and the marker on Canvas2. SetGrid reads the real Y range stored
 * by UpdateRealMaxMin and the grid extents and plot size stored by UpdateDati. InitPointLine
 * rescales the cursor using the previous plot size that UpdateDati keeps. ViewLine copies the real
 * and pixel traces that the mouse handlers later read. While the cursor line is dragged, the
 * handlers find the trace segment under the pointer, interpolate the value linearly, and move the
 * line, marker and label. The new position is stored so a later resize can restore it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GraphLibrary
{
    /// <summary>
    /// Logica di interazione per GraphGrid.xaml
    /// </summary>
    public partial class GraphGrid : UserControl
    {
        /// <summary>
        /// Real sample values, index-aligned with m_DrawPointTrace: entry i here and entry i there
        /// describe the same sample. Both are filled only by ViewLine and are read while dragging.
        /// </summary>
        PointCollection m_RealValueTrace = new PointCollection(); 
        /// <summary>
        /// Pixel positions of the samples, in increasing X order, which the drag search and label
        /// clamping rely on.
        /// </summary>
        PointCollection m_DrawPointTrace = new PointCollection();


        /// <summary>
        /// Reassigned to a new Line for every grid line drawn, so it only ever refers to the last
        /// line added.
        /// </summary>
        Line GridLine = new Line();
        /// <summary>
        /// A single Line instance that SetGrid adds to Canvas2 on every call. A WPF element can
        /// have only one parent, so Canvas2 must be cleared (AzzeraGrid) before it is added again.
        /// </summary>
        Line MidLine = new Line();


        #region VARIABILI GRID

        bool m_bViewGrid = true;
        bool m_bViewMidLine = true;

        double m_dThicknessGrid = 1;
        double m_dThicknessMidLine = 3;

        Brush m_GridLineStroke = Brushes.Blue;
        Brush m_MidLineStroke = Brushes.Red;

        /// <summary>
        /// Dash pattern handed directly to StrokeDashArray, so every grid line shares this one
        /// collection object.
        /// </summary>
        DoubleCollection m_TratteggioGrid = new DoubleCollection() { 4 };
        DoubleCollection m_TratteggioMidLine = new DoubleCollection() { 4 };

        // MASSIMI ASSI
        double m_dMaxPointsHorizontalGrid;//larghezza max credo
        /// <summary>
        /// Filled by UpdateDati as Poly's current layout size minus m_dOffsetMargin; used as the
        /// length of the grid lines and of the cursor.
        /// </summary>
        double m_dMaxPointsVerticalGrid;//altezza max credo

        // MINIMA DISTANZA FRA 2 PIXEL CONSECUTIVI NELL ASSE X E Y
        double m_dMinDistancePixelAsseX = 30;
        /// <summary>
        /// Minimum on-screen gap between grid lines; SetGrid converts it into real units to pick
        /// the step.
        /// </summary>
        double m_dMinDistancePixelAsseY = 20;

        //MASSIMI GRAFICO
        double m_dMaxPolyHorizontalDraw;
        /// <summary>
        /// Pixel size of the drawn trace, as passed to UpdateDati; SetGrid uses it to map real
        /// values to pixels.
        /// </summary>
        double m_dMaxPolyVerticalDraw;

        double m_dOldMaxPolyHorizontalDraw;
        /// <summary>
        /// The plot size from the previous UpdateDati call, used by InitPointLine to rescale the
        /// cursor position after a resize.
        /// </summary>
        double m_dOldMaxPolyVerticalDraw;

        /// <summary>
        /// Set by the first InitPointLine call; after that InitPointLine ignores its arguments and
        /// rescales the stored point instead.
        /// </summary>
        bool m_bInit = false;

        // SCALE VERTICALI E ORIZZONTALI
        List<double> m_ScalaRealY = new List<double>();
        /// <summary>
        /// These two fields are not touched by the methods shown here; SetGrid fills the lists
        /// passed to it as arguments.
        /// </summary>
        List<double> m_ScalaRealX = new List<double>();

        // ESTREMI DEL GRAFICO, CORRISPONDONO AI MASSIMI ASSOLUTI
        double m_dMaxRealY;
        /// <summary>
        /// Real Y range set by UpdateRealMaxMin; the Y grid is laid out between these values.
        /// </summary>
        double m_dMinRealY;

        double m_dOffsetMargin;

        #endregion

        #region VARIABILI CURSORE
        Point m_InitialPointDraw = new Point(1, 1);
        /// <summary>
        /// Cursor position in pixels and the real value it shows. Drag updates both, and
        /// InitPointLine restores them on resize.
        /// </summary>
        Point m_InitialPointValue = new Point(1, 1);

        Point m_MousePosDown = new Point(1, 1);

        Brush m_LineToMoveStroke = Brushes.Red;

        /// <summary>
        /// Circle marker built in code (corner radii are half its size) that is centred on the
        /// trace point under the cursor.
        /// </summary>
        Rectangle m_EvidenceValue = new Rectangle();

        double m_dSizeSelectedSample = 5;
        Brush m_ColorSelectedSample = Brushes.Black;

        /// <summary>
        /// True between mouse-down on the cursor line and mouse-up on G2; it gates dragging and
        /// keeps the drag mouse pointer visible.
        /// </summary>
        bool m_bMouseDown = false;

        bool m_bViewValueLine = false;

        #endregion

        #region VARIABILE ETICHETTA
        double m_StrokeThicknessLabel = 1;
        #endregion
        
        public GraphGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On load, places the label at the stored cursor point, then either sets up and shows the
        /// cursor line and marker or hides them, according to ViewCursor.
        /// </summary>
        private void Controllo2_Loaded(object sender, RoutedEventArgs e)
        {
            UpdatePositionObject(L_WaveformValue, m_InitialPointDraw.X, m_InitialPointDraw.Y);
            if (m_bViewValueLine == true)
            {
                LineToMove.Visibility = Visibility.Visible;
                m_EvidenceValue.Visibility = Visibility.Visible;

                #region PARAMETRI CURSORE
                LineToMove.Stroke = m_LineToMoveStroke;
                LineToMove.StrokeThickness = 1;

                // LUNGHEZZA E POSIZIONE IN X
                LineToMove.X1 = m_InitialPointDraw.X;
                LineToMove.Y1 = 0;
                LineToMove.X2 = m_InitialPointDraw.X;
                // The cursor spans the full grid height, so it depends on UpdateDati having run
                // before load to be non-zero.
                LineToMove.Y2 = m_dMaxPointsVerticalGrid;

                // Shares Poly's left and right margins so the cursor X coordinates line up with
                // the trace pixels.
                LineToMove.Margin = new Thickness()
                {
                    Left = Poly.Margin.Left,
                    Top = 0,
                    Right = Poly.Margin.Right,
                    Bottom = 0
                };
                #endregion

                #region PARAMETRI QUADRATO CAMPIONI SELEZIONATI


                m_EvidenceValue.Width = m_dSizeSelectedSample;
                m_EvidenceValue.Height = m_dSizeSelectedSample;
                m_EvidenceValue.RadiusX = m_dSizeSelectedSample / 2;
                m_EvidenceValue.RadiusY = m_dSizeSelectedSample / 2;

                m_EvidenceValue.Stroke = m_ColorSelectedSample;
                m_EvidenceValue.StrokeThickness = 2;
                m_EvidenceValue.Fill = Brushes.Transparent as Brush;

                // Uses Poly's margin, and subtracts half the size below, so the marker's centre
                // falls on the point.
                m_EvidenceValue.Margin = Poly.Margin;

                UpdatePositionObject(m_EvidenceValue,
                    m_InitialPointDraw.X - m_EvidenceValue.Width / 2,
                    m_InitialPointDraw.Y - m_EvidenceValue.Height / 2);
                #endregion
            }
            else
            {
                LineToMove.Visibility = Visibility.Hidden;
                m_EvidenceValue.Visibility = Visibility.Hidden;
            }
        }

        #region PARAMETRI PUBBLICI ACCESSIBILI DALL'ESTERNO

        #region GRIGLIA
        [System.ComponentModel.Category("Grid Style")]
        public double OffsetMargin
        {
            get
            {
                return m_dOffsetMargin;
            }
            // Also forwards the value to Poly, keeping the plot and grid offsets in step.
            set
            {
                m_dOffsetMargin = value;
                Poly.OffsetMargin = m_dOffsetMargin;
            }
        }

        [System.ComponentModel.Category("Grid Style")]
        public bool ViewMidLine
        {
            get
            {
                return m_bViewMidLine;
            }
            set
            {
                m_bViewMidLine = value;
            }
        }



        [System.ComponentModel.Category("Grid Style")]
        public bool ViewGrid
        {
            get
            {
                return m_bViewGrid;
            }
            // Forwarded to Poly as well; SetGrid reads only the local copy.
            set
            {
                m_bViewGrid = value;
                Poly.ViewGrid = value;
            }
        }
        
        // spessore griglia
        [System.ComponentModel.Category("Grid Style")]
        public double SetGridThickness
        {
            get
            {
                return m_dThicknessGrid;
            }
            set
            {
                m_dThicknessGrid = value;
            }
        }

       // spessore linea centrale
        [System.ComponentModel.Category("Grid Style")]
        public double SetMidLineThickness
        {
            get
            {
                return m_dThicknessMidLine;
            }
            set
            {
                m_dThicknessMidLine = value;
            }
        }

        [System.ComponentModel.Category("Grid Style")]
        // colore griglia
        public Brush SetColorGrid
        {
            get
            {
                return m_GridLineStroke;
            }
            set
            {
                m_GridLineStroke = value;
            }
        }

        // colore linea centrale
        [System.ComponentModel.Category("Grid Style")]
        public Brush SetColorMidLine
        {
            get
            {
                return m_MidLineStroke;
            }
            set
            {
                m_MidLineStroke = value;
            }
        }

        // tratteggio linee
        [System.ComponentModel.Category("Grid Style")]
        public DoubleCollection SetHatchGrid
        {
            get
            {
                return m_TratteggioGrid;
            }
            set
            {
                m_TratteggioGrid = value;
            }
        }

        // tratteggio linea centrale
        [System.ComponentModel.Category("Grid Style")]
        public DoubleCollection SetHatchMidLine
        {
            get
            {
                return m_TratteggioMidLine;
            }
            set
            {
                m_TratteggioMidLine = value;
            }
        }
        #endregion

        #region CURSORE
        // setta il cursore
        [System.ComponentModel.Category("Cursor")]
        public Brush SetColorCursor
        {
            get
            {
                return m_LineToMoveStroke;
            }
            set
            {
                m_LineToMoveStroke = value;
            }
        }


        [System.ComponentModel.Category("Cursor")]
        public bool ViewCursor
        {
            get
            {
                return m_bViewValueLine;
            }
            // Only the cursor line is shown or hidden here; the marker's visibility is set in the
            // load handler.
            set
            {
                m_bViewValueLine = value;

                if (m_bViewValueLine == true)
                {
                    LineToMove.Visibility = Visibility.Visible;
                }
                else
                {
                    LineToMove.Visibility = Visibility.Hidden;
                }
            }
        }

        // setta colore punto nel grafico relativo alla posizione dell'asse verticale
        [System.ComponentModel.Category("Cursor")]
        public Brush SetColorSelectedSample
        {
            get
            {
                return m_ColorSelectedSample;
            }
            set
            {
                m_ColorSelectedSample = value;
            }
        }

        // setta dimensioni punto nel grafico relativo alla posizione dell'asse verticale
        [System.ComponentModel.Category("Cursor")]
        public double SetSizeSelectedSample
        {
            get
            {
                return m_dSizeSelectedSample;
            }
            set
            {
                m_dSizeSelectedSample = value;
            }
        }

        #endregion

        #region ETICHETTA
        // setta grandezza etichetta
        [System.ComponentModel.Category("Cursor")]
        public double SetStrokeThicknessLabel
        {
            get
            {
                return m_StrokeThicknessLabel;
            }
            // Values above 2 are clamped to 2; smaller values, including zero or negative ones,
            // are stored unchanged.
            set
            {
                if (value > 2)
                {
                    m_StrokeThicknessLabel = 2;
                    return;
                }
                m_StrokeThicknessLabel = value;
            }
        }
        #endregion

        public double MaxHorizontalPoints
        {
            get
            {
                return m_dMaxPointsHorizontalGrid;
            }
        }

        public double MaxVerticalPoints
        {
            get
            {
                return m_dMaxPointsVerticalGrid;
            }
        }

        /// <summary>
        /// True while the mouse pointer is the ScrollWE override that the cursor's MouseEnter sets,
        /// that is while hovering over or dragging the cursor. Mouse.OverrideCursor is
        /// application-wide, so any other code setting that cursor also makes this true.
        /// </summary>
        public bool SelectedCursor
        {
            get
            {
                if (Mouse.OverrideCursor == Cursors.ScrollWE)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region INIZIALIZZAZIONE PARAMETRI

        /// <summary>
        /// Must be called before SetGrid, whose Y step and Y tick positions divide by this range.
        /// </summary>
        public void UpdateRealMaxMin(double dMaxRealY, double dMinRealY)
        {
            m_dMaxRealY = dMaxRealY;
            m_dMinRealY = dMinRealY;
        }

        // riceve la posizione iniziale in pixel e la posizione iniziale del valore del campione
        public void InitPointLine(Point initPValue, Point initPDraw)
        {
            double dDrawX = initPDraw.X;
            double dDrawY = initPDraw.Y;

            double dValueX = initPValue.X;
            double dValueY = initPValue.Y;

            // se ho già inizializzato: serve per il ridimensionamento della finestra
            if (m_bInit)
            {
                // aggiorno la nuova posizione del punto relativa ai vecchi massimi in X e Y
                dDrawX = (m_InitialPointDraw.X * m_dMaxPolyHorizontalDraw) / m_dOldMaxPolyHorizontalDraw;
                dDrawY = (m_InitialPointDraw.Y * m_dMaxPolyVerticalDraw) / m_dOldMaxPolyVerticalDraw;

                // riprendo gli stessi campioni di prima
                dValueX = m_InitialPointValue.X;
                dValueY = m_InitialPointValue.Y;
            }
            // se sono al primo giro
            else m_bInit = true;

            m_InitialPointDraw = new Point(dDrawX, dDrawY);
            m_InitialPointValue = new Point(dValueX, dValueY);
        }
        #endregion

        #region RICALCOLO GRIGLIA DOPO LA FUNZIONE UPDATE DI GRAPHPOLYLINE
        // salvo i dati precedenti e massimi e minimi dell'oscilloscopio
        public void UpdateDati(double MaxHDrawPoly, double MaxVDrawPoly)
        {
            m_dMaxPointsHorizontalGrid = Poly.ColumnGraph.ActualWidth - m_dOffsetMargin;
            m_dMaxPointsVerticalGrid = Poly.Canvas1.ActualHeight - m_dOffsetMargin;

            m_dOldMaxPolyHorizontalDraw = m_dMaxPolyHorizontalDraw;
            m_dOldMaxPolyVerticalDraw = m_dMaxPolyVerticalDraw;

            m_dMaxPolyHorizontalDraw = MaxHDrawPoly;
            m_dMaxPolyVerticalDraw = MaxVDrawPoly;
        }

        #endregion

        #region AGGIORNAMENTO DATI SU GRAFICO
        // restituisce la traccia scalata
        public void UpdatePolyline(PointCollection p)
        {
            //cancella il grafico precedente
            Poly.AzzeraPolyline();

            // aggiorna le misure
            Poly.UpdateOffset();
            Poly.UpdateSize();

            // disegna il grafico
            Poly.DrawPointsPolyline(p);
        }

        // cancella la griglia
        public void AzzeraGrid()
        {
            // Removes every child of Canvas2, including the centre line, label and marker, so they
            // can be added again without a duplicate-parent error.
            Canvas2.Children.Clear();
        }

        // disegna la griglia
        public void SetGrid(List<Point> OriginalTrace, List<Point> scalaDrawX, List<double> scalaRealX, List<Point> scalaDrawY, List<double> scalaRealY)
        {
            // MINIMA DISTANZA IN PIXELS FRA I PUNTI DELL'ASSE X
            double MinDistancePixelAsse = m_dMinDistancePixelAsseX;

            double RealDistance, Passo, PuntoSalto, PuntoIniziale;
            
            #region LINEE ORIZZONTALI CRESCENTI GRIGLIA

            // IL PASSO DI SPOSTAMENTO INIZIALE DI 30 PIXEL RISPETTO ALL'ASSE X TRACCIATO (COSA IN REALE)
            RealDistance = MinDistancePixelAsse * (OriginalTrace[OriginalTrace.Count - 1].X - OriginalTrace[0].X) / m_dMaxPolyHorizontalDraw;

            // IL PASSO DI SPOSTAMENTO PARTE DALLA POTENZA DI 10 SUPERIORE
            Passo = Math.Pow(10, Math.Ceiling(Math.Log10(RealDistance)));

            // DIMEZZO IL PASSO FINCHE' RESTA MAGGIORE DELLA DISTANZA REALE
            while (Passo / 2 > RealDistance)
            {
                Passo = Passo / 2;
            }

            // TROVO IL PRIMO PUNTO APPROSSIMATO
            PuntoSalto = FindPointApprox(OriginalTrace[0].X, Passo);

            // INIZIO AD AGGIUNGERE PUNTI A SALTI DI PASSO
            PuntoIniziale = PuntoSalto;

            // TROVO GLI OFFSET
            double xSx = Poly.Margin.Left;

            // Pixel offset of the first line from the trace start, proportional to its real
            // distance from the first sample.
            double nValue = (m_dMaxPolyHorizontalDraw * (PuntoIniziale - OriginalTrace[0].X)) / (OriginalTrace[OriginalTrace.Count - 1].X - OriginalTrace[0].X);

            // Because UpdateDati set the grid height to Canvas1's height minus m_dOffsetMargin,
            // this equals half that margin as long as Canvas1 has not been resized since.
            double xOffset = (Poly.Canvas1.ActualHeight - m_dMaxPointsVerticalGrid) / 2;//offset

            // TROVO IL PRIMO OFFSET
            double oldValue = nValue;

            if (m_bViewGrid == true)
            {
                // PUNTI DI DISEGNO, DISEGNANDO FINO AL PUNTO MASSIMO IN PIXEL DELL'ASSE X
                while ((int)nValue <= m_dMaxPointsHorizontalGrid - xSx + oldValue - Poly.RowDownSpace.ActualHeight)
                {
                    GridLine = new Line();

                    GridLine.Stroke = m_GridLineStroke;
                    GridLine.StrokeThickness = m_dThicknessGrid;
                    GridLine.StrokeDashArray = m_TratteggioGrid;

                    GridLine.X2 = GridLine.X1 = nValue + xSx;

                    GridLine.Y1 = 0;
                    GridLine.Y2 = m_dMaxPointsVerticalGrid;



                    if (m_bViewGrid == true)
                    {
                        // AGGIUNGO I PUNTI ALLE LIST IN X
                        scalaDrawX.Add(new Point(GridLine.X2, GridLine.Y2));

                        scalaRealX.Add(PuntoSalto);

                        // The same left offset is used for every line; each line's own X1 and X2
                        // carry its position along the axis.
                        Canvas.SetLeft(GridLine, Poly.G1.ActualWidth - Poly.ColumnGraph.ActualWidth - Poly.ColumnSpace2.ActualWidth + m_dOffsetMargin);
                        Canvas.SetTop(GridLine, xOffset);

                        Canvas2.Children.Add(GridLine);
                    }

                    PuntoSalto = PuntoSalto + Passo;

                    oldValue = nValue;

                    // The pixel offset of the next tick is measured from the start of the trace.
                    // Example: span 1.0, width 600, step 0.05 gives 30 px per step.
                    nValue = (m_dMaxPolyHorizontalDraw * (PuntoSalto - OriginalTrace[0].X)) / (OriginalTrace[OriginalTrace.Count - 1].X - OriginalTrace[0].X);

                    // From here on, oldValue holds half the gap to the next line, not the previous
                    // position.
                    oldValue = (nValue - oldValue) / 2;
                }
                #endregion

                #region LINEE VERTICALI CRESCENTI GRIGLIA

                // Same step choice as for X, using the 20 px gap and the real range from
                // UpdateRealMaxMin.
                RealDistance = m_dMinDistancePixelAsseY * (m_dMaxRealY - m_dMinRealY) / m_dMaxPolyVerticalDraw;
                Passo = Math.Pow(10, Math.Ceiling(Math.Log10(RealDistance)));

                while (Passo / 2 > RealDistance)
                {
                    Passo = Passo / 2;
                }

                // Y ticks start at the largest step multiple not above the maximum and then step
                // downward, matching screen Y growing down.
                PuntoSalto = Math.Floor(m_dMaxRealY / Passo) * Passo;

                // PuntoSalto stays at the top tick value; nOldPunto walks downward by one step per
                // line.
                double nOldPunto = PuntoSalto;

                // TROVO GLI OFFSET
                double yUp = Poly.Margin.Top + Poly.RowUpSpace.ActualHeight;

                // Example: range from -2.7 to 7.3 over a height of 200 puts 6 at 200 × 1.3 / 10 =
                // 26 px, and the next line, at 4, at 66 px.
                nValue = (m_dMaxPolyVerticalDraw * (m_dMaxRealY - PuntoSalto)) / (m_dMaxRealY - m_dMinRealY);

                oldValue = nValue;

                // Shifts the vertical lines down by Poly's top row. This runs only when the grid
                // is shown, so it also moves the centre line below.
                xOffset += Poly.RowUpSpace.ActualHeight;

                // The step > 0 check stops the loop before it starts when the step is zero or
                // negative.
                while (Passo > 0 && (int)nValue <= m_dMaxPointsVerticalGrid - yUp)
                {
                    GridLine = new Line();

                    GridLine.Stroke = m_GridLineStroke;
                    GridLine.StrokeThickness = m_dThicknessGrid;

                    GridLine.StrokeDashArray = m_TratteggioGrid;

                    GridLine.X1 = 0;
                    GridLine.X2 = m_dMaxPointsHorizontalGrid;

                    GridLine.Y1 = GridLine.Y2 = nValue + yUp;

                    if (m_bViewGrid == true)
                    {
                        // AGGIUNGO I PUNTI ALLE LIST IN Y
                        scalaDrawY.Add(new Point(GridLine.X1, GridLine.Y1));

                        // Records the tick's real value, paired by index with the pixel point just
                        // added.
                        scalaRealY.Add(nOldPunto);

                        Canvas.SetLeft(GridLine, Poly.G1.ActualWidth - Poly.ColumnGraph.ActualWidth - Poly.ColumnSpace2.ActualWidth + m_dOffsetMargin);
                        Canvas.SetTop(GridLine, xOffset);

                        Canvas2.Children.Add(GridLine);
                    }

                    nOldPunto = nOldPunto - Passo;

                    oldValue = nValue;

                    // This gives the pixel distance below the maximum, scaled by the real Y
                    // range over the drawn height.
                    nValue = (m_dMaxPolyVerticalDraw * (m_dMaxRealY - nOldPunto)) / (m_dMaxRealY - m_dMinRealY);

                    oldValue = (nValue - oldValue) / 2;

                }
            }

            #endregion

            #region LINEA CENTRALE GRIGLIA
            // The centre line is drawn at half the grid height regardless of the real Y range.
            if (m_bViewMidLine == true)
            {
                MidLine.Stroke = m_MidLineStroke;
                MidLine.StrokeThickness = m_dThicknessMidLine;

                MidLine.StrokeDashArray = m_TratteggioMidLine;

                double yO = m_dMaxPointsVerticalGrid / 2;

                MidLine.X1 = 0;
                MidLine.X2 = m_dMaxPointsHorizontalGrid;

                MidLine.Y1 = MidLine.Y2 = yO;

                // Adds the top row height again, on top of the shift already applied when the grid
                // is shown.
                xOffset += Poly.RowUpSpace.ActualHeight;
                
                Canvas.SetLeft(MidLine, Poly.G1.ActualWidth - Poly.ColumnGraph.ActualWidth - Poly.ColumnSpace2.ActualWidth + m_dOffsetMargin);
                Canvas.SetTop(MidLine, xOffset);

                Canvas2.Children.Add(MidLine);
            }
            #endregion
        }

        // ritorna il numero approssimato del passo all'ultimo decimale
        // Es: dPoint 0.065646 e dPasso 0.01 -> ritorna 0.07
        public double FindPointApprox(double dPoint, double dPasso)
        {
            // Rounds up to the next multiple. For example, -0.23 with step 0.1 gives ceil(-2.3) ×
            // 0.1 = -0.2, which is toward zero for negatives.
            return Math.Ceiling(dPoint / dPasso) * dPasso;
        }
        #endregion

        #region FUNZIONI PER IL CURSORE E L'ETICHETTA

        #region GESTIONE ATTIVAZIONE E INIZIALIZZAZIONE
        /// <summary>
        /// attiva il cursore
        /// </summary>
        public void ViewLine(PointCollection RealValueTrace, PointCollection RescaleTrace)
        {
            if (m_bViewValueLine == true)
            {
                LineToMove.Visibility = Visibility.Visible;

                m_RealValueTrace.Clear();
                m_DrawPointTrace.Clear();
                // The PointCollection constructor copies the points, so later changes to the
                // caller's collections do not affect dragging.
                m_RealValueTrace = new PointCollection(RealValueTrace);
                m_DrawPointTrace = new PointCollection(RescaleTrace);
                #region PARAMETRI CURSORE
                // LUNGHEZZA E POSIZIONE IN X
                LineToMove.X1 = m_InitialPointDraw.X;
                LineToMove.Y1 = 0;
                LineToMove.X2 = m_InitialPointDraw.X;
                LineToMove.Y2 = m_dMaxPointsVerticalGrid;
                #endregion

                // STAMPO L'ETICHETTA
                StampLabelXY(L_WaveformValue, m_InitialPointValue.X, m_InitialPointValue.Y);
                // POSIZIONO L'ETICHETTA
                UpdatePositionObject(L_WaveformValue, m_InitialPointDraw.X, m_InitialPointDraw.Y);

                UpdatePositionObject(m_EvidenceValue,
                    m_InitialPointDraw.X - m_EvidenceValue.Width / 2,
                    m_InitialPointDraw.Y - m_EvidenceValue.Width / 2);


                Canvas2.Children.Add(L_WaveformValue);
                Canvas2.Children.Add(m_EvidenceValue);
            }
        }
        #endregion

        #region MOUSE EVENT CURSORE

        // metto la linea in modalità spostamento
        private void LineToMove_MouseDown(object sender, MouseButtonEventArgs e)
        {
            m_bMouseDown = true;

            // Positions are taken relative to Poly so they compare directly with the pixel trace.
            m_MousePosDown = e.GetPosition(Poly);

            // Capturing on G2 keeps its move and up events arriving even when the pointer leaves
            // the thin cursor line.
            G2.CaptureMouse();

        }

        // quando il mouse è sopra il cursore, lo cambio
        private void LineToMove_MouseEnter(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.ScrollWE;

        }
        // quando il mouse esce dall'area del cursore, resetto il cursore del mouse
        private void LineToMove_MouseLeave(object sender, MouseEventArgs e)
        {
            // While dragging, the ScrollWE pointer is kept even if the mouse slips off the line;
            // G2_MouseUp resets it.
            if (m_bMouseDown == false)
            {
                Mouse.OverrideCursor = null;
            }
        }


        // il mouse ha rilasciato la linea
        private void G2_MouseUp(object sender, MouseButtonEventArgs e)
        {
            m_bMouseDown = false;

            // Clears the drag flag and capture together, so later moves without a button press are
            // ignored.
            G2.ReleaseMouseCapture();

            // resetto il cursore del mouse
            Mouse.OverrideCursor = null;
        }

        // quando il mouse è cliccato e in movimento, sposto la linea se la posizione è dentro il tracciato
        // e aggiorno etichetta e campione selezionato
        private void G2_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_bMouseDown == true)
            {
                Point p_pos = e.GetPosition(Poly);

                // se la posizione X del mouse è compresa tra l'inizio del grafico e la fine del grafico
                if (m_DrawPointTrace[0].X < p_pos.X && p_pos.X <= m_DrawPointTrace[m_DrawPointTrace.Count - 1].X)
                {
                    #region RESEARCH APPROSSIMATEDDRAWPOINT (ASSE X)

                    int i_iAssignPointInPolyline = -1;
                    double x, x1, x2, x3, x4, y1, y2, y3, y4;

                    #region DRAW POINT DRAG

                    x = p_pos.X;

                    i_iAssignPointInPolyline = ResearchApprossimatedDrawY(x);

                    #endregion

                    #region VALUE POINT DRAG

                    // Points with index i and i - 1 bracket x. x1,y1 and x3,y3 are their pixel
                    // coordinates; x2,y2 and x4,y4 are their real values.
                    y2 = m_RealValueTrace[i_iAssignPointInPolyline].Y;
                    x2 = m_RealValueTrace[i_iAssignPointInPolyline].X;

                    y1 = m_DrawPointTrace[i_iAssignPointInPolyline].Y;
                    x1 = m_DrawPointTrace[i_iAssignPointInPolyline].X;

                    y4 = m_RealValueTrace[i_iAssignPointInPolyline - 1].Y;
                    x4 = m_RealValueTrace[i_iAssignPointInPolyline - 1].X;

                    y3 = m_DrawPointTrace[i_iAssignPointInPolyline - 1].Y;
                    x3 = m_DrawPointTrace[i_iAssignPointInPolyline - 1].X;

                    #region ASSEGNAZIONE E COMPENZAMENTO IN X DEL CURSORE
                    // ApproxRealX is the real X interpolated by x's position between the two pixel
                    // X values. ApproxRealY is the interpolated pixel Y used to place the marker.
                    // Example: x3 = 100, x1 = 110, x = 104 gives a fraction of 0.4, so real X from
                    // 2.0 to 2.5 becomes 2.2.
                    double ApproxRealX = (x2 - x4) * (x - x3) / (x1 - x3) + x4;
                    double ApproxRealY = (y1 - y3) * (x - x3) / (x1 - x3) + y3;
                    #endregion

                    #region INTERPOLAZIONE IN Y
                    // Interpolates the real Y at ApproxRealX. Continuing the example, real Y from
                    // 1 to 3 gives 1 + 2 × 0.2 / 0.5 = 1.8, which is the value printed.
                    double ApproxDrawY = (y2 - y4) * (ApproxRealX - x4) / (x2 - x4) + y4;
                    #endregion

                    #endregion

                    #endregion
                    LineToMove.X1 = LineToMove.X2 = x;

                    // valuto lo spostamento delle etichette
                    double dx, dy;
                    dx = x;
                    dy = ApproxRealY;
                    // Moves the label so it stays inside the trace area before it is placed.
                    CenterPositionLabel(ref dx, ref dy);
                    UpdatePositionObject(L_WaveformValue, dx, dy);

                    UpdatePositionObject(m_EvidenceValue,
                        x - m_EvidenceValue.Width / 2,
                        ApproxRealY - m_EvidenceValue.Height / 2);


                    #region ASSEGNAMENTO DEL VALORE APPROSSIMATO AL PUNTO REALE DA STAMPARE A VIDEO
                    StampLabelXY(L_WaveformValue, ApproxRealX, ApproxDrawY);

                    #region MODIFICA I PUNTI INIZIALI DI POSIZIONE DELL'ASSE E VALORE INIZIALE
                    // Stores the new pixel and value pair so InitPointLine can rescale it after a
                    // resize and ViewLine can redraw it.
                    m_InitialPointDraw = new Point(x, ApproxRealY);
                    m_InitialPointValue = new Point(ApproxRealX, ApproxDrawY);
                    #endregion

                    #endregion

                }
                m_MousePosDown = e.GetPosition(Poly);
            }

        }
        #endregion

        #region FUNZIONE RETURN PUNTO APPROSSIMATO

        /// <summary>
        /// Linear scan that returns the first index whose pixel X is at or right of the argument,
        /// or -1 if there is none. It relies on the pixel trace being in increasing X order.
        /// </summary>
        int ResearchApprossimatedDrawY(double dDrawX)
        {
            int iAssignPointInPolyline = -1;
            for (int i = 0; i < m_DrawPointTrace.Count; i++)
            {
                if (m_DrawPointTrace[i].X >= dDrawX)
                {
                    iAssignPointInPolyline = i;
                    break;
                }
            }

            return iAssignPointInPolyline;
        }

        #endregion

        #region GESTIONE ETICHETTA VALORI
        /// <summary>
        /// Flips the label to the other side of the point when it would pass the last trace X or
        /// the plot bottom, then pushes it back if the flip crosses the first trace X or the top.
        /// Example: label width 80, last X 500, point at 460 gives 540 &gt; 500, so X becomes 380.
        /// </summary>
        void CenterPositionLabel(ref double X, ref double Y)
        {
            if (X + L_WaveformValue.ActualWidth > m_DrawPointTrace[m_DrawPointTrace.Count - 1].X)
            {
                X = X - L_WaveformValue.ActualWidth;
            }

            if (Y + L_WaveformValue.ActualHeight > m_dMaxPolyVerticalDraw)
            {
                Y = Y - L_WaveformValue.ActualHeight;
            }

            if (X < m_DrawPointTrace[0].X)
            {
                X = X + L_WaveformValue.ActualWidth;
            }

            if (Y < 0)
            {
                Y = Y + L_WaveformValue.ActualHeight;
            }
        }
        #endregion

        #region FUNZIONI DI UTILITA
        /// <summary>
        /// Only sets Canvas attached properties, so positioning takes effect only for children of a
        /// Canvas.
        /// </summary>
        void UpdatePositionObject(UIElement L, double X, double Y)
        {
            Canvas.SetLeft(L, X);
            Canvas.SetTop(L, Y);
        }
        void StampLabelXY(Label L, double X, double Y)
        {
            // Numbers are formatted with the current culture and full precision, one per line.
            L.Content = "X: " + X.ToString() + "\n" + "Y: " + Y.ToString();
        }
        #endregion

        #endregion
    }
}
