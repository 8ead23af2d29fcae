using System;
using UnityEngine;
using SolreVel;

public class BrownSpecialSlotMachineReel : SlotMachineReel
{
    public override string GetSlotSpriteName(SlotType slotType) {
        string name = slotType.ToString();
        // Names outside Symbol_Letter_J to Symbol_Crown are only logged; they are still
        // returned and used as the sprite name.
        if (((int)SlotType.Symbol_Letter_J) > (int)slotType || (int)slotType >= ((int)SlotType.Symbol_Crown + 1) 
            || String.IsNullOrEmpty(name))
        {
            OcDebug.LogDebug(string.Format ("Warning SlotType {0}", slotType));
        }

        return name;
    }
    
    public override SlotType GetRandomSlotType()
    {
        int minSlotNum = (int)SlotType.Symbol_Letter_J;
        // Next's upper bound is exclusive, so the +1 lets Symbol_Crown itself be picked.
        int maxSlotNum = (int)SlotType.Symbol_Crown + 1;
        return (SlotType)(int)DzWell512Random.Next(minSlotNum, maxSlotNum);
    }
}
