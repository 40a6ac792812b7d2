// Stand-in for Microsoft's Visual C++ runtime installer, which CheckInstallCpp's 安装 starts as
// vcredist_x86.exe with the argument "ok": it installs nothing and ends at once.
namespace vcredist_x86
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
        }
    }
}
