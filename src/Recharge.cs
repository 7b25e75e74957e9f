using UnityEngine;

//充值面板
public class Recharge : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
        Debug.Log(gameObject.name + " 隐藏，鲜花 " + OVal.curentOwnFlowerNum);
    }
}
