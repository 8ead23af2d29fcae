using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;

/// <summary>
/// Helpers shared by the scripts: finding and loading objects, widgets, files, input and the
/// conversions between item ids, coin types and jackpot letters.
/// </summary>
public static class GameUtility
{
	public delegate void EventHandler();

	const string FastFindTag = "FastFind";
	// Nine characters: ImageURLManager cuts that many off a promotion picture's key to get its id.
	const string PromotionPrefix = "Promotion";

	#region Find

	/// <summary>
	/// Depth first search of the children; a name with '/' is a path whose first part may lie at
	/// any depth. When nothing matches, the engine's own lookup of the name is returned.
	/// </summary>
	public static GameObject FindRecursively(this Transform parent, string name, bool logNotFound = true)
	{
		Transform found = FindInChildren(parent, name.Split('/'));
		if (found == null)
		{
			if (logNotFound)
			{
				OcDebug.LogDebug(string.Format("FindRecursively : {0} not found under {1}", name, parent.name));
			}
			found = parent.Find(name);
		}

		return (found != null) ? found.gameObject : null;
	}

	public static GameObject FindRecursively(GameObject parent, string name, bool logNotFound = true)
	{
		return FindRecursively(parent.transform, name, logNotFound);
	}

	public static T FindRecursively<T>(Transform parent, string name, bool logNotFound = true) where T : Component
	{
		GameObject found = FindRecursively(parent, name, logNotFound);
		return (found != null) ? found.GetComponent<T>() : null;
	}

	public static T FindRecursively<T>(GameObject parent, string name, bool logNotFound = true) where T : Component
	{
		return FindRecursively<T>(parent.transform, name, logNotFound);
	}

	/// <summary>
	/// Finds the named child, or makes it as a copy of original under parent.
	/// </summary>
	public static T FindRecursivelyAndAddObj<T>(Transform parent, string name, GameObject original) where T : Component
	{
		T found = FindRecursively<T>(parent, name, false);
		if (found == null)
		{
			GameObject added = NGUITools.AddChild(parent.gameObject, original);
			added.name = name;
			found = added.GetComponent<T>();
		}

		return found;
	}

	public static GameObject[] FindAllDeepRecursively(GameObject parent, string name)
	{
		List<GameObject> foundList = new List<GameObject>();
		AddAllInChildren(parent.transform, name, foundList);
		return foundList.ToArray();
	}

	/// <summary>
	/// Looks among the objects with the tag first, then in the whole scene.
	/// </summary>
	public static GameObject FindFast(string name, string tag = FastFindTag)
	{
		foreach (GameObject tagged in GameObject.FindGameObjectsWithTag(tag))
		{
			if (tagged.name == name)
			{
				return tagged;
			}
		}

		return GameObject.Find(name);
	}

	public static GameObject FindFast(string name, FindOptions option)
	{
		return FindFast(name, option.ToString());
	}

