/*
 * Loops a wave over the child texts; each child must hold Text, target0 and target1 objects, which
 * Awake finds once. The coroutine lifts each Text toward its target0 in turn, and each finished
 * lift calls downAni to send one raised Text back to its target1.
 */
using UnityEngine;
using System.Collections;

public class LoadingTextAni : MonoBehaviour {

	private GameObject[] goLoadingText;
	private GameObject[] goLoadingUpTarget;
	private GameObject[] goLoadingDownTarget;
	private int count;
	private bool[] UpState;
	
	private float speed		= 0.15f;
	private float waitSeconds = 0.15f;


	private void Awake()
	{
		count = transform.childCount;
		goLoadingText = new GameObject[count];
		goLoadingUpTarget = new GameObject[count];
		goLoadingDownTarget = new GameObject[count];
		UpState = new bool[count];
		for(int i = 0; i < count; i++){
			goLoadingText[i] = transform.GetChild(i).FindChild("Text").gameObject;
			goLoadingUpTarget[i]= transform.GetChild(i).FindChild("target0").gameObject;
			goLoadingDownTarget[i] = transform.GetChild(i).FindChild("target1").gameObject;
			UpState[i] = false;
		}
	}

	private void OnEnable()
	{
		StartCoroutine(TextAni());
	}

	private IEnumerator TextAni()
	{
		yield return null;
		
		while(true){
			for(int i = 0; i < count; i++)
			{	
				// The 0.15 s wait before each lift staggers the texts into a wave.
				yield return new WaitForSeconds(waitSeconds);
						
				iTween.MoveTo(goLoadingText[i], iTween.Hash("position", goLoadingUpTarget[i].transform, 
																"speed", speed, 
																"easetype", iTween.EaseType.linear,
																"oncomplete", "downAni",
																"oncompletetarget", gameObject));
				UpState[i] = true;;
			}
			
			
			// After the last text, a double pause of 0.3 s comes before the next round.
			yield return new WaitForSeconds(waitSeconds*2.0f);
		}
	}

	private void downAni()
	{
		for(int i = 0; i < count; i++)
		{
			if(UpState[i])
			{
				iTween.MoveTo(goLoadingText[i], iTween.Hash("position", goLoadingDownTarget[i].transform, 
																"speed", speed, 
																"easetype", iTween.EaseType.linear));
				UpState[i] = false;
				// Stops after the first raised Text, since each completed lift makes one call.
				return;
			}
		}
	}
}
