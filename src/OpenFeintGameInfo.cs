using UnityEngine;

public class OpenFeintGameInfo : GameInfo
{
    public string gameName;
    public string productKey;
    public string productSecret;
    public string appId;

    /// <summary>
    /// Entries come back as productKey, productSecret, gameName, appId, the order SolnoLioOF reads.
    /// </summary>
    public override string[] GetGameInfo()
    {
        string key1 = gameName;
        string key2 = productKey;
        string key3 = productSecret;
        string key4 = appId;

        return new string[] { key2, key3, key1, key4 };
    }
}
