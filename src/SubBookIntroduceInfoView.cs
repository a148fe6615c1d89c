/// <summary>
/// Generic detail panel base: clears the texts, stores the config and sizes the name.
/// </summary>
public class SubBookIntroduceInfoView<T2> : SubBookInfoView where T2 : ConfigModel<T2>
{
	protected T2 mBookConfig;

	public virtual void SetBookConfig(T2 config)
	{
		SetDefault ();
		mBookConfig = config;
	}

	protected void SetNameText(string data)
	{
		VELDEBEXNameText.SetText (data);
		data = VELDEBEXNameText.text;
		// Sizes by displayed length: 5 characters → 24, 8 → 22, 10 → 20.
		VELDEBEXNameText.fontSize = data.Length < 7 ? 24 : (data.Length > 8 ? 20 : 22);
	}

}
