[System.Serializable]
public class SoundVolume
{
    /// <summary>
    /// The music source's starting volume, 1 = full.
    /// </summary>
    public float BGM = 1f;
}