	static Transform FindInChildren(Transform parent, string[] path)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == path[0])
			{
				Transform found = FollowPath(child, path);
				if (found != null)
				{
					return found;
				}
			}

			Transform deeper = FindInChildren(child, path);
			if (deeper != null)
			{
				return deeper;
			}
		}

		return null;
	}

	static Transform FollowPath(Transform start, string[] path)
	{
		Transform current = start;
		for (int part = 1; part < path.Length && current != null; part++)
		{
			Transform next = null;
			for (int i = 0; i < current.childCount; i++)
			{
				if (current.GetChild(i).name == path[part])
				{
					next = current.GetChild(i);
					break;
				}
			}
			current = next;
		}

		return current;
	}

	static void AddAllInChildren(Transform parent, string name, List<GameObject> foundList)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				foundList.Add(child.gameObject);
			}
			AddAllInChildren(child, name, foundList);
		}
	}

	#endregion

	#region Resources

	public static GameObject LoadResources(string path)
	{
		return Resources.Load(path) as GameObject;
	}

	public static T LoadResources<T>(string path) where T : UnityEngine.Object
	{
		return Resources.Load(path, typeof(T)) as T;
	}

	public static GameObject InstantiateResources(string path)
	{
		return UnityEngine.Object.Instantiate(LoadResources(path)) as GameObject;
	}

	public static T InstantiateResources<T>(string path) where T : UnityEngine.Object
	{
		return UnityEngine.Object.Instantiate(LoadResources<T>(path)) as T;
	}

	/// <summary>
	/// Puts an existing object under parent at the parent's origin, on the parent's layer.
	/// </summary>
	public static void AddChild(GameObject parent, GameObject child)
	{
		Transform childTransform = child.transform;
		childTransform.parent = parent.transform;
		childTransform.localPosition = Vector3.zero;
		childTransform.localRotation = Quaternion.identity;
		childTransform.localScale = Vector3.one;
		SetLayer(child, parent.layer);
	}

	/// <summary>
	/// Materials from an asset bundle keep a shader built for the bundle's platform; the shader of
	/// the same name is looked up again here.
	/// </summary>
	public static void ApplyShaderToAssetBundleMaterial(Material material)
	{
		if (material == null)
		{
			return;
		}

		Shader shader = Shader.Find(material.shader.name);
		if (shader != null)
		{
			material.shader = shader;
		}
	}

	public static void ApplyShaderRecursivelyToAssetBundleMaterial(GameObject root)
	{
		foreach (Renderer childRenderer in root.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in childRenderer.sharedMaterials)
			{
				ApplyShaderToAssetBundleMaterial(material);
			}
		}
	}

	#endregion

	#region Active and null

	public static void SetActive(GameObject target, bool active)
	{
		if (target != null)
		{
			target.SetActive(active);
		}
	}

	public static void SetActive(Transform target, bool active)
	{
		if (target != null)
		{
			target.gameObject.SetActive(active);
		}
	}

	public static void SetActiveChilds(Transform parent, bool active)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			parent.GetChild(i).gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// True when any of the targets is null; a destroyed engine object counts as null.
	/// </summary>
	public static bool IsNull(params object[] targets)
	{
		if (targets == null)
		{
			return true;
		}

		foreach (object target in targets)
		{
			if (target is UnityEngine.Object)
			{
				if ((UnityEngine.Object)target == null)
				{
					return true;
				}
			}
			else if (target == null)
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsNotNull(params object[] targets)
	{
		return !IsNull(targets);
	}

	public static bool IsNullOrInactive(GameObject target)
	{
		return target == null || !target.activeInHierarchy;
	}

	public static bool IsNullOrInactive(Component target)
	{
		return target == null || !target.gameObject.activeInHierarchy;
	}

	public static bool IsNotNullAndActive(GameObject target)
	{
		return !IsNullOrInactive(target);
	}

	public static bool IsNotNullAndActive(Component target)
	{
		return !IsNullOrInactive(target);
	}

	public static void SetLayer(GameObject target, int layer)
	{
		target.layer = layer;
		for (int i = 0; i < target.transform.childCount; i++)
		{
			SetLayer(target.transform.GetChild(i).gameObject, layer);
		}
	}

	#endregion

	#region Sprites and widgets

	public static void SetSpriteProperty(this UISprite sprite, string spriteName, bool makePixelPerfect = false, UIAtlas atlas = null)
	{
		if (atlas != null)
		{
			sprite.atlas = atlas;
		}
		sprite.spriteName = spriteName;

		if (makePixelPerfect)
		{
			sprite.MakePixelPerfect();
		}
	}

	public static void SetSpriteProperty(Transform parent, string childName, string spriteName, bool makePixelPerfect = false, UIAtlas atlas = null)
	{
		SetSpriteProperty(FindRecursively<UISprite>(parent, childName), spriteName, makePixelPerfect, atlas);
	}

	public static void SetWidgetAlpha(UIWidget widget, float alpha)
	{
		widget.alpha = alpha;
	}

	public static void SetWidgetAlpha(UIWidget[] widgets, float alpha)
	{
		foreach (UIWidget widget in widgets)
		{
			widget.alpha = alpha;
		}
	}

	/// <summary>
	/// Fades every sprite under root in (enable) or out over duration seconds.
	/// </summary>
	public static void SetSpriteTweenAlphaRecursively(GameObject root, bool enable, float duration)
	{
		foreach (UISprite sprite in root.GetComponentsInChildren<UISprite>())
		{
			TweenAlpha.Begin(sprite.gameObject, duration, enable ? 1f : 0f);
		}
	}

	/// <summary>
	/// Sprites under root drawn from the from atlas are switched to the to atlas.
	/// </summary>
	public static void ChangeAtlasInChildren(GameObject root, UIAtlas from, UIAtlas to, List<UISprite> ignoreSpriteList = null)
	{
		foreach (UISprite sprite in root.GetComponentsInChildren<UISprite>(true))
		{
			if (ignoreSpriteList != null && ignoreSpriteList.Contains(sprite))
			{
				continue;
			}
			if (sprite.atlas == from)
			{
				sprite.atlas = to;
			}
		}
	}

	public static void ChangeAtlasInChildren(GameObject root, string fromAtlasName, UIAtlas to)
	{
		foreach (UISprite sprite in root.GetComponentsInChildren<UISprite>(true))
		{
			if (sprite.atlas != null && sprite.atlas.name == fromAtlasName)
			{
				sprite.atlas = to;
			}
		}
	}

	/// <summary>
	/// Lays the objects out in a row, space apart, so that the row starts at, is centred on, or
	/// ends at local x 0. Widths come from each object's widget.
	/// </summary>
	public static void SetHorizentalAlign(List<GameObject> objects, SolreVel.HorizentalAlign align, float space = 0f)
	{
		float totalWidth = space * (objects.Count - 1);
		foreach (GameObject target in objects)
		{
			totalWidth += GetWidgetWidth(target);
		}

		float left = 0f;
		if (align == SolreVel.HorizentalAlign.Center)
		{
			left = -totalWidth * 0.5f;
		}
		else if (align == SolreVel.HorizentalAlign.Right)
		{
			left = -totalWidth;
		}

		foreach (GameObject target in objects)
		{
			float width = GetWidgetWidth(target);
			UIWidget widget = target.GetComponent<UIWidget>();
			float pivotRate = (widget != null) ? GetPivotRateX(widget.pivot) : 0f;

			target.transform.SetLocalPosX(left + width * pivotRate);
			left += width + space;
		}
	}

	static float GetWidgetWidth(GameObject target)
	{
		UIWidget widget = target.GetComponent<UIWidget>();
		if (widget == null)
		{
			return 0f;
		}

		return widget.relativeSize.x * target.transform.localScale.x;
	}

	static float GetPivotRateX(UIWidget.Pivot pivot)
	{
		switch (pivot)
		{
		case UIWidget.Pivot.Left:
		case UIWidget.Pivot.TopLeft:
		case UIWidget.Pivot.BottomLeft:
			return 0f;
		case UIWidget.Pivot.Right:
		case UIWidget.Pivot.TopRight:
		case UIWidget.Pivot.BottomRight:
			return 1f;
		default:
			return 0.5f;
		}
	}

	public static void SetOffsetLocalPosition(Transform target, Vector3 offset)
	{
		target.localPosition += offset;
	}

	/// <summary>
	/// The strike bar grows by addWidth for each digit of the price after the first.
	/// </summary>
	public static void AdjustCancleBarSize(UISprite cancleBar, int price, float baseWidth, float addWidth)
	{
		if (cancleBar == null)
		{
			return;
		}

		int addCount = price.ToString().Length - 1;
		Vector3 scale = cancleBar.transform.localScale;
		cancleBar.transform.localScale = new Vector3(baseWidth + addWidth * addCount, scale.y, scale.z);
	}

	/// <summary>
	/// Shrinks the label by rate when the number has more than maxDigit digits.
	/// </summary>
	public static void FontSizeTrans(ref UILabel label, int number, int maxDigit, float rate)
	{
		if (number.ToString().Length <= maxDigit)
		{
			return;
		}

		Vector3 scale = label.transform.localScale;
		label.transform.localScale = new Vector3(scale.x * rate, scale.y * rate, scale.z);
	}

	/// <summary>
	/// Scrolls the list that holds grid back to its start and then offset units further.
	/// </summary>
	public static void RepositionList(GameObject grid, float offset)
	{
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(grid);
		if (panel == null)
		{
			return;
		}

		panel.ResetPosition();
		panel.MoveRelative(new Vector3(0f, offset, 0f));
	}

	public static Vector3 GetRelativePositionToParent(Transform target)
	{
		return target.position - target.parent.position;
	}

	public static Vector3 SetVector3Y(Vector3 vector, float y)
	{
		return new Vector3(vector.x, y, vector.z);
	}

	#endregion

	#region Button messages

	public static void SetButtonMessage(GameObject button, GameObject target, string functionName)
	{
		UIButtonMessage message = button.GetComponent<UIButtonMessage>();
		if (message == null)
		{
			message = button.AddComponent<UIButtonMessage>();
		}
		SetButtonMessageProperty(message, target, functionName);
	}

	public static void SetButtonMessageOptional(GameObject button, GameObject target, string functionName)
	{
		UIButtonMessageOptional message = button.GetComponent<UIButtonMessageOptional>();
		if (message == null)
		{
			message = button.AddComponent<UIButtonMessageOptional>();
		}
		SetButtonMessageProperty(message, target, functionName);
	}

	public static void SetButtonMessageProperty(UIButtonMessage message, GameObject target, string functionName)
	{
		message.target = target;
		message.functionName = functionName;
	}

	#endregion

	#region Particles

	public static void PlayParticleSystemRecursively(Transform root)
	{
		foreach (ParticleSystem particle in root.GetComponentsInChildren<ParticleSystem>())
		{
			particle.Play();
		}
	}

	public static void StopParticleSystemRecursively(Transform root)
	{
		foreach (ParticleSystem particle in root.GetComponentsInChildren<ParticleSystem>())
		{
			particle.Stop();
		}
	}

	public static void PauseParticleSystemRecursively(Transform root)
	{
		foreach (ParticleSystem particle in root.GetComponentsInChildren<ParticleSystem>())
		{
			particle.Pause();
		}
	}

	#endregion

	#region Coroutines and delegates

	/// <summary>
	/// Starts the coroutine only while the behaviour exists and its object is active.
	/// </summary>
	public static void StartSafeCoroutine(this MonoBehaviour behaviour, IEnumerator routine)
	{
		if (IsNotNullAndActive(behaviour))
		{
			behaviour.StartCoroutine(routine);
		}
	}

	public static void StartSafeCoroutine(this MonoBehaviour behaviour, string methodName)
	{
		if (IsNotNullAndActive(behaviour))
		{
			behaviour.StartCoroutine(methodName);
		}
	}

	public static void StopSafeCoroutine(this MonoBehaviour behaviour, string methodName)
	{
		if (behaviour != null)
		{
			behaviour.StopCoroutine(methodName);
		}
	}

	public static void CallSafeDelegate(Action action)
	{
		if (action != null)
		{
			action();
		}
	}

	#endregion

	#region Files

	/// <summary>
	/// Saves data as JSON in the persistent data folder; encrypted files hold the JSON through
	/// CryptorEngine and must be loaded with the same flag.
	/// </summary>
	public static void SaveFile<T>(T data, string fileName, bool encrypt)
	{
		string text = JsonWriter.Serialize(data);
		if (encrypt)
		{
			text = CryptorEngine.Encrypt(text, true);
		}

		File.WriteAllText(GetFilePath(fileName), text);
	}

	/// <summary>
	/// Returns false and leaves data as it is when the file is missing or can't be read.
	/// </summary>
	public static bool LoadFile<T>(ref T data, string fileName, bool encrypt)
	{
		string path = GetFilePath(fileName);
		if (!File.Exists(path))
		{
			return false;
		}

		try
		{
			string text = File.ReadAllText(path);
			if (encrypt)
			{
				text = CryptorEngine.Decrypt(text, true);
			}

			T loaded = JsonReader.Deserialize<T>(text);
			if (loaded == null)
			{
				return false;
			}
			data = loaded;
			return true;
		}
		catch (Exception e)
		{
			OcDebug.LogWarning(string.Format("LoadFile({0}) Exception({1})", fileName, e.Message));
			return false;
		}
	}

	public static void DeleteFile(string fileName)
	{
		string path = GetFilePath(fileName);
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	public static bool IsFileExists(string fileName)
	{
		return File.Exists(GetFilePath(fileName));
	}

	static string GetFilePath(string fileName)
	{
		return Application.persistentDataPath + "/" + fileName;
	}

	#endregion

	#region Device, time and input

	public static bool IsMobileDevice()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static long GetNowUnixTime()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	// The engine reports a touch as the left mouse button, so both come through the mouse calls.
	public static bool IsBeganOnInput()
	{
		return Input.GetMouseButtonDown(0);
	}

	public static bool IsPressedOnInput()
	{
		return Input.GetMouseButton(0);
	}

	public static bool IsTouchDown(ref Vector3 position)
	{
		if (!IsBeganOnInput())
		{
			return false;
		}

		position = Input.mousePosition;
		return true;
	}

	public static bool IsTouchPressd(ref Vector3 position)
	{
		if (!IsPressedOnInput())
		{
			return false;
		}

		position = Input.mousePosition;
		return true;
	}

	public static bool IsHitRaycast(Camera camera, Vector3 screenPosition, Collider target, float distance)
	{
		RaycastHit hit;
		return target.Raycast(camera.ScreenPointToRay(screenPosition), out hit, distance);
	}

	#endregion

	#region Strings, lists and tables

	public static string RemoveSubString(string source, string subString)
	{
		return source.Replace(subString, string.Empty);
	}

	/// <summary>
	/// Copies lists and dictionaries with their contents; values and strings are kept as they are.
	/// </summary>
	public static T DeepClone<T>(T source)
	{
		return (T)CloneObject(source);
	}

	static object CloneObject(object source)
	{
		if (source == null || source is string || source.GetType().IsValueType)
		{
			return source;
		}

		IDictionary dictionary = source as IDictionary;
		if (dictionary != null)
		{
			IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(source.GetType());
			foreach (DictionaryEntry entry in dictionary)
			{
				dictionaryCopy.Add(CloneObject(entry.Key), CloneObject(entry.Value));
			}
			return dictionaryCopy;
		}

		IList list = source as IList;
		if (list != null)
		{
			IList listCopy = (IList)Activator.CreateInstance(source.GetType());
			foreach (object item in list)
			{
				listCopy.Add(CloneObject(item));
			}
			return listCopy;
		}

		throw new NotSupportedException("DeepClone : " + source.GetType());
	}

	public static TValue GetDictionaryValueSecurely<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TKey key)
	{
		TValue value;
		if (dictionary == null || !dictionary.TryGetValue(key, out value))
		{
			return default(TValue);
		}

		return value;
	}

	/// <summary>
	/// Table columns that differ by store carry a platform suffix on iOS; the plain column is the
	/// Android one.
	/// </summary>
	public static string SuffixPlaform(string columnName)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return columnName + "_iOS";
		}

		return columnName;
	}

	public static string GetPromotionPrefix()
	{
		return PromotionPrefix;
	}

	/// <summary>
	/// Cumulative rates of the column, row by row: 40, 30, 20, 10 gives 40, 70, 90, 100.
	/// </summary>
	public static void SetAccRate(ref int[] accRates, string tableName, string columnName)
	{
		DataMap dataMap = DataMap.GetInstance();
		accRates = new int[Mathf.Max(dataMap.GetDataLength(tableName), 0)];

		int accRate = 0;
		for (int i = 0; i < accRates.Length; i++)
		{
			accRate += dataMap.GetIntData(tableName, columnName, i + 1);
			accRates[i] = accRate;
		}
	}

	#endregion

	#region Game ids, items and letters

	public static bool IsNormalStageGameId(SolreVel.GameID gameId)
	{
		return SolreVel.GameID.NormalAll < gameId && gameId < SolreVel.GameID.NormalMax;
	}

	public static bool IsSpecialStageGameId(SolreVel.GameID gameId)
	{
		return SolreVel.GameID.SpecialAll < gameId && gameId < SolreVel.GameID.SpecialMax;
	}

	public static string GetGoodsSpriteName(SolreVel.EItemNum itemId)
	{
		switch (itemId)
		{
		case SolreVel.EItemNum.FreeRuby:
		case SolreVel.EItemNum.PaidRuby:
			return "Item_Ruby";
		default:
			return "Item_" + itemId;
		}
	}

	/// <summary>
	/// The coin that stands for a reward item when it flies to its box or slot.
	/// </summary>
	public static SolreVel.CoinType ConvertItemIdToCoinType(SolreVel.EItemNum itemId)
	{
		switch (itemId)
		{
		case SolreVel.EItemNum.Coin:
			return SolreVel.CoinType.O_Coin_GoldBar100;
		case SolreVel.EItemNum.GameMoney:
			return SolreVel.CoinType.O_Coin_ChipBox100;
		case SolreVel.EItemNum.FreeRuby:
		case SolreVel.EItemNum.PaidRuby:
			return SolreVel.CoinType.O_Coin_Ruby2;
		case SolreVel.EItemNum.Wall15:
		case SolreVel.EItemNum.Wall30:
			return SolreVel.CoinType.O_Coin_Item_Wall;
		case SolreVel.EItemNum.LongPush1:
			return SolreVel.CoinType.O_Coin_Item_LongPush;
		case SolreVel.EItemNum.Choice:
			return SolreVel.CoinType.O_Coin_Item_Choice;
		case SolreVel.EItemNum.Basket:
			return SolreVel.CoinType.O_Coin_Item_BigBasket;
		default:
			return SolreVel.CoinType.Null;
		}
	}

	/// <summary>
	/// The letter after the last underscore in lower case: Coin_JackpotLetter_L gives "l".
	/// </summary>
	public static string ConvertJackpotLetter(SolreVel.JackpotAlphabetType letterId)
	{
		string name = letterId.ToString();
		return name.Substring(name.LastIndexOf('_') + 1).ToLower();
	}

	public static string ConvertJackpotLetter(int letterId)
	{
		return ConvertJackpotLetter((SolreVel.JackpotAlphabetType)letterId);
	}

	/// <summary>
	/// The letter id of a jackpot letter: 'L' gives 100.
	/// </summary>
	public static int ConvertJackpotNumber(char letter)
	{
		string name = "Coin_JackpotLetter_" + char.ToUpper(letter);
		return (int)(SolreVel.JackpotAlphabetType)Enum.Parse(typeof(SolreVel.JackpotAlphabetType), name);
	}

	#endregion

	#region Transform extensions

	public static void AddLocalPos(this Transform target, float x, float y, float z = 0f)
	{
		target.localPosition += new Vector3(x, y, z);
	}

	public static Vector3 OffsetXY(this Vector3 vector, float x, float y)
	{
		return new Vector3(vector.x + x, vector.y + y, vector.z);
	}

	public static void SetLocalPosX(this Transform target, float x)
	{
		Vector3 position = target.localPosition;
		target.localPosition = new Vector3(x, position.y, position.z);
	}

	public static void SetLocalPosY(this Transform target, float y)
	{
		Vector3 position = target.localPosition;
		target.localPosition = new Vector3(position.x, y, position.z);
	}

	public static void SetLocalPosZ(this Transform target, float z)
	{
		Vector3 position = target.localPosition;
		target.localPosition = new Vector3(position.x, position.y, z);
	}

	public static void SetLocalScaleX(this Transform target, float x)
	{
		Vector3 scale = target.localScale;
		target.localScale = new Vector3(x, scale.y, scale.z);
	}

	public static void SetLocalScaleY(this Transform target, float y)
	{
		Vector3 scale = target.localScale;
		target.localScale = new Vector3(scale.x, y, scale.z);
	}

	public static void SetLocalScaleXY(this Transform target, float scaleXY)
	{
		target.localScale = new Vector3(scaleXY, scaleXY, target.localScale.z);
	}

	public static void Swap<T>(this List<T> list, int indexA, int indexB)
	{
		T temp = list[indexA];
		list[indexA] = list[indexB];
		list[indexB] = temp;
	}

	#endregion
}
