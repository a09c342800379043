// The DLL's string table (Strings.rc): loading a string by id from a module's resources, as
// ATL's CStringA::LoadString does.
partial class Module
{
    public static unsafe int LoadString(global::ATL.CStringA* h, global::HINSTANCE__* hInstance, uint nID)
    {
        global::ATL.ATLSTRINGRESOURCEIMAGE* image = global::Module.FindStringResourceImage(hInstance, nID);
        if (image == null)
        {
            return 0;
        }
        // The image is a 16-bit length followed by that many UTF-16 characters.
        global::Module.SetWideString((global::ATL.CSimpleStringA*)h, (char*)((nint)image + 2), *(ushort*)image);
        return 1;
    }
    public static unsafe void SetWideString(global::ATL.CSimpleStringA* h, char* pchSrc, int nLength)
    {
        // Measured first, then converted straight into the string's buffer.
        int length = global::Module.WideCharToMultiByte(global::Module.GetConversionCodePage(), 0u, pchSrc, nLength, null, 0, null, null);
        sbyte* buffer = global::Module.GetBuffer(h, length);
        global::Module.WideCharToMultiByte(global::Module.GetConversionCodePage(), 0u, pchSrc, nLength, buffer, length, null, null);
        global::Module.SetLength(h, length);
    }
    public static unsafe global::ATL.ATLSTRINGRESOURCEIMAGE* GetStringResourceImage(global::HINSTANCE__* hInstance, global::HRSRC__* hResource, uint id)
    {
        void* resource = global::Module.LoadResource(hInstance, hResource);
        if (resource == null)
        {
            return null;
        }
        global::ATL.ATLSTRINGRESOURCEIMAGE* image = (global::ATL.ATLSTRINGRESOURCEIMAGE*)global::Module.LockResource(resource);
        if (image == null)
        {
            return null;
        }
        // A block holds 16 strings, each a 16-bit length and that many UTF-16 characters; the
        // (id & 15) strings before the wanted one are stepped over.
        nint end = (nint)image + (nint)global::Module.SizeofResource(hInstance, hResource);
        for (uint index = id & 15u; index > 0u && (nint)image < end; index--)
        {
            image = (global::ATL.ATLSTRINGRESOURCEIMAGE*)((nint)image + 2 + 2 * *(ushort*)image);
        }
        if ((nint)image >= end || *(ushort*)image == 0)
        {
            return null;
        }
        return image;
    }
}
