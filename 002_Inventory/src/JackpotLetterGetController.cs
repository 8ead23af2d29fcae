/*
 * Base controller whose popup methods do nothing; its nested struct pairs a jackpot letter with an
 * item key for derived classes.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class JackpotLetterGetController : MonoBehaviour
{
    public virtual void ArrangePopup() {}

    public virtual void PushGetJackpot(long key, SolreVel.JackpotAlphabetType letterId) { }

    protected struct JackpotRequestQueue
    {
        public SolreVel.JackpotAlphabetType letter;
        public long itemKey;
    }
}
