using LitJson;

/// <summary>
/// Base of the battle systems. ECS calls InitWithData with the battle data, then InitAfterData once
/// every system has its data, then Update each frame while the battle runs, and Clear at the end.
/// </summary>
public class BattleECSSystem
{
    public virtual void InitWithData(JsonData json)
    {
    }

    public virtual void InitAfterData()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Clear()
    {
    }
}
