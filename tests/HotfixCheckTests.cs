/*
 * Fakes the Windows version and the system folder through two environment variables, optionally
 * writing an msi.dll that holds only a version header, then runs the KB972397 check. It reads the
 * answer from the logged property.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class HotfixCheckTests
{
    /// <summary>
    /// Only 5.1 with a 4.5 installer applies: 6.1 is outside the list, 5.0 does not start with
    /// "4.5.", and a missing file gives no version.
    /// </summary>
    [Theory]
    [InlineData("5.1.2600", "4.5.6001.22159", true)]
    [InlineData("6.1.7600", "4.5.6001.22159", false)]
    [InlineData("5.1.2600", "5.0.7600.16385", false)]
    [InlineData("6.0.6001", null, false)] // no msi.dll in the system folder
    public void KB972397AppliesToInstaller45OnXPTo2008(string os, string msiVersion, bool applies)
    {
        string system = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        if (msiVersion != null)
        {
            // A file that holds a VS_FIXEDFILEINFO: signature, structure version, then the file version.
            uint[] v = msiVersion.Split('.').Select(uint.Parse).ToArray();
            using (BinaryWriter msi = new BinaryWriter(File.Create(Path.Combine(system, "msi.dll"))))
            {
                // For 4.5.6001.22159 the last two fields are 0x00040005 and 0x1771568F.
                foreach (uint field in new[] { 0x905A4Du, 0xFEEF04BDu, 0x10000u, v[0] << 16 | v[1], v[2] << 16 | v[3] })
                {
                    msi.Write(field);
                }
            }
        }
        Environment.SetEnvironmentVariable("WINDOWS_VERSION", os);
        Environment.SetEnvironmentVariable("WINDOWS_SYSTEM_FOLDER", system);
        Assert.Equal(0u, Session.Run("WindowsInstaller45_KB972397_Check", out string log));
        Assert.Equal(applies, log.Contains("Property(S): KB972397APPLIES = 1"));
        Directory.Delete(system, true);
    }
}
