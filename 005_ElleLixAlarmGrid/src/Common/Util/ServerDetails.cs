using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.Common.Util
{
   /// <summary>
   /// Server name and sign-in details of a historian.
   /// </summary>
   public class ServerDetails
   {
      /// <summary>
      /// Stores the values as given, without checks. All of them stay settable afterwards.
      /// </summary>
      public ServerDetails(string serverName, string domain, string userName, string password, SQLServerAuthenticationMode authenticationMode)
      {
         ServerName = serverName;
         Domain = domain;
         UserName = userName;
         Password = password;
         AuthenticationMode = authenticationMode;
      }

      public string ServerName { get; set; }
      public string Domain { get; set; }
      public string UserName { get; set; }
      public string Password { get; set; }
      public SQLServerAuthenticationMode AuthenticationMode { get; set; }
   }
}
