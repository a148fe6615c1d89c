/// <summary>
/// Static entry points that open the shared info dialogs for props, trumps and memories. Each
/// method asks ViewController.Navigation to open the matching view asynchronously. In the
/// completion callback it casts the result and passes the data on through SetInfo, or through
/// SetMaterial for the source view. The two OpenAssetInfoView methods pick a dialog from the unit
/// or reward type: memories and trumps get their own views, and every other type goes to the prop
/// view. The overloads that take configs or models return without opening anything on null, while
/// the id and uid overloads do no check.
/// </summary>
public class CommonInfoViewHelper
{
    public static void OpenAssetInfoView(CRUnit unit)
    {
        // For a CRUnit, memories and trumps are opened by their numeric id, and every other type
        // is handed over whole to the prop view.
        if (unit.type == CRUnit.Type.memory)
        {
            OpenMemoryInfoView(unit.id);
        }
        else if (unit.type == CRUnit.Type.trump)
        {
            OpenTrumpInfoView(unit.id);
        }
        else
        {
            OpenPropInfoView(unit);
        }
    }

    public static void OpenAssetInfoView(RewardModel model)
    {
        if (model.type == RewardType.memory)
        {
            OpenMemoryInfoView(model.id);
        }
        else if (model.type == RewardType.trump)
        {
            // Rewards identify trumps by uuid, which goes through the string overload and a lookup
            // in the user's trumps, while memories still go by id.
            OpenTrumpInfoView(model.uuid);
        }
        else
        {
            OpenPropInfoView(model);
        }
    }

    #region Common

    public static void OpenPropSourceView(ItemConfig config)
    {
        if (config == null)
            return;

        // Opens MaterialView rather than the prop info view; the config is applied only when the
        // open callback runs.
        ViewController.Navigation.OpenViewAsync<MaterialView>(false, ret =>
        {
            MaterialView infoView = ret as MaterialView;
            infoView.SetMaterial(config);
        });
    }

    public static void OpenPropInfoView(CRUnit unit)
    {
        if (unit == null)
            return;
        ViewController.Navigation.OpenViewAsync<CommonPropInfoView>(false, ret =>
        {
            // The "as" cast yields null if the opened view is of some other type.
            CommonPropInfoView infoView = ret as CommonPropInfoView;
            infoView.SetInfo(unit);
        });
    }

    public static void OpenPropInfoView(RewardModel model)
    {
        if (model == null)
            return;
        ViewController.Navigation.OpenViewAsync<CommonPropInfoView>(false, ret =>
        {
            CommonPropInfoView infoView = ret as CommonPropInfoView;
            infoView.SetInfo(model);
        });
    }

    public static void OpenPropInfoView(ItemConfig config)
    {
        if (config == null)
            return;
        ViewController.Navigation.OpenViewAsync<CommonPropInfoView>(false, ret =>
        {
            CommonPropInfoView infoView = ret as CommonPropInfoView;
            infoView.SetInfo(config);
        });
    }

    public static void OpenPropInfoView(ItemModel model)
    {
        if (model == null)
            return;
        ViewController.Navigation.OpenViewAsync<CommonPropInfoView>(false, ret =>
        {
            CommonPropInfoView infoView = ret as CommonPropInfoView;
            infoView.SetInfo(model);
        });
    }
    #endregion

    #region Trump

    public static void OpenTrumpInfoView(string uid)
    {
        // The uid is resolved by the view through UserModel. If that yields null, the view's
        // SetInfo returns early and leaves its fields unfilled.
        ViewController.Navigation.OpenViewAsync<CommonTrumpInfoView>(false, ret =>
        {
            CommonTrumpInfoView infoView = ret as CommonTrumpInfoView;
            infoView.SetInfo(uid);
        });
    }

    public static void OpenTrumpInfoView(int id)
    {
        // The view looks the id up in ConfigModel, and a null config leaves the dialog unfilled.
        ViewController.Navigation.OpenViewAsync<CommonTrumpInfoView>(false, ret =>
        {
            CommonTrumpInfoView infoView = ret as CommonTrumpInfoView;
            infoView.SetInfo(id);
        });
    }

    public static void OpenTrumpInfoView(TrumpConfig cfg)
    {
        if (cfg == null)
            return;
        ViewController.Navigation.OpenViewAsync<CommonTrumpInfoView>(false, ret =>
        {
            CommonTrumpInfoView infoView = ret as CommonTrumpInfoView;
            infoView.SetInfo(cfg);
        });
    }

    public static void OpenTrumpInfoView(TrumpModel model)
    {
        if (model == null)
            return;
        ViewController.Navigation.OpenViewAsync<CommonTrumpInfoView>(false, ret =>
        {
            CommonTrumpInfoView infoView = ret as CommonTrumpInfoView;
            infoView.SetInfo(model);
        });
    }

    #endregion

    #region Memory

    public static void OpenMemoryInfoView(int id)
    {
        // The view resolves the id through ConfigModel and fills nothing if no config is found.
        ViewController.Navigation.OpenViewAsync<CommonMemoryInfoView>(false, ret =>
        {
            CommonMemoryInfoView infoView = ret as CommonMemoryInfoView;
            infoView.SetInfo(id);
        });
    }

    public static void OpenMemoryInfoView(MemoryConfig cfg)
    {
        if (cfg == null)
            return;
        ViewController.Navigation.OpenViewAsync<CommonMemoryInfoView>(false, ret =>
        {
            CommonMemoryInfoView infoView = ret as CommonMemoryInfoView;
            infoView.SetInfo(cfg);
        });
    }

    public static void OpenMemoryInfoView(MemoryModel model)
    {
        if (model == null)
            return;
        // The view stores the model but fills itself from model.Config.
        ViewController.Navigation.OpenViewAsync<CommonMemoryInfoView>(false, ret =>
        {
            CommonMemoryInfoView infoView = ret as CommonMemoryInfoView;
            infoView.SetInfo(model);
        });
    }

    #endregion
}
