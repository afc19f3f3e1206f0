using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Threading;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

using Microsoft.Win32;

using ElleLix.HistClient;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using ElleLix.Diagnostics;

using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
  #region Class documentation
  /// <summary>
  /// List representing all annotations displayed on a <see cref="aaChartControl">chart</see>.
  /// </summary>
  #endregion
  internal class aaTrendAnnotationsList
  {
    /// <summary>
    /// Attaches a new annotation at normalized point (x, y) to the pen whose curve passes closest
    /// to y at that time. Each pen's value is read at when plus its TimeOffset, so shifted pens are
    /// compared at their own time. On a tie the earlier pen wins because the test is strict.
    /// </summary>
    private aaChartControl m_trend;
    private Series m_series;
    //
    // Class constructor
    #region Constructor documentation
    /// <summary>
    /// Initializes a new <see cref="aaTrendAnnotationsList"></see> instance
    /// </summary>
    /// <param name="trend">The <see cref="aaChartControl">chart</see></param>
    /// <param name="series">THe series used to display the anntations</param>
    #endregion
    public aaTrendAnnotationsList( aaChartControl trend, Series series )
    {
      m_trend = trend;
      m_series = series;
    }

    #region Member documentation
    /// <summary>
    /// Returns the <see cref="aaChartControl">chart</see> associated with this
    /// annotations list.
    /// </summary> 
    #endregion
    public aaChartControl Trend
    {
      get { return m_trend; }
    }

    #region Member documentation
    /// <summary>
    /// Returns the <see cref="Series"></see> associated with this
    /// annotations list
    /// </summary> 
    #endregion
    public Series Series
    {
      get { return m_series; }
    }

    #region Member documentation
    /// <summary>
    /// Returns the collection of annotations (<see cref="DataPointCollection"></see>) for this
    /// <see cref="aaChartControl">chart</see>.
    /// </summary> 
    #endregion
    public DataPointCollection Points
    {
      get { return Series.Points; }
    }

    #region Member documentation
    /// <summary>
    /// Gets or sets the visibility state of this annotations list. When
    /// <b>Visible</b> is <b>False</b> no annotations will be displayed on
    /// the associated <see cref="aaChartControl">chart</see>.
    /// </summary> 
    #endregion
    public bool Visible
    {
      get { return Series.Enabled; }
      set { Series.Enabled = value; }
    }

    #region Member documentation
    /// <summary>
    /// Resets the annotations list by clearing all of its items
    /// </summary>
    #endregion
    public void Reset()
    {
      Points.Clear();
    }

    internal virtual void AddAnnotation( double x, double y )
    {
      DateTime when = Trend.FromNormalizedTime( x );
      int index = 0;
      double distance = double.MaxValue;
      int i = 0;
      foreach ( aaTrendItem item in Trend.Items )
      {
        double itemDist = Math.Abs( item.NormalizedValueAtTime( when + item.TimeOffset ) - y );
        if ( itemDist < distance )
        {
          distance = itemDist;
          index = i;
        }
        ++i;
      }
      // The stored time is shifted by the chosen pen's offset. For example, a click at 10:00 on a
      // pen offset by one hour files the comment at 11:00.
      Trend.AddAnnotation( when + Trend.Items[index].TimeOffset, Trend.Items[index].Name );
    }

    #region Member documentation
    /// <summary>
    /// Retrieves the annotations from the specified servers over the time
    /// interval [<i>startTime</i>;<i>endTime</i>], appends them to the existing 
    /// annotations and adds them to the annotations <see cref="Points"></see> collection.
    /// </summary>
    /// <param name="startTime">Start of the time interval</param>
    /// <param name="endTime">End of the time interval</param>
    #endregion

    [PermissionSet( SecurityAction.Demand, Name = "Execution" )]
    public void RetrieveAnnotations( DateTime startTime, DateTime endTime )
    {
      // Date handling below runs under en-US with ':' as time separator. The thread culture is
      // swapped only when the current separator differs, and it is restored in finally.
      Thread thrd = Thread.CurrentThread;
      CultureInfo saveCultureInfo = thrd.CurrentCulture;
      CultureInfo cultureInfo = new CultureInfo( "en-US" );
      cultureInfo.DateTimeFormat.TimeSeparator = ":";

      // Setting CurrentCulture needs ControlThread permission. The assert is reverted in finally
      // on every path.
      SecurityPermission perm = new SecurityPermission( SecurityPermissionFlag.ControlThread );
      perm.Assert();
      if ( saveCultureInfo.DateTimeFormat.TimeSeparator != cultureInfo.DateTimeFormat.TimeSeparator )
      {
        thrd.CurrentCulture = cultureInfo;
      }
      try
      {
        if ( Trend.RetrieveAnnotations )
        {
          // Remove unused annotations
          ArrayList toRemove = new ArrayList();
          // Drops held annotations outside the window, shifted by each one's offset.
          // Those inside are kept, and the whole window is fetched again; held ones are
          // skipped by key.
          foreach ( aaTrendAnnotation annot in Points )
          {
            if ( annot.When < startTime + annot.TimeOffset || annot.When > endTime + annot.TimeOffset )
              toRemove.Add( annot );
          }
          foreach ( aaTrendAnnotation annot in toRemove )
            Points.Remove( annot );

          // Retrieve annotations by server
          IDictionaryEnumerator e0 = Trend.ItemsByServer().GetEnumerator();
          while ( e0.MoveNext() )
          {
            IServerBase server = (IServerBase)e0.Key;
            if (server.LoggedOn)
            {
              ArrayList rawTags = new ArrayList();
              SortedList familyIgnoreList = new SortedList();
              SortedList family = new SortedList();
              ArrayList trendItemsList = new ArrayList();
              foreach (aaTrendItem item in (ArrayList)e0.Value)
              {
                // Pens without offset share one query per server. Each offset pen is queried
                // alone, with its window shifted by its offset.
                if (item.TimeOffset.Equals(TimeSpan.Zero))
                {
                  rawTags.Add(item.Tag);
                  trendItemsList.Add(item);
                }
                else
                {
                  // Tags of offset pens are left out of the shared query and out of its duplicate
                  // set.
                  if (!familyIgnoreList.Contains(item.Tag.Name))
                    familyIgnoreList.Add(item.Tag.Name, item.Tag);
                  DateTime minTimeForAnnot = startTime + item.TimeOffset;
                  DateTime maxTimeForAnnot = endTime + item.TimeOffset;
                  // family holds this pen's existing annotations by key so CreateAnnotations skips
                  // them. SortedList.Add throws on a repeated key, which ends the whole retrieval
                  // in the catch below.
                  family.Clear();
                  foreach (aaTrendAnnotation annot in Points)
                  {
                    if (annot.TrendItem == item)
                    {
                      family.Add(annot.Key, annot);
                    }
                  }
                  aaTag[] tags = new aaTag[] { item.Tag };
                  ArrayList list = new ArrayList();
                  list.Add(item);
                  GetAnnotations(server, family, tags, null, minTimeForAnnot, maxTimeForAnnot, list);
                }
              }
              DateTime minTimeForRaw = startTime;
              family.Clear();
              foreach (aaTrendAnnotation annot in Points)
              {
                // Only this server's annotations count, minus those of offset tags.
                if (annot.Tag.Server.CompareTo(server) == 0 && familyIgnoreList[annot.Tag.Name] == null)
                {
                  family.Add(annot.Key, annot);
                }
              }
              // With ShowAnnotationsForAllTags the query gets no tag list and the ignore list
              // instead, so annotations for unplotted tags arrive too. Otherwise it runs only if
              // some pen has no offset.
              if (Trend.ShowAnnotationsForAllTags || rawTags.Count > 0)
              {
                GetAnnotations(server, family, (Trend.ShowAnnotationsForAllTags) ? null : rawTags, familyIgnoreList.GetValueList(), minTimeForRaw, endTime, trendItemsList);
              }
            }
          }
          Rescale();
        }
        else
        {
          // With retrieval off the list is emptied rather than left stale.
          Points.Clear();
        }
      }
      catch (Exception ex)
      {
        Logger.LogError("Failed to get annotations: " + ex.Message);
      }
      finally
      {
        thrd.CurrentCulture = saveCultureInfo;
        CodeAccessPermission.RevertAssert();
      }
    }

    #region Member documentation
    /// <summary>
    /// Rescales the annotations displayed on the <see cref="aaChartControl">chart</see>.
    /// </summary>
    #endregion

    // Used to rescale annotations after zooming in/out
    public void Rescale()
    {
      foreach ( aaTrendAnnotation annot in Points )
      {
        annot.Rescale();
      }
    }

    private void GetAnnotations( IServerBase server, SortedList family, IEnumerable tags, IEnumerable ignoredTags, DateTime startTime, DateTime endTime, IEnumerable trendItemsList )
    {
      DataView dv = null;
      IServerInterface oi1 = server as IServerInterface;
      if ( oi1 != null )
      {
        // Ignored tags are sent only when no tag list is given.
        dv = oi1.GetAnnotations(tags, (tags != null) ? null : ignoredTags, startTime, endTime, Trend.PublicAnnotationsVisible, Trend.ShowAnnotationsForAllUsers);
      }
      else
      {
        IServerDCM oi2 = server as IServerDCM;
        if ( oi2 != null )
        {
          // This interface returns a DataSet whose first table holds the rows.
          dv = oi2.GetAnnotations(tags, (tags != null) ? null : ignoredTags, startTime, endTime, Trend.PublicAnnotationsVisible, Trend.ShowAnnotationsForAllUsers).Tables[0].DefaultView;
        }
      }
      CreateAnnotationsFromDataView(this, dv, server, family, trendItemsList);
    }

    /// <summary>
    /// Tag names match case-insensitively. A row matching several pens of the same tag yields one
    /// annotation per pen. A row matching none yields one with a null pen, which gets no coloured
    /// image.
    /// </summary>
    public static void CreateAnnotationsFromDataView( aaTrendAnnotationsList list, DataView dv, IServerBase server, SortedList family, IEnumerable trendItemsList )
    {
      foreach ( DataRowView row in dv )
      {
        string tagName = (string)row["TagName"];
        ArrayList items = new ArrayList();
        foreach ( aaTrendItem trendItem in trendItemsList )
        {
          if ( string.Compare( trendItem.Tag.Name, tagName, true ) == 0 )
            items.Add( trendItem );
        }
        if ( items.Count == 0 )
          items.Add( null );
        foreach ( aaTrendItem trendItem in items )
        {
          list.ColorCommentImage( trendItem );
          list.CreateAnnotations( family, trendItem, server, row );
        }
      }
    }

    protected virtual void CreateAnnotations( SortedList family, aaTrendItem trendItem, IServerBase server, DataRowView row )
    {
      aaTrendAnnotation annot =
        new aaTrendAnnotation( Trend, trendItem, server, row );
      // An annotation whose key is already in family is discarded.
      if( family[ annot.Key ] == null )
      {
        if ( trendItem != null )
        {
          string sImageFilePath = null;
          // Get the Image path for annotation series
          string sAnnotationImagepath = string.Format(Environment.GetFolderPath(
                                         Environment.SpecialFolder.CommonApplicationData)
                                         + @"\ElleLix\ActiveFactory\EventImages\{0}\Annotation.png",
                                         trendItem.PenColor.Name);
          if (aaUtilities.ValidateImage(sAnnotationImagepath, false, out sImageFilePath))
          {
              // If the image is missing the annotation keeps the series' circle marker.
              annot.MarkerImage = sAnnotationImagepath;
          }
          else
          {
              // Trace Image path in case of any invalid path
              Logger.LogInfo(string.Format("Image File does not exist.{0}", sImageFilePath));
          }
        }
        // No duplicates
        Points.Add( annot );
      }
    }

    #region Member documentation
    /// <summary>
    /// Creates a <see cref="Series"></see> to display the annotations.
    /// </summary>
    /// <param name="trend">The <see cref="aaChartControl">chart</see></param>
    /// <returns>The new series</returns>
    #endregion
    public static Series CreateSeries( aaChartControl trend )
    {
      // Create a new series for annotations needs
      string key = "$ANNOTATIONSLIST&SINGLETON";
      // The fixed name ties the chart to a single annotations series.
      trend.ChartImplementationInternal.Series.Add( key );
      Series series = trend.ChartImplementationInternal.Series[ key ];
      series.ChartArea = "Default"; // Associate it with the 'Default' chart area
      series.Type = SeriesChartType.Point;
      series["PixelPointDepth"] = trend.PointDepth3D.ToString(); // 3D support
      series["PixelPointGapDepth"] = trend.PointGapDepth3D.ToString(); // 3D support
      series.Font = trend.Font;
      // Half-transparent black (alpha 128) for line and border.
      series.Color = series.BorderColor = Color.FromArgb( 128, 0, 0, 0 );
      series.BorderWidth = 1;
      series.MarkerSize = 10;
      series.MarkerColor = Color.SteelBlue;
      series.MarkerStyle = MarkerStyle.Circle;
      series.Enabled = true;
      return series;
    }

    /// <summary>
    /// Writes a copy of the brand Annotation.png, recoloured with the pen colour, into a per-colour
    /// folder. An existing file is reused and never regenerated, so the work happens once per
    /// colour.
    /// </summary>
    private void ColorCommentImage(aaTrendItem trendItem)
    {
        if (trendItem == null)
            return;

        string sEventImageName = "Annotation.png";
        Color trendItemPenColor = trendItem.PenColor;

        string sDefaultEventImageFolderPath = Environment.GetFolderPath(
                                     Environment.SpecialFolder.CommonApplicationData)
                                     + @"\ElleLix\ActiveFactory\EventImages";
        string sDefaultEventImagePath = string.Empty;

        // This runs outside the try, so a failure here reaches the caller's catch.
        if (!Directory.Exists(sDefaultEventImageFolderPath))
        {
            Directory.CreateDirectory(sDefaultEventImageFolderPath);
        }

        try
        {
            
            // BrandFolderPath is joined without a separator, so it must end with one. Without the
            // brand image nothing is generated.
            string sDefaultEventImage = BrandHelper.Instance.BrandFolderPath + sEventImageName;
            if (File.Exists(sDefaultEventImage))
            {
                string sFolderpath = sDefaultEventImageFolderPath + @"\" + trendItemPenColor.Name;

                if (!Directory.Exists(sFolderpath))
                {
                    Directory.CreateDirectory(sFolderpath);
                    sDefaultEventImagePath = sFolderpath + @"\" + sEventImageName;
                    Trend.ApplyColorOnEventImages(sDefaultEventImage, trendItemPenColor, sDefaultEventImagePath);
                }

                else
                {
                    sDefaultEventImagePath = sFolderpath + @"\" + sEventImageName;
                    if (!File.Exists(sDefaultEventImagePath))
                    {
                        Trend.ApplyColorOnEventImages(sDefaultEventImage, trendItemPenColor, sDefaultEventImagePath);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Recolouring failures are only traced; the marker then falls back to the circle.
            Logger.LogTrace(string.Format("{0}{1}", ex.StackTrace, ex.Message));
        }
    }
   
  }
}
