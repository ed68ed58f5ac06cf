/*
 * Wraps a native input-method engine loaded from a relative DLL path. A caller sets the word
 * library directory, creates a context handle and feeds keystrokes into it. It then reads back the
 * input string, candidate list, composition and result, or selects a candidate. The handle from
 * ImeCreateContext is passed to every other call. When that handle is IntPtr.Zero, each wrapper
 * skips the native call and returns 0, IntPtr.Zero or false, so a context that was never created
 * turns the whole API into no-ops.
 */
using System;
using System.Runtime.InteropServices;
using SelreFen.OS;

namespace LANTAFEN.Windows.Forms.Keyboard
{
    public static class IMECore
    {
        /// <summary>
        /// The path is relative, so where it resolves depends on how the platform searches for
        /// libraries. The library is loaded on the first call into any entry point, so a missing
        /// file shows up as an exception at that call and not at startup.
        /// </summary>
        private const string IMEDll = @"FlashDisk\unispim6\ImeCore.dll";

        [DllImport( IMEDll, EntryPoint = "ImeSetWordLibraryRootDirectory" )]
        static extern private void _ImeSetWordLibraryRootDirectory( char[] rootDirectory );

        [DllImport( IMEDll, EntryPoint = "ImeCreateContext" )]
        static extern private IntPtr _ImeCreateContext();

        [DllImport( IMEDll, EntryPoint = "ImeResetContext" )]
        static extern private void _ImeResetContext( IntPtr imeContext );

        [DllImport( IMEDll, EntryPoint = "ImeProcessKeyEx" )]
        static extern private void _ImeProcessKeyEx( IntPtr imeContext, int key_flag,
		 int virtual_key, char ch );

        [DllImport( IMEDll, EntryPoint = "ImeGetInputStringLength" )]
        static extern private int _ImeGetInputStringLength( IntPtr imeContext );

        /// <summary>
        /// The result is a raw IntPtr, so the caller must read the text from the pointer itself; no
        /// managed string is built here.
        /// </summary>
        [DllImport( IMEDll, EntryPoint = "ImeGetInputString", CharSet = CharSet.Unicode )]
        static extern private IntPtr _ImeGetInputString( IntPtr imeContext );

        [DllImport( IMEDll, EntryPoint = "ImeGetCandidateCount" )]
        static extern private int _ImeGetCandidateCount( IntPtr imeContext );

        /// <summary>
        /// The caller supplies both the buffer and its length, and the native return value is
        /// handed back unchanged.
        /// </summary>
        [DllImport( IMEDll, EntryPoint = "ImeGetCandidateString" )]
        static extern private int _ImeGetCandidateString( IntPtr imeContext, int index, char[] buffer, int length );

        [DllImport( IMEDll, EntryPoint = "ImeSelectCandidate" )]
        static extern private bool _ImeSelectCandidate( IntPtr imeContext, int index, int candidatePageCount );

        [DllImport( IMEDll, EntryPoint = "ImeGetComposeString", CharSet = CharSet.Unicode )]
        static extern private IntPtr _ImeGetComposeString( IntPtr imeContext );

        [DllImport( IMEDll, EntryPoint = "ImeGetResultString" , CharSet = CharSet.Unicode)]
        static extern private IntPtr _ImeGetResultString( IntPtr imeContext );

        /// <summary>
        /// Any exception, including failure to find or load the library, is swallowed, so the
        /// caller gets no sign that the directory was not set.
        /// </summary>
        static public void ImeSetWordLibraryRootDirectory( char[] rootDirectory )
        {
            try
            {
                _ImeSetWordLibraryRootDirectory( rootDirectory );
            }
            catch
            {
            }
        }

        /// <summary>
        /// A native context is created only when the user's default language ID is 2052. For any
        /// other language, or if the call throws, the result is IntPtr.Zero, which every other
        /// wrapper treats as a signal to do nothing.
        /// </summary>
        static public IntPtr ImeCreateContext()
        {
            try
            {
                var lid = Native.GetUserDefaultLangID();
                if ( lid == 2052 )
                    return _ImeCreateContext();
                else
                    return IntPtr.Zero;
            }
            catch
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// From here on the wrappers catch no exceptions; their only guard is the zero-handle
        /// check.
        /// </summary>
        static public void ImeResetContext( IntPtr imeContext )
        {
            if ( imeContext != IntPtr.Zero )
            {
                _ImeResetContext( imeContext );
            }
        }

        static public void ImeProcessKeyEx( IntPtr imeContext, int key_flag, int virtual_key, char ch )
        {
            if ( imeContext != IntPtr.Zero )
            {
                _ImeProcessKeyEx( imeContext, key_flag, virtual_key, ch );
            }
        }

        /// <summary>
        /// On a zero handle the length is reported as 0, the same value an empty input would give.
        /// </summary>
        static public int ImeGetInputStringLength( IntPtr imeContext )
        {
            int length = 0;
            if ( imeContext != IntPtr.Zero )
                length = _ImeGetInputStringLength( imeContext );
            return length;
        }

        static public IntPtr ImeGetInputString( IntPtr imeContext )
        {
            IntPtr ret = IntPtr.Zero;
            if ( imeContext != IntPtr.Zero )
                ret = _ImeGetInputString( imeContext );
            return ret;
        }

        static public int ImeGetCandidateCount( IntPtr imeContext )
        {
            int length = 0;
            if ( imeContext != IntPtr.Zero )
                length = _ImeGetCandidateCount( imeContext );
            return length;
        }

        static public int ImeGetCandidateString( IntPtr imeContext, int index, char[] buffer, int length )
        {
            int ret = 0;
            if ( imeContext != IntPtr.Zero )
                ret = _ImeGetCandidateString( imeContext, index, buffer, length );
            return ret;
        }

        /// <summary>
        /// On a zero handle the result is false, so callers cannot tell a missing context from a
        /// rejected selection.
        /// </summary>
        static public bool ImeSelectCandidate( IntPtr imeContext, int index, int candidatePageCount )
        {
            bool ret = false;
            if ( imeContext != IntPtr.Zero )
                ret = _ImeSelectCandidate( imeContext, index, candidatePageCount );
            return ret;
        }

        static public IntPtr ImeGetComposeString( IntPtr imeContext )
        {
            IntPtr ret = IntPtr.Zero;
            if ( imeContext != IntPtr.Zero )
                ret = _ImeGetComposeString( imeContext );
            return ret;
        }

        static public IntPtr ImeGetResultString( IntPtr imeContext )
        {
            IntPtr ret = IntPtr.Zero;
            if ( imeContext != IntPtr.Zero )
                ret = _ImeGetResultString( imeContext );
            return ret;
        }
    }
}
