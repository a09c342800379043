/*
 * Reads ids from CustomAction.dll's string table after OpenSession has loaded the DLL. An id that
 * is absent must return 0 and leave the string empty.
 */
using Xunit;

public unsafe class StringTableTests
{
    [Theory]
    [InlineData(1u, "Could not register the assembly [1] for COM interop. HRESULT [2]: [3]")]
    [InlineData(3u, null)] // an empty entry in the block of ids 0-15
    [InlineData(100u, null)] // no block of ids 96-111
    public void LoadStringReadsTheStringTable(uint id, string expected)
    {
        Host.OpenSession(new string[0]);
        ATL.CStringA s;
        Module.ConstructStringA(&s);
        Assert.Equal(expected == null ? 0 : 1, Module.LoadString(&s, id));
        Assert.Equal(expected ?? "", new string(Module.GetString((ATL.CSimpleStringA*)&s)));
        Module.DestroyStringA(&s);
    }
}
