/*
 * Gives each native type that Module uses a fixed byte size and no fields, so it can be a local,
 * be passed by pointer and be measured by sizeof; Module and the tests reach its contents only
 * through raw byte offsets.
 */
using System.Runtime.InteropServices;

// The DLL's native C++ types, opaque: each is only its 32-bit size, and Module reads their fields
// through raw pointers at fixed offsets.
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct PMSIHANDLE { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct CStringArray { }
[StructLayout(LayoutKind.Sequential, Size = 1)] public struct CCOMInteropHelperBase { }
[StructLayout(LayoutKind.Sequential, Size = 1)] public struct CCOMInteropHelper { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HWND__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct HRSRC__ { }
/// <summary>
/// 148 bytes is the size that CheckWindowsInstallerHotfix stores in dwOSVersionInfoSize before it
/// calls GetVersionExA.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 148)] public struct _OSVERSIONINFOA { }

namespace ATL
{
    /// <summary>
    /// The handle is one 32-bit pointer to the first character, not to the header, so Module reads
    /// the header 16 bytes before it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CStringA { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CSimpleStringA { }
    /// <summary>
    /// Four 4-byte header fields; the characters start right after them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct CStringData { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct IAtlStringMgr { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct CLocalHeapPtr { }
    [StructLayout(LayoutKind.Sequential, Size = 2)] public struct ATLSTRINGRESOURCEIMAGE { }
    /// <summary>
    /// A 4-byte pointer followed by 128 bytes of inside storage.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 132)] public struct CTempBuffer { }
}
