// The four COM interop custom actions. CustomActionData holds the assembly paths, separated by '|';
// CCOMInteropHelper registers or unregisters each one for COM interop.
partial class Module
{
    public static uint ProcessComInterop(uint hInstall, bool register)
    {
        // The first failure is sent as an error and fails the install (ERROR_INSTALL_FAILURE).
        return global::Module.ProcessComInteropAssemblies(hInstall, register, false) ? 0u : 1603u;
    }
    public static uint ProcessRollbackComInterop(uint hInstall, bool register)
    {
        // A rollback tries every assembly and always succeeds, so that the rest of it runs.
        global::Module.ProcessComInteropAssemblies(hInstall, register, true);
        return 0u;
    }
    public static unsafe bool ProcessComInteropAssemblies(uint hInstall, bool register, bool rollback)
    {
        global::ATL.CStringA data;
        global::ATL.CStringA path;
        global::ATL.CStringA error;
        global::CCOMInteropHelper helper;
        global::Module.ConstructStringA(&data);
        global::Module.ConstructStringA(&path);
        global::Module.ConstructStringA(&error);
        global::Module.ConstructComInteropHelperBase((global::CCOMInteropHelperBase*)&helper);
        bool succeeded = true;
        fixed (byte* name = global::System.Text.Encoding.ASCII.GetBytes("CustomActionData\0"), spaces = global::System.Text.Encoding.ASCII.GetBytes(" \0"))
        {
            // An empty buffer gives the length; the second call fills one of that length plus the
            // terminator.
            sbyte empty = 0;
            uint length = 0u;
            global::Module.MsiGetPropertyA(hInstall, (sbyte*)name, &empty, &length);
            length++;
            global::Module.MsiGetPropertyA(hInstall, (sbyte*)name, global::Module.GetBuffer((global::ATL.CSimpleStringA*)&data, (int)length), &length);
            global::Module.SetLength((global::ATL.CSimpleStringA*)&data, (int)length);
            for (sbyte* start = global::Module.GetString((global::ATL.CSimpleStringA*)&data); start != null && (succeeded || rollback);)
            {
                sbyte* end = (sbyte*)global::Module._mbschr((byte*)start, '|');
                global::Module.SetString((global::ATL.CSimpleStringA*)&path, start, end == null ? (int)global::Module.strlen(start) : (int)(end - start));
                start = end == null ? null : end + 1;
                global::Module.TrimRight(&path, (sbyte*)spaces);
                if (*(int*)(*(int*)&path - 16 + 4) == 0)
                {
                    continue;
                }
                int hr = global::Module.RegisterAssembly(&helper, global::Module.GetString((global::ATL.CSimpleStringA*)&path), register, &error);
                if (hr < 0)
                {
                    // INSTALLMESSAGE_INFO only logs a rollback's failure; INSTALLMESSAGE_ERROR shows it.
                    global::Module.SendComInteropMessage(hInstall, rollback ? 67108864 : 16777216, register, &path, hr, &error);
                    succeeded = false;
                }
            }
        }
        global::Module.DestroyComInteropHelper(&helper);
        global::Module.DestroyStringA(&error);
        global::Module.DestroyStringA(&path);
        global::Module.DestroyStringA(&data);
        return succeeded;
    }
    public static unsafe int RegisterAssembly(global::CCOMInteropHelper* h, sbyte* pszPath, bool register, global::ATL.CStringA* strError)
    {
        // The managed half of the DLL. What is thrown comes back as its HRESULT and its message.
        try
        {
            global::System.Reflection.Assembly assembly = global::System.Reflection.Assembly.LoadFrom(new string(pszPath));
            global::System.Runtime.InteropServices.RegistrationServices services = new global::System.Runtime.InteropServices.RegistrationServices();
            if (register)
            {
                services.RegisterAssembly(assembly, global::System.Runtime.InteropServices.AssemblyRegistrationFlags.SetCodeBase);
            }
            else
            {
                services.UnregisterAssembly(assembly);
            }
            return 0;
        }
        catch (global::System.Exception e)
        {
            fixed (char* message = e.Message)
            {
                global::Module.SetWideString((global::ATL.CSimpleStringA*)strError, message, e.Message.Length);
            }
            return global::System.Runtime.InteropServices.Marshal.GetHRForException(e);
        }
    }
    public static unsafe void SendComInteropMessage(uint hInstall, int messageType, bool register, global::ATL.CStringA* strPath, int hr, global::ATL.CStringA* strError)
    {
        global::PMSIHANDLE record;
        global::ATL.CStringA template;
        *(int*)&record = 0;
        global::Module.AssignPmsiHandle(&record, global::Module.MsiCreateRecord(3u));
        global::Module.ConstructStringA(&template);
        // Field 0 is the template from the string table: 1 for a register, 2 for an unregister.
        global::Module.LoadString(&template, register ? 1u : 2u);
        uint hRecord = (uint)*(int*)&record;
        global::Module.MsiRecordSetStringA(hRecord, 0u, global::Module.GetString((global::ATL.CSimpleStringA*)&template));
        global::Module.MsiRecordSetStringA(hRecord, 1u, global::Module.GetString((global::ATL.CSimpleStringA*)strPath));
        global::Module.MsiRecordSetInteger(hRecord, 2u, hr);
        global::Module.MsiRecordSetStringA(hRecord, 3u, global::Module.GetString((global::ATL.CSimpleStringA*)strError));
        global::Module.MsiProcessMessage(hInstall, messageType, hRecord);
        global::Module.DestroyStringA(&template);
        global::Module.ClosePmsiHandle(&record);
    }
}
