using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.UI.Grid.Methods
{
   /// <summary>
   /// Script object of the grid for its time format: the format, and whether it is the .NET
   /// default (Type true) or the user's. Both are the grid's own settings.
   /// </summary>
   public class TimeFormat
   {
      private readonly AlarmClient m_Grid;

      public TimeFormat(IGridMgr gridMgr)
      {
         GridMgr mgr = gridMgr as GridMgr;
         m_Grid = mgr == null ? null : mgr.Grid;
      }

      public string Format
      {
         get { return m_Grid.m_TimeFormat_Format; }
         set { m_Grid.m_TimeFormat_Format = value; }
      }

      public bool Type
      {
         get { return m_Grid.m_TimeFormatType == TimeFormatType.USENETFORMAT; }
         set { m_Grid.m_TimeFormatType = value ? TimeFormatType.USENETFORMAT : TimeFormatType.USERDEFINED; }
      }
   }
}
