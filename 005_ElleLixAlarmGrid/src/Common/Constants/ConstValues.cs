namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Constant values
   /// </summary>
   public class ConstValues
   {
      /// <summary>
      /// const int COLOR_RANGE_COUNT
      /// </summary>
      public const int COLOR_RANGE_COUNT = 3;

      /// <summary>
      /// maximum color count in a color range.
      /// </summary>
      public const int COLOR_RANGE_COLOR_COUNT = 4;
      /// <summary>
      /// default filter name.
      /// </summary>
      public const string DEFAULT_FILTER_NAME = "Default";
      /// <summary>
      /// default filter criteria.
      /// </summary>
      public const string DEFAULT_FILTER_CRITERIA_NAME = "(Provider = 'InTouch' AND Group = '$System')";
      /// <summary>
      /// None item name.
      /// </summary>
      public const string NONE_ITEM_NAME = "None";
      /// <summary>
      /// Icon enabled
      /// </summary> 
      public const string ICON_ENABLED = "EAC.Enabled.Icon";
      /// <summary>
      /// Icon disabled
      /// </summary>
      public const string ICON_DISABLED = "EAC.Disabled.Icon";
      /// <summary>
      /// Database Name
      /// </summary>
      public const string DEFAULT_DATABASE_NAME = "WWAlmDb";
      /// <summary>
      /// Column Width Range
      /// </summary>
      public const int MAX_COLUMN_WIDTH = 1000;
      /// <summary>
      /// Column Display Name Maximum length
      /// </summary>
      public const int MAX_DISPLAY_COLUMN_LENGTH = 32;

      /// <summary>
      /// Column Width maximum length
      /// </summary>
      public const int MAX_COLUMN_WIDTH_LENGHT = 3;

      /// <summary>
      /// WWAlmDB database default username is wwAdmin
      /// </summary>
      public const string WWALMDB_ADMIN_USER = "wwAdmin";

      /// <summary>
      /// WWAlmDB database default admin password
      /// </summary>
      public const string WWALMDB_ADMIN_PASSWORD = "<ADMIN_PASSWORD>";

      /// <summary>
      /// WWAlmDB database default username is wwuser
      /// </summary>
      public const string WWALMDB_USER_USER = "wwuser";

      /// <summary>
      /// WWAlmDB database default user password
      /// </summary>
      public const string WWALMDB_USER_PASSWORD = "<USER_PASSWORD>";

      /// <summary>
      /// PropertyName for definition
      /// </summary>
      public const string PROPERTY_NAME_QUERYFILTERS = "QueryFilters"; //category are " Columns " "Query Filters"

      /// <summary>
      /// PropertyName for definition
      /// </summary>
      public const string PROPERTY_NAME_COLORS = "Colors"; //category are Appearance

      /// <summary>
      /// PropertyName for definition
      /// </summary>
      public const string PROPERTY_NAME_RUNTIMEBEHAVIOR = "RuntimeBehavior";  // RunTime Behavior

      /// <summary>
      /// PropertyName for definition
      /// </summary>
      public const string PROPERTY_NAME_TIMEFORMATANDZONE = "TimeFormatAndZone"; //Date Settings

      /// <summary>
      /// PropertyName for definition
      /// </summary>
      public const string PROPERTY_NAME_ALARMMODE = "AlarmMode"; //Data settings

      /// <summary>
      /// PropertyName for definition
      /// </summary>
      public const string PROPERTY_NAME_COLUMNSDETAIL = "ColumnsDetail"; //Columns

      /// <summary>
      /// Authentication Type.
      /// </summary>
      public const string WINDOWS_INTEGRATED_AUTHENTICATION = "Windows Integrated";
      /// <summary>
      /// Authentication Type.
      /// </summary>
      public const string WINDOWS_ACCOUNT_AUTHENTICATION = "Windows Account";
      /// <summary>
      /// Authentication Type.
      /// </summary>
      public const string SQL_SERVER_AUTHENTICATION = "SQL Server";

      /// <summary>
      /// const int MAX_LENGTH_COMMENT
      /// </summary>
      public const int MAX_LENGTH_COMMENT = 131;

      /// <summary>
      /// const string SubscribeOperator
      /// </summary>
      public const string SUBSCRIBE_OPERATOR = "Intouch:$Operator";

      /// <summary>
      /// const string SubscribeOperatorName
      /// </summary>
      public const string SUBSCRIBE_OPERATOR_NAME = "Intouch:$OperatorName";

      /// <summary>
      /// const string SubscribeOperatorDomain
      /// </summary>
      public const string SUBSCRIBE_OPERATOR_DOMAIN = "Intouch:$OperatorDomain";

      /// <summary>
      /// left validator for $Operator
      /// </summary>
      public const string REF_PRE = "<";

      /// <summary>
      /// right validator for $Operator
      /// </summary>
      public const string REF_POST = ">";

      /// <summary>
      /// const string NoData
      /// </summary>
      public const string NO_DATA = "nodata"; //when get no data from history, return nodata for sorting

      /// <summary>
      /// limit number of hidden alarms.
      /// </summary>
      public const int LIMIT_HIDDEN_ALARMS = 300;

      /// <summary>
      /// to replace the database plan's limitation
      /// </summary>
      public const int LIMIT_MAX_LEN_FILTER = 8000;

      /// <summary>
      /// WebAccess default Port
      /// </summary>
      public const string RESTENDPOINT_DEFAULTPORT = "32569";

      /// <summary>
      /// const string Shelve state
      /// </summary>
      public const string SHELVE = "SHELVE";

      /// <summary>
      /// const string Galaxy
      /// </summary>
      public const string GALAXY = "galaxy";

      /// <summary>
      /// const string Lost comm
      /// </summary>
      public const string LOSTALAMRCOMM = "Lost alarm communication to ";

      /// <summary>
      /// this is field is created only for one sorting column logic.
      /// then to replace the TimeLCT some other should be given
      /// </summary>
      public static string FIRST_SORT_COLUMN_DEFAULT = GridColumnName.TimeLCT.ToString();
   }
}
