// Namespaces that the chart's files name in using directives although no type of theirs is used.
// Declaring them (empty) lets those directives compile.
namespace aaNativeWindowsApiMethods { }
namespace ElleLix.AF.Diagnostics { }
namespace ElleLix.Common.Diagnostics { }
namespace ElleLix.CommonUI.Diagnostics.Logging { }
namespace ElleLix.Historian.AccessPermissions { }
namespace ElleLix.HistClient.Command.CommandData { }
namespace ElleLix.HistClient.Constants { }
namespace ElleLix.HistClient.Downsampling { }
namespace ElleLix.HistClient.UI.ChartSupport { }
namespace ElleLix.HistClient.UI.Common { }
namespace ElleLix.HistClient.UI.Controls { }
namespace ElleLix.HistClient.UI.DataReq { }
namespace ElleLix.HistClient.UI.History { }
namespace ElleLix.HistClient.Util.GenericTagPicker { }
