/// <summary>
/// Its only method, cleanup, has an empty body, so calling it does nothing.
/// </summary>
public class Wrapper {
	public static void cleanup(){
	}
}
