/*
 * Keeps two disjoint lists of coin objects, one for coins resting on the plate and one for coins
 * on the dozer bar. The Add and Move methods remove a coin from one list before adding it to the
 * other, so a coin appears in at most one list. Most queries look only at the plate list. The two
 * change methods draw random plate coins until a clamped count of normal O_Coin_1 coins is used
 * up. ClearCoins returns every tracked coin to the coin pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DozerPlateController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake from the object named Coin_RootSet. Pause and Resume walk its direct children
    /// and call CoinBase on each one, so every child needs that component.
    /// </summary>
    [NonSerialized] public Transform CoinParentTrans; // Transform
    
    private List<GameObject> coinListOnPlate; // Game_Object
    public List<GameObject> CoinListOnPlate { get { return coinListOnPlate; } }
    
    private List<GameObject> coinListOnDozer; // Game_Object
    public List<GameObject> CoinListOnDozerbar { get { return coinListOnDozer; } }
    
    private void Awake()
    {
        CoinParentTrans = GameObject.Find("Coin_RootSet").transform;
        coinListOnPlate = new List<GameObject>();
        coinListOnDozer = new List<GameObject>();
    }
    
    public void Pause()
    {
        Transform trans = CoinParentTrans;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            child.GetComponent<CoinBase>().Pause();
        }
    }
    
    public void Resume()
    {
        Transform trans = CoinParentTrans;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            child.GetComponent<CoinBase>().Resume();
        }
    }
    
    /// <summary>
    /// Unlike AddCoinOnPlane, this leaves the coin's parent unchanged and only moves it between the
    /// lists.
    /// </summary>
    public void MoveDozerToPlane(GameObject coinObject)
    {
        coinListOnDozer.Remove(coinObject);
        
        if (!CoinListOnPlate.Contains(coinObject))
        {
            CoinListOnPlate.Add(coinObject);
        }
    }
    
    public void AddCoinOnPlane(GameObject coinObject)
    {
        // The coin is reparented under the coin root first, so Pause and Resume reach it as a
        // child.
        coinObject.transform.parent = CoinParentTrans;
        
        coinListOnDozer.Remove(coinObject);
        
        if (!CoinListOnPlate.Contains(coinObject))
        {
            CoinListOnPlate.Add(coinObject);
        }
    }
    
    /// <summary>
    /// A coin added while the game is paused is paused at once, so it stays still along with the
    /// coins already on the board.
    /// </summary>
    public void AddCoinOnDozer(GameObject coinObject)
    {
        if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused)
        {
            coinObject.GetComponent<CoinBase>().Pause();
        }
        
        coinObject.transform.parent = CoinParentTrans;
        // Interpolation and continuous collision detection are switched on for coins entering the
        // dozer.
        coinObject.rigidbody.interpolation               = RigidbodyInterpolation.Interpolate;
        coinObject.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
        
        CoinListOnPlate.Remove(coinObject);
        
        if (!coinListOnDozer.Contains(coinObject))
        {
            coinListOnDozer.Add(coinObject);
        }
    }
    
    public bool IsContainOnDozer(GameObject coinObject)
    {
        return coinListOnDozer.Contains(coinObject);
    }
    
    public bool IsContainOnPlate(GameObject coinObject)
    {
        return CoinListOnPlate.Contains(coinObject);
    }
    
    public int GetCoinCountOnPlate()
    {
        return CoinListOnPlate.Count;
    }
    
    /// <summary>
    /// Sums both lists; DozerBot shows this as On Board.
    /// </summary>
    public int GetTotalCoinCount()
    {
        return CoinListOnPlate.Count + coinListOnDozer.Count;
    }
    
    /// <summary>
    /// Removes the coin from the plate list only and returns it without pooling or destroying it.
    /// The index must be within the plate list, or the indexer throws.
    /// </summary>
    public GameObject ExtractCoinOnPlane(int index)
    {
        GameObject coinObject = CoinListOnPlate[index];
        CoinListOnPlate.RemoveAt(index);
        return coinObject;
    }
    
    public bool IsExistJackpotLetter(SolreVel.JackpotAlphabetType jackpotType)
    {
        // Only plate coins are searched, because GetTypeOfCoin reads only the plate list.
        List<GameObject> letterCoins = GetTypeOfCoin(SolreVel.CoinType.O_Coin_JackpotLetter);
        
        foreach (GameObject letterCoin in letterCoins)
        {
            if (letterCoin.GetComponent<CoinJackpotLetter>().mainLetterId == jackpotType)
            {
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Returns true as soon as one plate coin of the type is found; coins on the dozer bar are not
    /// checked.
    /// </summary>
    public bool IsExistTypeOfCoin(SolreVel.CoinType coinType)
    {
        foreach (GameObject coinObject in CoinListOnPlate)
        {
            if (coinType == coinObject.GetComponent<CoinBase>().coinType)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsExistTypeOfCapsule(string grade)
    {
        List<GameObject> coinQueues = GetTypeOfCoin(SolreVel.CoinType.O_Coin_Capsule);
        
        foreach (GameObject queue in coinQueues)
        {
            if (queue.GetComponent<CoinCapsule>().GetCapsuleGrade() == grade)
            {
                return true;
            }
        }
        
        return false;
    }
    
    public List<GameObject> GetTypeOfCoin(SolreVel.CoinType coinType)
    {
        List<GameObject> coinList = new List<GameObject>();
        
        foreach(GameObject coinObject in CoinListOnPlate)
        {
            if (coinType == coinObject.GetComponent<CoinBase>().coinType)
            {
                coinList.Add(coinObject);
            }
        }
        
        return coinList;
    }
    
    /// <summary>
    /// Collects plate coins of thirteen listed types into a new list, in plate-list order.
    /// </summary>
    public List<GameObject> GetSpecialObject()
    {
        List<GameObject> objectList = new List<GameObject>();
        
        foreach (GameObject coinObject in CoinListOnPlate)
        {
            switch (coinObject.GetComponent<CoinBase>().coinType)
            {
                case SolreVel.CoinType.O_Coin_LevelupBig:
                case SolreVel.CoinType.O_Coin_Capsule:
                case SolreVel.CoinType.O_Coin_SpinJewely:
                case SolreVel.CoinType.O_Coin_ChipBox:
                case SolreVel.CoinType.O_Coin_Magnet:
                case SolreVel.CoinType.O_Coin_StoryAlbum:
                case SolreVel.CoinType.O_Coin_JackpotJuwel:
                case SolreVel.CoinType.O_Coin_ChipBox100:
                case SolreVel.CoinType.O_Coin_Obstacle_Moon:
                case SolreVel.CoinType.O_Coin_Obstacle_Cony:
                case SolreVel.CoinType.O_Coin_Obstacle_James:
                case SolreVel.CoinType.O_Coin_Obstacle_Jessica:
                case SolreVel.CoinType.O_Coin_JackpotLetter:
                    objectList.Add(coinObject);
                    break;
            }
        }
        
        return objectList;
    }
    
    public int GetSpecialObjectCount()
    {
        return GetSpecialObject().Count;
    }
    
    public void RemoveCoinOnPlane(GameObject coinObject)
    {
        CoinListOnDozerbar.Remove(coinObject);
        CoinListOnPlate.Remove(coinObject);
    }
    
    /// <summary>
    /// Every coin from both lists is pushed into the pool, and both lists are emptied after the
    /// loops.
    /// </summary>
    public void ClearCoins()
    {
        foreach (GameObject coinObject in coinListOnDozer)
        {
            GPBaseMain.Instance.gamePlay_CoinQueue.PushInCoinPool(coinObject);
        }
        
        foreach (GameObject coinObject in CoinListOnPlate)
        {
            GPBaseMain.Instance.gamePlay_CoinQueue.PushInCoinPool(coinObject);
        }
        
        coinListOnDozer.Clear();
        CoinListOnPlate.Clear();
    }
    
    /// <summary>
    /// Counts plate coins that have a CoinBase, are of type O_Coin_1 and are in the Normal state,
    /// then caps the request at that count. A request of 10 with 4 such coins returns 4.
    /// </summary>
    private int GetChangeableCoinCount(int changeCount)
    {
        int maximumCount = 0;
        foreach (GameObject coinObject in CoinListOnPlate)
        {
            CoinBase coinBase = coinObject.GetComponent<CoinBase>();
            if (null == coinBase)
            {
                OcDebug.LogWarning("MissingReference Coin");
                continue;
            }
            
            SolreVel.CoinType type = coinBase.coinType;
            // Only the normal coin O_Coin_1 can change.
            if (SolreVel.CoinType.O_Coin_1 != type)
            {
                continue;
            }
            
            SolreVel.CoinState boardState = coinBase.coinState;
            if (SolreVel.CoinState.Normal != boardState)
            {
                continue;
            }
            
            maximumCount++;
        }
        
        maximumCount = Mathf.Min(changeCount, maximumCount);
        return maximumCount;
    }
    
    /// <summary>
    /// Picks random indices over the whole plate list and counts a pick only when ChangeState
    /// returns true. The loop runs until the clamped count reaches zero, so it keeps drawing while
    /// picks fail.
    /// </summary>
    public void ChangeCoinsState(SolreVel.CoinState changeState, int changeCount)
    {
        changeCount = GetChangeableCoinCount(changeCount);
        for (; changeCount > 0; )
        {
            // The random index is drawn over every plate coin, not just the eligible ones, so
            // ineligible picks simply repeat the draw.
            int coinIndex = (int)DzWell512Random.Next(0, CoinListOnPlate.Count);
            GameObject coinObject = CoinListOnPlate[coinIndex];
            CoinBase coinBase = coinObject.GetComponent<CoinBase>();
            if (null == coinBase)
            {
                OcDebug.LogWarning("MissingReference Coin");
                continue;
            }
            
            if (coinBase.ChangeState(changeState))
            {
                changeCount--;
            }
        }
    }

    /// <summary>
    /// Replaces random normal O_Coin_1 plate coins with pooled coins of the requested type. Each
    /// replacement is put on the dozer at the old coin's position, and the old coin is removed with
    /// RemoveImmediateCoin. A pick counts only when the pool returns a coin, so a null result leads
    /// to another draw.
    /// </summary>
    public void ChangeCoinsType(SolreVel.CoinType coinType, int changeCount)
    {
        changeCount = GetChangeableCoinCount(changeCount);
        // Only the first seven replacements play the shine effect. With a count of 10, coins 1 to
        // 7 shine and 8 to 10 do not.
        int limitShine = 7;
        for (; changeCount > 0;)
        {
            int preCoinIndex = (int)DzWell512Random.Next(0, CoinListOnPlate.Count);
            GameObject preObject = CoinListOnPlate[preCoinIndex];
            
            CoinBase preCoinBase = preObject.GetComponent<CoinBase>();
            if (null == preCoinBase)
            {
                OcDebug.LogWarning("MissingReference Coin");
                continue;
            }
            
            SolreVel.CoinType type = preCoinBase.coinType;
            if (SolreVel.CoinType.O_Coin_1 != type)
            {
                continue;
            }
            
            SolreVel.CoinState boardState = preCoinBase.coinState;
            if (SolreVel.CoinState.Normal != boardState)
            {
                continue;
            }
            var postObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetCoin(coinType, Vector3.zero);
            if (null != postObject)
            {
                AddCoinOnDozer(postObject);
                // The position is copied after AddCoinOnDozer has reparented the new coin under
                // the coin root.
                postObject.gameObject.transform.position = preObject.gameObject.transform.position;
                preCoinBase.RemoveImmediateCoin();
                
                if (limitShine-- > 0)
                {
                    postObject.GetComponent<CoinBase>().PlayShineEffect();
                }
                
                changeCount--;
            }
        }
    }
    
    /// <summary>
    /// Matching coins are collected first and then removed with RemoveAll, because removing inside
    /// the foreach would break the enumeration. The objects are only dropped from the lists, not
    /// pooled or destroyed.
    /// </summary>
    public void RemoveCoin(SolreVel.CoinType coinType)
    {
        List<GameObject> removeCoinList = new List<GameObject>();
        foreach (GameObject coinObject in CoinListOnPlate)
        {
            if (coinType == coinObject.GetComponent<CoinBase>().coinType)
            {
                removeCoinList.Add(coinObject);
            }
        }
        CoinListOnPlate.RemoveAll(removeCoinList.Contains);
        
        removeCoinList.Clear();
        foreach (GameObject coinObject in CoinListOnDozerbar)
        {
            if (coinType == coinObject.GetComponent<CoinBase>().coinType)
            {
                removeCoinList.Add(coinObject);
            }
        }
        CoinListOnDozerbar.RemoveAll(removeCoinList.Contains);
    }
}
