using System.IO;

// Runs an entry point as the host example does, on a new session, and gives what it logged.
static class Session
{
    public static uint Run(string entryPoint, out string log, params string[] properties)
    {
        string path = Path.GetTempFileName();
        Host.MsiEnableLogA(0u, path, 0u);
        uint result = Host.Run(entryPoint, Host.OpenSession(properties));
        Host.MsiEnableLogA(0u, null, 0u);
        log = File.ReadAllText(path);
        File.Delete(path);
        return result;
    }
}
