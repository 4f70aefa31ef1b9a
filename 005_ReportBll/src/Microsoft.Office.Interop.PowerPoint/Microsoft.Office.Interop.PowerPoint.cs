/*
 * Declares a locally embedded COM interop view of a PowerPoint slide that exposes only its shape
 * collection and deletion.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID must match the COM interface ID, because TypeIdentifier type equivalence matches
    /// embedded types by it.
    /// </summary>
    [ComImport, Guid("9149346A-5A91-11CF-8700-00AA0060263B"), TypeIdentifier]
    public interface _Slide
    {
        [DispId(0x7d3)]
        Microsoft.Office.Interop.PowerPoint.Shapes Shapes { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x7d3)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x7e0), MethodImpl(MethodImplOptions.InternalCall)]
        void Delete();
    }
}
