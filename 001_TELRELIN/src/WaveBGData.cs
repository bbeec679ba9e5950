/// <summary>
/// The background picture (atlas and sprite) of one battle wave.
/// </summary>
public class WaveBGData
{
    public int wave;
    public string pAtlas;
    public string pSprite;
}
