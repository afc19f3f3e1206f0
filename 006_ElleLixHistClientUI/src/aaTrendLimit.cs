using System.Xml.Serialization;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Encapsulates the display properties of a limit line in a Trend
    /// </summary>
    internal class aaTrendLimit
    {
        private bool            m_bLimitLineVisible;                // limit line visibility
        private bool            m_bLimitExcursionVisible;           // limit excursion line visibility
        private aaPenProperties m_limitLinePen;                     // limit line's pen
        private aaPenProperties m_limitExcursionPen;                // limit excursion line pen

        /// <summary>
        /// The pens are stored as given, not copied, so the caller and this object share them;
        /// there is no setter, so the pens and flags change only through SetFromXml.
        /// </summary>
        public aaTrendLimit     ( bool              bLimitLineVisible, 
                                        aaPenProperties limitLinePen, 
                                        bool            bLimitExcursionVisible, 
                                        aaPenProperties limitExcursionPen )
        {
            m_bLimitLineVisible             = bLimitLineVisible;
            m_limitLinePen                  = limitLinePen;

            m_bLimitExcursionVisible        = bLimitExcursionVisible;
            m_limitExcursionPen             = limitExcursionPen;
        }

        /// <summary>
        /// Both lines start hidden with a solid red pen of width 1; each gets its own pen instance
        /// so changing one does not alter the other.
        /// </summary>
        public aaTrendLimit     (   ) : this   ( false, new aaPenProperties ( Color.Red, 1, DashStyle.Solid ),  
                                                    false, new aaPenProperties ( Color.Red, 1, DashStyle.Solid ) )
        {
        }

        #region Properties

        public bool LimitLineVisible
        {
            get { return m_bLimitLineVisible; }
        }

        public bool LimitExcursionVisible
        {
            get { return m_bLimitExcursionVisible; }
        }

        public aaPenProperties LimitLinePen
        {
            get { return m_limitLinePen; }
        }

        public aaPenProperties LimitExcursionPen
        {
            get { return m_limitExcursionPen; }
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Creates an XML node that contains this object's persisted data
        /// </summary>
        /// <param name="parent">Parent of the XML node that will be created</param>
        /// <param name="name">Name of the node that will be created</param>
        public void CreateXml ( aaXmlTools parent, string name )
        {
            // create the master node
            aaXmlTools      root = parent.AddChildTool ( name );

            // limit line
            // -----------------------
            aaXmlTools      lineNode = root.AddChildTool ( "line" );
            // The "line" and "excursion" child names and the "VISIBLE" attribute must match what
            // SetFromXml selects, or saved settings will not load back.
            lineNode.AddNewAttribute ( "VISIBLE", LimitLineVisible);
            LimitLinePen.CreateXml ( lineNode );

            // limit excursion line
            // -----------------------
            aaXmlTools      excursionNode = root.AddChildTool ( "excursion" );
            excursionNode.AddNewAttribute ( "VISIBLE", LimitExcursionVisible );
            LimitExcursionPen.CreateXml ( excursionNode );
        }
        
        /// <summary>
        /// Sets this object's data from Xml
        /// </summary>
        /// <param name="parent">Node whose output we read</param>
        public void SetFromXml ( aaXmlTools parent, string name )
        {
            // A missing node leaves every setting as it was, so loading never resets values that
            // the XML does not mention.
            aaXmlTools rootNode = parent.SelectChildTool ( name );
            if (rootNode != null)
            {
                // limit line
                // -----------------------
                aaXmlTools lineNode = rootNode.SelectChildTool ( "line" );
                if (lineNode != null)
                {
                    // The pen is read only when its "line" node exists; the visibility keeps its
                    // current value if the attribute is absent, depending on BoolAttribute.
                    lineNode.BoolAttribute ( "VISIBLE", ref m_bLimitLineVisible );
                    // The pen is updated in place rather than replaced, so any holder of the
                    // LimitLinePen reference sees the loaded values.
                    LimitLinePen.SetFromXml ( lineNode );
                }
    
                // limit excursion line
                // -----------------------
                aaXmlTools excursionNode = rootNode.SelectChildTool ("excursion");
                if (excursionNode != null)
                {
                    excursionNode.BoolAttribute ( "VISIBLE", ref m_bLimitExcursionVisible );
                    LimitExcursionPen.SetFromXml ( excursionNode );
                }
            }
        }

        #endregion
    }
}
