/// <summary>
/// Holds the one backend address that every command class here posts its form to.
/// </summary>
public class BackEndConfig
{
	public static string BACKEND_URL = "http://www.backend-host.example/fallingfred/be/ff.php";
}
