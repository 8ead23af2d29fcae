/*
 * Moves this object left by 9 units for each digit past the first in the number shown by the level
 * label.
 */
using UnityEngine;

public class StarMoveManager : MonoBehaviour
{
	public UILabel	uLavelLevelNum;
	
	public void	SetRePosition()
	{
		int	iNum = 0;
		if( !int.TryParse( uLavelLevelNum.text, out iNum ) )
		{
			Debug.LogError( "int.tryParse", transform );
		}
		// A failed parse leaves 0, and clamping turns it into 1, which gives no shift. The shift
		// is taken from the current x, so repeated calls add up: 12345 moves it 36 further each
		// time.
		iNum = Mathf.Clamp( iNum, 1, 99999);
				
		int		iLayer = (int)Mathf.Log10(iNum);
		int		iLen = iLayer * 9;
		transform.localPosition = new Vector3( transform.localPosition.x - iLen, transform.localPosition.y, transform.localPosition.z );
	}
}
