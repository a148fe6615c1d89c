using UnityEngine;

/// <summary>
/// One line of tutorial dialogue, chained through pre_talk_id.
/// </summary>
public class GuideTalkConfig : ConfigModel<GuideTalkConfig>
{
    //引导剧本ID
	public int talk_id;

    //上段对话
	public int pre_talk_id;

    //说话角色
	public int role_id;

    //左右
	public int left_right;

    //消息框类型
	public int type;

    //停留时间
	public int stop_time;

    //点击对话框继续
	public int click;

    //对词
	public string dialogue;

    //语音文件名
	public string voice_file;
}
