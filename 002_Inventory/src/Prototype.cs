/// <summary>
/// Lazily created single instance whose GetDozerLaunchingZone returns HSPAuto on every call; the QA
/// and Stage values are never returned here.
/// </summary>
public class Prototype
{
	public enum DozerLaunchingZone
	{
		QA,
		Stage,
        HSPAuto
	}

	private static Prototype instance;

    public static Prototype Instance
	{
		get
		{
			if (Prototype.instance == null)
			{
				Prototype.instance = new Prototype();
			}
			return Prototype.instance;
		}
	}

	public Prototype.DozerLaunchingZone GetDozerLaunchingZone()
	{
        return Prototype.DozerLaunchingZone.HSPAuto;
	}
}
