/*
 * Picks a transition for a popup from its GameObject name and delegates it to the TransitionEffect
 * on this object. Names in the spring list slide up on open and drop out on close, and names in
 * the scale list grow or shrink; the fade list is empty. The effect moves the popup's "MoveSet"
 * child, while the close callback is sent to the popup itself.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour 
{
	private TransitionEffect		transitionEffect;
	
	/// <summary>
	/// Entries must match target.name exactly. A name found in no list gets no transition, and its
	/// endFunc is never called.
	/// </summary>
	private string[] arraySpringSceneName = {
		"ItemShop",
		"Message",
		"Setting",
		"InviteFriend",
		"Collection",
		"CoinRequestList",
		"UserRecord",
		"LineCharRecord",
	};

	private string[] arrayFadeInOutSceneName = {
	};

	private string[] arrayScaleSceneName = {
		"PopUp",
	};

	private void Awake()
	{
		if( transitionEffect == null )
		{
			transitionEffect = GetComponent<TransitionEffect>();
		}
	}
	
	public void AutoEvent( GameObject target, bool Open )
	{
		AutoEvent( target, Open, null );
	}
	
	public void AutoEvent( GameObject target, bool Open, string endFunc )
	{	
		string targetName;
		targetName = target.name;
		// The loops do not stop at a match, so a name listed in several arrays would run every
		// matching effect.
		for(int i=0; i<arraySpringSceneName.Length; i++)
		{
			if( targetName.Equals( arraySpringSceneName[i] ))
			{
				if( Open )
				{
					MoveUpSpring( target );
				}
				else
				{
					MoveDownSpring( target, endFunc );
				}
			}
		}
		for(int i=0; i<arrayFadeInOutSceneName.Length; i++)
		{
			if( targetName.Equals( arrayFadeInOutSceneName[i] ))
			{
				FadeInOut( target, endFunc );
			}
		}
		for(int i=0; i<arrayScaleSceneName.Length; i++)
		{
			if( targetName.Equals( arrayScaleSceneName[i] ))
			{
				if( Open )
				{
					ScaleIn( target );
				}
				else
				{
					ScaleOut( target, endFunc );
				}
			}
		}
	}

	/// <summary>
	/// 大きくして開く
	/// </summary>
	public void ScaleIn( GameObject target )
	{
		if( target == null )
		{
			return;
		}
		
		GameObject child = GameUtility.FindRecursively( target.transform, "MoveSet", false );
		if( child != null )
		{
			transitionEffect.ScaleFromVisible( child );
		}
	}
	
	/// <summary>
	/// 小さくして消す
	/// </summary>
	public void ScaleOut( GameObject target, string endFunc )
	{
		if( target == null )
		{
			return;
		}
		
		GameObject child = GameUtility.FindRecursively( target.transform, "MoveSet", false );
		if( child != null )
		{
			// The callback target is the popup rather than MoveSet, so endFunc must be a method on
			// the popup object.
			transitionEffect.ScaleToUnVisible( child, target, endFunc);
		}
	}
	//-------------------------------------------

	public void FadeInOut( GameObject target, string endFunc )
	{
		if( target != null )
		{
			transitionEffect.FadeInOut( target, endFunc );
		}
	}


	/// <summary>
	/// 跳ねて開く
	/// </summary>
	public void MoveUpSpring( GameObject target )
	{
		GameObject child = GameUtility.FindRecursively( target.transform, "MoveSet", false );
		if( child != null )
		{
			transitionEffect.MoveFromSpring( child, true );
		}
	}
	
	/// <summary>
	/// 下にはじき出される
	/// </summary>
	public void MoveDownSpring( GameObject target, string endFunc )
	{
		GameObject child = GameUtility.FindRecursively( target.transform, "MoveSet", false );
		if( child != null )
		{
			// Slides MoveSet down with a back ease, then calls endFunc on the popup when the move
			// completes.
			transitionEffect.MoveByBack( child, true, target, endFunc );
		}
	}
}
