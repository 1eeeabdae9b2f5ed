public class TEAM {
	public const int RED = 1;
	public const int BLUE = 2;
}
