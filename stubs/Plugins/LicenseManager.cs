// Stand-in for the Korean market's licence plugin (LicenseManager): not the plugin. It always refuses:
// Authorize returns false and no answer ever comes back, so the licence check stays in force.
public static class LicenseManager
{
	public static bool Authorize(string appId) { return false; }
}
