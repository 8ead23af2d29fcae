/*
 * Moves a pair of cameras between a bottom position for normal play and a top position for spins,
 * and tells subscribers when each move starts and ends. CameraMoveTo tweens the 2D moving camera
 * and the 3D camera together for one second. When the 3D tween completes, it calls ArriveTop or
 * ArriveBottom by name, and these fire the arrival events and switch the sound. The camera mode
 * decides which 2D camera is active and which one the popup anchor follows. Spin mode is entered
 * as an upward move starts and is left only once the downward move arrives.
 */
using UnityEngine;

public class GPBaseCameraControl : MonoBehaviour 
{
	public enum CameraPos
	{
		Bottom,
		Top,
		Max
	}

	/// <summary>
	/// Target positions for one destination: the 2D camera moves in local space, the 3D camera in
	/// world space, and completeFunctionName must match a method on this component.
	/// </summary>
	class CameraMoveInfo
	{
		public CameraMoveInfo(ref GameObject camera2DObj, Vector3 cameraArrivePos2D, ref GameObject camera3DObj, Vector3 cameraArrivePos3D, string completeFunctionName )
		{
			this.camera2DObj = camera2DObj;
			this.cameraArrivePos2D = cameraArrivePos2D;
			this.camera3DObj = camera3DObj;
			this.cameraArrivePos3D = cameraArrivePos3D;
			this.completeFunctionName = completeFunctionName;
		}

		public string completeFunctionName; // 끝났을때 호출하는 함수 명
		public Vector3 cameraArrivePos3D; // 카메라 도착 위치 - 가로
		public Vector3 cameraArrivePos2D; // 카메라 도착 위치 - 세로
		public GameObject camera2DObj; // 세로 카메라
		public GameObject camera3DObj; // 가로 카메라
	}

	/// <summary>
	/// Lock key that ArriveBottom releases only when neither spin direction takes a further spin.
	/// </summary>
	public const string pauseLockName = "CameraControl";

	// 카메라
	GameObject mGamePlayCamera2D;
	GameObject mMovingCamera2D;
	GameObject mMovingCamera3D;

	// 카메라 정보
	CameraMoveInfo[] mCameraInfo = null;

	public delegate void CameraState();

	CameraState onStartTop;
	CameraState onStartBottom;
	CameraState onArriveTop;
	CameraState onArriveBottom;
	
	/// <summary>
	/// Handlers are combined into multicast delegates; removing one that was never added changes
	/// nothing.
	/// </summary>
	public void AddEventStartTop(CameraState cameraState)
	{
		onStartTop += cameraState;
	}
	
	public void RemoveStartTop(CameraState cameraState)
	{
		onStartTop -= cameraState;
	}
	
	public void AddEventStartBottom(CameraState cameraState)
	{
		onStartBottom += cameraState;
	}
	
	public void RemoveStartBottom(CameraState cameraState)
	{
		onStartBottom -= cameraState;
	}
	public void AddEventArriveTop(CameraState cameraState)
	{
		onArriveTop += cameraState;
	}
	
	public void RemoveArriveTop(CameraState cameraState)
	{
		onArriveTop -= cameraState;
	}
	
	public void AddEventArriveBottom(CameraState cameraState)
	{
		onArriveBottom += cameraState;
	}
	
	public void RemoveArriveBottom(CameraState cameraState)
	{
		onArriveBottom -= cameraState;
	}

	/// <summary>
	/// SetCameraInfo must run after FindCameraObject, since the info objects store the camera
	/// references found at that moment.
	/// </summary>
	void Awake()
	{
		FindCameraObject();
		SetCameraInfo();
		SetCameraModeNormal();
	}

	void FindCameraObject()
	{
		GameObject uiRoot2D = GameObject.Find("UI Root (2D)");
		GameObject uiRoot3D = GameObject.Find("UI Root (3D)");

		mGamePlayCamera2D = GameUtility.FindRecursively(uiRoot2D.transform, "Camera");
		mMovingCamera2D = GameUtility.FindRecursively(uiRoot2D.transform, "MovingCamera");
		mMovingCamera3D = GameUtility.FindRecursively(uiRoot3D.transform, "Camera");
	}

