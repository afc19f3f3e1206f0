using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using ElleLix.Diagnostics;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;
using DNDChartingWinControl = Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
  /// <summary>
  /// Defines a list of one or more annotations.  Each annotation in the list
  /// is an instance of aaTrendAnnotation.
  /// </summary>
  internal class aaTrendAnnotationsList
  {
    private aaChartControl m_trend;
    private DNDChartingWinControl.Series                m_series;

    /// <summary>
    /// Constructor for an annotation list.
    /// </summary>
    public aaTrendAnnotationsList(aaChartControl trend, DNDChartingWinControl.Series series)
    {
      m_trend  = trend;
      m_series = series;
    }

    /// <summary>
    /// Gets the trend that owns this annotation list.
    /// </summary>
    public aaChartControl Trend
    {
      get { return m_trend; }
    }

    /// <summary>
    /// Gets the series object used to display annotations in the 
    /// list.
    /// </summary>
    public DNDChartingWinControl.Series Series
    {
      get
      {
        return m_series;
      }
    }

    /// <summary>
    /// Gets points in annotation list's series.
    /// </summary>
    public DNDChartingWinControl.DataPointCollection Points
    {
        get { return Series.Points; }
    }
    
    /// <summary>
    /// Indicates if annotations in the list are displayed on the trend.
    /// </summary>
    public bool Visible
    {
      get
      {
        return Series.Enabled;
      }
      set
      {
        Series.Enabled = value;
      }
    }

    /// <summary>
    /// Resets the list by removing all annotations.
    /// </summary>
    public void Reset()
    {
      Points.Clear();
    }

    /// <summary>
    /// Adds an annotation at the given normalized position to the trend item
    /// whose value is closest to that position.
    /// </summary>
    internal virtual void AddAnnotation(double x, double y)
    {
      // The position is normalized, so it is converted to chart time first. Each item's value is
      // read at that time plus its own offset, because a shifted pen plots its data displaced by
      // that offset.
      DateTime when = Trend.FromNormalizedTime(x);

      // Index 0 is kept when no item is nearer, so the first item wins ties. An empty Trend.Items
      // makes the lookup below throw.
      int closest = 0;
          
      double closestDistance = Double.MaxValue;
                    
      int index = 0;

      foreach (aaTrendItem item in Trend.Items)
      {
        double yOfItem = item.NormalizedValueAtTime(when + item.TimeOffset);

        double d = Math.Abs(yOfItem - y);

        if (d < closestDistance)
        {
          closestDistance = d;
          closest         = index;
        }
        index++;
      }
      
      // The annotation is stored at the item's own time, not the chart time. With a one-hour
      // offset, a click at 10:00 is saved against 11:00 of that tag's history.
      Trend.AddAnnotation(when + Trend.Items[closest].TimeOffset, Trend.Items[closest].Name);
    }

    /// <summary>
    /// Gets annotations for the given start and end times.
    /// </summary>
    ///
    [PermissionSet( SecurityAction.Demand, Name="Execution")]
    public void RetrieveAnnotations (DateTime startTime, DateTime endTime)
    {
      Thread thread = Thread.CurrentThread;

      // The culture is swapped for the whole retrieval so that time strings are built with ":"
      // whatever the user's regional setting. The finally block always restores the saved culture.
      CultureInfo savedCulture = thread.CurrentCulture;

      CultureInfo efCulture = new CultureInfo("en-US");

      efCulture.DateTimeFormat.TimeSeparator = ":";
        
      // Changing the thread culture needs ControlThread. This assert is reverted in the finally
      // block.
      new SecurityPermission(SecurityPermissionFlag.ControlThread).Assert();

      if (savedCulture.DateTimeFormat.TimeSeparator != efCulture.DateTimeFormat.TimeSeparator)
      {
        thread.CurrentCulture = efCulture;
      }

      try
      {
        // If annotations are not visible just remove all annotations from 
        // the list.

        if (Trend.RetrieveAnnotations)
        {
          ArrayList ignoreTimeOffsetList = new ArrayList();

          // Ditch any annotations that are sufficiently outside the 
          // time range of interest.

          foreach (aaTrendAnnotation annotation in Points)
          {
            // Each annotation is compared against the start shifted by its own offset, since for a
            // shifted pen that is where the visible window begins.
            if (annotation.When < (startTime + annotation.TimeOffset))
            {
              ignoreTimeOffsetList.Add(annotation);
            }
          }
          
          // Removal happens in a second pass because removing from Points while enumerating it
          // would break the enumeration.
          foreach (aaTrendAnnotation annotation in ignoreTimeOffsetList)
          {
            Points.Remove(annotation);
          }

          // Request all annotations for a given server from that server in one
          // sweep.  

          DateTime after;

          // Each key is a server and each value is the ArrayList of trend items on that server.
          // Servers that are not logged on are skipped without an error.
          IDictionaryEnumerator enumerator = Trend.ItemsByServer().GetEnumerator();

              while (enumerator.MoveNext())
              {
            // Get annotations for tags on the same server without
            // time offsets as one combined request.

            IServerBase server = (IServerBase) enumerator.Key;

            if (server.LoggedOn)
            {
              ArrayList stableTimeTags = new ArrayList();

              SortedList varyingTimeTags = new SortedList();

              ArrayList stableTimeTagsItems = new ArrayList();

              foreach (aaTrendItem item in (ArrayList) enumerator.Value)
              {
                // Items without an offset share one time window, so they can go to the server in a
                // single combined request. Shifted items each need their own window.
                if (item.TimeOffset.Equals(TimeSpan.Zero))
                {
                  stableTimeTags.Add(item.Tag);

                  stableTimeTagsItems.Add(item);
                }
                else
                {
                  // Shifted tag names are recorded once so the combined request can leave them
                  // out, and so their markers are not counted in nameFamily.
                  if (!varyingTimeTags.Contains(item.Tag.Name))
                  {
                    varyingTimeTags.Add(item.Tag.Name,item.Tag);
                  }

                  // The window is moved by the item's offset. With an offset of -1 day, a
                  // 10:00-11:00 view asks for 10:00-11:00 of the previous day.
                  after = startTime + item.TimeOffset;
                                    
                  DateTime until = endTime   + item.TimeOffset;

                  SortedList family = new SortedList();

                  // Loop over annotations associated with tags of the same family
                  // to find the annotation closest to the negatively shifted start,
                  // or the shifted start if there is no annotation closer and present
                  // in the list.

                  foreach (aaTrendAnnotation annotation in Points)
                  {
                    if (annotation.TrendItem == item)
                    {
                      family.Add(annotation.Key, annotation);

                      // Starting the request at the latest annotation already held for this item
                      // means only newer comments are fetched. The family list stops duplicates at
                      // the boundary.
                      if (annotation.When > after)
                      {
                        after = annotation.When;
                      }
                    }
                  }

                  aaTag[] tags = new aaTag[1]{item.Tag};

                  ArrayList items = new ArrayList();
                  
                  items.Add(item);

                  GetAnnotations(server, family, tags, null, after, until, items);
                }
              }

              // The combined request starts from the unshifted view start, then moves forward past
              // annotations already held from this server when every unshifted item holds some.
              after = startTime;

              bool advanceAfter = true;

              foreach (aaTrendItem stableItem in stableTimeTagsItems)
              {
                bool held = false;

                foreach (aaTrendAnnotation annotation in Points)
                {
                  if (annotation.TrendItem == stableItem)
                  {
                    held = true;
                    break;
                  }
                }

                if (!held)
                {
                  advanceAfter = false;
                  break;
                }
              }

              SortedList nameFamily = new SortedList();

              foreach (aaTrendAnnotation annotation in Points)
              {
                if ((annotation.Tag.Server.CompareTo(server) == 0) &&
                     (varyingTimeTags[annotation.Tag.Name] == null))
                {
                  nameFamily.Add(annotation.Key,annotation);

                  if (advanceAfter && annotation.When > after)
                  {
                    after = annotation.When;
                  }
                }
              }
              
              // When annotations for all tags are shown, tags are passed as null so the server
              // returns every tag except the shifted ones. Otherwise only the unshifted tags are
              // requested.
              if (Trend.ShowAnnotationsForAllTags || stableTimeTags.Count > 0)
              {
                GetAnnotations(server, 
                                   nameFamily, 
                         Trend.ShowAnnotationsForAllTags ? null : stableTimeTags, 
               varyingTimeTags.GetValueList(), 
                                             after, 
                                          endTime,
                             stableTimeTagsItems);
              }
            }
          }        

          // Markers are repositioned after retrieval, since both kept and newly added points must
          // match the current scale.
          Rescale();
        }
        else
        {
          Points.Clear();
        }
      }
      catch(Exception exc)
      {
        // A failed retrieval is logged and not rethrown, so markers already in the list stay on
        // the chart.
        Logger.LogError("Failed to get annotations: " + exc.Message);
      }
      finally
      {
        thread.CurrentCulture = savedCulture;
        CodeAccessPermission.RevertAssert();
      }
    }

    /// <summary>
    /// Rescales the annotations to shift base and scale.
    /// </summary>
    public void Rescale()
    {
      foreach (aaTrendAnnotation annotation in Points)
      {
        annotation.Rescale();
      }
    }

    private void GetAnnotations (IServerBase server,
                      SortedList family,
                      IEnumerable tags, 
                      IEnumerable ignoredTags, 
                      DateTime startTime, 
                      DateTime endTime,
                      IEnumerable trendItemsList)
    {
      DataView dv = null;

      if (server as IServerInterface != null)
      {
        // The ignored-tag list is only sent when no explicit tag list is given, because the two
        // filters are used separately.
        dv = ((IServerInterface) server).GetAnnotations(tags, (tags != null) ? null : ignoredTags, startTime, endTime, Trend.PublicAnnotationsVisible, Trend.ShowAnnotationsForAllUsers);
      }
      else if (server as IServerDCM != null)
      {
        dv = ((IServerDCM) server).GetAnnotations(tags, (tags != null) ? null : ignoredTags, startTime, endTime, Trend.PublicAnnotationsVisible, Trend.ShowAnnotationsForAllUsers).Tables[0].DefaultView;
      }

      CreateAnnotationsFromDataView(this, dv, server, family, trendItemsList);
    }
   
    public static void CreateAnnotationsFromDataView(aaTrendAnnotationsList list, DataView dv, IServerBase server, SortedList family, IEnumerable trendItemsList)
    {
      foreach (DataRowView row in dv)
      {
        string tagName = (string) row["TagName"];

        ArrayList items = new ArrayList();

        foreach (aaTrendItem item in trendItemsList)
        {
          // The tag name comparison ignores case. A row can match several pens on the same tag,
          // and it produces one marker per pen.
          if (string.Compare(item.Tag.Name, tagName, true) == 0)
          {
            items.Add(item);
          }
        }
        if (items.Count == 0)
        {
          // A row with no matching pen still gets a marker, using a null item, which gives the
          // default Aqua colour.
          items.Add(null);
        }

        foreach (aaTrendItem item in items)
        {
          // The coloured image must exist on disk before the annotation below checks for that
          // file.
          list.ColorCommentImage(item);
          list.CreateAnnotations(family, item, server, row);
        }
      }
    }
    
    /// <summary>
    /// Creates annotations using given data familt, trend item and row.
    /// </summary>
    protected virtual void CreateAnnotations(SortedList family, aaTrendItem trendItem, IServerBase server, DataRowView row)
    {
      aaTrendAnnotation annotation = new aaTrendAnnotation(Trend, trendItem, server, row);

      // An annotation whose key is already in the family is not added, so overlapping requests do
      // not duplicate markers.
      if (family[annotation.Key] == null)
      {
          //Get the color from trendItem and 
          //Set the annotation Comment Image accordingly
          string errMsg = null;
          string stock_AnnotationImage = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
          // Aqua is used when there is no pen, to match the folder that ColorCommentImage creates
          // for a null item.
          String imgColorName = Color.Aqua.Name;
          if(trendItem != null)
              imgColorName = trendItem.PenColor.Name;
          String sAnnotationImage = stock_AnnotationImage + "\\ElleLix\\ActiveFactory\\EventImages\\" + imgColorName + "\\Annotation.png";
          
          // Check for corrupt image file. It can happen during development especially
          if (aaUtilities.ValidateImage(sAnnotationImage, false, out errMsg))
          {
              annotation.MarkerImage = sAnnotationImage;
          }
          else
          {
              Logger.LogInfo(string.Format("Image File does not exist.{0}", errMsg));
          }     
          
        Points.Add(annotation);
      }
    }

    /// <summary>
    /// Creates the series used to hold annotations.
    /// </summary>
    public static DNDChartingWinControl.Series CreateSeries(aaChartControl trend)
    {
      // The fixed name means a chart can have only one such series. A second Add with the same
      // name is refused by the chart.
      string seriesName = "$ANNOTATIONSLIST&SINGLETON";

      trend.ChartImplementationInternal.Series.Add(seriesName);

      DNDChartingWinControl.Series series = trend.ChartImplementationInternal.Series[seriesName];

      series.ChartArea = "Default";

      series.Type = SeriesChartType.Point;

      series["PixelPointDepth"]    = trend.PointDepth3D.ToString();
      series["PixelPointGapDepth"] = trend.PointGapDepth3D.ToString();

      series.Font        = trend.Font;
      // The point colour and border are semi-transparent black.
      series.Color       = series.BorderColor = Color.FromArgb(128,0,0,0);
      series.BorderWidth = 1;

      series.MarkerSize        = 10;   
      series.MarkerColor       = Color.SteelBlue;
      series.MarkerStyle       = MarkerStyle.Circle;

      series.Enabled = true;

      return series;
    }

    /// <summary>
    /// The branded icon is recoloured once per pen colour and cached under a folder named after
    /// that colour. Later calls reuse the cached file.
    /// </summary>
    private void ColorCommentImage(aaTrendItem trendItem)
    {
        Color commentColor = Color.Aqua;
        string strComment = "Annotation.png";
        string imagesPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\ElleLix\\ActiveFactory\\EventImages";
        string sAnnotationImage = string.Empty;
        string imageNewPath = string.Empty;

        if (trendItem != null)
            commentColor = trendItem.PenColor;

        if (!Directory.Exists(imagesPath))
        {
            Directory.CreateDirectory(imagesPath);
        }

        try
        {
            sAnnotationImage = BrandHelper.Instance.BrandFolderPath + strComment;

            if (File.Exists(sAnnotationImage))
            {
                string directoryName = imagesPath + "\\" + commentColor.Name;

                // Recolouring happens only when the cached file is missing, which covers a
                // directory left behind by an interrupted run.
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);

                    imageNewPath = directoryName + "\\" + strComment;

                    Trend.ApplyColorOnEventImages(sAnnotationImage, commentColor, imageNewPath);
                }
                else
                {
                    imageNewPath = directoryName + "\\" + strComment;

                    if (!File.Exists(imageNewPath))
                    {
                        Trend.ApplyColorOnEventImages(sAnnotationImage, commentColor, imageNewPath);
                    }
                }
            }
        }
        catch (Exception exc)
        {
            // A failure here is only traced. CreateAnnotations then finds no valid image and falls
            // back to the default marker.
            Logger.LogTrace(string.Format("{0}{1}", exc.StackTrace, exc.Message));
        }
    }
  }
}
