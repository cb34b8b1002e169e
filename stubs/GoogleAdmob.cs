// Stand-in for the GoogleAdmob ad plug-in: each call is logged and does nothing else; no ad
// shows and nothing is bought.
using UnityEngine;

public class GoogleAdmob
{
    public static GoogleAdmob Instance = new GoogleAdmob();

    public void InitAdmobInterstitialAd() { Debug.Log("GoogleAdmob: InitAdmobInterstitialAd"); }

    public void PurchaseItem() { Debug.Log("GoogleAdmob: PurchaseItem"); }
}
