using System;
using System.Security;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Dundas.Charting.WinControl;
using ElleLix.Diagnostics;

namespace ElleLix.HistClient.UI
{
  /// <summary>
  /// Draggable line across the chart at a position on its axis. The line is vertical when the axis
  /// is the time axis, horizontal otherwise.
  /// </summary>
  internal class aaTrendCursor : ITrendCursor
  {
    private aaChartControl m_trend;
    private Axis m_axis;
    private bool m_visible;
    private aaPenProperties m_penProperties;
    private double m_position;
    private const int MARGIN = 3;
    private bool m_IsCursorAtFirstOrLastPos;

    #region Constructors
    //
    // Class constructor
    public aaTrendCursor( aaChartControl trend, Axis axis )
    {
      // m_trend and m_visible are set before Position, whose setter reads them. With m_visible
      // false, IsActive is false, so no repaint is attempted during construction. The start is a
      // third along the axis, e.g. 100 on 0..300.
      m_trend = trend;
      m_visible = false;
      m_axis = axis;
      // Create default pen
      Pen = new aaPenProperties( Color.Black, 1, DashStyle.Solid );
      // Initializes cursor position
      Position = Axis.Minimum + ( Axis.Maximum - Axis.Minimum ) / 3.0;
      // Watch events on trend items changes
      m_trend.OnTrendItemAdded += new TrendItemDelegate(OnTrendItemsAddedRemoved);
      m_trend.OnTrendItemRemoved += new TrendItemDelegate(OnTrendItemsAddedRemoved);
      m_IsCursorAtFirstOrLastPos = false;
    }
    #endregion

    //
    // ITrendCursor interface
    #region Member documentation
    /// <summary>
    /// Returns the cursor <see cref="Axis"></see>
    /// </summary>
    #endregion
    public Axis Axis
    {
      get { return m_axis; }
    }

    #region Member documentation
    /// <summary>
    /// Gets or sets the visibility state of the cursor
    /// </summary>
    #endregion
    public bool Visible
    {
      // Never visible while the chart has no pens, whatever was set.
      get { return m_visible && m_trend.Items.Length > 0; }
      set
      {
        m_visible = value;
      }
    }

    #region Member documentation
    /// <summary>
    /// Gets or sets the <see cref="aaPenProperties">pen</see> used to 
    /// draw the cursor
    /// </summary>
    #endregion
    public aaPenProperties Pen
    {
      get { return m_penProperties; }
      set { m_penProperties = value; }
    }

    #region Member documentation
    /// <summary>
    /// Gets or sets the position of the cursor<br></br>
    /// This position will be coerced to the <see cref="Axis"></see> interval
    /// </summary>
    #endregion
    public double Position
    {
      get { return m_position; }
      set 
      {
        double oldPosition = Position;
        // The flag records whether the requested value lay beyond either end before clamping. It
        // is recomputed on every assignment.
        m_IsCursorAtFirstOrLastPos = false;

       /* 
        * This values is used at showing/hiding the tool tip -- to identify whether the cursor is at first position 
        * or last position, thereby faciliating snap back to the begining or end (depending on whether cursor is at 
        * first or last position) in the aaTrendControl class.  
        */
        if (value < Axis.Minimum)
        {
          Logger.LogTrace("Cursor value less than minimum");
          m_IsCursorAtFirstOrLastPos = true;
        }

        if (value > Axis.Maximum)
        {
          Logger.LogTrace("Cursor value greater than maximum");
          m_IsCursorAtFirstOrLastPos = true;
        }
        // Clamped to [Minimum, Maximum]. For example, 350 on 0..300 becomes 300 with the flag set.
        m_position = Math.Max( Axis.Minimum, Math.Min( value, Axis.Maximum ) );
        // Repaint happens only while the mouse is over the cursor. The dirty region is the old and
        // new line rectangles grown by 1 px on each side.
        if ( IsActive )
        {
          float x1, y1, x2, y2;
          GetCursorLine(oldPosition, out x1, out y1, out x2, out y2);
          // Computing dirty region
          using( Region invalidRegion = new Region( new RectangleF( x1 - 1, y1 - 1, x2 - x1 + 2, y2 - y1 + 2 ) ) )
          {
            GetCursorLine(Position, out x1, out y1, out x2, out y2);
            RectangleF moveDest = new RectangleF( x1 - 1, y1 - 1, x2 - x1 + 2, y2 - y1 + 2 );
            invalidRegion.Union( moveDest );
            m_trend.ChartImplementationInternal.CustomInvalidate( invalidRegion );
          }
        }
      }
    }

