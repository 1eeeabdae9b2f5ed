public class MApplication {
	public static MApplication instance = new MApplication();
	public bool pause;
}
