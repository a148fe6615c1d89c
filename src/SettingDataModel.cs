/// <summary>
/// Keeps the music, voice and effect volumes and the AVG speed both in memory and in LocalData.
/// Initialization loads them and uses 1 for any value not yet stored. Each setter updates its
/// property and writes it back at once, so a later Initialization restores the last values that
/// were set.
/// </summary>
public class SettingDataModel : BaseDataModel
{
	public float MusicVolume { get; private set; }
	public float VoiceVolume { get; private set; }
	public float EffectVolume { get; private set; }
	public AVGSpeedType AVGSpeed { get; private set; }

	private bool IsInit;
	
	public void SetMusicVolume(float volume)
	{
		MusicVolume = volume;
		LocalData.SetFloat(LocalDataType.MusicVolume, MusicVolume);
	}
	
	public void SetVoiceVolume(float volume)
	{
		VoiceVolume = volume;		
		LocalData.SetFloat(LocalDataType.VoiceVolume, VoiceVolume);
	}

	public void SetEffectVolume(float volume)
	{
		EffectVolume = volume;
		LocalData.SetFloat(LocalDataType.EffectVolume, EffectVolume);
	}

	public void SetAVGSpeed(AVGSpeedType avgSpeed)
	{
		AVGSpeed = avgSpeed;
		LocalData.SetInt(LocalDataType.AVGSpeed, (int)AVGSpeed);
	}
	
	internal override void Initialization()
	{
		base.Initialization();
		MusicVolume = LocalData.GetFloat(LocalDataType.MusicVolume, 1);
		VoiceVolume = LocalData.GetFloat(LocalDataType.VoiceVolume, 1);
		EffectVolume = LocalData.GetFloat(LocalDataType.EffectVolume, 1);
		AVGSpeed = (AVGSpeedType)LocalData.GetInt(LocalDataType.AVGSpeed, 1);
		IsInit = true;
	}
}