    /// <summary>
    /// Retrieves the Position towards, at which the cursor resides.
    /// </summary>
    public bool IsCursorAtFirstLastPosition
    {
      get { return m_IsCursorAtFirstOrLastPos; }
    }

    #region Member documentation
    /// <summary>
    /// Indicates whether or notthe cursor is actitve --- i.e. it can be moved
    /// </summary>
    #endregion
    public bool IsActive
    {
      get
      {
        // Hit test: the mouse must lie within MARGIN (3 px) of the line across it, and within its
        // length plus MARGIN along it. For example, a line at x = 200 is grabbed for x 197..203.
        if ( Visible && (m_trend.Enable3D == false) ) //removing the mouse operation for cursor in the case of 3D chart
        {
          try
          {
            float x1, x2, y1, y2;
            GetCursorLine(Position, out x1, out y1, out x2, out y2);
            double distance = double.MaxValue;
            if (Axis == m_trend.GetTimeAxis())
            {
              int pixel = GetMousePosition().Y;
              if (pixel >= y1 - MARGIN &&
                  pixel <= y2 + MARGIN)
              {
                distance = x1 - GetMousePosition().X;
              }
            }
            else
            {
              int pixel = GetMousePosition().X;
              if (pixel >= x1 - MARGIN &&
                  pixel <= x2 + MARGIN)
              {
                distance = y1 - GetMousePosition().Y;
              }
            }
            // distance stays MaxValue outside the line's extent, so the test fails there.
            return (Math.Abs(distance) <= MARGIN);
          }
          catch (Exception ex)
          {
            Logger.LogError(ex.ToString());
          }
        }
        return false;
      }
    }

    #region Member documentation
    /// <summary>
    /// Retrieves the cursor to display when dragging started. This must
    /// be a SizeWE or SizeNS cursor, depending on whether this cursor is associated
    /// to a vertical or an horizontal axis
    /// </summary>
    #endregion
    public Cursor SelectionCursor
    {
      get
      {
        // A vertical line, on the time axis, is dragged sideways.
        if (Axis == m_trend.GetTimeAxis())
        {
          return System.Windows.Forms.Cursors.SizeWE;
        }
        return System.Windows.Forms.Cursors.SizeNS;
      }
    }

    private System.Drawing.Point GetMousePosition()
    {
      return m_trend.PointToClient(Control.MousePosition);
    }

    #region Member documentation
    /// <summary>
    /// Draws the cursor using the specified <see cref="ChartGraphics">drawing surface</see>
    /// </summary>
    /// <param name="g">Drawing surface</param>
    #endregion
    public void DrawCursor( ChartGraphics g )
    {
      if ( Visible && m_trend.Visible )
      {
        using ( Pen p = new Pen( m_penProperties.Color, (float)m_penProperties.Width ) )
        {
          p.DashStyle = m_penProperties.Style;
          // Draw cursor line
          float x1, y1, x2, y2;
          GetCursorLine(Position, out x1, out y1, out x2, out y2);
          g.DrawLine(p, x1, y1, x2, y2);
          // Draw cursor square
          using ( Brush b = new SolidBrush( p.Color ) )
          {
            const int WIDTH = 3;
              // The square marks the (x2, y2) end, 12 px outside the plot: below it for the time
              // axis, right of it otherwise.
              g.FillRectangle(b, x2 - WIDTH / 2.0f, y2 - WIDTH / 2.0f, WIDTH, WIDTH);
          }
        }
      }
    }

