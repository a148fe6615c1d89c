using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An attack or skill effect (the root of an effect prefab): its EffectAction components (hits,
/// buffs, spawned effects) start with it, each after its delay; when the last is done it tells the
/// attacker (发起方.OnEffectTimelineFinished) and goes away. A prefab without actions plays one hit,
/// then the buffs and debuffs of its damage data.
/// </summary>
public class EffectTimeline : MonoBehaviour
{
    public ActionEventSendObject 发起方;
    [HideInInspector]
    public Com_DamageData DamageData;
    [HideInInspector]
    public BattleAnimConfig BattleAnim;
    /// <summary>Shortest time the timeline lasts, seconds.</summary>
    public float 持续时间 = 0.8f;

    private bool preloaded;

    /// <summary>Only loads the effect: it is kept inactive, so nothing of it runs.</summary>
    public void Preload()
    {
        preloaded = true;
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        if (EffectAction.Preloading)
        {
            preloaded = true;
            return;
        }
        if (GetComponents<EffectAction>().Length == 0)
        {
            var hit = gameObject.AddComponent<EffectActionHit>();
            hit.延迟时间 = 0.3f;
            gameObject.AddComponent<EffectActionBuff>().延迟时间 = 0.4f;
            gameObject.AddComponent<EffectActionDebuff>().延迟时间 = 0.4f;
        }
    }

    private void Start()
    {
        if (preloaded)
        {
            return;
        }
        float end = 持续时间;
        foreach (var action in GetComponents<EffectAction>())
        {
            var hit = action as EffectActionHit;
            float t = action.延迟时间 + (hit != null ? (hit.连发 - 1) * hit.连发间隔 : 0) + 0.2f;
            end = Mathf.Max(end, t);
        }
        StartCoroutine(Finish(end));
    }

    private IEnumerator Finish(float time)
    {
        yield return new WaitForSeconds(time);
        if (发起方 != null)
        {
            发起方.OnEffectTimelineFinished(this);
        }
        Destroy(gameObject);
    }

    /// <summary>The event receivers of the targets of the damage data.</summary>
    public List<KeyValuePair<ActionEventSendObject, Com_DamageData.DamageUnit>> Targets()
    {
        var list = new List<KeyValuePair<ActionEventSendObject, Com_DamageData.DamageUnit>>();
        if (DamageData == null)
        {
            return list;
        }
        foreach (var pair in DamageData.targets)
        {
            var receiver = pair.Key.Sender;
            if (receiver != null)
            {
                list.Add(new KeyValuePair<ActionEventSendObject, Com_DamageData.DamageUnit>(receiver, pair.Value));
            }
        }
        return list;
    }
}

/// <summary>
/// The hits of an effect: 连发 shots 连发间隔 apart, each dealing DamagePerc of the damage (or heal) to
/// every target; the total shows after the last.
/// </summary>
public class EffectActionHit : EffectAction
{
    public float DamagePerc = 1f;
    public int 连发 = 1;
    public float 连发间隔 = 0.1f;

    public override void OnPlayBegan()
    {
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        var targets = Timeline.Targets();
        for (int shot = 0; shot < 连发; shot++)
        {
            if (shot > 0)
            {
                yield return new WaitForSeconds(连发间隔);
            }
            foreach (var pair in targets)
            {
                Send(() =>
                {
                    if (pair.Value.type == Com_DamageData.DamageUnit.DamageType.Heal)
                    {
                        pair.Key.OnEffectPlayHealth(this, shot);
                    }
                    else
                    {
                        pair.Key.OnEffectPlayHitAnimation();
                        pair.Key.OnEffectPlayDamage(this, shot, shot == 0);
                    }
                });
            }
        }
        foreach (var pair in targets)
        {
            Send(() => pair.Key.OnEffectPlaySumDamage(Timeline));
        }
    }

    /// <summary>A failing receiver (a missing piece of art) does not stop the hits on the others.</summary>
    private static void Send(System.Action send)
    {
        try
        {
            send();
        }
        catch (System.Exception e)
        {
            Utils.LogError(e.ToString());
        }
    }
}

/// <summary>
/// Spawns its effect (特效) at each target of the timeline, placed by 生成坐标配置; subclasses move it.
/// </summary>
public class EffectActionTarget : EffectAction
{
    public GameObject 特效;

    public override void OnPlayBegan()
    {
        if (特效 == null)
        {
            return;
        }
        var targets = Timeline.Targets();
        for (int i = 0; i < targets.Count; i++)
        {
            var effect = Instantiate(特效, transform.parent);
            effect.SetActive(true);
            生成坐标配置.SetPos(Timeline, effect, targets[i].Key);
            OnCreateEffect(effect, targets[i].Key, i);
        }
    }

    protected virtual void OnCreateEffect(GameObject effect, ActionEventSendObject target, int idx)
    {
    }
}
