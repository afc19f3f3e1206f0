using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.Visualization.GraphicLibraryPublic;
using System.Drawing;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Properties;


namespace ElleLix.AlarmGrid.UI.ConfigurationData
{
    /// <summary>
    /// The base configuration data class
    /// </summary>
    public abstract class BaseConfigurationData : ICustomConfigurationData
    {
        /// <summary>
        /// HasErrors reports this flag. It starts false, and only a derived class can change it.
        /// </summary>
        protected bool m_haserror = false;

        /// <summary>
        /// This is the grid the page edits. Derived classes pass it to the control they build.
        /// </summary>
        protected AlarmClient m_gridcontrol;

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors
        {
            get { return m_haserror; }
        }
        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>The control.</value>
        /// <returns></returns>
        public abstract ICustomConfigurationControl Control
        {
            get;
        }
   
        /// <summary>
        /// Gets the small icon.
        /// </summary>
        /// <value>The small icon.</value>
        /// <returns></returns>
        public virtual Image SmallIcon
        {
            get
            {
                // These defaults apply to every page that does not override its icons.
                return Resources.Page1_Small;
            }
        }
        /// <summary>
        /// Gets the small icon_ error.
        /// </summary>
        /// <value>The small icon_ error.</value>
        /// <returns></returns>
        public virtual Image SmallIcon_Error
        {
            get
            {
                return Resources.Page1_Small_Error;
            }
        }
        /// <summary>
        /// Gets the large icon.
        /// </summary>
        /// <value>The large icon.</value>
        /// <returns></returns>
        public virtual Image LargeIcon
        {
            get
            {
                return Resources.Page1_Large;
            }
        }
        /// <summary>
        /// Gets the large icon_ error.
        /// </summary>
        /// <value>The large icon_ error.</value>
        /// <returns></returns>
        public virtual Image LargeIcon_Error
        {
            get
            {
                return Resources.Page1_Large_Error;
            }
        }

        /// <summary>
        /// Gets the Query Filter Expand Image.
        /// </summary>
        /// <value>The query filter.</value>
        /// <returns></returns>
        /// <returns></returns>
        public virtual Image QueryFilters_Expand
        {
            get
            {
                // This expand image pairs with QueryFilters_Collapse below.
                return Resources.Query_Filters_Expand20;
            }
        }

        /// <summary>
        /// Gets the Query Filter Collapse Image.
        /// </summary>
        /// <value>The query filter.</value>
        /// <returns></returns>
        /// <returns></returns>
        public virtual Image QueryFilters_Collapse
        {
            get
            {
                return Resources.Query_Filters_Collapse20;
            }
        }
        /// <summary>
        /// Gets the black "more" (horizontal dots) image.
        /// </summary>
        /// <value>The black "more" image.</value>
        /// <returns></returns>
        public virtual Image ic_more_horiz_balck
        {
            get
            {
                // The property names are kept as spelled, since they form part of the public
                // surface.
                return Resources.ic_more_horiz_black_18pt;
            }
        }
        /// <summary>
        /// Gets the white "more" (horizontal dots) image.
        /// </summary>
        /// <value>The white "more" image.</value>
        /// <returns></returns>
        public virtual Image ic_more_horiz_white
        {
            get
            {
                return Resources.ic_more_horiz_white_18pt;
            }
        }
        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        /// <returns></returns>
        public abstract string DisplayName
        {
            get;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        /// <returns></returns>
        public abstract string Description
        {
            get;
        }

        /// <summary>
        /// Initializes a new instance of the BaseConfigurationData class.
        /// </summary>
        /// <param name="ControlGrid">The control grid.</param>
        public BaseConfigurationData(AlarmClient ControlGrid)
        {
            // The grid is stored as given, with no null check. Each derived page's Control getter
            // hands it on.
            m_gridcontrol = ControlGrid;
        }
    }
}
