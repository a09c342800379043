/*
 * Drives the CStringA helpers directly on strings on the stack. Each test constructs its strings,
 * changes them through Module's calls and checks the data block behind the pointer. Every string
 * is destroyed at the end so that its reference goes back to the manager.
 */
using System.Text;
using Xunit;

// The session, the log and the settings of the stand-ins are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class CStringTests
{
    static ATL.CSimpleStringA* S(ATL.CStringA* s) => (ATL.CSimpleStringA*)s;

    static void Set(ATL.CStringA* s, string text)
    {
        fixed (byte* p = Encoding.ASCII.GetBytes(text + "\0"))
        {
            Module.SetString(S(s), (sbyte*)p);
        }
    }

    static string Text(ATL.CStringA* s) => new string(Module.GetString(S(s)));

    /// <summary>
    /// nAllocLength is the header's third field, at offset 8 from the block.
    /// </summary>
    static int AllocLength(ATL.CStringA* s) => *(int*)(*(int*)s - 16 + 8);

    [Fact]
    public void WritingToACopyForksItAndLeavesTheOriginal()
    {
        ATL.CStringA original, copy;
        Module.ConstructStringA(&original);
        Set(&original, "shared");
        Module.CopyString(S(&copy), S(&original));
        // A copy takes a reference to the same block, so both handles hold the same pointer until
        // one of them is written.
        Assert.Equal(*(int*)&original, *(int*)&copy);
        // The block has two references here, so this write must give copy a block of its own and
        // leave original's characters untouched.
        Set(&copy, "forked");
        Assert.Equal("shared", Text(&original));
        Assert.Equal("forked", Text(&copy));
        Module.DestroyStringA(&copy);
        Module.DestroyStringA(&original);
    }

    /// <summary>
    /// With 100 allocated, asking for 101 doubles the allocation to 200; with 2000 allocated,
    /// asking for 2001 adds 1024, giving 3024.
    /// </summary>
    [Theory]
    [InlineData(100, 200)]
    [InlineData(2000, 3024)]
    public void GetBufferGrowsGeometricallyThenLinearly(int allocated, int grown)
    {
        ATL.CStringA s;
        Module.ConstructStringA(&s);
        Module.GetBuffer(S(&s), allocated);
        Assert.Equal(allocated, AllocLength(&s));
        Module.GetBuffer(S(&s), allocated + 1);
        Assert.Equal(grown, AllocLength(&s));
        Module.DestroyStringA(&s);
    }

    [Fact]
    public void SetStringFromItsOwnBufferAndTrimRight()
    {
        ATL.CStringA s;
        Module.ConstructStringA(&s);
        Set(&s, "path to  dir  ");
        // The source lies 5 characters into the string's own buffer, so SetString must take the
        // offset path; 9 characters gives "to  dir  ".
        Module.SetString(S(&s), Module.GetString(S(&s)) + 5, 9);
        Assert.Equal("to  dir  ", Text(&s));
        fixed (byte* spaces = Encoding.ASCII.GetBytes(" \0"))
        {
            Module.TrimRight(&s, (sbyte*)spaces);
        }
        Assert.Equal("to  dir", Text(&s));
        // nLength is checked as well, since the text alone would not show a stale length.
        Assert.Equal(7, *(int*)(*(int*)&s - 16 + 4));
        Module.DestroyStringA(&s);
    }

    [Fact]
    public void TempBufferUsesItsInsideStorageUpTo128Bytes()
    {
        ATL.CTempBuffer inside, heap;
        sbyte* small = Module.AllocateTempBuffer(&inside, 128u);
        sbyte* large = Module.AllocateTempBuffer(&heap, 129u);
        // A 128-byte request fits in the inside storage, just after the first 4 bytes; 129 bytes
        // must come from somewhere outside the struct.
        Assert.True(small == (sbyte*)&inside + 4);
        Assert.True(large < (sbyte*)&heap || large >= (sbyte*)&heap + sizeof(ATL.CTempBuffer));
        // The 129th byte must be writable.
        large[128] = 1;
        Module.FreeTempBuffer(&inside);
        Module.FreeTempBuffer(&heap);
    }
}
