// ATL's CStringA internals that Module.cs calls. The CStringData header's fields are pStringMgr,
// nDataLength, nAllocLength and nRefs.
partial class Module
{
    public static unsafe void ConstructStringA(global::ATL.CStringA* h)
    {
        // A new string shares the manager's nil string until something is written to it.
        global::ATL.IAtlStringMgr* manager = global::Module.AfxGetStringManager();
        global::Module.Attach((global::ATL.CSimpleStringA*)h, ((delegate* unmanaged[Cdecl]<global::ATL.IAtlStringMgr*, global::ATL.CStringData*>)(*(int*)(*(int*)manager + 12)))(manager));
    }
    public static unsafe void DestroyStringA(global::ATL.CStringA* h)
    {
        global::Module.Release((global::ATL.CStringData*)(*(int*)h - 16));
    }
    public static unsafe void Attach(global::ATL.CSimpleStringA* h, global::ATL.CStringData* data)
    {
        *(int*)h = (int)((nint)data + 16);
    }
    public static unsafe void Release(global::ATL.CStringData* data)
    {
        // The block goes back to its manager (Free, slot 1) when the last reference is dropped.
        if (global::Module.InterlockedDecrement((int*)((nint)data + 12)) <= 0)
        {
            global::ATL.IAtlStringMgr* manager = (global::ATL.IAtlStringMgr*)*(int*)data;
            ((delegate* unmanaged[Cdecl]<global::ATL.IAtlStringMgr*, global::ATL.CStringData*, void>)(*(int*)(*(int*)manager + 4)))(manager, data);
        }
    }
    public static unsafe void SetLength(global::ATL.CSimpleStringA* h, int nLength)
    {
        *(int*)(*(int*)h - 16 + 4) = nLength;
        *(sbyte*)(*(int*)h + nLength) = 0;
    }
    public static unsafe void Truncate(global::ATL.CSimpleStringA* h, int nNewLength)
    {
        global::Module.GetBuffer(h, nNewLength);
        global::Module.SetLength(h, nNewLength);
    }
    public static unsafe void SetString(global::ATL.CSimpleStringA* h, sbyte* pszSrc, int nLength)
    {
        global::ATL.CStringData* data = (global::ATL.CStringData*)(*(int*)h - 16);
        if (nLength == 0)
        {
            // A locked block (nRefs below 0) belongs to a GetBuffer caller, so it is only emptied;
            // any other block is released for the manager's nil string.
            if (*(int*)((nint)data + 12) < 0)
            {
                global::Module.SetLength(h, 0);
            }
            else
            {
                global::Module.Release(data);
                global::Module.ConstructStringA((global::ATL.CStringA*)h);
            }
            return;
        }
        if (pszSrc == null)
        {
            global::Module.AfxThrowInvalidArgException();
        }
        // A source inside the string's own characters is found again by its offset, as GetBuffer may
        // move them.
        uint offset = (uint)((nint)pszSrc - *(int*)h);
        uint oldLength = (uint)*(int*)((nint)data + 4);
        sbyte* buffer = global::Module.GetBuffer(h, nLength);
        global::Module.memmove(buffer, offset <= oldLength ? buffer + offset : pszSrc, (uint)nLength);
        global::Module.SetLength(h, nLength);
    }
    public static unsafe global::ATL.CStringData* AllocateCopy(global::ATL.CStringData* data, int nLength)
    {
        // A new block of nLength characters from the manager's Clone() (slot 4) and its Allocate
        // (slot 0), holding the old characters and terminator and the old length.
        global::ATL.IAtlStringMgr* manager = (global::ATL.IAtlStringMgr*)*(int*)data;
        manager = ((delegate* unmanaged[Cdecl]<global::ATL.IAtlStringMgr*, global::ATL.IAtlStringMgr*>)(*(int*)(*(int*)manager + 16)))(manager);
        global::ATL.CStringData* newData = ((delegate* unmanaged[Cdecl]<global::ATL.IAtlStringMgr*, int, int, global::ATL.CStringData*>)(*(int*)(*(int*)manager)))(manager, nLength, 1);
        if (newData == null)
        {
            global::Module.ThrowOutOfMemory();
        }
        int oldLength = *(int*)((nint)data + 4);
        global::Module.memmove((void*)((nint)newData + 16), (void*)((nint)data + 16), (uint)((oldLength < nLength ? oldLength : nLength) + 1));
        *(int*)((nint)newData + 4) = oldLength;
        return newData;
    }
    public static unsafe global::ATL.CStringData* CloneData(global::ATL.CStringData* data)
    {
        // A locked block can't be shared, so it is copied; any other gains a reference.
        if (*(int*)((nint)data + 12) < 0)
        {
            return global::Module.AllocateCopy(data, *(int*)((nint)data + 4));
        }
        global::Module.InterlockedIncrement((int*)((nint)data + 12));
        return data;
    }
    public static unsafe void Fork(global::ATL.CSimpleStringA* h, int nLength)
    {
        global::ATL.CStringData* data = (global::ATL.CStringData*)(*(int*)h - 16);
        global::ATL.CStringData* newData = global::Module.AllocateCopy(data, nLength);
        global::Module.Release(data);
        global::Module.Attach(h, newData);
    }
    public static unsafe void Reallocate(global::ATL.CSimpleStringA* h, int nLength)
    {
        global::ATL.CStringData* data = (global::ATL.CStringData*)(*(int*)h - 16);
        if (*(int*)((nint)data + 8) >= nLength || nLength <= 0)
        {
            global::Module.ThrowOutOfMemory();
        }
        // The manager's Reallocate is slot 2.
        global::ATL.IAtlStringMgr* manager = (global::ATL.IAtlStringMgr*)*(int*)data;
        data = ((delegate* unmanaged[Cdecl]<global::ATL.IAtlStringMgr*, global::ATL.CStringData*, int, int, global::ATL.CStringData*>)(*(int*)(*(int*)manager + 8)))(manager, data, nLength, 1);
        if (data == null)
        {
            global::Module.ThrowOutOfMemory();
        }
        global::Module.Attach(h, data);
    }
}
