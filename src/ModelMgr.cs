using System;
using System.Collections.Generic;

/// <summary>
/// Holds one instance of each data model, made on first request. CleanUp drops them all, so the
/// next request starts a new one (a new account's data).
/// </summary>
public class ModelMgr
{
    private static ModelMgr instance;
    private readonly Dictionary<Type, BaseDataModel> models = new Dictionary<Type, BaseDataModel>();

    public static ModelMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new ModelMgr();
        }
        return instance;
    }

    public T GetModel<T>() where T : BaseDataModel, new()
    {
        BaseDataModel model;
        if (!models.TryGetValue(typeof(T), out model))
        {
            model = new T();
            models[typeof(T)] = model;
            model.Initialization();
        }
        return (T)model;
    }

    public void CleanUp()
    {
        models.Clear();
    }
}
