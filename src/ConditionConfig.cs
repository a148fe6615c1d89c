/*
 * Turns each row's remark, which marks parameters with %s, into a composite format string stored
 * under the row's condition name, then fills it in on request by ConditionType name. A later row
 * with the same condition replaces the earlier text.
 */
using System.Collections.Generic;
using System.Text;

public class ConditionConfig : ConfigModel<ConditionConfig>
{
    public int id;
    public string condition;
    public string remark;
    public string viewName;

    private static Dictionary<string, string> Descriptions = new Dictionary<string, string>();
    private static StringBuilder builder = new StringBuilder();


    public static void Reset()
    {
        Descriptions.Clear();
    }

    public override void OnLoadJsonEnded()
    {
        base.OnLoadJsonEnded();
        //转换%s为格式化参数
        int len = builder.Length;
        if (len > 0)
            builder.Remove(0, len);
        string pattern = "%s";
        // Each %s becomes a numbered placeholder, e.g. "Reach %s of %s" becomes "Reach {0} of
        // {1}".
        string[] words = System.Text.RegularExpressions.Regex.Split(this.remark, pattern);
        for(int i = 0, count = words.Length; i < count; i++)
        {
            builder.Append(words[i]);
            if (i < count - 1)
                builder.Append('{').Append(i).Append('}');
        }
        string value = builder.ToString();
        Descriptions[this.condition] = value;
    }

    public static string Get(ConditionType type, params object[] paras)
    {
        string key = type.ToString();
        if (Descriptions.ContainsKey(key))
        {
            //如果paras.length != 变量个数，将会造成执行异常！
            return string.Format(Descriptions[key], paras);
        }
        return null;
    }

    /// <summary>
    /// Scans all rows and returns the first whose condition equals the enum name, or null if none
    /// does.
    /// </summary>
    public static ConditionConfig GetWithType(ConditionType type)
    {
        string key = type.ToString();
        foreach(var row in Datas)
        {
            if(row.Value.condition == key)
            {
                return row.Value;
            }
        }

        return null;
    }
}