    /// <summary>
    /// Returns the cursor bounds for the specified position.
    /// </summary>
    /// <param name="position">Cursor position</param>
    /// <param name="x1">First pixel in X</param>
    /// <param name="y1">First pixel in Y</param>
    /// <param name="x2">Second pixel in X</param>
    /// <param name="y2">Second pixel in Y</param>
    private void GetCursorLine(double position, out float x1, out float y1, out float x2, out float y2)
    {
      // Pixel y grows downwards, so for the time axis y1 is the top (value maximum, 5 px above)
      // and y2 the bottom (value minimum, 12 px below). For the value axis the line runs from 5 px
      // left of the time minimum to 12 px right of the maximum.
      if (Axis == m_trend.GetTimeAxis())
      {
        Axis valueAxis = m_trend.GetValueAxis();
        x1 = (float)Axis.ValueToPixelPosition(position);
        y1 = (float)valueAxis.ValueToPixelPosition(valueAxis.Maximum) - 5f;
        x2 = (float)Axis.ValueToPixelPosition(position);
        y2 = (float)valueAxis.ValueToPixelPosition(valueAxis.Minimum) + 12f;
      }
      else
      {
        Axis xAxis = m_trend.GetTimeAxis();
        x1 = (float)xAxis.ValueToPixelPosition(xAxis.Minimum) - 5f;
        y1 = (float)Axis.ValueToPixelPosition(position);
        x2 = (float)xAxis.ValueToPixelPosition(xAxis.Maximum) + 12f;
        y2 = (float)Axis.ValueToPixelPosition(position);
      }
    }

    #region Member documentation
    /// <summary>
    /// Updates the current position of the cursor using
    /// current mouse position
    /// </summary>
    #endregion
    public void UpdatePosition()
    {
      // PixelPositionToValue throws ArgumentException for pixels outside the plot. That is
      // swallowed, so moves off the chart are ignored without logging.
      try
      {
        if (Axis == m_trend.GetTimeAxis())
        {
          Position = Axis.PixelPositionToValue(GetMousePosition().X);
        }
        else
        {
          Position = Axis.PixelPositionToValue(GetMousePosition().Y);
        }
      }
      catch (System.ArgumentException)
      {
        //do not log for each mouse move outside trend viewer
      }
      catch (Exception ex)
      {
        Logger.LogError(ex.ToString());
      }
    }

    # region Cursor Event Listener callback functions

    private void OnTrendItemsAddedRemoved(Object sender, ITrendItemImpl trendItem)
    {
      Visible = m_visible;
    }

    #endregion

    #region IDisposable implementation

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    // Protected implementation of Dispose pattern.
    protected virtual void Dispose( bool disposing )
    {
      if( disposed )
        return;

      // Removing with a new delegate works because delegates compare equal by target and method.
      // The axis given to the constructor belongs to the chart, so it is only released here,
      // not disposed.
      if( disposing )
      {
        // Clean event listeners
        m_trend.OnTrendItemAdded -= new TrendItemDelegate(OnTrendItemsAddedRemoved);
        m_trend.OnTrendItemRemoved -= new TrendItemDelegate(OnTrendItemsAddedRemoved);

        // Free any other managed objects here. 
        if ( m_axis != null )
          m_axis = null;
      }

      disposed = true;
    }
      
    /// <summary>
    /// The finalizer touches no managed objects; it only marks the instance disposed.
    /// </summary>
    ~aaTrendCursor()      
    {
      // Do not re-create Dispose clean-up code here.      
      Dispose( false );
    }

    private bool disposed = false;

    #endregion IDisposable implementation
  }
}
