// Stand-in for the game's Android pay/share/vibrate bridge (GlobalManager.androidInterfaceScript): it only logs.
using UnityEngine;

public class AndroidInterface : MonoBehaviour
{
    // Pays nothing and calls nothing back: src has no pay-result handler.
    public void Pay(string payCode) { Debug.Log("[AndroidInterface] Pay " + payCode + " (not paid)"); }
    public void Share() { Debug.Log("[AndroidInterface] Share"); }
    public void ShareOnBossFirstKill() { Debug.Log("[AndroidInterface] ShareOnBossFirstKill"); }
    public void ShakeWithAndroidAPI(int ms) { Debug.Log("[AndroidInterface] ShakeWithAndroidAPI " + ms); }
}
