/*
 * Indexes voice lines by role_id and voice file name in a static table filled as rows load. A line
 * is played by following the role's default skin resource to its live2d folder. GetRoleVoiceConfig
 * returns null when either key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleVoiceConfig : ConfigModel<RoleVoiceConfig>
{
    private static Dictionary<int, Dictionary<string, RoleVoiceConfig>> allRoleVoiceConfig = new Dictionary<int, Dictionary<string, RoleVoiceConfig>>();

    public int id;
    public int role_id;
    public int sort;
    public int enable;
    public int adult;
    public string name;
    public Condition Condition;
    public string text;
    public string voice_file_name;
    public string tap;

    public override void OnCheckLoadEnded()
    {
        if (!allRoleVoiceConfig.ContainsKey(role_id))
        {
            allRoleVoiceConfig.Add(role_id, new Dictionary<string, RoleVoiceConfig>());
        }
        var config = allRoleVoiceConfig[role_id];
        // Indexer assignment, so a later row with the same role_id and file name replaces the
        // earlier one instead of throwing.
        config[voice_file_name] = this;
    }

    public static RoleVoiceConfig GetRoleVoiceConfig(int roleId, string voiceName)
    {
        if (allRoleVoiceConfig.ContainsKey(roleId))
        {
            var configs = allRoleVoiceConfig[roleId];
            if (configs.ContainsKey(voiceName))
            {
                return configs[voiceName];
            }
        }
        return null;
    }

    public AudioPlayer PlayRoleVoice()
    {
        string voicePath = null;
        RoleConfig role = ConfigModel<RoleConfig>.Get(role_id);
        // Returns null instead of playing when the role lookup or the resource lookup yields null.
        if (role == null)
        {
            return null;
        }
        ResourcesConfig res = role.GetDefaultSkinResource();
        if (res == null)
        {
            return null;
        }
        // An adult value above 0 picks the adult folder; 0 or below picks the child folder, whose
        // name has "y" appended.
        if (adult > 0)
        {
            voicePath = string.Format(VoicePathFormat, res.live2d, voice_file_name);
        }
        else
        {
            voicePath = string.Format(ChildVoicePathFormat, res.live2d, voice_file_name);
        }
        return AudioPlayer.PlayCV(voicePath);
    }

    private const string VoicePathFormat = "Live2D/{0}/sounds/{1}";
    private const string ChildVoicePathFormat = "Live2D/{0}y/sounds/{1}";
}
