/*
 * Declares a COM interface, matched to the native object by its GUID, for rendering a media file
 * and starting playback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    [TypeIdentifier]
    [ComImport]
    [Guid("56A868B1-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaControl
    {
        [DispId(1610743808)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Run();
        
        /// <summary>
        /// The file name is passed to native code as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        void RenderFile([In, MarshalAs(UnmanagedType.BStr)] string strFilename);
    }
}
