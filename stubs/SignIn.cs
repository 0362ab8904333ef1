// Stand-in for the platform sign-in service that UI.LoggedIn() asks. Nobody is ever signed in:
// only a test's own call to SignInForTest changes that.
public static class SignIn
{
	public static bool signedIn { get; private set; }

	public static void SignInForTest(bool on) { signedIn = on; }
}
