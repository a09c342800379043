// The check for hotfix KB972397: it applies to Windows Installer 4.5 on Windows XP, Server 2003,
// Vista and Server 2008, and the package reads the answer from the property KB972397APPLIES.
partial class Module
{
    public static unsafe uint CheckWindowsInstallerHotfix(uint hInstall)
    {
        global::_OSVERSIONINFOA version;
        *(int*)&version = sizeof(global::_OSVERSIONINFOA);
        if (global::Module.GetVersionExA(&version) == 0)
        {
            return 0u;
        }
        // dwMajorVersion at 4 and dwMinorVersion at 8: 5.1 and 5.2 are XP and Server 2003, 6.0 is
        // Vista and Server 2008.
        int major = *(int*)((nint)(&version) + 4);
        int minor = *(int*)((nint)(&version) + 8);
        if (!((major == 5 && (minor == 1 || minor == 2)) || (major == 6 && minor == 0)))
        {
            return 0u;
        }
        global::ATL.CTempBuffer pathBuffer;
        global::ATL.CTempBuffer versionBuffer;
        // MAX_PATH for the system folder, and room to append "\msi.dll".
        sbyte* path = global::Module.AllocateTempBuffer(&pathBuffer, 268u);
        sbyte* fileVersion = global::Module.AllocateTempBuffer(&versionBuffer, 128u);
        uint length = 128u;
        fixed (byte* file = global::System.Text.Encoding.ASCII.GetBytes("\\msi.dll\0"), prefix = global::System.Text.Encoding.ASCII.GetBytes("4.5.\0"), name = global::System.Text.Encoding.ASCII.GetBytes("KB972397APPLIES\0"), one = global::System.Text.Encoding.ASCII.GetBytes("1\0"))
        {
            // CSIDL_SYSTEM
            if (global::Module.SHGetFolderPathA(null, 37, null, 0u, path) == 0)
            {
                global::Module.memmove(path + global::Module.strlen(path), file, 9u);
                if (global::Module.MsiGetFileVersionA(path, fileVersion, &length, null, null) == 0u && global::Module._mbsstr((byte*)fileVersion, prefix) == fileVersion)
                {
                    global::Module.MsiSetPropertyA(hInstall, (sbyte*)name, (sbyte*)one);
                }
            }
        }
        global::Module.FreeTempBuffer(&versionBuffer);
        global::Module.FreeTempBuffer(&pathBuffer);
        return 0u;
    }
}
