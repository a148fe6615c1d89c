/*
 * Full-screen damage total: PlayDamage styles the first digit text and splits Value into one
 * TextMeshPro per digit, then a coroutine reveals the digits one by one, fades them and clears the
 * shared IsPlaying flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using Cysharp.Text;

///全屏的伤害文字显示
public class DamageSumAnim : DamageAnim
{
    /// <summary>
    /// Static, so it is shared by all instances; it is set while a sum plays and cleared at the end
    /// or on destroy.
    /// </summary>
    public static bool IsPlaying = false;

    public Transform Root;
    public List<TextMeshPro> Texts = new List<TextMeshPro> { };


    public override void PlayDamage(BattleUnit unit)
    {
        IsPlaying = true;
        // Styling goes on Texts[0] before any cloning, so copies made below carry the same font
        // size and gradient.
        Texts[0].enableVertexGradient = true;
        VertexGradient gradient = new VertexGradient();
        switch (Restraint)
        {
            case Com_DamageData.DamageUnit.ElementRestraint.Normal:
                Texts[0].fontSize = 450;
                gradient.topRight = gradient.topLeft = new Color32(255, 233, 56, 255);
                gradient.bottomRight = gradient.bottomLeft = new Color32(197, 102, 7, 255);
                break;
            case Com_DamageData.DamageUnit.ElementRestraint.ToRestraint:
                Texts[0].fontSize = 480;
                gradient.topRight = gradient.topLeft = new Color32(255, 233, 56, 255);
                gradient.bottomRight = gradient.bottomLeft = new Color32(197, 102, 7, 255);
                break;
            case Com_DamageData.DamageUnit.ElementRestraint.BeRestraint:
                Texts[0].fontSize = 450;
                gradient.topLeft = gradient.topRight = new Color32(194, 194, 194, 255);
                gradient.bottomLeft = gradient.bottomRight = new Color32(100, 100, 100, 255);
                break;
        }

        Texts[0].colorGradient = gradient;


        long value = Value;
        int idx = 0;
        // Digits are taken lowest first: 305 gives 5, 0, 3, and the reverse below puts them in
        // reading order; a value of 0 still gives one digit.
        while (true)
        {
            long v = value % 10;
            if (idx >= Texts.Count)
            {
                // Extra digit objects are cloned from the first one and parented to Root.
                Texts.Add(GameObject.Instantiate(Texts[0].gameObject, Root).GetComponent<TextMeshPro>());
            }

            Texts[idx].text = v.ToString();
            Texts[idx].gameObject.SetActiveEx(false);

            idx++;
            value = value / 10;
            if (value == 0)
            {
                break;
            }
        }

        Texts.Reverse();

        // Lifetime grows by 0.2 s per digit: three digits give 1.9 s.
        this.GetComponent<AutoRelease>().ReleaseTime = 1.3f + Texts.Count * 0.2f;
        this.GetComponent<AutoRelease>().ReEnabled();
        StartCoroutine(PlayTextsShow());
    }

    IEnumerator PlayTextsShow()
    {
        for (int i = 0; i < Texts.Count; i++)
        {
            Texts[i].gameObject.SetActiveEx(true);
            switch (Restraint)
            {
                case Com_DamageData.DamageUnit.ElementRestraint.Normal:
                    // Digits are 30 apart (32 for ToRestraint) with a shift of half a step per
                    // digit: three digits sit at -45, -15 and 15.
                    Texts[i].transform.localPosition = new Vector3(i * 30 - Texts.Count * 15, 0, 0);
                    break;
                case Com_DamageData.DamageUnit.ElementRestraint.ToRestraint:
                    Texts[i].transform.localPosition = new Vector3(i * 32 - Texts.Count * 16, 0, 0);
                    break;
                case Com_DamageData.DamageUnit.ElementRestraint.BeRestraint:
                    Texts[i].transform.localPosition = new Vector3(i * 30 - Texts.Count * 15, 0, 0);
                    break;
            }
            yield return Yielders.GetWaitForSeconds(0.2f);
        }

        // Once every digit is shown, they hold for 0.7 s, then fade over 0.5 s before the flag
        // clears.
        yield return Yielders.GetWaitForSeconds(0.7f);
        for (int i = 0; i < Texts.Count; i++)
        {
            Texts[i].GetComponent<Animator>().Play("SumDamageFadeOut");
        }

        yield return Yielders.GetWaitForSeconds(0.5f);

        IsPlaying = false;
    }

    private void OnDestroy()
    {
        IsPlaying = false;
    }
}
