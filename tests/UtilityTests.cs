/*
 * Exercises game utilities over simulated frames: two object pools, a Bezier tween, an animated
 * number counter, a seeded random generator, encrypted value wrappers and binary contract
 * serialization. Tests that step frames call EngineHost.Reset first, then drive updates with
 * RunFrame or RunUntil. Private fields of the first pool and of the random generator are set
 * through reflection so each run starts from the same state. RoundTrip writes a contract to a
 * memory stream, reads it into a fresh instance and asserts that the stream was read to its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DaldaRo;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    [Fact]
    public void PoolTweenAndCounterDoTheirWorkOverFrames()
    {
        EngineHost.Reset();
        ObjectPool2 pool = new GameObject("ObjectPool").AddComponent<ObjectPool2>();
        pool.AddEntity(new GameObject("Coin"), 2);
        pool.AddEntity(new GameObject("Effect"), 1);
        List<GameObject> coins = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            // Passing false lets the pool hand out a third coin, one more than the two it was
            // given.
            coins.Add(pool.GetObjectForType("Coin", false));
        }
        Assert.Equal(3, coins.Distinct().Count(coin => coin.name == "Coin" && coin.activeSelf));
        // With true, only objects already in the pool may come back, so all three coins being out
        // yields null.
        Assert.Null(pool.GetObjectForType("Coin", true));
        // Effect keeps its own count, so handing out all the coins leaves the effect untouched.
        Assert.NotNull(pool.GetObjectForType("Effect", true));
        pool.PoolObject(coins[1]);
        // Released twice, it is kept once.
        pool.PoolObject(coins[1]);
        Assert.False(coins[1].activeSelf);
        // The single released coin is handed back reactivated, and a second request then finds
        // none left.
        Assert.Same(coins[1], pool.GetObjectForType("Coin", true));
        Assert.Null(pool.GetObjectForType("Coin", true));

        GameObject mover = new GameObject("Mover");
        mover.transform.localPosition = new Vector3(1, 2, 0);
        TweenBezier bezier = TweenBezier.Begin(mover, 0.2f, new Vector3(10, 0, 0));
        bezier.control1 = new Vector3(1, 8, 0);
        bezier.control2 = new Vector3(10, 8, 0);
        // With from at the mover's start (1,2,0), t = 0.5 weights the four points 0.125, 0.375,
        // 0.375 and 0.125, giving x = 0.125 + 0.375 + 3.75 + 1.25 = 5.5 and y = 0.25 + 3 + 3 + 0 =
        // 6.25.
        Assert.Equal(new Vector3(5.5f, 6.25f, 0), TweenBezier.CalculateBezierPoint(0.5f, bezier.from, bezier.control1, bezier.control2, bezier.to));
        // The tween disables itself when it ends, and RunUntil reports whether that happened
        // within its limit.
        Assert.True(EngineHost.RunUntil(() => !bezier.enabled, 5));
        Assert.Equal(new Vector3(10, 0, 0), mover.transform.localPosition);

        GameObject counterObject = new GameObject("Counter");
        UILabel label = counterObject.AddComponent<UILabel>();
        CountingAnimated counter = counterObject.AddComponent<CountingAnimated>();
        List<ulong> shown = new List<ulong>();
        ulong finished = 0;
        counter.onCounting = number => shown.Add(number);
        counter.onFinished = number => finished = number;
        // The counter starts from 95, so the animation has to count upward to 1203.
        counter.SetDirectNumber(95);
        counter.SetAnimateNumber(1203);
        // finished stays 0 until onFinished fires, so a nonzero value marks the end of the count.
        Assert.True(EngineHost.RunUntil(() => finished != 0, 5));
        Assert.Equal(1203UL, counter.DisplayNumber);
        // The label shows the number formatted with thousands separators.
        Assert.Equal(1203.ToString("N0"), label.text);
        Assert.True(shown.Count > 3 && shown.Last() == 1203);
        // Syncing after the count has finished leaves the displayed number unchanged.
        counter.SyncLabel();
        Assert.Equal(1203UL, counter.DisplayNumber);
    }

    [Fact]
    public void FirstPoolHandsBackReleasedObjects()
    {
        EngineHost.Reset();
        ObjectPool pool = new GameObject("Pools").AddComponent<ObjectPool>();
        // What the scene holds for the pool: one entry of two coins.
        ObjectPool.ObjectPoolEntry entry = new ObjectPool.ObjectPoolEntry { Prefab = new GameObject("Coin"), Count = 2, list = new List<GameObject>() };
        // Entries is private, so reflection stands in for the scene data the pool would normally
        // read.
        typeof(ObjectPool).GetField("Entries", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pool, new[] { entry });
        // One frame has to run so the pool can build its coins from the entry before any request.
        EngineHost.RunFrame();

        GameObject first = pool.GetObjectForType("Coin", true);
        GameObject second = pool.GetObjectForType("Coin", true);
        Assert.Null(pool.GetObjectForType("Coin", true));
        // With false, the empty pool makes another coin instead of returning null.
        GameObject third = pool.GetObjectForType("Coin", false);
        Assert.Equal(3, new[] { first, second, third }.Distinct().Count(coin => coin.name == "Coin" && coin.activeSelf));
        pool.PoolObject(second);
        Assert.Same(second, pool.GetObjectForType("Coin", true));
        // A type with no entry returns null even when new objects are allowed.
        Assert.Null(pool.GetObjectForType("Gem", false));
    }

    [Fact]
    public void RandomSequenceFollowsItsSeedAndStaysInRange()
    {
        // Resetting the state and index makes the following twenty values repeatable.
        Seed();
        uint[] sequence = Enumerable.Range(0, 20).Select(i => DzWell512Random.Next()).ToArray();
        Assert.Equal(new uint[] { 2692481146, 2447117626, 752362814, 4237304894 }, sequence.Take(4));
        Seed();
        Assert.Equal(sequence, Enumerable.Range(0, 20).Select(i => DzWell512Random.Next()));

        // A range below zero comes back through the unsigned sum, as the coin shower casts it.
        int[] signed = Enumerable.Range(0, 300).Select(i => (int)DzWell512Random.Next(-3, 3)).ToArray();
        // The upper bound is exclusive, so (-3, 3) yields six values from -3 to 2.
        Assert.Equal(new[] { -3, -2, -1, 0, 1, 2 }, signed.Distinct().OrderBy(value => value));
        Assert.All(Enumerable.Range(0, 300), i => Assert.InRange(DzWell512Random.Next(100u), 0u, 99u));
        // An empty range, whether as equal bounds or a zero limit, returns 0.
        Assert.Equal(0u, DzWell512Random.Next(5, 5));
        Assert.Equal(0u, DzWell512Random.Next(0u));
    }

    static void Seed()
    {
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(DzWell512Random).GetField("state", flags).SetValue(null, Enumerable.Range(1, 16).Select(i => (uint)i).ToArray());
        typeof(DzWell512Random).GetField("index", flags).SetValue(null, 0u);
    }

    [Theory]
    [InlineData(123456, 1.5f)]
    [InlineData(int.MinValue, -0.1f)]
    [InlineData(-1, float.MaxValue)]
    public void EncryptedValuesReadBackWhatWasStored(int number, float fraction)
    {
        // The constructor stores its argument, which Value then reads back.
        EncryptInt encryptInt = new EncryptInt(7);
        Assert.Equal(7, encryptInt.Value);
        encryptInt.Value = number;
        Assert.Equal(number, encryptInt.Value);

        EncryptFloat encryptFloat = new EncryptFloat();
        encryptFloat.Value = fraction;
        Assert.Equal(fraction, encryptFloat.Value);
        Assert.Equal(40, new EncryptItemData(10020, 40).Amount);
    }

    [Fact]
    public void BinaryContractsReadBackWhatTheyWrote()
    {
        Response_CommonBin<BinaryResultDataContractListContainer<Response_CommonBin>> read = RoundTrip(new Response_CommonBin<BinaryResultDataContractListContainer<Response_CommonBin>>
        {
            RetCode = ResponseCode.Success,
            RetDetails = "détails",
            Data = new BinaryResultDataContractListContainer<Response_CommonBin>
            {
                List = new[] { new Response_CommonBin { RetCode = "a", RetDetails = "1" }, new Response_CommonBin { RetCode = "b" } },
            },
        });
        Assert.Equal(new[] { ResponseCode.Success, "détails" }, new[] { read.RetCode, read.RetDetails });
        Assert.Equal(new[] { "a1", "b" }, read.Data.List.Select(item => item.RetCode + item.RetDetails));

        // No data, or no items, write a mark that reads back as nothing.
        Assert.Null(RoundTrip(new Response_CommonBin<BinaryResultDataContractListContainer<Response_CommonBin>> { RetCode = ResponseCode.NoData }).Data);
        // An empty list reads back as null, not as an empty array.
        Assert.Null(RoundTrip(new BinaryResultDataContractListContainer<Response_CommonBin> { List = new Response_CommonBin[0] }).List);

        MemoryStream stream = new MemoryStream();
        new BinaryWriter(stream).WriteDateTimeUnixTimestamp(new DateTime(2024, 2, 29, 23, 59, 58));
        stream.Position = 0;
        Assert.Equal(new DateTime(2024, 2, 29, 23, 59, 58), new BinaryReader(stream).ReadDateTimeFromUnixTimestamp());

        CommonHeader header = new CommonHeader();
        header.Read(new byte[] { 0x10, 0x27, 0x05, 0x00 }, CommonHeader.HeaderSize);
        Assert.Equal(new[] { 10000, 5 }, new int[] { header.Size, header.Id });
    }

    // Writes the contract and reads it into a new one, checking that every byte written is read.
    static T RoundTrip<T>(T sent) where T : ICommonBinaryContract, new()
    {
        MemoryStream stream = new MemoryStream();
        sent.Write(new BinaryWriter(stream));
        stream.Position = 0;
        T read = new T();
        read.Read(new BinaryReader(stream));
        // Any byte left unread would mean Read and Write disagree on the layout.
        Assert.Equal(stream.Length, stream.Position);
        return read;
    }
}
