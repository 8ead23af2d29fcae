/// <summary>
/// An obstacle carries the game id of its stage as its reward game id.
/// </summary>
public enum ObstacleType
{
	Moon = (int)SolreVel.GameID.Moon,
	Cony = (int)SolreVel.GameID.Cony,
	James = (int)SolreVel.GameID.James,
	Jessica = (int)SolreVel.GameID.Jessica,
	Leonard = (int)SolreVel.GameID.Leonard
}
