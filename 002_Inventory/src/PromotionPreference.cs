/*
 * Serializable list of promotion view records, which the constructor creates empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PromotionPreference 
{
    public List<PromotionView> List;

    public PromotionPreference()
    {
        List = new List<PromotionView>();
    }
}
