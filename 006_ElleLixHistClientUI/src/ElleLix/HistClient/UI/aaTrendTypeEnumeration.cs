namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The series kinds of the trend's series-type table, as the pen trend types they stand for
    /// (the table is looked up with a pen's internal trend type): points are drawn as bars, every
    /// line kind as a fast line.
    /// </summary>
    public static class aaTrendTypeEnumeration
    {
        public const aaTrendType Bar = aaTrendType.Point;
        public const aaTrendType Line = aaTrendType.Line;
        public const aaTrendType Spline = aaTrendType.Spline;
        public const aaTrendType FastLine = aaTrendType.StepLine;
        public const aaTrendType Area = aaTrendType.PenData;
    }
}
