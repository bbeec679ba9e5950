/// <summary>
/// One drop shown in the stage detail: what kind of thing it is and its table id.
/// </summary>
public class GiftData
{
	public enum Type
	{
		Hero,
		Item,
		Equip,
	}

	public Type m_GiftType;
	public uint m_GiftXID;
}
