using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ElleLix.Core;

namespace ElleLix.Visualization.WidgetPackage
{
    /// <summary>
    /// Managed Code represenation of Component.
    /// </summary>
    [
    ProgId("ElleLix.WidgetPackage.1"),
    Guid("BE5C4D03-A412-4522-B357-FAFB445CB8D1"),
    ClassInterface(ClassInterfaceType.AutoDual)
    ]
    public sealed class WidgetPackage : IDisposable, IPrimitivePackage, IMigratePrimitive, IObjectEvent 
    {
        #region enums
		#pragma warning disable IDE1006 // added to prevent warning from enum values using _ instead of camel case (to match BIXML names)
        /// <summary>
        /// internal attribute IDs
        /// </summary>
        private enum ID : short
        {
            /// <summary>
            /// These numbers must match the attribute IDs the host assigns to this primitive's
            /// attributes; SetHandler compares the incoming handle against them.
            /// </summary>
            id_VisualElementDefinitionChanged = 100,
            id_GraphicAttributes = 101,
            id_GraphicEditorSettings = 102,
            id_ConfigWarnings = 103,
            id_RuntimeDependencies = 104,
            id_GraphicDefinitionInternal = 105
        } 
		#pragma warning restore IDE1006
        #endregion

        #region private members
        /// <summary>
        /// Both fields stay unset until Initialize runs, so every method that uses the site needs
        /// Initialize to have been called first.
        /// </summary>
        private IPrimitivePackageSite m_packageSite;
        private short m_primitiveId;
        #endregion

        #region Private functions
        /// <summary>
        /// With an empty primitive name the attribute name is used alone, for example
        /// "_VisualElementDefinition"; otherwise a name "A" gives "A._VisualElementDefinition".
        /// </summary>
        string GetFullAttributeName(string attr)
        {
            if (!string.IsNullOrEmpty(m_primitiveFullName)) {
                return m_primitiveFullName + "." + attr;
            }
            else
            {
                return attr;
            }
        }
        #endregion

        /// <summary>
        /// Starts out empty so that GetFullAttributeName works before a shape name has been read.
        /// </summary>
        private string m_primitiveFullName = String.Empty;

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public WidgetPackage()
        {
        }
        #endregion

        /// <summary>
        /// Nothing is held that needs releasing here; the site reference is not released on
        /// disposal.
        /// </summary>
        public void Dispose()
        {
        }

        #region IPrimitivePackage Members

        /// <summary>
        /// Called by the Platform just after the primitive is instantiated to allow the user-defined package to perform
        /// any initialization required. 
        /// </summary>
        /// <param name="primitiveId">Primitive ID assigned to this package.</param>
        /// <param name="primitivePackageSite">Package Site to lookup platform info.</param>
        public void Initialize(short primitiveId, IPrimitivePackageSite primitivePackageSite)
        {
            m_packageSite = primitivePackageSite;
            m_primitiveId = primitiveId;
            // The name is read once here and then read again on each definition change, because
            // the primitive's full name can change after initialization.
            m_primitiveFullName = GetPrimitiveFullName();
        }


        /// <summary>
        /// Encapsulates the Attribute value or quality state by passing in a handle for optimized access to the Attribute
        /// and a pointer to a IMxValue interface.
        /// </summary>
        /// <param name="attrHandle">Reference to the handle of the Attribute whose value is being set.</param>
        /// <param name="pMxValue">An object which contains both the value and the quality of the Attribute.</param>
        public string SetHandler(ref AttributeHandle attrHandle, IMxValue pMxValue)
        {
            // Only these two attribute IDs are acted on; any other ID is ignored and still
            // reported as success with an empty string.
            if (attrHandle.shAttributeId == (short)ID.id_VisualElementDefinitionChanged)
            {
                // get full attribute name. A.property name to refresh attribute handle
                m_primitiveFullName = GetPrimitiveFullName();

                // Set value to the real attributes
                AttributeHandle handle = m_packageSite.GetAttributeHandle(GetFullAttributeName("_VisualElementDefinition"));
                // The handle is looked up by name on each call, not cached, so a renamed primitive
                // still reaches the right attribute.
                m_packageSite.SetAttribute(ref handle, pMxValue);
            } else if (attrHandle.shAttributeId == (short)ID.id_GraphicDefinitionInternal)
            {
                // re-publish to the real attributes
                AttributeHandle handle = m_packageSite.GetAttributeHandle(GetFullAttributeName("_VisualElementDefinition"));
                // This branch uses the name cached earlier and does not refresh it, unlike the
                // definition-changed branch.
                m_packageSite.SetAttribute(ref handle, pMxValue);

                // release passed in object
                System.Runtime.InteropServices.Marshal.ReleaseComObject(pMxValue);
            }
            // An empty string is returned in every case to report success to the host.
            return String.Empty;
        }

        /// <summary>
        /// Returns the current status of the operation. There may be instances when the package is in an
        /// indeterminate state and needs to return a status to the platform.
        /// </summary>
        public EPACKAGESTATUS Validate()
        {
            // Always reports a good status; the package keeps no state that could fail.
            return EPACKAGESTATUS.ePackageGood;
        }
        #endregion

        private string GetPrimitiveFullName()
        {
            // A null shape gives an empty name, so attribute names are then used without a prefix.
            IPrimitiveShape shape = m_packageSite.GetPrimitiveShape(m_primitiveId);
            if (shape != null)
            {
                return shape.FullName;
            }
            else
            {
                return string.Empty;
            }
        }

        public void MigratePrimitive(IPrimitivePackageSite readOnlyObjectToMigrateFrom,
                                    short originalPrimitiveId,
                                    out Boolean autoMigrateChildPrimitives)
        {
            // The out value must be assigned on every path; false tells the host not to migrate
            // child primitives automatically.
            autoMigrateChildPrimitives = false;
        }

        /// <summary>
        /// All events are ignored on purpose; this method has no effect.
        /// </summary>
        public void HandleEvent(Int32 eventId, 
                                object optionalParameter)
        {
        }
    }
}
