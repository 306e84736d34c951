/// <summary>
/// The program's own version, copied into Dispaccio.Instance.VersionSW by StartScreen (the
/// library keeps its own copy for VersionAutrDll). SemVer must parse as a strict semantic version.
/// </summary>
static class GitVersionInformation
{
    public static string MajorMinorPatch = "1.0.0";
    public static string SemVer = "1.0.0";
    public static string Sha = "60a42f0decba8cb9ea8d0291d8c3cb92b5e6cca5";
    public static string CommitDate = "2026-08-01";
}
