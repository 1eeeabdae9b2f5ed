public class MSound {
	public static float volume = 1;
}
