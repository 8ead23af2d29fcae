/*
 * Drives a coin-pusher turret. Each frame, unless the game is paused, it reads touches on a
 * touch-panel collider and turns the turret, either by sweeping it back and forth or by following
 * the touch's horizontal screen position. It then fires a pooled coin with a force turned by the
 * turret's rotation. Outside the tutorial, each shot spends one coin from the player's coin box,
 * passes the coin to the dozer plate and resets a shared cooldown timer. In fever mode a touch
 * shows the laser gun instead of firing coins.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Coin 터렛
/// </summary>
public class CoinTurretController : MonoBehaviour
{
    GameObject turretObject;
    Collider _touchCollider;

    /// <summary>
    /// Minimum seconds between shots while a touch is held. A fresh touch-down uses a cooldown of
    /// 0, so the first press fires at once.
    /// </summary>
    public float shootDelayTime = 0.09f;

    float shoot_elapsedTime;
    Vector3 turretRot;
    /// <summary>
    /// Either +1 or -1, and flipped each time the sweep reaches turretYRotLimit.
    /// </summary>
    int turretYRotDir = 1;
    public float turretYRotSpeed = 2.0f;
    /// <summary>
    /// Degrees each side of centre. It also scales the sweep speed: with limit 30 and speed 2 the
    /// yaw moves 60 degrees per second, so one pass from -30 to +30 takes one second.
    /// </summary>
    public float turretYRotLimit = 30.0f;
    Transform CoinParentTrans;
	/// <summary>
	/// Stays 1 normally. SetBuffCoinPower raises it and Update puts it back to 1 when the buff time
	/// runs out; values above 1 tint fired coins.
	/// </summary>
	int _coinPower = 1;

    Camera _gameCamera = null;

    public Vector3 force1 = new Vector3(0, 350, 1300);
    public Vector3 force2 = new Vector3(0, 450, 1400);

	bool isFeverMode;
	/// <summary>
	/// Counts shot attempts that passed the cooldown during the current hold, and is reset whenever
	/// no touch is seen.
	/// </summary>
	int runningFireCount;

	[System.NonSerialized]
	public bool isFixShoot; // 첨부터 코인이 나오지 않고 모아서 나오는 방식

	[System.NonSerialized]
	public bool isAutoShoot;

	public ShootHeightType currentShootHeightType;

	public ShootType currentShootType;

	void Awake()
	{
		turretObject = GameUtility.FindRecursively (transform, "Turret");
		_touchCollider = GameUtility.FindRecursively<Collider> (transform, "TouchPanel");

		CoinParentTrans = GameObject.Find ("Coin_RootSet").transform;

        // Only y is rewritten later, so the turret keeps the x and z tilt it started with.
        turretRot = turretObject.transform.localEulerAngles;
        
        _gameCamera = GameUtility.FindFast("Camera", "Main3DCamera").GetComponent<Camera>();

		_turretUISetObject = GameUtility.FindFast("Button (Shoot)", "FastFind");
		_arrowObject = GameUtility.FindRecursively (_turretUISetObject, "Arrow");
		_arrowEffectObject = GameUtility.FindRecursively (_arrowObject, "Effect03");

		_lazerGun = GameUtility.FindRecursively<SallySpecialLazerGun>(gameObject, "Turret/LazerGun");
		_lazerGun.gameObject.SetActive(false);

		_regenPointTm = GameUtility.FindRecursively<Transform>(gameObject, "Turret/Point");
		_powerUpEffectPoint = GameUtility.FindRecursively<Transform>(_turretUISetObject, "Arrow/EffectPoint");

		_lazerGunUI = GameUtility.FindRecursively (_turretUISetObject, "Arrow/Lazer");
		_lazerGunUI.SetActive (false);
	}

	GameObject _turretUISetObject;
	GameObject _arrowObject;
	GameObject _arrowEffectObject;
	Transform _regenPointTm;

	Transform _powerUpEffectPoint;

	SallySpecialLazerGun _lazerGun;
	GameObject _lazerGunUI;

	float _remainBuffTimeOfCoinPower;

	public bool IsLazerMode{
		get{return isFeverMode;}
	}

	/// <summary>
	/// Overwrites the power and the timer rather than adding to them. With a duration of 0 or less,
	/// Update never counts down, so the power stays until the next call.
	/// </summary>
	public void SetBuffCoinPower(int power, float duration){
		SoundDefine.Play (SoundDefine.SoundId.UI_PowerUp, 1f);

		_coinPower = power;
		_remainBuffTimeOfCoinPower = duration;
	}

	/// <summary>
	/// Puts the coin at the turret's position, not the regen point, and adds no force, sound or
	/// coin-box charge. Returns null when the pool gives no coin.
	/// </summary>
	public GameObject MakeSpecialCoin(SolreVel.CoinType coinType){
		GameObject go = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(coinType, Vector3.zero);
		if (null  == go)
			return null;

		go.transform.parent = CoinParentTrans;
		go.gameObject.transform.position = turretObject.transform.position;

		return go;
	}

	public int CoinPower{
		get{return _coinPower;}
	}

	GameObject MakeCoin()
	{
		SolreVel.CoinType coinType;
		coinType = SolreVel.CoinType.O_Coin_1;

		GameObject go = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(coinType, Vector3.zero);
		if (null == go)
			return null;

		go.transform.parent = CoinParentTrans;
		go.gameObject.transform.position = _regenPointTm.position;

		// The force is turned by the turret's local rotation, so at a yaw of 30 the forward part
		// of force1 (1300) swings 30 degrees sideways. Kinematic coins get no force.
		if (go.rigidbody.isKinematic == false) {
            if (currentShootHeightType == ShootHeightType.ShootHeight1)
            {
                go.rigidbody.AddForce(turretObject.transform.localRotation * force1);
            }
            else if (currentShootHeightType == ShootHeightType.ShootHeight2)
            {
                go.rigidbody.AddForce(turretObject.transform.localRotation * force2);
            }
		}

		Vector3 rot = go.transform.localEulerAngles;
		// This random yaw only turns the coin model; the force has already been applied, so its
		// direction does not change.
		rot.y += Random.Range (-30f, 30f);
		go.transform.localEulerAngles = rot;

		// Tinted coins get collision callbacks that restore their colour. Otherwise any callbacks
		// the coin object still holds are cleared.
		if (_coinPower > 1) {
			go.renderer.material.SetColor ("_Color", new Color (255f / 255f, 64f / 255f, 123f / 255f));
			go.GetComponent<CoinBase>().onTriggerEnter = RecoveryCoinColor;
			go.GetComponent<CoinBase>().onCollisionEnter = RecoveryCoinColor;
			var eftProps = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect(SolreVel.EffectType.E_Monster_PowerUp, SolreVel.EffectParent.Parent2D);
			var eftBase = eftProps.GetComponent<EffectRecycleController>();
			eftBase.Play(_powerUpEffectPoint.position, 0.3f, 0f, false, 0.25f, 0.25f);
		} else {
			go.GetComponent<CoinBase>().onTriggerEnter = null;
			go.GetComponent<CoinBase>().onCollisionEnter = null;
		}

		SoundDefine.Play (SoundDefine.SoundId.UI_Gun_Shoot, 1f);

		// Counted for every coin MakeCoin returns, tutorial shots included.
		GameSave.Instance.AddPutDownCoin (1);

		return go;
	}

	[SerializeField]
	List<GameObject> colorIgnoreObjectList;
	/// <summary>
	/// The first contact that is not something with the same tag, an object named "Checker", or a
	/// listed object turns the coin white. It then unhooks both callbacks, so this runs at most
	/// once per tint.
	/// </summary>
	void RecoveryCoinColor(GameObject target, GameObject other)
	{
		if (other.CompareTag (target.tag) || other.name.Equals ("Checker"))
			return;

		for (int i = 0; i < colorIgnoreObjectList.Count; ++i) {
			if (colorIgnoreObjectList[i] == other)
				return;
		}

		target.renderer.material.SetColor ("_Color", Color.white);

		target.GetComponent<CoinBase>().onTriggerEnter = null;
		target.GetComponent<CoinBase>().onCollisionEnter = null;
	}

    void Update()
    {
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            return;

		// Auto shoot fires on a 0.1 s cooldown without a touch. In fever mode the touch update
		// that follows hides the laser again on frames with no touch.
		if (isAutoShoot) {
			ProcessTouch (0.1f);
		}

        if (currentShootType == ShootType.ShootType1)
        {
            UpdateTouch();
            UpdateRotateTurret();
        }
        else            
        {
            UpdateTouch2();
            UpdateRotateTurret2();
        }

		// Counts the buff down once per unpaused frame and restores power 1 when it reaches zero.
		if (_remainBuffTimeOfCoinPower > 0) {
			_remainBuffTimeOfCoinPower -= Time.deltaTime;
			if (_remainBuffTimeOfCoinPower <= 0)
				_coinPower = 1;
		}
    }

	void UpdateRotateTurret()
	{
		if (isTutorial)
			return;

		if (currentShootHeightType == ShootHeightType.ShootHeight2)
		{
			// In fix-shoot at height 2 the sweep freezes once more than two shots have been
			// counted in the current hold.
			if (isFixShoot && runningFireCount > 2)
				return;
		}

		turretRot.y += (turretYRotDir * turretYRotLimit * turretYRotSpeed) * Time.deltaTime;
		if (Mathf.Abs (turretRot.y) >= turretYRotLimit) {
			turretYRotDir = turretYRotDir * -1;

			turretRot.y = Mathf.Clamp (turretRot.y, -turretYRotLimit, turretYRotLimit);
		}

		turretObject.transform.localEulerAngles = turretRot;
		// The arrow UI turns around z by the negative yaw so it points the way the turret faces.
		_arrowObject.transform.localEulerAngles = new Vector3 (0, 0, -turretRot.y);
	}

    void UpdateTouch()
    {
		Vector3 pos = Vector3.zero;
		// A touch-down fires at once, while a held touch fires every shootDelayTime. The
		// out-of-coin sound plays only when that popup is not open, and ProcessTouch still runs
		// and stops at its coin check.
		if (GameUtility.IsTouchDown (ref pos)) {
			if (GameUtility.IsHitRaycast (_gameCamera, pos, _touchCollider, 150f)) {
				if (GPBaseMain.Instance.myCoinBox.CurrentCoinCount <= 0) {
					if (false == LazyPopupManager.Instance.IsOpened (SolreVel.PopupName.OutOfCoinPopup)) {
						SoundDefine.Play (SoundDefine.SoundId.UI_Coin_Nothing, 1f);
					}
				}

				ProcessTouch (0);
			}
		} else if (GameUtility.IsTouchPressd (ref pos)) {
			if (GameUtility.IsHitRaycast (_gameCamera, pos, _touchCollider, 150f)) {
				ProcessTouch (shootDelayTime);
			}
		} else {
			// 닿지 않았다면
			_arrowEffectObject.SetActive (true);

			runningFireCount = 0;

			SetLazerGun (false);
		}

		// Time builds up on every frame, touched or not, so the first press after a pause is never
		// held back by the cooldown.
		shoot_elapsedTime += Time.deltaTime;
    }

	/// <summary>
	/// The order matters: fever check, then cooldown, then reset timer, then count, then spend a
	/// coin, then make the coin. With no coins left, the timer is already reset and the count
	/// already raised.
	/// </summary>
	void ProcessTouch(float cooltime)
	{
		if (isFeverMode) {
			SetLazerGun (true);
			return;
		}

		if (shoot_elapsedTime < cooltime) return;

		shoot_elapsedTime = 0.0f;

		runningFireCount++;

		if (false == isTutorial) {
			GPBaseMain.Instance.myCoinBox.CheckOutOfCoin (GPBaseMain.Instance.myCoinBox.CurrentCoinCount);

			if (GPBaseMain.Instance.myCoinBox.CurrentCoinCount <= 0)
				return;

			GPBaseMain.Instance.myCoinBox.DecreaseCoin ();
			GPBaseMain.Instance.myCoinBox.CheckChargeCooltime (GPBaseMain.Instance.myCoinBox.CurrentCoinCount);
			GPBaseMain.Instance.myCoinBox.SetCoinBucketImage (GPBaseMain.Instance.myCoinBox.CurrentCoinCount);
			GPBaseMain.Instance.myCoinBox.RefreshLabelText (GPBaseMain.Instance.myCoinBox.CurrentCoinCount);
		}

		// 코인 생성
		GameObject obj = MakeCoin ();
		if (null != obj) {
			GPBaseMain.Instance.dozerPlate.AddCoinOnDozer (obj);
		}

		// Hidden after each shot; it is shown again only when the touch is released.
		_arrowEffectObject.SetActive (false);
	}

	public void SetFever(bool fever)
	{
		isFeverMode = fever;

		_lazerGunUI.SetActive(fever);

		// The gun stays hidden until the next touch calls ProcessTouch during fever.
		SetLazerGun (false);
	}

	void UpdateTouch2()
	{
		Vector3 pos = Vector3.zero;
		if (GameUtility.IsTouchDown (ref pos)) {
			if (GameUtility.IsHitRaycast (_gameCamera, pos, _touchCollider, 150f)) {
				// Stored only when the panel is hit, so the turret keeps facing the last touched
				// spot.
				touchPosition = pos;

				if (GPBaseMain.Instance.myCoinBox.CurrentCoinCount <= 0) {
					if (false == LazyPopupManager.Instance.IsOpened (SolreVel.PopupName.OutOfCoinPopup)) {
						SoundDefine.Play (SoundDefine.SoundId.UI_Coin_Nothing, 1f);
					}
				}

				ProcessTouch(0);
			}
		} else if (GameUtility.IsTouchPressd (ref pos)) {
			if (GameUtility.IsHitRaycast (_gameCamera, pos, _touchCollider, 150f)) {
				touchPosition = pos;
				ProcessTouch (shootDelayTime);
			}
		} else {
			// 닿지 않았다면
			_arrowEffectObject.SetActive (true);

			SetLazerGun (false);

			runningFireCount = 0;
		}

		shoot_elapsedTime += Time.deltaTime;
	}

    void UpdateRotateTurret2()
    {
		if (isTutorial)
			return;

		float rotateRange = 90;

        // Maps screen x to a yaw between -45 and +45. For example, x 810 on a 1080-wide screen
        // gives 90*810/1080 - 45 = 22.5, and x 0 gives -45, which the clamp turns into -30.
        turretRot.y = (rotateRange * touchPosition.x) / Screen.width - (rotateRange * 0.5f);
        if (Mathf.Abs(turretRot.y) >= turretYRotLimit)
        {
            turretYRotDir = turretYRotDir * -1;

            turretRot.y = Mathf.Clamp(turretRot.y, -turretYRotLimit, turretYRotLimit);
        }

        turretObject.transform.localEulerAngles = turretRot;
		_arrowObject.transform.localEulerAngles = new Vector3 (0, 0, -turretRot.y);
    }

	void SetLazerGun(bool show)
	{
		_lazerGun.gameObject.SetActive (show);

		if (show) {
			// Checking whether the sound is already playing keeps the per-frame calls during fever
			// from restarting it.
			if (false == SoundDefine.IsPlaying (SoundDefine.SoundId.UI_LazerGun))
				SoundDefine.Play (SoundDefine.SoundId.UI_LazerGun, 1f);
		} else {
			SoundDefine.Stop (SoundDefine.SoundId.UI_LazerGun);
		}
	}

	[System.NonSerialized]
	public bool isTutorial;

	/// <summary>
	/// Starts at zero, so in ShootType2 the turret sits at -30 before the first touch.
	/// </summary>
	Vector3 touchPosition;
    
    public enum ShootHeightType
    {
        ShootHeight1,
        ShootHeight2,
    }

    public enum ShootType
    {
        ShootType1,
        ShootType2,
    }
}
