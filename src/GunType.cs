public class GunType {
	//3 - Minigun, as in MoveChar
	public const int BIG = 3;
}
