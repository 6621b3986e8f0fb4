/*
 * Embeds a COM interop view of the IDE's Commands2 interface, matched by its GUID through type
 * equivalence, which exposes only the Item lookup.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EnvDTE80
{
    [ComImport]
    [DefaultMember("Item")]
    [Guid("7EAA857B-2356-494B-9E13-0F6EEFA86E43")]
    [TypeIdentifier]
    public interface Commands2 : EnvDTE.Commands
    {
        /// <summary>
        /// Redeclares the base Item at dispatch id 0, and ID defaults to -1.
        /// </summary>
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        new EnvDTE.Command Item([In] [MarshalAs(UnmanagedType.Struct)] object index, [In] int ID = -1);
    }
}
