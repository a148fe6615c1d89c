/// <summary>
/// Shows a memory cell's icon and its gallery number padded to three digits, e.g. 7 → "NO.007".
/// </summary>
public class MemoryBookItem : SubGridBookItem<MemoryConfig>
{
	public override void SetBookConfig (MemoryConfig config)
	{
		base.SetBookConfig (config);

		RoleName.text = string.Format("NO.{0:000}", mBookConfig.gallery_id);
		Icon.spriteInfo = mBookConfig.GetIcon ();
	}
}
