namespace ElleLix.HistClient.Database
{
    public static class aaQueryBuilder
    {
        /// <summary>
        /// The text as a single-quoted literal, inner quotes doubled: O'Neil gives 'O''Neil'.
        /// </summary>
        public static string PlainSingleQuote(string text)
        {
            return "'" + (text ?? string.Empty).Replace("'", "''") + "'";
        }
    }
}
