using UnityEngine;

/// <summary>
/// Cheat: while it is on, a coin tapped on the plate is put at the drop point in front, where the
/// Choice item sends the coin it picks.
/// </summary>
public class CheatToggleChoice : MonoBehaviour
{
	protected bool isChoice = false;

	public void Toggle()
	{
		SetChoice(!isChoice);
	}

	public void SetChoice(bool choice)
	{
		isChoice = choice;
	}

	void Update()
	{
		if (!isChoice || !GameUtility.IsBeganOnInput())
		{
			return;
		}

		GameObject coinObject = CoinChoiceProcess();
		if (coinObject != null)
		{
			OnChoice(coinObject);
		}
	}

	/// <summary>
	/// The nearest coin on the plate under the tap, or null.
	/// </summary>
	GameObject CoinChoiceProcess()
	{
		Camera mainCamera = GameObject.FindGameObjectWithTag("Main3DCamera").GetComponent<Camera>();
		Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
		GameObject choicedObject = null;
		float nearestDistance = 1e6f;

		foreach (RaycastHit hit in Physics.RaycastAll(ray))
		{
			if (hit.collider.tag != "COIN" || !GPBaseMain.Instance.dozerPlate.IsContainOnPlate(hit.collider.gameObject))
			{
				continue;
			}

			if (hit.distance <= nearestDistance)
			{
				choicedObject = hit.collider.gameObject;
				nearestDistance = hit.distance;
			}
		}

		return choicedObject;
	}

	protected virtual void OnChoice(GameObject coinObject)
	{
		coinObject.rigidbody.velocity = Vector3.zero;
		coinObject.transform.position = new Vector3(0.0f, 0.22f, 0.48f);
	}
}
