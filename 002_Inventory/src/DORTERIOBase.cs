/*
 * Shared base for the API classes, giving them GetResult to turn any response into a DozerResult.
 */
using UnityEngine;

public class DORTERIOBase
{
    /// <summary>
    /// レスポンスの結果を解析して、DozerResultの値を返す
    /// </summary>
    /// <param name="res">サーバから受け取ったレスポンス</param>
    /// <returns>変換後のDozerResultを返す、失敗は-1</returns>
    public static DozerResult GetResult(ResBase res)
    {
        // A missing response or missing result string becomes code -1.
        if (GameUtility.IsNull( res ) || GameUtility.IsNull( res.result ) )
        {
            return new DozerResult("-1");
        }
        return new DozerResult( res.result );
	}
}
