// Stand-in for the CMPlay (Infoc) reporting SDK component: logs what it is sent and sends nothing.
using UnityEngine;

public class CMPlaySDKUtils : MonoBehaviour
{
    public string getDeviceId() { return "stand-in-device"; }
    public void ReportData(string _table, string _data) { Debug.Log("[CMPlay stand-in] " + _table + " " + _data); }
}
