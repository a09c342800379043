/*
 * Runs the four COM interop entry points through Session on this test assembly and checks the log
 * and the keys left in Registry.ClassesRoot. A path in the temp folder that does not exist
 * supplies each failure.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xunit;

[ComVisible(true), Guid("5D3F2A61-8C4B-4E7A-9B1D-0F6E2C7A8B94")]
public class ComInteropSample { }

public class ComInteropTests
{
    /// <summary>
    /// The [Guid] of ComInteropSample, in the braced upper-case form used for its key under CLSID.
    /// </summary>
    const string Clsid = "{5D3F2A61-8C4B-4E7A-9B1D-0F6E2C7A8B94}";
    static readonly string Good = typeof(ComInteropSample).Assembly.Location;
    static readonly string Missing = Path.Combine(Path.GetTempPath(), "missing.dll");

    static object CodeBase()
    {
        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + Clsid + @"\InprocServer32"))
        {
            return key?.GetValue("CodeBase");
        }
    }

    static uint Run(string entryPoint, string customActionData, out string log) =>
        Session.Run(entryPoint, out log, "CustomActionData=" + customActionData);

    [Fact]
    public void RegisterWritesTheClassKeysOfEachAssembly()
    {
        // The blank entry between the bars is trimmed to nothing and skipped; CustomAction.dll
        // must register without an error.
        Assert.Equal(0u, Run("RegisterCOMInteropAssembly", Good + "  | |" + Host.CustomActionDll, out _));
        // SetCodeBase is passed, so the code base is written, here as a file URI.
        Assert.Equal(new Uri(Good).AbsoluteUri, CodeBase());
        Assert.Equal(Clsid, Registry.ClassesRoot.OpenSubKey(@"ComInteropSample\CLSID").GetValue(""));
    }

    [Fact]
    public void UnregisterRemovesThem()
    {
        Run("RegisterCOMInteropAssembly", Good, out _);
        Assert.Equal(0u, Run("UnregisterCOMInteropAssembly", Good, out _));
        Assert.Null(CodeBase());
        Assert.Null(Registry.ClassesRoot.OpenSubKey("ComInteropSample"));
    }

    [Fact]
    public void RegisterStopsAtTheFirstFailureWithAnError()
    {
        // Unregistering first means a class key seen afterwards could only come from this run.
        Run("UnregisterCOMInteropAssembly", Good, out _);
        // Missing fails first and the loop stops there, so Good is never registered.
        Assert.Equal(1603u, Run("RegisterCOMInteropAssembly", Missing + "|" + Good, out string log));
        Assert.Contains("Error: Could not register the assembly " + Missing + " for COM interop. HRESULT -", log);
        Assert.Null(CodeBase());
    }

    [Theory]
    [InlineData("RegisterRollbackCOMInteropAssembly", "register", true)]
    [InlineData("UnregisterRollbackCOMInteropAssembly", "unregister", false)]
    public void RollbackLogsAFailureAndGoesOn(string entryPoint, string verb, bool registered)
    {
        // Starting from the opposite state lets the last assertion show that Good was still
        // processed after Missing failed.
        Run(registered ? "UnregisterCOMInteropAssembly" : "RegisterCOMInteropAssembly", Good, out _);
        Assert.Equal(0u, Run(entryPoint, Missing + "|" + Good, out string log));
        Assert.Contains("Info: Could not " + verb + " the assembly " + Missing, log);
        Assert.Equal(registered, CodeBase() != null);
    }
}
