/*
 * Runs a gacha machine in two ways that share one request and one response shape: paid by chip or
 * ticket, or paid by points. Each Request builds a one-entry productList from the machine id and
 * posts a ReqGachaRun to its own endpoint. The ResGachaRun reply reports new parts, the completion
 * reward, items and part status.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 칩, 티켓 뽑기
/// </summary>
public class ReqGachaRun: ReqBase
{
    public int machineId;
    public List<string> productList;
}

public class ResGachaRun : ResBase
{
    public bool bNewPart;
    public bool completeRewardYn;
    public GachaRewardPartInfo rewardPartInfo;
    public long gachaRewardHistoryId;
    public List<ItemData> itemList;
    public List<GachaRewardpartStatus> rewardPartStatusList;
}

/// <summary>
/// 뽑기
/// </summary>
public class DORTERIOGachaRunByChipOrTicket : DORTERIOBase
{
    private const string apiUrl = "/api/gacha/run";

    private static string GetProductId(int machineId)
    {
        // Example: machineId 7 gives "GACHA_7_RUN".
        return string.Format("GACHA_{0}_RUN", machineId);
    }
    public static void Request(int machineId, HttpCommand<ResGachaRun>.CompleteHandler callback)
    {
        List<string> productIdList = new List<string>();
        productIdList.Add(GetProductId(machineId));

        var req = new ReqGachaRun();
        req.machineId = machineId;
        req.productList = productIdList;
        HttpCommand<ResGachaRun>.MakeCommand(req, DORTERIOGachaRunByChipOrTicket.apiUrl, callback);
    }
}


/// <summary>
/// 포인트 뽑기
/// </summary>
public class DORTERIOGachaRunByPoint : DORTERIOBase
{
    private const string apiUrl = "/api/gacha/freeRun";
    
    private static string GetProductId(int machineId)
    {
        // Differs from the chip or ticket product id only by its FREE_RUN suffix: machineId 7
        // gives "GACHA_7_FREE_RUN".
        return string.Format("GACHA_{0}_FREE_RUN", machineId);
    }
    public static void Request(int machineId, HttpCommand<ResGachaRun>.CompleteHandler callback)
    {
        List<string> productIdList = new List<string>();
        productIdList.Add(GetProductId(machineId));
        
        var req = new ReqGachaRun();
        req.machineId = machineId;
        req.productList = productIdList;
        HttpCommand<ResGachaRun>.MakeCommand(req, DORTERIOGachaRunByPoint.apiUrl, callback);
    }
}
