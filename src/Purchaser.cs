using System;
using UnityEngine;

public class Purchaser : MonoBehaviour
{
    public static event Action OnNoAdsPurchase = () => { };

    /// <summary>
    /// The flag is saved before the event, since GoogleMobileADS.DisableAds rereads it.
    /// </summary>
    public void BuyNoAds()
    {
        if (AppStore.Purchase("no_ads"))
        {
            DataController.Instance.SaveData("isAdsEnabled", 0);
            OnNoAdsPurchase();
        }
    }
}
