/*
 * Flies a goods icon to the counter or inventory slot that matches its item, plays a hit effect
 * there and returns itself to the coin queue's effect pool. Awake caches the world positions of
 * the "TargetPosition" children of ChipBox and CoinBox. StartFly converts the item id to a coin
 * type, sets the sprite, stops leftover particles and starts the coroutine. The coroutine tweens
 * along a Bezier for 0.6 s and shows a tk2d animation for chips and coins or particles for
 * inventory items. It then waits another 0.6 s, invokes the finish callback and only then pools
 * the object.
 */
using UnityEngine;
using System.Collections;

public class FlyGoods : MonoBehaviour
{
	Vector3    chipBoxPos;
	Vector3    coinBoxPos;

	SolreVel.CoinType coinType;
    /// <summary>
    /// Callback set by StartFly; it may be null, and the coroutine checks for that before calling
    /// it.
    /// </summary>
    System.Action onFinish;

	void Awake()
    {
		GameObject chipBox	= GameUtility.FindFast("ChipBox", "FastFind");
		chipBoxPos	= GameUtility.FindRecursively( chipBox.transform, "TargetPosition" ).transform.position;

		GameObject coinBox	= GameUtility.FindFast("CoinBox", "FastFind");
		coinBoxPos	= GameUtility.FindRecursively( coinBox.transform, "TargetPosition" ).transform.position;
	}

	public void StartFly( SolreVel.EItemNum itemId , System.Action finishAction)
    {
		coinType = GameUtility.ConvertItemIdToCoinType( itemId );
        onFinish = finishAction;

		UISprite goodsSprite = GameUtility.FindRecursively<UISprite>( transform, "Sprite (Goods)" );
		GameUtility.SetSpriteProperty( goodsSprite, GameUtility.GetGoodsSpriteName( itemId ), true );

		// Stops particle systems under this object, so particles left from an earlier use do not
		// play during the flight.
		GameUtility.StopParticleSystemRecursively( transform );

		StartCoroutine( BezierMove_EnterState() );
	}

	IEnumerator BezierMove_EnterState()
	{
		Vector3 targetPosition = GetTargetPosition( coinType );

		// The 0.6 s tween length must match the wait below, so the effect starts once the icon has
		// arrived.
		TweenBezier bezier	   = TweenBezier.Begin( gameObject, 0.6f, targetPosition, false );
		bezier.control1		   = transform.position;
		bezier.control2		   = targetPosition;
		
		yield return new WaitForSeconds( 0.6f );

		// A coin type that is neither a chip, a coin nor an inventory item shows no effect, but
		// still waits and finishes.
		if( CoinBase.IsChip( coinType ) || CoinBase.IsCoin( coinType ) )
        {
            tk2dSpriteAnimator effectType1 = GameUtility.FindRecursively<tk2dSpriteAnimator>(transform, "Effect (Type1)");
            effectType1.gameObject.SetActive(true);
			effectType1.Play();
		}
        else if (CoinBase.IsInvenItems(coinType))
        {
            GameObject effectType2 = GameUtility.FindRecursively(transform, "Effect (Type2)");
            effectType2.SetActive(true);
			GameUtility.PlayParticleSystemRecursively( effectType2.transform );
		}

		yield return new WaitForSeconds( 0.6f );

        if (null != onFinish)
        {
            onFinish();
        }

        // Pooling is skipped when GPBaseMain.Instance is null; the callback above has already run
        // by then.
        if (null != GPBaseMain.Instance)
        {
            GPBaseMain.Instance.gamePlay_CoinQueue.PushInEffectPool(gameObject);
        }
	}

	/// <summary>
	/// Chip and coin types are checked first, so the inventory branch is only reached for types
	/// both checks reject. Any type that matches no branch returns Vector3.zero.
	/// </summary>
	Vector3 GetTargetPosition( SolreVel.CoinType coinType )
    {
		Vector3 target = Vector3.zero;

		if( CoinBase.IsChip( coinType ) )
        {
			target = chipBoxPos;
		}
		else if( CoinBase.IsCoin( coinType ) )
        {
			target = coinBoxPos;
		}
		else if( CoinBase.IsInvenItems( coinType ) )
        {
			// Each inventory item flies to its own slot. Ruby2 flies to a scene object found by
			// name, GoldBar100 to the coin box and ChipBox100 to the chip box.
			if( coinType == SolreVel.CoinType.O_Coin_Item_BigBasket )
				target = GPBaseMain.Instance.inventoryController.GetSlotPosition( SolreVel.ItemType.BigBasket );
			else if( coinType == SolreVel.CoinType.O_Coin_Item_Choice )
				target = GPBaseMain.Instance.inventoryController.GetSlotPosition( SolreVel.ItemType.Choice );
			else if( coinType == SolreVel.CoinType.O_Coin_Item_LongPush )
				target = GPBaseMain.Instance.inventoryController.GetSlotPosition( SolreVel.ItemType.LongPush );
			else if( coinType == SolreVel.CoinType.O_Coin_Item_Wall )
				target = GPBaseMain.Instance.inventoryController.GetSlotPosition( SolreVel.ItemType.Wall );
			else if( coinType == SolreVel.CoinType.O_Coin_Ruby2 )
                target = GameUtility.FindFast( "O_Coin_Ruby2Position", "FastFind" ).transform.position;
            else if( coinType == SolreVel.CoinType.O_Coin_GoldBar100 )
                target = coinBoxPos;
            else if (coinType == SolreVel.CoinType.O_Coin_ChipBox100)
                target = chipBoxPos;
		}

		return target;
	}
}
