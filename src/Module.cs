/*
 * Declares native entry points in msi.dll, the C runtime, MFC and kernel32, and implements managed
 * versions of small helpers for MSI handles, ATL ANSI strings, temporary buffers, string resources
 * and exception throwing. An ATL string object stores only a pointer to its characters, and the
 * shared CStringData header sits 16 bytes before that pointer. GetBuffer checks that header and
 * calls PrepareWrite, which either hands shared data to Fork or grows the allocation through
 * Reallocate. Temporary buffers use storage inside the object for small sizes and malloc for
 * larger ones, and every allocation failure ends in ThrowHResult. The public entry points that
 * take an install handle forward to the COM interop and hotfix routines.
 */
using System;

partial class Module
{
    /// <summary>
    /// The msi.dll imports take and return MSI handles as unsigned 32-bit values, and 0 means no
    /// handle. ClosePmsiHandle and AssignPmsiHandle use that 0 to decide whether there is anything
    /// to close.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern uint MsiCloseHandle(uint hAny);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void __CxxUnregisterExceptionObject(void* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int __CxxRegisterExceptionObject(void* p0, void* p1);
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern int MsiProcessMessage(uint hInstall, int eMessageType, uint hRecord);
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern uint MsiRecordSetInteger(uint hRecord, uint iField, int iValue);
    /// <summary>
    /// Returns a record handle with cParams fields, or 0 on failure. The caller owns the handle and
    /// releases it with MsiCloseHandle.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern uint MsiCreateRecord(uint cParams);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern int __CxxQueryExceptionSize();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int __CxxDetectRethrow(void* p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void* LocalFree(void* p0);
    /// <summary>
    /// _mbsinc, _mbsstr and _mbschr work in multibyte characters of the current code page.
    /// TrimRight therefore advances with _mbsinc rather than one byte at a time, so it never lands
    /// inside a double-byte character.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern byte* _mbsinc(byte* current);
    [System.Runtime.InteropServices.DllImport("msvcrt.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern byte* _mbsstr(byte* str, byte* strSearch);
    [System.Runtime.InteropServices.DllImport("msvcrt.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern byte* _mbschr(byte* str, uint c);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int _mbscmp(byte* p0, byte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint FormatMessageA(uint p0, void* p1, uint p2, uint p3, sbyte* p4, uint p5, sbyte** p6);
    /// <summary>
    /// AfxThrowOleException and AfxThrowMemoryException raise MFC exceptions and do not return.
    /// ThrowHResult relies on this so that exactly one of them takes effect.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("mfc90.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern void AfxThrowOleException(int sc);
    [System.Runtime.InteropServices.DllImport("mfc90.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern void AfxThrowMemoryException();
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int InterlockedIncrement(int* addend);
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int InterlockedDecrement(int* addend);
    [System.Runtime.InteropServices.DllImport("mfc90.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern void AfxThrowInvalidArgException();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void StringArraySetAtGrow(CStringArray* p0, int p1, global::ATL.CStringA* p2);
    [System.Runtime.InteropServices.DllImport("msvcrt.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint strlen(sbyte* str);
    [System.Runtime.InteropServices.DllImport("mfc90.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern global::ATL.IAtlStringMgr* AfxGetStringManager();
    [System.Runtime.InteropServices.DllImport("msvcrt.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void* memmove(void* dest, void* src, uint count);
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint MsiRecordSetStringA(uint hRecord, uint iField, sbyte* szValue);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void DestroyStringArray(CStringArray* p0);
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint MsiSetPropertyA(uint hInstall, sbyte* szName, sbyte* szValue);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint MsiGetProductInfoA(sbyte* p0, sbyte* p1, sbyte* p2, uint* p3);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Runtime.CompilerServices.SpecialName]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern CStringArray* ConstructStringArray(CStringArray* p0);
    /// <summary>
    /// Follows the MSI buffer-size protocol. Each count pointer holds the buffer capacity on entry
    /// and the string length on return.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint MsiGetFileVersionA(sbyte* szFilePath, sbyte* lpVersionBuf, uint* pcchVersionBuf, sbyte* lpLangBuf, uint* pcchLangBuf);
    [System.Runtime.InteropServices.DllImport("shell32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int SHGetFolderPathA(HWND__* hwnd, int csidl, void* hToken, uint dwFlags, sbyte* pszPath);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int InterlockedExchange(int* p0, int p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern uint GetACP();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int GetLocaleInfoA(uint p0, uint p1, sbyte* p2, int p3);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern uint GetThreadLocale();
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int GetVersionExA(_OSVERSIONINFOA* lpVersionInfo);
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint SizeofResource(HINSTANCE__* hModule, HRSRC__* hResInfo);
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void* LockResource(void* hResData);
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void* LoadResource(HINSTANCE__* hModule, HRSRC__* hResInfo);
    /// <summary>
    /// When the pointer value fits in 16 bits, FindResourceA takes it as an integer ID instead of a
    /// name. FindStringResourceImage passes both the block number and the resource type this way.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern HRSRC__* FindResourceA(HINSTANCE__* hModule, sbyte* lpName, sbyte* lpType);
    [System.Runtime.InteropServices.DllImport("mfc90.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern HINSTANCE__* AfxFindStringResourceHandle(uint nID);
    [System.Runtime.InteropServices.DllImport("kernel32.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int WideCharToMultiByte(uint CodePage, uint dwFlags, char* lpWideCharStr, int cchWideChar, sbyte* lpMultiByteStr, int cbMultiByte, sbyte* lpDefaultChar, int* lpUsedDefaultChar);
    [System.Runtime.InteropServices.DllImport("msi.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern uint MsiGetPropertyA(uint hInstall, sbyte* szName, sbyte* szValueBuf, uint* pcchValueBuf);
    /// <summary>
    /// malloc returns null on failure instead of throwing. AllocateHeapBuffer turns that null into
    /// an out-of-memory exception.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("msvcrt.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void* malloc(uint size);
    [System.Runtime.InteropServices.DllImport("msvcrt.dll")]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern void free(void* memblock);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static extern int _resetstkoflw();
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged|System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurityAttribute]
    public static unsafe extern int InvokeRuntimeHelper(void* p0, uint p1, void* p2);
    /// <summary>
    /// Closes the handle held in the wrapper unless it is 0. The stored value is not cleared
    /// afterwards.
    /// </summary>
    public static unsafe void ClosePmsiHandle(PMSIHANDLE* h)
    {
        // Object fields are read at offset 0 through int*, so these helpers assume 32-bit pointers
        // and handles.
        uint handle = (uint)*(int*)h;
        if (handle != 0)
        {
            global::Module.MsiCloseHandle(handle);
        }
    }
    /// <summary>
    /// Replaces the handle held by the wrapper. Any nonzero previous handle is closed first so it
    /// is not leaked, then hSrc is stored. Passing 0 just closes the old handle and leaves the
    /// wrapper empty.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void AssignPmsiHandle(PMSIHANDLE* h, uint hSrc)
    {
        uint previous = (uint)*(int*)h;
        if (previous != 0)
        {
            global::Module.MsiCloseHandle(previous);
        }
        *(int*)h = (int)hSrc;
    }
    /// <summary>
    /// Forwards to the base cleanup, whose body is empty.
    /// </summary>
    public static unsafe void DestroyComInteropHelper(CCOMInteropHelper* h)
    {
        global::Module.DestroyComInteropHelperBase((CCOMInteropHelperBase*)h);
    }
    public static unsafe global::ATL.CStringA* TrimRight(global::ATL.CStringA* h, sbyte* pszTargets)
    {
        // A null or empty set of target characters returns the string unchanged without walking
        // it.
        if (pszTargets != null && *pszTargets != 0)
        {
            // start marks the first character of the current run of target characters. Any
            // non-target character resets it to null, so when the loop ends it points at the
            // trailing run only.
            sbyte* start = null;
            sbyte* current = (sbyte*)*(int*)h;
            sbyte ch = *current;
            if (ch != 0)
            {
                do
                {
                    // Tests each character against the set of characters to strip.
                    if (global::Module._mbschr((byte*)pszTargets, (byte)ch) != null)
                    {
                        if (start == null)
                        {
                            start = current;
                        }
                    }
                    else
                    {
                        start = null;
                    }
                    current = (sbyte*)global::Module._mbsinc((byte*)current);
                    ch = *current;
                }
                while (ch != 0);
                // Example: "ab.." trimmed with "." ends with start at offset 2, so Truncate keeps
                // 2 characters. A string with no trailing targets leaves start null and is not
                // changed.
                if (start != null)
                {
                    // The new length is the byte distance from the character pointer, stored at
                    // offset 0 of the object, to the start of the trailing run.
                    global::Module.Truncate((global::ATL.CSimpleStringA*)h, (int)((nint)start - *(int*)h));
                }
            }
            return h;
        }
        else
        {
            return h;
        }
    }
    /// <summary>
    /// Releases the buffer with LocalFree, then zeroes the stored pointer so the object no longer
    /// refers to freed memory.
    /// </summary>
    public static unsafe void FreeLocalBuffer(global::ATL.CLocalHeapPtr* h)
    {
        global::Module.LocalFree((void*)*(int*)h);
        *(int*)h = 0;
    }
    public static void ThrowOutOfMemory()
    {
        // Routes through ThrowHResult with the E_OUTOFMEMORY HRESULT so the failure surfaces as an
        // MFC memory exception.
        global::Module.ThrowHResult(-2147024882);
    }
    public static void ThrowHResult(int hr)
    {
        // E_OUTOFMEMORY becomes a memory exception. Every other value becomes an OLE exception
        // carrying hr.
        if (hr == -2147024882)
        {
            global::Module.AfxThrowMemoryException();
        }
        global::Module.AfxThrowOleException(hr);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe global::ATL.CSimpleStringA* CopyString(global::ATL.CSimpleStringA* h, global::ATL.CSimpleStringA* strSrc)
    {
        // Steps back 16 bytes from the character pointer to reach the source's CStringData header.
        // It then passes the header to CloneData and stores the result, advanced 16 bytes to its
        // characters, as this string's pointer.
        global::ATL.CStringData* data = (global::ATL.CStringData*)(*(int*)strSrc - 16);
        *(int*)h = (int)((nint)global::Module.CloneData(data) + 16);
        return h;
    }
    public static unsafe void SetString(global::ATL.CSimpleStringA* h, sbyte* pszSrc)
    {
        int length;
        // A null source is treated as an empty string of length 0, so strlen is never called on
        // null.
        if (pszSrc == null)
        {
            length = 0;
        }
        else
        {
            length = (int)global::Module.strlen(pszSrc);
        }
        global::Module.SetString(h, pszSrc, length);
    }
    public static unsafe sbyte* GetString(global::ATL.CSimpleStringA* h)
    {
        // Returns the raw character pointer. It can move after PrepareWrite forks or reallocates
        // the data.
        return (sbyte*)*(int*)h;
    }
    public static unsafe sbyte* GetBuffer(global::ATL.CSimpleStringA* h, int nLength)
    {
        // The header holds the length at +4, the allocation size at +8 and the reference count at
        // +12.
        global::ATL.CStringData* data = (global::ATL.CStringData*)(*(int*)h - 16);
        // A bitwise OR of two ints is negative when either operand is negative. 1 - refs goes
        // negative when the data is shared (refs 2 gives -1), and alloc - nLength goes negative
        // when the buffer is too small (alloc 10, nLength 20 gives -10). With refs 1 and alloc 30
        // the result is 10, so the existing buffer is returned with no write preparation.
        if ((1 - *(int*)((nint)data + 12) | *(int*)((nint)data + 8) - nLength) < 0)
        {
            global::Module.PrepareWrite(h, nLength);
        }
        return (sbyte*)*(int*)h;
    }
    public static unsafe void PrepareWrite(global::ATL.CSimpleStringA* h, int nLength)
    {
        global::ATL.CStringData* data = (global::ATL.CStringData*)(*(int*)h - 16);
        int dataLength = *(int*)((nint)data + 4);
        // Raises the request to at least the current length so that forking or growing never drops
        // existing characters.
        if (dataLength > nLength)
        {
            nLength = dataLength;
        }
        // Shared data, with a reference count above 1, is handed to Fork instead of being grown in
        // place.
        if (*(int*)((nint)data + 12) > 1)
        {
            global::Module.Fork(h, nLength);
        }
        else
        {
            int allocLength = *(int*)((nint)data + 8);
            // Nothing happens when the existing allocation already covers nLength.
            if (allocLength < nLength)
            {
                // Buffers of 1024 or less double, larger ones grow by 1024, and the result is
                // raised to nLength if it is still short. Allocation 100 needing 150 becomes 200,
                // 100 needing 500 becomes 500, and 2000 needing 2100 becomes 3024.
                int newLength = allocLength;
                if (newLength > 1024)
                {
                    newLength += 1024;
                }
                else
                {
                    newLength <<= 1;
                }
                if (newLength < nLength)
                {
                    newLength = nLength;
                }
                global::Module.Reallocate(h, newLength);
            }
        }
    }
    /// <summary>
    /// Construction and destruction of the base helper do no work. The constructor only hands back
    /// the same pointer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe global::CCOMInteropHelperBase* ConstructComInteropHelperBase(global::CCOMInteropHelperBase* h)
    {
        return h;
    }
    public static unsafe void DestroyComInteropHelperBase(global::CCOMInteropHelperBase* h)
    {
    }
    public static unsafe int LoadString(global::ATL.CStringA* h, uint nID)
    {
        // Finds which loaded module holds string nID. If none does, LoadString returns 0 and
        // leaves the string unchanged; otherwise the module-specific overload loads the text.
        global::HINSTANCE__* resourceHandle = global::Module.AfxFindStringResourceHandle(nID);
        if (resourceHandle == null)
        {
            return 0;
        }
        return global::Module.LoadString(h, resourceHandle, nID);
    }
    public static unsafe global::ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(global::HINSTANCE__* hInstance, uint id)
    {
        // String resources (type 6, RT_STRING) are stored in blocks of 16, and block number id /
        // 16 + 1 holds string id. For example, id 35 gives 35 >> 4 = 2, plus 1 = block 3. The &
        // 65535 keeps the value within the 16-bit integer-ID range.
        global::HRSRC__* resource = global::Module.FindResourceA(hInstance, (sbyte*)(((id >> 4) + 1u) & 65535u), (sbyte*)6);
        // Returns null when the module has no such block, so callers get no image.
        if (resource == null)
        {
            return null;
        }
        return global::Module.GetStringResourceImage(hInstance, resource, id);
    }
    public static uint GetConversionCodePage()
    {
        // CP_THREAD_ACP, the calling thread's ANSI code page.
        return 3u;
    }
    /// <summary>
    /// These install-handle entry points differ only in the routine they call and the flag they
    /// pass: true registers and false unregisters. The rollback variants use
    /// ProcessRollbackComInterop, and the others use ProcessComInterop.
    /// </summary>
    public static uint RegisterRollbackCOMInteropAssembly(uint hInstall)
    {
        return global::Module.ProcessRollbackComInterop(hInstall, true);
    }
    public static uint RegisterCOMInteropAssembly(uint hInstall)
    {
        return global::Module.ProcessComInterop(hInstall, true);
    }
    public static uint UnregisterRollbackCOMInteropAssembly(uint hInstall)
    {
        return global::Module.ProcessRollbackComInterop(hInstall, false);
    }
    public static uint UnregisterCOMInteropAssembly(uint hInstall)
    {
        return global::Module.ProcessComInterop(hInstall, false);
    }
    /// <summary>
    /// Passes the install handle to CheckWindowsInstallerHotfix and returns its result unchanged.
    /// </summary>
    public static uint WindowsInstaller45_KB972397_Check(uint hInstall)
    {
        return global::Module.CheckWindowsInstallerHotfix(hInstall);
    }
    public static unsafe void FreeTempBuffer(global::ATL.CTempBuffer* h)
    {
        // Heap memory is freed only when the stored pointer differs from the inline storage 4
        // bytes into the object. The inline case needs no release.
        if (*(int*)h != (nint)h + 4)
        {
            global::Module.FreeHeapBuffer(h);
        }
    }
    public static unsafe sbyte* AllocateTempBuffer(global::ATL.CTempBuffer* h, uint nBytes)
    {
        // Requests of 128 bytes or fewer use the inline storage that starts 4 bytes into the
        // object, and 129 bytes or more go to malloc. Either way the stored pointer is returned.
        if (nBytes > 128)
        {
            global::Module.AllocateHeapBuffer(h, nBytes);
        }
        else
        {
            *(int*)h = (int)((nint)h + 4);
        }
        return (sbyte*)*(int*)h;
    }
    public static unsafe void FreeHeapBuffer(global::ATL.CTempBuffer* h)
    {
        // FreeTempBuffer calls this only when the pointer is not the inline storage, since that
        // storage never came from malloc.
        global::Module.free((void*)*(int*)h);
    }
    public static unsafe void AllocateHeapBuffer(global::ATL.CTempBuffer* h, uint nBytes)
    {
        sbyte* buffer = (sbyte*)global::Module.malloc(nBytes);
        // A failed malloc throws through ThrowHResult before the pointer is stored, so the object
        // never ends up holding null from this path.
        if (buffer == null)
        {
            global::Module.ThrowHResult(-2147024882);
        }
        *(int*)h = (int)buffer;
    }
}
