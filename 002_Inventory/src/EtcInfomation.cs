using UnityEngine;

/// <summary>
/// etc 사양 파일의 구조.
/// </summary>
public class EtcInfomation
{
	public int Version;
	public string AlphaEntryURL;
	public string RealEntryURL;
	public string StickerURL;
	public string LineStoreURL;
	public bool ShowEntryButton;
	public bool LineStoreButton;
	public int Timeout;
}
