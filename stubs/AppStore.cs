// Stand-in for the app store's billing: every purchase is refused (unpaid), unless a test's own
// call approves it.
public static class AppStore
{
    internal static bool approved;

    public static bool Purchase(string productId) => approved;
}
