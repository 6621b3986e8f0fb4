/*
 * Embeds a COM interop view of the IDE automation root that declares only four property getters.
 * Each getter's DispId must match the COM interface, or the call reaches the wrong member.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace EnvDTE80
{
    [ComImport]
    [Guid("2EE1E9FA-0AFE-4348-A89F-ED9CB45C99CF")]
    [DefaultMember("Name")]
    [TypeIdentifier]
    public interface DTE2 : EnvDTE._DTE
    {
        /// <summary>
        /// Name is also the interface's default member, as DefaultMember declares.
        /// </summary>
        [DispId(0)]
        string Name
        {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(111)]
        EnvDTE.Events Events
        {
            [DispId(111)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(210)]
        EnvDTE.Commands Commands
        {
            [DispId(210)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Dispatch id 221 returns the document that is active in the IDE.
        /// </summary>
        [DispId(221)]
        EnvDTE.Document ActiveDocument
        {
            [DispId(221)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
