using UnityEngine;

//体力不足提示
public class UHpLoseTip : MonoBehaviour
{
    public void AutoDestroy()
    {
        Destroy(gameObject);
    }
}
