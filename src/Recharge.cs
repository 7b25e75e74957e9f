using UnityEngine;

//充值面板
public class Recharge : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