	// 카메라 정보 설정
	void SetCameraInfo()
	{
		mCameraInfo = new CameraMoveInfo[(int)CameraPos.Max];

		mCameraInfo[(int)CameraPos.Top] = new CameraMoveInfo(ref mMovingCamera2D, new Vector3(0f, 5000f, 0f),
															  ref mMovingCamera3D, new Vector3(0f, 10.4f, 5.7f),
															  "ArriveTop");			
		mCameraInfo[(int)CameraPos.Bottom] = new CameraMoveInfo(ref mMovingCamera2D, new Vector3(0f, 0f, 0f),
																ref mMovingCamera3D, new Vector3(0f, 0.586f, 0.03f),
																"ArriveBottom");
	}
	
	public void CameraMoveTo(CameraPos camPos)
	{
		switch(camPos)
		{
			case CameraPos.Top:
			SetCameraModeSpin();
			CameraMoveEvent(onStartTop);
			break;
			// The spin camera stays active during the downward move; ArriveBottom switches back to
			// normal mode.
			case CameraPos.Bottom:
			CameraMoveEvent(onStartBottom);
			break;
		}
		float timeStamp = 1f;
		
		// Stopping any running tweens first lets a move reverse mid-flight, starting from the
		// camera's current position.
		iTween.Stop(mCameraInfo[(int)camPos].camera2DObj);
		iTween.Stop(mCameraInfo[(int)camPos].camera3DObj);

		iTween.MoveTo(mCameraInfo[(int)camPos].camera2DObj, iTween.Hash("position", mCameraInfo[(int)camPos].cameraArrivePos2D, 
																		"islocal", true,
		                               									"time", timeStamp,
		                               									"easetype", iTween.EaseType.easeInOutQuart));
		
		// Only this tween reports completion. iTween sends the message by name to this object, so
		// renaming ArriveTop or ArriveBottom breaks the arrival step.
		iTween.MoveTo(mCameraInfo[(int)camPos].camera3DObj, iTween.Hash("position", mCameraInfo[(int)camPos].cameraArrivePos3D, 
																		"islocal", false,
		                               									"time", timeStamp,
		                               									"easetype", iTween.EaseType.easeInOutQuart,
		                               									"oncomplete", mCameraInfo[(int)camPos].completeFunctionName,
		                               									"oncompletetarget", this.gameObject));
	}
	
	void CameraMoveSound()
	{		
		AudioController.StopMusic();
		SoundDefine.Play(SoundDefine.SoundId.UI_Up_1, 1f);
	}

	/// <summary>
	/// Skips the call when no handler is registered, as happens after every handler has been
	/// removed.
	/// </summary>
	void CameraMoveEvent(CameraState cameraState)
	{
		if(cameraState != null)
			cameraState();
	}
	
	void ArriveTop()
	{
		CameraMoveEvent(onArriveTop);

		SoundDefine.Stop(SoundDefine.SoundId.UI_Up_1);
		SoundDefine.PlayMusic(SoundDefine.SoundId.BGM_Spin_1);
	}
	
	void ArriveBottom()
	{
		CameraMoveEvent(onArriveBottom);
		
		SoundDefine.Stop(SoundDefine.SoundId.UI_Up_1);

		AppEnvironment.Instance.ShowPopupState(AppEnvironment.PopupType.SpinPopup, false);

		SetCameraModeNormal();

		// 스핀중에 잭팟이 터졌을 경우 - 잭팟에 대한 처리
		if(NormalStageController.ChildInstance.gamePlay_SpinDirection.TryNextSpin())
			return;

		if(NormalStageController.ChildInstance.jackpotSpinDirection.TryNextSpin())
			return;

		GPBaseGamePause.UnlockPause(pauseLockName);
	}
	
	void SetCameraModeNormal()
	{
		mGamePlayCamera2D.SetActive(true);
		mMovingCamera2D.SetActive(false);

		SetCameraTrans(mGamePlayCamera2D);
	}

	void SetCameraModeSpin()
	{
		mGamePlayCamera2D.SetActive(false);
		mMovingCamera2D.SetActive(true);

		SetCameraTrans(mMovingCamera2D);
	}

	void SetCameraTrans(GameObject camera)
	{
		// Reparents the popup anchor under the active camera and points its UIAnchor at that
		// camera, so anchored popups render with whichever camera is in use.
		LazyPopupManager.Instance.flexibleAnchor.transform.parent = camera.transform;
		LazyPopupManager.Instance.flexibleAnchor.GetComponent<UIAnchor>().uiCamera = camera.GetComponent<Camera>();
	}
}
