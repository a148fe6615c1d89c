using UnityEngine;

/// <summary>
/// Draw-effect ball: shows the look of the drawn card's rarity (Rarities[rarity - 1]).
/// </summary>
public class LotteryEffectBall : MonoBehaviour
{
    public GameObject[] Rarities = new GameObject[0];

    public void SetRarity(int rarity)
    {
        for (int i = 0; i < Rarities.Length; i++)
        {
            Rarities[i].SetActiveEx(i == rarity - 1);
        }
    }
}
