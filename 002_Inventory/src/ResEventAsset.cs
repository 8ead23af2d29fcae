using System.Collections.Generic;

/// <summary>
/// 開催中イベント電文クラス
/// </summary>
public class ResEventAsset : ResBase
{
	/// <summary>
	/// Events running now; call GetEnumChecked on each before reading the enum fields.
	/// </summary>
	public List<EventInfo> eventInfo;   
}
