/*
 * Keeps the state of the paged mail list: the current tag, the type and rarity filters, the page
 * index and the server's total count. Initialization sets each filter to the single value 0 and
 * puts paging on the first page. UpdateMailList replaces the loaded mails, works out the page
 * count from total_num and passes the total to the red-dot model for the active tag. GetFilter,
 * GetTag, GetBeginIndex and GetPageCount supply request parameters, and the two delete methods
 * adjust the total and the page after mails are removed.
 */
using System.Collections.Generic;
using LitJson;
using System;
using System.Text;
using System.Linq;

public class MailDataModel : BaseDataModel
{
    public List<MailModel> _models = new List<MailModel>();
    public int CommonMailCount;
    public int LimitMailCount;
    
    public MailTagType mailTag;
    public List<int> mailType = new List<int>();
    public List<int> mailRarity = new List<int>();
    public int PageMax = 1;
    private StringBuilder Builder = new StringBuilder(9);
    public int PageIndex;
    public const int PageCount = 10;

    public int total_num;

    internal override void Initialization()
    {
        mailTag = MailTagType.Common;
        mailType.Clear();
        mailType.Add(0);
        mailRarity.Clear();
        mailRarity.Add(0);
        PageIndex = 0;
        PageMax = 1;
        total_num = 0;
    }

    public void UpdateMailList(JsonData data)
    {        
        _models.Clear();
        JsonData mail = data["mail"];
        // Makes the mail node be treated as an array before ToArray reads it.
        mail.SetJsonType(JsonType.Array);
        IList<JsonData> mailList=mail.ToArray();
        for (int i = 0, count = mailList.Count; i < count; i++)
        {
            MailModel mailModel = new MailModel();
            mailModel.Update(mailList[i]);
            _models.Add(mailModel);
        }

        total_num = data["total_num"].ToInt();
        
        // Ceiling division with a minimum of one page: a total of 25 gives 2, then 2*10 < 25
        // raises it to 3; a total of 0 gives 0, which is raised to 1.
        PageMax = total_num / PageCount;
        if (PageMax * PageCount < total_num)
        {
            PageMax++;
        }
        if (PageMax < 1)
        {
            PageMax = 1;
        }
        
        // Only the Common and LimitTime tags report a count; any other tag value leaves the
        // red-dot state unchanged.
        if (mailTag == MailTagType.Common)
        {
            ModelMgr.GetInstance().GetModel<RedDotDataModel>().SetMailInfinite(total_num);
        }
        else if (mailTag == MailTagType.LimitTime)
        {
            ModelMgr.GetInstance().GetModel<RedDotDataModel>().SetMailExpire(total_num);
        }
        
    }

    public int GetTag()
    {
        // Returns the tag's enum value plus one.
        return (int)mailTag + 1;
    }
    
    public string GetFilter()
    {
        // The one shared StringBuilder is cleared first so that text from earlier calls does not
        // carry into the result. With types [3,5] and rarities [0], the result is [[3,5],[0]].
        int index = 0;
        index = Builder.Length;
        if(index > 0)
        {
            Builder.Remove(0, index);
        }
        Builder.Append('[');
        SetResTypes();
        Builder.Append(',');
        SetRarities();
        Builder.Append(']');
        return Builder.ToString();
    }


    private void SetResTypes()
    {
        Builder.Append('[');
        // A 0 anywhere in the list overrides the other entries and is written alone, so [0,4]
        // becomes [0]. An empty list writes [].
        if (mailType.Contains(0))
        {
            Builder.Append(0);
        }
        else
        {
            for (int i = mailType.Count, index = 0; index < i; ++index)
            {
                Builder.Append(mailType[index]);
                if (index < i - 1)
                {
                    Builder.Append(',');
                }
            }
        }

        Builder.Append(']');
    }

    private void SetRarities()
    {
        Builder.Append('[');
        // Uses the same rule as the types: a 0 in the rarities is written alone.
        if (mailRarity.Contains(0))
        {
            Builder.Append(0);
        }
        else
        {
            for (int i = mailRarity.Count, index = 0; index < i; ++index)
            {
                Builder.Append(mailRarity[index]);
                if (index < i - 1)
                {
                    Builder.Append(',');
                }
            }
        }

        Builder.Append(']');
    }

    public int GetBeginIndex()
    {       
        // Offset of the first mail on the current page; for example, page 2 starts at 20.
        return PageCount * PageIndex;
    }

    public int GetPageCount()
    {
        return PageCount;
    }

    /// <summary>
    /// 删除一封邮件
    /// </summary>
    public void DeleteOneMail()
    {
        // Moves back a page when the removal empties the current one. With total 21 on page 2,
        // deleting gives 20, and 2*10 == 20, so PageIndex becomes 1. The clamps keep both values
        // at zero or above.
        total_num--;
        if (total_num < 0)
        {
            total_num = 0;
        }
        if (PageIndex * PageCount == total_num)
        {
            PageIndex--;
        }
        if (PageIndex < 0)
        {
            PageIndex = 0;
        }
    }

    /// <summary>
    /// 批量删除邮件
    /// </summary>
    public void DeleteBatchMail()
    {
        // Only the page is reset; total_num stays as it is until the next UpdateMailList.
        PageIndex = 0;
    }
}
