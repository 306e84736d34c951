namespace Seltefen.Common
{
    /// <summary>
    /// Named by "using static" lines only; no member is used.
    /// </summary>
    public static class XtraInfo
    {
    }
}
