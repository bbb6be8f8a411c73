[System.Serializable]
public class KakinItem
{
    /// <summary>
    /// The store product's id.
    /// </summary>
    public string productName;
}
