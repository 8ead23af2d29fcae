/*
 * Runs a timed pick-a-coin magnet. Begin shows the choice UI and starts two coroutines by name: a
 * countdown that calls End when time runs out, and an input loop that raycasts each tap onto coins
 * on the dozer plate. A successful pick stops the countdown and starts the magnet coroutine, which
 * places a plate above the coin and pulls overlapping coins toward it on each physics step. An
 * iTween chain (wait, move to local y 0, move to a fixed spot) ends in OnCompleteMoveFront, which
 * stops the magnet and calls End. End shuts down every coroutine, sound and UI piece that either
 * path may have left running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GimmickMagnetChoice : GimmickCooltime 
{
	#region Structure
	#endregion

	#region Field
	/// <summary>
	/// Force per unit of mass: each coin's pull is its summed rigidbody mass times this value, so
	/// heavier coins get proportionally more force.
	/// </summary>
	[SerializeField] private float power = 100.0f;
	/// <summary>
	/// Delay in seconds before the plate starts its first iTween move after a coin is picked.
	/// </summary>
	[SerializeField] private float waitTime = 2.0f;
	/// <summary>
	/// An iTween speed used for both plate moves, not a duration.
	/// </summary>
	[SerializeField] private float moveSpeed = 0.5f;

	private GameObject choiceEffectObj;
	private GameObject backgroundObj;

	private UILabel countdownLabel;
	GameObject magnetPlateObject;
	Vector3 startPosition;
	#endregion

	#region Propertiews
	#endregion

	#region Init Method
	void Awake()
	{
		// The choice UI is looked up from a shared "Choice" root rather than under this object;
		// Effect starts hidden, and Background is the part that SetChoiseState toggles.
		GameObject baseObj = GameUtility.FindFast("Choice", "FastFind");
		choiceEffectObj = GameUtility.FindRecursively(baseObj, "Effect");
        backgroundObj = GameUtility.FindRecursively(baseObj, "Background");

		choiceEffectObj.SetActive(false);
		
		magnetPlateObject = GameUtility.FindRecursively(transform, "MagnetPlate");
		// The start position is captured before the plate is hidden, and its y is reused as the
		// height above whichever coin is picked.
		startPosition = magnetPlateObject.transform.position;
		magnetPlateObject.SetActive(false);
		
		SetChoiseState(false);
	}
	#endregion

	#region Other Method
	public void BeginChoice()
	{
		Begin();
	}
	
	protected override void Begin(bool direction = true)
	{
		base.Begin(direction);
		
		SetChoiseState(true);
        
        // Both coroutines are started by string so that End and ChoiseObjectCoroutine can stop
        // them by the same name; Unity only stops a coroutine by name when it was started by name.
        StartCoroutine("CountdownCoroutine");
		StartCoroutine("ChoiseObjectCoroutine");
	}
	
	protected override void End()
	{
		base.End();

        SoundDefine.Stop(SoundDefine.SoundId.UI_Countdown_2);
		
		// End is reached both when the countdown runs out and when the magnet sequence finishes,
		// so it stops everything either path could have left active.
		StopCoroutine("ChoiseObjectCoroutine");
        StopCoroutine("CountdownCoroutine");
		SetChoiseState(false);
        GameUtility.StopParticleSystemRecursively(choiceEffectObj.transform);
        choiceEffectObj.SetActive(false);

        UILabel countdownLabel = GameUtility.FindRecursively<UILabel>(backgroundObj, "Count/Label (Countdown)");
        countdownLabel.gameObject.SetActive(false);

		// Reports full progress to listeners on the inherited onMoveUpdate delegate.
		if(onMoveUpdate != null) onMoveUpdate(1.0f);
	}

	/// <summary>
	/// ゲーム一時停止中に呼ばれるFixedUpdate
	/// </summary>
	public override void Pause()
	{
		base.Pause();
		
		// The plate's iTween chain is paused here; the countdown and input coroutines check the
		// pause flag themselves.
		iTween.Pause(magnetPlateObject);
	}

	/// <summary>
	/// ゲーム再開時に呼ばれるFixedUpdate
	/// </summary>
	public override void Resume()
	{
		base.Resume();
		
		iTween.Resume(magnetPlateObject);
	}

	/// <summary>
	/// アイテム選択受付の表示状態操作
	/// </summary>
	private void SetChoiseState(bool isActive)
	{
        backgroundObj.SetActive(isActive);
	}
	
	/// <summary>
	/// お宝選択処理
	/// </summary>
	IEnumerator ChoiseObjectCoroutine()
	{
		while(true)
		{
			// Yielding first means a tap is never read in the same frame that Begin ran.
			yield return null;
			
			if(GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
			{
				continue;
			}
			
			if(!GameUtility.IsBeganOnInput())
			{
				continue;
			}
			
			// A tap that hits no eligible coin leaves the loop running, so the player can keep
			// trying until the countdown ends.
			GameObject choicedCoinObj = CoinChoiceProcess();

			if(choicedCoinObj != null)
			{
				// Raises the inherited _duration to a very large value and stops the countdown so
				// its End() call cannot fire while the magnet works; End then comes only from
				// OnCompleteMoveFront.
				_duration = 9999999.0f;
				StopCoroutine("CountdownCoroutine");
				
				StartCoroutine("MagnetCoinEffect_Coroutine", choicedCoinObj.transform.position);
				break;
			}
		}
	}
	
	/// <summary>
	/// カウントダウン処理
	/// </summary>
	IEnumerator CountdownCoroutine()
	{
        SoundDefine.Play(SoundDefine.SoundId.UI_Countdown_2, 1.0f);

        UILabel countdownLabel = GameUtility.FindRecursively<UILabel>(backgroundObj, "Count/Label (Countdown)");
        countdownLabel.gameObject.SetActive(true);

		// Seconds come from the data map as an integer, and the label shows them rounded up: 2.3 s
		// left reads "3", and the last value shown is "1".
		float remainTime = DontDestroy_Set.GetDataMap().GetIntData("ItemFunction", "Function", 3);
        while (remainTime > 0)
        {
            yield return null;

            countdownLabel.text = Mathf.CeilToInt(remainTime).ToString();

            // While the game is paused the label keeps refreshing, but no time is subtracted.
            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) continue;

            remainTime -= Time.deltaTime;
        }
        End();
    }

	/// <summary>
	///  お宝選択時処理
	/// </summary>
	GameObject CoinChoiceProcess()
	{
        Camera mainCamera = GameObject.FindGameObjectWithTag("Main3DCamera").GetComponent<Camera>();
        var ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        GameObject backcToFrontObj = null;
        float nearestHitpoint = 1000000.0f;
		// RaycastAll returns hits in no guaranteed order, so the loop keeps the nearest hit that
		// is a COIN-tagged collider on the dozer plate.
		var hits = Physics.RaycastAll(ray);
		foreach (var hit in hits)
		{
			if(hit.collider.tag == "COIN" && GPBaseMain.Instance.dozerPlate.IsContainOnPlate(hit.collider.gameObject))
			{
				// Only strictly farther hits are skipped, so with equal distances the later hit in
				// the array wins; null is returned when no hit qualifies.
				if(nearestHitpoint < hit.distance)
				{
					continue;
				}
				
				backcToFrontObj = hit.collider.gameObject;
				nearestHitpoint = hit.distance;
			}
		}
		
        return backcToFrontObj;
	}
	
	IEnumerator MagnetCoinEffect_Coroutine(Vector3 pos)
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_Magnet_Elec, 1.0f);
		SetChoiseState(false);
		magnetPlateObject.SetActive(true);
		
		// The plate is placed at its stored start height, keeping the picked coin's x and z.
		magnetPlateObject.transform.position = new Vector3(pos.x, startPosition.y, pos.z);
		
		// After waitTime seconds the plate moves to local y 0, then OnCompleteMoveUp runs, then
		// OnCompleteMoveFront, which stops this coroutine.
		iTween.MoveTo(magnetPlateObject, iTween.Hash("y", 0.0f, "islocal", true, "speed", moveSpeed, "delay", waitTime, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteMoveUp", "oncompletetarget", gameObject));

		List<GameObject> coinList = GPBaseMain.Instance.dozerPlate.CoinListOnPlate;

		GameObject boundObject = GameUtility.FindRecursively(magnetPlateObject, "Bound");
		
		// The loop runs until OnCompleteMoveFront stops it by name; forces are applied after each
		// WaitForFixedUpdate so they land in a physics step.
		while(true)
		{
			_elapsedTime += Time.deltaTime;
			
			yield return new WaitForFixedUpdate();
			
			// Coins whose collider bounds overlap the Bound child's bounds are pushed toward the
			// plate's current position.
			var bounds = boundObject.collider.bounds;
			var targetPosition = magnetPlateObject.transform.position;
			
			foreach(GameObject coin in coinList)
			{
                if (bounds.Intersects(coin.rigidbody.collider.bounds))
				{
					var force = targetPosition - coin.transform.position;
					// Force is power times total mass along the unit direction; a coin of mass 2
					// with a child of mass 0.5 gets 100 × 2.5 = 250.
					coin.rigidbody.AddForce(force.normalized * power * GetRigidbodyMassRecursively(coin.transform));
				}
			}
		}
	}
	
	/// <summary>
	/// Sums the rigidbody mass of this transform and every descendant; objects without a rigidbody
	/// add 0, so a tree with no rigidbody gives zero force.
	/// </summary>
	float GetRigidbodyMassRecursively(Transform parent)
	{
		float totalMass = 0.0f;
        if (parent.rigidbody != null)
		{
            totalMass = parent.rigidbody.mass;
		}
		
        for (int i = 0; i < parent.childCount; ++i)
		{
            totalMass += GetRigidbodyMassRecursively(parent.GetChild(i));
		}
		
		return totalMass;
	}

	void OnCompleteMoveUp()
	{
		// The second leg moves the plate to a fixed world position with easeOutQuad, then calls
		// OnCompleteMoveFront.
		iTween.MoveTo(magnetPlateObject, iTween.Hash("position", new Vector3(0.0f, 0.22f, 0.48f), "speed", moveSpeed, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "OnCompleteMoveFront", "oncompletetarget", gameObject));
	}
	
	void OnCompleteMoveFront()
	{
		// This is the final step of the chain: it hides the plate, stops the force loop and its
		// sound, then ends the gimmick.
		magnetPlateObject.SetActive(false);
		
		StopCoroutine("MagnetCoinEffect_Coroutine");
		SoundDefine.Stop(SoundDefine.SoundId.UI_Magnet_Elec);
		End();
	}
	#endregion
}
