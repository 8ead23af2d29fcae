using UnityEngine;

/// <summary>
/// Physics settings of the stage: one set for the high quality setting and one for low, picked
/// by HighSpecOn (the quality checkbox of the settings screen).
/// </summary>
public class GamePhysics : MonoBehaviour
{
	[System.Serializable]
	public class Physic
	{
		public float FixedTimestep = 0.02f;

		public PhysicMaterial NormalCoin;
		public PhysicMaterial IceCoin;
		public PhysicMaterial BigCoin;
		public PhysicMaterial Capsule;
		public PhysicMaterial Juwel;
		public PhysicMaterial DozerbarFront;

		public PhysicMaterial PlateCenter;
		public PhysicMaterial PlateFront;
		public PhysicMaterial PlateSide;
	}

	private static GamePhysics instance;

	public static GamePhysics Instance
	{
		get { return instance; }
	}

	public Physic HighSpecPhysic = new Physic();
	public Physic LowSpecPhysic = new Physic();

	public bool HighSpecOn = true;

	void Awake()
	{
		instance = this;
		HighSpecOn = AppEnvironment.Instance.PlayerPref.HighSpecOn;
	}

	public Physic GetPhysic()
	{
		return HighSpecOn ? HighSpecPhysic : LowSpecPhysic;
	}
}
