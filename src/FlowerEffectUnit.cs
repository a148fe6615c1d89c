using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled effect of a tapped flower in the boudoir: shown where the flower was, it goes back to
/// the view's pool of its level once it has played.
/// </summary>
public class FlowerEffectUnit : MonoBehaviour
{
    public BoudoirView boudoirView;
    public int level;
    public float lifeTime = 1f;

    private void OnEnable()
    {
        StartCoroutine(Release());
    }

    private IEnumerator Release()
    {
        yield return new WaitForSeconds(lifeTime);
        gameObject.SetActiveEx(false);
        if (boudoirView != null)
        {
            boudoirView.ReleaseEffect(this);
        }
    }
}
