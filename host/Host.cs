// The host example: does msiexec's part for one custom action of CustomAction.dll. It loads the
// DLL, opens an install session, sets the PROPERTY=VALUE pairs that it is given, calls the entry
// point and prints the code that it returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

public static class Host
{
    public static readonly string CustomActionDll = Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "CustomAction.dll");

    [DllImport("kernel32.dll")]
    static extern IntPtr LoadLibraryA(string path);
    [DllImport("msi.dll")]
    static extern uint MsiOpenPackageA(string path, out uint hInstall);
    [DllImport("msi.dll")]
    static extern uint MsiSetPropertyA(uint hInstall, string name, string value);
    [DllImport("msi.dll")]
    public static extern uint MsiEnableLogA(uint mode, string path, uint attributes);

    public static uint OpenSession(IEnumerable<string> properties)
    {
        LoadLibraryA(CustomActionDll);
        MsiOpenPackageA("", out uint hInstall);
        foreach (string pair in properties)
        {
            int equals = pair.IndexOf('=');
            MsiSetPropertyA(hInstall, pair.Substring(0, equals), pair.Substring(equals + 1));
        }
        return hInstall;
    }

    // An entry point is found by its name, as msiexec finds a DLL's export.
    public static uint Run(string entryPoint, uint hInstall) =>
        (uint)Assembly.LoadFrom(CustomActionDll).GetType("Module").GetMethod(entryPoint, new[] { typeof(uint) }).Invoke(null, new object[] { hInstall });

    static void Main(string[] args)
    {
        Console.WriteLine(args[0] + " returned " + Run(args[0], OpenSession(args.Skip(1))));
    }
}
