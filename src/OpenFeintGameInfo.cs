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
        return new string[] { productKey, productSecret, gameName, appId };
    }
}
