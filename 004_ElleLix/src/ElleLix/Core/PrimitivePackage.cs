using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ElleLix.Core
{
    #region Enums

    /// <summary>
    /// Used by any component that implements the IPrimitiveClass interface to return the current state
    /// of the package. This value is set by the package when it returns the status of a call to the
    /// get_Status property on IPrimitivePackage.
    /// </summary>
    public enum EPACKAGESTATUS
    {
        /// <summary>
        /// The numeric values cross the COM boundary as integers, so each must keep its number; -1
        /// is the only negative status.
        /// </summary>
        ePackageUnknownStatus = -1,
        ePackageGood = 0,
        ePackageBad = 1,
        ePackageWarning = 2
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Defines the COM interface for Primitive Package Site
    /// </summary>
    [ComImport, Guid("43F7C8D4-6A32-447A-8DDA-16FC1CC6C847"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPrimitivePackageSite
    {
        /// <summary>
        /// This is the primary means for a package to set the value or quality of an associated attribute.
        /// </summary>
        /// <param name="pRefHandle">Handle of a particular attribute. This handle should be obtained by a call to IPrimitivePackageSite::GetAttributeHandle.</param>
        /// <param name="pMxValue">IMxValue object containing the value and/or the quality, timestamp, and source information.</param>
        void SetAttribute([In] ref AttributeHandle pRefHandle, [MarshalAs(UnmanagedType.Interface)] IMxValue pMxValue);

        /// <summary>
        /// Called by a package to obtain the shape of an object within the same runtime based user defined object.
        /// </summary>
        /// <param name="primitiveId">Primitive ID for which to get the IPrimitiveShape interface.</param>
        [return: MarshalAs(UnmanagedType.Interface)]
        IPrimitiveShape GetPrimitiveShape(short primitiveId);

        /// <summary>
        /// This method returns the handle for a given attribute name.
        /// </summary>
        /// <param name="attributeFullName">Name of the attribute is an entire path of attribute. For example, a user defined object has an user defined attribute
        /// called "Input", in this case AttributeName will be "Input";</param>
        AttributeHandle GetAttributeHandle([MarshalAs(UnmanagedType.LPWStr)] string attributeFullName);
    }

    /// <summary>
    /// Interface used to access the associated methods for this component.
    /// </summary>
    [ComImport]
    [Guid("AB1F0F2F-E152-11D3-9B7E-00A0C9BCE4A4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPrimitivePackage
    {
        #region Methods

        /// <summary>
        /// Called by the Platform just after the primitive is instantiated to allow the user-defined package to perform
        /// any initialization required. 
        /// </summary>
        /// <param name="primitiveId">Primitive ID assigned to this package.</param>
        /// <param name="primitivePackageSite">A reference list containing a reference to the Primitive Package Site.</param>
        void Initialize(short primitiveId, [MarshalAs(UnmanagedType.Interface)] IPrimitivePackageSite primitivePackageSite);


        /// <summary>
        /// Encapsulates the Attribute value or quality state by passing in a handle for optimized access to the Attribute
        /// and a pointer to a IMxValue interface.
        /// </summary>
        /// <param name="pRefHandle">Reference to the handle of the Attribute whose value is being set.</param>
        /// <param name="pMxValue">An object which contains both the value and the quality of the Attribute.</param>
        [return: MarshalAs(UnmanagedType.BStr)]
        string SetHandler([In] ref AttributeHandle pRefHandle, [MarshalAs(UnmanagedType.Interface)] IMxValue pMxValue);

        /// <summary>
        /// Returns the current status of the operation. There may be instances when the package is in an
        /// indeterminate state and needs to return a status to the platform.
        /// </summary>
        EPACKAGESTATUS Validate();

        #endregion
    }

    /// <summary>
    /// The member order and the DispId must match the host's definition of this interface, because
    /// IUnknown-based COM interfaces are called by slot position.
    /// </summary>
    [ComImport]
    [Guid("3B9B268E-01CF-11D4-AA4F-00A0C9FB522A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPrimitiveShape
    {
        /// <summary>
        /// Retrieves the fully qualified name of the primitive associated with the Shape object. Using this value will
        /// allow the shape to be positioned within the aaObject hierarchy.
        /// </summary>
        [DispId(1610678287)]
        string FullName { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.LPWStr)] set; }
    }

    /// <summary>
    /// Provides a way for the framework to notify the package that the primitive needs to be migrated
    /// and what data to migrate from original package
    /// </summary>
    [ComImport, Guid("9AB54241-5822-43F9-A4B9-A5B6CD237DEB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMigratePrimitive
    {
        /// <summary>
        /// Called to migrate the primitive from an original object.
        /// </summary>
        /// <param name="readOnlyObjectToMigrateFrom"> origianl object to migrate from</param>
        /// <param name="originalPrimitiveId">Primitive ID in the original object.</param>
        /// <param name="autoMigrateChildPrimitives">Whether child primitives are migrated automatically.</param>
        void MigratePrimitive([In, MarshalAs(UnmanagedType.Interface)] IPrimitivePackageSite readOnlyObjectToMigrateFrom,
                          [In] short originalPrimitiveId,
                          out Boolean autoMigrateChildPrimitives);
    }

    /// <summary>
    /// Provides a method for hosting package to tell package about the eventID
    /// </summary>
    [ComImport, Guid("5A7CA6E3-96DE-4C1E-BCDB-8847EDD16669"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectEvent
    {
        /// <summary>
        /// Hosting pacakge will call this method to tell package that 
        /// a certain event happens and the package can take some action if needed.
        /// </summary>
        void HandleEvent([In] Int32 eventId, 
                            [In, MarshalAs(UnmanagedType.Struct)] object optionalParameter);
    }

    #endregion

    #region Structs

    /// <summary>
    /// Defines a handle to a particular primitive attribute.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    [ComVisible(false)]
    public struct AttributeHandle
    {
        /// <summary>
        /// Primitive ID that owns the attribute
        /// </summary>
        public short    shPrimitiveId;
        /// <summary>
        /// Attribute Id for the attribute
        /// </summary>
        public short    shAttributeId;		
        /// <summary>
        /// deprecated parameter.
        /// </summary>
        [Obsolete("Deprecated parameter, avoid using", false)]
        public short shPropertyId;
        /// <summary>
        /// These deprecated fields stay in place so the struct keeps four shorts packed on 2-byte
        /// boundaries (8 bytes) and matches the host's layout when passed by reference.
        /// </summary>
        [Obsolete("Deprecated parameter, avoid using", false)]
        public short    shIndex1;
    };

    #endregion
}
