/// <summary>
/// The sally the player battles; the value is the WinSallyKind row id.
/// </summary>
public enum BattleOppType
{
}
