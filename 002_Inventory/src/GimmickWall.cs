/*
 * Slides a pair of side walls in and out for a timed item effect built on GimmickCooltime. Begin
 * or StartManualWallAppear brings the walls in, switches to the fever music and wakes the coins on
 * the plate. End or StartManualWallDisappear sends the walls out, restores the game music and
 * hides them when the left wall's tween finishes. Subscribers get start, end and arrival
 * callbacks, and arrival fires only after an animated entry.
 */
using UnityEngine;

public class GimmickWall : GimmickCooltime 
{
	#region Structure
	public delegate void EventFunction();
	#endregion
	
	#region Field
	/// <summary>
	/// Seconds for every wall move, in or out.
	/// </summary>
	const float wallMoveTime = 1.0f;
	const float rareEventTime = 20.0f;

	[SerializeField] GameObject LeftWall;
	[SerializeField] GameObject RightWall;

	/// <summary>
	/// Distances from center on x; the left wall uses the negated value.
	/// </summary>
	[SerializeField] float wallOutPos = 1.0f;
	[SerializeField] float wallInPos = 0.6f;
	#endregion

	#region Event Method
	private EventFunction onItemUseStartEvent;
	private EventFunction onItemUseEndEvent;
	private EventFunction onWallArriveEvent;	
	#endregion
	
	#region Init Method
	public void AddEventItemUseStart(EventFunction eventFunction)
	{
		this.onItemUseStartEvent += eventFunction;
	}
	
	public void RemoveEventItemUseStart(EventFunction eventFunction)
	{
		this.onItemUseStartEvent -= eventFunction;
	}
	
	public void AddEventItemUseEnd(EventFunction eventFunction)
	{
		this.onItemUseEndEvent += eventFunction;
	}
	
	public void RemoveEventItemUseEnd(EventFunction eventFunction)
	{
		this.onItemUseEndEvent -= eventFunction;
	}

	public void AddEventWallArrive(EventFunction eventFunction)
	{
		this.onWallArriveEvent += eventFunction;
	}

	public void RemoveEventWallArrive(EventFunction eventFunction)
	{
		this.onWallArriveEvent -= eventFunction;
	}

	void Awake()
	{
		// The walls start hidden, and only StartWallIn shows them.
		HideWall();
	}
	#endregion
	
	#region Other Method
	public void StartManualWallAppear()
	{
        StartWallIn();
	}

	public void StartManualWallDisappear()
	{
		// Ignored while IsRunning() reports true.
		if(IsRunning()) return;
		
		StartWallOut();
	}

    /// <summary>
    /// 外壁使用終了
    /// </summary>
	protected override void End()
    {
        base.End();

		StartWallOut();
	}

	private void StartTimeWallDisappear()
	{
		if(IsRunning()) return;
		
		StartWallOut();
	}
	
	/// <summary>
	/// クールタイムを開始させる
	/// </summary>
	protected override void Begin(bool direction = true)
	{
		base.Begin(direction);

		StartWallIn(direction);
	}
	
	void StartWallIn(bool direction = true)
    {
		if(onItemUseStartEvent != null) onItemUseStartEvent();

        SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_FeverWall);
        ShowWall();

        //寝ているコインを起床させる
        System.Collections.Generic.List<GameObject> coinList = GPBaseMain.Instance.dozerPlate.CoinListOnPlate;
        foreach (GameObject coin in coinList)
        {
            // Every coin on the plate is woken so its rigidbody is simulated while the walls move.
            coin.GetComponent<Rigidbody>().WakeUp();
        }
        
        // Stopping both tweens first lets an entry interrupt an exit still in progress, whose
        // completion would otherwise hide the walls.
        iTween.Stop(LeftWall);
        iTween.Stop(RightWall);

		if(direction)
		{		
			// The walls move in local x over wallMoveTime, and only the left tween reports
			// completion, which triggers ArrivedWalls.
			iTween.MoveTo(LeftWall, iTween.Hash("x", -wallInPos, "time", wallMoveTime, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete","ArrivedWalls","oncompletetarget",this.gameObject));
			iTween.MoveTo(RightWall, iTween.Hash("x",  wallInPos, "time", wallMoveTime, "islocal", true, "easetype", iTween.EaseType.linear));

            if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
            {
                Pause();
            }
		}
		else
		{
			// When direction is false the walls snap in by setting their world x, with no tween
			// and no arrival event.
			Vector3 LeftPosition = LeftWall.transform.position;
			Vector3 RightPosition = RightWall.transform.position;
			
			LeftPosition.x = -wallInPos;
			RightPosition.x = wallInPos;
			
			LeftWall.transform.position = LeftPosition;
			RightWall.transform.position = RightPosition;
		}
    }

	void ArrivedWalls()
	{
		if(onWallArriveEvent != null ) onWallArriveEvent();
	}

	void StartWallOut()
    {
		if(onItemUseEndEvent != null) onItemUseEndEvent();

		SoundDefine.StopMusic();
        SoundDefine.PlayGameBGM();
		
        iTween.Stop(LeftWall);
        iTween.Stop(RightWall);

        // The exit tweens use world x, and the left one hides both walls when it completes.
        iTween.MoveTo(LeftWall, iTween.Hash("x", -wallOutPos, "time", wallMoveTime, "easetype", iTween.EaseType.linear, "oncomplete", "HideWall", "oncompletetarget", this.gameObject));
        iTween.MoveTo(RightWall, iTween.Hash("x",  wallOutPos, "time", wallMoveTime, "easetype", iTween.EaseType.linear));
    }

    void ShowWall()
    {
        LeftWall.SetActive(true);
        RightWall.SetActive(true);
    }
    
    void HideWall()
    {
        LeftWall.SetActive(false);
        RightWall.SetActive(false);
    }
	
	/// <summary>
	/// ゲーム一時停止中に呼ばれるFixedUpdate
	/// </summary>
	public override void Pause()
	{
		base.Pause();

		// The wall tweens are paused along with the base cooltime.
		iTween.Pause(LeftWall);
		iTween.Pause(RightWall);
	}

	/// <summary>
	/// ゲーム再開時に呼ばれるFixedUpdate
	/// </summary>
	public override void Resume()
	{
		base.Resume();
		
		iTween.Resume(LeftWall);
		iTween.Resume(RightWall);
	}
	
	/// <summary>
	/// テーマ変更
	/// </summary>
	public void ChangeTheme()
	{
		string gameIdString = GlobalService.Instance.CurrentGameId.ToString();
		int themeId = ThemeManager.Instance.GetSelectedThemeId(GlobalService.Instance.CurrentGameId);
        string materialName = string.Format("M_Main_Back_{0}{1:00}", gameIdString, themeId);
		Material material = AssetBundlePatchManager.Instance.Load<Material>("Machine", materialName);
		
		// The mesh children are found by name on each call, and both get the theme's body
		// material.
		GameObject LeftMesh = GameUtility.FindRecursively(LeftWall, "wall_Left_01");
		GameObject RightMesh = GameUtility.FindRecursively(RightWall, "wall_Right_01");

		LeftMesh.renderer.material = material;
        RightMesh.renderer.material = material;
	}
	#endregion
}
