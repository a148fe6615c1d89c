/*
 * Loads character image offsets by name from a JSON file the first time Get or SetImagePos is
 * called. Each entry keeps a full point and a detail point, and a missing point is zero.
 * SetImagePos builds the lookup name from the resource's fg plus the skin-star suffix, falling
 * back to "character_3101". Once the sprite has loaded it sizes the image and places it for the
 * chosen layout.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
public class CharacterPostion{

    private static Dictionary<string,CharacterPostion> _datas= new Dictionary<string, CharacterPostion>();

    private static bool isInit = false;
    public Vector2 FullPos;
    public Vector2 DetailPos;

    public string Name;
    
    public CharacterPostion(string name ,JsonData data)
    {
        Name = name;
        FullPos = GetVector2(data.ContainsKey("character_position_shu.jpg") ? data["character_position_shu.jpg"] : null);
        DetailPos = GetVector2(data.ContainsKey("character_position_heng.jpg") ? data["character_position_heng.jpg"] : null);
        _datas[name] = this;
    }

    public static void Init()
    {
        // The flag is set before loading, so if loading throws, later calls do not try again.
        isInit = true;
        JsonData datas = Loader.GetJsonData(PathInfo.GameCharacterFile);
        var dictionary = datas.ToObject();

        foreach (var item in dictionary)
        {
            string key = item.Key;
            // A duplicate key is logged and the first entry is kept.
            if (_datas.ContainsKey(key))
            {
               
                Utils.Log("重複信息：" + key);
                continue;
            }
            new CharacterPostion(key, item.Value);
        }
    }

    private static Vector2 GetVector2(JsonData data)
    {
        // A missing position key gives Vector2.zero.
        if (data == null) return Vector2.zero;

        int x = data["x"].ToInt();
        int y = data["y"].ToInt();

        return new Vector2(x, y);
    }

    public static CharacterPostion Get(string name)
    {
        Utils.Log("fg Name:" + name);
        if(!isInit)
        {
            Init();
        }
        if(_datas.ContainsKey(name))
        {
            return _datas[name];
        }
        return null;
    }

    public static void SetImagePos(UIImage image,RoleModel model,CharactorPosType type,SkinConfig skin = null,int skin_star = -1)
    {
        if(!isInit)
        {
            Init();
        }
        if(skin == null)
        {
            // When no skin is given, model must be non-null. When a skin is passed, model may be
            // null and only the warning at 756 is skipped.
            skin = model.skin;
        }
        if(skin_star < 0)
        {
            skin_star = model.skin_star;
        }
        var resource = ConfigModel<ResourcesConfig>.Get(skin.resource_id);
        string name = resource.fg;
        var suffix = SkinModel.GetSuffix(skin_star);
        
        if(!string.IsNullOrEmpty(suffix))
        {
            name += suffix;
        }
        CharacterPostion chaPos  = Get(name);
        if(chaPos == null)
        {
            if(model != null)
            {
                Utils.LogWarning(model.Config.role_name+"没有位置信息id:"+model.id+"/star:"+model.star);
            }
            chaPos = Get("character_3101");
        }
        
        image.SpriteLoadedHandler += delegate () {
            // Sized here, once the new sprite is loaded, so the native size is the new sprite's.
            image.SetNativeSize();
            RectTransform rect = image.GetComponent<RectTransform>();
            Vector2 rectSize = rect.sizeDelta;
            switch(type)
            {
                
                case CharactorPosType.Detail:
                    // Example with DetailPos (700,300) and size (200,400): x = 700 - 667 + 100 =
                    // 133 and y = 375 - 300 - 200 = -125.
                    float x = chaPos.DetailPos.x - 667 + rectSize.x * 0.5f;
                    float y = 375 - chaPos.DetailPos.y - rectSize.y * 0.5f;
                    rect.anchoredPosition = new Vector2(x, y);
                break;
                case CharactorPosType.Full:
                    // Full swaps the axes and negates y. FullPos (300,700) with size (200,400)
                    // gives xx = 700 - 667 + 200 = 233 and yy = 375 - 300 - 100 = -25, so the
                    // position is (233,25).
                    float xx = chaPos.FullPos.y - 667 + rectSize.y * 0.5f;
                    float yy = 375 - chaPos.FullPos.x - rectSize.x * 0.5f;
                    rect.anchoredPosition = new Vector2(xx, -yy);
                break;
            }
            
        };
        // The handler is attached before the sprite is assigned, so it runs for this load.
        image.spriteInfo = skin.GetImage(skin_star);
    }
}
